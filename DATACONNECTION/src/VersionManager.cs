/*
 * Fetches the update-information XML, keeps the newest published versions of four firmware
 * variants and of the PC application in static records, and answers whether the connected splicer
 * or this application is out of date. GetUpdateInformation resets every record, loads the
 * document, lets each record fill itself from its Update entry, and reports summaries through the
 * ShowUpdateInformation delegate, which must be assigned first. The per-model properties pick a
 * record using FsmParam.IsPlus() and FsmParam.Is70S(). They compare it, through CompareVersion,
 * with the version given to SetCurrentFirmwareVersion and with the BLE and manual versions held in
 * FsmParam. Methods here return true on failure and false on success.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Net.NetworkInformation;

namespace DATACONNECTION
{
    internal static class VersionManager
    {
        /// <summary>
        /// Holds one Update entry as published: the text of its date attribute and of its child
        /// elements, with isChecked set only after a complete parse.
        /// </summary>
        public struct StUpdateInformation
        {
            public bool isChecked;
            public string date;
            public string version;
            public string fileSize;
            public string directory;
            public string directory2;
            public string fileName;
            public string versionBLE;
            public string versionGuide;
            public string notice;
            /// <summary>
            /// Fills the fields from node and returns true on failure, which happens only when the
            /// date attribute or the mk:version element is missing; other missing elements become
            /// "". It mutates this struct, so it must be called on the stored field itself: calling
            /// it through a property that returns the struct would fill a copy and lose the result.
            /// </summary>
            public bool PerseXML(XmlNode node, XmlNamespaceManager nameSpaceManager)
            {
                XmlNode valueNode = node.SelectSingleNode("@date", nameSpaceManager);
                if (valueNode != null)
                {
                    this.date = valueNode.InnerText;
                }
                else
                {
                    // An early return leaves isChecked as it was and keeps any fields already
                    // written, so a record just reset by GetUpdateInformation stays unchecked.
                    return true;
                }
                // Child elements carry the mk prefix, so the query needs that prefix bound in
                // nameSpaceManager, while the date attribute above is unprefixed.
                valueNode = node.SelectSingleNode("mk:file-name", nameSpaceManager);
                if (valueNode != null)
                {
                    this.fileName = valueNode.InnerText;
                }
                else
                {
                    this.fileName = "";
                }
                valueNode = node.SelectSingleNode("mk:directory", nameSpaceManager);
                if (valueNode != null)
                {
                    this.directory = valueNode.InnerText;
                }
                else
                {
                    this.directory = "";
                }
                valueNode = node.SelectSingleNode("mk:directory2", nameSpaceManager);
                if(valueNode != null)
                {
                    this.directory2 = valueNode.InnerText;
                }
                else
                {
                    this.directory2 = "";
                }
                valueNode = node.SelectSingleNode("mk:version", nameSpaceManager);
                if (valueNode != null)
                {
                    this.version = valueNode.InnerText;
                }
                else
                {
                    return true;
                }
                valueNode = node.SelectSingleNode("mk:file-size", nameSpaceManager);
                if (valueNode != null)
                {
                    this.fileSize = valueNode.InnerText;
                }
                else
                {
                    this.fileSize = "";
                }
                valueNode = node.SelectSingleNode("mk:information", nameSpaceManager);
                if (valueNode != null)
                {
                    this.notice = valueNode.InnerText;
                }
                else
                {
                    this.notice = "";
                }
                valueNode = node.SelectSingleNode("mk:versionBLE", nameSpaceManager);
                if (valueNode != null)
                {
                    this.versionBLE = valueNode.InnerText;
                }
                else
                {
                    this.versionBLE = "";
                }
                valueNode = node.SelectSingleNode("mk:versionGuide", nameSpaceManager);
                if (valueNode != null)
                {
                    this.versionGuide = valueNode.InnerText;
                }
                else
                {
                    this.versionGuide = "";
                }
                // isChecked is the only marker that a record holds usable data; isLatestChecked,
                // isNewerFirmwareFound and isNewerPcSoftwareFound all test it.
                this.isChecked = true;
                return false;
            }
        }
        /// <summary>
        /// A display summary passed to ShowUpdateInformation. Besides real dates, date also carries
        /// the checking and receive-error status texts.
        /// </summary>
        public struct StInfoFirmware
        {
            public string version;
            public string date;
            public string size;
        }

        /// <summary>
        /// One record per model, filled by GetUpdateInformation and replaced with empty values at
        /// the start of every call.
        /// </summary>
        private static StUpdateInformation latestFirmware70S_;
        private static StUpdateInformation latestFirmware70R_;
        private static StUpdateInformation latestFirmware70Sp_;
        private static StUpdateInformation latestFirmware70Rp_;
        private static StUpdateInformation latestPcSoftware_;
        /// <summary>
        /// Set only through SetCurrentFirmwareVersion, and null until then.
        /// </summary>
        private static string currentFirmwareVersion_;
        /*----------------------------------------------------------------*/
        /* 20130313 Current Fw Version Check Function Added */
        /*----------------------------------------------------------------*/
        private static bool isCurrentChecked_ = false;
        /*----------------------------------------------------------------*/
        public static bool FirmwareIsNewer = false;

        /// <summary>
        /// Returns a copy of the record for the connected model: the "+" records when
        /// FsmParam.IsPlus() is true, then 70S or 70R according to FsmParam.Is70S().
        /// </summary>
        public static StUpdateInformation latestFirmware
        {
            get
            {
                if (FsmParam.IsPlus())
                {
                    if (FsmParam.Is70S())
                    {
                        return latestFirmware70Sp_;
                    }
                    else
                    {
                        return latestFirmware70Rp_;
                    }
                }
                else
                {
                    if (FsmParam.Is70S())
                    {
                        return latestFirmware70S_;
                    }
                    else
                    {
                        return latestFirmware70R_;
                    }
                }
            }
        }
        public static StUpdateInformation latestPcSoftware { get { return latestPcSoftware_; } }
        public static string currentFirmwareVersion { get { return currentFirmwareVersion_; } }
        public static bool isCurrentChecked { get { return isCurrentChecked_; } }
        /// <summary>
        /// Uses the same model selection as latestFirmware but reads only isChecked, so it stays
        /// false until the matching entry has parsed successfully.
        /// </summary>
        public static bool isLatestChecked
        {
            get
            {
                if (FsmParam.IsPlus())
                {
                    if (FsmParam.Is70S())
                    {
                        return latestFirmware70Sp_.isChecked;
                    }
                    else
                    {
                        return latestFirmware70Rp_.isChecked;
                    }
                }
                else
                {
                    if (FsmParam.Is70S())
                    {
                        return latestFirmware70S_.isChecked;
                    }
                    else
                    {
                        return latestFirmware70R_.isChecked;
                    }
                }
            }
        }
        /// <summary>
        /// The running application's product version, which is compared with the published PC
        /// software version.
        /// </summary>
        private static string currentPcSoftwareVersion
        {
            get
            {
                return Application.ProductVersion;
            }
        }
        public static bool isNewerPcSoftwareFound
        {
            get
            {
                // Example: a published "1.2.0" against a product version of "1.1.5" compares as
                // 1.2.0 > 1.1.5 and gives true. An unchecked record always gives false.
                return (latestPcSoftware_.isChecked && CompareVersion(latestPcSoftware_.version, currentPcSoftwareVersion) > 0);
            }
        }
        
        /// <summary>
        /// Must be assigned before GetUpdateInformation runs while the network is available. It is
        /// invoked inside the try and again in the catch, so a null delegate raises
        /// NullReferenceException out of the catch block to the caller.
        /// </summary>
        public static DelShowUpdateInformation ShowUpdateInformation;

        public static bool isNewerFirmwareFound
        {
            get
            {
                // A copy of the record for the connected model, chosen the same way as in
                // latestFirmware.
                StUpdateInformation uI;
                if (FsmParam.IsPlus())
                {
                    if (FsmParam.Is70S())
                    {
                        uI = latestFirmware70Sp_;
                    }
                    else
                    {
                        uI = latestFirmware70Rp_;
                    }
                }
                else
                {
                    if (FsmParam.Is70S())
                    {
                        uI = latestFirmware70S_;
                    }
                    else
                    {
                        uI = latestFirmware70R_;
                    }
                }

                if (uI.isChecked == false)
                {
                    return false;
                }
                // Without a known current version nothing can be compared, so nothing is reported
                // as newer.
                if (currentFirmwareVersion == null || currentFirmwareVersion.Equals(""))
                {
                    return false;
                }
                bool FwVeryfied;
                // serverに置いてあるFWのVerが、対象となるspliceのFWVerより新しい？
                FwVeryfied = (CompareVersion(uI.version, currentFirmwareVersion) > 0);

                bool BleVeryfied;
                bool ManualVeryfied;
                // The BLE and manual guide versions come from the splicer information in FsmParam.
                // An empty published value does not parse as a Version, so CompareVersion falls
                // back to ordinal text order, where "" sorts before any non-empty string.
                BleVeryfied = (CompareVersion(uI.versionBLE, FsmParam.currentSplicerinformation.BLEVersion) > 0);
                ManualVeryfied = (CompareVersion(uI.versionGuide, FsmParam.currentSplicerinformation.manualVersion) > 0);

                // Holds only the main firmware comparison, apart from the BLE and manual results;
                // the early returns above leave it unchanged from its previous value.
                FirmwareIsNewer = FwVeryfied;

                // Returns true if any of the three published versions is newer. For example, equal
                // firmware versions but versionBLE "2.1" against "2.0" still return true.
                return FwVeryfied || BleVeryfied || ManualVeryfied;
            }
        }

        /// <summary>
        /// The published version for the connected model; it is null when no matching entry was
        /// parsed, because reset records hold null strings.
        /// </summary>
        public static string latestFirmwareVersion
        {
            get
            {
                if (FsmParam.IsPlus())
                {
                    if (FsmParam.Is70S())
                    {
                        return latestFirmware70Sp_.version;
                    }
                    else
                    {
                        return latestFirmware70Rp_.version;
                    }
                }
                else
                {
                    if (FsmParam.Is70S())
                    {
                        return latestFirmware70S_.version;
                    }
                    else
                    {
                        return latestFirmware70R_.version;
                    }
                }
            }
        }

        /// <summary>
        /// Concatenates the directory and file name of the connected model's record, for example
        /// "fw/" and "a.bin" give "fw/a.bin". Null strings concatenate as empty, so the result is
        /// never null.
        /// </summary>
        public static string firmwareLocationOnServer
        {
            get
            {
                return latestFirmware.directory + latestFirmware.fileName;
            }
        }
            
        
        /// <summary>
        /// Only tells whether any network interface is up; an unreachable server still fails later,
        /// inside the try of GetUpdateInformation.
        /// </summary>
        private static bool isNetworkUnavailable
        {
            get
            {
                return !NetworkInterface.GetIsNetworkAvailable();
            }
        }

        /// <summary>
        /// Works like latestFirmwareVersion but takes the 70S or 70R choice from is70S; the plus or
        /// non-plus choice still comes from FsmParam.IsPlus().
        /// </summary>
        public static string lastFirmwareVersion(bool is70S)
        {
            if (FsmParam.IsPlus())
            {
                if (is70S)
                {
                    return latestFirmware70Sp_.version;
                }
                else
                {
                    return latestFirmware70Rp_.version;
                }
            }
            else
            {
                if (is70S)
                {
                    return latestFirmware70S_.version;
                }
                else
                {
                    return latestFirmware70R_.version;
                }
            }
        }
        public static string lastPcApllicationVersion
        {
            get
            {
                return latestPcSoftware_.version;
            }
        }

        /// <summary>
        /// Returns true on failure and false on success. All records are reset first, so results
        /// from an earlier call never survive, and a failure before parsing leaves every record
        /// unchecked.
        /// </summary>
        public static bool GetUpdateInformation(string xmlUrl)
        {
            latestFirmware70S_ = new StUpdateInformation();
            latestFirmware70R_ = new StUpdateInformation();
            latestFirmware70Sp_ = new StUpdateInformation();
            latestFirmware70Rp_ = new StUpdateInformation();
            latestPcSoftware_ = new StUpdateInformation();

            XmlDocument document = new XmlDocument();

            // With no network the delegate is never called: the display is left as it was and the
            // method returns true.
            if (VersionManager.isNetworkUnavailable)
            {
                return true;
            }

            try
            {
                VersionManager.StInfoFirmware firm70S;
                VersionManager.StInfoFirmware firm70R;
                VersionManager.StInfoFirmware firm70Sp;
                VersionManager.StInfoFirmware firm70Rp;
                // Every field of a struct local must be assigned before the struct can be passed
                // by value, which these chained assignments do.
                firm70S.version = firm70R.version = firm70Sp.version = firm70Rp.version = "";
                firm70S.date = firm70R.date = firm70Sp.date = firm70Rp.date = FsmText.STATUS_CHECKING;
                firm70S.size = firm70R.size = firm70Sp.size = firm70Rp.size = "";

                // Shows the checking status before the blocking download and parse.
                ShowUpdateInformation(firm70S, firm70R, firm70Sp, firm70Rp);
                XmlNamespaceManager nameSpaceManager = new XmlNamespaceManager(document.NameTable);

                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // Ignore skips any DTD in the file instead of throwing, which the default Prohibit
                // setting would do.
                readerSettings.DtdProcessing = DtdProcessing.Ignore;
                // The reader opens xmlUrl itself, so a download or parse error throws here and is
                // handled by the catch below.
                using (XmlReader reader = XmlReader.Create(xmlUrl, readerSettings))
                {
                    document.Load(reader);
                }
                // Binding the mk prefix after loading is enough, because the manager is used only
                // by the queries that follow.
                nameSpaceManager.AddNamespace("mk", "elnozo");

                // Only Update elements directly under the UpdateInformation root are visited. A
                // document with none leaves every record empty and still counts as success.
                XmlNodeList models = document.SelectNodes("/mk:UpdateInformation/mk:Update", nameSpaceManager);

                foreach (XmlNode item in models)
                {
                    XmlNode model = item.SelectSingleNode("@model", nameSpaceManager);
                    // A single Update without a model attribute aborts the whole check with a
                    // receive error, although records parsed from earlier entries keep their data.
                    if (model == null)
                    {
                        firm70S.version = firm70R.version = firm70Sp.version = firm70Rp.version = "";
                        firm70S.date = firm70R.date = firm70Sp.date = firm70Rp.date = FsmText.LABEL_RECEIVE_ERROR;
                        firm70S.size = firm70R.size = firm70Sp.size = firm70Rp.size = "";
                        ShowUpdateInformation(firm70S, firm70R, firm70Sp, firm70Rp);
                        return true;
                    }


                    // Unknown models are skipped, and a later entry for the same model overwrites
                    // what an earlier one wrote. An entry that fails to parse leaves its record's
                    // isChecked unchanged, which is false after the reset.
                    switch (model.InnerText)
                    {
                        case FsmConstForUpdate.ID_FIRMWARE_70S:
                            latestFirmware70S_.PerseXML(item, nameSpaceManager);
                            break;
                        case FsmConstForUpdate.ID_FIRMWARE_70R:
                            latestFirmware70R_.PerseXML(item, nameSpaceManager);
                            break;
                        case FsmConstForUpdate.ID_FIRMWARE_70SP:
                            latestFirmware70Sp_.PerseXML(item, nameSpaceManager);
                            break;
                        case FsmConstForUpdate.ID_FIRMWARE_70RP:
                            latestFirmware70Rp_.PerseXML(item, nameSpaceManager);
                            break;
                        case FsmConstForUpdate.ID_PC_SOFTWARE:
                            latestPcSoftware_.PerseXML(item, nameSpaceManager);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {
                VersionManager.StInfoFirmware firm70S;
                VersionManager.StInfoFirmware firm70R;
                VersionManager.StInfoFirmware firm70Sp;
                VersionManager.StInfoFirmware firm70Rp;
                firm70S.version = firm70R.version = firm70Sp.version = firm70Rp.version = "";
                firm70S.date = firm70R.date = firm70Sp.date = firm70Rp.date = FsmText.LABEL_RECEIVE_ERROR;
                firm70S.size = firm70R.size = firm70Sp.size = firm70Rp.size = "";

                ShowUpdateInformation(firm70S, firm70R, firm70Sp, firm70Rp);
                return true;
            }
            // The summaries are copied from the records, so models absent from the document show a
            // null version, date and size.
            VersionManager.StInfoFirmware infoFirmware70S;
            VersionManager.StInfoFirmware infoFirmware70R;
            VersionManager.StInfoFirmware infoFirmware70Sp;
            VersionManager.StInfoFirmware infoFirmware70Rp;
            
            infoFirmware70S.version = latestFirmware70S_.version;
            infoFirmware70S.date = latestFirmware70S_.date;
            infoFirmware70S.size = latestFirmware70S_.fileSize;

            infoFirmware70R.version = latestFirmware70R_.version;
            infoFirmware70R.date = latestFirmware70R_.date;
            infoFirmware70R.size = latestFirmware70R_.fileSize;

            infoFirmware70Sp.version = latestFirmware70Sp_.version;
            infoFirmware70Sp.date = latestFirmware70Sp_.date;
            infoFirmware70Sp.size = latestFirmware70Sp_.fileSize;

            infoFirmware70Rp.version = latestFirmware70Rp_.version;
            infoFirmware70Rp.date = latestFirmware70Rp_.date;
            infoFirmware70Rp.size = latestFirmware70Rp_.fileSize;

            // Replaces the checking placeholder shown before the download.
            ShowUpdateInformation(infoFirmware70S, infoFirmware70R, infoFirmware70Sp, infoFirmware70Rp);

            return false;
        }

        // Compares two versions part by part as numbers ("01.100" is newer than "01.40"); versions that are not numbers are compared as text
        public static int CompareVersion(string version1, string version2)
        {
            Version number1, number2;
            // Version.TryParse needs two to four numeric parts, so values such as "5" or "" fail
            // and fall through to the text comparison.
            if (Version.TryParse(version1, out number1) && Version.TryParse(version2, out number2))
            {
                return number1.CompareTo(number2);
            }
            // Ordinal comparison goes character by character, so "10" sorts before "9". null sorts
            // before any string, and two nulls compare equal.
            return string.CompareOrdinal(version1, version2);
        }

        /// <summary>
        /// isCurrentChecked becomes false only for "". A null version still sets it true, although
        /// isNewerFirmwareFound treats null and "" alike as unknown.
        /// </summary>
        public static void SetCurrentFirmwareVersion(string version)
        {
            currentFirmwareVersion_ = version;
            isCurrentChecked_ = (version != "");
        }
    }
}
