/*
 * Runs the firmware-upgrade tab. It fetches update information from a server, shows the latest
 * firmware for each splicer family, and writes firmware, instruction data and BLE module data to a
 * USB-attached splicer. The data comes either from a downloaded image or from a local file. Work
 * is driven by upgradeState_ and by USB attach callbacks: a splicer in normal mode is asked to
 * switch to upgrade mode, the upgrade-mode attach resumes the flow, and after the restart the
 * normal-mode attach may rerun StartUpdateInstructionAndFirmware for deferred steps. RenewStatus
 * is called before each long step; it returns true only when an attach event arrived
 * mid-operation, and callers then abort. Most helpers return true for failure or abort; the tab
 * also launches a PC application updater and keeps a logon shortcut in step with four check boxes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;

namespace DATACONNECTION{
    /// <summary>
    /// Implements ITabPanel so the host can place pnlMain in a tab page; SelectTabPage and
    /// CloseMainForm are the delegates the host passes to the constructor.
    /// </summary>
    public class TabFormUpgrade : Form, ITabPanel{

        #region Definition

        /// <summary>
        /// Phases of an upgrade or information request. The current phase decides how USB attach
        /// events are read, which status text is shown and whether controls are enabled.
        /// </summary>
        private enum EnUpgradeState{

            /// <summary>
            /// The only state in which the check boxes and buttons are enabled.
            /// </summary>
            STATE_IDLE,
            STATE_GETTING_INFORMATION,
            STATE_CHECKING,
            STATE_DOWNLOADING,
            STATE_LOADING_FILE,
            STATE_WRITING_ROM,
            STATE_WRITING_INSTRUCTION_DATA,
            /// <summary>
            /// Set while waiting for the splicer to reattach in upgrade mode. A detach in this
            /// state is expected, and a normal-mode attach counts as failure.
            /// </summary>
            STATE_CHANGING_UPDATE_MODE,
            /// <summary>
            /// Set after the restart request while instruction data is still pending, so the
            /// upgrade-mode detach is ignored and the next normal-mode attach returns the tab to
            /// idle.
            /// </summary>
            STATE_CHANGING_NORMAL_MODE,
            STATE_WAIT_USER_INPUT,
            /// <summary>
            /// Not counted as upgrading by RenewStatus, and attach events are ignored while the
            /// user decides on the application update.
            /// </summary>
            STATE_UPDATE_PC_SOFTWARE,
            /// <summary>
            /// Sticky marker set by the attach handlers. The next RenewStatus call clears it to
            /// idle and returns true, so the running step aborts.
            /// </summary>
            STATE_INVALID_DISCONNECTION,
            STATE_WRITING_BLEMODULE_DATA,
            STATE_UPDATING,
            STATE_VOID,
        }

        #endregion

        #region Const

        /// <summary>
        /// Key under HKLM read once in the constructor for its Common Startup value, the all-users
        /// startup folder.
        /// </summary>
        private const String STARTUP_REGISTRY_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\User Shell Folders";

        /// <summary>
        /// Lower and upper case extensions are both listed so the dialog matches either spelling.
        /// </summary>
        private const String SELNODOR_FILE_EXTENTION = "*.selnodor;*.SELNODOR;*.fju;*.FJU";
        private const String SELNODOR_FILE_FILTER    = "open files (*.selnodor;*.SELNODOR;*.fju;*.FJU)|*.selnodor;*.SELNODOR;*.fju;*.FJU";

        /// <summary>
        /// Helper programs looked up in the folder of the running executable; both are started with
        /// the RunAs verb on Windows 6.x.
        /// </summary>
        private const String EXEC_CREATE_SHORTCUT = "CreateShortcut.exe";
        private const String EXEC_AUTO_UPDATE     = "AutoUpdate.exe";

        /// <summary>
        /// Written to the updater's settings file as its update state; public, so other classes can
        /// compare against it.
        /// </summary>
        public  const String STATE_AUTO_UPDATE    = "AutoUpdate";
        private const String OPTION_RUNAS         = "RunAs";

        /// <summary>
        /// Milliseconds to wait after requesting upgrade mode before tmrModeChangeTimeout_ reports
        /// failure.
        /// </summary>
        private const int    TIMEOUT_MODE_CHANGE  = 10000;

        #endregion

        #region Variable

        //Controls
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlDownloadAndInstall;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Button btnDownloadAndUpgrade;
        private System.Windows.Forms.Panel pnlInstallFromFile;
        private System.Windows.Forms.Button btnUpgradeFromFile;
        private System.Windows.Forms.Label lblNoticeUpgrade;
        private System.Windows.Forms.Label lblUpdateFromFile;
        internal System.Windows.Forms.ToolStripProgressBar progressBar;
        internal System.Windows.Forms.ToolStripStatusLabel lblStatus;
        internal System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.Label lblUpgradeOverInternet;
        private System.Windows.Forms.Panel pnlFirmwareInformation;
        private System.Windows.Forms.Label lblSize70S;
        private System.Windows.Forms.Label lblDate70S;
        private System.Windows.Forms.Label lblVersion70S;
        private System.Windows.Forms.Label lblFirmwareSize;
        private System.Windows.Forms.Label lblFirmwareDate;
        private System.Windows.Forms.Label lblFirmwareVersion;
        private System.Windows.Forms.CheckBox cbxStartupCheck70S;
        private System.Windows.Forms.Button btnCheckUpdate;
        private System.Windows.Forms.ToolStripStatusLabel lblDebugState;
        private System.Windows.Forms.Label lblFirmwareInformation;
        private System.Windows.Forms.ToolStripStatusLabel lblDebugFileInfo;
        private System.Windows.Forms.Label lblType70R;
        private System.Windows.Forms.Label lblType70S;
        private System.Windows.Forms.Label lblFirmType;
        private System.Windows.Forms.Label lblSize70R;
        private System.Windows.Forms.Label lblDate70R;
        private System.Windows.Forms.Label lblVersion70R;
        private System.Windows.Forms.CheckBox cbxStartupCheck70R;
        private System.Windows.Forms.Label lblStartupCheck70R;
        private System.Windows.Forms.Label lblStartupCheck70S;
        private System.Windows.Forms.Label lblStartupCheck;
        private System.Windows.Forms.CheckBox cbxStartupCheck70Sp;
        private System.Windows.Forms.Label lblStartupCheck70Sp;
        private System.Windows.Forms.Label lblType70Sp;
        private System.Windows.Forms.Label lblSize70Sp;
        private System.Windows.Forms.Label lblDate70Sp;
        private System.Windows.Forms.Label lblVersion70Sp;
        private System.Windows.Forms.CheckBox cbxStartupCheck70Rp;
        private System.Windows.Forms.Label lblStartupCheck70Rp;
        private System.Windows.Forms.Label lblType70Rp;
        private System.Windows.Forms.Label lblSize70Rp;
        private System.Windows.Forms.Label lblDate70Rp;
        private System.Windows.Forms.Label lblVersion70Rp;
        
        /// <summary>
        /// One-shot timer armed after RequestUpgradeMode; attachOnUpgradeMode stops it when the
        /// splicer reattaches in upgrade mode.
        /// </summary>
        private System.Windows.Forms.Timer tmrModeChangeTimeout_ = new System.Windows.Forms.Timer();

        //Forms
        private TabPage    tabPage_;

        //Events
        public    DelSelectTab    SelectTabPage;
        /// <summary>
        /// Host callback that closes the main window after a logon check that started nothing, or
        /// after the updater was launched.
        /// </summary>
        public    DelCloseMainForm    CloseMainForm;

        //Sub Components
        private   BackgroundWorker    asyncInformationChecker;
        /// <summary>
        /// Downloads the firmware image asynchronously; its progress and completion events continue
        /// the flow.
        /// </summary>
        private   WebClient           webClient;

        //Objects
        private Pcug       pcug_;

        //Status
        private   bool     isStartUp_;

        /// <summary>
        /// Base address read from IniFile. Information and firmware URLs are built by plain string
        /// concatenation onto it.
        /// </summary>
        private  String    urlUpdateServer_;
        private  String    locationUpdateInformation_;
        /// <summary>
        /// Full path of the logon shortcut: the Common Startup folder followed by SHORTCUT_NAME.
        /// </summary>
        private  String    startupShortcutPath_;

        /// <summary>
        /// Delays the boot-time check by one second after the form loads.
        /// </summary>
        private  System.Windows.Forms.Timer   updateTimer_ = new System.Windows.Forms.Timer();
    
        //Flag
        private bool   isFirstCheck_;
        /// <summary>
        /// Set only by the manual check, so network errors reach the user only when they asked. It
        /// is cleared after each fetch.
        /// </summary>
        private bool   isErrorMessageEnable_;
        /// <summary>
        /// When set, reattaching in upgrade mode starts a download instead of writing the image
        /// already loaded; UpgradeFromFile clears it.
        /// </summary>
        private bool   isDownloadNeeded_;
        /// <summary>
        /// True once the server reported newer firmware or the user accepted a version that is not
        /// newer. Later passes of the same operation then skip the version prompt.
        /// </summary>
        private bool   isVersionConfirmed_;
        /// <summary>
        /// True once the pre-upgrade caution was accepted, so passes that reenter ask only once per
        /// operation; the button handlers reset it.
        /// </summary>
        private bool   isCautionConfirmed_;
        /// <summary>
        /// Carries deferred instruction-data writing across the restart. It is set on the first
        /// normal-mode pass and consumed when the splicer comes back in normal mode.
        /// </summary>
        private bool   isInstructionUpdatedNeeded_;
        /// <summary>
        /// Carries deferred BLE module writing across passes in the same way as the instruction
        /// flag.
        /// </summary>
        private bool   isBLEModuleUpdatedNeeded_;
        /// <summary>
        /// Marks that the splicer went through upgrade mode, so a later normal-mode pass with
        /// nothing more to write ends the sequence.
        /// </summary>
        private bool   isSplicerRebooted_;

        /// <summary>
        /// Read after a BLE write to decide whether to request a restart, and cleared here after
        /// each BLE step. Being public and static, it is shared by all instances and reachable from
        /// other classes.
        /// </summary>
        public static bool isBLEUpdated_ = false;
        /// <summary>
        /// Board permissions checked when isOldFjuFile_ is false; after a refusal both are reset to
        /// true.
        /// </summary>
        public static bool isPermitNewBord_ = true;
        public static bool isPermitOldBord_ = true;
        /// <summary>
        /// Chooses which compatibility rule StartUpdateInstructionAndFirmware applies: the version
        /// 01.30 boundary when true, the board permission flags when false.
        /// </summary>
        public static bool isOldFjuFile_ = true;

        /// <summary>
        /// Set when the file's firmware is not newer but other data in it may be;
        /// StartUpgradingSplicer then skips the ROM write and only restarts.
        /// </summary>
        private bool   isFirmwareUpgradeSkipped_;


        private EnUpgradeState upgradeState_;
        #endregion

        
        protected override void Dispose( bool disposing ){
            if( disposing && ( components != null ) ){
                components.Dispose();
            }
            base.Dispose( disposing );
        }
    
       /// <summary>
       /// Builds the fixed layout of the two panels, the firmware table and the status strip. Texts
       /// and fonts set here are replaced later by ConfigureFormText, and both upgrade buttons
       /// start disabled until RenewStatus enables them.
       /// </summary>
       private void InitializeComponent() {
            this.pnlDownloadAndInstall = new System.Windows.Forms.Panel();
            this.btnDownloadAndUpgrade = new System.Windows.Forms.Button();
            this.lblFirmwareInformation = new System.Windows.Forms.Label();
            this.pnlFirmwareInformation = new System.Windows.Forms.Panel();
            this.cbxStartupCheck70Sp = new System.Windows.Forms.CheckBox();
            this.lblStartupCheck70Sp = new System.Windows.Forms.Label();
            this.lblType70Sp = new System.Windows.Forms.Label();
            this.lblSize70Sp = new System.Windows.Forms.Label();
            this.lblDate70Sp = new System.Windows.Forms.Label();
            this.lblVersion70Sp = new System.Windows.Forms.Label();
            this.cbxStartupCheck70Rp = new System.Windows.Forms.CheckBox();
            this.lblStartupCheck70Rp = new System.Windows.Forms.Label();
            this.lblType70Rp = new System.Windows.Forms.Label();
            this.lblSize70Rp = new System.Windows.Forms.Label();
            this.lblDate70Rp = new System.Windows.Forms.Label();
            this.lblVersion70Rp = new System.Windows.Forms.Label();
            this.cbxStartupCheck70R = new System.Windows.Forms.CheckBox();
            this.btnCheckUpdate = new System.Windows.Forms.Button();
            this.cbxStartupCheck70S = new System.Windows.Forms.CheckBox();
            this.lblStartupCheck = new System.Windows.Forms.Label();
            this.lblStartupCheck70R = new System.Windows.Forms.Label();
            this.lblStartupCheck70S = new System.Windows.Forms.Label();
            this.lblType70R = new System.Windows.Forms.Label();
            this.lblType70S = new System.Windows.Forms.Label();
            this.lblFirmType = new System.Windows.Forms.Label();
            this.lblSize70R = new System.Windows.Forms.Label();
            this.lblDate70R = new System.Windows.Forms.Label();
            this.lblVersion70R = new System.Windows.Forms.Label();
            this.lblSize70S = new System.Windows.Forms.Label();
            this.lblDate70S = new System.Windows.Forms.Label();
            this.lblVersion70S = new System.Windows.Forms.Label();
            this.lblFirmwareSize = new System.Windows.Forms.Label();
            this.lblFirmwareDate = new System.Windows.Forms.Label();
            this.lblFirmwareVersion = new System.Windows.Forms.Label();
            this.lblUpgradeOverInternet = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblDebugFileInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblDebugState = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlInstallFromFile = new System.Windows.Forms.Panel();
            this.btnUpgradeFromFile = new System.Windows.Forms.Button();
            this.lblNoticeUpgrade = new System.Windows.Forms.Label();
            this.lblUpdateFromFile = new System.Windows.Forms.Label();
            this.pnlDownloadAndInstall.SuspendLayout();
            this.pnlFirmwareInformation.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.pnlInstallFromFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDownloadAndInstall
            // 
            this.pnlDownloadAndInstall.AutoSize = true;
            this.pnlDownloadAndInstall.BackColor = System.Drawing.SystemColors.Control;
            this.pnlDownloadAndInstall.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlDownloadAndInstall.Controls.Add(this.btnDownloadAndUpgrade);
            this.pnlDownloadAndInstall.Controls.Add(this.lblFirmwareInformation);
            this.pnlDownloadAndInstall.Controls.Add(this.pnlFirmwareInformation);
            this.pnlDownloadAndInstall.Controls.Add(this.lblUpgradeOverInternet);
            this.pnlDownloadAndInstall.Location = new System.Drawing.Point(21, 12);
            this.pnlDownloadAndInstall.Name = "pnlDownloadAndInstall";
            this.pnlDownloadAndInstall.Size = new System.Drawing.Size(942, 367);
            this.pnlDownloadAndInstall.TabIndex = 6;
            // 
            // btnDownloadAndUpgrade
            // 
            this.btnDownloadAndUpgrade.Enabled = false;
            this.btnDownloadAndUpgrade.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnDownloadAndUpgrade.Location = new System.Drawing.Point(51, 304);
            this.btnDownloadAndUpgrade.Name = "btnDownloadAndUpgrade";
            this.btnDownloadAndUpgrade.Size = new System.Drawing.Size(836, 40);
            this.btnDownloadAndUpgrade.TabIndex = 8;
            this.btnDownloadAndUpgrade.Text = "Download and Upgrade";
            this.btnDownloadAndUpgrade.UseVisualStyleBackColor = true;
            // 
            // lblFirmwareInformation
            // 
            this.lblFirmwareInformation.AutoSize = true;
            this.lblFirmwareInformation.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFirmwareInformation.Location = new System.Drawing.Point(340, 44);
            this.lblFirmwareInformation.Name = "lblFirmwareInformation";
            this.lblFirmwareInformation.Size = new System.Drawing.Size(259, 29);
            this.lblFirmwareInformation.TabIndex = 12;
            this.lblFirmwareInformation.Text = "Firmware information";
            this.lblFirmwareInformation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlFirmwareInformation
            // 
            this.pnlFirmwareInformation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlFirmwareInformation.Controls.Add(this.cbxStartupCheck70Sp);
            this.pnlFirmwareInformation.Controls.Add(this.lblStartupCheck70Sp);
            this.pnlFirmwareInformation.Controls.Add(this.lblType70Sp);
            this.pnlFirmwareInformation.Controls.Add(this.lblSize70Sp);
            this.pnlFirmwareInformation.Controls.Add(this.lblDate70Sp);
            this.pnlFirmwareInformation.Controls.Add(this.lblVersion70Sp);
            this.pnlFirmwareInformation.Controls.Add(this.cbxStartupCheck70Rp);
            this.pnlFirmwareInformation.Controls.Add(this.lblStartupCheck70Rp);
            this.pnlFirmwareInformation.Controls.Add(this.lblType70Rp);
            this.pnlFirmwareInformation.Controls.Add(this.lblSize70Rp);
            this.pnlFirmwareInformation.Controls.Add(this.lblDate70Rp);
            this.pnlFirmwareInformation.Controls.Add(this.lblVersion70Rp);
            this.pnlFirmwareInformation.Controls.Add(this.cbxStartupCheck70R);
            this.pnlFirmwareInformation.Controls.Add(this.btnCheckUpdate);
            this.pnlFirmwareInformation.Controls.Add(this.cbxStartupCheck70S);
            this.pnlFirmwareInformation.Controls.Add(this.lblStartupCheck);
            this.pnlFirmwareInformation.Controls.Add(this.lblStartupCheck70R);
            this.pnlFirmwareInformation.Controls.Add(this.lblStartupCheck70S);
            this.pnlFirmwareInformation.Controls.Add(this.lblType70R);
            this.pnlFirmwareInformation.Controls.Add(this.lblType70S);
            this.pnlFirmwareInformation.Controls.Add(this.lblFirmType);
            this.pnlFirmwareInformation.Controls.Add(this.lblSize70R);
            this.pnlFirmwareInformation.Controls.Add(this.lblDate70R);
            this.pnlFirmwareInformation.Controls.Add(this.lblVersion70R);
            this.pnlFirmwareInformation.Controls.Add(this.lblSize70S);
            this.pnlFirmwareInformation.Controls.Add(this.lblDate70S);
            this.pnlFirmwareInformation.Controls.Add(this.lblVersion70S);
            this.pnlFirmwareInformation.Controls.Add(this.lblFirmwareSize);
            this.pnlFirmwareInformation.Controls.Add(this.lblFirmwareDate);
            this.pnlFirmwareInformation.Controls.Add(this.lblFirmwareVersion);
            this.pnlFirmwareInformation.Location = new System.Drawing.Point(51, 62);
            this.pnlFirmwareInformation.Name = "pnlFirmwareInformation";
            this.pnlFirmwareInformation.Size = new System.Drawing.Size(836, 236);
            this.pnlFirmwareInformation.TabIndex = 10;
            // 
            // cbxStartupCheck70Sp
            // 
            this.cbxStartupCheck70Sp.AutoSize = true;
            this.cbxStartupCheck70Sp.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.cbxStartupCheck70Sp.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxStartupCheck70Sp.Checked = true;
            this.cbxStartupCheck70Sp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxStartupCheck70Sp.FlatAppearance.BorderSize = 0;
            this.cbxStartupCheck70Sp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxStartupCheck70Sp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbxStartupCheck70Sp.Location = new System.Drawing.Point(728, 98);
            this.cbxStartupCheck70Sp.Name = "cbxStartupCheck70Sp";
            this.cbxStartupCheck70Sp.Size = new System.Drawing.Size(15, 14);
            this.cbxStartupCheck70Sp.TabIndex = 28;
            this.cbxStartupCheck70Sp.UseVisualStyleBackColor = false;
            // 
            // lblStartupCheck70Sp
            // 
            this.lblStartupCheck70Sp.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblStartupCheck70Sp.BackColor = System.Drawing.Color.White;
            this.lblStartupCheck70Sp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblStartupCheck70Sp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStartupCheck70Sp.Location = new System.Drawing.Point(655, 91);
            this.lblStartupCheck70Sp.Name = "lblStartupCheck70Sp";
            this.lblStartupCheck70Sp.Size = new System.Drawing.Size(160, 30);
            this.lblStartupCheck70Sp.TabIndex = 32;
            this.lblStartupCheck70Sp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblType70Sp
            // 
            this.lblType70Sp.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblType70Sp.BackColor = System.Drawing.Color.White;
            this.lblType70Sp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblType70Sp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblType70Sp.Location = new System.Drawing.Point(19, 91);
            this.lblType70Sp.Name = "lblType70Sp";
            this.lblType70Sp.Size = new System.Drawing.Size(160, 30);
            this.lblType70Sp.TabIndex = 31;
            this.lblType70Sp.Text = "70S+";
            this.lblType70Sp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSize70Sp
            // 
            this.lblSize70Sp.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblSize70Sp.BackColor = System.Drawing.Color.White;
            this.lblSize70Sp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSize70Sp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSize70Sp.Location = new System.Drawing.Point(496, 91);
            this.lblSize70Sp.Name = "lblSize70Sp";
            this.lblSize70Sp.Size = new System.Drawing.Size(160, 30);
            this.lblSize70Sp.TabIndex = 30;
            this.lblSize70Sp.Text = "-";
            this.lblSize70Sp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDate70Sp
            // 
            this.lblDate70Sp.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblDate70Sp.BackColor = System.Drawing.Color.White;
            this.lblDate70Sp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblDate70Sp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDate70Sp.Location = new System.Drawing.Point(337, 91);
            this.lblDate70Sp.Name = "lblDate70Sp";
            this.lblDate70Sp.Size = new System.Drawing.Size(160, 30);
            this.lblDate70Sp.TabIndex = 29;
            this.lblDate70Sp.Text = "-";
            this.lblDate70Sp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblVersion70Sp
            // 
            this.lblVersion70Sp.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblVersion70Sp.BackColor = System.Drawing.Color.White;
            this.lblVersion70Sp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblVersion70Sp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion70Sp.Location = new System.Drawing.Point(178, 91);
            this.lblVersion70Sp.Name = "lblVersion70Sp";
            this.lblVersion70Sp.Size = new System.Drawing.Size(160, 30);
            this.lblVersion70Sp.TabIndex = 27;
            this.lblVersion70Sp.Text = "-";
            this.lblVersion70Sp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxStartupCheck70Rp
            // 
            this.cbxStartupCheck70Rp.AutoSize = true;
            this.cbxStartupCheck70Rp.Checked = true;
            this.cbxStartupCheck70Rp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxStartupCheck70Rp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxStartupCheck70Rp.Location = new System.Drawing.Point(728, 160);
            this.cbxStartupCheck70Rp.Name = "cbxStartupCheck70Rp";
            this.cbxStartupCheck70Rp.Size = new System.Drawing.Size(15, 14);
            this.cbxStartupCheck70Rp.TabIndex = 10;
            this.cbxStartupCheck70Rp.UseVisualStyleBackColor = true;
            // 
            // lblStartupCheck70Rp
            // 
            this.lblStartupCheck70Rp.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblStartupCheck70Rp.BackColor = System.Drawing.Color.White;
            this.lblStartupCheck70Rp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblStartupCheck70Rp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStartupCheck70Rp.Location = new System.Drawing.Point(655, 151);
            this.lblStartupCheck70Rp.Name = "lblStartupCheck70Rp";
            this.lblStartupCheck70Rp.Size = new System.Drawing.Size(160, 30);
            this.lblStartupCheck70Rp.TabIndex = 26;
            this.lblStartupCheck70Rp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblType70Rp
            // 
            this.lblType70Rp.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblType70Rp.BackColor = System.Drawing.Color.White;
            this.lblType70Rp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblType70Rp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblType70Rp.Location = new System.Drawing.Point(19, 151);
            this.lblType70Rp.Name = "lblType70Rp";
            this.lblType70Rp.Size = new System.Drawing.Size(160, 30);
            this.lblType70Rp.TabIndex = 25;
            this.lblType70Rp.Text = "70R+ 19S+ 19R+";
            this.lblType70Rp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSize70Rp
            // 
            this.lblSize70Rp.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblSize70Rp.BackColor = System.Drawing.Color.White;
            this.lblSize70Rp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSize70Rp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSize70Rp.Location = new System.Drawing.Point(496, 151);
            this.lblSize70Rp.Name = "lblSize70Rp";
            this.lblSize70Rp.Size = new System.Drawing.Size(160, 30);
            this.lblSize70Rp.TabIndex = 24;
            this.lblSize70Rp.Text = "-";
            this.lblSize70Rp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDate70Rp
            // 
            this.lblDate70Rp.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblDate70Rp.BackColor = System.Drawing.Color.White;
            this.lblDate70Rp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblDate70Rp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDate70Rp.Location = new System.Drawing.Point(337, 151);
            this.lblDate70Rp.Name = "lblDate70Rp";
            this.lblDate70Rp.Size = new System.Drawing.Size(160, 30);
            this.lblDate70Rp.TabIndex = 23;
            this.lblDate70Rp.Text = "-";
            this.lblDate70Rp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblVersion70Rp
            // 
            this.lblVersion70Rp.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblVersion70Rp.BackColor = System.Drawing.Color.White;
            this.lblVersion70Rp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblVersion70Rp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion70Rp.Location = new System.Drawing.Point(178, 151);
            this.lblVersion70Rp.Name = "lblVersion70Rp";
            this.lblVersion70Rp.Size = new System.Drawing.Size(160, 30);
            this.lblVersion70Rp.TabIndex = 22;
            this.lblVersion70Rp.Text = "-";
            this.lblVersion70Rp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxStartupCheck70R
            // 
            this.cbxStartupCheck70R.AutoSize = true;
            this.cbxStartupCheck70R.Checked = true;
            this.cbxStartupCheck70R.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxStartupCheck70R.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxStartupCheck70R.Location = new System.Drawing.Point(728, 128);
            this.cbxStartupCheck70R.Name = "cbxStartupCheck70R";
            this.cbxStartupCheck70R.Size = new System.Drawing.Size(15, 14);
            this.cbxStartupCheck70R.TabIndex = 10;
            this.cbxStartupCheck70R.UseVisualStyleBackColor = true;
            // 
            // btnCheckUpdate
            // 
            this.btnCheckUpdate.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnCheckUpdate.Location = new System.Drawing.Point(575, 192);
            this.btnCheckUpdate.Name = "btnCheckUpdate";
            this.btnCheckUpdate.Size = new System.Drawing.Size(240, 29);
            this.btnCheckUpdate.TabIndex = 8;
            this.btnCheckUpdate.Text = "Search for a new firmware update";
            this.btnCheckUpdate.UseVisualStyleBackColor = true;
            // 
            // cbxStartupCheck70S
            // 
            this.cbxStartupCheck70S.AutoSize = true;
            this.cbxStartupCheck70S.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.cbxStartupCheck70S.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxStartupCheck70S.Checked = true;
            this.cbxStartupCheck70S.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxStartupCheck70S.FlatAppearance.BorderSize = 0;
            this.cbxStartupCheck70S.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxStartupCheck70S.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbxStartupCheck70S.Location = new System.Drawing.Point(728, 68);
            this.cbxStartupCheck70S.Name = "cbxStartupCheck70S";
            this.cbxStartupCheck70S.Size = new System.Drawing.Size(15, 14);
            this.cbxStartupCheck70S.TabIndex = 9;
            this.cbxStartupCheck70S.UseVisualStyleBackColor = false;
            // 
            // lblStartupCheck
            // 
            this.lblStartupCheck.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblStartupCheck.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblStartupCheck.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblStartupCheck.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStartupCheck.Location = new System.Drawing.Point(655, 22);
            this.lblStartupCheck.Name = "lblStartupCheck";
            this.lblStartupCheck.Size = new System.Drawing.Size(160, 40);
            this.lblStartupCheck.TabIndex = 21;
            this.lblStartupCheck.Text = "logon";
            this.lblStartupCheck.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStartupCheck70R
            // 
            this.lblStartupCheck70R.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblStartupCheck70R.BackColor = System.Drawing.Color.White;
            this.lblStartupCheck70R.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblStartupCheck70R.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStartupCheck70R.Location = new System.Drawing.Point(655, 121);
            this.lblStartupCheck70R.Name = "lblStartupCheck70R";
            this.lblStartupCheck70R.Size = new System.Drawing.Size(160, 30);
            this.lblStartupCheck70R.TabIndex = 20;
            this.lblStartupCheck70R.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStartupCheck70S
            // 
            this.lblStartupCheck70S.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblStartupCheck70S.BackColor = System.Drawing.Color.White;
            this.lblStartupCheck70S.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblStartupCheck70S.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStartupCheck70S.Location = new System.Drawing.Point(655, 61);
            this.lblStartupCheck70S.Name = "lblStartupCheck70S";
            this.lblStartupCheck70S.Size = new System.Drawing.Size(160, 30);
            this.lblStartupCheck70S.TabIndex = 19;
            this.lblStartupCheck70S.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblType70R
            // 
            this.lblType70R.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblType70R.BackColor = System.Drawing.Color.White;
            this.lblType70R.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblType70R.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblType70R.Location = new System.Drawing.Point(19, 121);
            this.lblType70R.Name = "lblType70R";
            this.lblType70R.Size = new System.Drawing.Size(160, 30);
            this.lblType70R.TabIndex = 17;
            this.lblType70R.Text = "70R 19S 19R";
            this.lblType70R.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblType70S
            // 
            this.lblType70S.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblType70S.BackColor = System.Drawing.Color.White;
            this.lblType70S.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblType70S.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblType70S.Location = new System.Drawing.Point(19, 61);
            this.lblType70S.Name = "lblType70S";
            this.lblType70S.Size = new System.Drawing.Size(160, 30);
            this.lblType70S.TabIndex = 16;
            this.lblType70S.Text = "70S";
            this.lblType70S.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFirmType
            // 
            this.lblFirmType.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblFirmType.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblFirmType.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFirmType.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFirmType.Location = new System.Drawing.Point(19, 22);
            this.lblFirmType.Name = "lblFirmType";
            this.lblFirmType.Size = new System.Drawing.Size(160, 40);
            this.lblFirmType.TabIndex = 15;
            this.lblFirmType.Text = "Type";
            this.lblFirmType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSize70R
            // 
            this.lblSize70R.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblSize70R.BackColor = System.Drawing.Color.White;
            this.lblSize70R.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSize70R.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSize70R.Location = new System.Drawing.Point(496, 121);
            this.lblSize70R.Name = "lblSize70R";
            this.lblSize70R.Size = new System.Drawing.Size(160, 30);
            this.lblSize70R.TabIndex = 14;
            this.lblSize70R.Text = "-";
            this.lblSize70R.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDate70R
            // 
            this.lblDate70R.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblDate70R.BackColor = System.Drawing.Color.White;
            this.lblDate70R.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblDate70R.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDate70R.Location = new System.Drawing.Point(337, 121);
            this.lblDate70R.Name = "lblDate70R";
            this.lblDate70R.Size = new System.Drawing.Size(160, 30);
            this.lblDate70R.TabIndex = 13;
            this.lblDate70R.Text = "-";
            this.lblDate70R.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblVersion70R
            // 
            this.lblVersion70R.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblVersion70R.BackColor = System.Drawing.Color.White;
            this.lblVersion70R.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblVersion70R.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion70R.Location = new System.Drawing.Point(178, 121);
            this.lblVersion70R.Name = "lblVersion70R";
            this.lblVersion70R.Size = new System.Drawing.Size(160, 30);
            this.lblVersion70R.TabIndex = 12;
            this.lblVersion70R.Text = "-";
            this.lblVersion70R.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSize70S
            // 
            this.lblSize70S.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblSize70S.BackColor = System.Drawing.Color.White;
            this.lblSize70S.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSize70S.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSize70S.Location = new System.Drawing.Point(496, 61);
            this.lblSize70S.Name = "lblSize70S";
            this.lblSize70S.Size = new System.Drawing.Size(160, 30);
            this.lblSize70S.TabIndex = 11;
            this.lblSize70S.Text = "-";
            this.lblSize70S.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDate70S
            // 
            this.lblDate70S.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblDate70S.BackColor = System.Drawing.Color.White;
            this.lblDate70S.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblDate70S.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDate70S.Location = new System.Drawing.Point(337, 61);
            this.lblDate70S.Name = "lblDate70S";
            this.lblDate70S.Size = new System.Drawing.Size(160, 30);
            this.lblDate70S.TabIndex = 10;
            this.lblDate70S.Text = "-";
            this.lblDate70S.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblVersion70S
            // 
            this.lblVersion70S.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblVersion70S.BackColor = System.Drawing.Color.White;
            this.lblVersion70S.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblVersion70S.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion70S.Location = new System.Drawing.Point(178, 61);
            this.lblVersion70S.Name = "lblVersion70S";
            this.lblVersion70S.Size = new System.Drawing.Size(160, 30);
            this.lblVersion70S.TabIndex = 9;
            this.lblVersion70S.Text = "-";
            this.lblVersion70S.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFirmwareSize
            // 
            this.lblFirmwareSize.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblFirmwareSize.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblFirmwareSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFirmwareSize.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFirmwareSize.Location = new System.Drawing.Point(496, 22);
            this.lblFirmwareSize.Name = "lblFirmwareSize";
            this.lblFirmwareSize.Size = new System.Drawing.Size(160, 40);
            this.lblFirmwareSize.TabIndex = 8;
            this.lblFirmwareSize.Text = "Size";
            this.lblFirmwareSize.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFirmwareDate
            // 
            this.lblFirmwareDate.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblFirmwareDate.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblFirmwareDate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFirmwareDate.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFirmwareDate.Location = new System.Drawing.Point(337, 22);
            this.lblFirmwareDate.Name = "lblFirmwareDate";
            this.lblFirmwareDate.Size = new System.Drawing.Size(160, 40);
            this.lblFirmwareDate.TabIndex = 7;
            this.lblFirmwareDate.Text = "Date";
            this.lblFirmwareDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFirmwareVersion
            // 
            this.lblFirmwareVersion.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblFirmwareVersion.BackColor = System.Drawing.Color.LightSteelBlue;
            this.lblFirmwareVersion.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFirmwareVersion.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFirmwareVersion.Location = new System.Drawing.Point(178, 22);
            this.lblFirmwareVersion.Name = "lblFirmwareVersion";
            this.lblFirmwareVersion.Size = new System.Drawing.Size(160, 40);
            this.lblFirmwareVersion.TabIndex = 6;
            this.lblFirmwareVersion.Text = "Version";
            this.lblFirmwareVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblUpgradeOverInternet
            // 
            this.lblUpgradeOverInternet.AutoSize = true;
            this.lblUpgradeOverInternet.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUpgradeOverInternet.Location = new System.Drawing.Point(137, 11);
            this.lblUpgradeOverInternet.Name = "lblUpgradeOverInternet";
            this.lblUpgradeOverInternet.Size = new System.Drawing.Size(664, 29);
            this.lblUpgradeOverInternet.TabIndex = 9;
            this.lblUpgradeOverInternet.Text = "Installing the latest firmware released on the Internet site";
            this.lblUpgradeOverInternet.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.SystemColors.Control;
            this.pnlMain.Controls.Add(this.statusStrip1);
            this.pnlMain.Controls.Add(this.pnlDownloadAndInstall);
            this.pnlMain.Controls.Add(this.pnlInstallFromFile);
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(983, 654);
            this.pnlMain.TabIndex = 7;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar,
            this.lblStatus,
            this.lblDebugFileInfo,
            this.lblDebugState});
            this.statusStrip1.Location = new System.Drawing.Point(0, 632);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(983, 22);
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // progressBar
            // 
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(200, 16);
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // lblDebugFileInfo
            // 
            this.lblDebugFileInfo.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblDebugFileInfo.ForeColor = System.Drawing.Color.Red;
            this.lblDebugFileInfo.Name = "lblDebugFileInfo";
            this.lblDebugFileInfo.Size = new System.Drawing.Size(0, 17);
            this.lblDebugFileInfo.Visible = false;
            // 
            // lblDebugState
            // 
            this.lblDebugState.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblDebugState.ForeColor = System.Drawing.Color.Red;
            this.lblDebugState.Name = "lblDebugState";
            this.lblDebugState.Size = new System.Drawing.Size(766, 17);
            this.lblDebugState.Spring = true;
            this.lblDebugState.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblDebugState.Visible = false;
            // 
            // pnlInstallFromFile
            // 
            this.pnlInstallFromFile.AutoSize = true;
            this.pnlInstallFromFile.BackColor = System.Drawing.SystemColors.Control;
            this.pnlInstallFromFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlInstallFromFile.Controls.Add(this.btnUpgradeFromFile);
            this.pnlInstallFromFile.Controls.Add(this.lblNoticeUpgrade);
            this.pnlInstallFromFile.Controls.Add(this.lblUpdateFromFile);
            this.pnlInstallFromFile.Location = new System.Drawing.Point(21, 397);
            this.pnlInstallFromFile.Name = "pnlInstallFromFile";
            this.pnlInstallFromFile.Size = new System.Drawing.Size(942, 217);
            this.pnlInstallFromFile.TabIndex = 8;
            // 
            // btnUpgradeFromFile
            // 
            this.btnUpgradeFromFile.Enabled = false;
            this.btnUpgradeFromFile.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnUpgradeFromFile.Location = new System.Drawing.Point(51, 62);
            this.btnUpgradeFromFile.Name = "btnUpgradeFromFile";
            this.btnUpgradeFromFile.Size = new System.Drawing.Size(836, 40);
            this.btnUpgradeFromFile.TabIndex = 9;
            this.btnUpgradeFromFile.Text = "Upgrade from File";
            this.btnUpgradeFromFile.UseVisualStyleBackColor = true;
            // 
            // lblNoticeUpgrade
            // 
            this.lblNoticeUpgrade.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblNoticeUpgrade.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNoticeUpgrade.Location = new System.Drawing.Point(51, 122);
            this.lblNoticeUpgrade.Name = "lblNoticeUpgrade";
            this.lblNoticeUpgrade.Size = new System.Drawing.Size(836, 80);
            this.lblNoticeUpgrade.TabIndex = 2;
            this.lblNoticeUpgrade.Text = "Use this function if the PC cannot access to the internet site.\r\nThe latest firmw" +
    "are update file is necessary.\r\nPlease receive it from the distributor before u" +
    "sing this function.";
            this.lblNoticeUpgrade.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblUpdateFromFile
            // 
            this.lblUpdateFromFile.AutoSize = true;
            this.lblUpdateFromFile.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUpdateFromFile.Location = new System.Drawing.Point(239, 11);
            this.lblUpdateFromFile.Name = "lblUpdateFromFile";
            this.lblUpdateFromFile.Size = new System.Drawing.Size(461, 29);
            this.lblUpdateFromFile.TabIndex = 1;
            this.lblUpdateFromFile.Text = "Installing firmware using an update file";
            this.lblUpdateFromFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TabFormUpgrade
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(985, 706);
            this.Controls.Add(this.pnlMain);
            this.Name = "TabFormUpgrade";
            this.Text = "PCUG";
            this.Load += new System.EventHandler(this.TabFormUpdate_Load);
            this.pnlDownloadAndInstall.ResumeLayout(false);
            this.pnlDownloadAndInstall.PerformLayout();
            this.pnlFirmwareInformation.ResumeLayout(false);
            this.pnlFirmwareInformation.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.pnlInstallFromFile.ResumeLayout(false);
            this.pnlInstallFromFile.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Begins with a backslash so it can be appended directly to a folder path; it is also
        /// passed on its own as an argument to the shortcut helper.
        /// </summary>
        private String SHORTCUT_NAME{ get{ return @"\Data Connection 70S 70R 19S 19R.lnk"; } }

        private String EXEC_PC_APPLICATION{ get{ return Path.GetFileName( Application.ExecutablePath ); } }

        /// <summary>
        /// True for Windows major version 6. Only in this case do helper processes get the RunAs
        /// verb.
        /// </summary>
        private bool isWindows6_x{ get{ return Environment.OSVersion.Version.Major.Equals( 6 ); } }

        /// <summary>
        /// A question mark followed by a 12-digit local timestamp on a 12-hour clock. It is
        /// appended to server URLs so successive requests use different addresses.
        /// </summary>
        private String urlDummy { get { return DateTime.Now.ToString( "?yyMMddhhmmss" ); } }

        #region Accesser

        /// <summary>
        /// The panel the host places in its tab page.
        /// </summary>
        public Panel mainPanel{ get{ return pnlMain; } }

        public TabPage tabPage{ get{ return tabPage_; } set{ tabPage_ = value; } }

        private bool isStartUp{ get{ return isStartUp_; } }
        /// <summary>
        /// Marks a run launched from the logon shortcut. AfterGettingUpdateInformation and
        /// UpdatePcSoftware then close the main form when they finish.
        /// </summary>
        public void SetStartUp(){ isStartUp_ = true; }

        private String urlUpdateServer{ get{ return urlUpdateServer_; } }

        /// <summary>
        /// Server base, then the relative location from IniFile, then urlDummy. It is recomputed on
        /// every read, so the timestamp is always fresh.
        /// </summary>
        public String urlUpdateInformation{
            get{ return urlUpdateServer + locationUpdateInformation_ + urlDummy; }
        }

        public String startupShortcutPath{ get{ return startupShortcutPath_; } }

        #endregion
        
        /// <summary>
        /// Replaces designer texts and fonts with localized ones from FsmText; it must run after
        /// InitializeComponent has created the controls.
        /// </summary>
        private void ConfigureFormText() {
            lblUpgradeOverInternet.Text   = FsmText.LABEL_UPGRADE_OVER_INTERNET;
            lblUpdateFromFile.Text        = FsmText.LABEL_UPGRADE_FROM_FILE;
            lblNoticeUpgrade.Text         = FsmText.LABEL_NOTICE_UPGRADE;
            lblFirmwareInformation.Text   = FsmText.LABEL_FIRMWARE_INFORMAITON;
            lblFirmType.Text              = FsmText.LABEL_LATEST_TYPE;
            lblFirmwareVersion.Text       = FsmText.LABEL_LATEST_VERSION;
            lblFirmwareDate.Text          = FsmText.LABEL_DATE;
            lblFirmwareSize.Text          = FsmText.LABEL_SIZE;
            lblStartupCheck.Text          = FsmText.LABEL_CHECK_VERSION_AT_LOGON;
            lblType70S.Text               = FsmText.LABEL_MODEL_70S;
            lblType70R.Text               = FsmText.LABEL_MODEL_70R;
            lblType70Sp.Text              = FsmText.LABEL_MODEL_70SP;
            lblType70Rp.Text              = FsmText.LABEL_MODEL_70RP;
            btnDownloadAndUpgrade.Text    = FsmText.BUTTON_DOWNLOAD_AND_UPGRADE;
            btnUpgradeFromFile.Text       = FsmText.BUTTON_UPGRADE_FROM_FILE;
            btnCheckUpdate.Text           = FsmText.BUTTON_CHECK_UPDATE;

            lblUpgradeOverInternet.Font   = FsmText.FONT_LABEL_LARGE;
            lblUpdateFromFile.Font        = FsmText.FONT_LABEL_LARGE;
            lblNoticeUpgrade.Font         = FsmText.FONT_LABEL_UPGRADE;
            lblFirmwareInformation.Font   = FsmText.FONT_LABEL_MIDDLE;
            lblFirmType.Font              = FsmText.FONT_LABEL_INFORMATION;
            lblFirmwareVersion.Font       = FsmText.FONT_LABEL_INFORMATION;
            lblFirmwareDate.Font          = FsmText.FONT_LABEL_INFORMATION;
            lblFirmwareSize.Font          = FsmText.FONT_LABEL_INFORMATION;
            lblStartupCheck.Font          = FsmText.FONT_LABEL_INFORMATION;
            btnDownloadAndUpgrade.Font    = FsmText.FONT_BUTTON_UPGRADE;
            btnUpgradeFromFile.Font       = FsmText.FONT_BUTTON_UPGRADE;
            btnCheckUpdate.Font           = FsmText.FONT_BUTTON_DEFAULT;
            // With Japanese text the heading sits 5 pixels lower.
            if(FsmText.isJapanese == true) lblFirmwareInformation.Top += 5;
        }

        #region Constructor

        /// <summary>
        /// Wires USB, button, worker and web client events, reads server settings and the startup
        /// folder, and syncs the logon shortcut. The check boxes are filled from SavedConfiguration
        /// before CheckedChanged is subscribed, so loading them does not run the shortcut handler.
        /// </summary>
        public TabFormUpgrade( DelSelectTab delSelectTab, DelCloseMainForm delCloseMainForm ){

            InitializeComponent();
            Text = FsmText.TAB_CAPTION_UPDATE;

            pcug_      = new Pcug();
            webClient  = new WebClient();

            ConfigureFormText();

            FsmUSBComm.AttachUsbOnNormalMode    += attachOnNormalMode;
            FsmUSBComm.AttachUsbOnPcugMode      += attachOnUpgradeMode;

            pnlMain.Resize                      += pnlMain_Resize;

            btnUpgradeFromFile.Click                           += UpgradeFromFile;
            btnDownloadAndUpgrade.Click                        += DownloadAndUpgrade;
            btnCheckUpdate.Click                               += CheckUpdate;

            asyncInformationChecker                            = new BackgroundWorker();

            asyncInformationChecker.DoWork                     += GetUpdateInformationAsync;
            asyncInformationChecker.RunWorkerCompleted         += AfterGettingUpdateInformation;

            webClient.DownloadDataCompleted                    += webClient_DownloadDataCompleted;
            webClient.DownloadProgressChanged                  += webClient_DownloadProgressChanged;

            VersionManager.ShowUpdateInformation               += ShowUpdateInformation;

            // Must be read before any request builds a URL from urlUpdateServer or
            // urlUpdateInformation.
            urlUpdateServer_              = IniFile.SelnodorServerName.value;
            locationUpdateInformation_    = IniFile.locationUpdateInformation.value;

            // Opened read-only. The Common Startup value plus SHORTCUT_NAME gives the all-users
            // logon shortcut path.
            using( RegistryKey registryKey = Registry.LocalMachine.OpenSubKey( STARTUP_REGISTRY_PATH, false ) ){
                startupShortcutPath_ = registryKey.GetValue( "Common Startup", null ).ToString() + SHORTCUT_NAME;
            }

            cbxStartupCheck70S.Checked                         = SavedConfiguration.isStartUpCheckEnabled70S;
            cbxStartupCheck70R.Checked                         = SavedConfiguration.isStartUpCheckEnabled70R;
            cbxStartupCheck70Sp.Checked                        = SavedConfiguration.isStartUpCheckEnabled70Sp;
            cbxStartupCheck70Rp.Checked                        = SavedConfiguration.isStartUpCheckEnabled70Rp;

            cbxStartupCheck70S.CheckedChanged                  += cbxStartupCheck_CheckedChanged;
            cbxStartupCheck70R.CheckedChanged                  += cbxStartupCheck_CheckedChanged;
            cbxStartupCheck70Sp.CheckedChanged                 += cbxStartupCheck_CheckedChanged;
            cbxStartupCheck70Rp.CheckedChanged                 += cbxStartupCheck_CheckedChanged;

            // Brings the shortcut in line with the saved boxes. If any box is checked, the
            // shortcut is made to exist. Otherwise all four are unchecked, the second test holds,
            // and the shortcut is removed.
            if(cbxStartupCheck70S.Checked || cbxStartupCheck70R.Checked || cbxStartupCheck70Sp.Checked || cbxStartupCheck70Rp.Checked) {
                CreateOrDeleteShortcut( true );
            }
            else if((cbxStartupCheck70S.Checked == false && cbxStartupCheck70R.Checked == false) || (cbxStartupCheck70Sp.Checked == false && cbxStartupCheck70Rp.Checked == false)) {
                CreateOrDeleteShortcut( false );
            }

            pcug_.StartProgress                    += StartProgress;
            pcug_.ReportProgress                   += ReportProgress;
            pcug_.EndProgress                      += EndProgress;
            // Status text reported by Pcug is discarded.
            pcug_.ChangeStatus                     += delegate( String text, Object color ){ return; };

            // The main form calls SetStartUp when the program was launched at logon.
            FormMain.SetStartup                    += SetStartUp;

            tmrModeChangeTimeout_.Tick += new System.EventHandler(tmrModeChangeTimeout_Tick);
            SelectTabPage           += delSelectTab;
            CloseMainForm           += delCloseMainForm;
        }

        /// <summary>
        /// Fires TIMEOUT_MODE_CHANGE ms after the upgrade-mode request if no upgrade-mode attach
        /// stopped the timer. If an attach had already marked the operation invalid, RenewStatus
        /// returns true and only the USB error is shown. Otherwise the state passes through waiting
        /// for input, the mode-change error is shown, and the tab returns to idle.
        /// </summary>
        private void tmrModeChangeTimeout_Tick(Object sender, EventArgs e) {
            // Stopped first so the timer fires only once.
            tmrModeChangeTimeout_.Stop();
            if (RenewStatus(EnUpgradeState.STATE_WAIT_USER_INPUT))
            {
                FsmText.ShowErrorMessage(FsmText.ERROR_USB_CONNECTION, "Data Connection");
                return;
            }
            FsmText.ShowErrorMessage(FsmText.ERROR_REQUEST_UPGRADE_MODE, "Data Connection");
            RenewStatus(EnUpgradeState.STATE_IDLE);
        }
        #endregion

        #region Method
        
        /// <summary>
        /// Lays out once for the current size and starts in idle. The delayed boot check runs
        /// unless IniFile.NoCheckOnBoot is set.
        /// </summary>
        private void TabFormUpdate_Load( Object sender, EventArgs e ){
            pnlMain_Resize( null, null );
            upgradeState_ = EnUpgradeState.STATE_IDLE;
            if( !IniFile.NoCheckOnBoot.value ){
                CheckUpdateInformationOnBoot();
            }
        }

        /// <summary>
        /// Arms a one-second timer, so the boot check runs on the UI thread rather than through the
        /// background worker. isFirstCheck_ makes the versions stored in IniFile suppress repeated
        /// prompts.
        /// </summary>
        public void CheckUpdateInformationOnBoot(){
            isFirstCheck_            = true;
            updateTimer_.Tick       += this.updateTimer_Tick;
            updateTimer_.Interval    = 1000;
            updateTimer_.Start();
        }

        /// <summary>
        /// Calls the worker handler and the completion handler directly, in that order, with null
        /// arguments; the Invoke calls inside them run inline because this is already the UI
        /// thread.
        /// </summary>
        private void updateTimer_Tick( Object sender, EventArgs e ){
            updateTimer_.Stop();
            GetUpdateInformationAsync( null, null );
            AfterGettingUpdateInformation( null, null );
        }

        /// <summary>
        /// Splits pnlMain into two stacked panels with 12-pixel margins and centres every child
        /// horizontally. For pnlMain at 983x654 at origin (0,0): the top panel sits at (12,12), 959
        /// wide and 654/2-24 = 303 high. The bottom panel sits at y 12+303+12 = 327 and is 327-36 =
        /// 291 high. An 836-wide button lands at x = (959-836)/2 = 61.
        /// </summary>
        private void pnlMain_Resize( Object sender, EventArgs e ){

            pnlDownloadAndInstall.Location            = pnlMain.Location + new Size( 12, 12 );
            pnlDownloadAndInstall.Width               = pnlMain.Width  - 24;
            pnlDownloadAndInstall.Height              = pnlMain.Height / 2 - 24;

            pnlInstallFromFile.Location               = new Point( pnlDownloadAndInstall.Left, pnlDownloadAndInstall.Bottom + 12 );
            pnlInstallFromFile.Width                  = pnlDownloadAndInstall.Width;
            pnlInstallFromFile.Height                 = pnlMain.Height / 2 - 36 ;

            // Only X changes; each child keeps its designer Y.
            foreach( Control panelControl in pnlDownloadAndInstall.Controls ){
                panelControl.Location = new Point( ( pnlDownloadAndInstall.Width  - panelControl.Width ) / 2, panelControl.Location.Y );
            }

            foreach( Control panelControl in pnlInstallFromFile.Controls ){
                panelControl.Location = new Point( ( pnlInstallFromFile.Width  - panelControl.Width ) / 2, panelControl.Location.Y );
            }
        }

        /// <summary>
        /// Handler for VersionManager.ShowUpdateInformation, which may arrive on the worker thread,
        /// hence the Invoke. It fills the four rows of the table from the version, date and size
        /// fields.
        /// </summary>
        private void ShowUpdateInformation(VersionManager.StInfoFirmware info70S, VersionManager.StInfoFirmware info70R, VersionManager.StInfoFirmware info70Sp, VersionManager.StInfoFirmware info70Rp) {
			
            this.Invoke( new DelTouchControl( delegate{ 
                lblVersion70S.Text = info70S.version; 
                lblDate70S.Text    = info70S.date; 
                lblSize70S.Text    = info70S.size;
                lblVersion70R.Text = info70R.version; 
                lblDate70R.Text    = info70R.date; 
                lblSize70R.Text    = info70R.size;
                lblVersion70Sp.Text = info70Sp.version; 
                lblDate70Sp.Text    = info70Sp.date; 
                lblSize70Sp.Text    = info70Sp.size;
                lblVersion70Rp.Text = info70Rp.version; 
                lblDate70Rp.Text    = info70Rp.date; 
                lblSize70Rp.Text    = info70Rp.size;
            } ) );
            // Lets the labels repaint before the caller continues.
            Application.DoEvents();
        }

        /// <summary>
        /// DoWork handler for the manual check and a direct call for the boot check. State changes
        /// go through Invoke because this may run on the worker thread. GetUpdateInformation
        /// returns true on failure, and the error box appears only when the user asked for the
        /// check.
        /// </summary>
        private void GetUpdateInformationAsync( Object sender, DoWorkEventArgs e ){
            this.Invoke( new DelTouchControl( delegate{ RenewStatus( EnUpgradeState.STATE_GETTING_INFORMATION ); } ) );
            Boolean isFailed = VersionManager.GetUpdateInformation( urlUpdateInformation );
            if( isErrorMessageEnable_ ){
                if( isFailed ){
                    FsmText.ShowErrorMessage( FsmText.ERROR_NETWORK_CONNECTION , "Data Connection");
                }
            }
            // Cleared every time, so a later boot-time check stays silent.
            isErrorMessageEnable_ = false;
            this.Invoke( new DelTouchControl( delegate{ RenewStatus( EnUpgradeState.STATE_IDLE ); } ) );
        }

        /// <summary>
        /// Runs after the information fetch, and a newer PC application takes priority over
        /// firmware. During the boot check each of the four families is offered in turn when four
        /// conditions hold: a baseline version is stored, the plus or non-plus kind matches the
        /// splicer, its logon box is checked, and the server version beats the stored one. The
        /// first accepted offer returns at once. When launched at logon and nothing was started,
        /// the main window is closed.
        /// </summary>
        private void AfterGettingUpdateInformation( Object sender, RunWorkerCompletedEventArgs e ){
        
            Boolean isUpdated = false;
            if( VersionManager.isNewerPcSoftwareFound ){
                // On the boot check a PC version is offered only if it is newer than the one last
                // offered; manual checks always ask. Storing the version before asking means a
                // declined offer is not repeated at the next logon.
                if( !isFirstCheck_ || VersionManager.CompareVersion( VersionManager.lastPcApllicationVersion, IniFile.cancelVerPC.value ) > 0 ){
                    IniFile.cancelVerPC.value = VersionManager.lastPcApllicationVersion;
                    RenewStatus( EnUpgradeState.STATE_UPDATE_PC_SOFTWARE );
                    if( FsmText.ShowQuestionMessage( FsmText.MESSAGE_UPDATE_ITSSELF , FsmText.MESSAGE_NEW_PC_APPLICATION_FOUND)){
                        isUpdated = true;
                        UpdatePcSoftware();
                    }
                }
            }
            else if( isFirstCheck_ ){
                // An empty stored version means no splicer of this family has been seen yet, so
                // nothing is offered. If CompareVersion ranks a server version 01.30 above a
                // stored 01.20, the stored value becomes 01.30 and the user is asked.
                if(IniFile.cancelVer70S.value != "" && !FsmParam.IsPlus() && cbxStartupCheck70S.Checked && VersionManager.CompareVersion(VersionManager.lastFirmwareVersion(true), IniFile.cancelVer70S.value) > 0) {
                    IniFile.cancelVer70S.value = VersionManager.lastFirmwareVersion(true);
                    isUpdated = StartDownloadAndUpgrade(FsmText.LABEL_MODEL_70S);
                    if(isUpdated == true) {
                        // Called without an argument, RenewStatus only refreshes the display.
                        // Returning here keeps the window open while the download proceeds.
                        RenewStatus();
                        return;
                    }
                }
                if(IniFile.cancelVer70R.value != "" && !FsmParam.IsPlus() && cbxStartupCheck70R.Checked && VersionManager.CompareVersion(VersionManager.lastFirmwareVersion(false), IniFile.cancelVer70R.value) > 0) {
                    IniFile.cancelVer70R.value = VersionManager.lastFirmwareVersion(false);
                    isUpdated = StartDownloadAndUpgrade(FsmText.LABEL_MODEL_70R);
                    if(isUpdated == true) {
                        RenewStatus();
                        return;
                    }
                }
                if(IniFile.cancelVer70Sp.value != "" && FsmParam.IsPlus() && cbxStartupCheck70Sp.Checked && VersionManager.CompareVersion(VersionManager.lastFirmwareVersion(true), IniFile.cancelVer70Sp.value) > 0) {
                    IniFile.cancelVer70Sp.value = VersionManager.lastFirmwareVersion(true);
                    isUpdated = StartDownloadAndUpgrade(FsmText.LABEL_MODEL_70SP);
                    if(isUpdated == true) {
                        RenewStatus();
                        return;
                    }
                }
                if(IniFile.cancelVer70Rp.value != "" && FsmParam.IsPlus() && cbxStartupCheck70Rp.Checked && VersionManager.CompareVersion(VersionManager.lastFirmwareVersion(false), IniFile.cancelVer70Rp.value) > 0) {
                    IniFile.cancelVer70Rp.value = VersionManager.lastFirmwareVersion(false);
                    isUpdated = StartDownloadAndUpgrade(FsmText.LABEL_MODEL_70RP);
                    if(isUpdated == true) {
                        RenewStatus();
                        return;
                    }
                }
            }
            // Reached when nothing was offered or nothing was accepted.
            RenewStatus( EnUpgradeState.STATE_IDLE );
            if((isStartUp == true) && (isUpdated == false)) {
                CloseMainForm();
            }
        }

        /// <summary>
        /// Asks whether to install the firmware found for model. On yes the tab returns to idle
        /// before DownloadAndUpgrade repeats its own USB and version checks. Returns true when the
        /// user accepted, not on failure.
        /// </summary>
        private Boolean StartDownloadAndUpgrade(String model) {
            Boolean isSoftWareUpdated = false;

            RenewStatus( EnUpgradeState.STATE_WAIT_USER_INPUT );
    
            if( FsmText.ShowQuestionMessage( FsmText.MESSAGE_NEW_FIRMWARE_FOUND_AND_ASK(model) , "Data Connection") ) {
                RenewStatus( EnUpgradeState.STATE_IDLE );
                isSoftWareUpdated = true;

                // Invoke keeps the start of the download on the UI thread.
                this.Invoke( new DelTouchControl( delegate{ DownloadAndUpgrade( null, null ); } ) );
            }

            return isSoftWareUpdated;
        }

        /// <summary>
        /// Progress handlers shared by Pcug and the web client; DoEvents repaints the bar during
        /// long synchronous work. The status argument is not shown.
        /// </summary>
        private void StartProgress( Int32 min, Int32 max, String status ){
            progressBar.Minimum                 = min;
            progressBar.Maximum                 = max;
            // Resets to the start of the new range.
            progressBar.Value                   = progressBar.Minimum;
            Application.DoEvents();
        }

        private void ReportProgress( Int32 progress ){
            // Must lie within Minimum..Maximum or the progress bar throws. The web client reports
            // 0 to 100, which matches StartProgress(0, 100).
            progressBar.Value = progress;
            Application.DoEvents();
        }

        /// <summary>
        /// Back to an empty 0..100 bar.
        /// </summary>
        private void EndProgress(){
            progressBar.Minimum                 = 0;
            progressBar.Maximum                 = 100;
            progressBar.Value                   = 0;
            Application.DoEvents();
        }

        /// <summary>
        /// Called by FsmUSBComm when a splicer in normal mode attaches or detaches. It records a
        /// baseline firmware version and runs deferred instruction writing after a restart.
        /// Otherwise it decides from upgradeState_ whether the event was expected, finished the
        /// operation, or broke it.
        /// </summary>
        private void attachOnNormalMode( Boolean isAttaching, Boolean attachmodel ){

            FsmParam.SetInfoUpgradeMode("");

            // Only fills version slots that are still empty.
            if(isAttaching) WriteFirmwareVersion(false);

            // After the restart the splicer reattaches in normal mode with instruction data
            // pending. The loop busy-waits about five seconds, then the second pass of
            // StartUpdateInstructionAndFirmware writes the data.
            if(isAttaching && isInstructionUpdatedNeeded_)
            {
                DateTime d =  DateTime.Now;
                while(DateTime.Now.Subtract(d).Seconds < 5)
                {
                }
                StartUpdateInstructionAndFirmware();
                RenewStatus(EnUpgradeState.STATE_IDLE);
            }

            // Detaching while switching to upgrade mode is the expected step and is ignored.
            if( !isAttaching && upgradeState_.Equals( EnUpgradeState.STATE_CHANGING_UPDATE_MODE ) ){
                return;
            }

            // Coming back in normal mode means the mode change did not happen.
            if( isAttaching  && upgradeState_.Equals( EnUpgradeState.STATE_CHANGING_UPDATE_MODE ) ){
                FsmText.ShowErrorMessage( FsmText.ERROR_REQUEST_UPGRADE_MODE , "Data Connection" );
                RenewStatus( EnUpgradeState.STATE_IDLE );
                return;
            }
            
            // Attach events are ignored while the application update is being decided.
            if( upgradeState_.Equals( EnUpgradeState.STATE_UPDATE_PC_SOFTWARE ) ){
                return;
            }

            // Back in normal mode after the restart, so the operation is finished.
            if( upgradeState_.Equals( EnUpgradeState.STATE_CHANGING_NORMAL_MODE ) ){
                RenewStatus( EnUpgradeState.STATE_IDLE );
            }

            // Any other busy state means the device changed under the running step. The marker
            // makes that step's next RenewStatus call return true.
            if( !upgradeState_.Equals( EnUpgradeState.STATE_IDLE ) ){                
                RenewStatus( EnUpgradeState.STATE_INVALID_DISCONNECTION );                
                return;
            }
            // While idle, this refreshes the display so the buttons follow FsmUSBComm.isAttached.
            RenewStatus( EnUpgradeState.STATE_VOID );
        }            

        /// <summary>
        /// Called by FsmUSBComm for attach and detach in upgrade mode. Model and version must be
        /// read first; true from GetModelAndVersion means failure. When this attach completes a
        /// requested mode change, the timeout is cancelled and the flow continues with either a
        /// download or a direct write.
        /// </summary>
        private void attachOnUpgradeMode( Boolean isAttaching ){

            if( isAttaching && pcug_.GetModelAndVersion() ){
                FsmText.ShowErrorMessage( FsmText.ERROR_COMMUNICATION , "Data Connection");
                RenewStatus( EnUpgradeState.STATE_IDLE );
                return;
            }

            if(isAttaching) WriteFirmwareVersion(true);

            // Publishes the upgrade-mode model name while attached and clears it on detach.
            if(isAttaching) FsmParam.SetInfoUpgradeMode(pcug_.currentFirmware.modelName);
            else            FsmParam.SetInfoUpgradeMode("");

            if( isAttaching && upgradeState_.Equals( EnUpgradeState.STATE_CHANGING_UPDATE_MODE ) ){
                tmrModeChangeTimeout_.Stop();
                if( isDownloadNeeded_ ){
                    // A download that starts returns false and continues in
                    // webClient_DownloadDataCompleted.
                    if( StartDownloadFirmware() ) return;
                }
                else{                    
                    StartUpgradingSplicer();
                }
                return;
            }

            // The upgrade-mode detach caused by the restart request is expected.
            if( !isAttaching && upgradeState_.Equals( EnUpgradeState.STATE_CHANGING_NORMAL_MODE ) ){
                return;
            }
            
            if( upgradeState_.Equals( EnUpgradeState.STATE_UPDATE_PC_SOFTWARE ) ){
                return;
            }

            // Same rule as in normal mode: an event during a busy state marks the running step as
            // interrupted.
            if( !upgradeState_.Equals( EnUpgradeState.STATE_IDLE ) ){                
                RenewStatus( EnUpgradeState.STATE_INVALID_DISCONNECTION );                
                return;
            }
            RenewStatus( EnUpgradeState.STATE_VOID );
        }

        /// <summary>
        /// Stores the splicer's current firmware version as the baseline for the boot check, but
        /// only into the family's empty slot, so a stored offered version is never overwritten.
        /// isPcug picks the version read by pcug_ in upgrade mode over the one FsmParam holds in
        /// normal mode. Without a model name nothing is written.
        /// </summary>
        private void WriteFirmwareVersion(Boolean isPcug)
        {
            if(FsmParam.currentSplicerinformation.modelName == null || FsmParam.currentSplicerinformation.modelName == "")
            {
                return;
            }

            // Splicers that are not 70S use the 70R slots.
            if(FsmParam.Is70S())
            {
                if(IniFile.cancelVer70S.value == "" && !FsmParam.IsPlus())
                {
                    IniFile.cancelVer70S.value = isPcug ? pcug_.currentFirmware.version : FsmParam.firmVersion;
                }
                if(IniFile.cancelVer70Sp.value == "" && FsmParam.IsPlus())
                {
                    IniFile.cancelVer70Sp.value = isPcug ? pcug_.currentFirmware.version : FsmParam.firmVersion;
                }
            }
            else
            {
                if(IniFile.cancelVer70R.value == "" && !FsmParam.IsPlus())
                {
                    IniFile.cancelVer70R.value = isPcug ? pcug_.currentFirmware.version : FsmParam.firmVersion;
                }
                if(IniFile.cancelVer70Rp.value == "" && FsmParam.IsPlus())
                {
                    IniFile.cancelVer70Rp.value = isPcug ? pcug_.currentFirmware.version : FsmParam.firmVersion;
                }
            }
        }

        /// <summary>
        /// Moves to state, where STATE_VOID keeps the current state, then refreshes the status
        /// text, the busy flag and control enabling. It returns true only when an attach handler
        /// set STATE_INVALID_DISCONNECTION since the last call; the state is then reset to idle and
        /// the caller is expected to abort. In every other case it returns false.
        /// </summary>
        private Boolean RenewStatus( EnUpgradeState state = EnUpgradeState.STATE_VOID ){

            //Error Check
            if( upgradeState_.Equals( EnUpgradeState.STATE_INVALID_DISCONNECTION ) ){
                upgradeState_ = EnUpgradeState.STATE_IDLE;
                // The recursive call now sees idle, so it refreshes the display and returns false
                // without recursing again.
                RenewStatus( EnUpgradeState.STATE_IDLE );
                return true;
            }

            //Status change
            if( !state.Equals( EnUpgradeState.STATE_VOID ) ){
                upgradeState_   = state;
            }
            
            // States without a case here, such as getting information, keep the previous status
            // text.
            switch( upgradeState_ ){   

                case EnUpgradeState.STATE_IDLE                  : lblDebugFileInfo.Text = ""; lblStatus.Text = ""; break;
                case EnUpgradeState.STATE_WAIT_USER_INPUT       : lblDebugFileInfo.Text = ""; lblStatus.Text = "" ;break;

                case EnUpgradeState.STATE_UPDATE_PC_SOFTWARE    : lblDebugFileInfo.Text = ""; lblStatus.Text = "" ;break;
                case EnUpgradeState.STATE_DOWNLOADING           : lblStatus.Text = FsmText.STATUS_DOWNLOADING1; break;
                case EnUpgradeState.STATE_LOADING_FILE          : lblStatus.Text = FsmText.STATUS_LOADING_FILE;break;
                case EnUpgradeState.STATE_CHECKING              : lblStatus.Text = FsmText.STATUS_CHECKING;break;
                case EnUpgradeState.STATE_WRITING_ROM           : lblStatus.Text = FsmText.STATUS_UPGRADING; break;
                case EnUpgradeState.STATE_WRITING_INSTRUCTION_DATA : lblStatus.Text = FsmText.STATUS_UPGRADING_INSTRUCTION; break;

                case EnUpgradeState.STATE_CHANGING_UPDATE_MODE  : lblStatus.Text = FsmText.STATUS_CHANGING_UPGRADE_MODE; break;

                case EnUpgradeState.STATE_WRITING_BLEMODULE_DATA : lblStatus.Text = FsmText.STATUS_UPGRADING_BLEMODULE; break;
                case EnUpgradeState.STATE_UPDATING               : lblStatus.Text = FsmText.STATUS_UPDATING; break;
            }

            lblDebugState.Text = upgradeState_.ToString();
            // Idle, fetching information and the application-update prompt do not count as
            // upgrading; every other state does.
            CurrentConfig.isDoingUpgrade = !upgradeState_.Equals( EnUpgradeState.STATE_IDLE ) &&
                                           !upgradeState_.Equals( EnUpgradeState.STATE_GETTING_INFORMATION ) &&
                                           !upgradeState_.Equals( EnUpgradeState.STATE_UPDATE_PC_SOFTWARE );
            Boolean isIdle = upgradeState_.Equals(EnUpgradeState.STATE_IDLE);
            // Invoke allows calls from the worker thread. The two upgrade buttons also need an
            // attached splicer.
            this.Invoke( new DelTouchControl( delegate{
                cbxStartupCheck70S.Enabled          = isIdle;
                cbxStartupCheck70R.Enabled          = isIdle;
                cbxStartupCheck70Sp.Enabled         = isIdle;
                cbxStartupCheck70Rp.Enabled         = isIdle;
                btnCheckUpdate.Enabled              = isIdle;
                btnDownloadAndUpgrade.Enabled       = isIdle && FsmUSBComm.isAttached;
                btnUpgradeFromFile.Enabled          = isIdle && FsmUSBComm.isAttached;
            } ) );

            // pnlMain.IsDisposed tells whether the main window has already been closed; DoEvents
            // is skipped in that case.
            if( !pnlMain.IsDisposed ) Application.DoEvents();    // once the main window is closed, DoEvents (Mono) would take the quit message Application.Run waits for

            return false;
        }

        /// <summary>
        /// Keeps the logon shortcut present while any of the four boxes is checked and removes it
        /// once all are unchecked. If the helper cannot be started, the box is flipped back, which
        /// reenters this handler. Example: with all boxes clear, checking 70S tries to create the
        /// shortcut. On failure 70S is unchecked again, the reentry sees all four clear, and
        /// CreateOrDeleteShortcut returns at once because no shortcut exists. All four flags are
        /// saved on every call.
        /// </summary>
        private void cbxStartupCheck_CheckedChanged( Object sender, EventArgs e ){
        
            CheckBox checkBoxStartUp = (CheckBox)sender;
            bool tempcheck = false;
            //Create or delete the shortcut file
            if(checkBoxStartUp.Checked == true)
            {
                // Skipped only when this check made all four checked. The other three were already
                // checked then, and CreateOrDeleteShortcut returns early anyway when the file
                // exists.
                if(!cbxStartupCheck70S.Checked || !cbxStartupCheck70R.Checked || !cbxStartupCheck70Sp.Checked || !cbxStartupCheck70Rp.Checked)
                {
                    tempcheck = true;
                }
            }
            else
            {
                if((cbxStartupCheck70S.Checked == false && cbxStartupCheck70R.Checked == false) && (cbxStartupCheck70Sp.Checked == false && cbxStartupCheck70Rp.Checked == false))
                {
                    tempcheck = true;
                }
            }
            if(tempcheck == true)
            {
                if( CreateOrDeleteShortcut( checkBoxStartUp.Checked ) == true ){
                    checkBoxStartUp.Checked = !checkBoxStartUp.Checked;
                }
            }

            //Save the flag
            SavedConfiguration.isStartUpCheckEnabled70S = cbxStartupCheck70S.Checked;
            SavedConfiguration.isStartUpCheckEnabled70R = cbxStartupCheck70R.Checked;
            SavedConfiguration.isStartUpCheckEnabled70Sp = cbxStartupCheck70Sp.Checked;
            SavedConfiguration.isStartUpCheckEnabled70Rp = cbxStartupCheck70Rp.Checked;
        }

        /// <summary>
        /// Manual check: errors are shown, the stored versions do not suppress offers, and the
        /// fetch runs on the background worker. RunWorkerAsync throws InvalidOperationException if
        /// the worker is still busy.
        /// </summary>
        private void CheckUpdate( Object sender, EventArgs e ){
            isErrorMessageEnable_ = true;
            isFirstCheck_ = false;
            asyncInformationChecker.RunWorkerAsync();
            // Reset so the next upgrade asks again.
            isVersionConfirmed_   = false;
            isCautionConfirmed_   = false;
        }

        /// <summary>
        /// Sets IniFile.backup_ on the UI thread, then launches the updater. If the launch fails,
        /// the flag is cleared, the user is told, and the main window closes only for a logon run.
        /// After a successful launch the main window always closes. Returns true on both paths.
        /// </summary>
        private Boolean UpdatePcSoftware(){
            Action<Boolean> act = delegate(Boolean isBackUp){IniFile.backup_.value = isBackUp;};
            this.Invoke( act , true );
            if( StartAutoUpdate() ){
                this.Invoke( act , false );
                FsmText.ShowInformationMessage( FsmText.MESSAGE_UPDATE_CANCELED , "Data Connection");
                if( isStartUp ){
                    CloseMainForm();
                }
                return true;
            }
            CloseMainForm();
            return true;
        }

        /// <summary>
        /// Writes the settings file the updater reads: install and data directories, executable
        /// name, server and information URLs, downloader location, application id, the remote
        /// directory and file of the latest package, its version and the AutoUpdate state. The
        /// version has its dots removed, so 1.2.3 becomes 123.
        /// </summary>
        private void WriteOutIniFileForUpdate(){
            IniFileForUpdate.Create();
            IniFileForUpdate.directoryProgramFiles.value  = @"C:\Program Files\Elnozo\Data Connection 70S 70R 19S 19R\";
            IniFileForUpdate.directoryElnozo.value      = FileIO.ELNOZO_DIRECTORY + "\\";
            IniFileForUpdate.executableName.value         = "DataConnection.exe";
            IniFileForUpdate.urlUpdateServer.value        = urlUpdateServer;
            // Taken from urlUpdateInformation, so the stored address carries the timestamp query.
            IniFileForUpdate.locationUpdateInformation.value    = urlUpdateInformation;
            IniFileForUpdate.locationDownloader.value     = IniFile.locationDownloader.value;
            IniFileForUpdate.idPcSoftware.value           = "DataConnection";
            IniFileForUpdate.remoteDirectory.value        = VersionManager.latestPcSoftware.directory;
            IniFileForUpdate.downloadInformationSelnodorFile.value = VersionManager.latestPcSoftware.fileName;
            IniFileForUpdate.newVersion.value             = VersionManager.latestPcSoftware.version.Replace( ".", "" );
            IniFileForUpdate.updateState.value            = STATE_AUTO_UPDATE;
        }

        /// <summary>
        /// Starts the updater from the executable's folder with the quoted settings file name and
        /// the word autoupdate. Returns true when the updater file is missing or Start throws, for
        /// example when elevation is declined. Returns false once it is running.
        /// </summary>
        private Boolean StartAutoUpdate(){

            // Written on the UI thread through Invoke before the process starts, so the updater
            // finds the file.
            this.Invoke( new DelTouchControl( delegate{ WriteOutIniFileForUpdate();} ) );

            Process autoUpdate = new Process();
            autoUpdate.StartInfo.FileName           = Path.GetDirectoryName( Application.ExecutablePath ) + "\\" + EXEC_AUTO_UPDATE;

            if(!File.Exists(autoUpdate.StartInfo.FileName))
            {
                return true;
            }
            autoUpdate.StartInfo.Arguments          = "\"" + IniFileForUpdate.FILE_NAME + "\" autoupdate";

            if( isWindows6_x ){
                autoUpdate.StartInfo.Verb           = OPTION_RUNAS;
            }
            try                                     { autoUpdate.Start(); }
            catch                                   { return true; }            
            return false;
        }

        /// <summary>
        /// Button handler and boot-offer entry for a server upgrade. It requires an attached, ready
        /// and non-busy USB link and refreshes update information if not done yet. It offers a
        /// newer PC application first, then hands over to StartDownloadFirmware.
        /// </summary>
        private void DownloadAndUpgrade( Object sender, EventArgs e ){
            isVersionConfirmed_   = false;
            isCautionConfirmed_   = false;

            // The three USB checks run before the state changes, so a refusal here leaves the tab
            // idle.
            if( !FsmUSBComm.isAttached ){ FsmText.ShowErrorMessage( FsmText.ERROR_SPLICER_NOT_CONNECTED , "Data Connection");
            return; }

            if( !FsmUSBComm.isReady ){ FsmText.ShowErrorMessage( FsmText.ERROR_SPLICER_NOT_READY , "Data Connection");
            return; }

            if( FsmUSBComm.isTransferring ){ FsmText.ShowErrorMessage( FsmText.ERROR_CONNECTION_BUSY , "Data Connection");
            return; }

            // Here and at every RenewStatus call below, true means an attach event interrupted the
            // operation.
            if( RenewStatus( EnUpgradeState.STATE_CHECKING ) ){ FsmText.ShowErrorMessage( FsmText.ERROR_USB_CONNECTION , "Data Connection")
            ; return; }
            
            // GetUpdateInformation returns true on failure.
            if( !VersionManager.isLatestChecked ){
                if( VersionManager.GetUpdateInformation( urlUpdateInformation ) ){ FsmText.ShowErrorMessage( FsmText.ERROR_NETWORK_CONNECTION , "Data Connection")
                ; RenewStatus( EnUpgradeState.STATE_IDLE ); return; }
            }

            if( VersionManager.isNewerPcSoftwareFound ){
                RenewStatus( EnUpgradeState.STATE_UPDATE_PC_SOFTWARE );
                if( !FsmText.ShowQuestionMessage( FsmText.MESSAGE_UPDATE_ITSSELF , FsmText.MESSAGE_NEW_PC_APPLICATION_FOUND) ){
                    RenewStatus( EnUpgradeState.STATE_IDLE );
                    return;
                }
                // Recorded before updating, so the boot check will not offer the same version
                // again.
                IniFile.cancelVerPC.value = VersionManager.latestPcSoftware.version;
                if( UpdatePcSoftware() ){
                    RenewStatus( EnUpgradeState.STATE_IDLE );
                    return;
                }
                else{
                    RenewStatus( EnUpgradeState.STATE_CHECKING );
                }
            }

            StartDownloadFirmware();
        }

        /// <summary>
        /// Decides whether the server firmware may be installed and starts the asynchronous
        /// download. When the server has nothing newer, agents may still go ahead after two
        /// confirmations; other users are shown the versions and stopped. Returns true when stopped
        /// or failed, and false once the download is running; the flow then continues in
        /// webClient_DownloadDataCompleted.
        /// </summary>
        private Boolean StartDownloadFirmware(){

            if( !VersionManager.isNewerFirmwareFound ){
                if( RenewStatus( EnUpgradeState.STATE_WAIT_USER_INPUT ) ){
                    FsmText.ShowErrorMessage( FsmText.ERROR_USB_CONNECTION , "Data Connection");
                    return true;
                }
                if( CurrentConfig.userType_ == CurrentConfig.EnUserType.USER_AGENT ){
                    if( !FsmText.ShowQuestionMessage( FsmText.MESSAGE_COMPARE_VERSION_AND_ASK( VersionManager.latestFirmwareVersion, VersionManager.currentFirmwareVersion ) , "Data Connection")){
                        RenewStatus( EnUpgradeState.STATE_IDLE );
                        return true;
                    }
                    if( !FsmText.ShowQuestionMessage( FsmText.MESSAGE_WARN_OLD_FIRMWARE , "Data Connection")){
                        RenewStatus( EnUpgradeState.STATE_IDLE );
                        return true;
                    }
                }
                else{
                    FsmText.ShowInformationMessage( FsmText.MESSAGE_COMPARE_VERSION( VersionManager.latestFirmwareVersion, VersionManager.currentFirmwareVersion ) , "Data Connection");
                    RenewStatus( EnUpgradeState.STATE_IDLE );
                    return true;
                }
            }

            // Carried into StartUpdateInstructionAndFirmware: when true, its own version prompt is
            // skipped.
            if( VersionManager.FirmwareIsNewer ){
                isVersionConfirmed_ = true;
            } else {
                isVersionConfirmed_ = false;
            }

            if( RenewStatus( EnUpgradeState.STATE_DOWNLOADING ) ){
                FsmText.ShowErrorMessage( FsmText.ERROR_USB_CONNECTION , "Data Connection");
                return true;
            }
            try {
                StartProgress( 0, 100, null );
                // URL built from the server base, the firmware location from VersionManager and
                // urlDummy. Exceptions from building the Uri or starting the request are caught
                // below.
                webClient.DownloadDataAsync( new Uri( urlUpdateServer + VersionManager.firmwareLocationOnServer + urlDummy ) );
            } catch {
                FsmText.ShowErrorMessage( FsmText.ERROR_FILE_DOWNLOAD , "Data Connection");
                RenewStatus( EnUpgradeState.STATE_IDLE );
                return true;
            }
            return false;
        }

        /// <summary>
        /// The web client's percentage fits the 0..100 range set in StartDownloadFirmware.
        /// </summary>
        private void webClient_DownloadProgressChanged(Object sender, DownloadProgressChangedEventArgs e) {
            ReportProgress( e.ProgressPercentage );
            Application.DoEvents();

        }

        /// <summary>
        /// Continues after the download. It resets the bar and aborts on an interrupting attach
        /// event, a failed or cancelled download, or an image that cannot be unpacked; otherwise it
        /// starts the write sequence.
        /// </summary>
        private void webClient_DownloadDataCompleted( Object sender, DownloadDataCompletedEventArgs e ){
            EndProgress();
            if( RenewStatus( EnUpgradeState.STATE_CHECKING ) ){
                FsmText.ShowErrorMessage( FsmText.ERROR_USB_CONNECTION , "Data Connection");
                return;
            }
            // Checked before e.Result is read, because reading Result after an error or
            // cancellation throws.
            if( e.Error != null || e.Cancelled ){
                FsmText.ShowErrorMessage( FsmText.ERROR_FILE_DOWNLOAD , "Data Connection");
                RenewStatus( EnUpgradeState.STATE_IDLE );
                return;
            }
            if( ExtractAndLoadData( e.Result ) ){ FsmText.ShowErrorMessage( FsmText.ERROR_FILE_EXTRACT , "Data Connection")
            ; RenewStatus( EnUpgradeState.STATE_IDLE );
            return; }
            StartUpdateInstructionAndFirmware();
        }

        /// <summary>
        /// Button handler for installing from a local update file. The dialog runs in the waiting
        /// state, and the file is read, unpacked and loaded before anything is written. The path is
        /// remembered only after a successful load. isDownloadNeeded_ is cleared so the
        /// upgrade-mode attach writes this image.
        /// </summary>
        private void UpgradeFromFile( Object sender, EventArgs e ){
            isVersionConfirmed_   = false;
            isCautionConfirmed_   = false;

            if( !FsmUSBComm.isAttached ){ FsmText.ShowErrorMessage( FsmText.ERROR_SPLICER_NOT_CONNECTED , "Data Connection");
            return; }
            
            if( FsmUSBComm.isTransferring ){ FsmText.ShowErrorMessage( FsmText.ERROR_CONNECTION_BUSY , "Data Connection");
            return; }
            
            String fpath;
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.DefaultExt            = SELNODOR_FILE_EXTENTION;
            fileDialog.Filter                = SELNODOR_FILE_FILTER;
            fileDialog.FilterIndex           = 1;
            fileDialog.ReadOnlyChecked       = true;
            fileDialog.CheckFileExists       = true;
            fileDialog.CheckPathExists       = true;

            // Opens in the folder of the last file used; an empty string means no file has been
            // used yet.
            if(SavedConfiguration.lastUpdateFile != "")
            {
                fileDialog.InitialDirectory      = Path.GetDirectoryName(SavedConfiguration.lastUpdateFile);
            }

            if(RenewStatus(EnUpgradeState.STATE_WAIT_USER_INPUT)) { FsmText.ShowErrorMessage( FsmText.ERROR_USB_CONNECTION , "Data Connection");
            return; }

            // Cancelling the dialog returns to idle without an error.
            if( !fileDialog.ShowDialog().Equals( DialogResult.OK ) ){ RenewStatus( EnUpgradeState.STATE_IDLE ); return;
            } else { fpath = fileDialog.FileName;
            }
           
            Byte[] buffer                    = null;
            if(RenewStatus( EnUpgradeState.STATE_LOADING_FILE )) { FsmText.ShowErrorMessage( FsmText.ERROR_USB_CONNECTION , "Data Connection")
            ; return; }
            // Read or access errors from ReadAllBytes are reported as an extraction error as well.
            try                              { buffer = System.IO.File.ReadAllBytes( fpath ); 
                                               if( ExtractAndLoadData( buffer ) ){ FsmText.ShowErrorMessage( FsmText.ERROR_FILE_EXTRACT , "Data Connection")
                                                                                                           ; RenewStatus( EnUpgradeState.STATE_IDLE ); return; }}
            catch                            { FsmText.ShowErrorMessage( FsmText.ERROR_FILE_EXTRACT , "Data Connection"); RenewStatus( EnUpgradeState.STATE_IDLE );return; }

            SavedConfiguration.lastUpdateFile    = fpath;

            isDownloadNeeded_                    = false;
            StartUpdateInstructionAndFirmware();
        }

        /// <summary>
        /// Runs the checks and confirmations for the loaded image, then writes what the current USB
        /// mode allows. It is reentered. The first pass in normal mode marks instruction and BLE
        /// data as pending and requests upgrade mode. attachOnUpgradeMode then writes the firmware.
        /// After the restart attachOnNormalMode calls this again; the stored confirmations skip the
        /// prompts and the pending data is written. Started while already in upgrade mode, it only
        /// records what is pending and writes the firmware directly.
        /// </summary>
        private void StartUpdateInstructionAndFirmware(){

            // Debug text of the form File Info: model|version|ASIC or FPGA; it is visible only
            // when lblDebugFileInfo is shown.
            lblDebugFileInfo.Text             = "File Info: ";
            lblDebugFileInfo.Text            += pcug_.newMotFirmware.modelName;
            lblDebugFileInfo.Text            += "|" + pcug_.newMotFirmware.version;
            lblDebugFileInfo.Text            += "|" + (pcug_.newMotFirmware.isAsic ? "ASIC" : "FPGA");

            // The image must match the splicer's hardware kind, and no override is offered.
            if( pcug_.newMotFirmware.isAsic != FsmParam.isAsic ){
                FsmText.ShowErrorMessage( FsmText.ERROR_FILE_NOT_PROPER , "Data Connection");
                RenewStatus( EnUpgradeState.STATE_IDLE );
                return;
            }
            // New boards reject firmware older than 01.30 unless the splicer is a plus model.
            if(FsmParam.isNewBord)
            {
                String version_limit = "01.30";

                if( VersionManager.CompareVersion( pcug_.newFirmwareVersion , version_limit ) < 0 && !FsmParam.IsPlus()) {
                  FsmText.ShowErrorMessage( FsmText.ERROR_VERSION_NOT_AVAILABLE, "Data Connection" );
                  RenewStatus( EnUpgradeState.STATE_IDLE );
                  return;
                }
            }

            // A file whose model name equals the literal checked here fits only a 70S splicer; any
            // other model name fits only a splicer that is not 70S.
            Boolean isDifferentModel = pcug_.newMotFirmware.modelName == "FSM-70S/R" ? !FsmParam.Is70S() : FsmParam.Is70S();

            // Agents may override after confirming; other users are stopped.
            if( isDifferentModel ){
                if( CurrentConfig.userType_ != CurrentConfig.EnUserType.USER_AGENT ){
                    FsmText.ShowErrorMessage( FsmText.ERROR_DIFFERENT_MODEL , "Data Connection");
                    RenewStatus( EnUpgradeState.STATE_IDLE );
                    return;
                }
                else{
                    if( !FsmText.ShowQuestionMessage( FsmText.MESSAGE_DIFFERENT_MODEL_AND_ASK() , "Data Connection")){
                        RenewStatus( EnUpgradeState.STATE_IDLE );
                        return;
                    }                
                }
            }

            //isOldFjuFile_:true:旧版本のFJUファイル false:使用中の機種とデータの機種が違っていた場合
            if( isOldFjuFile_ ){
                // The file and the splicer must lie on the same side of version 01.30. A file at
                // or above it for a splicer below it, or the reverse, is treated as a different
                // model.
                if((VersionManager.CompareVersion( pcug_.newFirmwareVersion , "01.30" ) < 0 && VersionManager.CompareVersion( VersionManager.currentFirmwareVersion, "01.30" ) >= 0) ||
                    (VersionManager.CompareVersion( pcug_.newFirmwareVersion , "01.30" ) >= 0 && VersionManager.CompareVersion( VersionManager.currentFirmwareVersion, "01.30" ) < 0)){
                    if( CurrentConfig.userType_ != CurrentConfig.EnUserType.USER_AGENT ){
                        FsmText.ShowErrorMessage( FsmText.ERROR_DIFFERENT_MODEL , "Data Connection");
                        RenewStatus( EnUpgradeState.STATE_IDLE );
                        return;
                    }
                    else{
                        if( !FsmText.ShowQuestionMessage( FsmText.MESSAGE_DIFFERENT_MODEL_AND_ASK() , "Data Connection")){
                            RenewStatus( EnUpgradeState.STATE_IDLE );
                            return;
                        }                
                    }
                }
            }
            else //isOldFjuFile_:false
            {
                // The board kind must be permitted by the flags. After a refusal both flags are
                // reset to true for the next attempt.
                if((FsmParam.isNewBord == true && isPermitNewBord_ == false) || (FsmParam.isNewBord == false && isPermitOldBord_ == false))
                {
                    FsmText.ShowErrorMessage( FsmText.ERROR_DIFFERENT_MODEL , "Data Connection");
                    RenewStatus( EnUpgradeState.STATE_IDLE );
                    isPermitNewBord_ = isPermitOldBord_ = true;
                    return;
                }
            }


            isFirmwareUpgradeSkipped_ = false;
            // Runs when the version is not yet confirmed and the file is not newer. Agents confirm
            // twice. Other users are stopped if the splicer has a manual version and neither the
            // guide nor the BLE data in the file is newer. Otherwise the ROM write is skipped but
            // the other data continues.
            if( !isVersionConfirmed_ && VersionManager.CompareVersion( pcug_.newFirmwareVersion, VersionManager.currentFirmwareVersion ) <= 0 ){
                if( RenewStatus( EnUpgradeState.STATE_WAIT_USER_INPUT ) ){
                    FsmText.ShowErrorMessage( FsmText.ERROR_USB_CONNECTION , "Data Connection");
                    return;
                }
                if( CurrentConfig.userType_ == CurrentConfig.EnUserType.USER_AGENT ){
                    if( !FsmText.ShowQuestionMessage( FsmText.MESSAGE_COMPARE_VERSION_AND_ASK( pcug_.newFirmwareVersion, VersionManager.currentFirmwareVersion ) , "Data Connection")){
                        RenewStatus( EnUpgradeState.STATE_IDLE );
                        return;
                    }
                    if( !FsmText.ShowQuestionMessage( FsmText.MESSAGE_WARN_OLD_FIRMWARE , "Data Connection")){
                        RenewStatus( EnUpgradeState.STATE_IDLE );
                        return;
                    }
                }
                else{                   

                    String manualVer = FsmParam.currentSplicerinformation.manualVersion;
                    String bleVer = FsmParam.currentSplicerinformation.BLEVersion;

                    // An empty manual version never stops here, so the sequence continues with the
                    // firmware write skipped.
                    if(manualVer != "" &&  VersionManager.CompareVersion(Pcug.FileGuideVersion, manualVer) <= 0 
                         && VersionManager.CompareVersion(Pcug.BLEModuleVersion, bleVer) <= 0)
                    {
                        FsmText.ShowInformationMessage( FsmText.MESSAGE_COMPARE_VERSION( pcug_.newFirmwareVersion, VersionManager.currentFirmwareVersion ) , "Data Connection");
                        RenewStatus( EnUpgradeState.STATE_IDLE );
                        return;
                    }
                    // Firmware write skipped; guide or BLE data still goes on.
                    isFirmwareUpgradeSkipped_ = true;
                }
            }


            // isCautionConfirmed_ survives the passes that reenter, so the caution is shown once
            // per operation.
            if( !isCautionConfirmed_ ){                
                if( RenewStatus( EnUpgradeState.STATE_WAIT_USER_INPUT ) ){
                    FsmText.ShowErrorMessage( FsmText.ERROR_USB_CONNECTION , "Data Connection");
                    return;
                }
                if( !FsmText.ShowQuestionMessage( FsmText.MESSAGE_BEFORE_FIRMWARE_UPGRADE , "Data Connection")){
                    RenewStatus( EnUpgradeState.STATE_IDLE );
                    return;
                }
                isCautionConfirmed_ = true;
            }

            // Later passes of this operation skip the version prompt.
            isVersionConfirmed_ = true;

            // Instruction data. In upgrade mode only its presence is recorded. In normal mode the
            // first pass marks it pending; the pass after the restart writes it and then returns
            // unless BLE data is also pending.
            if( FsmUSBComm.isUpgradeMode ){
                if( pcug_.isInstructionDataReady ){
                    isInstructionUpdatedNeeded_ = true;
                } else {
                    isInstructionUpdatedNeeded_ = false;
                }
            } else {
                if( pcug_.isInstructionDataReady ){
                    if( isInstructionUpdatedNeeded_ ){
                        // StartUpgradeInstruction returns true on failure, and the pending flag is
                        // then cleared.
                        Boolean result = StartUpgradeInstruction();
                        if( isInstructionUpdatedNeeded_ ){

                            if(!result) isInstructionUpdatedNeeded_ = false;

                            RenewStatus( EnUpgradeState.STATE_IDLE );
                            // With nothing else pending, the sequence ends here.
                            if( !isBLEModuleUpdatedNeeded_ ){ isSplicerRebooted_ = false;return; }
                        }

                        if(!result) isInstructionUpdatedNeeded_ = false;

                    } else {
                        // First normal-mode pass: the instruction data is written after the
                        // restart.
                        isInstructionUpdatedNeeded_ = true; 
                    }
                } 
            }

            //BLEModuleアップデート
            if( FsmUSBComm.isUpgradeMode ){
                // In upgrade mode, only whether BLE data exists is recorded.
                if( pcug_.isBLEModuleDataReady ){
                    isBLEModuleUpdatedNeeded_ = true;
                } else {
                    isBLEModuleUpdatedNeeded_ = false;
                }
                isSplicerRebooted_ = true; //アップグレードのためにスプライサーを再起動する
            } else {
                // Normal mode: only plus models take BLE data. The first pass marks it pending and
                // a later pass writes it. For other models, or without BLE data, a pass after the
                // upgrade-mode reboot clears the flags and ends the sequence.
                if( FsmParam.IsPlus() && pcug_.isBLEModuleDataReady ){
                    if( isBLEModuleUpdatedNeeded_ ){
                        if( RenewStatus( EnUpgradeState.STATE_WRITING_BLEMODULE_DATA ) ){
                            FsmText.ShowErrorMessage( FsmText.ERROR_USB_CONNECTION , "Data Connection");
                            isBLEModuleUpdatedNeeded_ = false;isSplicerRebooted_ = false; isBLEUpdated_ = false;return;
                        }
                        // DoUpgradeBLEModule returns true on failure; all BLE flags are then
                        // cleared and the tab goes idle.
                        if( pcug_.DoUpgradeBLEModule() ){
                            FsmText.ShowInformationMessage( FsmText.MESSAGE_FAILED_UPGRADING_BLEMODULE , "Data Connection");
                            RenewStatus( EnUpgradeState.STATE_IDLE );
                            isBLEModuleUpdatedNeeded_ = false;isSplicerRebooted_ = false; isBLEUpdated_ = false;return;
                        }

                        if( isBLEModuleUpdatedNeeded_ ){

                            isBLEModuleUpdatedNeeded_ = false; isSplicerRebooted_ = false;

                            RenewStatus( EnUpgradeState.STATE_IDLE );
                            // When isBLEUpdated_ asks for a restart, the splicer is put into
                            // upgrade mode and the loop busy-waits about three seconds. The user
                            // is then informed and a restart is requested.
                            if(isBLEUpdated_) {
                                FsmUSBComm.RequestUpgradeMode();

                                DateTime d =  DateTime.Now;
                                while(DateTime.Now.Subtract(d).Seconds < 3)
                                {
                                }

                                FsmText.ShowInformationMessage( FsmText.MESSAGE_BLE_UPDATE_SUCCEED_AND_RESTART , "Data Connection" );
                                pcug_.RequestRestart();
                            }

                            isBLEUpdated_ = false;
                            return;
                        }
                    } else {
                        // First pass: BLE data is written on a later normal-mode pass.
                        isBLEModuleUpdatedNeeded_ = true; 
                    }
                } else { if( isSplicerRebooted_ ){ isBLEModuleUpdatedNeeded_ = false; isSplicerRebooted_ = false; isBLEUpdated_ = false;return;}}
            }

            // Reached in normal mode when work remains. The splicer is asked to switch modes, and
            // the state becomes CHANGING_UPDATE_MODE so the coming detach is expected. The timeout
            // timer starts, and attachOnUpgradeMode continues the flow. When already in upgrade
            // mode, the firmware is written at once.
            if( !FsmUSBComm.isUpgradeMode ){
                if( RenewStatus( EnUpgradeState.STATE_CHANGING_UPDATE_MODE ) ){
                    FsmText.ShowErrorMessage( FsmText.ERROR_USB_CONNECTION , "Data Connection");
                    return;
                }
                // RequestUpgradeMode returns true on failure.
                if( FsmUSBComm.RequestUpgradeMode() ){
                    FsmText.ShowErrorMessage( FsmText.ERROR_REQUEST_UPGRADE_MODE , "Data Connection");
                    RenewStatus( EnUpgradeState.STATE_IDLE );
                    return;
                }

                // Any upgrade-mode attach before this interval stops the timer.
                tmrModeChangeTimeout_.Interval = TIMEOUT_MODE_CHANGE;
                tmrModeChangeTimeout_.Start();

                return;
            }
            StartUpgradingSplicer();
        }

        /// <summary>
        /// Writes instruction data in normal mode. Returns true, after showing the error, when an
        /// attach event interrupted the step or the write failed.
        /// </summary>
        private Boolean StartUpgradeInstruction(){
            if( RenewStatus( EnUpgradeState.STATE_WRITING_INSTRUCTION_DATA ) ){
                FsmText.ShowErrorMessage( FsmText.ERROR_USB_CONNECTION , "Data Connection");
                return true;
            }
            if( pcug_.DoUpgradeInstruction() ){
                FsmText.ShowErrorMessage( FsmText.ERROR_FAILED_UPGRADING_INSTRUCTION , "Data Connection");
                RenewStatus( EnUpgradeState.STATE_IDLE );
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unpacks an update file: ShuffleEX produces gzip data, which is decompressed and read as
        /// ASCII. Every step returns true on failure, and so does this method. A garbage collection
        /// is forced on each exit once the large buffers are no longer needed.
        /// </summary>
        private Boolean ExtractAndLoadData( Byte[] buffer ){

            Byte[] input = buffer;
            Byte[] compressed; 
            Byte[] data;

            if( SELNODORFileHandler.ShuffleEX( input, out compressed, false, 3 ) ){ GC.Collect(); return true; }

            if( SELNODORFileHandler.GZipDecompress( compressed, out data ) ){ GC.Collect(); return true; }

            String dataString = System.Text.Encoding.ASCII.GetString( data );
            // Splitting on the marker gives three parts only when it occurs exactly twice. Such
            // text is loaded as an FJU file; anything else is loaded as a SELNODOR file.
            Boolean isFju = dataString.Split( new String[]{"\0FJU"}, StringSplitOptions.None ).Length == 3;
            if( isFju ){
                if( pcug_.LoadFjuFile( dataString ) ){ GC.Collect(); return true; }
            }
            else{
                if( pcug_.LoadSelnodorFile( dataString ) ){ GC.Collect(); return true; }
            }

            GC.Collect();
            return false;
        }

        /// <summary>
        /// Writes the firmware ROM in upgrade mode, or skips it when isFirmwareUpgradeSkipped_ is
        /// set, then requests a restart. EndTransfer is called on every path after StartTransfer
        /// succeeds. If instruction data is still pending, the state becomes CHANGING_NORMAL_MODE
        /// so the restart's detach and the normal-mode attach can finish the sequence; otherwise
        /// the tab returns to idle.
        /// </summary>
        private void StartUpgradingSplicer(){

            if(!isFirmwareUpgradeSkipped_) 
            {
                // StartTransfer returns true on failure, and DoUpgrade returns true on error.
                if(FsmUSBComm.StartTransfer()){ RenewStatus( EnUpgradeState.STATE_IDLE ); return; }
            
                if( RenewStatus( EnUpgradeState.STATE_WRITING_ROM ) ){ FsmUSBComm.EndTransfer(); return; }

                Boolean upgradeError = pcug_.DoUpgrade();
                FsmUSBComm.EndTransfer();

                if( upgradeError ){
                    FsmText.ShowErrorMessage( FsmText.ERROR_FAILED_UPGRADING_FIRMWARE , "Data Connection");
                    EndProgress();
                    RenewStatus( EnUpgradeState.STATE_IDLE );
                    return;
                }
                if( RenewStatus( EnUpgradeState.STATE_WAIT_USER_INPUT ) ){ return; }

                FsmText.ShowInformationMessage( FsmText.MESSAGE_UPDATE_SUCCEED_AND_RESTART , "Data Connection");
            }
            else //スプライサのバージョンが使用中のPCバージョンより新しい場合
            {
                if( RenewStatus( EnUpgradeState.STATE_WAIT_USER_INPUT ) ){ return; }

                FsmText.ShowInformationMessage( FsmText.MESSAGE_UPDATE_SKIPPED_AND_RESTART , "Data Connection");
            }
                // Cleared on both paths, so the next operation writes the ROM unless told
                // otherwise.
                isFirmwareUpgradeSkipped_ = false;

            // An interrupting attach event here stops the flow before the restart request.
            if( RenewStatus( EnUpgradeState.STATE_UPDATING ) ){ return; }

            pcug_.RequestRestart();
            if( !isInstructionUpdatedNeeded_ ){ RenewStatus( EnUpgradeState.STATE_IDLE ); return; }
            RenewStatus( EnUpgradeState.STATE_CHANGING_NORMAL_MODE );
        }


        /// <summary>
        /// Returns false at once when the shortcut's presence already matches the request.
        /// Otherwise it starts the CreateShortcut helper with four quoted arguments: folder, name,
        /// target executable, and true or false. It waits for the helper to exit and returns true
        /// only when the helper could not be started.
        /// </summary>
        private Boolean CreateOrDeleteShortcut( Boolean isCreateShortcut ){
            if( File.Exists( startupShortcutPath ) == isCreateShortcut ) return false;
            Process execCreateShortcut              = new Process();
            execCreateShortcut.StartInfo.FileName   = Path.GetDirectoryName( Application.ExecutablePath ) + "\\" + EXEC_CREATE_SHORTCUT;
            execCreateShortcut.StartInfo.Arguments  = "\"" + Path.GetDirectoryName( startupShortcutPath ) + "\" " +
                                                      "\"" + SHORTCUT_NAME + "\" " +
                                                      "\"" + Application.ExecutablePath + "\" " +
                                                      "\"" + (isCreateShortcut ? "true" : "false") + "\"";
            if( isWindows6_x ){
                execCreateShortcut.StartInfo.Verb   = OPTION_RUNAS;
            }
            try {
                execCreateShortcut.Start();
                execCreateShortcut.WaitForExit();
            } catch {
                return true;
            }
            return false;
        }
        #endregion
    }
}
