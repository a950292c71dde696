/*
 * Checks an update server for newer firmware and PC software and compares version strings for the
 * rest of the program. GetUpdateInformation loads the update XML and hands each Update entry,
 * chosen by its model attribute, to StUpdateInformation.PerseXML. It reports progress and results
 * through the ShowUpdateInformation delegate, which must be assigned before the call. The current
 * firmware version is supplied from outside through SetCurrentFirmwareVersion. The isNewer
 * properties combine it, or the running application's version, with what the server reported.
 */
using System;
using System.IO;
using System.Xml;

namespace DATACONNECTION
{
    internal static class VersionManager
    {
        private static bool isCurrentChecked_ = false;

        private const    string NO_INFORMATION = "";

        // OUTPUT variable
        private static StUpdateInformation latestFirmware_;
        /// <summary>
        /// These properties return copies of the structs. PerseXML is called on the private fields
        /// themselves, so its changes persist.
        /// </summary>
        public  static StUpdateInformation latestFirmware       { get { return ( latestFirmware_         ); } }
		private static StUpdateInformation latestPcSoftware_;
		public  static StUpdateInformation latestPcSoftware     { get { return ( latestPcSoftware_       ); } }
		private static string              currentFirmwareVersion_= null;
		public  static string              currentFirmwareVersion  { get { return ( currentFirmwareVersion_ ); } }
        public  static bool                isCurrentChecked        { get { return ( isCurrentChecked_       ); } }
        public  static bool                isLatestChecked         { get { return ( latestFirmware_.isChecked ); } }

		private static string currentPcSoftwareVersion
        {
            get{ return( System.Windows.Forms.Application.ProductVersion ); }
        }
        /// <summary>
        /// False until a PC software entry has been read; after that, it compares against
        /// Application.ProductVersion.
        /// </summary>
        public static bool isNewerPcSoftwareFound
        {
            get
			{
				if (!latestPcSoftware_.isChecked)
				{
					return(	false);
				}
				else
				{
					return( CompareVersion(latestPcSoftware_.version, currentPcSoftwareVersion) > 0 );
				}
			}
        }

        /// <summary>
        /// False unless firmware was read from the server and the current firmware version is known
        /// and non-empty.
        /// </summary>
        public static bool isNewerFirmwareFound
        {
            get{ return( latestFirmware_.isChecked ?
                ( ( currentFirmwareVersion == null || currentFirmwareVersion.Equals("") ) ? false : ( CompareVersion( latestFirmware_.version, currentFirmwareVersion ) > 0 ) ):
                false); }
        }

        public static string latestFirmwareVersion
        {
            get{ return( latestFirmware_.version ); }
        }

        /// <summary>
        /// Joins directory and file name with nothing in between, so the directory value must end
        /// with its separator; for example, "/fw/" and "a.bin" give "/fw/a.bin".
        /// </summary>
        public static string firmwareLocationOnServer
        {
            get{ return( latestFirmware.directory + latestFirmware.fileName ); }
        }

        /// <summary>
        /// True when no network is available.
        /// </summary>
        private static bool isNetworkUnavailable
        {
            get { return( !System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ); }
        }

        public static string lastFirmwareVersion
        {
            get { return ( latestFirmware_.version ); }
        }

        public static string lastPcApllicationVersion
        {
            get { return ( latestPcSoftware_.version ); }
        }

