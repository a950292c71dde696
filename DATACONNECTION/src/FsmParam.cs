/*
 * Holds the process-wide state for the connected splicer and the parameter definitions for every
 * model in MODEL_LIST. DefineAllParametersFromFile calls Initialize to build empty per-model
 * ParameterCollection tables. It then loads the XML definition file, copying a default in first if
 * the file is missing, and fills the version strings, fiber and sleeve lists and each collection.
 * GetSplicerInformation queries the device through FsmUSBComm and fills currentSplicerinformation,
 * which the model checks read. UpdateInitialValuesFromSplicer uses that model to pull initial
 * values into the SPL and HEAT collections and then rewrites the file with ExportXML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Collections;
using System.Threading;


namespace DATACONNECTION
{
    static class FsmParam
    {
        /// <summary>
        /// Working values for ParseXML: the declared count and the index-ordered command array of
        /// the list being parsed. After parsing they still refer to the last model's sleeve or
        /// fiber list.
        /// </summary>
        private static int numberOfSpliceModes_;
        private static string[] fiberNamesInCommand_;
        private static int numberOfHeaterModes_;
        private static string[] sleeveNamesInCommand_;
        /// <summary>
        /// Rebuilt for each model in ParseXML and stored as that model's entry in
        /// fiberTablesForAllModelINI, so after parsing it is the same object as the last model's
        /// table.
        /// </summary>
        public static Hashtable fiberTable_ = new Hashtable();
        /// <summary>
        /// Keyed by model name from MODEL_LIST. Each value maps a fiber command to the inner text
        /// read for it from the file; the sleeve table below has the same layout.
        /// </summary>
        public static Hashtable fiberTablesForAllModelINI = new Hashtable();
        public static Hashtable sleeveTablesForAllModelINI = new Hashtable();

        /// <summary>
        /// Model name to a string[] of commands ordered by the XML Index attribute. ExportXML walks
        /// this array so entries are written back in index order.
        /// </summary>
        public static Hashtable fiberNamesAndCommandSet = new Hashtable();
        public static Hashtable sleeveNamesAndCommandSet = new Hashtable();
        
        public static Hashtable sleeveTable_ = new Hashtable();

        /// <summary>
        /// Snapshot of the connected device, filled field by field by GetSplicerInformation; the
        /// static properties below read it.
        /// </summary>
        public struct StSplicerInformation
        {
            public string modelName;
            public string firmwareVersion;
            public string serialNumber;
            public string locale;
            public bool isAsic;
            public bool isNewBord;
            public byte boardVersion;
            public string BLEVersion;
            public string manualVersion;

            /// <summary>
            /// Resets the text fields to empty and the two board flags to false.
            /// </summary>
            public void Clear()
            {
                modelName = "";
                firmwareVersion = "";
                serialNumber = "";
                locale = "";
                isAsic = false;
                isNewBord = false;
                BLEVersion = "";
                manualVersion = "";
            }
        }

        /// <summary>
        /// When non-empty, Is70S answers from this name instead of the device's model name; passing
        /// "" to SetInfoUpgradeMode brings back the device-based check.
        /// </summary>
        private static string modelNameForUpgradeMode_ = "";

        /// <summary>
        /// Keys for tablesForAllModel_, parameterVersion_ and element names such as "FiberList70S".
        /// There is no "80S" entry, which is why the lookups below replace "80S" with "70S".
        /// </summary>
        private static string[] MODEL_LIST = { "70S", "70R", "19S", "19R", "70Splus", "70Rplus", "19Splus", "19Rplus" };
        public static bool IsUpdateInitialValue { get; set; }

        /// <summary>
        /// Eight flags, replaced by a new all-false array each time GetSplicerInformation succeeds.
        /// </summary>
        static bool[] isErrorDataExist_ = new bool[8];

        /// <summary>
        /// Maps "80S" to "70S" first, so "80Splus" resolves to the "70Splus" table. It returns null
        /// for a model with no table, and a null model throws from Replace.
        /// </summary>
        public static Hashtable GetFiberTablesForAllModelINI( string model )
        {
            return ( Hashtable )fiberTablesForAllModelINI[model.Replace( "80S", "70S" )];
        }

        public static Hashtable GetSleeveTablesForAllModelINI( string model )
        {
            return ( Hashtable )sleeveTablesForAllModelINI[model.Replace( "80S", "70S" )];
        }
        /// <summary>
        /// Public field rather than a property, so SetBoardType and SetBoardVersion change the
        /// stored struct in place.
        /// </summary>
        public static StSplicerInformation currentSplicerinformation;
        public static string modelName { get { return currentSplicerinformation.modelName; } }
        public static string firmVersion { get { return currentSplicerinformation.firmwareVersion; } }
        public static string serialNum { get { return currentSplicerinformation.serialNumber; } }
        public static string locale { get { return currentSplicerinformation.locale; } }
        public static bool isAsic { get { return currentSplicerinformation.isAsic; } }
        public static void SetBoardType(bool isAsic) 
        { currentSplicerinformation.isAsic = isAsic; }
        public static byte boardVersion { get { return currentSplicerinformation.boardVersion; } }
        public static bool isNewBord { get { return currentSplicerinformation.isNewBord; } }
        public static void SetBoardVersion(bool isNewBord) 
        { currentSplicerinformation.isNewBord = isNewBord; }

        public static void SetInfoUpgradeMode(string modelNameForUpgradeMode)
        {
            modelNameForUpgradeMode_ = modelNameForUpgradeMode;
        }

        /// <summary>
        /// In upgrade mode this is true only for the exact name "FSM-70S/R". Otherwise it is true
        /// for the 70S and 80S names with or without "plus", and false for every R model.
        /// </summary>
        public static bool Is70S()
        {
            if (modelNameForUpgradeMode_ != "")
            {
                return (modelNameForUpgradeMode_ == "FSM-70S/R");
            }

            return (
                        currentSplicerinformation.modelName == "70S" || 
                        currentSplicerinformation.modelName == "80S" ||
                        currentSplicerinformation.modelName == "70Splus" ||
                        currentSplicerinformation.modelName == "80Splus"
                    );
        }

        /// <summary>
        /// When no model name has been read yet, this falls back to the firmware version: it is
        /// true when that version compares equal to or newer than "01.30". Otherwise it looks for
        /// "plus", which GetSplicerInformation produces from a reported "+".
        /// </summary>
        public static bool IsPlus()
        {
            // plus モデルの最小バージョンは、PRODUCTION 1.30
            if (currentSplicerinformation.modelName == null || currentSplicerinformation.modelName == "")
            {
                return ( 0 <= VersionManager.CompareVersion(VersionManager.currentFirmwareVersion, "01.30") );
            }
            return ( currentSplicerinformation.modelName.Contains( "plus" ) );
        }

        /// <summary>
        /// The identifier is one of the keys Initialize creates ("SPL", "HEAT", "UTY", "MEM"). This
        /// needs Initialize to have run, and an unknown model throws, because it indexes into a
        /// null table.
        /// </summary>
        public static ParameterCollection GetParameterTable(string model, string identifier)
        {
            return (ParameterCollection)((Hashtable)tablesForAllModel_[model.Replace("80S", "70S")])[identifier];
        }

        public static bool[] isErrorDataExist { get { return isErrorDataExist_; } }

        /// <summary>
        /// Returns true on failure and false on success. The reply must be "=INF" followed by
        /// MODELNAME, FIRMVER, SERNUM, LICENSEDAREA and BOARDVER fields in exactly that order. A
        /// missing, reordered or malformed field returns true at once, and any fields already
        /// stored are kept.
        /// </summary>
        public static bool GetSplicerInformation()
        {
            // 接続シリーズ機器の基本情報
            
            string command = "=INF";
            command += "|MODELNAME";
            command += "|FIRMVER";
            command += "|SERNUM";
            command += "|LICENSEDAREA";
            command += "|BOARDVER";
            string result = FsmUSBComm.SendTextAndReceiveText(command, 3000);

            if (result == null || result.Equals("")) return true;
            string[] separatedAll = result.Split('|');
            if (separatedAll[0] != "=INF") return true;
            // Requires at least six parts, and every part from index 1 on must contain '='. For
            // example, "=INF|MODELNAME=70S" splits into two parts and fails here.
            if (separatedAll.Length < 6 || Array.FindIndex(separatedAll, 1, item => item.IndexOf('=') < 0) >= 0) return true;

            if (separatedAll[1].Split('=')[0] == "MODELNAME")
            {
                currentSplicerinformation.modelName = separatedAll[1].Split('=')[1];
                // A reported name such as "70S+" becomes "70Splus", matching MODEL_LIST and
                // IsPlus.
                currentSplicerinformation.modelName = currentSplicerinformation.modelName.Replace("+", "plus");
            }
            else
            {
                return true;
            }

            if (separatedAll[2].Split('=')[0] == "FIRMVER")
            {
                currentSplicerinformation.firmwareVersion = separatedAll[2].Split('=')[1];
            }
            else
            {
                return true;
            }

            if (separatedAll[3].Split('=')[0] == "SERNUM")
            {
                currentSplicerinformation.serialNumber = separatedAll[3].Split('=')[1];
            }
            else
            {
                return true;
            }

            if (separatedAll[4].Split('=')[0] == "LICENSEDAREA")
            {
                currentSplicerinformation.locale = separatedAll[4].Split('=')[1];
            }
            else
            {
                return true;
            }

            if (separatedAll[5].Split('=')[0] == "BOARDVER")
            {
                string str_boardversion = separatedAll[5].Split('=')[1];
                try
                {
                    // BOARDVER is hexadecimal, so "1A" parses to 26 before it is compared with the
                    // thresholds. Text that is not hex, or a value above FF, throws and is
                    // reported as failure.
                    currentSplicerinformation.isAsic = (byte.Parse(str_boardversion, NumberStyles.HexNumber) >= FsmConstForPCUG.THRESHOLD_BOARD_ID);
                    currentSplicerinformation.isNewBord = (byte.Parse(str_boardversion, NumberStyles.HexNumber) >= FsmConstForPCUG.THRESHOLD_NEW_BOARD_ID);
                    currentSplicerinformation.boardVersion = byte.Parse(str_boardversion, NumberStyles.HexNumber);
                }
                catch
                {
                    return true;
                }
            }
            else
            {
                return true;
            }

            // Only the 70S and 80S names (with or without plus), with firmware at "01.12" or later
            // and locale "SOUTHASIA", send a second query. The answer extends the locale, for
            // example to "SOUTHASIA-ENGLISH".
            if (((currentSplicerinformation.modelName == "70S") || (currentSplicerinformation.modelName == "80S")
                || (currentSplicerinformation.modelName == "70Splus") || (currentSplicerinformation.modelName == "80Splus"))
                && ((VersionManager.CompareVersion(currentSplicerinformation.firmwareVersion, "01.12") >= 0) && currentSplicerinformation.locale == "SOUTHASIA"))
            {
                command = "=INF" + "|SOUTHASIALOCALE";
                result = FsmUSBComm.SendTextAndReceiveText(command, 3000);
                if (result == null || result.Equals(""))
                {
                    return true;
                }

                separatedAll = result.Split('|');
                // The first part is checked before the length, so a one-part reply other than
                // "=INF" also fails here.
                if (separatedAll[0] != "=INF" || separatedAll.Length < 2 || separatedAll[1].IndexOf('=') < 0)
                {
                    return true;
                }

                string wSouthAsiaArea = separatedAll[1].Split('=')[1];	// ENGLISH"または"ENGLISHHINDI"または"HINDI

                // 問題が起きた場合は、南アジアロケールを"HINDI"に設定する。
                if (wSouthAsiaArea != "ENGLISH" && wSouthAsiaArea != "ENGLISHHINDI")
                {
                    wSouthAsiaArea = "HINDI";
                }

                // The key name is checked only after the value has been normalised, so a wrong key
                // still fails even though a value was read.
                if (separatedAll[1].Split('=')[0] == "SOUTHASIALOCALE")
                {
                    // Formatを"SOUTHASIA-ENGLSIH"または"SOUTHASIA-ENGLISHHINDI"または"SOUTHASIA-HINDI"に設定
                    currentSplicerinformation.locale += "-" + wSouthAsiaArea;
                }
                else
                {
                    return true;    // 取得失敗
                }
            }

            // The two pauses add two seconds to every successful call. Together with the timeouts
            // below, the call can take up to about 25 seconds beyond the first query.
            Thread.Sleep(1000);
            //接続シリーズ機器の取扱説明書バージョン
            string manual_result = FsmUSBComm.SendTextAndReceiveText("?GETVERSION|GUIDEMESSAGE", 1000);
            // Only the text between the first and second '=' is kept. A reply that is empty or has
            // no '=' leaves the manual version empty and does not make the method fail.
            if (manual_result != null && manual_result != "")
            {
                string[] manualAll = manual_result.Split('=');
                currentSplicerinformation.manualVersion = (manualAll.Length > 1) ? manualAll[1] : "";
            }
            else
            {
                currentSplicerinformation.manualVersion = "";
            }
            Thread.Sleep(1000);
            //BLE FirmWare Version
            currentSplicerinformation.BLEVersion = FsmUSBComm.SendTextAndReceiveText("?BV", 20000);

            isErrorDataExist_  = new bool[ 8 ];

            return false;
        }

        /// <summary>
        /// The opposite convention from GetSplicerInformation: true means ready. It is false for an
        /// empty or malformed reply, or when the STATE value is anything but "READY". Parts after
        /// the second one are ignored.
        /// </summary>
        public static bool CheckStatus()
        {
            string command = "=INF";
            command += "|STATE";

            string response = FsmUSBComm.SendTextAndReceiveText(command, 3000);
            if (response == null || response.Equals("")) return false;

            string[] separatedAll = response.Split('|');
            if (separatedAll[0] != "=INF") return false;
            if (separatedAll.Length < 2 || separatedAll[1].IndexOf('=') < 0) return false;

            if (separatedAll[1].Split('=')[0] != "STATE") return false;
            if (separatedAll[1].Split('=')[1] != "READY") return false;

            return true;
        }

        
        /// <summary>
        /// For each model this creates four empty collections keyed "SPL", "HEAT", "UTY" and "MEM",
        /// and sets the version to "99.999". It replaces both hashtables, so collections that
        /// callers got from GetParameterTable earlier are no longer the stored ones. The fiber and
        /// sleeve tables are not touched here.
        /// </summary>
        public static void Initialize()
        {
            tablesForAllModel_ = new Hashtable();
            parameterVersion_ = new Hashtable();

            Hashtable hashForOneModel;

            foreach (string model in MODEL_LIST)
            {
                hashForOneModel = new Hashtable();
                hashForOneModel = new Hashtable();
                hashForOneModel["SPL"] = new ParameterCollection(model, FsmCommand.COMMANDS_SPLICE);
                hashForOneModel["HEAT"] = new ParameterCollection(model, FsmCommand.COMMANDS_HEAT);
                hashForOneModel["UTY"] = new ParameterCollection(model, FsmCommand.COMMANDS_UTILITY);
                hashForOneModel["MEM"] = new ParameterCollection(model, FsmCommand.COMMANDS_MEMORY);
                tablesForAllModel_[model] = hashForOneModel;
                parameterVersion_[model] = "99.999";
            }
        }

        
        /// <summary>
        /// Model name to a Hashtable that maps an identifier to its ParameterCollection. It is null
        /// until Initialize runs.
        /// </summary>
        private static Hashtable tablesForAllModel_;
        /// <summary>
        /// Model name to a version string. It comes from the root "Ver&lt;model&gt;" attributes, or
        /// from the firmware version after UpdateInitialValuesFromSplicer succeeds.
        /// </summary>
        public static Hashtable parameterVersion_;

        public static byte[] SecretBytBuf = null;
        public static byte[] FluidBytBuf = null;
        public static byte[] LensCompData = null;

        /// <summary>
        /// Clear config information from Current param.
        /// </summary>
        public static void ClearConfigData()
        {
            SecretBytBuf = null;
            FluidBytBuf = null;
            LensCompData = null;
        }

        /// <summary>
        /// Check if config data has been load.
        /// </summary>
        public static bool IsConfigLoaded()
        {
            // A buffer counts as loaded only when it is non-null and exactly its constant size.
            // LensCompData is checked only when Is70S is true.
            if (SecretBytBuf == null || SecretBytBuf.Length != FsmConst.DATA_SIZE_SECRET)
                return false;
            if (FluidBytBuf == null || FluidBytBuf.Length != FsmConst.DATA_SIZE_FLUID)
                return false;

            // LensCompData should be only loaded and existed if model is FSM-70S..
            if (!FsmParam.Is70S())
                return true;
            
            if (LensCompData == null || LensCompData.Length != FsmConst.DATA_SIZE_LENS_COMP)
                return false;
            
            return true;
        }

        /// <summary>
        /// Always starts from fresh empty tables. If the file is missing and the default copy
        /// fails, an error is shown and the method returns with collections whose parameters stay
        /// null, so their Count is 0. Exceptions from opening or parsing the file reach the caller.
        /// </summary>
        public static void DefineAllParametersFromFile()
        {
            Initialize();

            XmlDocument xmlDoc = new XmlDocument();

            if (!File.Exists(XMLTag.FILE_NAME))
            {
                string sourceFileName = FileIO.APPLICATION_DIRECTORY + "\\" + Path.GetFileName(XMLTag.FILE_NAME);

                try
                {
                    // Sends a missing default file into the same catch block as a failed directory
                    // creation or copy.
                    if (!File.Exists(sourceFileName)) throw new IOException();
                    if (!Directory.Exists(FileIO.ELNOZO_DIRECTORY))
                    {
                        Directory.CreateDirectory(FileIO.ELNOZO_DIRECTORY);
                    }
                    File.Copy(sourceFileName, XMLTag.FILE_NAME);
                }
                catch
                {
                    FsmText.ShowErrorMessage(FsmText.ERROR_FILE_CANNOT_OPEN(Path.GetFileName(XMLTag.FILE_NAME)), "Data Connection");
                    return;
                }
            }

            // Reads with the encoding in XMLTag.CHAR_CODE; FileMode.Open throws if the file is not
            // there.
            using (StreamReader sr = new StreamReader(new FileStream(XMLTag.FILE_NAME, FileMode.Open), XMLTag.CHAR_CODE))
            {
                xmlDoc.Load(sr);
            }

            ParseXML(xmlDoc);
            // Marks the definitions as matching the file rather than values pulled from the
            // device.
            isUpdated_ = false;
        }

        /// <summary>
        /// Root version attributes are read first, then each model's fiber and sleeve lists, then
        /// every ParameterGroup. Each ParameterGroup is passed to the collection that matches its
        /// Model and Identifier attributes.
        /// </summary>
        private static void ParseXML(XmlDocument document)
        {
            XmlElement rootElement = document.DocumentElement;
            XmlNodeList paramGroupList = document.GetElementsByTagName("ParameterGroup");

            foreach (XmlAttribute attribute in rootElement.Attributes)
            {
                // Only attributes whose names start with "Ver" are used; "Ver70S" stores its value
                // under the key "70S".
                if (attribute.Name.IndexOf("Ver") == 0)
                {
                    parameterVersion_[attribute.Name.Replace("Ver", "")] = attribute.Value;
                }
            }

            //ファイバ数とコマンドを読み込み
            foreach( string model in MODEL_LIST )
            {
                // A new table for each model keeps models apart. A model with no FiberList element
                // keeps whatever table it already had in fiberTablesForAllModelINI.
                fiberTable_ = new Hashtable();
                foreach ( XmlElement e_frbList in document.GetElementsByTagName( "FiberList" + model ) )
                {
                    if ( e_frbList.Name == ( "FiberList" + model ) )
                    {
                        // NumberOfFiber<model> sizes the command array, so every Index must lie
                        // from 0 to that count minus 1. For example, NumberOfFiber70S="3" allows
                        // indexes 0, 1 and 2.
                        numberOfSpliceModes_ = int.Parse( e_frbList.Attributes[ "NumberOfFiber" + model ].Value );
                        fiberNamesInCommand_ = new string[ numberOfSpliceModes_ ];

                        foreach ( XmlNode e_mode in e_frbList.ChildNodes )
                        {
                            if ( e_mode.Name == "Fiber" )
                            {
                                int fraIdx = int.Parse( e_mode.Attributes[ "Index" ].Value );
                                string fraCmd = e_mode.Attributes[ "Command" ].Value;
                                string fraInit = e_mode.InnerText;
 
                                fiberNamesInCommand_[ fraIdx ] = fraCmd;
                                // If a Command appears twice, the later initial value overwrites
                                // the earlier one.
                                fiberTable_[ fraCmd ] = fraInit;
                            }
                        }

                        fiberNamesAndCommandSet[model] = fiberNamesInCommand_;
                        fiberTablesForAllModelINI[model] = fiberTable_;
                        // Only the first matching list element for each model is used.
                        break;
                    }
                }


                //スリーブ数とコマンドを読み込み
                sleeveTable_ = new Hashtable();
                foreach ( XmlElement e_hslList in document.GetElementsByTagName( "SleeveList" + model ) )
                {
                    if ( e_hslList.Name == ( "SleeveList" + model ) )
                    {
                        numberOfHeaterModes_ = int.Parse( e_hslList.Attributes[ "NumberOfSleeve" + model ].Value );
                        sleeveNamesInCommand_ = new string[ numberOfHeaterModes_ ];

                        foreach ( XmlNode e_mode in e_hslList.ChildNodes )
                        {
                            if ( e_mode.Name == "Sleeve" )
                            {
                                int hslIdx = int.Parse( e_mode.Attributes[ "Index" ].Value );
                                string hslCmd = e_mode.Attributes[ "Command" ].Value;
                                string hslInit = e_mode.InnerText;

                                sleeveNamesInCommand_[ hslIdx ] = hslCmd;
                                sleeveTable_[ hslCmd ] = hslInit;
                            }
                        }

                        sleeveNamesAndCommandSet[model] = sleeveNamesInCommand_;
                        sleeveTablesForAllModelINI[model] = sleeveTable_;
                        break;
                    }
                }
            }

            foreach (XmlElement paramGroupElement in paramGroupList)
            {
                // Model and Identifier must name a table created by Initialize; otherwise the cast
                // yields null and the call throws.
                string identifier = paramGroupElement.Attributes["Identifier"].Value;
                string model = paramGroupElement.Attributes["Model"].Value;
                ((ParameterCollection)((Hashtable)tablesForAllModel_[model])[identifier]).ParseXML(paramGroupElement);
            }
        }

        /// <summary>
        /// True only when the given version is strictly newer than the stored version for the
        /// current model, with "80S" looked up as "70S". It is false before Initialize has run.
        /// </summary>
        public static bool CheckNewDefinition(string version)
        {
            if (parameterVersion_ == null) return false;
            string parmVersion = (string)parameterVersion_[modelName.Replace("80S", "70S")];

            return VersionManager.CompareVersion(version, parmVersion) > 0;
        }

        /// <summary>
        /// Returns true on success, unlike the ParameterCollection calls. If either SPL or HEAT
        /// fails, the whole file is reloaded, which discards any partial updates, and the method
        /// returns false. It also returns false when the current model has no tables.
        /// </summary>
        public static bool UpdateInitialValuesFromSplicer()
        {
            Hashtable tables = (Hashtable)tablesForAllModel_[modelName.Replace("80S", "70S")];
            if (tables == null) return false;

            try
            {
                // UpdateInitialValue returns true on failure; throwing here sends both failures to
                // the shared reload path.
                if (((ParameterCollection)tables["SPL"]).UpdateInitialValue()) throw new Exception();
                if (((ParameterCollection)tables["HEAT"]).UpdateInitialValue()) throw new Exception();

                // Recording the current firmware version makes a later CheckNewDefinition with
                // that same version return false.
                parameterVersion_[modelName.Replace("80S", "70S")] = VersionManager.currentFirmwareVersion;
            }
            catch
            {
                DefineAllParametersFromFile();
                return false;
            }

            ExportXML();
            isUpdated_ = true;

            return true;
        }

        /// <summary>
        /// Writes everything in the layout that ParseXML reads, with models sorted by name, and
        /// overwrites XMLTag.FILE_NAME. Every model in tablesForAllModel_ needs fiber and sleeve
        /// tables and command arrays, or the Count and index lookups throw.
        /// </summary>
        public static void ExportXML()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null));

            XmlElement rootElement = xmlDoc.CreateElement("ParameterDefinition");
            xmlDoc.AppendChild(rootElement);

            XmlAttribute attribute;

            string[] modelNames = new string[tablesForAllModel_.Keys.Count];
            tablesForAllModel_.Keys.CopyTo(modelNames, 0);
            Array.Sort(modelNames);
            foreach (string modelType in modelNames)
            {
                attribute = xmlDoc.CreateAttribute("Ver" + modelType);
                attribute.Value = (string)parameterVersion_[modelType];
                rootElement.Attributes.Append(attribute);

                rootElement.AppendChild(
                    xmlDoc.CreateComment(" ================================ FIBER LIST " + modelType
                    + " ================================ "));
                XmlElement e_frbList = xmlDoc.CreateElement("FiberList" + modelType);

                attribute = xmlDoc.CreateAttribute("NumberOfFiber" + modelType);
                // The count written is the number of distinct commands in the table, and entries 0
                // to count minus 1 are taken from the command array.
                attribute.Value = GetFiberTablesForAllModelINI(modelType).Count.ToString();
                e_frbList.Attributes.Append(attribute);

                for (int frb = 0; frb < GetFiberTablesForAllModelINI(modelType).Count; frb++)
                {
                    XmlElement e_fiber = xmlDoc.CreateElement("Fiber");

                    attribute = xmlDoc.CreateAttribute("Index");
                    attribute.Value = frb.ToString();
                    e_fiber.Attributes.Append(attribute);

                    attribute = xmlDoc.CreateAttribute("Command");
                    string[] Cmds = (string[])fiberNamesAndCommandSet[modelType];
                    attribute.Value = Cmds[frb];
                    e_fiber.Attributes.Append(attribute);
                    XmlText initText = xmlDoc.CreateTextNode(GetFiberTablesForAllModelINI(modelType)[Cmds[frb]].ToString());
                    e_fiber.AppendChild(initText);
                    e_frbList.AppendChild(e_fiber);
                }
                rootElement.AppendChild(e_frbList);

                rootElement.AppendChild(
                    xmlDoc.CreateComment(" ================================ SLEEVE LIST " + modelType
                    + " ================================ "));
                XmlElement e_hslList = xmlDoc.CreateElement("SleeveList" + modelType);

                attribute = xmlDoc.CreateAttribute("NumberOfSleeve" + modelType);
                attribute.Value = GetSleeveTablesForAllModelINI(modelType).Count.ToString();
                e_hslList.Attributes.Append(attribute);

                for (int hsl = 0; hsl < GetSleeveTablesForAllModelINI(modelType).Count; hsl++)
                {
                    XmlElement e_sleeve = xmlDoc.CreateElement("Sleeve");

                    attribute = xmlDoc.CreateAttribute("Index");
                    attribute.Value = hsl.ToString();
                    e_sleeve.Attributes.Append(attribute);

                    attribute = xmlDoc.CreateAttribute("Command");
                    string[] Cmds = (string[])sleeveNamesAndCommandSet[modelType];
                    attribute.Value = Cmds[hsl];
                    e_sleeve.Attributes.Append(attribute);
                    XmlText initText = xmlDoc.CreateTextNode(GetSleeveTablesForAllModelINI(modelType)[Cmds[hsl]].ToString());
                    e_sleeve.AppendChild(initText);
                    e_hslList.AppendChild(e_sleeve);
                }
                rootElement.AppendChild(e_hslList);
            }

            // ParameterGroup elements come after all the lists. Identifiers within a model follow
            // the Hashtable's enumeration order, which is not sorted.
            string[] hashKeys = new string[tablesForAllModel_.Keys.Count];
            tablesForAllModel_.Keys.CopyTo(hashKeys, 0);
            Array.Sort(hashKeys);
            foreach (string model in hashKeys)
            {
                foreach (string identifier in ((Hashtable)tablesForAllModel_[model]).Keys)
                {
                    XmlComment comment = xmlDoc.CreateComment(" ================================ " + model + "_" + identifier + " ================================ ");
                    rootElement.AppendChild(comment);

                    XmlElement element = ((ParameterCollection)((Hashtable)tablesForAllModel_[model])[identifier]).CreateXMLElement(xmlDoc);

                    attribute = xmlDoc.CreateAttribute("Model");
                    attribute.Value = model;
                    element.Attributes.Append(attribute);

                    attribute = xmlDoc.CreateAttribute("Identifier");
                    attribute.Value = identifier;
                    element.Attributes.Append(attribute);

                    rootElement.AppendChild(element);
                }
            }

            xmlDoc.Save(XMLTag.FILE_NAME);
        }

        /// <summary>
        /// True after a successful device update; reset to false whenever definitions are reloaded
        /// from the file.
        /// </summary>
        private static bool isUpdated_;
        public static bool isUpdated { get { return isUpdated_; } }
    }
}
