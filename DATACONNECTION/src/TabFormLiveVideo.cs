/*
 * Shows the splicer's screen as live video and sends sheet-key presses to it, both through the
 * static FsmUSBComm. The start/stop button asks FsmUSBComm to stream frames into ShowFrame.
 * LiveVideoTerminated is the one place the running flag and button text are reset, however the
 * video ended. Connection changes arrive through the AttachUsbOnNormalMode event, which enables or
 * disables the keys. The designer code gives the controls no positions, so panelMain_Resize lays
 * out the whole tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DATACONNECTION
{
    /// <summary>
    /// モニタ: the splicer's screen as live video, and its sheet keys. The video runs from the
    /// start button until StopLiveVideo (the stop button, a tab change) or an unplug ends it; the
    /// keys work only while a splicer is attached in normal mode.
    /// </summary>
    public class TabFormLiveVideo : Form, ITabPanel
    {
        private const int GAP = 8;
        private const int CAPTION_HEIGHT = 24;
        /// <summary>
        /// Sets the 4:3 ratio used to scale the picture box. Its width is also the fixed width of
        /// the caution label and the key panel's left offset.
        /// </summary>
        private static readonly Size VIDEO_SIZE = new Size(640, 480);
        private static readonly Size KEY_SIZE = new Size(84, 84);
        private readonly Color LABEL_BACK_COLOR = Color.FromArgb(176, 176, 176);

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.PictureBox pbxVideo;
        private System.Windows.Forms.Button btnVideo;
        private System.Windows.Forms.CheckBox cbxRotate;
        private System.Windows.Forms.Label lblCaution;
        private System.Windows.Forms.Panel pnlSheetKey;
        private System.Windows.Forms.Label lblSheetKey;
        /// <summary>
        /// The order of this array does not affect layout, since each key carries its own col and
        /// row; keyUp_ is also held alone so UsbAttach can change its bitmaps.
        /// </summary>
        private SheetKeyButton[] sheetKeys_;
        private SheetKeyButton keyUp_;
        private TabPage tabPage_;
        /// <summary>
        /// Decides whether the video button starts or stops; set after a successful start and
        /// cleared only in LiveVideoTerminated.
        /// </summary>
        private bool isVideoRunning_;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // FsmUSBComm is static, so its event keeps a reference to this form; removing the
            // handler stops calls into a disposed form.
            FsmUSBComm.AttachUsbOnNormalMode -= new DelUsbAttachforTab(UsbAttach);
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        private void InitializeComponent()
        {
            pnlMain = new System.Windows.Forms.Panel();
            pbxVideo = new System.Windows.Forms.PictureBox();
            btnVideo = new System.Windows.Forms.Button();
            cbxRotate = new System.Windows.Forms.CheckBox();
            lblCaution = new System.Windows.Forms.Label();
            pnlSheetKey = new System.Windows.Forms.Panel();
            lblSheetKey = new System.Windows.Forms.Label();
            pnlMain.SuspendLayout();
            pnlSheetKey.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pbxVideo)).BeginInit();
            SuspendLayout();
            // 
            // pnlMain
            // 
            pnlMain.Controls.Add(pbxVideo);
            pnlMain.Controls.Add(btnVideo);
            pnlMain.Controls.Add(cbxRotate);
            pnlMain.Controls.Add(lblCaution);
            pnlMain.Controls.Add(pnlSheetKey);
            pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlMain.Location = new System.Drawing.Point(0, 0);
            pnlMain.Name = "pnlMain";
            pnlMain.Size = new System.Drawing.Size(992, 640);
            pnlMain.TabIndex = 0;
            // 
            // pbxVideo
            // 
            pbxVideo.BackColor = System.Drawing.Color.Black;
            pbxVideo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            pbxVideo.Name = "pbxVideo";
            pbxVideo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pbxVideo.TabStop = false;
            // 
            // btnVideo
            // 
            btnVideo.Name = "btnVideo";
            btnVideo.TabIndex = 1;
            btnVideo.UseVisualStyleBackColor = true;
            // 
            // cbxRotate
            // 
            cbxRotate.Name = "cbxRotate";
            cbxRotate.TabIndex = 2;
            // 
            // lblCaution
            // 
            lblCaution.Name = "lblCaution";
            lblCaution.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlSheetKey
            // 
            pnlSheetKey.BackColor = LABEL_BACK_COLOR;
            pnlSheetKey.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            pnlSheetKey.Controls.Add(lblSheetKey);
            pnlSheetKey.Name = "pnlSheetKey";
            // 
            // lblSheetKey
            // 
            lblSheetKey.Name = "lblSheetKey";
            lblSheetKey.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TabFormLiveVideo
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 12.0F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(992, 640);
            Controls.Add(pnlMain);
            Name = "TabFormLiveVideo";
            Text = "Live Video";
            ((System.ComponentModel.ISupportInitialize)(pbxVideo)).EndInit();
            pnlSheetKey.ResumeLayout(false);
            pnlMain.ResumeLayout(false);
            ResumeLayout(false);

        }
        #endregion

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

        public TabFormLiveVideo()
        {
            InitializeComponent();
            this.Text = FsmText.TAB_CAPTION_LIVE_VIDEO;
            btnVideo.Text = FsmText.BUTTON_START_VIDEO;
            btnVideo.Font = FsmText.FONT_BUTTON_DEFAULT;
            cbxRotate.Text = FsmText.CHECKBOX_ROTATE;
            cbxRotate.Font = FsmText.FONT_BUTTON_CHECK;
            lblCaution.Text = FsmText.LABEL_LIVE_VIDEO_CAUTION;
            lblCaution.Font = FsmText.FONT_LABEL_DEFAULT;
            lblSheetKey.Text = FsmText.LABEL_SHEET_KEY_PANEL;
            lblSheetKey.Font = FsmText.FONT_LABEL_PANEL_CAPTION;

            // シートキー (列, 行) : 上下キーの間に ENTER
            keyUp_ = new SheetKeyButton("UP", "▲", FsmText.FONT_BUTTON_SHEET_KEY_ARROW, Properties.Resources.Up_48, Properties.Resources.Up_48_disable, 1, 0);
            sheetKeys_ = new SheetKeyButton[] {
                new SheetKeyButton("MENU", "MENU", FsmText.FONT_BUTTON_SHEET_KEY, Properties.Resources.Menu_48, Properties.Resources.Menu_48_disable, 0, 0),
                keyUp_,
                new SheetKeyButton("ESC", "ESC", FsmText.FONT_BUTTON_SHEET_KEY, Properties.Resources.Esc_48, Properties.Resources.Esc_48_disable, 2, 0),
                new SheetKeyButton("XY", "X/Y", FsmText.FONT_BUTTON_SHEET_KEY_LARGE, Properties.Resources.XY_48, Properties.Resources.XY_48_disable, 0, 1),
                new SheetKeyButton("ENTER", "ENTER", FsmText.FONT_BUTTON_SHEET_KEY, Properties.Resources.Enter_48, Properties.Resources.Enter_48_disable, 1, 1),
                new SheetKeyButton("OPENCLOSE", "OPEN", FsmText.FONT_BUTTON_SHEET_KEY, Properties.Resources.OpenClose_48, Properties.Resources.OpenClose_48_disable, 2, 1),
                new SheetKeyButton("SET", "SET", FsmText.FONT_BUTTON_SHEET_KEY, Properties.Resources.Set_48, Properties.Resources.Set_48_disable, 0, 2),
                new SheetKeyButton("DOWN", "▼", FsmText.FONT_BUTTON_SHEET_KEY_ARROW, Properties.Resources.Down_48, Properties.Resources.Down_48_disable, 1, 2),
                new SheetKeyButton("RESET", "RESET", FsmText.FONT_BUTTON_SHEET_KEY, Properties.Resources.Reset_48, Properties.Resources.Reset_48_disable, 2, 2),
                new SheetKeyButton("ARC", "ARC", FsmText.FONT_BUTTON_SHEET_KEY, Properties.Resources.Arc_48, Properties.Resources.Arc_48_disable, 0, 3),
                new SheetKeyButton("HEAT", "HEAT", FsmText.FONT_BUTTON_SHEET_KEY, Properties.Resources.Heat_48, Properties.Resources.Heat_48_disable, 2, 3),
            };
            foreach (SheetKeyButton key in sheetKeys_)
            {
                key.Click += new EventHandler(SheetKey_Click);
                pnlSheetKey.Controls.Add(key);
            }
            // 未接続時はキーを無効に
            EnableSheetKeys(FsmUSBComm.isAttached && !FsmUSBComm.isUpgradeMode);

            //イベントの登録
            btnVideo.Click += new EventHandler(btnVideo_Click);
            cbxRotate.CheckedChanged += new EventHandler(cbxRotate_CheckedChanged);
            // All positions and sizes are set in panelMain_Resize, so the controls are only placed
            // once the panel gets a size.
            this.pnlMain.Resize += new EventHandler(panelMain_Resize);
            this.FormClosing += new FormClosingEventHandler(FormLiveVideo_FormClosing);
            FsmUSBComm.AttachUsbOnNormalMode += new DelUsbAttachforTab(UsbAttach);
        }

        //タブレイアウト(フォーム)特有のフォームの閉じるボタンの制御を行う。
        private void FormLiveVideo_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Only a user close is turned into a hide, so the tab can be shown again; other
                // close reasons such as application exit close the form normally.
                e.Cancel = true; //フォームを閉じない
                this.Hide(); //フォームを見えなくする。
            }
        }

        #region 画像表示

        //開始・終了ボタン
        private void btnVideo_Click(object sender, EventArgs e)
        {
            // A second click only asks for the stop; the flag and text are reset when the
            // terminated callback runs.
            if (isVideoRunning_)
            {
                // LiveVideoTerminated が開始ボタンに戻す
                FsmUSBComm.StopLiveVideo();
                return;
            }

            // ShowFrame receives every frame. A true return is treated as failure, so the error is
            // shown and the button stays on start.
            if (FsmUSBComm.StartLiveVideo(ShowFrame, new DelLiveVideoTerminated(LiveVideoTerminated)))
            {
                FsmText.ShowErrorMessage(FsmText.ERROR_SPLICER_NOT_CONNECTED, "Data Connection");
                return;
            }
            isVideoRunning_ = true;
            btnVideo.Text = FsmText.BUTTON_STOP_VIDEO;
        }

        // 停止ボタン・タブ切り替え・USB切断のいずれで終わっても呼ばれる
        private void LiveVideoTerminated()
        {
            isVideoRunning_ = false;
            btnVideo.Text = FsmText.BUTTON_START_VIDEO;
        }

        /// <summary>
        /// Takes ownership of each frame. The old image is disposed only after the new one is
        /// assigned, so the picture box never holds a disposed bitmap. Rotation is applied before
        /// display, so each new frame matches the checkbox.
        /// </summary>
        private void ShowFrame(Bitmap frame)
        {
            if (cbxRotate.Checked)
            {
                frame.RotateFlip(RotateFlipType.Rotate180FlipNone);
            }
            Image old = pbxVideo.Image;
            pbxVideo.Image = frame;
            if (old != null)
            {
                old.Dispose();
            }
        }

        //反転: 表示中の画像も反転する
        private void cbxRotate_CheckedChanged(object sender, EventArgs e)
        {
            // Only the frame on screen is flipped here; later frames are rotated in ShowFrame. Two
            // 180-degree flips restore the original, so unchecking undoes it.
            if (pbxVideo.Image != null)
            {
                pbxVideo.Image.RotateFlip(RotateFlipType.Rotate180FlipNone);
                pbxVideo.Refresh();
            }
        }

        #endregion

        #region シートキー

        private void SheetKey_Click(object sender, EventArgs e)
        {
            // The key's wire name is taken from the button; as with video start, a true return is
            // treated as a communication error.
            if (FsmUSBComm.SendSheetKey(((SheetKeyButton)sender).key))
            {
                FsmText.ShowErrorMessage(FsmText.ERROR_COMMUNICATION, "Data Connection");
            }
        }

        /// <summary>
        /// Keys are enabled on attach and disabled on detach. The up-key bitmaps are chosen again
        /// only on attach, from FsmParam.IsPlus().
        /// </summary>
        private void UsbAttach(bool isAttached, bool attachmodel)
        {
            if (isAttached)
            {
                // plus モデルは上キーの絵が異なる
                keyUp_.SetImages(FsmParam.IsPlus() ? Properties.Resources.Up_Plus_48 : Properties.Resources.Up_48,
                                 FsmParam.IsPlus() ? Properties.Resources.Up_Plus_48_disable : Properties.Resources.Up_48_disable);
            }
            EnableSheetKeys(isAttached);
        }

        /// <summary>
        /// Each change of Enabled runs OnEnabledChanged, which also swaps the key's bitmap.
        /// </summary>
        private void EnableSheetKeys(bool enable)
        {
            foreach (SheetKeyButton key in sheetKeys_)
            {
                key.Enabled = enable;
            }
        }

        /// <summary>
        /// One sheet key: its name on the wire, its label and its bitmap, which is swapped for the
        /// _disable twin while the button is disabled. col and row place it in the key panel.
        /// </summary>
        private class SheetKeyButton : Button
        {
            public readonly string key;
            public readonly int col;
            public readonly int row;
            private Image image_;
            private Image imageDisable_;

            public SheetKeyButton(string key, string label, Font font, Image image, Image imageDisable, int col, int row)
            {
                this.key = key;
                this.col = col;
                this.row = row;
                this.Name = "btnKey" + key;
                this.Text = label;
                this.Font = font;
                this.TextImageRelation = TextImageRelation.ImageAboveText;
                this.UseVisualStyleBackColor = true;
                SetImages(image, imageDisable);
            }

            /// <summary>
            /// Picks the bitmap for the current Enabled state, so images replaced while the key is
            /// disabled show their disabled twin at once.
            /// </summary>
            public void SetImages(Image image, Image imageDisable)
            {
                image_ = image;
                imageDisable_ = imageDisable;
                this.Image = Enabled ? image_ : imageDisable_;
            }

            /// <summary>
            /// Keeps the shown bitmap in step with Enabled before base handlers run.
            /// </summary>
            protected override void OnEnabledChanged(EventArgs e)
            {
                this.Image = Enabled ? image_ : imageDisable_;
                base.OnEnabledChanged(e);
            }
        }

        #endregion

        /// <summary>
        /// Sizes the video to fit the panel while keeping 4:3.
        /// </summary>
        private void panelMain_Resize(object sender, EventArgs e)
        {
            // 4:3 のまま、ボタンと注意書きが収まる大きさに
            int height = Math.Max(0, Math.Min(VIDEO_SIZE.Height, pnlMain.Height - GAP * 4 - 34 - 24));
            pbxVideo.Location = new Point(GAP, GAP);
            pbxVideo.Size = new Size(height * VIDEO_SIZE.Width / VIDEO_SIZE.Height, height);

            btnVideo.Size = new Size(180, 34);
            btnVideo.Location = new Point(pbxVideo.Left, pbxVideo.Bottom + GAP);
            cbxRotate.Size = new Size(120, 34);
            cbxRotate.Location = new Point(btnVideo.Right + GAP * 2, btnVideo.Top);
            // Stays 640 wide even when the video has shrunk.
            lblCaution.Size = new Size(VIDEO_SIZE.Width, 24);
            lblCaution.Location = new Point(pbxVideo.Left, btnVideo.Bottom + GAP);

            // キーパネル: 見出しの下に 3 列 4 行
            pnlSheetKey.Location = new Point(GAP + VIDEO_SIZE.Width + GAP * 2, pbxVideo.Top);
            // Three 84-pixel columns with four gaps plus 4 give 288 wide. The caption, four rows
            // and five gaps plus 4 give 24 + 336 + 40 + 4 = 404 high.
            pnlSheetKey.Size = new Size(KEY_SIZE.Width * 3 + GAP * 4 + 4, CAPTION_HEIGHT + KEY_SIZE.Height * 4 + GAP * 5 + 4);
            lblSheetKey.Location = new Point(0, 0);
            // Takes back the 4 pixels added to the panel size so the caption fits inside it.
            lblSheetKey.Size = new Size(pnlSheetKey.Width - 4, CAPTION_HEIGHT);
            foreach (SheetKeyButton key in sheetKeys_)
            {
                key.Size = KEY_SIZE;
                // Each cell is 92 pixels (key plus gap). Example: HEAT at col 2, row 3 sits at x =
                // 8 + 184 = 192 and y = 24 + 8 + 276 = 308.
                key.Location = new Point(GAP + key.col * (KEY_SIZE.Width + GAP), lblSheetKey.Bottom + GAP + key.row * (KEY_SIZE.Height + GAP));
            }
        }
    }
}
