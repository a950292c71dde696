/*
 * Hosts the application's main window. The constructor registers unhandled-exception logging and
 * initializes the static configuration, parameter, USB and text modules. It then builds a
 * fixed-width tab control whose pages take over the main panels of four tab forms. USB attach
 * events from FsmUSBComm update the status label through Invoke and enable or disable all four
 * panels together. On a normal-mode attach, a one-second one-shot timer asks FsmParam to update
 * initial values, with the close button grayed during the update. Closing is refused while
 * CurrentConfig.isDoingUpgrade is set; otherwise USB is shut down.
 */
using System;
using System.Text;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace DATACONNECTION
{
    public class FormMain : Form
    {
        /// <summary>
        /// Keeps a reference to the hosted panel, so AddMainPanelToTabPage can detect a duplicate
        /// by panel identity rather than by title.
        /// </summary>
        private class TabPageForTabWindow : TabPage
        {
            System.Windows.Forms.Panel mainPanel_;
            public System.Windows.Forms.Panel mainPanel { get { return mainPanel_; } }

            public TabPageForTabWindow(string title, System.Windows.Forms.Panel mainPanel)
                : base(title)
            {
                mainPanel_ = mainPanel;
            }
        }

        const string DIRECTORY_ERROR_LOG = "ErrorLog";
        const string ENCRYPT_KEY = "ENCRYPT_KEY_PLACEHOLDER";
        const string STARTUP_ARGUMENT = "StartupCheck";
        const int USB_RETRY_TIMER_INTERVAL = 1000;

        /// <summary>
        /// These delegates are called without a null check, so each must be assigned before its
        /// path runs. SetStartup runs on a startup-argument launch inside the constructor,
        /// ShowSecret after a successful password dialog, and ActMouseWheel on every mouse wheel
        /// event.
        /// </summary>
        public static DelSetStartup SetStartup;
        public static DelShowSecret ShowSecret;
        public static DelMouseWheel ActMouseWheel;

        TabFormLiveVideo tabFormLiveVideo;
        TabFormMemory tabFormMemory;
        TabFormParameter tabFormParameter;
        TabFormUpgrade tabFormUpgrade;

        System.Windows.Forms.TabControl tabControl_;
        /// <summary>
        /// One-shot timer: it is started on each normal-mode attach and stopped at its first tick.
        /// </summary>
        System.Windows.Forms.Timer attachTimer_;

        /// <summary>
        /// Chosen from the UI culture in the constructor and opened with F1.
        /// </summary>
        string manualName;

        [DllImport("user32.dll")]
        public static extern IntPtr GetSystemMenu(IntPtr hWnd, int bRevert);
        public const int Win32False = 0;
        [DllImport("user32.dll")]
        public static extern Int32 EnableMenuItem(IntPtr hMenu, UInt32 uIDEnableItem, UInt32 uEnable);

        /// <summary>
        /// SC_CLOSE is the system-menu close command; graying it also grays the title-bar close
        /// button.
        /// </summary>
        public const Int32 SC_CLOSE = 0xF060;
        public const Int32 MF_GRAYED = 0x00000001;
        public const Int32 MF_ENABLED = 0x00000000;

        /// <summary>
        /// 終了ボタンを無効化
        /// </summary>
        public void DisableCloseButton()
        {
            IntPtr hMenu = GetSystemMenu(this.Handle, Win32False);
            EnableMenuItem(hMenu, SC_CLOSE, (uint)MF_GRAYED); //無効化
        }

        /// <summary>
        /// 終了ボタンを有効化
        /// </summary>
        public void EnableCloseButton()
        {
            IntPtr hMenu = GetSystemMenu(this.Handle, Win32False);
            EnableMenuItem(hMenu, SC_CLOSE, (uint)MF_ENABLED); //有効化
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Builds only the status strip and the form properties; the tab control is created later
        /// in the constructor, after this method runs.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblConnectionStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblDebug = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            //
            // statusStrip1
            //
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblConnectionStatus,
            this.lblDebug});
            this.statusStrip1.Location = new System.Drawing.Point(0, 671);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip1.Size = new System.Drawing.Size(992, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            //
            // lblConnectionStatus
            //
            this.lblConnectionStatus.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConnectionStatus.Name = "lblConnectionStatus";
            this.lblConnectionStatus.Size = new System.Drawing.Size(109, 17);
            this.lblConnectionStatus.Text = "DISCONNECTED";
            this.lblConnectionStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // lblDebug
            //
            this.lblDebug.ForeColor = System.Drawing.Color.Red;
            this.lblDebug.Name = "lblDebug";
            this.lblDebug.Size = new System.Drawing.Size(0, 17);
            this.lblDebug.Visible = false;
            //
            // FormMain
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ClientSize = new System.Drawing.Size(992, 693);
            this.Controls.Add(this.statusStrip1);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.KeyPreview = true; 
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Data Connection";
            this.Load += new EventHandler(this.FormMain_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        System.Windows.Forms.StatusStrip statusStrip1;
        System.Windows.Forms.ToolStripStatusLabel lblConnectionStatus;
        System.Windows.Forms.ToolStripStatusLabel lblDebug;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// アプリケーション初期化
        /// </summary>
        private void InitializeApplication()
        {
            // Order matters here. Directories and the INI file must exist before parameters are
            // loaded from file, and IniFile must be created before the constructor reads
            // IniFile.language.
            CurrentConfig.isFor80S_ = true;



            CurrentConfig.userType_ = CurrentConfig.EnUserType.USER_NORMAL;
            FileIO.CreateDirectory();


            IniFile.Create();
            FsmParam.DefineAllParametersFromFile();

            // Reading this.Handle creates the window handle at this point if it does not yet
            // exist, which is before InitializeComponent runs.
            FsmUSBComm.Initialize(this.Handle);

            // エラー情報を初期化
            FsmText.DefineErrorInformation();
        }

        //----------------------------------------------------
        // 異常捕捉
        //----------------------------------------------------
        #region 異常終了時の処理
        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            HandleException(e.Exception);
        }
        private void FormMain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            HandleException((Exception)e.ExceptionObject);
        }

        /// <summary>
        /// Every failure while building or writing the log is swallowed. The finally block shows
        /// the error dialog in all cases, so the user is told even when no log file is written.
        /// </summary>
        private void HandleException(Exception e)
        {
            DateTime dateTimeError = System.DateTime.Now;
            try
            {
                //アプリケーション、OSの情報
                string errorMessage = "[ErrorLog]" + Environment.NewLine;
                errorMessage += "DateTime= " + dateTimeError.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine;
                errorMessage += "OS= " + Environment.OSVersion.Version.ToString() + (Environment.Is64BitOperatingSystem ? " (64bit)" : " (32bit)") + Environment.NewLine;
                errorMessage += "SoftwareVersion= " + Application.ProductVersion.ToString() + Environment.NewLine;

                //例外情報
                errorMessage += Environment.NewLine;
                errorMessage += "Message: " + e.Message.ToString() + Environment.NewLine;
                errorMessage += Environment.NewLine;

                //例外内容
                errorMessage += "######## Exception Text ########" + Environment.NewLine;
                errorMessage += e.StackTrace.ToString();

                //暗号化
                byte[] bufferMessage;
                // The text is encoded as UTF-16 before RC4.Encrypt, so reading it back needs the
                // same key followed by UTF-16 decoding.
                bufferMessage = Encoding.Unicode.GetBytes(errorMessage);
                bufferMessage = RC4.Encrypt(Encoding.ASCII.GetBytes(ENCRYPT_KEY), bufferMessage);

                //ファイルに出力
                string pathDirectory = FileIO.ELNOZO_DIRECTORY + @"\" + DIRECTORY_ERROR_LOG;
                if (Directory.Exists(pathDirectory) == false)
                {
                    Directory.CreateDirectory(pathDirectory);
                }
                //ファイル名は日時
                string pathFile = pathDirectory + @"\" + dateTimeError.ToString("yyyyMMdd_HHmmss") + ".log";
                using (StreamWriter sw = new StreamWriter(pathFile))
                {
                    foreach (byte data in bufferMessage)
                    {
                        // Each byte becomes two uppercase hex digits with no separators, so 300
                        // encrypted bytes yield a 600-character file.
                        sw.Write(data.ToString("X2"));
                    }
                }
            }
            catch
            {
                // ログ出力の失敗は無視
            }
            finally
            {
                // とりあえず異常発生をダイアログで知らせる
                MessageBox.Show(FsmText.ERROR_UNEXPECTED, "Data Connection", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FormMain()
        {
            //----------------------------------------------------
            // 異常捕捉
            //----------------------------------------------------
            // .NET Framework が処理しない例外がスローされると発生する
            // 通常、アプリケーションは、そのようなイベント発生時にエラー情報をユーザーログに記録し、実行状態をアプリケーション終了前の安定した状態に戻します。状態は不明瞭であり、データが失われる場合があります。
            // このイベントは、ロギング アプリケーション専用に運用されます。ハンドラにより、アプリケーションの終了を阻止できないことがあります
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // より予防的な取り扱いを設定
            System.AppDomain hDomain = System.Threading.Thread.GetDomain();
            // Application.ThreadException covers exceptions on the UI message loop, and
            // AppDomain.UnhandledException covers others that escape; both lead to
            // HandleException.
            hDomain.UnhandledException += new UnhandledExceptionEventHandler(this.FormMain_UnhandledException);


            CurrentConfig.currentCulture = CultureInfo.CurrentCulture;

            // static 初期化
            InitializeApplication();
            // InitializeApplication runs first. The status strip and labels exist only after this
            // call, so nothing earlier may touch them.
            InitializeComponent();
            // 表示言語を FsmText に反映
            FsmText.OverrideLanguageConfiguration(IniFile.language.value);


            FsmUSBComm.AttachUsbOnNormalMode += attachOnNormalMode;
            FsmUSBComm.AttachUsbFirst += attachFirst;
            FsmUSBComm.AttachUsbOnPcugMode += attachOnUpgradeMode;

            this.Text = FsmText.APPLICATION_NAME_WITH_VERSION;
            this.Resize += FormMain_Resize;

            this.KeyDown += FormMain_KeyDown;
            this.FormClosing += FormMain_FormClosing;
            this.MouseWheel += FormMain_MouseWheel;

            lblConnectionStatus.Font = FsmText.FONT_LABEL_DEFAULT;
            tabControl_ = new TabControl();
            // Fixed size mode makes the ItemSize set in FormMain_Resize apply to every tab.
            tabControl_.SizeMode = TabSizeMode.Fixed;
            tabControl_.Font = FsmText.FONT_TAB_CAPTION;
            tabControl_.SelectedIndexChanged += TabSelected;
            this.Controls.Add(tabControl_);

            // A WinForms timer ticks on the UI thread, so attachTimer_Tick can change the system
            // menu directly.
            attachTimer_ = new System.Windows.Forms.Timer();
            attachTimer_.Interval = FormMain.USB_RETRY_TIMER_INTERVAL;
            attachTimer_.Tick += new System.EventHandler(attachTimer_Tick);

            // Tab作成 Form側
            tabFormLiveVideo = new TabFormLiveVideo();
            this.AddMainPanelToTabPage(tabFormLiveVideo);
            tabFormMemory = new TabFormMemory();
            this.AddMainPanelToTabPage(tabFormMemory);
            tabFormParameter = new TabFormParameter();
            this.AddMainPanelToTabPage(tabFormParameter);
            tabFormUpgrade = new TabFormUpgrade(SelectTab, CloseForm);
            this.AddMainPanelToTabPage(tabFormUpgrade);

            // An empty value is replaced with the running product version.
            if (IniFile.cancelVerPC.value == "")
            {
                IniFile.cancelVerPC.value = Application.ProductVersion;
            }

            // Windows起動時に実行する
            string[] args = System.Environment.GetCommandLineArgs();
            // args[0] is the executable path, so the startup argument must be the first real
            // argument and match exactly, case-sensitively. In that case the window starts
            // minimized.
            if (args.Length >= 2 && args[1].Equals(FormMain.STARTUP_ARGUMENT) == true)
            {
                this.WindowState = FormWindowState.Minimized;
                SetStartup();
            }

            FsmParam.IsUpdateInitialValue = true;
            // Only the exact culture name ja-JP picks the Japanese manual; every other culture
            // name gets the English one.
            if (Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
            {
                manualName = "DC70_JPN.pdf";
            }
            else
            {
                manualName = "DC70_ENG.pdf";
            }


        }
        #region フォームの制御

        void FormMain_Load(object sender, EventArgs e)
        {
            // Lays out the tab control once all tabs exist, since the constructor only subscribes
            // to Resize.
            FormMain_Resize(null, null);
            RenewStatus(FsmText.LABEL_DESCONNECT, Color.Gray);

            CleanAfterUpdate();
        }
        //---------------------------
        // 起動時に実行モジュールを削除
        // 起動時に、古い設定ファイルを削除
        //---------------------------
        private void CleanAfterUpdate()
        {
            string pathApplication;

            pathApplication = FileIO.ELNOZO_DIRECTORY;

            try
            {
                // Paths are compared as whole strings built with Path.Combine. The catch sits
                // outside the loop, so one failed delete skips the remaining files.
                foreach (string fileName in Directory.GetFiles(pathApplication))
                {
                    if (fileName == Path.Combine(pathApplication, "DataConnection.exe") ||
                        fileName == Path.Combine(pathApplication, "Downloader.exe"))
                    {
                        File.Delete(fileName);
                    }
                }
            }
            catch
            {
                // 削除に失敗したら無視
            }

            // Runs after the file cleanup whether or not that cleanup succeeded.
            IniFileForUpdate.Create();
            IniFileForUpdate.DeleteAll();
        }

        //-----------------------
        // normal mode
        //-----------------------
        // 最初に接続しているかどうか確認
        private void attachFirst(bool isAttached)
        {
            if (isAttached == true)
            {
                RenewStatus(FsmText.LABEL_GETTING_INFORMATION, Color.Blue);
            }
        }
        /// <summary>
        /// isAttached drives the status text and the timer. attachmodel separately enables or
        /// disables all four panels, so a connected device with attachmodel false leaves every tab
        /// disabled.
        /// </summary>
        private void attachOnNormalMode(bool isAttached, bool attachmodel)
        {
            if (isAttached == true)
            {
                string modelName = FsmParam.modelName;
                string firmVersion = FsmParam.firmVersion;
                string serialNum = FsmParam.serialNum;
                string splicerInformation = FsmText.FormatSplicerInforomation(modelName, firmVersion, serialNum);
                RenewStatus(FsmText.LABEL_CONNECT + "      " + splicerInformation, Color.Blue);

                // 接続時のタイマーを起動
                attachTimer_.Start();
            }
            else
            {
                RenewStatus(FsmText.LABEL_DESCONNECT, Color.Gray);

                // USB切断時は終了ボタンを有効に戻す
                EnableCloseButton();
            }

            if (attachmodel == false)
            {
                tabFormLiveVideo.mainPanel.Enabled = false;
                tabFormMemory.mainPanel.Enabled = false;
                tabFormParameter.mainPanel.Enabled = false;
                tabFormUpgrade.mainPanel.Enabled = false;
            }
            else
            {
                tabFormLiveVideo.mainPanel.Enabled = true;
                tabFormMemory.mainPanel.Enabled = true;
                tabFormParameter.mainPanel.Enabled = true;
                tabFormUpgrade.mainPanel.Enabled = true;
            }
        }
        // PCUG
        private void attachOnUpgradeMode(bool isAttached)
        {
            if (isAttached == true)
            {
                RenewStatus(FsmText.LABEL_CONNECT_UPGRADE_MODE, Color.Blue);
            }
            else
            {
                RenewStatus(FsmText.LABEL_DESCONNECT, Color.Gray);
            }
        }
        //-----------------------
        // タイマー
        //-----------------------
        // 接続時に少し待ってから値一式を再通信
        // アプリケーションをパソコンから起動していて、アプリケーション起動一秒後にUSB接続するようなケース
        private void attachTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first, so each start of the timer produces exactly one tick.
            attachTimer_.Stop();

            // The close button is grayed only when CheckNewDefinition returns true, and it is
            // re-enabled afterwards on both paths. The return value of
            // UpdateInitialValuesFromSplicer is kept in IsUpdateInitialValue.
            if (FsmParam.CheckNewDefinition(VersionManager.currentFirmwareVersion) == true)
            {
                // パラメータの読み込み中は終了を押せないようにする
                this.DisableCloseButton();
                FsmParam.IsUpdateInitialValue = FsmParam.UpdateInitialValuesFromSplicer();
            }

            // 終了ボタンを有効に戻す
            this.EnableCloseButton();
        }

        #endregion


        // フォーム全体の再設計
        public void FormMain_Resize(object sender, EventArgs e)
        {
            tabControl_.Location = new Point(2, 2);
            // The tab control fills the outer window size less 12 by 54 pixels. Each tab gets an
            // equal share of its width minus 4; for example, 980 px over 4 tabs gives (980-4)/4 =
            // 244 px wide by 28 px high.
            tabControl_.Size = this.Size + new Size(-12, -54);
            // Guards the division, since TabCount is zero when there are no tabs.
            if (tabControl_.TabCount != 0)
                tabControl_.ItemSize = new Size((tabControl_.Width - 4) / tabControl_.TabCount, 28 );
        }

        //-------------------------------------------------------------
        // TAB

        void SelectTab(TabPage tabpage)
        {
            // Invoke runs the change on the UI thread and waits for it, so TabFormUpgrade may call
            // these callbacks from another thread.
            Invoke(new DelTouchControl(() =>
                {
                    tabControl_.SelectedTab = tabpage;
                    return;
                }));
        }

        void CloseForm()
        {
            Invoke(new DelTouchControl(() =>
                {
                    this.Close();
                    return;
                }));
        }

        void LockTabSelect(bool islocked)
        {
            tabControl_.Enabled = !islocked;
        }

        private void FormMain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Keys are ignored while the panels are disabled, which attachOnNormalMode does when
            // attachmodel is false.
            if (tabFormLiveVideo.mainPanel.Enabled == false)
            {
                return;
            }

            if (e.KeyCode == Keys.F1)
            {
                // The manual is looked up next to the executable and opened only if the file
                // exists.
                string pathApplication = Path.GetDirectoryName(Application.ExecutablePath);

                if (File.Exists(pathApplication + @"\" + manualName) == true)
                {
                    System.Diagnostics.Process.Start(pathApplication + @"\" + manualName);
                }
            }

            // KeyPreview lets the form see this shortcut before its child controls do. The
            // shortcut opens the password dialog only while the user is still the normal type.
            if (e.Alt == true && e.Shift == true && e.KeyCode == Keys.P)
            {
                if (CurrentConfig.userType_ == CurrentConfig.EnUserType.USER_AGENT)
                {
                    // Alt + Shift + P を既に入力済み
                    return;
                }

                ShowPasswordForm();
            }
        }
        private void ShowPasswordForm()
        {
            FormPassword agentLogin = new FormPassword();
            DialogResult ret = DialogResult.OK;


            ret = agentLogin.ShowDialog();
            // Only DialogResult.OK switches to the agent type; any other result leaves the user
            // type unchanged.
            if (ret.Equals(DialogResult.OK) == false)
            {
                return;
            }

            MessageBox.Show("Distributor Mode Enabled.", "Data Connection");
            CurrentConfig.userType_ = CurrentConfig.EnUserType.USER_AGENT;

            // シークレットコードを再取得
            ShowSecret();
        }

        void FormMain_MouseWheel(object sender, MouseEventArgs e) {
            // e.X and e.Y are client coordinates, so they are converted to screen coordinates
            // before being passed on.
            ActMouseWheel(e.Delta, PointToScreen(new Point(e.X, e.Y)));
        }


        void TabSelected(object sender, EventArgs e)
        {
            // Any tab change, whichever tab is chosen, stops live video.
            FsmUSBComm.StopLiveVideo();
        }

        // Tabを追加
        public void AddMainPanelToTabPage(Form form)
        {

            // Tab作成 Form側
            TabPageForTabWindow tabPage = new TabPageForTabWindow(form.Text, ((ITabPanel)form).mainPanel);

            // The form must implement ITabPanel or the cast throws. Every page can be cast to
            // TabPageForTabWindow because pages are added only here. A form whose panel is already
            // hosted returns before it is ever shown.
            foreach (TabPageForTabWindow tabPageTemp in tabControl_.TabPages)
            {
                if (tabPage.mainPanel == tabPageTemp.mainPanel)
                {
                    // 同じTabは追加しない
                    return;
                }
            }
            // Tab作成 Form側
            form.WindowState = FormWindowState.Minimized;
            // The form is shown minimized and at once hidden. Its panel is then taken out of it,
            // docked to fill, and placed in the tab page, while the form itself stays hidden.
            form.Show();
            form.Visible = false;

            // Tab作成 Form.Panel側
            tabPage.BorderStyle = BorderStyle.None;


            form.Controls.Remove(tabPage.mainPanel);
            tabPage.mainPanel.Dock = DockStyle.Fill;
            tabPage.Controls.Add(tabPage.mainPanel);


            ((ITabPanel)form).tabPage = tabPage;

            // Tab作成 Form.Panel→Tab
            tabControl_.TabPages.Add(tabPage);
        }


        void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While an upgrade runs, the user is told and the close is cancelled.
            if (CurrentConfig.isDoingUpgrade == true)
            {
                FsmText.ShowInformationMessage(FsmText.MESSAGE_UPGRADING, "Data Connection");
                e.Cancel = true;
            }

            // This check also respects a cancel set by any other FormClosing handler, so USB is
            // uninitialized only when the window actually closes.
            if (e.Cancel == true)
            {
                return;
            }

            FsmUSBComm.Uninitialize();
        }


        #region 文字の制御
        /// <summary>
        /// labelColor is applied only when it is a boxed Color; null or any other type keeps the
        /// current colour. Invoke blocks until the UI thread runs the update, and DoEvents lets the
        /// label repaint at once.
        /// </summary>
        void RenewStatus(string statusLabel, object labelColor = null)
        {
            Invoke(new DelTouchControl(() =>
            {
                this.lblConnectionStatus.Text = statusLabel;
                if (labelColor != null && labelColor.GetType() == typeof(Color))
                {
                    this.lblConnectionStatus.ForeColor = (Color)labelColor;
                }
                Application.DoEvents();
            }));
        }
        #endregion

    }
}
