/*
 * Hosts the main window. The constructor hooks global exception handlers, loads configuration and
 * parameters, and initializes FsmUSBComm with the window handle. It then builds a tab control and
 * moves each tab form's main panel into its own tab page. USB connection events update the status
 * label and enable or disable the tab panels. After a normal-mode connection, a one-shot timer
 * refreshes parameter definitions while the close button is greyed. Unhandled exceptions are
 * written to an encrypted hex log and reported in a message box. Status updates, tab switching and
 * closing go through Invoke, so callers on other threads can use them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;


using System.Globalization;
using System.Threading;
using System.IO;
using System.Diagnostics;


using UsbModule;

namespace DATACONNECTION
{
    /// <summary>
    /// Main Form
    /// </summary>
    public partial class FormMain : Form
    {
        #region Constants

        /// <summary>
        /// Subfolder under FileIO.ELNOZO_DIRECTORY that holds crash logs. The same text is
        /// written as the section header at the top of each log.
        /// </summary>
        private const string DIRECTORY_ERROR_LOG = "ErrorLog"; // Error log subfolder
        /// <summary>
        /// Its ASCII bytes are the key HandleException passes to RC4.Encrypt, and the same bytes
        /// are needed to read the logs back.
        /// </summary>
        private const string ENCRYPT_KEY = "YOUR_ENCRYPT_KEY";  // Encrypt Error Text   

        /// <summary>
        /// Compared with the first command-line argument; a match starts the window minimized and
        /// calls SetStartup.
        /// </summary>
        private const string STARTUP_ARGUMENT = "StartupCheck";  // Specified Run By StartupCheck
        /// <summary>
        /// Milliseconds from starting attachTimer_ to its tick. The tick handler stops the timer,
        /// so each start gives exactly one tick.
        /// </summary>
        private const int USB_RETRY_TIMER_INTERVAL = 1000;

        /// <summary>
        /// Used by DisableCloseButton and EnableCloseButton to grey or restore the window menu's
        /// Close item, which also governs the title-bar close button.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern IntPtr GetSystemMenu(IntPtr hWnd, int bRevert);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        /// <summary>
        /// Passed as bRevert: 0 asks for the existing window menu rather than a reset of it.
        /// </summary>
        public const int Win32False = 0;
        /// <summary>
        /// Command ID of the Close item; MF_GRAYED and MF_ENABLED are the state flags sent with it.
        /// </summary>
        public const int SC_CLOSE = 0xF060;
        public const int MF_GRAYED = 0X00000001;
        public const int MF_ENABLED = 0x00000000;

        #endregion

        #region Parameters

        TabControl tabControl_;
        System.Windows.Forms.Timer attachTimer_;
        /// <summary>
        /// These static callbacks are called by the constructor, key handler and wheel handler with
        /// no null check, so they must be assigned before those paths run.
        /// </summary>
        public static DelSetStartup SetStartup;
        public static DelShowSecret ShowSecret;
        public static DelMouseWheel ActMouseWheel;

        TabFormLiveVideo   tabFormLiveVideo;
        TabFormMemory      tabFormMemory;
        TabFormParameter   tabFormParameter;
        TabFormErrorReport tabFormErrorReport;
        TabFormUpgrade     tabFormUpgrade;

        /// <summary>
        /// Chosen in the constructor from UI culture and model, then looked up in the executable's
        /// folder.
        /// </summary>
        private string manualName;

        #endregion

        #region Initialize etc
        /// <summary>
        /// Initialize Program
        /// </summary>
        private void InitializeApplication()
        {
            // モデル情報をファイルから取得する処理
            CurrentConfig.JudgeFileForModel();

            // Every start begins as a normal user; the Shift+Alt+P password dialog is the path
            // shown here that raises this to USER_AGENT.
            CurrentConfig.userType_ = CurrentConfig.EnUserType.USER_NORMAL;

            FileIO.CreateDirectory();
            IniFile.Create();

            FsmParam.DefineAllParametersFromFile();
            // Reading Handle forces the window handle to be created, which is also what later
            // Invoke calls need.
            FsmUSBComm.Initialize(Handle);
            FsmText.DefineErrorInformation();            
        }

        #region Error Handling

        /// <summary>
        /// Exceptions raised on the UI message loop arrive here and go to HandleException.
        /// </summary>
        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            HandleException(e.Exception);
        }

        /// <summary>
        /// Domain-wide hook for exceptions from any thread; the exception object is cast to
        /// Exception before logging.
        /// </summary>
        private void FormMain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            HandleException((Exception)e.ExceptionObject);
        }

        /// <summary>
        /// Write encrypted error log and show error message
        /// </summary>
        private void HandleException(Exception e)
        {
            // Captured once, so the logged DateTime line and the file name carry the same
            // timestamp.
            DateTime now = DateTime.Now;

            try
            {
                //ログ内容、書き込み日時
                string data;
                // The text is built in INI-like lines: a section header, the time, the OS version
                // with its bitness and the product version. The message and stack trace follow.
                data = "[" + DIRECTORY_ERROR_LOG + "]" + Environment.NewLine;
                data = data + "DateTime= " + now.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine;
                data = data + "OS= " + Environment.OSVersion.Version.ToString() +
                           (Environment.Is64BitOperatingSystem ? " (64bit)" : " (32bit)") +
                           Environment.NewLine;

                data = data + "SoftwareVersion= " +
                           Application.ProductVersion.ToString() + Environment.NewLine;
                data = data + Environment.NewLine;

                data = data + "Message: " + e.Message.ToString() + Environment.NewLine;
                data = data + Environment.NewLine;
                data = data + "######## Exception Text ########" + Environment.NewLine;
                data = data + e.StackTrace.ToString(); // Error内容を抜き出す

                //Unicodeバイト列に変換して暗号化
                byte[] exceptionBytes = Encoding.Unicode.GetBytes(data);
                // The text is encoded as UTF-16 before encryption, so decrypted bytes must be
                // decoded with Encoding.Unicode.
                byte[] encryptedBytes = RC4.Encrypt(Encoding.ASCII.GetBytes(ENCRYPT_KEY), exceptionBytes);

                // ディレクトリがなければ作成する。
                string directory = FileIO.ELNOZO_DIRECTORY + "\\" + DIRECTORY_ERROR_LOG;
                // Created on demand, because the folder may not exist when the first crash is
                // logged.
                if (!Directory.Exists(directory)) Directory.CreateDirectory(directory);

                //ファイル名に日時を入れて書き込み
                string filename = directory + "\\" + now.ToString("yyyyMMdd_HHmmss") + ".log";

                // One file name per second: StreamWriter with a path replaces an existing file, so
                // a second crash in the same second overwrites the first log.
                using (StreamWriter writer = new StreamWriter(filename))
                {
                    // Each encrypted byte becomes two uppercase hex digits, e.g. 0x0A is written
                    // as 0A, so the file holds twice as many characters as there are bytes.
                    foreach (byte eByte in encryptedBytes)
                        writer.Write(eByte.ToString("X2"));
                }
            }
            catch
            {

            }
            finally
            {
                // Because this sits in finally, the error dialog appears whether or not writing
                // the log succeeded; failures inside the try are discarded silently.
                MessageBox.Show(FsmText.ERROR_UNEXPECTED, "Data Connection", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        // Initialize Main Window
        public FormMain()
        {
            // Error Handling System
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // Complements Application.ThreadException: this covers exceptions on any thread of the
            // application domain.
            Thread.GetDomain().UnhandledException += new UnhandledExceptionEventHandler(FormMain_UnhandledException);

            CurrentConfig.currentCulture = CultureInfo.CurrentCulture;
            InitializeApplication();
            InitializeComponent();

            // Needs the INI file created in InitializeApplication, and must run before the FsmText
            // captions below are read.
            FsmText.OverrideLanguageConfiguration(IniFile.language.value);
            // The three USB events reach the label only through RenewStatus, which marshals to the
            // UI thread with Invoke.
            FsmUSBComm.AttachUsbOnNormalMode += new DelUsbAttachforTab(attachOnNormalMode);
            FsmUSBComm.AttachUsbFirst += new DelUsbAttach(attachFirst);
            FsmUSBComm.AttachUsbOnPcugMode += new DelUsbAttach(attachOnUpgradeMode);

            //Main window title
            this.Text = FsmText.APPLICATION_NAME_WITH_VERSION;
            this.Resize += new EventHandler(FormMain_Resize);
            this.KeyDown += new KeyEventHandler(FormMain_KeyDown);
            this.FormClosing += new FormClosingEventHandler(this.FormMain_FormClosing);
            this.MouseWheel += new MouseEventHandler(FormMain_MouseWheel);

            menuHelp.Text = FsmText.MENU_CAPTION_HELP;
            menuItemInstruction.Text = FsmText.MENU_CAPTION_INSTRUCTION;

            lblConnectionStatus.Font = FsmText.FONT_LABEL_DEFAULT;

            // Fixed size mode lets FormMain_Resize split the width evenly between the tabs.
            tabControl_ = new TabControl();
            tabControl_.SizeMode = TabSizeMode.Fixed;            
            tabControl_.Font = FsmText.FONT_TAB_CAPTION;
            tabControl_.SelectedIndexChanged += new EventHandler(this.TabSelected);
            this.Controls.Add(tabControl_);

            // Not started here; attachOnNormalMode starts it after each successful normal-mode
            // connection.
            attachTimer_ = new System.Windows.Forms.Timer();
            attachTimer_.Interval = USB_RETRY_TIMER_INTERVAL;
            attachTimer_.Tick += new EventHandler(attachTimer_Tick);

            // Tabs appear in the order of these AddMainPanelToTabPage calls.
            this.tabFormLiveVideo = new TabFormLiveVideo();
            this.AddMainPanelToTabPage(this.tabFormLiveVideo);

            this.tabFormMemory = new TabFormMemory();
            this.AddMainPanelToTabPage(this.tabFormMemory);

            this.tabFormParameter = new TabFormParameter();
            this.AddMainPanelToTabPage(this.tabFormParameter);

            // The upgrade form gets SelectTab and CloseForm as callbacks so it can switch tabs and
            // close the main window.
            tabFormUpgrade = new TabFormUpgrade(SelectTab,CloseForm);
            AddMainPanelToTabPage(tabFormUpgrade);

            this.menuItemInstruction.Click += new EventHandler(this.menuItemInstruction_Click);
            menuItemInstruction.ShortcutKeys = Keys.F1;

            if (IniFile.cancelVerPC.value == "")
                IniFile.cancelVerPC.value = Application.ProductVersion;

            string[] argv = System.Environment.GetCommandLineArgs();
            // argv[0] is the program path, so argv[1] is the first real argument; the length check
            // avoids an index error when no argument is given.
            if(argv.Length >= 2 && argv[1].Equals(STARTUP_ARGUMENT))
            {
                this.WindowState = FormWindowState.Minimized;
                SetStartup();
            }

            FsmParam.IsUpdateInitialValue = true;

            // 言語に応じたマニュアルPDFのファイル名を決定
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
            {
                manualName = "DC62_JPN.pdf";
            }
            else
            {
                manualName = "DC62_ENG.pdf";
            }

            // On the 61S model this overrides the 62 manual chosen above, again split by ja-JP
            // versus any other UI culture.
            if (CurrentConfig.isFor61S)
            {
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
                {
                    manualName = "DC61_JPN.pdf";
                }
                else
                {
                    manualName = "DC61_ENG.pdf";
                }
            }
        }

        private void menuItemInstruction_Click(object sender, EventArgs e)
        {
            openInstructionManual();
        }

        /// <summary>
        /// クローズボタンを無効にする
        /// </summary>        
        public void DisableCloseButton()
        {
            // Greying SC_CLOSE disables both the menu's Close item and the title-bar close button
            // until EnableCloseButton runs.
            IntPtr hMenu = GetSystemMenu(this.Handle, Win32False);
            EnableMenuItem(hMenu, SC_CLOSE, MF_GRAYED);
        }

        /// <summary>
        /// クローズボタンを有効にする
        /// </summary>
        public void EnableCloseButton()
        {
            IntPtr hMenu = GetSystemMenu(this.Handle, Win32False);
            // Called on disconnect and at the end of every attachTimer_ tick.
            EnableMenuItem(hMenu, SC_CLOSE, MF_ENABLED);
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // The resize handler runs once by hand with null arguments, so the tab control is
            // sized before any user resize; the handler ignores both arguments.
            FormMain_Resize(null, null);
            RenewStatus(FsmText.LABEL_DESCONNECT, Color.Gray);
           
            this.CleanAfterUpdate();
        }

        private void CleanAfterUpdate()
        {
            string directory = FileIO.ELNOZO_DIRECTORY;

            try
            {
                // Deletes DataConnection.exe and Downloader.exe from FileIO.ELNOZO_DIRECTORY by
                // full-path comparison. Any failure, such as a missing folder or a locked file,
                // ends the loop silently.
                foreach (string file in Directory.GetFiles(directory))
                {
                    if (file == directory + "\\" + "DataConnection.exe" || file == directory + "\\" + "Downloader.exe")
                        File.Delete(file);
                }
            }
            catch
            {
            }

            // The update INI is created and then emptied on every start, whether or not the
            // deletions succeeded.
            IniFileForUpdate.Create();
            IniFileForUpdate.DeleteAll();
        }

        #endregion

        #region Control Connection Status and UI

        private void attachFirst(bool isAttached)
        {
            // Only the attached case updates the label; a detach changes nothing here.
            if (isAttached)
            {
                RenewStatus(FsmText.LABEL_GETTING_INFORMATION, Color.Blue);
            }
        }

        private void attachOnNormalMode(bool isAttached, bool attachmodel)
        {
            if (isAttached)
            {
                if (tabFormErrorReport != null)
                {
                    // Only the first element of isErrorDataExist is examined, because both
                    // branches break after it. When that element is true, the error report tab is
                    // told about new data.
                    foreach (bool hasError in FsmParam.isErrorDataExist)
                    {
                        if (!hasError)
                            break;

                        tabFormErrorReport.SetNewErrorData();                            
                        break;
                    }
                }


                // The status shows the connect label, six spaces, then model, firmware version and
                // serial number as formatted by FsmText.
                string spec = FsmText.FormatSplicerInforomation(FsmParam.modelName, FsmParam.firmVersion, FsmParam.serialNum);
                RenewStatus(FsmText.LABEL_CONNECT + "      " + spec, Color.Blue);               
                // Starts the one-second, one-shot timer whose tick does the definition check.
                attachTimer_.Start();
            }
            else
            {
                RenewStatus(FsmText.LABEL_DESCONNECT, Color.Gray);
                EnableCloseButton();
            }

            // Panel enabling depends on attachmodel alone, independent of isAttached, so false
            // disables all four panels even while connected.
            if (attachmodel == false)
            {
                this.tabFormLiveVideo.mainPanel.Enabled = false;
                this.tabFormMemory.mainPanel.Enabled = false;
                this.tabFormParameter.mainPanel.Enabled = false;
                this.tabFormUpgrade.mainPanel.Enabled = false;
            }
            else
            {
                this.tabFormLiveVideo.mainPanel.Enabled = true;
                this.tabFormMemory.mainPanel.Enabled = true;
                this.tabFormParameter.mainPanel.Enabled = true;
                this.tabFormUpgrade.mainPanel.Enabled = true;
            }
        }

        private void attachOnUpgradeMode(bool isAttached)
        {
            if (isAttached)
            {
                RenewStatus(FsmText.LABEL_CONNECT_UPGRADE_MODE, Color.Blue);
            }
            else
            {
                RenewStatus(FsmText.LABEL_DESCONNECT, Color.Gray);
            }
        }

        private void attachTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first, so the check runs once per start.
            attachTimer_.Stop();
            
            // When the firmware needs new definitions, the close button is greyed while
            // UpdateInitialValuesFromSplicer runs, and its result is stored in
            // IsUpdateInitialValue.
            if (FsmParam.CheckNewDefinition(VersionManager.currentFirmwareVersion))
            {
                DisableCloseButton();
                FsmParam.IsUpdateInitialValue = FsmParam.UpdateInitialValuesFromSplicer();
            }
            // Re-enabled in every case, including when no update was needed.
            EnableCloseButton();                

            FsmUSBComm.ShowMessageIfImproperModel();
        }

        #endregion

        #region UI Manager Control

        public void FormMain_Resize(object sender, EventArgs e)
        {
            tabControl_.Location = new Point(2, 26); 
                                                
            // Adds (-12, -86) to the outer window size. For example, a 1000x700 window gives a
            // 988x614 tab control placed at (2, 26).
            tabControl_.Size = base.Size + new Size(DCVisual.Tab.ADJUST_TAB_WIDTH * 6, -86);

            if (tabControl_.TabCount != 0)
            {
                // Each tab gets an equal share of the width minus 4, at a height of 28: with a
                // width of 988 and 4 tabs, 984 / 4 = 246. The TabCount check avoids dividing by
                // zero before any tab exists.
                tabControl_.ItemSize = new Size((tabControl_.Width - 4) / tabControl_.TabCount, 28);
            }
        }

        //タブ切り替え
        private void SelectTab(TabPage tabpage)
        {
            // Invoke runs the selection on the UI thread and waits for it, so callers on other
            // threads can use this.
            this.Invoke(new DelTouchControl(() =>
            {
                tabControl_.SelectedTab = tabpage;                
            }));
        }

        /// <summary>
        /// 画面を閉じる
        /// </summary>
        private void CloseForm()
        {
            this.Invoke(new DelTouchControl(() =>
            {
                this.Close();
            }));
        }        

        private void LockTabSelect(bool islocked)
        {
            // Disabling the tab control blocks tab switching and also disables the pages'
            // contents.
            tabControl_.Enabled = !islocked;
        }
        #endregion

        #region Form UI Control

        private void FormMain_KeyDown(object sender, KeyEventArgs e)
        {
            // All keys are ignored while the live-video panel is disabled, which
            // attachOnNormalMode does whenever attachmodel is false.
            if (this.tabFormLiveVideo.mainPanel.Enabled == false)
                return;

            if (e.KeyCode == Keys.F1)
            {
                openInstructionManual();

                return;
            }

            // Requires P with both Shift and Alt held; Ctrl is not checked, so Ctrl+Shift+Alt+P
            // also passes.
            if (e.KeyCode != Keys.P || e.Shift == false || e.Alt == false)
                return;

            // In distributor mode already, so the password dialog is not shown again.
            if (CurrentConfig.userType_ == CurrentConfig.EnUserType.USER_AGENT)
                return;

            ShowPasswordForm();
        }

        private void ShowPasswordForm()
        {
            FormPassword form = new FormPassword();
            DialogResult res = DialogResult.OK;

            res = form.ShowDialog();

            if (res != DialogResult.OK)
                return;

            MessageBox.Show("Distributor Mode Enabled.", "Data Connection");

            CurrentConfig.userType_ = CurrentConfig.EnUserType.USER_AGENT;

            ShowSecret();
        }

        private void openInstructionManual()
        {
            string path;
            path = Path.GetDirectoryName(Application.ExecutablePath);

            // A missing manual is ignored with no message.
            if (File.Exists(path + "\\" + manualName))
            {
                Process.Start(path + "\\" + manualName);
            }
        }

        private void FormMain_MouseWheel(object sender, MouseEventArgs e)
        {
            // Forwards the wheel delta with the cursor position converted from form to screen
            // coordinates.
            ActMouseWheel(e.Delta, PointToScreen(new Point(e.X, e.Y)));
        }

        private void TabSelected(object sender, EventArgs e)
        {
            // Any tab change stops live video first; then, if the error report tab is now shown,
            // it is notified.
            FsmUSBComm.StopLiveVideo();

            if (tabFormErrorReport != null && tabControl_.SelectedTab == tabFormErrorReport.tabPage)
            {
                tabFormErrorReport.NotifyErrorData();
            }
        }

        /// <summary>
        /// A tab page that remembers which panel it hosts, so AddMainPanelToTabPage can detect
        /// duplicates.
        /// </summary>
        private class TabPageForTabWindow : TabPage
        {
            Panel mainPanel_;
            public Panel mainPanel { get { return this.mainPanel_; } }

            public TabPageForTabWindow(string title, Panel mainPanel) : base(title)
            {
                this.mainPanel_ = mainPanel;
            }
        }

        //フォームのメインパネルをタブページに追加する
        public void AddMainPanelToTabPage(Form form)
        {
            // The form must implement ITabPanel, and its Text becomes the tab caption.
            TabPageForTabWindow tabPage = new TabPageForTabWindow(form.Text, ((ITabPanel)form).mainPanel);

            // Reference comparison: a panel already hosted in any tab is not added again.
            foreach (TabPageForTabWindow eachTabs in tabControl_.TabPages)
            {
                //Panelクラスの参照が同じかどうか、変数にはTabPageが入っており、mainPanelはPanelクラスを持っている
                if (tabPage.mainPanel == eachTabs.mainPanel)
                    return;
            }
            
            // Showing the form minimized and then hiding it creates the form and its controls
            // while keeping it out of view.
            form.WindowState = FormWindowState.Minimized;
            form.Show();
            form.Visible = false;
            tabPage.BorderStyle = BorderStyle.None;
            // The panel is moved out of the hidden form and docked to fill the tab page.
            form.Controls.Remove(tabPage.mainPanel);
            tabPage.mainPanel.Dock = DockStyle.Fill;
            tabPage.Controls.Add(tabPage.mainPanel);
            ((ITabPanel)form).tabPage = tabPage;
            tabControl_.TabPages.Add(tabPage);
        }

        #endregion

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While an upgrade is running, closing is refused and a message is shown.
            if (CurrentConfig.isDoingUpgrade)
            {
                FsmText.ShowInformationMessage(FsmText.MESSAGE_UPGRADING, "Data Connection");
                e.Cancel = true;
            }

            // Also honours a cancel set elsewhere; USB is uninitialized only when the window
            // really closes.
            if (e.Cancel)
                return;

            FsmUSBComm.Uninitialize();
        }

        /// <summary>
        /// labelColor is an object so that it can be omitted; any value that is not a Color leaves
        /// the current color unchanged.
        /// </summary>
        private void RenewStatus(string statusLabel, object labelColor = null)
        {
            // Invoke moves the update onto the UI thread, and DoEvents lets the label repaint even
            // if the caller keeps the UI thread busy afterwards.
            this.Invoke(new DelTouchControl(() =>
            {
                lblConnectionStatus.Text = statusLabel;

                if (labelColor != null && labelColor.GetType() == typeof(Color))
                    lblConnectionStatus.ForeColor = (Color)labelColor;

                Application.DoEvents();
            }));
        }

    }
}
