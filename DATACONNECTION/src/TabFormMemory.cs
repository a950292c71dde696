/*
 * A form holding a tab control with a parameter tab and a camera-image tab, plus a status strip
 * whose progress bar and label show the progress of work done in those tabs. The constructor
 * builds the tab control and hooks the resize, closing and load events. The tab pages are created
 * only in the Load handler, which subscribes the progress methods to each page's progressStart,
 * progressUpdate and progressEnd events. A close by the user hides the form instead of disposing
 * it, so the same instance and its tabs can be shown again. IsTransferring is a flag kept with
 * Interlocked so that other threads can read and set it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace DATACONNECTION
{
    public class TabFormMemory : Form, ITabPanel, IProgressBar
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlMain;
        private Button[] _button;
        internal System.Windows.Forms.ToolStripProgressBar tsPrgBar;
        internal System.Windows.Forms.ToolStripStatusLabel tsslbl;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private TabControl TabWindow;
        private TabPage tabPage_;
        /// <summary>
        /// Holds 1 while a transfer runs and 0 otherwise. It is a long so that Interlocked.Read can
        /// give an atomic read.
        /// </summary>
        private long _TransferStatusValue;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            pnlMain = new System.Windows.Forms.Panel();
            statusStrip1 = new System.Windows.Forms.StatusStrip();
            tsPrgBar = new System.Windows.Forms.ToolStripProgressBar();
            tsslbl = new System.Windows.Forms.ToolStripStatusLabel();
            pnlMain.SuspendLayout();
            statusStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // pnlMain
            // 
            pnlMain.Controls.Add(statusStrip1);
            pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlMain.Location = new System.Drawing.Point(0, 0);
            pnlMain.Name = "pnlMain";
            pnlMain.Size = new System.Drawing.Size(706, 400);
            pnlMain.TabIndex = 0;
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { tsPrgBar, tsslbl });
            statusStrip1.Location = new System.Drawing.Point(0, 378);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new System.Drawing.Size(706, 22);
            statusStrip1.TabIndex = 0;
            statusStrip1.Text = "statusStrip1";
            // 
            // tsPrgBar
            // 
            tsPrgBar.Name = "tsPrgBar";
            tsPrgBar.Size = new System.Drawing.Size(200, 16);
            // 
            // tsslbl
            // 
            tsslbl.Name = "tsslbl";
            tsslbl.Size = new System.Drawing.Size(0, 17);
            // 
            // TabFormMemory
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 12.0F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(706, 400);
            Controls.Add(pnlMain);
            Name = "TabFormMemory";
            Text = "Memory";
            pnlMain.ResumeLayout(false);
            pnlMain.PerformLayout();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Exposes the panel that hosts the tab control and the status strip.
        /// </summary>
        public System.Windows.Forms.Panel mainPanel { get { return this.pnlMain; } }

        public TabPage tabPage
        {
            get
            {
                return tabPage_;
            }
            set
            {
                this.tabPage_ = value;
            }
        }

        public void ProgressBarStart(int startValue, int endValue, string state)
        {
            // Minimum and Maximum are set before Value so that the start value lies inside the new
            // range; a Value outside the range would throw.
            tsPrgBar.Minimum = startValue;
            tsPrgBar.Maximum = endValue;
            tsPrgBar.Enabled = true;
            tsPrgBar.Value = startValue;
            tsslbl.Text = state;
        }

        public void ProgressBarUpdate(int value)
        {
            try
            {
                // Errors such as a value outside Minimum..Maximum are swallowed, so a bad report
                // leaves the bar unchanged instead of stopping the caller.
                tsPrgBar.Value = value;
                // Refresh repaints at once, so the bar moves even while the caller keeps the UI
                // thread busy.
                this.Refresh();
            }
            catch { }
        }

        public void ProgressBarEnd()
        {
            try
            {
                tsPrgBar.Enabled = false;
                // Value 0 is inside the range only if the earlier Minimum is not above 0.
                // Otherwise the catch swallows the error and the label keeps its old text.
                tsPrgBar.Value = 0;
                tsslbl.Text = FsmText.STATUS_COMPLETE;
            }
            catch { }
        }

        public int ProgressBarValue
        {
            get
            {
                try
                {
                    return tsPrgBar.Value;
                }
                catch
                {
                    // -1 signals that the value could not be read.
                    return -1;
                }
            }
            set
            {
                try
                {
                    tsPrgBar.Value = value;
                }
                catch { }
            }
        }

        public void ButtonEnable(bool sw)
        {
            // _button holds only the buttons placed in it; the constructor sets it to an empty
            // array.
            foreach (Button b in _button) b.Enabled = sw;
        }

        public bool IsTransferring
        {
            get
            {
                long tmp = Interlocked.Read(ref _TransferStatusValue);
                // Any stored value other than 1 counts as not transferring.
                if (tmp != 1) return false; return true;
            }
            set
            {
                long tmp = (value) ? 1 : 0;
                Interlocked.Exchange(ref _TransferStatusValue, tmp);
            }
        }

        public TabFormMemory()
        {
            InitializeComponent();
            this.Text = FsmText.TAB_CAPTION_MEMORY;
            // Starting with an empty array means ButtonEnable never meets a null array.
            _button = new Button[0];
            this.TabWindow = new TabControl();
            // Fixed size mode lets the ItemSize set in panelMain_Resize give every tab header the
            // same size.
            TabWindow.SizeMode = TabSizeMode.Fixed;
            pnlMain.Controls.Add(this.TabWindow);

            //イベントの登録
            this.pnlMain.Resize += new EventHandler(panelMain_Resize);
            this.FormClosing += new FormClosingEventHandler(FormMemory_FormClosing);
            Load += new System.EventHandler(FormMemory_Load);
            TabWindow.Resize += new EventHandler(TabWindow_Resize);
        }

        void TabWindow_Resize(object sender, EventArgs e)
        {
        }

        //タブレイアウト(フォーム)特有のフォームの閉じるボタンの制御を行う。
        private void FormMemory_FormClosing(object sender, FormClosingEventArgs e)
        {
            //タスクバーやコンテキストメニューからではなく、
            //ユーザーが del+alt+F4 やフォームのXボタンによってフォームを閉じようとしたなら
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true; //フォームを閉じない
                this.Hide(); //フォームを見えなくする。
            }
        }

        #region	  子フォームタブページ作成処理メソッドをここにリンク

        //パラメータ表示
        private void CreateLinkForFormParameters(TabPage frm)
        {

        }

        //カメライメージ表示
        private void CreateLinkForFormImage(TabPageCameraImage frm, string title)
        {
            // Sets the caption again to the given title, after FormMemory_Load has already set it.
            frm.Text = title;

            //ダウンロード完了後のイベントをリンク
            frm.DownloadCompleated += new TabPageCameraImage.CompleatedThread(FrmMemoryImage_DownloadCompleated);
        }

        #endregion

        private void FormMemory_Load(object sender, System.EventArgs e)
        {
            //-------------------------
            //子フォームのインスタンスを作成
            //-------------------------
            TabPageParameter frmMemoryParam = new TabPageParameter(FsmText.TAB_CAPTION_SPLICE_RESULT, "MEM", this);
            TabWindow.TabPages.Add(frmMemoryParam);

            //> 処理の進行状況をバーに反映させるためのイベント
            frmMemoryParam.progressStart += new DelStartProgress(ProgressBarStart);
            frmMemoryParam.progressUpdate += new DelReportProgress(ProgressBarUpdate);
            frmMemoryParam.progressEnd += new DelEndProgress(ProgressBarEnd);


            frmMemoryParam.progressStart += new DelStartProgress(ProgressBarStart);
            frmMemoryParam.progressUpdate += new DelReportProgress(ProgressBarUpdate);
            frmMemoryParam.progressEnd += new DelEndProgress(ProgressBarEnd);

            //--------------------
            //カメライメージ画像
            //--------------------
            TabPageCameraImage frmMemoryImage = new TabPageCameraImage();
            frmMemoryImage.Text = FsmText.TAB_CAPTION_CAMERA_IMAGE;
            TabWindow.TabPages.Add(frmMemoryImage);
            CreateLinkForFormImage(frmMemoryImage, FsmText.TAB_CAPTION_CAMERA_IMAGE);

            //> 処理の進行状況をバーに反映させるためのイベント
            frmMemoryImage.progressStart += new DelStartProgress(ProgressBarStart);
            frmMemoryImage.progressUpdate += new DelReportProgress(ProgressBarUpdate);
            frmMemoryImage.progressEnd += new DelEndProgress(ProgressBarEnd);
            

            // Later resizes of pnlMain move the tab control to (0, 28), replacing this location.
            TabWindow.Location = DCVisual.Tab.ADJUST_LOCATION_SUB;
        } //FormMemory_Load

        #region	　全てのタブでの制御処理

        //カメライメージタブの終了時
        private void FrmMemoryImage_DownloadCompleated(bool b)
        {
			
        }
        #endregion

        private void panelMain_Resize(object sender, EventArgs e)
        {
            TabWindow.Location = new Point(0, 28);
            // The 50 pixels taken off the height cover the 28-pixel top offset and the 22-pixel
            // status strip at the bottom of the panel.
            TabWindow.Size = pnlMain.Size + new Size(0, -50);
            TabWindow.ItemSize = new Size(200, 28);
        }
    }
}
