/*
 * Keeps an ordered array of ParameterItem objects for one command group. ParseXML fills it from
 * "Parameter" elements, and CreateXMLElement writes it back as a "ParameterGroup" element.
 * SetValues loads current values from a pipe-separated "NAME=value" string. For SPL and HEAT
 * groups, UpdateInitialValue asks the device over USB, once per mode, and stores the initial
 * values it returns in each definition. ParseXML must run first: until then the array is null, so
 * Count is 0.
 */
using System;
using System.Xml;
namespace DATACONNECTION
{
	public class ParameterCollection
	{
		///////////////////////////////////////////////////////////////////////////
		/////////////////// member variables //////////////////////////////////////

		private string modelName_;

		private string identifier_;
		private string getCommand_;
		private string setCommand_;
		private string version_;
		private ParameterItem[] parameters_;
		private bool isDefinitionUpdated_;

		public string identifier { get{ return identifier_;} }
		public string getCommand { get{ return getCommand_;} }
		public string setCommand { get{ return setCommand_;} }
		public string version { get{ return version_;} }
		public ParameterItem[] parameters { get{ return parameters_;} }
		public ParameterItem this[int index] { get{ return parameters[index];} }
		public int Count { get{ if( parameters != null ) return parameters.Length; return 0;} }
		public bool isDefinitionUpdated { get{ return isDefinitionUpdated_;} }

		/////////////////// end of member variables ///////////////////////////////
		///////////////////////////////////////////////////////////////////////////

		public ParameterCollection( string modelName, string[] commands )
		{
			modelName_ = modelName;
			// commands needs at least three entries, in this order: group identifier, get-command
			// prefix, set-command prefix.
			identifier_ = commands[ 0 ];
			getCommand_ = commands[ 1 ];
			setCommand_ = commands[ 2 ];
			isDefinitionUpdated_ = false;
		}

		public void ParseXML( XmlElement paramClassElement )
		{
			XmlNodeList paramList = paramClassElement.GetElementsByTagName( "Parameter" );
			// The array is sized by the element count, and each element goes to the slot named by
			// its Index attribute. Indexes must therefore be 0 to Count-1, and a repeated Index
			// overwrites an earlier slot and leaves another one null.
			parameters_ = new ParameterItem[ paramList.Count ];

			foreach( XmlElement element in  paramList ){
				String identifier = element.Attributes[ "Identifier" ].Value;
				int index = Int32.Parse( element.Attributes[ "Index" ].Value );

				parameters[ index ] = new ParameterItem( new ParameterDefinition( identifier, element, modelName_ ) );
			}
		}

		public System.Xml.XmlElement CreateXMLElement( XmlDocument document )
		{
			XmlElement clsElement = document.CreateElement( "ParameterGroup" );
			for( int i = 0; i < Count; i++ ){
				ParameterDefinition definition = parameters[ i ].definition;

				XmlAttribute attribute = null;
				// A comment banner naming the identifier comes before each definition. Index is
				// written as the array position, so ParseXML rebuilds the same order.
				XmlComment comment = document.CreateComment( " ================ " + definition.identifier + " ================ " );
				clsElement.AppendChild( comment );
				XmlElement el = definition.CreateElement( document );

				attribute = document.CreateAttribute( "Index" );
				attribute.Value = i.ToString();
				el.Attributes.Append( attribute );

				attribute = document.CreateAttribute( "Identifier" );
				attribute.Value = definition.identifier;
				el.Attributes.Append( attribute );

				clsElement.AppendChild( el );
			}

			return clsElement;
		}

		public void SetVersion( string version )
		{
			version_ = version;
		}