        public static DelShowUpdateInformation ShowUpdateInformation;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="xmlUrl"></param>
        /// <returns>网络连接错误时返回true</returns>
        public static bool GetUpdateInformation( string xmlUrl )
        {
            // パラメータ初期化
            latestFirmware_.isChecked       = false;
            // Both flags are cleared first, so results from an earlier check never survive a
            // failed one.
            latestPcSoftware_.isChecked	= false;

            StInfoFirmware infoFirmware;

            // ネットワークに接続し各Xmlを作成する
            XmlDocument xmlDoc      = new XmlDocument();

            // Returns true (error) when no network is available, without calling
            // ShowUpdateInformation.
            if ( isNetworkUnavailable )
            {
                return ( true );
            }
            else
            {
                try
                {
                    // Shows a checking status before the download starts.
                    infoFirmware.version    = NO_INFORMATION;
                    infoFirmware.date       = FsmText.STATUS_CHECKING;
                    infoFirmware.size       = NO_INFORMATION;
                    ShowUpdateInformation( infoFirmware );
                    
                    XmlNamespaceManager xmlNsmgr = new XmlNamespaceManager( xmlDoc.NameTable );
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    // DTDs in the downloaded file are ignored.
                    readerSettings.DtdProcessing = DtdProcessing.Ignore;
                    using ( XmlReader reader = XmlReader.Create( xmlUrl, readerSettings ) )
                    {
                        xmlDoc.Load( reader );
                    }

                    // The update file's elements must be in the "elnozo" namespace. Elements
                    // outside it are not matched and are skipped.
                    xmlNsmgr.AddNamespace("mk","elnozo");
			
                    XmlNodeList xmlList = xmlDoc.SelectNodes("/mk:UpdateInformation/mk:Update", xmlNsmgr);

                    foreach ( XmlNode node in xmlList )
                    {
                        // An Update entry without a model attribute aborts the whole check as a
                        // receive error, while entries with other model values are skipped. A
                        // repeated model calls PerseXML again on the same field, so later entries
                        // overwrite earlier ones.
                        XmlNode nd = node.SelectSingleNode("@model", xmlNsmgr);
                        if ( nd == null )
                        {
                            infoFirmware.version    = NO_INFORMATION;
                            infoFirmware.date       = FsmText.LABEL_RECEIVE_ERROR;
                            infoFirmware.size       = NO_INFORMATION;
                            ShowUpdateInformation( infoFirmware );
                            return ( true );
                        }
                        switch ( nd.InnerText )
                        {
                            case FsmConstForUpdate.ID_FIRMWARE:                                                 // Firmware
                                latestFirmware_.PerseXML( node, xmlNsmgr );
                                break;
                        	
                            case FsmConstForUpdate.ID_PC_SOFTWARE:								// PC
								// The PC software entry is optional; only the firmware entry
								// decides success below.
								latestPcSoftware_.PerseXML( node, xmlNsmgr );
                                break;
                            
                        }
                    }
                    // A firmware entry without date or version (or none at all) leaves isChecked false:
                    // its fields may be only partly filled, so it is shown as a receive error.
                    if ( !latestFirmware_.isChecked ) throw new XmlException();
                }
                catch
                {
                    // Any exception in the block, including a failed download, is reported as a
                    // receive error and returns true.
                    infoFirmware.version    = NO_INFORMATION;
                    infoFirmware.date       = FsmText.LABEL_RECEIVE_ERROR;
                    infoFirmware.size       = NO_INFORMATION;
                    ShowUpdateInformation( infoFirmware );
                    return ( true );
                }
                // On success, shows the firmware version, date and size and returns false.
                infoFirmware.version    = latestFirmware_.version;
                infoFirmware.date       = latestFirmware_.date;
                infoFirmware.size       = latestFirmware_.fileSize;
                ShowUpdateInformation( infoFirmware );
                return ( false );
            }
        }

        // Compares two versions part by part as numbers ("01.100" is newer than "01.40"); versions that are not numbers are compared as text
        public static int CompareVersion( string version1, string version2 )
        {
            // Version.TryParse accepts two to four dot-separated numbers, so "1.2" versus "1.10"
            // compares as 1.2 < 1.10 and gives a negative result. If either side fails to parse,
            // such as a single number "5" or null, the ordinal comparison is used. There, "5"
            // versus "10" gives a positive result because '5' sorts after '1'.
            Version number1, number2;
            if ( Version.TryParse( version1, out number1 ) && Version.TryParse( version2, out number2 ) )
            {
                return ( number1.CompareTo( number2 ) );
            }
            return ( String.CompareOrdinal( version1, version2 ) );
        }

        /// <summary>
        /// Only an empty string marks the current version as unchecked; null or any other value
        /// sets isCurrentChecked.
        /// </summary>
        public static void SetCurrentFirmwareVersion( string version )
        {
            currentFirmwareVersion_             = version;
            isCurrentChecked_       = ( version == "" ) ? false : true;
        }

        public struct StInfoFirmware
        {
            public string version;
            public string date;
            public string size;
        };

        public struct StUpdateInformation
        {
            public bool isChecked;
            public string date;
            public string version;
            public string fileSize;
            public string directory;
            public string fileName;

            public string notice;

            public bool PerseXML(XmlNode node, XmlNamespaceManager nameSpaceManager)
            {
                XmlNode nd = node.SelectSingleNode("@date", nameSpaceManager);
                if(nd==null)
                {
                    return true;
                }
                else
                {
                    date = nd.InnerText;
                }

                nd = node.SelectSingleNode("mk:file-name", nameSpaceManager);
                if(nd==null)
                {
                    fileName = NO_INFORMATION;
                }
                else
                {
                    fileName = nd.InnerText;
                }

				// When isFor61S is false, the PC software entry reads its directory from
				// mk:directory2. Firmware entries, and all entries when isFor61S is true, use
				// mk:directory.
				if (node.Attributes["model"].InnerText=="DataConnection" && CurrentConfig.isFor61S==false)
                {
                    nd = node.SelectSingleNode("mk:directory2", nameSpaceManager);
                }
                else
                {
                    nd = node.SelectSingleNode("mk:directory", nameSpaceManager);
                }
                if(nd==null)
                {
                    directory = NO_INFORMATION;
                }
                else
                {
                    directory = nd.InnerText;
                }

                nd = node.SelectSingleNode("mk:version", nameSpaceManager);
                if(nd==null)
                {
                    return true;
                }
                else
                {

                    version = nd.InnerText;
                }

                nd = node.SelectSingleNode("mk:file-size", nameSpaceManager);
                if(nd==null)
                {
                    fileSize = NO_INFORMATION;
                }
                else
                {
                    fileSize = nd.InnerText;
                }


                nd = node.SelectSingleNode("mk:information", nameSpaceManager);
                if(nd==null)
                {
                    notice = NO_INFORMATION;
                }
                else
                {
                    notice = nd.InnerText;
                }

                // Set only after both required fields have been found.
                isChecked = true;

                return false;
            }
        }
    }



}
