/*
 * Shows one stored error record on a tab page and can save it as a compressed .err report. The
 * constructor builds the controls, formats the saved date, and turns each '|'-separated error code
 * into a message line through FsmText.errorInformationTable. All positioning happens in the four
 * Resize handlers: pnlMain places the three panels, then each panel places its own children. The
 * report button asks for a file name, fetches error bytes over USB, and packs them with both
 * pictures into one fixed-size buffer. It then compresses and writes that buffer, records the
 * report in IniFile, and empties the page.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using UsbModule;

namespace DATACONNECTION
{
    public class ErrorTabPage : TabPage
    {
        #region 定数の宣言
        private const int HEAD_DATA_LENGTH = 100;  //ヘッダー部のデータ長
        private const int ERROR_DATA_LENGHT = 14216; //エラーデータの長さ(bytes)
        private const int IMAGE_BUFFER_LENGTH = 288054; //イメージデータの長さ(bytes)
        #endregion

        #region フィールド定義
        private const int MARGIN  = 16;
        private const int GAP     = 16;
        private static readonly Size PICTURE_SIZE = new Size(240, 400);
        private static readonly Color labelBackColor = Color.FromArgb(176, 176, 176);
        private static readonly Color panelBackColor = labelBackColor;

        private int index_;
        /// <summary>
        /// Kept unformatted, because the report file name in btnCreateReport_Click uses this raw
        /// string while lblSavedDate shows the separated form.
        /// </summary>
        private string savedDate_;
        private string[] errorInformation_;
        #endregion

        #region インスタンス化
        private Panel pnlMain                 = new Panel();
        private Button btnCreateReport        = new Button();
        private Panel pnlSavedDate            = new Panel();
        private Label lblSavedDateCaption     = new Label();
        private Label lblSavedDate            = new Label();
        private Panel pnlError                = new Panel();
        private Label lblError                = new Label();
        private Label lblErrorCaption         = new Label();
        private Panel pnlImages               = new Panel();
        private Label lblImage                = new Label();
        private Label lblImageX               = new Label();
        private Label lblImageY               = new Label();
        private PictureBox pictureX           = new PictureBox();
        private PictureBox pictureY           = new PictureBox();
        private Label lblPictureX             = new Label();
        private Label lblPictureY             = new Label();
        #endregion

        // エラー報告部分へのデリゲートのインスタンス化
        public DelRemoveTabPage RemoveTabPage;

        /// <summary>
        /// エラー情報ページのコンストラクタ
        /// </summary>
        /// <param name="index">この情報がファイルから何個目の情報かを表す通し番号</param>
        /// <param name="savedDate">エラーがスプライサ内に保存された日付</param>
        public ErrorTabPage(int index, string savedDate, string errorInformation)
        {
            // Controls are created and added before the Resize handlers below are attached, so all
            // sizing and placing is left to those handlers.
            InitializeComponent();

            // タブページのタイトルをエラー番号にする
            this.Text = "No." + index.ToString();

            // イベントハンドラの登録
            pnlMain.Resize        += new EventHandler(pnlMain_Resize);
            pnlSavedDate.Resize   += new EventHandler(pnlSavedDate_Resize);
            pnlError.Resize       += new EventHandler(pnlError_Resize);
            pnlImages.Resize      += new EventHandler(pnlImages_Resize);

            // エラー情報を格納
            index_     = index;
            savedDate_ = savedDate;
            // The inserts run from the highest index down so that earlier positions stay valid;
            // for the digits 12345678901234 the result is 1234/56/78 90:12:34. A string shorter
            // than 12 characters makes Insert throw.
            lblSavedDate.Text  = savedDate.Insert(12, ":").Insert(10, ":").Insert(8, " ").Insert(6, "/").Insert(4, "/"); // 区切り文字を挿入して見やすくする
            errorInformation_ = errorInformation.Split('|');
            foreach (string code in errorInformation_)
            {
                // Every message line ends with a newline, including the last; splitting an empty
                // string still yields one empty code.
                lblError.Text += FsmText.errorInformationTable[code] + Environment.NewLine;  // エラーコードをエラーメッセージに変換し、画面に表示する
            }

            // 画像ファイルをセット
            pictureX.Image    = DATACONNECTION.Properties.Resources.fiber_sample;
            // Both boxes get the same resource picture, and these images are what the report packs
            // as image X and image Y.
            pictureY.Image    = DATACONNECTION.Properties.Resources.fiber_sample;

            // イベントハンドラの登録
            btnCreateReport.Click += new EventHandler(btnCreateReport_Click);
        }
        
        /// <summary>
        /// もろもろのコントロールをページ上に展開
        /// </summary>
        private void InitializeComponent()
        {
            //pnlMain
            pnlMain.Dock = DockStyle.Fill;
            this.Controls.Add(pnlMain);

            //btnCreateReport
            btnCreateReport.Text = FsmText.BUTTON_CREATE_ERROR_REPORT;
            btnCreateReport.Font = FsmText.FONT_BUTTON_MIDDLE;
            pnlMain.Controls.Add(btnCreateReport);

            //pnlSavedDate
            pnlSavedDate.BorderStyle  = BorderStyle.Fixed3D;
            pnlSavedDate.BackColor    = panelBackColor;
            pnlMain.Controls.Add(pnlSavedDate);
            //lblSavedDateCaption
            lblSavedDateCaption.Text       = FsmText.LABEL_SAVED_DATE;
            lblSavedDateCaption.Font       = FsmText.FONT_LABEL_PANEL_CAPTION;
            lblSavedDateCaption.BackColor  = labelBackColor;
            lblSavedDateCaption.TextAlign  = ContentAlignment.MiddleCenter;
            lblSavedDateCaption.BorderStyle = BorderStyle.None;
            pnlSavedDate.Controls.Add(lblSavedDateCaption);
            //lblSavedDate
            lblSavedDate.Font      = FsmText.FONT_LABEL_DEFAULT;
            lblSavedDate.BackColor = panelBackColor;
            lblSavedDate.TextAlign = ContentAlignment.TopCenter;
            lblSavedDate.BorderStyle = BorderStyle.None;
            pnlSavedDate.Controls.Add(lblSavedDate);

            //pnlError
            pnlError.BorderStyle = BorderStyle.Fixed3D;
            pnlError.BackColor   = panelBackColor;
            pnlMain.Controls.Add(pnlError);
            //lblErrorCaption
            lblErrorCaption.Text       = FsmText.LABEL_ERROR;
            lblErrorCaption.Font       = FsmText.FONT_LABEL_PANEL_CAPTION;
            lblErrorCaption.BackColor  = labelBackColor;
            lblErrorCaption.TextAlign  = ContentAlignment.MiddleCenter;
            lblErrorCaption.BorderStyle = BorderStyle.None;
            pnlError.Controls.Add(lblErrorCaption);
            //lblError
            lblError.Font      = FsmText.FONT_LABEL_DEFAULT;
            lblError.BackColor = panelBackColor;
            lblError.TextAlign = ContentAlignment.TopCenter;
            lblError.BorderStyle = BorderStyle.None;
            pnlError.Controls.Add(lblError);

            //pnlImages
            pnlImages.BorderStyle = BorderStyle.Fixed3D;
            pnlImages.BackColor   = panelBackColor;
            pnlMain.Controls.Add(pnlImages);
            //lblImage
            lblImage.Text       = FsmText.LABEL_IMAGE;
            lblImage.Font       = FsmText.FONT_LABEL_PANEL_CAPTION;
            lblImage.BackColor  = labelBackColor;
            lblImage.TextAlign  = ContentAlignment.MiddleCenter;
            lblImage.BorderStyle = BorderStyle.None;
            pnlImages.Controls.Add(lblImage);
            //lblImageX
            lblImageX.Text       = "Image X";
            lblImageX.Font       = FsmText.FONT_LABEL_LARGE;
            lblImageX.BackColor  = pnlImages.BackColor;
            lblImageX.TextAlign  = ContentAlignment.MiddleLeft;
            lblImageX.BorderStyle = BorderStyle.None;
            lblImageX.Visible    = false;
            pnlImages.Controls.Add(lblImageX);
            //pictureX
            pictureX.BorderStyle = BorderStyle.Fixed3D;
            pictureX.SizeMode    = PictureBoxSizeMode.Zoom;
            pnlImages.Controls.Add(pictureX);
            //lblPictureX
            lblPictureX.Text       = "X";
            lblPictureX.Font       = FsmText.FONT_LABEL_LARGE_ENG;
            lblPictureX.TextAlign  = ContentAlignment.MiddleRight;
            pnlImages.Controls.Add(lblPictureX);
            //lblImageY
            lblImageY.Text       = "Image Y";
            lblImageY.Font       = FsmText.FONT_LABEL_LARGE;
            lblImageY.BackColor  = pnlImages.BackColor;
            lblImageY.TextAlign  = ContentAlignment.MiddleLeft;
            lblImageY.BorderStyle = BorderStyle.None;
            lblImageY.Visible    = false;
            pnlImages.Controls.Add(lblImageY);
            //pictureY
            pictureY.BorderStyle = BorderStyle.Fixed3D;
            pictureY.SizeMode    = PictureBoxSizeMode.Zoom;
            pnlImages.Controls.Add(pictureY);
            //lblPictureY
            lblPictureY.Text       = "Y";
            lblPictureY.Font       = FsmText.FONT_LABEL_LARGE_ENG;
            lblPictureY.TextAlign  = ContentAlignment.MiddleLeft;
            pnlImages.Controls.Add(lblPictureY);
        }

        #region イベントハンドラ
        void pnlMain_Resize(object sender, EventArgs e)
        {
            btnCreateReport.Size = new Size(240, 32);
            btnCreateReport.Location = new Point(MARGIN, MARGIN);

            pnlSavedDate.Size = new Size(btnCreateReport.Width, 56);
            pnlSavedDate.Location = new Point(btnCreateReport.Left, btnCreateReport.Bottom + MARGIN);
            
            // This must be sized before pnlError, whose height is taken from pnlImages.Bottom.
            // With pnlMain at 1000 by 600, this panel is 712 by 568 at (272, 16).
            pnlImages.Size = new Size(
                pnlMain.Width - btnCreateReport.Width - MARGIN * 3, 
                pnlMain.Height - MARGIN * 2
            );
            pnlImages.Location = new Point(btnCreateReport.Right + MARGIN, MARGIN);
            
            // Continuing that example, pnlSavedDate ends at 120, so pnlError is 584 - 120 - 16 =
            // 448 high, starts at 136, and its bottom lines up with pnlImages.
            pnlError.Size = new Size(btnCreateReport.Width, pnlImages.Bottom - pnlSavedDate.Bottom - MARGIN);
            pnlError.Location = new Point(btnCreateReport.Left, pnlSavedDate.Bottom + MARGIN);
        }

        void pnlSavedDate_Resize(object sender, EventArgs e)
        {
            lblSavedDateCaption.Size = new Size(pnlSavedDate.Width, 28);
            // The caption starts two pixels up and left of the panel origin, so its bottom is at
            // 26; on a 56-high panel the date label gets 56 - 26 = 30 pixels.
            lblSavedDateCaption.Location = new Point(-2, -2);
            lblSavedDate.Size = new Size(pnlSavedDate.Width, pnlSavedDate.Height - lblSavedDateCaption.Bottom);
            lblSavedDate.Location = new Point(0, lblSavedDateCaption.Bottom + 2);
        }

        void pnlError_Resize(object sender, EventArgs e)
        {
            lblErrorCaption.Size = new Size(pnlError.Width, 28);
            lblErrorCaption.Location = new Point(-2, -2);
            lblError.Size = new Size(pnlError.Width, pnlError.Height - lblErrorCaption.Bottom - 8);
            lblError.Location = new Point(0, lblErrorCaption.Bottom + 2);
        }
        
        void pnlImages_Resize(object sender, EventArgs e)
        {
            Size pictureSize = PICTURE_SIZE;

            lblImage.Size = new Size(pnlImages.Width, 30);
            lblImage.Location = new Point(-2, -2);

            lblImageX.Size = new Size(pictureSize.Width, 24);
            // This uses pictureSize, not pictureX.Width, so the first resize already sees the
            // width the pictures are given below.
            lblImageX.Location = new Point(pnlImages.Width / 2 - pictureSize.Width - (MARGIN * 2), MARGIN / 2);
            
            pictureX.Size = pictureSize;
            // The pictures sit on either side of the panel centre: for a 712-wide panel, pictureX
            // starts at 356 - 240 - 32 = 84 and pictureY at 356 + 32 = 388, both at y = 28 + 12 =
            // 40.
            pictureX.Location = new Point(lblImageX.Left, lblImage.Bottom + (GAP * 3/4));

            lblPictureX.Location = new Point(pictureX.Left - lblPictureX.Width, pictureX.Top);
            
            lblImageY.Size = new Size(pictureSize.Width, 24);
            lblImageY.Location = new Point(pnlImages.Width / 2 + (MARGIN * 2), lblImageX.Top);
            
            pictureY.Size = pictureSize;
            pictureY.Location = new Point(lblImageY.Left, pictureX.Top);

            lblPictureY.Location = new Point(pictureY.Right, pictureY.Top);
        }

        void btnCreateReport_Click(object sender, EventArgs e)
        {
            var dialog = new SaveFileDialog();
            // The proposed name joins the model name and trimmed serial number directly, then adds
            // the raw saved date.
            dialog.FileName = FsmParam.modelName + FsmParam.serialNum.Trim() + "_" + savedDate_ + ".err";
            dialog.Filter = "File(*.err)|*.err";
            dialog.RestoreDirectory = true;
            dialog.CheckPathExists = true;
            // Cancelling returns before any USB request or file write.
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            Application.DoEvents();

            // Layout of the 590424-byte buffer: bytes 0 to 99 stay zero, 100 to 14315 hold error
            // data, 14316 to 302369 hold image X and 302370 to 590423 hold image Y.
            byte[] buf = new byte[HEAD_DATA_LENGTH + ERROR_DATA_LENGHT + IMAGE_BUFFER_LENGTH * 2]; // ファイル全容のバッファを確保し、すべてゼロに初期化しておく。

            byte[] binData = FsmUSBComm.SendTextAndReceiveFixedBinary("COMMAND", ERROR_DATA_LENGHT, 1000 * 10);
            // A missing or short reply stops here, so no file is created.
            if ((binData == null) || (binData.Length < ERROR_DATA_LENGHT))
            {
                FsmText.ShowErrorMessage(FsmText.ERROR_SPLICER_NOT_READY, "Data Connection");
                return;
            }
            Array.Copy(binData, 0, buf, HEAD_DATA_LENGTH, ERROR_DATA_LENGHT);                   // 指定したアドレスから指定したアドレスへデータをコピー

            byte[] imageBuffer;
            var converter = new ImageConverter();
            // Array.Copy below needs each converted image to be at least IMAGE_BUFFER_LENGTH bytes
            // long or it throws; any bytes past that length are dropped.
            imageBuffer = (byte[])converter.ConvertTo(pictureX.Image, typeof(byte[]));          // 画像ファイルのビットマップパターンをバイト列に変換 
            Array.Copy(imageBuffer, 0, buf, HEAD_DATA_LENGTH + ERROR_DATA_LENGHT, IMAGE_BUFFER_LENGTH);
            imageBuffer = (byte[])converter.ConvertTo(pictureY.Image, typeof(byte[]));
            Array.Copy(imageBuffer, 0, buf, HEAD_DATA_LENGTH + ERROR_DATA_LENGHT + IMAGE_BUFFER_LENGTH, IMAGE_BUFFER_LENGTH);
            
            var data = SELNODORFileHandler.GZipCompress(buf);
            // FileMode.Create overwrites an existing file of the same name.
            using (var bw = new BinaryWriter(new FileStream(dialog.FileName, System.IO.FileMode.Create)))
            {
                bw.Write(data);
            }

            // The record key joins model name, trimmed serial and this page's index with
            // underscores, unlike the file name above.
            IniFile.SaveErrorReport(FsmParam.modelName + "_" + FsmParam.serialNum.Trim() + "_" + index_.ToString(), savedDate_);
            FsmText.ShowInformationMessage(FsmText.MESSAGE_SUCCESS, "Data Connection");
            // After a successful save the page is emptied and the button disabled, so each page
            // yields one report; both images are null from here on.
            lblSavedDate.Text = "";
            lblError.Text = "";
            pictureX.Image = null;  
            pictureY.Image = null;
            btnCreateReport.Enabled = false;
        }
        #endregion
    }
}