		/// <summary>
		/// Returns true when nothing was updated: no parameters, no FIBERTYPE or SLEEVETYPE
		/// parameter, or an empty reply. An empty reply mid-loop keeps the modes already applied
		/// but leaves isDefinitionUpdated false. Returns false after all modes are queried.
		/// </summary>
		public bool UpdateInitialValue()
		{
			if( parameters == null ) return true;

			// A model name containing 'R' is handled as a converter.
			bool isCONVERTER = modelName_.IndexOf( 'R' ) >= 0;		// Converterの場合はtrue

			String fiberTypeOrSleeveTypeIdentifier = "";
			ParameterItem fiberTypeOrSleeveTypeParameter = null;
			foreach( ParameterItem param in parameters ){
				if( identifier == "SPL" && param.definition.identifier == "FIBERTYPE" ){
					fiberTypeOrSleeveTypeParameter = param;
					fiberTypeOrSleeveTypeIdentifier = param.definition.identifier;
					break;
				}
				if( identifier == "HEAT" && param.definition.identifier == "SLEEVETYPE" ){
					fiberTypeOrSleeveTypeParameter = param;
					fiberTypeOrSleeveTypeIdentifier = param.definition.identifier;
					break;
				}
			}
			if( fiberTypeOrSleeveTypeParameter == null ) return true;

			String[] validModes = fiberTypeOrSleeveTypeParameter.definition.GetValueListEnglish( "MODE_DEFAULT" );
			foreach( String mode in validModes ){
				if( mode == "BLANK" ) continue;

				// On a converter, fiber modes are skipped by prefix: "MM" when the locale is
				// JAPAN, "GI" otherwise.
				if( isCONVERTER && fiberTypeOrSleeveTypeIdentifier == "FIBERTYPE" ){
					if( FsmParam.locale == "JAPAN" ){
						if( mode.IndexOf( "MM" ) == 0 ) continue;
					}
					else{
						if( mode.IndexOf( "GI" ) == 0 ) continue;
					}
				}

				String command = getCommand + "INITIAL:";
				if( identifier == "SPL" ){
					if( isCONVERTER ){
						// Puts '@' before each run of digits, so "SM12" is sent as "SM@12".
						command += System.Text.RegularExpressions.Regex.Replace( mode, @"(\D*)(\d+)", "$1@$2" );
					}
					else{
						command += mode;
					}
				}
				if( identifier == "HEAT" ){
					// Upper-cases a 1 to 3 digit "mm" suffix, so "40mm" is sent as "40MM".
					command += System.Text.RegularExpressions.Regex.Replace( mode, @"([0-9]{1,3})mm", "$1MM" );
				}

				String responseStr = FsmUSBComm.SendTextAndReceiveText( command, 5000 );
				if( responseStr == null || responseStr == "" ) return true;

				String[] items = responseStr.Split( '|' );
				foreach( String str in items ){
					if( str.IndexOf( '=' ) < 0 ) continue;

					// Splitting on '=' and joining the extra pieces back keeps values that contain
					// '='. For example, "A=x=y" gives identifier A and value "x=y".
					String[] buf = str.Split( '=' );
					String identifierStr = buf[ 0 ];
					String valueStr = buf[ 1 ];
					// The reply echoes the mode parameter itself, and that entry is not stored as
					// an initial value.
					if( identifierStr == "FIBERTYPE" || identifierStr == "SLEEVETYPE" ) continue;

					if( buf.Length > 2 ){
						for( int i = 2; i < buf.Length; i++ ){
							valueStr = valueStr + "=" + buf[ i ];
						}
					}

					for( int i = 0; i < Count; i++ ){
						// Only the reply identifier is upper-cased, so definition identifiers must
						// already be upper case to match.
						if( parameters[ i ].definition.identifier == identifierStr.ToUpper() ) {
							parameters[i].definition.UpdateIntialValue( mode, valueStr );
						}
					}
				}
			}

			isDefinitionUpdated_ = true;
			return false;
		}

		public string GetModeName( int indexOfMode )
		{
			// Out-of-range indexes give null. Otherwise the stored value is turned into text
			// through the "MODE_DEFAULT" value list.
			if( 0 <= indexOfMode && indexOfMode <= parameters.Length - 1 ){
				return parameters[ indexOfMode ].definition.ReplaceValueToText( parameters[ indexOfMode ].value, "MODE_DEFAULT" );
			}

			return null;
		}

		public virtual bool SetValues( string strValue )
		{
			// Every value is cleared first, so any parameter missing from the string ends up null.
			for( int i = 0; i < Count; i++ ){
				parameters[ i ].value = null;
			}

			// Returns true for empty input, false once the string has been applied.
			if( strValue == null || strValue == "" ) return true;

			foreach( string str in strValue.Split( '|' ) ){
				if( str.IndexOf( '=' ) < 0 ) continue;

				string[] buf = str.Split( '=' );
				// The identifier is trimmed here, which UpdateInitialValue does not do.
				string identifierStr = buf[ 0 ].Trim();
				string valueStr = buf[ 1 ];
				if( buf.Length > 2 ){
					for( int i = 2; i < buf.Length; i++ ){
						valueStr = valueStr + "=" + buf[ i ];
					}
				}

				for( int i = 0; i < Count; i++ ){
					if( parameters[ i ].definition.identifier == identifierStr.ToUpper() ) parameters[ i ].value = valueStr;
				}
			}

			return false;
		}
	}
}
