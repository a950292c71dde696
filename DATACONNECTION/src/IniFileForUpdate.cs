/*
 * Reads and writes the auto-update settings kept in an ini file, all under one section named by
 * IDENTIFIER, through the Win32 private-profile API. Each setting is a static struct field holding
 * a key name and a default. Reading its value property calls GetParameter and assigning it calls
 * SetParameter, so every access goes to the file and nothing is cached. Boolean settings are
 * stored as the text True or False. Create runs only when the file is absent, and DeleteAll
 * assigns null to every key.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace DATACONNECTION
{
    static class IniFileForUpdate
    {
        public struct StStringParameter
        {
            string keyName_;
            string defaultValue_;

            public string value
            {
                get
                {
                    return IniFileForUpdate.GetParameter(this.keyName_, this.defaultValue_);
                }
                set
                {
                    IniFileForUpdate.SetParameter(this.keyName_, value);
                }
            }

            public StStringParameter(string keyName, string defaultValue)
            {
                this.keyName_ = keyName;
                this.defaultValue_ = defaultValue;
            }
        }

        public struct StBoolParameter
        {
            string keyName_;
            bool defaultValue_;

            private string boolToString(bool value)
            {
                if (value) return IniFileForUpdate.TRUE_STR;
                return IniFileForUpdate.FALSE_STR;
            }

            public bool value
            {
                get
                {
                    // The default is converted to its text form before the lookup, and only an
                    // exact match with True gives true. A missing key falls back to the default,
                    // while any other stored text, including lower-case true, reads as false.
                    return IniFileForUpdate.GetParameter(this.keyName_, this.boolToString(defaultValue_)).Equals(this.boolToString(true));
                }
                set
                {
                    IniFileForUpdate.SetParameter(this.keyName_, this.boolToString(value));
                }
            }

            public StBoolParameter(string keyName, bool defaultValue)
            {
                this.keyName_ = keyName;
                this.defaultValue_ = defaultValue;
            }
        }

        //> iniファイルに記述する際の基礎情報
        public const string IDENTIFIER = "autoupdate";
        public static string FILE_NAME
        {
            get
            {
                // The path is rebuilt on every access, so it follows the current value of
                // FileIO.ELNOZO_DIRECTORY.
                return FileIO.ELNOZO_DIRECTORY + @"\" + "fsmdc.ini";
            }
        }

        //> WindowsのAPIにより、iniファイルの操作(Win32API用dll)
        const string WIN32_API_DLL = "kernel32.dll";
        /// <summary>
        /// The A entry points take ANSI strings, which matches the default ANSI marshalling of the
        /// string and StringBuilder parameters.
        /// </summary>
        [DllImport(WIN32_API_DLL, EntryPoint = "GetPrivateProfileStringA")]
        private static extern int GetPrivateProfileString(
            string lpAppName,
            string lpKeyName,
            string lpDefault,
            StringBuilder lpReturnedString,
            int nSize,
            string lpFileName);
        [DllImport(WIN32_API_DLL, EntryPoint = "WritePrivateProfileStringA")]
        private static extern int WritePrivateProfileString(
            string lpAppName, 
            string lpKeyName, 
            string lpString, 
            string lpFileName);


        //> 自動アップデート用iniファイル操作
        public const string TRUE_STR = "True";
        public const string FALSE_STR = "False";
        public static void Create()
        {
            // A null key name asks the Win32 write call to remove the whole section.
            if (!File.Exists(FILE_NAME)) SetParameter(null, null);
        }
        private static string GetParameter(string keyName, string defaults)
        {
            // Values longer than 1023 characters are cut off, because the buffer also holds the
            // terminating null.
            StringBuilder buffer = new StringBuilder(1024);
            if (GetPrivateProfileString(
                IDENTIFIER,
                keyName,
                defaults,
                buffer,
                buffer.Capacity,
                FILE_NAME) == 0)
            {
                // A zero return means nothing was copied. With an empty default that is the normal
                // result for an absent or empty key, so the message appears only when a non-empty
                // default was requested.
                if (defaults != "") MessageBox.Show("Error : GetPrivateProfileString");
            }
            // TrimEnd removes trailing whitespace, so a value ending in spaces is not returned
            // exactly as stored.
            return buffer.ToString().TrimEnd();
        }
        private static void SetParameter(string keyName, string param)
        {
            if (WritePrivateProfileString(
                IDENTIFIER,
                keyName,
                param,
                FILE_NAME) == 0)
            {
                // Failures are shown to the user and not thrown, so callers carry on as if the
                // write had succeeded.
                MessageBox.Show("Error : WritePrivateProfileString");
            }
        }
        public static void DeleteAll()
        {
            // Assigning null passes a null string to the write call, which removes the key instead
            // of storing empty text.
            updateState.value = null;
            newVersion.value = null;
            urlUpdateServer.value = null;
            remoteDirectory.value = null;
            locationUpdateInformation.value = null;
            downloadInformationSelnodorFile.value = null;
            locationDownloader.value = null;
            idPcSoftware.value = null;
            executableName.value = null;
            tmpDirectory.value = null;
            directoryElnozo.value = null;
            directoryProgramFiles.value = null;
        }

        //> 状態と動作変更パラメータ
        public static StStringParameter updateState = new StStringParameter("State", "");
        public static StStringParameter newVersion = new StStringParameter("Version", "");
        public static StStringParameter urlUpdateServer = new StStringParameter("Server", "");
        public static StStringParameter remoteDirectory = new StStringParameter("DirRemote", "");
        public static StStringParameter locationUpdateInformation = new StStringParameter("UpdateInfo", "");
        public static StStringParameter downloadInformationSelnodorFile = new StStringParameter("DownInfo", "");
        public static StStringParameter locationDownloader = new StStringParameter("Downloader", "");
        public static StStringParameter idPcSoftware = new StStringParameter("UtilCode", "");
        public static StStringParameter executableName = new StStringParameter("ExecName", "");
        public static StStringParameter tmpDirectory = new StStringParameter("DirTemp", "");
        public static StStringParameter directoryElnozo = new StStringParameter("DirSelnodor", "");
        public static StStringParameter directoryProgramFiles = new StStringParameter("DirProg", "");
    }
}
