/*
 * Upgrades the firmware of a USB-attached device from a tab page, either by downloading a package
 * from the update server or by loading a local package file. It can also launch the PC
 * application's own updater and keep a logon startup shortcut. Both upgrade paths meet in
 * ExtractAndLoadData and StartUpdateFirmware. If the device is not yet in upgrade mode, the form
 * requests the switch, starts a 10-second timer and resumes in attachOnUpgradeMode when the device
 * reattaches. Each step records its phase through RenewStatus; the USB handlers may flag an
 * unexpected disconnection, which the next RenewStatus call consumes by returning true so the
 * caller aborts. Most helpers here return true on failure and false on success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;
using UsbModule;

namespace DATACONNECTION
{
	#region UpgradeForm
	public partial class TabFormUpgrade : Form, ITabPanel
	{
		/// <summary>
		/// Phases of an upgrade attempt; RenewStatus maps each one to status text and button
		/// enabling.
		/// </summary>
		private enum EnUpgradeState
		{
			STATE_IDLE,
			STATE_GETTING_INFORMATION,
			STATE_CHECKING,
			STATE_DOWNLOADING,
			STATE_LOADING_FILE,
			STATE_WRITING_ROM,
			STATE_CHANGING_UPDATE_MODE,
			STATE_WAIT_USER_INPUT,
			STATE_UPDATE_PC_SOFTWARE,
			/// <summary>
			/// Set by the USB handlers when the device attaches or detaches mid-operation;
			/// RenewStatus resets it to idle and reports it exactly once.
			/// </summary>
			STATE_INVALID_DISCONNECTION,
			/// <summary>
			/// Passed to RenewStatus to mean keep the current state and only refresh the display.
			/// </summary>
			STATE_VOID,
		}
		#region Constants
		/// <summary>
		/// The constructor reads the Common Startup value under this key to find the folder for the
		/// logon shortcut.
		/// </summary>
		private const string STARTUP_REGISTRY_PATH = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\User Shell Folders";
		private const string SELNODOR_FILE_EXTENTION = "*.selnodor;*.SELNODOR;*.fju;*.FJU";
		private const string SELNODOR_FILE_FILTER = @"open files (*.selnodor;*.SELNODOR;*.fju;*.FJU)|*.selnodor;*.SELNODOR;*.fju;*.FJU";
		/// <summary>
		/// Helper executable run from the application's own folder to create or delete a shortcut;
		/// CreateOrDeleteShortcut shows its argument order.
		/// </summary>
		private const string EXEC_CREATE_SHORTCUT = "CreateShortcut.exe";
		private const string EXEC_AUTO_UPDATE = "AutoUpdate.exe";
		/// <summary>
		/// Written into the updater's settings file as its update state.
		/// </summary>
		public const string STATE_AUTO_UPDATE = "AutoUpdate";
		private const string OPTION_RUNAS = "RunAs";
		/// <summary>
		/// How long StartUpdateFirmware waits for the device to reattach in upgrade mode before
		/// tmrModeChangeTimeout_Tick gives up.
		/// </summary>
		private const int TIMEOUT_MODE_CHANGE = 10000; //[ms]
		#endregion

		#region designer
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblUpgradeOverInternet;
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
		private System.Windows.Forms.Panel pnlFirmwareInformation;
		private System.Windows.Forms.Label lblSizeSplicer;
		private System.Windows.Forms.Label lblDateSplicer;
		private System.Windows.Forms.Label lblVersionSplicer;
		private System.Windows.Forms.Label lblFirmwareSize;
		private System.Windows.Forms.Label lblFirmwareDate;
		private System.Windows.Forms.Label lblFirmwareVersion;
		private System.Windows.Forms.CheckBox cbxStartupCheck;
		private System.Windows.Forms.Button btnCheckUpdate;
		private System.Windows.Forms.ToolStripStatusLabel lblDebugState;
		private System.Windows.Forms.Label lblFirmwareInformation;
		private System.Windows.Forms.ToolStripStatusLabel lblDebugFileInfo;
		private System.Windows.Forms.Panel panelInformationCheck;
		/// <summary>
		/// Current phase; changed only through RenewStatus, except for the reset in
		/// TabFormUpdate_Load.
		/// </summary>
		private EnUpgradeState upgradeState_;
        private TabPage tabPage_;
		/// <summary>
		/// Both timers are Windows Forms timers, so Tick runs on the UI thread; this one bounds the
		/// wait for upgrade mode.
		/// </summary>
		Timer tmrModeChangeTimeout_ = new Timer();
		/// <summary>
		/// One-shot delay before the boot-time update check.
		/// </summary>
		Timer updateTimer_ = new Timer();
		/// <summary>
		/// Host callbacks set by the constructor; CloseMainForm is called after a logon-started
		/// check that downloads nothing and after the PC updater is launched.
		/// </summary>
		public DelSelectTab SelectTabPage = null;
		public DelCloseMainForm CloseMainForm = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The texts and fonts set here are replaced by ConfigureFormText, and
		/// panel sizes and horizontal positions are replaced by pnlMain_Resize.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlDownloadAndInstall = new System.Windows.Forms.Panel();
			this.btnDownloadAndUpgrade = new System.Windows.Forms.Button();
			this.lblFirmwareInformation = new System.Windows.Forms.Label();
			this.pnlFirmwareInformation = new System.Windows.Forms.Panel();
			this.btnCheckUpdate = new System.Windows.Forms.Button();
			this.cbxStartupCheck = new System.Windows.Forms.CheckBox();
			this.lblSizeSplicer = new System.Windows.Forms.Label();
			this.lblDateSplicer = new System.Windows.Forms.Label();
			this.lblVersionSplicer = new System.Windows.Forms.Label();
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
			this.panelInformationCheck = new System.Windows.Forms.Panel();
			this.pnlDownloadAndInstall.SuspendLayout();
			this.pnlFirmwareInformation.SuspendLayout();
			this.pnlMain.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.pnlInstallFromFile.SuspendLayout();
			this.panelInformationCheck.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlDownloadAndInstall
			// 
			this.pnlDownloadAndInstall.AutoSize = true;
			this.pnlDownloadAndInstall.BackColor = System.Drawing.SystemColors.Control;
			this.pnlDownloadAndInstall.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlDownloadAndInstall.Controls.Add(this.panelInformationCheck);
			this.pnlDownloadAndInstall.Controls.Add(this.btnDownloadAndUpgrade);
			this.pnlDownloadAndInstall.Controls.Add(this.lblFirmwareInformation);
			this.pnlDownloadAndInstall.Controls.Add(this.pnlFirmwareInformation);
			this.pnlDownloadAndInstall.Controls.Add(this.lblUpgradeOverInternet);
			this.pnlDownloadAndInstall.Location = new System.Drawing.Point(21, 12);
			this.pnlDownloadAndInstall.Name = "pnlDownloadAndInstall";
			this.pnlDownloadAndInstall.Size = new System.Drawing.Size(942, 307);
			this.pnlDownloadAndInstall.TabIndex = 6;
			// 
			// btnDownloadAndUpgrade
			// 
			this.btnDownloadAndUpgrade.Enabled = false;
			this.btnDownloadAndUpgrade.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnDownloadAndUpgrade.Location = new System.Drawing.Point(140, 215);
			this.btnDownloadAndUpgrade.Name = "btnDownloadAndUpgrade";
			this.btnDownloadAndUpgrade.Size = new System.Drawing.Size(659, 40);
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
			this.pnlFirmwareInformation.Controls.Add(this.lblSizeSplicer);
			this.pnlFirmwareInformation.Controls.Add(this.lblDateSplicer);
			this.pnlFirmwareInformation.Controls.Add(this.lblVersionSplicer);
			this.pnlFirmwareInformation.Controls.Add(this.lblFirmwareSize);
			this.pnlFirmwareInformation.Controls.Add(this.lblFirmwareDate);
			this.pnlFirmwareInformation.Controls.Add(this.lblFirmwareVersion);
			this.pnlFirmwareInformation.Location = new System.Drawing.Point(140, 62);
			this.pnlFirmwareInformation.Name = "pnlFirmwareInformation";
			this.pnlFirmwareInformation.Size = new System.Drawing.Size(659, 94);
			this.pnlFirmwareInformation.TabIndex = 10;
			// 
			// btnCheckUpdate
			// 
			this.btnCheckUpdate.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnCheckUpdate.Location = new System.Drawing.Point(419, 3);
			this.btnCheckUpdate.Name = "btnCheckUpdate";
			this.btnCheckUpdate.Size = new System.Drawing.Size(240, 29);
			this.btnCheckUpdate.TabIndex = 8;
			this.btnCheckUpdate.Text = "Search for a new firmware update";
			this.btnCheckUpdate.UseVisualStyleBackColor = true;
			// 
			// cbxStartupCheck
			// 
			this.cbxStartupCheck.AutoSize = true;
			this.cbxStartupCheck.BackColor = System.Drawing.SystemColors.Control;
			this.cbxStartupCheck.Checked = true;
			this.cbxStartupCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxStartupCheck.FlatAppearance.BorderSize = 0;
			this.cbxStartupCheck.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbxStartupCheck.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbxStartupCheck.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.cbxStartupCheck.Location = new System.Drawing.Point(3, 7);
			this.cbxStartupCheck.Name = "cbxStartupCheck";
			this.cbxStartupCheck.Size = new System.Drawing.Size(367, 23);
			this.cbxStartupCheck.TabIndex = 9;
			this.cbxStartupCheck.Text = "Check the fimrware information automaticaly";
			this.cbxStartupCheck.UseVisualStyleBackColor = false;
			// 
			// lblSizeSplicer
			// 
			this.lblSizeSplicer.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblSizeSplicer.BackColor = System.Drawing.Color.White;
			this.lblSizeSplicer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblSizeSplicer.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSizeSplicer.Location = new System.Drawing.Point(417, 50);
			this.lblSizeSplicer.Name = "lblSizeSplicer";
			this.lblSizeSplicer.Size = new System.Drawing.Size(180, 30);
			this.lblSizeSplicer.TabIndex = 11;
			this.lblSizeSplicer.Text = "-";
			this.lblSizeSplicer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblDateSplicer
			// 
			this.lblDateSplicer.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblDateSplicer.BackColor = System.Drawing.Color.White;
			this.lblDateSplicer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblDateSplicer.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDateSplicer.Location = new System.Drawing.Point(238, 50);
			this.lblDateSplicer.Name = "lblDateSplicer";
			this.lblDateSplicer.Size = new System.Drawing.Size(180, 30);
			this.lblDateSplicer.TabIndex = 10;
			this.lblDateSplicer.Text = "-";
			this.lblDateSplicer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblVersionSplicer
			// 
			this.lblVersionSplicer.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblVersionSplicer.BackColor = System.Drawing.Color.White;
			this.lblVersionSplicer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblVersionSplicer.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblVersionSplicer.Location = new System.Drawing.Point(59, 50);
			this.lblVersionSplicer.Name = "lblVersionSplicer";
			this.lblVersionSplicer.Size = new System.Drawing.Size(180, 30);
			this.lblVersionSplicer.TabIndex = 9;
			this.lblVersionSplicer.Text = "-";
			this.lblVersionSplicer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblFirmwareSize
			// 
			this.lblFirmwareSize.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.lblFirmwareSize.BackColor = System.Drawing.Color.LightSteelBlue;
			this.lblFirmwareSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblFirmwareSize.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFirmwareSize.Location = new System.Drawing.Point(417, 19);
			this.lblFirmwareSize.Name = "lblFirmwareSize";
			this.lblFirmwareSize.Size = new System.Drawing.Size(180, 32);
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
			this.lblFirmwareDate.Location = new System.Drawing.Point(238, 19);
			this.lblFirmwareDate.Name = "lblFirmwareDate";
			this.lblFirmwareDate.Size = new System.Drawing.Size(180, 32);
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
			this.lblFirmwareVersion.Location = new System.Drawing.Point(59, 19);
			this.lblFirmwareVersion.Name = "lblFirmwareVersion";
			this.lblFirmwareVersion.Size = new System.Drawing.Size(180, 32);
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
			this.pnlMain.Size = new System.Drawing.Size(984, 573);
			this.pnlMain.TabIndex = 7;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar,
            this.lblStatus,
            this.lblDebugFileInfo,
            this.lblDebugState});
			this.statusStrip1.Location = new System.Drawing.Point(0, 551);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(984, 22);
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
			this.lblDebugState.Size = new System.Drawing.Size(767, 17);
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
			this.pnlInstallFromFile.Location = new System.Drawing.Point(21, 356);
			this.pnlInstallFromFile.Name = "pnlInstallFromFile";
			this.pnlInstallFromFile.Size = new System.Drawing.Size(942, 217);
			this.pnlInstallFromFile.TabIndex = 8;
			// 
			// btnUpgradeFromFile
			// 
			this.btnUpgradeFromFile.Enabled = false;
			this.btnUpgradeFromFile.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.btnUpgradeFromFile.Location = new System.Drawing.Point(140, 62);
			this.btnUpgradeFromFile.Name = "btnUpgradeFromFile";
			this.btnUpgradeFromFile.Size = new System.Drawing.Size(659, 40);
			this.btnUpgradeFromFile.TabIndex = 9;
			this.btnUpgradeFromFile.Text = "Upgrade from File";
			this.btnUpgradeFromFile.UseVisualStyleBackColor = true;
			// 
			// lblNoticeUpgrade
			// 
			this.lblNoticeUpgrade.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblNoticeUpgrade.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblNoticeUpgrade.Location = new System.Drawing.Point(140, 122);
			this.lblNoticeUpgrade.Name = "lblNoticeUpgrade";
			this.lblNoticeUpgrade.Size = new System.Drawing.Size(659, 80);
			this.lblNoticeUpgrade.TabIndex = 2;
			this.lblNoticeUpgrade.Text = "Use this function if the PC cannot access to the internet site.\r\nThe latest firmw" +
				"are update file is necessary.\r\nPlease receive it from the distributor before usi" +
				"ng this function.";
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
			// panelInformationCheck
			// 
			this.panelInformationCheck.Controls.Add(this.btnCheckUpdate);
			this.panelInformationCheck.Controls.Add(this.cbxStartupCheck);
			this.panelInformationCheck.Location = new System.Drawing.Point(140, 159);
			this.panelInformationCheck.Name = "panelInformationCheck";
			this.panelInformationCheck.Size = new System.Drawing.Size(659, 38);
			this.panelInformationCheck.TabIndex = 13;
			// 
			// TabFormUpgrade
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(985, 573);
			this.Controls.Add(this.pnlMain);
			this.Name = "TabFormUpgrade";
			this.Text = "PCUG";
			this.Load += new System.EventHandler(this.TabFormUpdate_Load);
			this.pnlDownloadAndInstall.ResumeLayout(false);
			this.pnlDownloadAndInstall.PerformLayout();
			this.pnlFirmwareInformation.ResumeLayout(false);
			this.pnlMain.ResumeLayout(false);
			this.pnlMain.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.pnlInstallFromFile.ResumeLayout(false);
			this.pnlInstallFromFile.PerformLayout();
			this.panelInformationCheck.ResumeLayout(false);
			this.panelInformationCheck.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties and fields
		/// <summary>
		/// Starts with a backslash so it can be appended directly to a folder path; the name
		/// depends on whether the current configuration is unknown.
		/// </summary>
		private string SHORTCUT_NAME
		{
			get
			{
				if (!CurrentConfig.IsUnknown)
				{
					return "\\" + FsmText.APPLICATION_NAME + ".lnk";
				}
				else
				{
					return "\\Data Connection " + FsmText.APP_NAME_UNK + ".lnk";
				}
			}
		}
		/// <summary>
		/// Every shortcut name the application may have created, used to detect an existing startup
		/// entry and to remove entries that differ from SHORTCUT_NAME.
		/// </summary>
		private string[] SHORTCUT_NAME_ALL
		{
			get
			{
				string[] names = { "\\Data Connection " + FsmText.APP_NAME_61S + ".lnk",
								   "\\Data Connection " + FsmText.APP_NAME_62S + ".lnk",
								   "\\Data Connection " + FsmText.APP_NAME_UNK + ".lnk" };
				return names;
			}
		}
		private string EXEC_PC_APPLICATION
		{
			get
			{
				return Path.GetFileName(Application.ExecutablePath);
			}
		}
		/// <summary>
		/// True only for Windows major version 6; only then are the helper processes started with
		/// the RunAs verb, which requests elevation.
		/// </summary>
		private bool isWindows6_x
		{
			get
			{
				return Environment.OSVersion.Version.Major.Equals(6);
			}
		}

		/// <summary>
		/// Runs GetUpdateInformationAsync off the UI thread for manual checks; the boot check calls
		/// the same handlers directly instead.
		/// </summary>
		private BackgroundWorker asyncInformationChecker = null;
		/// <summary>
		/// Holds the loaded package and the attached device's firmware details and performs the
		/// write; its progress events drive progressBar.
		/// </summary>
		private Pcug pcug_ = null;
		/// <summary>
		/// Downloads firmware packages asynchronously; progress and completion arrive through the
		/// handlers wired in the constructor.
		/// </summary>
		private WebClient webClient = null;
		public Panel mainPanel
		{
			get
			{
				return pnlMain;
			}
		}
		public TabPage tabPage
		{
			get
			{
				return tabPage_;
			}
			set
			{
				tabPage_ = value;
			}
		}
		private bool isStartUp_ = false;
		/// <summary>
		/// Set through SetStartUp by the main form; when true, the application closes after a boot
		/// check that starts no download.
		/// </summary>
		private bool isStartUp
		{
			get
			{
				return isStartUp_;
			}
		}
		public void SetStartUp()
		{
			isStartUp_ = true;
		}

		private string urlUpdateServer_ = null;
		private string urlUpdateServer
		{
			get
			{
				return urlUpdateServer_;
			}
		}
		private string locationUpdateInformation_ = null;
		/// <summary>
		/// Full address of the update information: the server, the configured location and the
		/// urlDummy query suffix.
		/// </summary>
		public string urlUpdateInformation
		{
			get
			{
				return urlUpdateServer + locationUpdateInformation_ + urlDummy;
			}
		}
		private string startupShortcutPath_ = null;
		public string startupShortcutPath
		{
			get
			{
				return startupShortcutPath_;
			}
		}
		/// <summary>
		/// A question mark followed by the local time as two-digit year, month, day, 12-hour hour,
		/// minute and second, so requests made in different seconds use different URLs.
		/// </summary>
		private string urlDummy
		{
			get
			{
				return DateTime.Now.ToString("?yyMMddhhmmss");
			}
		}
		/// <summary>
		/// True only for the boot-time check; it makes AfterGettingUpdateInformation honour the
		/// recorded versions and consider an automatic firmware offer.
		/// </summary>
		private bool isFirstCheck_;
		/// <summary>
		/// Enables the network error message for one manual check; GetUpdateInformationAsync clears
		/// it afterwards.
		/// </summary>
		private bool isErrorMessageEnable_;
		
		/// <summary>
		/// When set, attachOnUpgradeMode starts the download after the mode switch instead of
		/// writing the package that is already loaded.
		/// </summary>
		private bool isDownloadNeeded_;
		/// <summary>
		/// Set once the version comparison has passed or been accepted, so StartUpdateFirmware does
		/// not ask again; both flags are cleared at the start of each attempt.
		/// </summary>
		private bool isVersionConfirmed_;
		private bool isCautionConfirmed_;
		#endregion

		#region Constructor
		/// <summary>
		/// Wires USB, button, worker, download and upgrader events, reads server settings from the
		/// INI file and reconciles the startup shortcut before the form is shown.
		/// </summary>
		public TabFormUpgrade(DelSelectTab delSelectTab, DelCloseMainForm delCloseMainForm)
		{
			InitializeComponent();

			Text = FsmText.TAB_CAPTION_UPDATE;

			pcug_ = new Pcug();
			webClient = new WebClient();
			ConfigureFormText();

			FsmUSBComm.AttachUsbOnNormalMode += new DelUsbAttachforTab(attachOnNormalMode);
			FsmUSBComm.AttachUsbOnPcugMode += new DelUsbAttach(attachOnUpgradeMode);
			pnlMain.Resize += new EventHandler(pnlMain_Resize);
			btnUpgradeFromFile.Click += new EventHandler(UpgradeFromFile);
			btnDownloadAndUpgrade.Click += new EventHandler(DownloadAndUpgrade);
			btnCheckUpdate.Click += new EventHandler(CheckUpdate);
			asyncInformationChecker = new BackgroundWorker();
			asyncInformationChecker.DoWork += new DoWorkEventHandler(GetUpdateInformationAsync);
			asyncInformationChecker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AfterGettingUpdateInformation);
			webClient.DownloadDataCompleted += new DownloadDataCompletedEventHandler(webClient_DownloadDataCompleted);
			webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);

			VersionManager.ShowUpdateInformation += new DelShowUpdateInformation(ShowUpdateInformation);

			urlUpdateServer_ = IniFile.SelnodorServerName.value;
			locationUpdateInformation_ = IniFile.locationUpdateInformation.value;

			// Opened read-only; the Common Startup value with SHORTCUT_NAME appended gives
			// startupShortcutPath.
			RegistryKey regStartupFolder = Registry.LocalMachine.OpenSubKey(STARTUP_REGISTRY_PATH, false);
			startupShortcutPath_ = regStartupFolder.GetValue("Common Startup", null).ToString() + SHORTCUT_NAME;
			regStartupFolder.Close();

			{
				bool isShortcutFound = false;
				// A shortcut under any of the known names counts as the startup check being
				// enabled.
				for (int i = 0; i < SHORTCUT_NAME_ALL.Length; i++)
				{
					if (File.Exists(Path.GetDirectoryName(startupShortcutPath) + SHORTCUT_NAME_ALL[i]))
					{
						isShortcutFound = true;
						break;
					}
				}
				SavedConfiguration.isStartUpCheckEnabled = isShortcutFound;
				cbxStartupCheck.Checked = SavedConfiguration.isStartUpCheckEnabled;
				// Attached only after the initial Checked assignment, so that assignment does not
				// run the shortcut helper.
				cbxStartupCheck.CheckedChanged += new EventHandler(cbxStartupCheck_CheckedChanged);
				
				if(isShortcutFound)
				{
					// Creates the shortcut under the current name when only an older name existed;
					// CreateOrDeleteShortcut returns at once if it already exists.
					CreateOrDeleteShortcut(true);
				}

				// Removes every other known name, leaving only the one whose file name matches
				// SHORTCUT_NAME.
				for(int i = 0; i < SHORTCUT_NAME_ALL.Length; i++)
				{
					if (Path.GetFileName(startupShortcutPath) != Path.GetFileName(SHORTCUT_NAME_ALL[i]))
					{
						DeleteShortcut(SHORTCUT_NAME_ALL[i]);
					}
				}
			}

			pcug_.StartProgress += new DelStartProgress(StartProgress);
			pcug_.ReportProgress += new DelReportProgress(ReportProgress);
			pcug_.EndProgress += new DelEndProgress(EndProgress);
			// Status text from the upgrader is ignored; this form sets its own status in
			// RenewStatus.
			pcug_.ChangeStatus += new DelChangeStatus(delegate(string text, object color) { return; });

			FormMain.SetStartup += new DelSetStartup(SetStartUp);

			tmrModeChangeTimeout_.Tick += new EventHandler(tmrModeChangeTimeout_Tick);

			this.SelectTabPage = delSelectTab;
			this.CloseMainForm = delCloseMainForm;
		}

		/// <summary>
		/// Replaces the designer texts and fonts with the localized ones from FsmText.
		/// </summary>
		private void ConfigureFormText()
		{
			lblUpgradeOverInternet.Text = FsmText.LABEL_UPGRADE_OVER_INTERNET;
			lblUpdateFromFile.Text = FsmText.LABEL_UPGRADE_FROM_FILE;
			lblNoticeUpgrade.Text = FsmText.LABEL_NOTICE_UPGRADE;
			lblFirmwareInformation.Text = FsmText.LABEL_FIRMWARE_INFORMAITON;
			lblFirmwareVersion.Text = FsmText.LABEL_LATEST_VERSION;
			lblFirmwareDate.Text = FsmText.LABEL_DATE;
			lblFirmwareSize.Text = FsmText.LABEL_SIZE;
			btnDownloadAndUpgrade.Text = FsmText.BUTTON_DOWNLOAD_AND_UPGRADE;
			btnUpgradeFromFile.Text = FsmText.BUTTON_UPGRADE_FROM_FILE;
			btnCheckUpdate.Text = FsmText.BUTTON_CHECK_UPDATE;
			cbxStartupCheck.Text = FsmText.LABEL_CHECK_VERSION_AT_LOGON;

			lblUpgradeOverInternet.Font = FsmText.FONT_LABEL_LARGE;
			lblUpdateFromFile.Font = FsmText.FONT_LABEL_LARGE;
			lblNoticeUpgrade.Font = FsmText.FONT_LABEL_UPGRADE;
			lblFirmwareInformation.Font = FsmText.FONT_LABEL_MIDDLE;
			lblFirmwareVersion.Font = FsmText.FONT_LABEL_INFORMATION;
			lblFirmwareDate.Font = FsmText.FONT_LABEL_INFORMATION;
			lblFirmwareSize.Font = FsmText.FONT_LABEL_INFORMATION;
			btnDownloadAndUpgrade.Font = FsmText.FONT_BUTTON_UPGRADE;
			btnUpgradeFromFile.Font = FsmText.FONT_BUTTON_UPGRADE;
			btnCheckUpdate.Font = FsmText.FONT_BUTTON_DEFAULT;
			cbxStartupCheck.Font = FsmText.FONT_LABEL_CHECKBOX;

			if (FsmText.isJapanese)
			{
				// Japanese text moves the heading 5 pixels lower.
				lblFirmwareInformation.Top += 5;
			}
		}

		#endregion
		#region Event handlers
		/// <summary>
		/// Fires when the device has not reattached in upgrade mode within TIMEOUT_MODE_CHANGE. If
		/// a disconnection was flagged, RenewStatus returns true after going idle, so only the USB
		/// error is shown. Otherwise the mode request is reported as failed and the form goes idle.
		/// </summary>
		private void tmrModeChangeTimeout_Tick(object sender, EventArgs e)
		{
			tmrModeChangeTimeout_.Stop();
			if (RenewStatus(EnUpgradeState.STATE_WAIT_USER_INPUT))
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_USB_CONNECTION, "Data Connection");
				return;
			}

			FsmText.ShowErrorMessage(FsmText.ERROR_REQUEST_UPGRADE_MODE, "Data Connection");
			RenewStatus(EnUpgradeState.STATE_IDLE);
		}

		/// <summary>
		/// Lays out the panels once before the first display, then schedules the boot check unless
		/// the INI setting disables it.
		/// </summary>
		private void TabFormUpdate_Load(object sender, EventArgs e)
		{
			pnlMain_Resize(null, null);
			upgradeState_ = EnUpgradeState.STATE_IDLE;
			if (!IniFile.NoCheckOnBoot.value)
			{
				CheckUpdateInformationOnBoot();
			}
		}
		/// <summary>
		/// Arms updateTimer_ for one tick after 1000 ms; isFirstCheck_ selects the boot-time rules
		/// in AfterGettingUpdateInformation.
		/// </summary>
		public void CheckUpdateInformationOnBoot()
		{
			isFirstCheck_ = true;
			updateTimer_.Tick += new EventHandler(updateTimer_Tick);
			updateTimer_.Interval = 1000;
			updateTimer_.Start();
		}
		/// <summary>
		/// Stops the timer so the check runs once, then calls the worker's handlers directly on the
		/// UI thread. Their Invoke calls run inline, and the form does not respond until
		/// GetUpdateInformation returns.
		/// </summary>
		private void updateTimer_Tick(object sender, EventArgs e)
		{
			updateTimer_.Stop();
			GetUpdateInformationAsync(null, null);
			AfterGettingUpdateInformation(null, null);
		}
		/// <summary>
		/// Splits pnlMain into two stacked panels with 12-pixel margins and centres each child
		/// horizontally. For a 984×573 pnlMain at (0,0), the upper panel sits at (12,12), 960 wide
		/// and 573/2−24 = 262 high. The lower panel starts at 12+262+12 = 286 and is 286−36 = 250
		/// high, and a 659-wide button lands at x = (960−659)/2 = 150.
		/// </summary>
		private void pnlMain_Resize(object sender, EventArgs e)
		{
			pnlDownloadAndInstall.Location = pnlMain.Location + new Size(12, 12);
			pnlDownloadAndInstall.Width = pnlMain.Width - 24;
			pnlDownloadAndInstall.Height = pnlMain.Height / 2 - 24;
			pnlInstallFromFile.Location = new Point(pnlDownloadAndInstall.Left,
				pnlDownloadAndInstall.Bottom + 12);
			pnlInstallFromFile.Width = pnlDownloadAndInstall.Width;
			pnlInstallFromFile.Height = pnlMain.Height / 2 - 36;
			foreach (Control control in pnlDownloadAndInstall.Controls)
			{
				control.Location = new Point((pnlDownloadAndInstall.Width - control.Width) / 2,
											 control.Location.Y);
			}
			foreach (Control control in pnlInstallFromFile.Controls)
			{
				control.Location = new Point((pnlInstallFromFile.Width - control.Width) / 2,
											 control.Location.Y);
			}
		}
		/// <summary>
		/// Called from VersionManager, possibly off the UI thread; Invoke marshals the label
		/// updates and DoEvents lets them paint.
		/// </summary>
		private void ShowUpdateInformation(VersionManager.StInfoFirmware infoSplicer)
		{
			this.Invoke(new DelTouchControl(
			delegate {
				lblVersionSplicer.Text = infoSplicer.version;
				lblDateSplicer.Text = infoSplicer.date;
				lblSizeSplicer.Text = infoSplicer.size;
			}));
			Application.DoEvents();
		}
		/// <summary>
		/// Runs on the worker thread for manual checks, so state changes go through Invoke.
		/// GetUpdateInformation returns true on a connection error, which is shown only when a
		/// manual check enabled messages.
		/// </summary>
		private void GetUpdateInformationAsync(object sender, DoWorkEventArgs e)
		{
			this.Invoke(new DelTouchControl(delegate { RenewStatus(EnUpgradeState.STATE_GETTING_INFORMATION); }));
			bool isConnectionError = VersionManager.GetUpdateInformation(urlUpdateInformation);
			if (isErrorMessageEnable_)
			{
				if (isConnectionError)
				{
					FsmText.ShowErrorMessage(FsmText.ERROR_NETWORK_CONNECTION, "Data Connection");
				}
			}
			isErrorMessageEnable_ = false;
			this.Invoke(new DelTouchControl(delegate { RenewStatus(EnUpgradeState.STATE_IDLE); }));
		}
		/// <summary>
		/// A newer PC application takes priority over firmware. A manual check always offers it;
		/// the boot check offers it only when CompareVersion is positive against cancelVerPC.
		/// Storing the version there keeps the same version from being offered at every logon.
		/// </summary>
		private void AfterGettingUpdateInformation(object sender, RunWorkerCompletedEventArgs e)
		{
			bool isDownloaded = false;
			if (VersionManager.isNewerPcSoftwareFound)
			{
				if (!isFirstCheck_ || VersionManager.CompareVersion(VersionManager.lastPcApllicationVersion, IniFile.cancelVerPC.value) > 0)
				{
					IniFile.cancelVerPC.value = VersionManager.lastPcApllicationVersion;
					RenewStatus(EnUpgradeState.STATE_UPDATE_PC_SOFTWARE);
					if (FsmText.ShowQuestionMessage(FsmText.MESSAGE_UPDATE_ITSSELF, FsmText.MESSAGE_NEW_PC_APPLICATION_FOUND))
					{
						UpdatePcSoftware();
					}
				}
			}
			else if (isFirstCheck_
				&& IniFile.cancelVerSplicer.value != ""
				&& cbxStartupCheck.Checked
				&& VersionManager.CompareVersion(VersionManager.lastFirmwareVersion, IniFile.cancelVerSplicer.value) > 0)
			{
				// The automatic firmware offer at boot needs a recorded firmware version, the
				// startup checkbox and a newer latest version. The latest version is recorded
				// before asking, so a declined version is not offered again.
				IniFile.cancelVerSplicer.value = VersionManager.lastFirmwareVersion;
				isDownloaded = StartDownloadAndUpgrade(FsmText.LABEL_MODEL_61S);
				if (isDownloaded)
				{
					// With the download under way, only the display is refreshed, so the running
					// state is kept and the main form stays open.
					RenewStatus();
					return;
				}
			}
			RenewStatus(EnUpgradeState.STATE_IDLE);
			// A logon-started instance with nothing to download closes the application.
			if (isStartUp && !isDownloaded) 
			{
				CloseMainForm(); 
			}
		}
		/// <summary>
		/// Asks the user while in WAIT_USER_INPUT. On yes it returns to idle and runs
		/// DownloadAndUpgrade on the UI thread, returning true so the caller leaves the state
		/// alone.
		/// </summary>
		private bool StartDownloadAndUpgrade(string model)
		{
			bool isDownloaded = false;
			RenewStatus( EnUpgradeState.STATE_WAIT_USER_INPUT );
			if ( FsmText.ShowQuestionMessage( FsmText.MESSAGE_NEW_FIRMWARE_FOUND_AND_ASK(model),"Data Connection" ) )
			{
			    RenewStatus( EnUpgradeState.STATE_IDLE );
			    isDownloaded = true;
				this.Invoke( new DelTouchControl( delegate { DownloadAndUpgrade( null,null ); } ) );
			}
			return isDownloaded;
		}
		/// <summary>
		/// Called by the upgrader and the download; sets the new range and resets the bar to its
		/// minimum.
		/// </summary>
		private void StartProgress(int min, int max, string status)
		{
			progressBar.Minimum = min;
			progressBar.Maximum = max;
			progressBar.Value = progressBar.Minimum;
			Application.DoEvents();
		}
		private void ReportProgress(int progress)
		{
			progressBar.Value = progress;
			Application.DoEvents();
		}
		/// <summary>
		/// Restores the default 0 to 100 range with the bar empty.
		/// </summary>
		private void EndProgress()
		{
			progressBar.Minimum = 0;
			progressBar.Maximum = 100;
			progressBar.Value = 0;
			Application.DoEvents();
		}

		/// <summary>
		/// Handles the device attaching or detaching in normal mode. A detach while switching to
		/// upgrade mode is expected and ignored, while an attach in normal mode during the switch
		/// means the switch failed. Any other change outside idle and PC software update is flagged
		/// for the next RenewStatus call.
		/// </summary>
		private void attachOnNormalMode(bool isAttaching, bool attachmodel)
		{
			FsmParam.SetInfoUpgradeMode("");
			// Records the device's firmware version only if none has been recorded yet.
			if (isAttaching) WriteFirmwareVersion(false);
			if ((!isAttaching) && upgradeState_.Equals(EnUpgradeState.STATE_CHANGING_UPDATE_MODE))
			{
				return;
			}
			if (isAttaching && upgradeState_.Equals(EnUpgradeState.STATE_CHANGING_UPDATE_MODE))
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_REQUEST_UPGRADE_MODE, "Data Connection");
				RenewStatus(EnUpgradeState.STATE_IDLE);
				return;
			}
			if (upgradeState_.Equals(EnUpgradeState.STATE_UPDATE_PC_SOFTWARE)) 
			{
				return;
			}
			if (!upgradeState_.Equals(EnUpgradeState.STATE_IDLE))
			{
				RenewStatus(EnUpgradeState.STATE_INVALID_DISCONNECTION);
				return;
			}
			RenewStatus(EnUpgradeState.STATE_VOID);
		}
		/// <summary>
		/// Handles an attach or detach in upgrade mode; GetModelAndVersion returning true is
		/// treated as a communication failure. When the switch requested by StartUpdateFirmware
		/// completes, the timeout is stopped and the attempt continues with either the download or
		/// the write.
		/// </summary>
		private void attachOnUpgradeMode(bool isAttaching)
		{
			if (isAttaching && pcug_.GetModelAndVersion())
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_COMMUNICATION, "Data Connection");
				RenewStatus(EnUpgradeState.STATE_IDLE);
				return;
			}
			if (isAttaching) WriteFirmwareVersion(true);
			if (isAttaching) FsmParam.SetInfoUpgradeMode(pcug_.currentFirmware.modelName);
			else FsmParam.SetInfoUpgradeMode("");
			if (isAttaching && upgradeState_.Equals(EnUpgradeState.STATE_CHANGING_UPDATE_MODE))
			{
				tmrModeChangeTimeout_.Stop();
				if (isDownloadNeeded_)
				{
					// True from StartDownloadFirmware means it already reported and ended the
					// attempt.
					if (StartDownloadFirmware()) return;
				}
				else
				{
					StartUpgradingSplicer();
				}
			}
			else if (upgradeState_.Equals(EnUpgradeState.STATE_UPDATE_PC_SOFTWARE))
			{
				return;
			}
			else if (!upgradeState_.Equals(EnUpgradeState.STATE_IDLE))
			{
				RenewStatus(EnUpgradeState.STATE_INVALID_DISCONNECTION);
				return;
			}
			else
			{
				RenewStatus(EnUpgradeState.STATE_VOID);
				FsmUSBComm.ShowMessageIfImproperModel();
			}
		}
		/// <summary>
		/// Fills an empty cancelVerSplicer with the attached device's firmware version, taken from
		/// the upgrader in upgrade mode or from FsmParam in normal mode.
		/// </summary>
		private void WriteFirmwareVersion(bool isPcug)
		{
			if (IniFile.cancelVerSplicer.value == "")
			{
				IniFile.cancelVerSplicer.value = isPcug ? pcug_.currentFirmware.version : FsmParam.firmVersion;
			}
		}
        
		/// <summary>
		/// Sets the phase (unless STATE_VOID is passed), then updates the status text, debug label,
		/// the shared isDoingUpgrade flag and button enabling. Returns true only when a flagged
		/// disconnection was pending. In that case the state is reset to idle, the recursive call
		/// refreshes the display, and the caller must abort. Example: the device is unplugged
		/// during a download, so RenewStatus(STATE_CHECKING) in webClient_DownloadDataCompleted
		/// returns true and the USB error is shown.
		/// </summary>
		private bool RenewStatus(EnUpgradeState state = EnUpgradeState.STATE_VOID)
		{
			if (upgradeState_.Equals(EnUpgradeState.STATE_INVALID_DISCONNECTION))
			{
				upgradeState_ = EnUpgradeState.STATE_IDLE;
				RenewStatus(EnUpgradeState.STATE_IDLE);
				return true;
			}

			if (!state.Equals(EnUpgradeState.STATE_VOID))
			{
				upgradeState_ = state;
			}

			switch (upgradeState_)
			{
				// These phases clear the status text, the listed active phases show their message,
				// and STATE_GETTING_INFORMATION keeps the previous text.
				case EnUpgradeState.STATE_IDLE: /* FALLTHROUGH */
				case EnUpgradeState.STATE_WAIT_USER_INPUT:
				case EnUpgradeState.STATE_UPDATE_PC_SOFTWARE:
					lblDebugFileInfo.Text = "";
					lblStatus.Text = "";
					break;
				case EnUpgradeState.STATE_DOWNLOADING:
					lblStatus.Text = FsmText.STATUS_DOWNLOADING1;
					break;
				case EnUpgradeState.STATE_LOADING_FILE:
					lblStatus.Text = FsmText.STATUS_LOADING_FILE;
					break;
				case EnUpgradeState.STATE_CHECKING:
					lblStatus.Text = FsmText.STATUS_CHECKING;
					break;
				case EnUpgradeState.STATE_WRITING_ROM:
					lblStatus.Text = FsmText.STATUS_UPGRADING;
					break;
				case EnUpgradeState.STATE_CHANGING_UPDATE_MODE:
					lblStatus.Text = FsmText.STATUS_CHANGING_UPGRADE_MODE;
					break;
			}
			lblDebugState.Text = upgradeState_.ToString();
			// Idle, fetching information and PC software update do not count as an upgrade in
			// progress.
			CurrentConfig.isDoingUpgrade = !(upgradeState_.Equals(EnUpgradeState.STATE_IDLE) 
				|| upgradeState_.Equals(EnUpgradeState.STATE_GETTING_INFORMATION)
				|| upgradeState_.Equals(EnUpgradeState.STATE_UPDATE_PC_SOFTWARE));
			bool isIdle = upgradeState_.Equals(EnUpgradeState.STATE_IDLE);
			// Both upgrade buttons need the form to be idle and a device to be attached.
			this.Invoke(new DelTouchControl(delegate {
			                                	cbxStartupCheck.Enabled = isIdle;
			                                	btnCheckUpdate.Enabled = isIdle;
			                                	btnDownloadAndUpgrade.Enabled = isIdle && FsmUSBComm.isAttached;
			                                	btnUpgradeFromFile.Enabled = isIdle && FsmUSBComm.isAttached;
			                                }));
			Application.DoEvents();
			return false;
		}
		#endregion
		#region Other methods
		/// <summary>
		/// Runs the shortcut helper for the new check state. If the helper cannot start, the check
		/// is flipped back, which re-enters this handler; there CreateOrDeleteShortcut returns
		/// false at once because the shortcut file already matches the reverted state.
		/// </summary>
		private void cbxStartupCheck_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox checkbox = (CheckBox)sender;
			if (CreateOrDeleteShortcut(checkbox.Checked))
			{
				checkbox.Checked = !checkbox.Checked;
			}
			SavedConfiguration.isStartUpCheckEnabled = cbxStartupCheck.Checked;
		}
		/// <summary>
		/// Starts a manual check with error messages and the manual rules enabled. The button stays
		/// disabled meanwhile, because STATE_GETTING_INFORMATION is not idle.
		/// </summary>
		private void CheckUpdate(object sender, EventArgs e)
		{
			isErrorMessageEnable_ = true;
			isFirstCheck_ = false;
			asyncInformationChecker.RunWorkerAsync();
			isVersionConfirmed_ = false;
			isCautionConfirmed_ = false;
		}
		/// <summary>
		/// Sets IniFile.backup_ and starts the updater. If StartAutoUpdate fails, the flag is
		/// cleared, the cancel message is shown, and only a logon-started instance closes. On
		/// success the main form is closed. Both paths return true.
		/// </summary>
		bool UpdatePcSoftware()
		{
            Action<bool> setBackup = delegate(bool value) { IniFile.backup_.value = value; };
			this.Invoke(setBackup, true);
			if (StartAutoUpdate())
			{
				this.Invoke(setBackup, false);
			    FsmText.ShowInformationMessage(FsmText.MESSAGE_UPDATE_CANCELED, "Data Connection");
			    if (isStartUp)
			    {
			    	CloseMainForm();
			    }
			    return true;
			}
			CloseMainForm();
			return true;
		}
		/// <summary>
		/// Writes the settings the updater reads: install and data folders, server and information
		/// addresses, and the latest PC package location. The version loses its dots, so 1.2.3 is
		/// written as 123.
		/// </summary>
		private void WriteOutIniFileForUpdate()
		{
			IniFileForUpdate.Create();
			IniFileForUpdate.directoryProgramFiles.value = FsmConstForUpdate.DIRECTORY_PROGRAM_FILES;
			IniFileForUpdate.directoryElnozo.value = FileIO.ELNOZO_DIRECTORY+"\\";
			IniFileForUpdate.executableName.value = "DataConnection.exe";
			IniFileForUpdate.urlUpdateServer.value = urlUpdateServer;
			IniFileForUpdate.locationUpdateInformation.value = urlUpdateInformation;
			IniFileForUpdate.locationDownloader.value = IniFile.locationDownloader.value;
			IniFileForUpdate.idPcSoftware.value = "DataConnection";
			IniFileForUpdate.remoteDirectory.value = VersionManager.latestPcSoftware.directory;
			IniFileForUpdate.downloadInformationSelnodorFile.value = VersionManager.latestPcSoftware.fileName;
			IniFileForUpdate.newVersion.value = VersionManager.latestPcSoftware.version.Replace(".","");
			IniFileForUpdate.updateState.value = STATE_AUTO_UPDATE;
		}
		/// <summary>
		/// Returns true if AutoUpdate.exe is missing beside the executable or cannot be started,
		/// and false once started; the process is not awaited.
		/// </summary>
		private bool StartAutoUpdate()
		{
			this.Invoke(new DelTouchControl(delegate
			                                {
			                                	WriteOutIniFileForUpdate();
			                                }));
			Process proc = new Process();
			proc.StartInfo.FileName = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + EXEC_AUTO_UPDATE;
			if (!File.Exists(proc.StartInfo.FileName)) return true;
			proc.StartInfo.Arguments = IniFileForUpdate.FILE_NAME + " autoupdate";
			if (isWindows6_x)
			{
				proc.StartInfo.Verb = OPTION_RUNAS;
			}
			try
			{
				proc.Start();
			}
			catch
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Handles the button and calls from StartDownloadAndUpgrade. It requires the device to be
		/// attached, ready and idle on the USB side, and fetches update information synchronously
		/// if none has been checked. A newer PC application is offered before any firmware;
		/// otherwise the attempt continues in StartDownloadFirmware.
		/// </summary>
		private void DownloadAndUpgrade(object sender, EventArgs e)
		{
			isVersionConfirmed_ = false;
			isCautionConfirmed_ = false;
			if (!FsmUSBComm.isAttached)
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_SPLICER_NOT_CONNECTED, "Data Connection");
				return;
			}
			if (!FsmUSBComm.isReady)
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_SPLICER_NOT_READY, "Data Connection");
				return;
			}
			if (FsmUSBComm.isTransferring)
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_CONNECTION_BUSY, "Data Connection");
				return;
			}
			// True here means a disconnection was flagged earlier; the state is already idle.
			if (RenewStatus(EnUpgradeState.STATE_CHECKING))
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_USB_CONNECTION, "Data Connection");
				return;
			}
			if (!VersionManager.isLatestChecked)
			{
				if (VersionManager.GetUpdateInformation(urlUpdateInformation))
				{
					FsmText.ShowErrorMessage(FsmText.ERROR_NETWORK_CONNECTION, "Data Connection");
					RenewStatus(EnUpgradeState.STATE_IDLE);
					return;
				}
			}
			if (VersionManager.isNewerPcSoftwareFound)
			{
				RenewStatus(EnUpgradeState.STATE_UPDATE_PC_SOFTWARE);
				if (!FsmText.ShowQuestionMessage(FsmText.MESSAGE_UPDATE_ITSSELF, FsmText.MESSAGE_NEW_PC_APPLICATION_FOUND))
				{
					RenewStatus(EnUpgradeState.STATE_IDLE);
					return;
				}
				IniFile.cancelVerPC.value = VersionManager.latestPcSoftware.version;
				if (UpdatePcSoftware())
				{
					RenewStatus(EnUpgradeState.STATE_IDLE);
					return;
				}
				RenewStatus(EnUpgradeState.STATE_CHECKING);
			}
			StartDownloadFirmware();
		}
		/// <summary>
		/// Returns true when the attempt ends here (declined, not permitted or failed to start) and
		/// false while the asynchronous download runs. A device that is not 6x, or a latest
		/// firmware that is not newer, is allowed only for agent users after confirmation; other
		/// users get a message and the form goes idle.
		/// </summary>
		private bool StartDownloadFirmware()
		{
			if (!(FsmParam.Is6x()))
			{
				if (!CurrentConfig.userType_.Equals(CurrentConfig.EnUserType.USER_AGENT))
				{
					FsmText.ShowErrorMessage(FsmText.ERROR_DIFFERENT_MODEL, "Data Connection");
					RenewStatus(EnUpgradeState.STATE_IDLE);
					return true;
				}
				if (!FsmText.ShowQuestionMessage(FsmText.MESSAGE_DIFFERENT_MODEL_AND_ASK(), "Data Connection"))
				{
					RenewStatus(EnUpgradeState.STATE_IDLE);
					return true;
				}
			}
			if (!VersionManager.isNewerFirmwareFound)
			{
				if (RenewStatus(EnUpgradeState.STATE_WAIT_USER_INPUT))
				{
					FsmText.ShowErrorMessage(FsmText.ERROR_USB_CONNECTION, "Data Connection");
					return true;
				}
				if (CurrentConfig.userType_.Equals(CurrentConfig.EnUserType.USER_AGENT))
				{
					if (!FsmText.ShowQuestionMessage(FsmText.MESSAGE_COMPARE_VERSION_AND_ASK(VersionManager.latestFirmwareVersion, VersionManager.currentFirmwareVersion), "Data Connection"))
					{
						RenewStatus(EnUpgradeState.STATE_IDLE);
						return true;
					}
					if (!FsmText.ShowQuestionMessage(FsmText.MESSAGE_WARN_OLD_FIRMWARE, "Data Connection"))
					{
						RenewStatus(EnUpgradeState.STATE_IDLE);
						return true;
					}
				}
				else
				{
					FsmText.ShowInformationMessage(FsmText.MESSAGE_COMPARE_VERSION(VersionManager.latestFirmwareVersion, VersionManager.currentFirmwareVersion), "Data Connection");
					RenewStatus(EnUpgradeState.STATE_IDLE);
					return true;
				}
			}
			// Marks the version as accepted, so StartUpdateFirmware skips its own comparison after
			// the download.
			isVersionConfirmed_ = true;
			if (RenewStatus(EnUpgradeState.STATE_DOWNLOADING))
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_USB_CONNECTION, "Data Connection");
				return true;
			}
			try
			{
				StartProgress(0, 100, null);
				// Completion is handled in webClient_DownloadDataCompleted; the urlDummy suffix
				// varies the address for each request.
				webClient.DownloadDataAsync(new Uri(urlUpdateServer + VersionManager.firmwareLocationOnServer + urlDummy));
			}
			catch
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_FILE_DOWNLOAD, "Data Connection");
				RenewStatus(EnUpgradeState.STATE_IDLE);
				return true;
			}
			return false;
		}
		private void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			ReportProgress(e.ProgressPercentage);
			Application.DoEvents();
		}
		/// <summary>
		/// Resets the bar, consumes any pending disconnection and rejects failed or cancelled
		/// downloads. It then decodes the package and continues down the shared upgrade path.
		/// </summary>
		private void webClient_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
		{
			EndProgress();
			if (RenewStatus(EnUpgradeState.STATE_CHECKING))
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_USB_CONNECTION, "Data Connection");
				return;
			}
			if (e.Error != null || e.Cancelled)
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_FILE_DOWNLOAD, "Data Connection");
				RenewStatus(EnUpgradeState.STATE_IDLE);
				return;
			}
			if (ExtractAndLoadData(e.Result))
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_FILE_EXTRACT, "Data Connection");
				RenewStatus(EnUpgradeState.STATE_IDLE);
				return;
			}
			StartUpdateFirmware();
		}
		/// <summary>
		/// Local-file path: runs the same attached and busy checks and the same model gate, lets
		/// the user pick a package, loads it and continues in StartUpdateFirmware.
		/// </summary>
		private void UpgradeFromFile(object sender, EventArgs e)
		{
			isVersionConfirmed_ = false;
			isCautionConfirmed_ = false;
			if (!FsmUSBComm.isAttached)
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_SPLICER_NOT_CONNECTED, "Data Connection");
				return;
			}
			if (FsmUSBComm.isTransferring)
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_CONNECTION_BUSY, "Data Connection");
				return;
			}
			if (!(FsmParam.Is6x()))
			{
				if (!CurrentConfig.userType_.Equals(CurrentConfig.EnUserType.USER_AGENT))
				{
					FsmText.ShowErrorMessage(FsmText.ERROR_DIFFERENT_MODEL, "Data Connection");
					RenewStatus(EnUpgradeState.STATE_IDLE);
					return;
				}
				if (!FsmText.ShowQuestionMessage(FsmText.MESSAGE_DIFFERENT_MODEL_AND_ASK(), "Data Connection"))
				{
					RenewStatus(EnUpgradeState.STATE_IDLE);
					return;
				}
			}

			string filename;
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.DefaultExt = SELNODOR_FILE_EXTENTION;
			dlg.Filter = SELNODOR_FILE_FILTER;
			dlg.FilterIndex = 1;
			dlg.ReadOnlyChecked = true;
			dlg.CheckFileExists = true;
			dlg.CheckPathExists = true;
			// Opens the dialog in the folder of the last package used, if there is one.
			if (SavedConfiguration.lastUpdateFile != "")
			{
				dlg.InitialDirectory = Path.GetDirectoryName(SavedConfiguration.lastUpdateFile);
			}
			// WAIT_USER_INPUT disables the buttons while the dialog is open.
			if (RenewStatus(EnUpgradeState.STATE_WAIT_USER_INPUT))
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_USB_CONNECTION, "Data Connection");
				return;
			}
			if (!(dlg.ShowDialog().Equals(DialogResult.OK)))
			{
				RenewStatus(EnUpgradeState.STATE_IDLE);
				return;
			}
			else
			{
				filename = dlg.FileName;
			}
			byte[] buf = null;
			if (RenewStatus(EnUpgradeState.STATE_LOADING_FILE))
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_USB_CONNECTION, "Data Connection");
				return;
			}
			// Read and decode errors, whether thrown or returned, both report ERROR_FILE_EXTRACT.
			try
			{
				buf = File.ReadAllBytes(filename);
				if(ExtractAndLoadData(buf))
				{
					FsmText.ShowErrorMessage(FsmText.ERROR_FILE_EXTRACT, "Data Connection");
					RenewStatus(EnUpgradeState.STATE_IDLE);
					return;
				}
			}
			catch
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_FILE_EXTRACT, "Data Connection");
				RenewStatus(EnUpgradeState.STATE_IDLE);
				return;
			}

			// The file is remembered only after it has loaded successfully.
			SavedConfiguration.lastUpdateFile = filename;
			isDownloadNeeded_ = false;

			StartUpdateFirmware();
		}
		/// <summary>
		/// Shared continuation once the package is loaded into the upgrader. The debug label reads,
		/// for example, "File Info: model|version|ASIC". The ASIC or FPGA type must match the
		/// device, and a different model name needs an agent user and confirmation. The version and
		/// caution prompts are skipped when already accepted in this attempt.
		/// </summary>
		private void StartUpdateFirmware()
		{
			lblDebugFileInfo.Text = "File Info: ";
			lblDebugFileInfo.Text += pcug_.newMotFirmware.modelName;
			lblDebugFileInfo.Text += "|" + pcug_.newMotFirmware.version;
			lblDebugFileInfo.Text += "|" + (pcug_.newMotFirmware.isAsic ? "ASIC" : "FPGA");
			if (pcug_.newMotFirmware.isAsic != FsmParam.isAsic)
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_FILE_NOT_PROPER, "Data Connection");
				RenewStatus(EnUpgradeState.STATE_IDLE);
				return;
			}
			// Any model name other than this fixed one is treated as a different model.
			if (pcug_.newMotFirmware.modelName != "FSM-61S")
			{
				if (!CurrentConfig.userType_.Equals(CurrentConfig.EnUserType.USER_AGENT))
				{
					FsmText.ShowErrorMessage(FsmText.ERROR_DIFFERENT_MODEL, "Data Connection");
					RenewStatus(EnUpgradeState.STATE_IDLE);
					return;
				}
				if (!FsmText.ShowQuestionMessage(FsmText.MESSAGE_DIFFERENT_MODEL_AND_ASK(), "Data Connection"))
				{
					RenewStatus(EnUpgradeState.STATE_IDLE);
					return;
				}
			}
			// Reached only when the version was not confirmed during a download, as with a local
			// file, and CompareVersion gives zero or less for the package against the device.
			if (!isVersionConfirmed_ && VersionManager.CompareVersion(pcug_.newFirmwareVersion, VersionManager.currentFirmwareVersion) <= 0)
			{
				if (RenewStatus(EnUpgradeState.STATE_WAIT_USER_INPUT))
				{
					FsmText.ShowErrorMessage(FsmText.ERROR_USB_CONNECTION, "Data Connection");
					return;
				}
				if (CurrentConfig.userType_.Equals(CurrentConfig.EnUserType.USER_AGENT))
				{
					if (!FsmText.ShowQuestionMessage(FsmText.MESSAGE_COMPARE_VERSION_AND_ASK(pcug_.newFirmwareVersion, VersionManager.currentFirmwareVersion), "Data Connection"))
					{
						RenewStatus(EnUpgradeState.STATE_IDLE);
						return;
					}
					if (!FsmText.ShowQuestionMessage(FsmText.MESSAGE_WARN_OLD_FIRMWARE, "Data Connection"))
					{
						RenewStatus(EnUpgradeState.STATE_IDLE);
						return;
					}
				}
				else
				{
					FsmText.ShowInformationMessage(FsmText.MESSAGE_COMPARE_VERSION(pcug_.newFirmwareVersion, VersionManager.currentFirmwareVersion), "Data Connection");
					RenewStatus(EnUpgradeState.STATE_IDLE);
					return;
				}
			}
			if (!isCautionConfirmed_)
			{
				if (RenewStatus(EnUpgradeState.STATE_WAIT_USER_INPUT))
				{
					FsmText.ShowErrorMessage(FsmText.ERROR_USB_CONNECTION, "Data Connection");
					return;
				}
				if (!FsmText.ShowQuestionMessage(FsmText.MESSAGE_BEFORE_FIRMWARE_UPGRADE, "Data Connection"))
				{
					RenewStatus(EnUpgradeState.STATE_IDLE);
					return;
				}
				isCautionConfirmed_ = true;
			}
			isVersionConfirmed_ = true;

			// In normal mode the form requests the switch and returns; attachOnUpgradeMode then
			// resumes the attempt, or the timeout tick ends it.
			if (!FsmUSBComm.isUpgradeMode)
			{
				if (RenewStatus(EnUpgradeState.STATE_CHANGING_UPDATE_MODE))
				{
					FsmText.ShowErrorMessage(FsmText.ERROR_USB_CONNECTION, "Data Connection");
					return;
				}
				// RequestUpgradeMode returning true means the request failed.
				if (FsmUSBComm.RequestUpgradeMode())
				{
					FsmText.ShowErrorMessage(FsmText.ERROR_REQUEST_UPGRADE_MODE, "Data Connection");
					RenewStatus(EnUpgradeState.STATE_IDLE);
					return;
				}
				tmrModeChangeTimeout_.Interval = TIMEOUT_MODE_CHANGE;
				tmrModeChangeTimeout_.Start();
				return;
			}
			StartUpgradingSplicer();
		}
		/// <summary>
		/// Decodes a package in three stages, each returning true on failure. ShuffleEX yields the
		/// compressed bytes, GZipDecompress inflates them, and LoadSelnodorFile parses the ASCII
		/// text into the upgrader. Returns false on success and forces a collection on every exit.
		/// </summary>
		private bool ExtractAndLoadData(byte[] buffer)
		{
			byte[] shuffled = buffer;
			byte[] compressed;
			if (SELNODORFileHandler.ShuffleEX(shuffled, out compressed,false,4))
			{
				GC.Collect();
				return true;
			}
			byte[] decompressed;
			if (SELNODORFileHandler.GZipDecompress(compressed, out decompressed))
			{
				GC.Collect();
				return true;
			}
			string selnodorString = Encoding.ASCII.GetString(decompressed);
			if (pcug_.LoadSelnodorFile(selnodorString))
			{
				GC.Collect();
				return true;
			}
			GC.Collect();
			return false;
		}
		/// <summary>
		/// Writes the loaded package to the device. StartTransfer returning true means the transfer
		/// could not begin, so nothing is written, and every path after a successful StartTransfer
		/// calls EndTransfer. After a successful write the user is told and the device is asked to
		/// restart; a disconnection flagged along the way stops the sequence.
		/// </summary>
		private void StartUpgradingSplicer()
		{
			if (FsmUSBComm.StartTransfer())
			{
				RenewStatus( EnUpgradeState.STATE_IDLE );
				return;
			}
			if (RenewStatus(EnUpgradeState.STATE_WRITING_ROM))
			{
				FsmUSBComm.EndTransfer();
				return;
			}
			bool isUpgradeFailure = pcug_.DoUpgrade();
			FsmUSBComm.EndTransfer();
			if (isUpgradeFailure)
			{
				FsmText.ShowErrorMessage(FsmText.ERROR_FAILED_UPGRADING_FIRMWARE, "Data Connection");
				EndProgress();
				RenewStatus(EnUpgradeState.STATE_IDLE);
				return;
			}

			if (RenewStatus(EnUpgradeState.STATE_WAIT_USER_INPUT)) return;
			FsmText.ShowInformationMessage(FsmText.MESSAGE_UPDATE_SUCCEED_AND_RESTART, "Data Connection");

			if (RenewStatus(EnUpgradeState.STATE_CHECKING)) return;
			pcug_.RequestRestart();
			RenewStatus(EnUpgradeState.STATE_IDLE);
		}
		/// <summary>
		/// Returns false without running the helper when the shortcut's existence already matches
		/// the request. Otherwise it runs the helper with four quoted arguments: the startup
		/// folder, the backslash-prefixed shortcut name, this executable's path, and true or false.
		/// It blocks until the helper exits and returns true only if the process could not be
		/// started.
		/// </summary>
		private bool CreateOrDeleteShortcut(bool isCreateShortcut)
		{
			if (File.Exists(startupShortcutPath) == isCreateShortcut) return false;
			Process process = new Process();
			process.StartInfo.FileName = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + EXEC_CREATE_SHORTCUT;
			process.StartInfo.Arguments = "\"" + Path.GetDirectoryName(startupShortcutPath);
			process.StartInfo.Arguments += "\" \"" + SHORTCUT_NAME;
			process.StartInfo.Arguments += "\" \"" + Application.ExecutablePath;
			process.StartInfo.Arguments += "\" \"" + (isCreateShortcut ? "true" : "false") + "\"";
			if (isWindows6_x)
			{
				process.StartInfo.Verb = OPTION_RUNAS;
			}
			try
			{
				process.Start();
				process.WaitForExit();
			}
			catch
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Makes the same helper call as CreateOrDeleteShortcut with false, for the given
		/// backslash-prefixed name; it does nothing and returns false when that shortcut is absent.
		/// </summary>
		private bool DeleteShortcut(string path)
		{
			if (!File.Exists(Path.GetDirectoryName(startupShortcutPath) + path)) return false;
			Process process = new Process();
			process.StartInfo.FileName = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + EXEC_CREATE_SHORTCUT;
			process.StartInfo.Arguments = "\"" + Path.GetDirectoryName(startupShortcutPath);
			process.StartInfo.Arguments += "\" \"" + path;
			process.StartInfo.Arguments += "\" \"" + Application.ExecutablePath ;
			process.StartInfo.Arguments += "\" \"false\"";
			if (isWindows6_x)
			{
				process.StartInfo.Verb = OPTION_RUNAS;
			}
			try
			{
				process.Start();
				process.WaitForExit();
			}
			catch
			{
				return true;
			}
			return false;
		}
		#endregion
	}
	#endregion
}
