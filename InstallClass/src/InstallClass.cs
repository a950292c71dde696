/*
 * Removes leftovers when the installer's uninstall step runs, and wraps a private INI settings
 * file in typed accessors. Uninstall calls DeleteClass.Execute, which reads the all-users Startup
 * folder from the registry and deletes three shortcuts there. It deletes the INI file only when
 * that file's IgnoreDelete and Backup flags both read false. IniFile's static parameter fields
 * hold just a key name and a default, so every read or write of their value property goes straight
 * to the file through the Win32 profile-string calls, with nothing cached between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// RunInstaller(true) marks this class as one the installer infrastructure creates and runs when
/// the assembly is used as an install action.
/// </summary>
[RunInstaller(true)]
public class InstallClass : System.Configuration.Install.Installer
{
    public InstallClass()
    {
    }

    public override void Uninstall(IDictionary savedState)
    {
        // Cleanup runs before the base uninstall. Execute shows its own exceptions in a message
        // box rather than throwing, so a failed cleanup does not stop base.Uninstall.
        DeleteClass.Execute();
        base.Uninstall(savedState);
    }
}

/// <summary>
/// インストール情報削除クラス
/// </summary>
public static class DeleteClass
{
    /// <summary>
    /// スタートアップ レジストリ登録
    /// </summary>
    private const string STARTUP_REGISTRY_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\User Shell Folders";

    /// <summary>
    /// アプリケーション基本名
    /// </summary>
    public const string APPLICATION_BASE_NAME = "Data Connection";


    /// <summary>
    /// スタートアップのショートカットを削除し、
    /// 設定に応じてiniファイルを削除する
    /// </summary>
    public static void Execute()
    {
        try
        {
            string appPath;
            // The key is opened read-only under HKLM. GetValue expands environment references in
            // an expandable registry string by default, so appPath comes back as a usable folder
            // path.
            using (Microsoft.Win32.RegistryKey rKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(STARTUP_REGISTRY_PATH, false))
            {
                appPath = rKey.GetValue("Common Startup", null).ToString();
            }
            // DeleteFile returns quietly for a missing file, so any of these shortcut names can be
            // absent without an error.
            DeleteFile(appPath + @"\Data Connection For 61S.lnk");
            DeleteFile(appPath + @"\Data Connection For 62S.lnk");
            DeleteFile(appPath + @"\Data Connection 2015.04.17.lnk");
            //削除を無視しない設定 且つ、バックアップを行わない設定の場合はiniファイルを削除
            if(false == IniFile.IgnoreDelete_.value && false == IniFile.backup_.value)
            { 
                // Each flag check above reads the INI file itself. A missing file or key yields
                // the false default, so with no file this line is reached and DeleteFile simply
                // returns.
                DeleteFile(IniFile.INI_FILE_NAME);
            }
        }
        catch (Exception e)
        {
            // Any failure, including a missing registry key or value, ends the cleanup at that
            // point and is shown to the user instead of being rethrown.
            MessageBox.Show(e.Message);
        }
        finally
        {
            // This runs whether or not cleanup failed. If the INI file survived, its Backup key is
            // written as False, so a later read of backup_ returns false.
            if(File.Exists(IniFile.INI_FILE_NAME))
            {
                IniFile.backup_.value = false;
            }
        }
    }


    /// <summary>
    /// ファイルを削除する
    /// </summary>
    /// <param name="fileName">ファイル名</param>
    public static void DeleteFile(string fileName)
    {
        if (!File.Exists(fileName))
        {
            return;
        }
        FileInfo fileInfo = new FileInfo(fileName);
        // File.Delete fails on a read-only file, so that flag is cleared first. Assigning Normal
        // replaces every other attribute along with it.
        if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
        {
            fileInfo.Attributes = FileAttributes.Normal;
        }
        File.Delete(fileName);
    }

    /// <summary>
    /// 指定のディレクトリを再帰的に削除する。
    /// </summary>
    /// <param name="hDirectoryInfo">ディレクトリ情報</param>
    public static void DeleteDirectory(DirectoryInfo hDirectoryInfo)
    {
        // This loop only clears read-only flags on files. The actual removal is left to the
        // recursive Delete call below.
        foreach (FileInfo fileInfo in hDirectoryInfo.GetFiles())
        {
            if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                fileInfo.Attributes = FileAttributes.Normal;
            }
        }
        foreach (DirectoryInfo directoryInfo in hDirectoryInfo.GetDirectories())
        {
            // Children are handled depth-first, so each subdirectory is emptied and deleted before
            // its parent.
            DeleteDirectory(directoryInfo);
        }
        if ((hDirectoryInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
        {
            // Assigning only Directory drops ReadOnly and any other attribute on the folder
            // itself.
            hDirectoryInfo.Attributes = FileAttributes.Directory;
        }
        // By this point every subdirectory is gone, so this removes the remaining files and the
        // folder.
        hDirectoryInfo.Delete(true);
    }
}

public static class IniFile
{
    // INIファイルのセクション名
    private const string INI_KEY_CODE = "fsmdc";
    /// <summary>
    /// This section is used only by SaveErrorReport. Every typed parameter lives in the section
    /// named above.
    /// </summary>
    private const string INI_KEY_CODE_ERROR_REPORT = "errorreport";
    private const string WIN32_API_DLL = "kernel32.dll";

    /// <summary>
    /// パラメータ取得関数 
    /// </summary>
    /// <param name="lpAppName">[in] アプリケーション名を格納した文字列の先頭アドレスを指定設
    /// 文字列サイズは255 バイト以下とし、文字列は 0 （ないし '￥0'）で終わる</param>
    /// <param name="lpKeyName">[in] キー名を格納した文字列の先頭アドレスを指定 
    /// 文字列サイズは255 バイト以下とし、文字列は 0 （ないし '￥0'）で終わる</param>
    /// <param name="lpDefault">[in] キー名が見つからない場合に戻り値として返す文字列の先頭アドレスを指定 
    /// 文字列サイズは255 バイト以下とし、文字列は 0 （ないし '￥0'）で終わる</param>
    /// <param name="lpReturnedString">[out] 取得文字列を受け取る文字列バッファの先頭アドレスを指定</param>
    /// <param name="nSize">[in] lpReturnedString バッファ サイズを指定</param>
    /// <param name="lpFileName">[in] iniファイル名を格納した文字列の先頭アドレスを指定。ファイルには、INI 書式に従った
    /// 名前付きセクションが含まれていなければならない</param>
    /// <returns>lpReturnedString にコピーされた文字数。ただし、文字列がnで切 
    /// り捨てられた場合は n - 1</returns>
    [DllImport(WIN32_API_DLL, EntryPoint = "GetPrivateProfileStringA")]
    private static extern int GetPrivateProfileString(
      string lpAppName,
      string lpKeyName,
      string lpDefault,
      StringBuilder lpReturnedString,
      int nSize,
      string lpFileName);

    /// <summary>
    /// パラメータ設定関数
    /// </summary>
    /// <param name="lpAppName">[in] アプリケーション名を格納した文字列の先頭アドレスを指定。この名前はセクション
    /// の名前に使用され,iniファイル内の中でブラケット [  ] で囲われた文字列として検索される。
    /// この値が NULL の場合、サブ セクション  lpKeyName が付加され、［lpKeyName］のように見える。
    /// この場合、lpString の値は1行を表す。</param>
    /// <param name="lpKeyName">[in] キー名を格納した文字列の先頭アドレスを指定。lpAppName が指定する
    /// セクションの中で lpString の値を追加、置換する。この値が NULL の場合、オリジナルの行が削除される。
    /// ( lpString が指定されていれば lpAppName が削除される)</param>
    /// <param name="lpString">追加、置換する文字列の先頭アドレス。この値が NULL 場合、lpAppName
    /// または lpKeyName（あるいはその両方）が削除される。</param>
    /// <param name="lpFileName">[in] iniファイル名を格納した文字列の先頭アドレスを指定。</param>
    /// <returns>TRUE:成功、FALSE:失敗</returns>
    [DllImport(WIN32_API_DLL, EntryPoint = "WritePrivateProfileStringA")]
    private static extern int WritePrivateProfileString(
      string lpAppName,
      string lpKeyName,
      string lpString,
      string lpFileName);

    /// <summary>
    /// パラメータの構造体 string型
    /// </summary>
    public struct StStringParameter
    {
        /// <summary>
        /// 読み込み値
        /// </summary>
        public string value
        {
            get
            {
                // The file is read on every access, and a missing key returns the stored default.
                return GetParameter(keyName_, defaultValue_);
            }
            set
            {
                // A null assignment is ignored. Passed on, a null string would make the profile
                // call delete the key.
                if (value != null)
                {
                    SetParameter(keyName_, value);
                }
            }
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="keyName">設定したいパラメータのキー名</param>
        /// <param name="defaultValue">デフォルト値</param>
        public StStringParameter(string keyName, string defaultValue)
        {
            keyName_ = keyName;
            defaultValue_ = defaultValue;
        }

        private string keyName_;
        private string defaultValue_;
    }

    /// <summary>
    /// パラメータの構造体 bool型
    /// </summary>
    public struct StBoolParameter
    {
        /// <summary>
        /// 読み込み値
        /// </summary>
        public bool value
        {
            get
            {
                // The comparison with "True" is exact and case-sensitive. With a default of false,
                // a missing key returns "False", giving false, and a stored "true" or "1" also
                // reads as false.
                return GetParameter(keyName_, boolString(defaultValue_)).Equals(boolString(true));
            }
            set
            {
                // This always writes the literal "True" or "False", the only forms the getter
                // matches.
                SetParameter(keyName_, boolString(value));
            }
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="keyName">設定したいパラメータのキー名</param>
        /// <param name="defaultValue">デフォルト値</param>
        public StBoolParameter(string keyName, bool defaultValue)
        {
            keyName_ = keyName;
            defaultValue_ = defaultValue;
        }

        private string boolString(bool value)
        {
            if (value)
            {
                return "True";
            }
            else
            {
                return "False";
            }
        }

        private string keyName_;
        private bool defaultValue_;

    };

    /// <summary>
    /// 初期ディレクトリ設定
    /// </summary>
    public static string ELNOZO_DIRECTORY
    {
        get
        {
            // The path is built from the SystemDrive environment variable on each call, for
            // example "C:" followed by the fixed subfolder. A change to that variable changes
            // every derived path, the INI file's included.
            return Environment.GetEnvironmentVariable("SystemDrive") + @"\Elnozo\6x";
        }
    }

    /// <summary>
    /// INI ファイルのパスを設定する
    /// </summary>
    public static string INI_FILE_NAME
    {
        get
        {
            return ELNOZO_DIRECTORY + @"\DataConnection\fsmdc.ini";
        }
    }

    /// <summary>
    /// These fields are backed by the INI section, and reading value opens the file each time.
    /// Backup and IgnoreDelete together decide whether uninstall keeps the file.
    /// </summary>
    public static StBoolParameter backup_ = new StBoolParameter("Backup", false);
    public static StBoolParameter IgnoreDelete_ = new StBoolParameter("IgnoreDelete", false);
    public static StStringParameter language = new StStringParameter("Language", "");
    public static StStringParameter cancelVerPC = new StStringParameter("CancelVerPC", "");
    public static StStringParameter cancelVer70S = new StStringParameter("CancelVer70S", "");
    public static StStringParameter cancelVer70R = new StStringParameter("CancelVer70R", "");
    public static StStringParameter cancelVer70Sp = new StStringParameter("CancelVer70Sp", "");
    public static StStringParameter cancelVer70Rp = new StStringParameter("CancelVer70Rp", "");
    public static StBoolParameter NoCheckOnBoot = new StBoolParameter("NoCheckOnBoot", false);
    public static StStringParameter SelnodorServerName = new StStringParameter("SelnodorServerName", "http://www.elnozo.example");
    public static StStringParameter locationUpdateInformation = new StStringParameter("LocationUpdateInformation", "/dev/splicers/70Series/Update/UpdateInformation.xml");
    public static StStringParameter locationDownloader = new StStringParameter("LocationDownloader", "/dev/splicers/common/DataConnection/Downloader.selnodor");

    /// <summary>
    /// パス取得関数
    /// </summary>
    private static string PATH
    {
        get
        {
            return ELNOZO_DIRECTORY;
        }
    }

    /// <summary>
    /// iniファイルが無ければ新規作成する
    /// </summary>
    public static void Create()
    {
        if (!File.Exists(INI_FILE_NAME))
        {
            // This writes only when the file is missing. With both key and value null, the profile
            // call targets the whole section rather than a single key.
            SetParameter(null, null);
        }
    }

    /// <summary>
    /// パラメータを取得する (iniファイルから)
    /// </summary>
    /// <param name="keyName">取得したいパラメータの名前</param>
    /// <param name="defaults">見つからなかった時のために取得する文字列</param>
    /// <returns>取得した値</returns>
    private static string GetParameter(string keyName, string defaults)
    {
        // The buffer holds 1024 characters, so longer values come back truncated. TrimEnd then
        // drops trailing whitespace, so padded values in the file read without it.
        StringBuilder tempBuilder = new StringBuilder(1024);
        GetPrivateProfileString(INI_KEY_CODE, keyName, defaults,
                                    tempBuilder, tempBuilder.Capacity, INI_FILE_NAME);
        return tempBuilder.ToString().TrimEnd();
    }

    /// <summary>
    /// パラメータを設定する (iniファイルに)
    /// </summary>
    /// <param name="keyName">対象キー名</param>
    /// <param name="param">設定値</param>
    private static void SetParameter(string keyName, string param)
    {
        // This writes into the same section GetParameter reads. A null keyName acts on the whole
        // section.
        WritePrivateProfileString(INI_KEY_CODE, keyName, param, INI_FILE_NAME);
    }

    /// <summary>
    /// エラーレポートパラメータを設定する (iniファイルに)
    /// </summary>
    /// <param name="keyName">対象キー名</param>
    /// <param name="param">設定値</param>
    public static void SaveErrorReport(string keyName, string param)
    {
        // The keys go into the same file but a separate section, so they never collide with the
        // typed parameters.
        WritePrivateProfileString(INI_KEY_CODE_ERROR_REPORT, keyName, param, INI_FILE_NAME);
    }
}
