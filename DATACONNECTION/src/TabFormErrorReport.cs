/*
 * Shows error records as tabs and writes a chosen record to a compressed report file.
 * TabFormErrorReport hosts a tab control; its receive handler clears the tabs and adds one
 * ErrorTabPage per record, while USB attach and detach events switch the buttons and, on detach,
 * clear the tabs. Each ErrorTabPage formats its saved-date string, looks up each '|'-separated
 * error key in a text table, and its button pulls error bytes over USB, packs them with both
 * images into one fixed-size buffer, gzips it, writes the file and records it in an ini file.
 * IndexPanel is a separate panel whose two text boxes give a start/end pair checked against a
 * minimum and maximum.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace DATACONNECTION
{
	/// <summary>
	/// ?
	/// </summary>
	public class TabFormErrorReport : Form, ITabPanel
	{
    /// <summary>
		/// ?
		/// </summary>
		private TabPage tabPage_;

		/// <summary>
		/// ?
		/// </summary>
		private bool isNewErrorDataExist_;

		/// <summary>
		/// ???
		/// </summary>
		private bool isDataReceived_;

		#region Designer Variable

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.Button btnReceiveAll;
		private System.Windows.Forms.Button btnRemoveAll;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripProgressBar progressBar;
		private System.Windows.Forms.ToolStripStatusLabel lblStatus;

		#endregion


        #region DesignerdCodeProperty

		/// <summary>
		/// ?
		/// </summary>
		public Panel mainPanel
		{
			get
			{
				return pnlMain;
			}
		}

		/// <summary>
		/// ?
		/// </summary>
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

        #endregion


        #region Method

        /// <summary>
		/// ?
		/// </summary>
		public TabFormErrorReport()
		{
            // Must run first, because every line below sets properties on controls that
            // InitializeComponent creates.
            InitializeComponent();

			//??USB???????
			FsmUSBComm.AttachUsbOnNormalMode += new DelUsbAttachforTab(UsbAttach);

			Text = FsmText.TAB_CAPTION_ERROR_REPORT;
			// This item size is overwritten with a width of 64 on the first panel resize, so the
			// 200 only lasts until layout runs.
			tabControl.ItemSize = new Size(200, 28);
			tabControl.Font = FsmText.FONT_TAB_CAPTION;
			tabControl.SizeMode = TabSizeMode.Fixed;

			btnReceiveAll.Text = FsmText.BUTTON_DOWNLOAD_ERROR_DATA;
			btnReceiveAll.Font = FsmText.FONT_BUTTON_DEFAULT;
			btnRemoveAll.Text = FsmText.BUTTON_REMOVE_ALL_ERROR_DATA;
			btnRemoveAll.Font = FsmText.FONT_BUTTON_DEFAULT;

			mainPanel.Resize += new EventHandler(mainPanel_Resize);
			lblStatus.Visible = false;
			// Cleared so NotifyErrorData does nothing until SetNewErrorData is called.
			isNewErrorDataExist_ = false;
		}

		/// <summary>
		/// ???????
		/// </summary>
		public void SetNewErrorData()
		{
			// Only sets the flag; nothing is shown until NotifyErrorData runs, so the two calls
			// must come in that order.
			isNewErrorDataExist_ = true;
		}

		/// <summary>
		/// ????????????
		/// </summary>
		public void NotifyErrorData()
		{
			// Without a pending flag the question is never asked, so repeated calls after one
			// notification stay silent.
			if (!isNewErrorDataExist_)
			{
				//?????
				return;
			}

			// On Yes the receive handler runs directly with null sender and args, which it does
			// not read.
			if (FsmText.ShowQuestionMessage(FsmText.MESSAGE_ERROR_DATA_EXIST, "Data Connection"))
			{
				//YesNo????Yes?????
				btnReceive_Click(null, null);
			}

			// Cleared whether the user chose Yes or No, so each SetNewErrorData yields at most one
			// prompt.
			isNewErrorDataExist_ = false;
		}


		/// <summary>
		/// ?
		/// </summary>
		/// <param name="sender">?</param>
		/// <param name="e">?</param>
		private void mainPanel_Resize(object sender, EventArgs e)
		{
			// Space kept below the tabs for the buttons and status strip. With the buttons at 34
			// high and the strip at 22, this is 34 + 22 + 16 = 72; the tab control then gets 494 -
			// 72 - 28 = 394 px on a 494-high panel.
			int marginBottom = btnReceiveAll.Height + statusStrip.Height + 16;

			//?????????
			tabControl.Location = new Point(0, 28);
			tabControl.Size = new Size(mainPanel.Width, mainPanel.Height - marginBottom - 28);

			//????????
			btnReceiveAll.Size = new Size(180, 34);
			// Buttons are right-aligned under the tab control, 7 px below it, with the remove
			// button 4 px to the left of the receive button.
			btnReceiveAll.Location = new Point(tabControl.Right - btnReceiveAll.Width, tabControl.Bottom + 7);
			btnRemoveAll.Size = new Size(360, btnReceiveAll.Height);
			btnRemoveAll.Location = new Point(btnReceiveAll.Left - btnRemoveAll.Width - 4, btnReceiveAll.Top);

			// Tab width is reset to 64 on every resize and then shrunk if needed. This runs only
			// on a panel resize, not when tabs are added.
			tabControl.ItemSize = new Size(64, 28);

			if (tabControl.TabCount > 0)
			{
				// Shrinks tabs to share the width evenly when they overflow. With 20 tabs on an
				// 825-wide control, 64 * 20 = 1280 > 825, so each tab becomes 825 / 20 = 41 px
				// wide; with 3 tabs, 192 fits and 64 stays.
				if (tabControl.ItemSize.Width * tabControl.TabCount > tabControl.Width)
				{
					tabControl.ItemSize = new Size(tabControl.Width / tabControl.TabCount, 28);
				}
			}
		}

		/// <summary>
		/// USB????????????
		/// </summary>
		/// <param name="isAttached">definition.cs??DelUsbAttaced.isAttached</param>
		/// <param name="attachmodel">definition.cs??DelUsbAttaced.attachmodel</param>
		private void UsbAttach(bool isAttached, bool attachmodel)
		{
			// Both buttons follow the attach state; the remove button also needs data to have been
			// received (see EnableButtons).
			EnableButtons(isAttached);

			if (!isAttached)
			{
				//USBケーブルを外したらタブページを削除する
				tabControl.TabPages.Clear();
			}
		}

		/// <summary>
		/// ????????????
		/// </summary>
		/// <param name="isEnabled">?????</param>
		private void EnableButtons(bool isEnabled)
		{
			btnReceiveAll.Enabled = isEnabled;
			// Remove-all is usable only while attached and after a completed receive. That is why
			// btnReceive_Click sets isDataReceived_ to true before its final EnableButtons(true).
			btnRemoveAll.Enabled = isEnabled && isDataReceived_;
		}

		#endregion


        #region DesignerdCodeExcute

		/// <summary>
		/// ?????????????????????????
		/// </summary>
		/// <param name="sender">?</param>
		/// <param name="e">?</param>
		private void btnReceive_Click(object sender, EventArgs e)
		{
			// Both buttons are disabled for the whole receive, so it cannot be started twice or
			// mixed with remove-all.
			EnableButtons(false);

			int count = 3;

			progressBar.Minimum = 0;
			// The maximum of 3 matches the three AddNewErrorTab calls below; each call moves the
			// bar one step.
			progressBar.Maximum = count;
			// Reset before the tabs are cleared, so remove-all stays off if the receive is
			// interrupted.
			isDataReceived_ = false;

			//?????
			tabControl.TabPages.Clear();

			lblStatus.Text = FsmText.STATUS_DOWNLOADING;

			// Lets the status text repaint before the Sleep calls below block the UI thread.
			Application.DoEvents();

			//?????????
			System.Threading.Thread.Sleep(200);
			AddNewErrorTab(1, "20130312000000", "CLVANGLEL|CLVANGLER");
			progressBar.Value = 1;

			System.Threading.Thread.Sleep(200);
			AddNewErrorTab(2, "20130311000000", "ARCDUST");
			progressBar.Value = 2;

			System.Threading.Thread.Sleep(200);
			AddNewErrorTab(3, "20130310000000", "CLVANGLEL|CLVANGLER");
			progressBar.Value = 3;

			isDataReceived_ = true;

			lblStatus.Text = FsmText.STATUS_COMPLETE;
			// The bar returns to empty after reaching its maximum, so it shows progress only while
			// receiving.
			progressBar.Value = 0;

			EnableButtons(true);
		}

		/// <summary>
		/// ??????????????????????
		/// </summary>
		/// <param name="index">???Error??????</param>
		/// <param name="date">????????????</param>
		/// <param name="errorInformation">??????????</param>
		private void AddNewErrorTab(int index, string date, string errorInformation)
		{
			ErrorTabPage errorPage = new ErrorTabPage(index, date, errorInformation);

			// The tab's remove request is wired to this form before the tab is added, so removal
			// works as soon as the page shows.
			errorPage.RemoveTabPage += new DelRemoveTabPage(RemoveTabPage);

			tabControl.TabPages.Add(errorPage);

			// Pumps messages so each new tab paints before the next Sleep in the receive loop.
			Application.DoEvents();
		}

		/// <summary>
		/// ???????????????????
		/// </summary>
		/// <param name="index">?????</param>
		private void RemoveTabPage(int index)
		{
			// Removes by position in TabPages, so the argument is a zero-based tab position.
			// RemoveAt throws ArgumentOutOfRangeException if no tab has that position.
			tabControl.TabPages.RemoveAt(index);
		}

		/// <summary>
		/// ????????????????
		/// </summary>
		/// <param name="sender">?</param>
		/// <param name="e">?</param>
		private void btnRemoveAll_Click(object sender, EventArgs e)
		{
			//??????
			if (!FsmText.ShowQuestionMessage(FsmText.MESSAGE_REMOVE_ALL_ERROR_DATA, "Data Connection"))
			{
				return;
			}
			
			//????????????????
			if (FsmUSBComm.SendTextAndReceiveResponse("COMMAND", 1000))
			{
				// When the command call returns true, this error is shown and the tabs stay. Only
				// a false result reaches the clear below.
				FsmText.ShowErrorMessage(FsmText.ERROR_SPLICER_NOT_READY, "Data Connection");
				return;
			}

			tabControl.TabPages.Clear();
		}

		#endregion

      
        #region Designer Method

		/// <summary>
		/// ?????????????? ??
		/// </summary>
		/// <param name="disposing">?????????????</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes designer-owned components only on explicit disposal, then lets the base
			// form release its own resources.
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}


		#region ???????????????????????????????

		/// <summary>
		/// ??????????????????????
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlMain = new System.Windows.Forms.Panel();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.btnRemoveAll = new System.Windows.Forms.Button();
			this.btnReceiveAll = new System.Windows.Forms.Button();
			this.pnlMain.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();
			//
			// pnlMain
			//
			this.pnlMain.Controls.Add(this.statusStrip);
			this.pnlMain.Controls.Add(this.tabControl);
			this.pnlMain.Controls.Add(this.btnRemoveAll);
			this.pnlMain.Controls.Add(this.btnReceiveAll);
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMain.Location = new System.Drawing.Point(0, 0);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(825, 494);
			this.pnlMain.TabIndex = 0;
			//
			// statusStrip
			//
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar,
            this.lblStatus});
			this.statusStrip.Location = new System.Drawing.Point(0, 472);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(825, 22);
			this.statusStrip.TabIndex = 3;
			this.statusStrip.Text = "statusStrip1";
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
			// tabControl
			//
			this.tabControl.Location = new System.Drawing.Point(4, 3);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(809, 373);
			this.tabControl.TabIndex = 2;
			//
			// btnRemoveAll
			//
			this.btnRemoveAll.Enabled = false;
			this.btnRemoveAll.Location = new System.Drawing.Point(487, 382);
			this.btnRemoveAll.Name = "btnRemoveAll";
			this.btnRemoveAll.Size = new System.Drawing.Size(200, 40);
			this.btnRemoveAll.TabIndex = 1;
			this.btnRemoveAll.Text = "Remove All Error Data";
			this.btnRemoveAll.UseVisualStyleBackColor = true;
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			//
			// btnReceiveAll
			//
			this.btnReceiveAll.Enabled = false;
			this.btnReceiveAll.Location = new System.Drawing.Point(693, 382);
			this.btnReceiveAll.Name = "btnReceiveAll";
			this.btnReceiveAll.Size = new System.Drawing.Size(120, 40);
			this.btnReceiveAll.TabIndex = 0;
			this.btnReceiveAll.Text = "Receive";
			this.btnReceiveAll.UseVisualStyleBackColor = true;
			this.btnReceiveAll.Click += new System.EventHandler(this.btnReceive_Click);
			//
			// TabFormErrorReport
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(825, 494);
			this.Controls.Add(this.pnlMain);
			this.Name = "TabFormErrorReport";
			this.Text = "Error Report";
			this.pnlMain.ResumeLayout(false);
			this.pnlMain.PerformLayout();
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		#endregion
	}


	/// <summary>
	/// ???????????
	/// </summary>
	public class ErrorTabPage : TabPage
	{

    /// <summary>
    /// All controls used here come from field initializers, which run before the constructor body,
    /// so they exist when this is called. The X/Y caption labels are added but hidden; only the
    /// pictures and their one-letter labels show.
    /// </summary>
    private void InitializeComponent()
    {
    	// 
    	// pnlMain
    	// 
    	this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
    	this.Controls.Add(pnlMain);

    	// 
    	// btnCreateReport
    	// 
    	this.btnCreateReport.Text = FsmText.BUTTON_CREATE_ERROR_REPORT;
    	this.btnCreateReport.Font = FsmText.FONT_BUTTON_MIDDLE;
    	this.pnlMain.Controls.Add(btnCreateReport);

    	// 
    	// pnlSavedDate
    	// 
    	this.pnlSavedDate.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
    	this.pnlSavedDate.BackColor = panelBackColor;
    	this.pnlMain.Controls.Add(pnlSavedDate);

    	// 
    	// lblSavedDateCaption
    	// 
    	this.lblSavedDateCaption.Text = FsmText.LABEL_SAVED_DATE;
    	this.lblSavedDateCaption.Font = FsmText.FONT_LABEL_PANEL_CAPTION;
    	this.lblSavedDateCaption.BackColor  = labelBackColor;
    	this.lblSavedDateCaption.TextAlign = ContentAlignment.MiddleCenter;
    	this.lblSavedDateCaption.BorderStyle = System.Windows.Forms.BorderStyle.None;
    	this.pnlSavedDate.Controls.Add(lblSavedDateCaption);

    	// 
    	// lblSavedDate
    	// 
    	this.lblSavedDate.Font = FsmText.FONT_LABEL_DEFAULT;
    	this.lblSavedDate.BackColor = panelBackColor;
    	this.lblSavedDate.TextAlign = ContentAlignment.TopCenter;
    	this.lblSavedDate.BorderStyle = System.Windows.Forms.BorderStyle.None;
    	this.pnlSavedDate.Controls.Add(lblSavedDate);

    	// 
    	// pnlError
    	// 
    	this.pnlError.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
    	this.pnlError.BackColor = panelBackColor;
    	this.pnlMain.Controls.Add(pnlError);

    	// 
    	// lblErrorCaption
    	// 
    	this.lblErrorCaption.Text = FsmText.LABEL_ERROR;
    	this.lblErrorCaption.Font = FsmText.FONT_LABEL_PANEL_CAPTION;
    	this.lblErrorCaption.BackColor = labelBackColor;
    	this.lblErrorCaption.TextAlign = ContentAlignment.MiddleCenter;
    	this.lblErrorCaption.BorderStyle = System.Windows.Forms.BorderStyle.None;
    	this.pnlError.Controls.Add(lblErrorCaption);

    	// 
    	// lblError
    	// 
    	this.lblError.Font = FsmText.FONT_LABEL_DEFAULT;
    	this.lblError.BackColor = panelBackColor;
    	this.lblError.TextAlign = ContentAlignment.TopCenter;
    	this.lblError.BorderStyle = System.Windows.Forms.BorderStyle.None;
    	this.pnlError.Controls.Add(lblError);

    	// 
    	// pnlImages
    	// 
    	this.pnlImages.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
    	this.pnlImages.BackColor = panelBackColor;
    	this.pnlMain.Controls.Add(pnlImages);

    	// 
    	// lblImage
    	// 
    	this.lblImage.Text = FsmText.LABEL_IMAGE;
    	this.lblImage.Font = FsmText.FONT_LABEL_PANEL_CAPTION;
    	this.lblImage.BackColor = labelBackColor;
    	this.lblImage.TextAlign = ContentAlignment.MiddleCenter;
    	this.lblImage.BorderStyle = System.Windows.Forms.BorderStyle.None;
    	this.pnlImages.Controls.Add(lblImage);

    	// 
    	// lblImageX
    	// 
    	this.lblImageX.Text = "Image X";
    	this.lblImageX.Font = FsmText.FONT_LABEL_LARGE;
    	this.lblImageX.BackColor = pnlImages.BackColor;
    	this.lblImageX.TextAlign = ContentAlignment.MiddleLeft;
    	this.lblImageX.BorderStyle = System.Windows.Forms.BorderStyle.None;
    	this.lblImageX.Visible = false;
    	this.pnlImages.Controls.Add(lblImageX);

    	// 
    	// pictureX
    	// 
    	this.pictureX.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
    	this.pictureX.SizeMode = PictureBoxSizeMode.Zoom;
    	this.pnlImages.Controls.Add(pictureX);

    	// 
    	// lblPictureX
    	// 
    	this.lblPictureX.Text = "X";
    	this.lblPictureX.Font = FsmText.FONT_LABEL_LARGE_ENG;
    	this.lblPictureX.TextAlign = ContentAlignment.MiddleRight;
    	this.pnlImages.Controls.Add(lblPictureX);

    	// 
    	// lblImageY
    	// 
    	this.lblImageY.Text = "Image Y";
    	this.lblImageY.Font = FsmText.FONT_LABEL_LARGE;
    	this.lblImageY.BackColor = pnlImages.BackColor;
    	this.lblImageY.TextAlign = ContentAlignment.MiddleLeft;
    	this.lblImageY.BorderStyle = System.Windows.Forms.BorderStyle.None;
    	this.lblImageY.Visible = false;
    	this.pnlImages.Controls.Add(lblImageY);

    	// 
    	// pictureY
    	// 
    	this.pictureY.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
    	this.pictureY.SizeMode = PictureBoxSizeMode.Zoom;
    	this.pnlImages.Controls.Add(pictureY);

    	// 
    	// lblPictureY
    	// 
    	this.lblPictureY.Text = "Y";
    	this.lblPictureY.Font = FsmText.FONT_LABEL_LARGE_ENG;
    	this.lblPictureY.TextAlign = ContentAlignment.MiddleLeft;
    	this.pnlImages.Controls.Add(lblPictureY);
    }

		#region ????????

		/// <summary>
		/// ????????????????????
		/// </summary>
    public ErrorTabPage(int index, string savedDate, string errorInformation)
    {
			// Runs before the resize handlers are attached below, so the layout methods first run
			// on a later resize of each panel.
			InitializeComponent();

    	// The tab caption is "No." plus the index, so index 3 shows as "No.3".
    	this.Text = "No." + index.ToString();


    	this.pnlMain.Resize += new EventHandler(pnlMain_Resize);
			this.pnlSavedDate.Resize += new EventHandler(pnlSavedDate_Resize);
			this.pnlError.Resize += new EventHandler(pnlError_Resize);
			this.pnlImages.Resize += new EventHandler(pnlImages_Resize);

			index_ = index;
			savedDate_ = savedDate;

			// Inserts run right to left so earlier positions are not shifted. With a 14-char input
			// "abcdefghijklmn" the result is "abcd/ef/gh ij:kl:mn". An input shorter than 12
			// characters makes the first Insert throw ArgumentOutOfRangeException.
			lblSavedDate.Text = savedDate.Insert(12, ":").Insert(10, ":").Insert(8, " ").Insert(6, "/").Insert(4, "/");


			// Splitting "A|B" gives two keys, each looked up in FsmText.errorInformationTable
			// below.
			errorInformation_ = errorInformation.Split('|');

			foreach (string key in errorInformation_)
			{
				// Each looked-up text is followed by a line break, so two keys give two lines and
				// the label ends with a trailing newline.
				lblError.Text += FsmText.errorInformationTable[key] + Environment.NewLine;
			}


			pictureX.Image = Properties.Resources.fiber_sample;
			pictureY.Image = Properties.Resources.fiber_sample;

			btnCreateReport.Click += new EventHandler(btnCreateReport_Click);
		}

		#endregion


		#region ?????

		/// <summary>
		/// ?
		/// </summary>
		/// <param name="sender">?</param>
		/// <param name="e">?</param>
		private void pnlMain_Resize(object sender, EventArgs e)
		{
			btnCreateReport.Size = new Size(240, 32);
			btnCreateReport.Location = new Point(MARGIN, MARGIN);

			pnlSavedDate.Size = new Size(btnCreateReport.Width, 56);
			pnlSavedDate.Location = new Point(btnCreateReport.Left, btnCreateReport.Bottom + MARGIN);

			// pnlImages is placed before pnlError because pnlError's height reads
			// pnlImages.Bottom. For a panel of height H, pnlSavedDate ends at 120, pnlImages ends
			// at H - 16, and pnlError gets H - 152 (248 px when H is 400).
			pnlImages.Size = new Size(pnlMain.Width - btnCreateReport.Width - MARGIN * 3, pnlMain.Height - MARGIN * 2);
			pnlImages.Location = new Point(btnCreateReport.Right + MARGIN, MARGIN);

			pnlError.Size = new Size(btnCreateReport.Width, pnlImages.Bottom - pnlSavedDate.Bottom - MARGIN);
			pnlError.Location = new Point(btnCreateReport.Left, pnlSavedDate.Bottom + MARGIN);
		}

		/// <summary>
		/// ?
		/// </summary>
		/// <param name="sender">?</param>
		/// <param name="e">?</param>
		private void pnlSavedDate_Resize(object sender, EventArgs e)
		{
			// The caption's bottom lands at 26 (-2 + 28); the value label starts 2 px below it and
			// gets the remaining height, 30 px for a 56-high panel.
			lblSavedDateCaption.Size = new Size(pnlSavedDate.Width, 28);
			lblSavedDateCaption.Location = new Point(-2, -2);

			lblSavedDate.Size = new Size(pnlSavedDate.Width, pnlSavedDate.Height - lblSavedDateCaption.Bottom);
			lblSavedDate.Location = new Point(0, lblSavedDateCaption.Bottom + 2);
		}

		/// <summary>
		/// ?
		/// </summary>
		/// <param name="sender">?</param>
		/// <param name="e">?</param>
		private void pnlError_Resize(object sender, EventArgs e)
		{
			lblErrorCaption.Size = new Size(pnlError.Width, 28);
			lblErrorCaption.Location = new Point(-2, -2);

			// Like the saved-date layout, but 8 px shorter; a 248-high pnlError gives a 214-px
			// error label at y = 28.
			lblError.Size = new Size(pnlError.Width, pnlError.Height - lblErrorCaption.Bottom - 8);
			lblError.Location = new Point(0, lblErrorCaption.Bottom + 2);
		}

		/// <summary>
		/// ?
		/// </summary>
		/// <param name="sender">?</param>
		/// <param name="e">?</param>
		private void pnlImages_Resize(object sender, EventArgs e)
		{
			Size pictureSize = PICTURE_SIZE;

			lblImage.Size = new Size(pnlImages.Width, 30);
			lblImage.Location = new Point(-2, -2);

			// Both pictures are 240 x 400 and mirror around the panel's horizontal centre with a
			// 64-px gap. On a 600-wide panel, X starts at 300 - 240 - 32 = 28 and Y at 300 + 32 =
			// 332.
			lblImageX.Size = new Size(pictureSize.Width, 24);
			// This reads pictureSize, the width pictureX is given below, so pictureX's right edge
			// is 32 px left of center from the first pass on.
			lblImageX.Location = new Point(pnlImages.Width / 2 - pictureSize.Width - (MARGIN * 2), MARGIN / 2);

			pictureX.Size = pictureSize;
			// GAP * 3 / 4 evaluates left to right as 48 / 4 = 12, so the pictures sit at y = 28 +
			// 12 = 40 under the 30-high caption, whose bottom is 28.
			pictureX.Location = new Point(lblImageX.Left, lblImage.Bottom + (GAP * 3/4));

			// The "X" label sits flush against the left edge of pictureX and the "Y" label against
			// the right edge of pictureY, both aligned with the picture tops.
			lblPictureX.Location = new Point(pictureX.Left - lblPictureX.Width, pictureX.Top);

			lblImageY.Size = new Size(pictureSize.Width, 24);
			lblImageY.Location = new Point(pnlImages.Width / 2 + (MARGIN * 2), lblImageX.Top);

			pictureY.Size = pictureSize;
			pictureY.Location = new Point(lblImageY.Left, pictureX.Top);

			lblPictureY.Location = new Point(pictureY.Right, pictureY.Top);
		}

		/// <summary>
		/// ?
		/// </summary>
		/// <param name="sender">?</param>
		/// <param name="e">?</param>
		private void btnCreateReport_Click(object sender, EventArgs e)
		{
			//??????????????
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			// The file name is model name, trimmed serial number, "_", then the raw 14-character
			// saved date with ".err". Unlike the ini key below, there is no underscore between
			// model and serial.
			saveFileDialog.FileName = FsmParam.modelName + FsmParam.serialNum.Trim() + "_" + savedDate_ + ".err";
			   
			saveFileDialog.Filter = "File(*.err)|*.err";
			saveFileDialog.RestoreDirectory = true;
			saveFileDialog.CheckPathExists = true;



			// Cancelling the dialog returns before any USB traffic or file write.
			if (saveFileDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}

			Application.DoEvents();

			//Header(100) + error data(14216) + image X + image Y
			int headSize = (HEAD_DATA_LENGTH);

			// The buffer is 100 + 14216 + 2 * 288054 = 590424 bytes. Nothing here writes into the
			// first 100 bytes, so they stay zero from array creation.
			int fileBufferLength = headSize + ERROR_DATA_LENGHT + IMAGE_BUFFER_LENGTH * 2;	//590424
			byte[] fileBuffer = new byte[fileBufferLength];

			//?????????????????????????????
			//???????
			byte[] errorBuffer = FsmUSBComm.SendTextAndReceiveFixedBinary("COMMAND", ERROR_DATA_LENGHT, 10000);



			//????????
			if (errorBuffer != null && errorBuffer.Length >= ERROR_DATA_LENGHT)
			{
				// Only the first ERROR_DATA_LENGHT bytes are copied, placed right after the
				// header; a longer reply is cut at that length.
				Array.Copy(errorBuffer, 0, fileBuffer, headSize, ERROR_DATA_LENGHT);
			}
			else
			{
				// A null or short reply stops here, before any file is created.
				FsmText.ShowErrorMessage(FsmText.ERROR_SPLICER_NOT_READY, "Data Connection");
				return;
			}			

			ImageConverter convert = new ImageConverter();

			// ImageConverter turns the image into its encoded bytes. Array.Copy throws
			// ArgumentException if there are fewer than IMAGE_BUFFER_LENGTH bytes, and any extra
			// bytes are dropped.
			byte[] imageBufferX = (byte[])convert.ConvertTo(pictureX.Image, typeof(byte[]));
			Array.Copy(imageBufferX, 0, fileBuffer, headSize + ERROR_DATA_LENGHT, IMAGE_BUFFER_LENGTH);


			//?????????????

			byte[] imageBufferY = (byte[])convert.ConvertTo(pictureY.Image, typeof(byte[]));
			// Image Y goes in the last block, one image length after image X, so the layout is
			// header, error data, X, Y.
			Array.Copy(imageBufferY, 0, fileBuffer, headSize + ERROR_DATA_LENGHT + IMAGE_BUFFER_LENGTH, IMAGE_BUFFER_LENGTH);

			//??
			byte[] compressData = SELNODORFileHandler.GZipCompress(fileBuffer);


			//????????????????????????
			//??????????????????????????????????

			//??????File.WriteAllBytes??????????????writer.Write
			BinaryWriter writer = new BinaryWriter(new FileStream(saveFileDialog.FileName, FileMode.Create));
			try
			{
				// Only the compressed bytes are written. FileMode.Create replaces an existing file
				// of the same name.
				writer.Write(compressData);
			}
			finally
			{
				if (writer != null)
				{
					// Disposing the writer also closes the FileStream it wraps, even if Write
					// throws.
					writer.Dispose();
				}
			}
			
			//???????????????
			IniFile.SaveErrorReport(FsmParam.modelName + "_" + FsmParam.serialNum.Trim() + "_" + index_, savedDate_);

			//????
			FsmText.ShowInformationMessage(FsmText.MESSAGE_SUCCESS, "Data Connection");

			// After a successful save, the page is blanked and its button disabled, so each tab
			// produces at most one report.
			lblSavedDate.Text = "";
			lblError.Text = "";
			pictureX.Image = null;
			pictureY.Image = null;
			btnCreateReport.Enabled = false;		//????????????????
		}

		#endregion


		#region ????????

		/// <summary>
		/// ?????
		/// </summary>
		private int index_;

		/// <summary>
		/// ???
		/// </summary>
		private string savedDate_;

		/// <summary>
		/// ???????
		/// </summary>
		/// <unit>?</unit>
		private string[] errorInformation_;

		/// <summary>
		/// ???????????????????
		/// </summary>
		public DelRemoveTabPage RemoveTabPage;
			
		/// <summary>
		/// ?????????????
		/// </summary>
		/// <remarks>
		/// 240?400????????????????
		/// </remarks>
		private static readonly Size PICTURE_SIZE = new Size(240, 400);

		/// <summary>
		/// ????????????
		/// </summary>
		private static readonly Color labelBackColor = Color.FromArgb(176, 176, 176);

		/// <summary>
		/// ???????????
		/// </summary>
		private static readonly Color panelBackColor = labelBackColor;

		/// <summary>
		/// Header length
		/// </summary>
		private const int HEAD_DATA_LENGTH = 100;

		/// <summary>
		/// ????
		/// </summary>
		private const int ERROR_DATA_LENGHT = 14216;

		/// <summary>
		/// ??????
		/// </summary>
		/// <unit>Byte</unit>
		///<remarks>
		///?????????288054
		///</remarks>
		private const int IMAGE_BUFFER_LENGTH = 288054;

		/// <summary>
		/// ???????????
		/// </summary>
		private const int MARGIN = 16;

		/// <summary>
		/// ????
		/// </summary>
		private const int GAP = 16;

		/// <summary>
		/// ?
		/// </summary>
		private Panel pnlMain = new Panel();

		/// <summary>
		/// ???????????
		/// </summary>
		private Button btnCreateReport = new Button();

		/// <summary>
		/// ???????
		/// </summary>
		private Panel pnlSavedDate = new Panel();
		/// <summary>
		/// ??
		/// </summary>
		private Label lblSavedDateCaption = new Label();
		/// <summary>
		/// ???
		/// </summary>
		private Label lblSavedDate = new Label();

		/// <summary>
		/// ????????
		/// </summary>
		private Panel pnlError = new Panel();
		/// <summary>
		/// ??
		/// </summary>
		private Label lblError = new Label();
		/// <summary>
		/// ??
		/// </summary>
		private Label lblErrorCaption = new Label();

		/// <summary>
		/// ?????
		/// </summary>
		private Panel pnlImages = new Panel();
		/// <summary>
		/// ??
		/// </summary>
		private Label lblImage = new Label();
		/// <summary>
		/// X???????
		/// </summary>
		private Label lblImageX = new Label();
		/// <summary>
		/// Y???????
		/// </summary>
		private Label lblImageY = new Label();
		/// <summary>
		/// X???
		/// </summary>
		private PictureBox pictureX = new PictureBox();
		/// <summary>
		/// Y???
		/// </summary>
		private PictureBox pictureY = new PictureBox();
		/// <summary>
		/// X
		/// </summary>
		private Label lblPictureX = new Label();
		/// <summary>
		/// Y
		/// </summary>
		private Label lblPictureY = new Label();

		#endregion
	}

	/// <summary>
	/// ??????????????
	/// </summary>
	internal class IndexPanel : Panel
	{
		#region ?????

		/// <summary>
		/// ?
		/// </summary>
		private Label lblStart;
		/// <summary>
		/// ?
		/// </summary>
		private Label lblEnd;
		/// <summary>
		/// ??
		/// </summary>
		private TextBox tbxStart;
		/// <summary>
		/// ??
		/// </summary>
		private TextBox tbxEnd;

		/// <summary>
		/// ????
		/// </summary>
		private int MinStartNumber_;
		/// <summary>
		/// ???
		/// </summary>
		private int MaxEndNumber_;
		/// <summary>
		/// ???
		/// </summary>
		private int StartNumber_;
		/// <summary>
		/// 終?
		/// </summary>
		private int EndNumber_;
		/// <summary>
		/// ??????????
		/// </summary>
		private bool formatError_;
		#endregion

		#region ?????????

		/// <summary>
		/// ????
		/// </summary>
		public int MinStartNumber
		{
			get
			{
				return MinStartNumber_;
			}
		}

		/// <summary>
		/// ???
		/// </summary>
		public int MaxEndNumber
		{
			get
			{
				return MaxEndNumber_;
			}
		}

		/// <summary>
		/// ???
		/// </summary>
		public int StartNumber
		{
			get
			{
				//???????
				if (!formatError)
				{
					// Returns the last parsed value only when both boxes parsed; otherwise -1 (and
					// EndNumber gives -2).
					return StartNumber_;
				}

				return -1;
			}
		}

		/// <summary>
		/// ???
		/// </summary>
		public int EndNumber
		{
			get
			{
				//???????
				if (!formatError)
				{
					return EndNumber_;
				}

				return -2;
			}
		}

		/// <summary>
		/// ???????
		/// </summary>
		public int Count
		{
			get
			{
				// With a format error this gives -2 - (-1) + 1 = 0. With start 3 and end 7 it
				// gives 5.
				return EndNumber - StartNumber + 1;
			}
		}

		/// <summary>
		/// ???????????????
		/// </summary>
		/// <value>??????????true</value>
		public bool rangeError
		{
			// True when any bound is broken. With min 1 and max 10, start 3 and end 12 trips the
			// last test. Under a format error, -1 > -2 makes it always true.
			get
			{
				//StartNumber?EndNumber???????????false
				return (MinStartNumber_ > StartNumber) || (StartNumber > EndNumber) || (EndNumber > MaxEndNumber_);
			}
		}

		/// <summary>
		/// ??????????
		/// </summary>
		/// <value>?????true</value>
		public bool IsEnable
		{
			get
			{
				// A maximum of zero or less means there is nothing to select.
				return MaxEndNumber > 0;
			}
		}

		/// <summary>
		/// ??????????????????
		/// </summary>
		/// <value>???????????true</value>
		public bool formatError
		{
			get
			{
				return formatError_;
			}
		}
		#endregion

		#region ????????

		/// <summary>
		/// ????????????????????
		/// </summary>
		/// <param name="minStart">????</param>
		/// <param name="maxEnd">???????</param>
		public IndexPanel(int minStart, int maxEnd)
		{
			this.Resize += new EventHandler(IndexPanel_Resize);
			this.EnabledChanged += new EventHandler(IndexPanel_EnabledChanged);

			lblStart = new Label();
			lblEnd = new Label();
			tbxStart = new TextBox();
			tbxEnd = new TextBox();

			//?????????????????????
			this.Controls.Add(lblStart);
			this.Controls.Add(lblEnd);
			this.Controls.Add(tbxStart);
			this.Controls.Add(tbxEnd);

			//?????????
			lblStart.Text = FsmText.LABEL_START_NUM;
			lblStart.Font = FsmText.FONT_LABEL_DEFAULT;
			lblStart.TextAlign = ContentAlignment.MiddleRight;
			lblStart.AutoSize = true;

			lblEnd.Text = FsmText.LABEL_END_NUM;
			lblEnd.Font = FsmText.FONT_LABEL_DEFAULT;
			lblEnd.TextAlign = ContentAlignment.MiddleRight;
			lblEnd.AutoSize = true;

			tbxStart.Font = DCVisual.IndexPanel.FONT_LABEL;
			tbxEnd.Font = DCVisual.IndexPanel.FONT_LABEL;

			// The handlers are attached before Initialize, so the texts set by AllRange are parsed
			// into StartNumber_ and EndNumber_.
			tbxStart.TextChanged += new EventHandler(tbx_TextChanged);
			tbxEnd.TextChanged += new EventHandler(tbx_TextChanged);

			Initialize(minStart, maxEnd);
			// Called directly once so the controls get laid out before any real resize event.
			IndexPanel_Resize(null, null);
		}


		/// <summary>
		/// ?
		/// </summary>
		/// <param name="sender">?</param>
		/// <param name="e">?</param>
		private void IndexPanel_EnabledChanged(object sender, EventArgs e)
		{
			// The boxes stay visible but become read-only while the panel is disabled.
			tbxStart.ReadOnly = !this.Enabled;
			tbxEnd.ReadOnly = !this.Enabled;
		}
		#endregion

		#region ?????

		/// <summary>
		/// ?
		/// </summary>
		/// <param name="sender">?</param>
		/// <param name="e">?</param>
		private void tbx_TextChanged(object sender, EventArgs e)
		{
			//?????????????
			//?????????????????????
			//?????????????????????
			//???????????????Start?????????End????
			try
			{
				// Both boxes are parsed on every change, so setting Start while End is still empty
				// gives formatError_ true until End is filled. An empty, non-numeric or too large
				// box also sets it.
				this.StartNumber_ = Int32.Parse(tbxStart.Text);
				// If Start parses but End fails, StartNumber_ keeps the new value and EndNumber_
				// keeps the old one. The getters hide both behind formatError.
				this.EndNumber_ = Int32.Parse(tbxEnd.Text);

				// Cleared only when both boxes parse, so one bad box keeps the whole pair in
				// error.
				this.formatError_ = false;
			}
			catch (FormatException)
			{
				this.formatError_ = true;
			}
			catch (OverflowException)
			{
				this.formatError_ = true;
			}
		}

		/// <summary>
		/// ?
		/// </summary>
		/// <param name="sender">?</param>
		/// <param name="e">?</param>
		private void IndexPanel_Resize(object sender, EventArgs e)
		{
			tbxStart.Size = DCVisual.IndexPanel.SIZE_TEXTBOX;
			tbxEnd.Size = DCVisual.IndexPanel.SIZE_TEXTBOX;

			// Each label is centred vertically and shifted by LOCATION_ADJUST, with its text box
			// right after it. The end pair starts at half the panel width. For a 40-high panel and
			// a 24-high box, the box sits at y = 8.
			lblStart.Location = new Point(0, (this.Height - this.lblStart.Height) / 2) + DCVisual.IndexPanel.LOCATION_ADJUST;
			tbxStart.Location = new Point(lblStart.Right, (this.Height - tbxStart.Height) / 2);
			lblEnd.Location = new Point(this.Width / 2, (this.Height - lblEnd.Height) / 2) + DCVisual.IndexPanel.LOCATION_ADJUST;
			tbxEnd.Location = new Point(lblEnd.Right, (this.Height - tbxEnd.Height) / 2);
		}
		#endregion

		#region ???

		/// <summary>
		/// ?????????????????
		/// </summary>
		/// <param name="minStart">??????????</param>
		/// <param name="maxEnd">????????????</param>
		public void Initialize(int minStart, int maxEnd)
		{
			// The bounds are stored before AllRange, because AllRange reads them back to fill the
			// boxes.
			MinStartNumber_ = minStart;
			MaxEndNumber_ = maxEnd;

			AllRange();
		}

		/// <summary>
		/// ??????????
		/// </summary>
		/// <param name="start">????</param>
		/// <param name="end">???</param>
		public void SetRange(int start, int end)
		{
			// There is no bounds check here; an out-of-range pair is reported through rangeError.
			// Each assignment fires tbx_TextChanged.
			this.tbxStart.Text = start.ToString();
			this.tbxEnd.Text = end.ToString();
		}

		/// <summary>
		/// ????????
		/// </summary>
		public void AllRange()
		{
			// Uses the current bounds, so after SetMaxMin this selects the new full range.
			this.tbxStart.Text = MinStartNumber.ToString();
			this.tbxEnd.Text = MaxEndNumber.ToString();
		}

		/// <summary>
		/// ????????
		/// </summary>
		/// <param name="min">????</param>
		/// <param name="max">???</param>
		public void SetMaxMin(int min, int max)
		{
			// Changes only the bounds; unlike Initialize, the box texts stay as they are, so
			// rangeError may change without any edit.
			this.MinStartNumber_ = min;
			this.MaxEndNumber_ = max;
		}
		#endregion
	}
}
