/*
 * Keeps the splicer's identity and all parameter definitions in static state shared across the
 * program. Initialize creates an empty ParameterCollection for each group (splice, heat, utility,
 * memory) of the single model in MODEL_LIST. DefineAllParametersFromFile then fills those
 * collections, the version table and the fiber and sleeve lists from the definition XML, and
 * ExportXML writes the same structure back. GetSplicerInformation queries the connected splicer
 * over USB and stores its model, which later keys the lookups in CheckNewDefinition and
 * UpdateInitialValuesFromSplicer. The methods that talk to the splicer do not share one return
 * convention, so check what true means for each.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace DATACONNECTION
{
    /// <summary>
    /// FSMのパラメータを一括管理するクラス
    /// </summary>
    internal static class FsmParam
    {
		/// <summary>
		/// Scratch state for ParseXML: the mode count and command-name array of the list being
		/// read. The finished array is stored per model in fiberNamesAndCommandSet or
		/// sleeveNamesAndCommandSet.
		/// </summary>
		private static int numberOfSpliceModes_;
		private static string[] fiberNamesInCommand_;
		private static int numberOfHeaterModes_;
		private static string[] sleeveNamesInCommand_;

        /// <summary>
        /// Per-model tables keyed by the model string from MODEL_LIST. The INI tables map a command
        /// name to its text, and the NamesAndCommandSet tables hold string arrays of command names
        /// by index. fiberTable_ and sleeveTable_ refer to the last tables ParseXML built.
        /// </summary>
        public static System.Collections.Hashtable fiberTable_ = new System.Collections.Hashtable();
        public static System.Collections.Hashtable fiberTablesForAllModelINI = new System.Collections.Hashtable();
        public static System.Collections.Hashtable sleeveTablesForAllModelINI= new System.Collections.Hashtable();
        public static System.Collections.Hashtable fiberNamesAndCommandSet = new System.Collections.Hashtable();
        public static System.Collections.Hashtable sleeveNamesAndCommandSet = new System.Collections.Hashtable();
        public static System.Collections.Hashtable sleeveTable_ = new System.Collections.Hashtable();

		/// <summary>
		/// Maps the model name to the one this build uses before the lookup. When isFor61S is
		/// false, "61S" becomes "62S"; otherwise the reverse happens, so either name finds the
		/// single stored table. A key that is still missing returns null.
		/// </summary>
		public static System.Collections.Hashtable GetFiberTablesForAllModelINI(string model)
		{
			if (CurrentConfig.isFor61S == false)
			{
				model = model.Replace("61S", "62S");
			}
			else
			{
				model = model.Replace("62S", "61S");
			}
			return (System.Collections.Hashtable)(fiberTablesForAllModelINI[model]);
		}

		/// <summary>
		/// Uses the same model-name mapping as GetFiberTablesForAllModelINI.
		/// </summary>
		public static System.Collections.Hashtable GetSleeveTablesForAllModelINI(string model)
		{
			if (CurrentConfig.isFor61S == false)
			{
				model = model.Replace("61S", "62S");
			}
			else
			{
				model = model.Replace("62S", "61S");
			}
			return (System.Collections.Hashtable)(sleeveTablesForAllModelINI[model]);
		}

		public static System.Collections.Hashtable GetFiberNamesAndCommandSet(string model)
		{
			if (CurrentConfig.isFor61S == false)
			{
				model = model.Replace("61S", "62S");
			}
			else
			{
				model = model.Replace("62S", "61S");
			}
			return (System.Collections.Hashtable)(fiberNamesAndCommandSet[model]);
		}

		public static System.Collections.Hashtable GetSleeveNamesAndCommandSet(string model)
		{
			if (CurrentConfig.isFor61S == false)
			{
				model = model.Replace("61S", "62S");
			}
			else
			{
				model = model.Replace("62S", "61S");
			}
			return (System.Collections.Hashtable)(sleeveNamesAndCommandSet[model]);
		}

        /// <summary>
        /// Fsmの基板情報 
        /// </summary>
        public struct StSplicerInformation
        {
            public string modelName;
            public string firmwareVersion;
            public string serialNumber;
            public string locale;

            /// <summary>
            /// Set from the board version in GetSplicerInformation or by SetBoardType.
            /// </summary>
            public bool isAsic;
            public void Clear()
            {
                modelName =  "";
                firmwareVersion =  "";
                serialNumber =  "";
                locale =  "";

                isAsic = false;
            }
        }

        public  static string MODEL_UNKNOWN = "UNK";
        /// <summary>
        /// Empty unless SetInfoUpgradeMode stored a name; while it is non-empty, it overrides the
        /// reported model in Is6x.
        /// </summary>
        private static string modelNameForUpgradeMode_ = "";

        /// <summary>
        /// Holds exactly one model chosen by CurrentConfig.isFor61S and is rebuilt on each read. It
        /// drives the loops in Initialize and ParseXML, so only that model gets tables.
        /// </summary>
        private static string[] MODEL_LIST
        {
            get
			{
				if (CurrentConfig.isFor61S == false)
				{
					return new string[] { "62S" };
				}
				else
				{
					return new string[] { "61S" };
				}
			}
        }
        public static StSplicerInformation currentSplicerinformation = new StSplicerInformation();

        // Hashtable[model, Hashtable[identifier, ParameterCollection]]
        // PRIVATE variable
        private static Hashtable tablesForAllModel_ = null;
        /// <summary>
        /// Maps each model to the version string of its loaded definitions. Initialize seeds every
        /// model with "99.999", and the XML's Ver attributes or UpdateInitialValuesFromSplicer
        /// replace it.
        /// </summary>
        public  static Hashtable parameterVersion_ = null;
        /// <summary>
        /// Reset to eight false flags after each successful GetSplicerInformation.
        /// </summary>
        private static bool[] isErrorDataExist_ = new bool[8];

        public  static byte[] SecretBytBuf          = null;
        public  static byte[] FluidBytBuf           = null;
        public  static byte[] LensCompData          = null;

        /// <summary>
        /// Set true after UpdateInitialValuesFromSplicer exports new values, and reset to false
        /// whenever definitions are reloaded from file.
        /// </summary>
        private static bool isUpdated_       = false;
        public  static bool IsUpdateInitialValue{ get; set;}

        // property
        public static string   modelName           { get { return ( currentSplicerinformation.modelName     ); } }
        public static string   firmVersion         { get { return ( currentSplicerinformation.firmwareVersion ); } }
        public static string   serialNum           { get { return ( currentSplicerinformation.serialNumber  ); } }
        public static string   locale              { get { return ( currentSplicerinformation.locale        ); } }
        public static bool     isAsic              { get { return ( currentSplicerinformation.isAsic        ); } }

        public static void SetBoardType ( bool isAsic )
        {
            currentSplicerinformation.isAsic        = isAsic; 
        }

        public static void SetInfoUpgradeMode( string modelNameForUpgradeMode )
        {
            modelNameForUpgradeMode_ = modelNameForUpgradeMode;
        }

        /// <summary>
        /// 自身が6xか5x用かを判別
        /// </summary>
        /// <returns>6xの場合はtrue、5xの場合はfalse</returns>
        public static bool Is6x()
        {
            // A name stored for upgrade mode takes precedence over the reported model; only the
            // literal compared here gives true.
            if ( modelNameForUpgradeMode_ != "" )
            {
                // アップグレードモードで動作中
                return ( modelNameForUpgradeMode_ == "FSM-61S" );
            }

            string modelName = currentSplicerinformation.modelName;
            // The listed names return false. Every other name returns true, including an empty one
            // or one not yet read.
            if ( modelName == "70S"   ||
                 modelName == "70SX"  ||
                 modelName == "80S"   ||
                 modelName == "80SX"  ||
                 modelName == "19S"   ||
                 modelName == "70R"   ||
                 modelName == "19R"   ||
                 modelName == "UNKNOWN" )
            {
                return ( false );
            }
            else
            {
                return( true );
            }
        }

        /// <summary>
        /// Requires Initialize to have run and the mapped model to be a key in tablesForAllModel_;
        /// otherwise the inner indexing throws. An unknown identifier returns null.
        /// </summary>
        public static ParameterCollection GetParameterTable ( string model , string identifier )
        {

            if (CurrentConfig.isFor61S == false)
            {
                model = model.Replace("61S", "62S");
            }
            else
            {
                model = model.Replace("62S", "61S");
            }

            return ( (ParameterCollection)( ( (Hashtable)tablesForAllModel_[model] )[ identifier ] ) );
        }
        public static bool[] isErrorDataExist {get {return (isErrorDataExist_);}}
        public static bool isUpdated{get { return( isUpdated_ ); }}

        /// <summary>
        /// Sends "=INF|MODELNAME|FIRMVER|SERNUM|LICENSEDAREA|BOARDVER" with a 3000 timeout and
        /// returns false on success, true on any failure. The reply must echo "=INF" and then give
        /// NAME=value fields in exactly the request order, e.g.
        /// "=INF|MODELNAME=62S|FIRMVER=1.00|SERNUM=123|LICENSEDAREA=X|BOARDVER=80".
        /// </summary>
        public static bool GetSplicerInformation()
        {
            string command = FsmCommand.GET_INFORMATION;
            command += "|" + FsmCommand.PARAMETER_MODEL_NAME;
            command += "|" + FsmCommand.PARAMETER_FIRMWARE_VERSION;
            command += "|" + FsmCommand.PARAMETER_SERIAL_NUMBER;
            command += "|" + FsmCommand.PARAMETER_LOCALE;
            command += "|" + FsmCommand.PARAMETER_BOARD_VERSION;
            string receiveText = FsmUSBComm.SendTextAndReceiveText ( command, 3000 );

            if(receiveText == null || receiveText.Equals("") )
            {
                return( true );
            }

            string[] splitted = receiveText.Split('|');
            if ( splitted[0] != FsmCommand.GET_INFORMATION )
            {
                return( true );
            }
            // Rejects replies with fewer than six fields, or with any field after the first that
            // lacks '='. This ensures Split('=')[1] below always has an element.
            if ( splitted.Length < 6 || Array.FindIndex( splitted, 1, item => item.IndexOf( '=' ) < 0 ) >= 0 )
            {
                return( true );
            }

            // 情報判定
            if ( splitted[1].Split('=')[0] == FsmCommand.PARAMETER_MODEL_NAME )
            {
                // Each field is stored as soon as it is checked, so a failure on a later field
                // leaves the earlier values already overwritten. Only the text between the first
                // '=' and any second '=' is kept.
                currentSplicerinformation.modelName = splitted[1].Split('=')[1];
            }
            else
            {
                return( true );
            }

            if ( splitted[2].Split('=')[0] == FsmCommand.PARAMETER_FIRMWARE_VERSION )
            {
                currentSplicerinformation.firmwareVersion = splitted[2].Split('=')[1];
            }
            else
            {
                return( true );
            }
                
            if ( splitted[3].Split('=')[0] == FsmCommand.PARAMETER_SERIAL_NUMBER )
            {
                currentSplicerinformation.serialNumber = splitted[3].Split('=')[1];
            }
            else
            {
                return( true );
            }
                
            if ( splitted[4].Split('=')[0] == FsmCommand.PARAMETER_LOCALE )
            {
                currentSplicerinformation.locale = splitted[4].Split('=')[1];
            }
            else
            {
                return( true );
            }
                
            if ( splitted[5].Split('=')[0] == FsmCommand.PARAMETER_BOARD_VERSION )
            {
                string boardVersion = splitted[5].Split('=')[1];
                try
                {
                    // The board version is parsed as a hex byte: "80" gives 0x80 and sets isAsic,
                    // while "7F" clears it. Text that is not hex, or that is larger than "FF",
                    // throws and counts as a failure.
                    currentSplicerinformation.isAsic = ( Byte.Parse( boardVersion, System.Globalization.NumberStyles.HexNumber ) >= FsmConstForPCUG.THRESHOLD_BOARD_ID ?
                        true : false );
                }
                catch
                {
                    return ( true );
                }
            }
            else
            {
                return ( true );
            }

            // Reached only on full success; error-data flags left from the previous splicer are
            // discarded.
            isErrorDataExist_ = new bool[8];

            return ( false );
        }

        /// <summary>
        /// Unlike GetSplicerInformation, true here means success: the splicer answered
        /// "=INF|STATE=READY". A missing reply, a wrong echo, another field name or another state
        /// gives false. Fields after the second are ignored.
        /// </summary>
        public static bool CheckStatus()
        {
            string command = FsmCommand.GET_INFORMATION;
            command += "|" + FsmCommand.PARAMETER_STATE;
            string receiveText = FsmUSBComm.SendTextAndReceiveText ( command, 3000 );

            if(receiveText == null || receiveText.Equals("") )
            {
                return( false );
            }

            string[] splitted = receiveText.Split('|');
            if ( splitted[0] != FsmCommand.GET_INFORMATION )
            {
                return( false );
            }
            if ( splitted.Length < 2 || splitted[1].IndexOf( '=' ) < 0 )
            {
                return( false );
            }

            // 情報判定
            if ( splitted[1].Split('=')[0] != FsmCommand.PARAMETER_STATE )
            {
                return( false );
            }

            if ( splitted[1].Split('=')[1] != "READY" )
            {
                return( false );
            }

            return ( true );
        }

        /// <summary>
        /// シンプルな初期化処理を行う
        /// </summary>
        public static void Initialize()
        {
			// Hashtable[XXXX, Hashtable[identifier, ParameterCollection]]
			tablesForAllModel_ = new Hashtable();
			// Together with the line above, this discards any earlier definitions. Each model then
			// gets fresh empty collections for SPL, HEAT, UTY and MEM and the placeholder version
			// "99.999".
			parameterVersion_ = new Hashtable();
            Hashtable tables;
			foreach (string model in MODEL_LIST)
			{
				tables = new Hashtable();

				tables = new Hashtable();
				// The identifier keys set here are what the Identifier attribute of each
				// ParameterGroup must match in ParseXML.
				tables[FsmCommand.ID_SPLICE] = new ParameterCollection(model, FsmCommand.COMMANDS_SPLICE);
				tables[FsmCommand.ID_HEAT  ] = new ParameterCollection(model, FsmCommand.COMMANDS_HEAT  );
				tables[FsmCommand.ID_UTILITY] = new ParameterCollection(model, FsmCommand.COMMANDS_UTILITY);
				tables[FsmCommand.ID_MEMORY] = new ParameterCollection(model, FsmCommand.COMMANDS_MEMORY);
				tablesForAllModel_[model] = tables;
				parameterVersion_[model] = "99.999";
			}
        }

		public static void ClearConfigData()
		{
			SecretBytBuf = null;
			FluidBytBuf  = null;
            LensCompData = null;
		}
		/// <summary>
		/// True only when all three configuration buffers are present and each has exactly its
		/// FsmConst size. ClearConfigData makes it false again.
		/// </summary>
		public static bool IsConfigLoaded()
		{
			if (SecretBytBuf == null || SecretBytBuf.Length != FsmConst.DATA_SIZE_SECRET)
			{
				return false;
			}
			if (FluidBytBuf == null || FluidBytBuf.Length != FsmConst.DATA_SIZE_FLUID)
			{
				return false;
			}
            if (LensCompData == null || LensCompData.Length != FsmConst.DATA_SIZE_LENS_COMP)
            {
                return false;
            }
            return true;
		}

		/// <summary>
		/// Rebuilds all definitions by running Initialize first and then reading the XML at
		/// XMLTag.FILE_NAME. If that file is missing, it is copied from the application directory.
		/// When the copy fails, an error is shown and the method returns with the empty collections
		/// from Initialize. Errors while opening or parsing the XML are not caught here.
		/// </summary>
		public static void DefineAllParametersFromFile()
		{
			// Initialize
			Initialize();
            // Parse xml
            XmlDocument xmlDocument = new XmlDocument();

			if (!File.Exists(XMLTag.FILE_NAME))
			{
				string appDirectoryPath = FileIO.APPLICATION_DIRECTORY + "\\" + Path.GetFileName(XMLTag.FILE_NAME);
                try
                {
                    if ( !File.Exists ( appDirectoryPath ) )
                    {
                        // A missing source file is turned into an exception so it takes the same
                        // error path as a failed copy.
                        throw new IOException (  );
                    }
                    if ( !Directory.Exists ( FileIO.ELNOZO_DIRECTORY ) )
                    {
                        Directory.CreateDirectory ( FileIO.ELNOZO_DIRECTORY );
                    }
                    File.Copy( appDirectoryPath, XMLTag.FILE_NAME );
                }
                catch
                {
				    FsmText.ShowErrorMessage
					    ( FsmText.ERROR_FILE_CANNOT_OPEN ( Path.GetFileName ( XMLTag.FILE_NAME ) ) , "Data Connection" );
                    return;
                }
			}

			using ( StreamReader streamReader = new StreamReader ( new FileStream ( XMLTag.FILE_NAME , FileMode.Open ) , XMLTag.CHAR_CODE ) )
			{
				xmlDocument.Load ( streamReader );
			}

			ParseXML( xmlDocument );
            // Definitions fresh from the file have not yet been updated from the splicer.
            isUpdated_ = false;
        }

        /// <summary>
        /// Fills the structures that Initialize built, so Initialize must run first: the version
        /// entries and ParameterGroup lookups index into its tables.
        /// </summary>
        private static void ParseXML(XmlDocument document)
        {
            XmlElement documentElement = document.DocumentElement;
            XmlNodeList parameterGroup = document.GetElementsByTagName("ParameterGroup");

            //ParameterDefinitionの属性からParameterVersion取得
            foreach(XmlAttribute attribute in documentElement.Attributes)
            {
                // A root attribute named Ver<model> gives the version for that model; for example,
                // Ver62S="1.05" stores "1.05" under "62S".
                if(attribute.Name.IndexOf("Ver")==0)
                {
                    parameterVersion_[attribute.Name.Replace("Ver","")] = attribute.Value;
                }
            }

            //FiberListからファイバー情報を取得
            foreach(string model in MODEL_LIST)
            {
				fiberTable_ = new Hashtable();

				// Only the first FiberList<model> element is used, because of the break below. If
				// none exists, fiberTable_ is still replaced, but the stored per-model entries
				// keep their previous values.
				foreach (System.Xml.XmlElement fiberListElement in document.GetElementsByTagName("FiberList" + model))
				{
					if (fiberListElement.Name == "FiberList" + model)
					{
						// The count attribute sizes the command array. Each Fiber's Index must be
						// below it or the assignment throws, and slots no Fiber fills stay null.
						numberOfSpliceModes_ = int.Parse(fiberListElement.Attributes["NumberOfFiber" + model].Value);
						fiberNamesInCommand_ = new string[numberOfSpliceModes_];

						foreach (XmlNode fiberElement in fiberListElement.ChildNodes)
						{
							if (fiberElement.Name == "Fiber")
							{
								int index = int.Parse(fiberElement.Attributes["Index"].Value);
								string commandName = fiberElement.Attributes["Command"].Value;
								string mode = fiberElement.InnerText;
								fiberNamesInCommand_[index] = commandName;
								// Two fibers with the same Command share one table entry, and the
								// later text wins.
								fiberTable_[commandName] = mode;
							}
						}
						fiberNamesAndCommandSet[model] = fiberNamesInCommand_;
						fiberTablesForAllModelINI[model] = fiberTable_;
						break;
					}
				}

				// Sleeve lists are read the same way as fiber lists, into their own tables.
				sleeveTable_ = new Hashtable();

				foreach (System.Xml.XmlElement sleeveListElement in document.GetElementsByTagName("SleeveList" + model))
				{
					if (sleeveListElement.Name == "SleeveList" + model)
					{
						numberOfHeaterModes_ = int.Parse(sleeveListElement.Attributes["NumberOfSleeve" + model].Value);
						sleeveNamesInCommand_ = new string[numberOfHeaterModes_];

						foreach (XmlNode sleeveElement in sleeveListElement.ChildNodes)
						{
							if (sleeveElement.Name == "Sleeve")
							{
								int index = int.Parse(sleeveElement.Attributes["Index"].Value);
								string commandName = sleeveElement.Attributes["Command"].Value;
								string mode = sleeveElement.InnerText;
								sleeveNamesInCommand_[index] = commandName;
								sleeveTable_[commandName] = mode;
							}
						}
						sleeveNamesAndCommandSet[model] = sleeveNamesInCommand_;
						sleeveTablesForAllModelINI[model] = sleeveTable_;
						break;
					}
				}
			}

            //ParameterGroupから値を取得
            foreach(System.Xml.XmlElement parameterGroupElement in parameterGroup)
            {
                // Each ParameterGroup must name a Model key from MODEL_LIST and an Identifier that
                // Initialize created; otherwise the lookup below throws.
                string identifier = parameterGroupElement.Attributes["Identifier"].Value;
                string model = parameterGroupElement.Attributes["Model"].Value;
                ( ( ParameterCollection) ( ( Hashtable)tablesForAllModel_[model] )[ identifier ] ).ParseXML(parameterGroupElement);
            }
        }

        /// <summary>
        /// Returns true when the given version is newer than the loaded definition version for the
        /// current splicer model. The model name is used unmapped, so it must match a key exactly.
        /// If it does not, the stored version is null; CompareVersion then falls back to ordinal
        /// comparison, which ranks any non-null string above null, so the result is true.
        /// </summary>
        public static bool CheckNewDefinition(string version)
        {
			if (parameterVersion_ == null) 
            {
                return ( false );
            }
			string parameterVersion = (string)parameterVersion_[modelName];
            return ( VersionManager.CompareVersion( version, parameterVersion ) > 0 );
        }

        /// <summary>
        /// 内部パラメータを更新する
        /// </summary>
        public static bool UpdateInitialValuesFromSplicer()
        {
			// Looks up the table by the reported model name as is. A name that is not a key
			// returns false before anything changes.
			Hashtable tables = (Hashtable)tablesForAllModel_[modelName];

			// Check
			if (tables == null)
			{
				return false;
			}

			// Update : Splice
			try
			{
				// A true result from UpdateInitialValue is treated as failure, and only the splice
				// and heat groups are refreshed. Any failure reloads all definitions from file,
				// discarding partial updates, and returns false.
				if (((ParameterCollection)tables[FsmCommand.ID_SPLICE]).UpdateInitialValue())
				{
					throw new Exception();
				}
				if (((ParameterCollection)tables[FsmCommand.ID_HEAT]).UpdateInitialValue())
				{
					throw new Exception();
				}
				
				// Records the splicer's firmware version as the definition version, so the
				// exported file carries it.
				parameterVersion_[modelName] = VersionManager.currentFirmwareVersion;
			}
			catch
			{
				DefineAllParametersFromFile();
				return false;
			}

			//Export
			ExportXML();
			// Exceptions from ExportXML are not caught, so isUpdated_ is set only after the file
			// has been written.
			isUpdated_ = true;
			return true;
		}

        // export XML.
        public static void ExportXML()
        {
            // Rewrites XMLTag.FILE_NAME in the layout ParseXML reads. The root gets Ver<model>
            // attributes, then each model gets a FiberList and a SleeveList, then one element per
            // parameter group tagged with Model and Identifier.
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "UTF-8", null));
            XmlElement root = document.CreateElement("ParameterDefinition");
            document.AppendChild(root);
            XmlAttribute attr;

			// Create file information
			string[] versionKeys = new string[tablesForAllModel_.Keys.Count];
			tablesForAllModel_.Keys.CopyTo(versionKeys, 0);
			Array.Sort(versionKeys);

			foreach ( string key in versionKeys ) // S6x
			{
				attr = document.CreateAttribute("Ver" + key);
				attr.Value = (string)parameterVersion_[key];
				root.Attributes.Append(attr);

				root.AppendChild(document.CreateComment(" ================================ FIBER LIST " + key + " ================================ "));
				XmlElement fiberListElement = document.CreateElement("FiberList" + key);

				attr = document.CreateAttribute("NumberOfFiber" + key);
				// The count written is the number of distinct command names in the table, and
				// entries are written for indexes 0 to count-1 of the command array. For example,
				// commands {A, B, A} give a table of 2, so only indexes 0 and 1 are written.
				attr.Value = GetFiberTablesForAllModelINI(key).Count.ToString();
				fiberListElement.Attributes.Append(attr);

				for (int i = 0; i < GetFiberTablesForAllModelINI(key).Count; i++)
				{
					XmlElement element = document.CreateElement("Fiber");

					attr = document.CreateAttribute("Index");
					attr.Value = i.ToString();
					element.Attributes.Append(attr);

					attr = document.CreateAttribute("Command");
					string[] fiberCommands = (string[])fiberNamesAndCommandSet[key];
					attr.Value = fiberCommands[i];
					element.Attributes.Append(attr);

					// The text is looked up by command name, so every command in the array must
					// have an entry in the table.
					XmlText textElement = document.CreateTextNode( GetFiberTablesForAllModelINI(key)[fiberCommands[i]].ToString());
					element.AppendChild(textElement);

					fiberListElement.AppendChild(element);
				}
				root.AppendChild(fiberListElement);

				root.AppendChild(document.CreateComment(" ================================ SLEEVE LIST " + key + " ================================ "));
				XmlElement sleeveListElement = document.CreateElement("SleeveList" + key);

				attr = document.CreateAttribute("NumberOfSleeve" + key);
				attr.Value = GetSleeveTablesForAllModelINI(key).Count.ToString();
				sleeveListElement.Attributes.Append(attr);

				// Sleeves are written in the same layout as fibers.
				for (int i = 0; i < GetSleeveTablesForAllModelINI(key).Count; i++)
				{
					XmlElement element = document.CreateElement("Sleeve");

					attr = document.CreateAttribute("Index");
					attr.Value = i.ToString();
					element.Attributes.Append(attr);

					attr = document.CreateAttribute("Command");
					string[] sleeveCommands = (string[])sleeveNamesAndCommandSet[key];
					attr.Value = sleeveCommands[i];
					element.Attributes.Append(attr);

					XmlText textElement = document.CreateTextNode(GetSleeveTablesForAllModelINI(key)[sleeveCommands[i]].ToString());
					element.AppendChild(textElement);

					sleeveListElement.AppendChild(element);
				}
				root.AppendChild(sleeveListElement);
            }
            
			{
				string[] tableKeys = new string[tablesForAllModel_.Keys.Count];
				tablesForAllModel_.Keys.CopyTo(tableKeys, 0);
				Array.Sort(tableKeys);

				foreach (string key in tableKeys) // S62
				{
					// Models are sorted, but the groups inside a model (SPL, HEAT, UTY, MEM) come
					// in Hashtable key order, which is not fixed.
					foreach (string key2 in ((Hashtable)tablesForAllModel_[key]).Keys) // SPL, HEAT, MEM, UTY
					{
						XmlComment comment = document.CreateComment(" ================================ " + key + "_" + key2 + " ================================ ");
						root.AppendChild(comment);

						// ParameterCollection builds the group element. Model and Identifier are
						// added here so ParseXML can route the element back to the same
						// collection.
						XmlElement elem = ((ParameterCollection)(((Hashtable)tablesForAllModel_[key])[key2])).CreateXMLElement(document);

						attr = document.CreateAttribute("Model");
						attr.Value = key;
						elem.Attributes.Append(attr);

						attr = document.CreateAttribute("Identifier");
						attr.Value = key2;
						elem.Attributes.Append(attr);

						root.AppendChild(elem);
					}
				}

				// Overwrites the definition file in place.
				document.Save(XMLTag.FILE_NAME);
            }
        }
    }
}
