/*
 * Reads and writes settings in the "autoupdate" section of fsmdc.ini under FileIO.ELNOZO_DIRECTORY
 * through the kernel32 profile-string functions. Each public static field is a small struct that
 * holds only a key name and a default. Reading its value calls GetParameter and writing calls
 * SetParameter, so every access goes straight to the file with no caching. A failure of either API
 * call is reported with a message box, not an exception. Create writes only when the file is
 * absent, and DeleteAll clears each key by writing null values.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace DATACONNECTION {
    /// <summary>
    /// オートアップデート用のiniファイルを読み書きするクラス。
    /// </summary>
    /// <remarks>
    /// オートアップデート用ツールはこのクラスのインスタンスを作成せずに使用してください。
    /// </remarks>
    static internal class IniFileForUpdate
    {
        #region 定数宣言

        /// <summary>
        /// 呼び出しもとを認識させるための識別子。勝手に変えないでください。
        /// </summary>
        public const string IDENTIFIER  = "autoupdate";

        #endregion
        #region API定義

        /// <summary>
        /// The "A" entry points are the ANSI versions, which match the default ANSI string
        /// marshalling of these declarations.
        /// </summary>
        private const string WIN32_API_DLL = "kernel32.dll";

        /// <summary>
        /// Win32APIのGetPrivateProfileString関数。
        /// </summary>
        /// <param name="lpAppName">セクション名</param>
        /// <param name="lpKeyName">キー名</param>
        /// <param name="lpDefault">見つからなかったときのデフォルト値</param>
        /// <param name="lpReturnedString">取り込みたいキー名に対応する値などが格納されるパラメータ</param>
        /// <param name="nSize">取り込みたいバッファサイズ</param>
        /// <param name="lpFileName">iniファイルのパス</param>
        [DllImport(WIN32_API_DLL, EntryPoint = "GetPrivateProfileStringA")]
        private static extern int GetPrivateProfileString(
            string lpAppName, string lpKeyName, string lpDefault,
            StringBuilder lpReturnedString, int nSize, string lpFileName
        );

        /// <summary>
        /// Win32APIのWritePrivateProfileString関数。
        /// </summary>
        /// <param name="lpAppName">セクション名</param>
        /// <param name="lpKeyName">キー名</param>
        /// <param name="lpString">書き込みたいキー名に対応する値</param>
        /// <param name="lpFileName">iniファイルのパス</param>
        [DllImport(WIN32_API_DLL, EntryPoint = "WritePrivateProfileStringA")]
        private static extern int WritePrivateProfileString(
            string lpAppName, string lpKeyName, string lpString, string lpFileName
        );

        #endregion
        #region プロパティー

        /// <summary>
        /// The path is rebuilt on every access from FileIO.ELNOZO_DIRECTORY.
        /// </summary>
        public static string FILE_NAME { get { return FileIO.ELNOZO_DIRECTORY + @"\" + "fsmdc.ini"; } }
        
        #endregion
        #region メソッド

        public static void Create()
        {
            // Passes a null key name, which WritePrivateProfileString treats as deleting the whole
            // section; the call is made only when the file does not exist.
            if (!File.Exists(FILE_NAME)) SetParameter(null, null);
        }

        /// <summary>
        /// 指定したセクションおよびキー(項目名)に対して設定されている値を取得するメソッド。
        /// </summary>
        /// <param name="keyName">iniファイル内のキー名</param>
        /// <param name="defaults">iniファイル内のキー(項目名)が見つからなかった時に返すデフォルト値</param>
        /// <returns>セクションおよびキー(項目名)に対して設定されている値。該当する値が見つからなかった場合はデフォルト値を返す。</returns>
        private static string GetParameter(string keyName, string defaults)
        {
            // A capacity of 1024 characters, including the terminator, is the most one value can
            // return; longer values are cut off.
            StringBuilder stringBuilder = new StringBuilder(1024);

            // The API returns the number of characters copied, so 0 means the result is empty; the
            // message box appears only when a non-empty default was given, which among these
            // fields applies only to bool parameters.
            if (GetPrivateProfileString(IDENTIFIER, keyName, defaults, stringBuilder, stringBuilder.Capacity, FILE_NAME) == 0)
                if(defaults != "") System.Windows.Forms.MessageBox.Show("Error : GetPrivateProfileString");

            // Trailing whitespace is trimmed from the value or default before it is returned.
            return stringBuilder.ToString().TrimEnd();
        }

        /// <summary>
        /// 指定したセクションおよびキー(項目名)に値を設定して上書きするメソッド。
        /// </summary>
        /// <param name="keyName">iniファイル内のキー名</param>
        /// <param name="param">設定する値</param>
        private static void SetParameter(string keyName, string param)
        {
            // A null param makes the API delete the key instead of writing an empty value;
            // DeleteAll relies on this.
            if (WritePrivateProfileString(IDENTIFIER, keyName, param, FILE_NAME) == 0)
                System.Windows.Forms.MessageBox.Show("Error : WritePrivateProfileString");
        }

        /// <summary>
        /// 管理している情報を全部無効にします。
        /// </summary>
        /// <remarks>
        /// DeleteAllはキー名を無効にするだけです。ファイル自体の削除は行いません。
        /// </remarks>
        public static void DeleteAll()
        {
            // Each assignment writes null through SetParameter, removing that key from the
            // section; all twelve fields declared below are covered.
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
        #endregion

        /// <summary>
        /// string情報を格納するための構造体
        /// </summary>
        public struct StStringParameter
        {
            private string keyName_;
            private string defaultValue_;

            public string value
            {
                get 
                {
                    // The value is read on every access; a missing key yields defaultValue_, which
                    // is the empty string for every field below.
                    return GetParameter(keyName_, defaultValue_);
                }
                set 
                {
                    SetParameter(keyName_, value);
                }
            }

            /// <summary>
            /// Because this is a struct, each copy carries the same key and default, so every copy
            /// reads and writes the same entry.
            /// </summary>
            public StStringParameter(string keyName, string defaultValue)
            {
                keyName_ = keyName;
                defaultValue_ = defaultValue;
            }
        }

        /// <summary>
        /// bool情報を格納するための構造体
        /// </summary>
        public struct StBoolParameter
        {
            private string keyName_;
            private bool defaultValue_;

            private string boolToString(bool value)
            {
                return value ? "True" : "False";
            }

            public bool value
            {
                get
                {
                    // Only the exact, case-sensitive text "True" counts as true, so "true" or "1"
                    // read as false; a missing key falls back to the default's text.
                    return GetParameter(keyName_, boolToString(defaultValue_)).Equals(boolToString(true));
                }
                set
                {
                    SetParameter(keyName_, boolToString(value));
                }
            }

            public StBoolParameter(string keyName, bool defaultValue)
            {
                keyName_ = keyName;
                defaultValue_ = defaultValue;
            }
        }

        /// <summary>
        /// updateState is a string parameter, so callers get the raw stored text rather than a
        /// bool.
        /// </summary>
        public static StStringParameter updateState                = new StStringParameter("State"     , ""); // オートアップデートを有効にするかどうか。 "true","false"
        public static StStringParameter newVersion                 = new StStringParameter("Version"   , ""); //ダウンロードすべきパソコン用ソフトのバージョン。ピリオドで区切られた数字列。例："2.1.0.0"
        public static StStringParameter urlUpdateServer            = new StStringParameter("Server"    , ""); //ダウンロードを行うサーバのURL。
        public static StStringParameter remoteDirectory            = new StStringParameter("DirRemote" , ""); //url_update_server以下の相対ディレクトリ（先頭に"/"は付けない／最後に"/"を付ける）
        public static StStringParameter locationUpdateInformation  = new StStringParameter("UpdateInfo", ""); //url_update_server以下の相対ディレクトリ（先頭に"/"は付けない／最後に"/"を付ける）
        public static StStringParameter downloadInformationSelnodorFile = new StStringParameter("DownInfo" , ""); //exportしたfjkファイルが置かれている絶対ディレクトリ（最後に"/"を付ける）
        public static StStringParameter locationDownloader         = new StStringParameter("Downloader", ""); //ダウンローダの位置。欲しい情報はexe_file_nameとremote_directory（最後に"/"を付ける）
        public static StStringParameter idPcSoftware               = new StStringParameter("UtilCode"  , ""); //更新したいパソコン用ソフトの識別コード。今は"FDC"のみ。
        public static StStringParameter executableName             = new StStringParameter("ExecName"  , "");
        public static StStringParameter tmpDirectory               = new StStringParameter("DirTemp"   , ""); //ダウンロードしたファイルが置かれているテンポラリフォルダ（最後に"/"を付ける）
        public static StStringParameter directoryElnozo          = new StStringParameter("DirSelnodor"    , ""); //メーカーのベースディレクトリ（最後に"/"を付ける）
        public static StStringParameter directoryProgramFiles      = new StStringParameter("DirProg"   , ""); //インストール先のベース位置（最後に"/"を付ける）
    }
}
