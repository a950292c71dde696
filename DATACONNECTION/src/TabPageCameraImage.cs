/*
 * Shows a tab page that downloads numbered X and Y images from a device over USB and lists them in
 * a scrolling column of panels. The user types numbers or ranges into the text box and starts a
 * load with the button or Enter. ErrorCheck parses the text and SetImageNo turns it into a sorted,
 * duplicate-free list of zero-based indices. A BackgroundWorker then requests the info text and
 * both images for each index and hands each result to the UI thread through Invoke. The
 * IsTransferring flag and the button's Enabled state are shared between the two threads and gate
 * new loads until the worker completes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;

namespace DATACONNECTION
{
    public class TabPageCameraImage : TabPage, ITabPanel
    {
        /// <summary>
        /// Passed as the timeout argument to every USB request in SetPicture.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 6000;
        /// <summary>
        /// Height of one non-R picture panel. It also sets the panel spacing in
        /// InitializePicturePanel and the wheel scroll step in ScrollImages.
        /// </summary>
        private const int SUB_PANEL_HEIGHT = 224;
        private const int PANEL_GAP = 12;
        
        //読み込んだ画像番号
        private int[] imageNo;

        private readonly object scrollLock = new object();
        
        /// <summary>
        /// Passed to the DownloadCompleated and UploadCompleated events; nothing in this class
        /// changes it from true.
        /// </summary>
        private bool finFlag = true;
        private int MinStartNumber { get { return 0; } }
        /// <summary>
        /// Highest image number the user may request, and the length of both pnlSub and the flag
        /// array in SetImageNo.
        /// </summary>
        private int MaxEndNumber { get { return FsmConst.MAX_IMAGE_COUNT; } }
        private BackgroundWorker backgrowndWokerDownload = null;
        /// <summary>
        /// Picture box last right-clicked; the context menu's Save As and Copy items act on it.
        /// </summary>
        private PictureBox ClickPictureBox;

        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.Panel pnlPicture;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.Label lblNo;
        private System.Windows.Forms.TextBox tbxNo;
        private System.Windows.Forms.ContextMenuStrip cmsBmp;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveAs;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopy;

		//デリゲート（Invokeに型付きデータを渡すのに必要）
        public DelStartProgress progressStart = null;
        /// <summary>
        /// Called through Invoke with a percentage from 0 to 100 while images arrive.
        /// </summary>
        public DelReportProgress progressUpdate = null;
        /// <summary>
        /// Called directly, not through Invoke, from RunWorkerCompleted, which runs on the UI
        /// thread.
        /// </summary>
        public DelEndProgress progressEnd = null;

         //イベント
        public delegate void CompleatedThread(bool flag);

        /// <summary>
        /// Raised only through OnDownloadCompleated, and only while FsmUSBComm.isBusy is true.
        /// </summary>
        public event CompleatedThread DownloadCompleated;
        public event CompleatedThread UploadCompleated;

        /// <summary>
        /// Raises DownloadCompleated with finFlag if USB communication is busy and a handler is
        /// attached; otherwise does nothing.
        /// </summary>
        private void OnDownloadCompleated()
        {
            if (FsmUSBComm.isBusy && DownloadCompleated != null)
            {
                DownloadCompleated(finFlag);
            }
        }

        /// <summary>
        /// Same rule as OnDownloadCompleated, applied to UploadCompleated.
        /// </summary>
        private void OnUploadCompleated()
        {
            if (FsmUSBComm.isBusy && UploadCompleated != null)
            {
                UploadCompleated(finFlag);
            }
        }

        /// <summary>
        /// The container that holds the picture list, text box, label and button.
        /// </summary>
        public Panel mainPanel { get { return pnlMain; } }

        private TabPage tabPage_;
        public TabPage tabPage
        {
            set { tabPage_ = value; }
            get { return tabPage_; }
        }

        /// <summary>
        /// One reusable panel per possible image number, created by SetPicturePanel; only the first
        /// imageNo.Length of them are shown after a load.
        /// </summary>
        private PicturePanel[] pnlSub;

        /// <summary>
        /// Backing value for IsTransferring: 1 while a download runs, 0 otherwise. It is a long so
        /// the Interlocked methods can read and write it atomically from both threads.
        /// </summary>
        long _TransferStatusValue;

        /// <summary>
        /// Read on the UI thread, for example by the Enter key handler, and written before and
        /// after the worker runs. Interlocked keeps each read and write whole.
        /// </summary>
        public bool IsTransferring
        {
            get
            {
                if (System.Threading.Interlocked.Read(ref _TransferStatusValue) == 1)
                {
                    return true;
                }
                return false;
            }
            set
            {
                long _value;
                _value = value ? 1 : 0;
                System.Threading.Interlocked.Exchange(ref _TransferStatusValue, _value);
            }
        }

        /// <summary>
        /// Builds the controls and creates all picture panels before any load. It subscribes to the
        /// form's mouse wheel event and the USB attach and transfer events. The download button
        /// stays disabled, as set in InitializeComponent, until enableButtonsOnAttach enables it.
        /// </summary>
        public TabPageCameraImage()
        {
            InitializeComponent();

            // Creates MaxEndNumber panels up front so a load can show any subset without
            // allocating on the worker thread.
            SetPicturePanel(MaxEndNumber);

            //Resize(EventHandler)の定義
            pnlMain.Resize += new EventHandler(pnlMain_Resize);
            this.Resize += new EventHandler(TabPageMemoryImage_Resize);
            btnDownload.Click += new EventHandler(btnDownload_Click);
            btnDownload.Text = FsmText.BUTTON_IMAGE_DOWNLOAD;
            btnDownload.Font = FsmText.FONT_BUTTON_DEFAULT;

            // PicturePanel Resize
            this.pnlPicture.Resize += new EventHandler(pnlPicture_Resize);
            // /PicturePanel Resize
            
            // ActionChecker.whell → メッセージ転送先=フォーム
            FormMain.ActMouseWheel += new DelMouseWheel(ScrollImages);

            //BackgroundWorzerの準備
            this.backgrowndWokerDownload = new System.ComponentModel.BackgroundWorker();

            // The worker runs SetPicture off the UI thread; RunWorkerCompleted re-enables the
            // button and closes the progress display.
            this.backgrowndWokerDownload.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgrowndWokerDownload_DoWork);
            this.backgrowndWokerDownload.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgrowndWokerDownload_RunWorkerCompleted);

            // Enables the download button when a device attaches and disables it when it detaches.
            FsmUSBComm.AttachUsbOnNormalMode += new DelUsbAttachforTab(enableButtonsOnAttach);
            FsmUSBComm.transferUSB += new DelUsbTransfer(disableButtonsDuringTransfer);
        }

        void pnlPicture_Resize(object sender, EventArgs e)
        {
        }

        private delegate void SetControl();    // Invokeで指名するメソッド
        /// <summary>
        /// Uses Invoke so the button change runs on the control's own thread. isAttach becomes the
        /// button's Enabled value; attachmodel is not read.
        /// </summary>
        private void enableButtonsOnAttach(bool isAttach, bool attachmodel)
        {
            this.Invoke(new SetControl
                //接続時
                (delegate
                    {
                        btnDownload.Enabled = isAttach;
                        return;
                    }
                )
            );
        }

        //転送時
        void disableButtonsDuringTransfer(bool isTransferring)
        {
            // Sets the button from the IsTransferring property, not from the isTransferring
            // argument.
            btnDownload.Enabled = !IsTransferring;
        }

        //ホイールでパネルを移動
        private void ScrollImages(int delta, Point pointOnScreen)
        {
            // Converts the list's corners to screen coordinates so they can be compared with the
            // screen point passed in.
            Point pointUL = pnlMain.PointToScreen(new Point(pnlPicture.Left, pnlPicture.Top));
            Point pointDR = pnlMain.PointToScreen(new Point(pnlPicture.Right, pnlPicture.Bottom));
            
            bool range = true;
            range = range && (pointUL.X <= pointOnScreen.X);
            range = range && (pointDR.X >= pointOnScreen.X);
            range = range && (pointUL.Y <= pointOnScreen.Y);
            range = range && (pointDR.Y >= pointOnScreen.Y);

            if (!range)
            {
                return;
            }
            
            // Each wheel notch moves half a panel pitch, (224 + 12) / 2 = 118 pixels. Only the
            // sign of delta counts. A delta of +120 or +240 both subtract 118, so the view scrolls
            // up; a negative delta adds 118.
            int newVScroValue = pnlPicture.VerticalScroll.Value - Math.Sign(delta) * (SUB_PANEL_HEIGHT + PANEL_GAP) / 2;
            int max = pnlPicture.VerticalScroll.Maximum;
            // Clamps to the scrollbar range, since VerticalScroll.Value rejects values outside
            // Minimum to Maximum.
            int min = pnlPicture.VerticalScroll.Minimum;
            //変位がmax~minを超えていないか確認
            if (newVScroValue < min)
            {
                pnlPicture.VerticalScroll.Value = min;
            }
            else if (newVScroValue > max)
            {
                pnlPicture.VerticalScroll.Value = max;
            }
            else
            {
                pnlPicture.VerticalScroll.Value = newVScroValue;
            }
            
            // Forces a layout pass so the panels move to match the new scroll value.
            pnlPicture.PerformLayout();
        }

        /// <summary>
        /// Runs on the UI thread through Invoke from SetPicture. It fills panel pi with the number,
        /// date, error text and images of imageNo[pi]. info is a '|'-separated reply: field 2 holds
        /// "key=date digits" and an optional field 3 holds "key=code,code,...".
        /// </summary>
        private void InvokePnlSubSet(int pi, string info, Bitmap bmX, Bitmap bmY)
        {
            // Shows the one-based number, so index 0 appears as "No. 1".
            pnlSub[pi].lblNo.Text = "No. " + (imageNo[pi] + 1);
            // Fits the panel to the list width less 20 + 16 + 12 = 48 pixels. For example, a
            // 708-pixel list gives a 660-pixel panel.
            pnlSub[pi].Size = new Size(pnlPicture.Width - 20 - 16 - PANEL_GAP, pnlSub[pi].Height);

            // For model names containing "R", both pictures become 195 wide by 260 high instead of
            // the default 260 by 195.
            if (FsmParam.modelName.IndexOf("R") >= 0 )
            {
                pnlSub[pi].SetPictureSize(195, 260);
            }

            //加工不要動画像データを存在による判定処理
            if(bmX == null || bmY == null)
            {
                // If either image is missing, both "no image" labels show, the panel's labels are
                // greyed, and no text or picture is filled in. The date and error text stay as
                // Clear left them.
                pnlSub[pi].lblNoImageX.Visible = true;
                pnlSub[pi].lblNoImageY.Visible = true;
                pnlSub[pi].isEnabled = false;
                return;
            }
            else
            {
                pnlSub[pi].isEnabled = true;
            }
            
            // Field 2 must exist and contain '='; the date is whatever follows the first '='.
            string[] data = info.Split('|');
            string savedDate = data[2].Split('=')[1];

            // Only replies with a fourth field carry error codes. Each comma-separated code adds
            // one line to the error label.
            if (data.Length >= 4)
            {
                string[] arr = data[3].Split('=');
                arr = arr[1].Split(',');
                foreach (string s in arr)
                {
                    //英語だったら
                    if (!FsmText.isJapanese)
                    {
                        // In English mode each code is appended as it arrives, with a newline
                        // after it.
                        pnlSub[pi].lblErr.Text += s + System.Environment.NewLine;
                    }
                    //日本語だったら
                    else
                    {
                        // In Japanese mode a code is looked up in errorInformationTable. A code
                        // with no entry or an empty entry adds nothing, so it is left out of the
                        // list.
                        if ((string)FsmText.errorInformationTable[s] == null || (string)FsmText.errorInformationTable[s] == "" || s == "" || s == null)
                        {
                            pnlSub[pi].lblErr.Text += "";
                        }
                        else
                        {
                            pnlSub[pi].lblErr.Text += (string)FsmText.errorInformationTable[s] + System.Environment.NewLine;
                        }
                    }
                }
            }

            //日付データの時刻の取得
            {
                // Reads the date as fixed-position digits: 0–3, 4–5 and 6–7 joined with dots, two
                // spaces, then 8–9 and 10–11 joined with a colon. The value therefore needs at
                // least 12 characters.
                string k = savedDate.Substring(0, 4) + "." + savedDate.Substring(4, 2) + "." + savedDate.Substring(6, 2) + "  " + savedDate.Substring(8, 2) + ":" + savedDate.Substring(10, 2);
                pnlSub[pi].lblDate.Text = k;
                // Assigning the bitmaps hands them to the picture boxes; InitializePicturePanel
                // disposes them on the next load.
                pnlSub[pi].pictureX.Image = bmX;
                pnlSub[pi].pictureY.Image = bmY;
            }
        }

        private void ButtonEnable(bool sw)
        {
            btnDownload.Enabled = sw;
        }

        /// <summary>
        /// Starts a load when Enter is pressed, but only under the same conditions that let the
        /// button be clicked: no transfer running and the button enabled.
        /// </summary>
        private void txtBoxNo_KeyDown(object sender, KeyEventArgs e)
        {
            if (IsTransferring || !btnDownload.Enabled)
            {
                return;
            }

            if (e.KeyCode == Keys.Return)
            {
                DownloadStart();
            }
        }

        //読み込み
        private void btnDownload_Click(object sender, EventArgs e)
        {
            DownloadStart();
        }

        /// <summary>
        /// Parses the image number text into parallel start and end arrays of one-based numbers. It
        /// returns true after showing an error message, and false when the arrays are usable. Empty
        /// text means every image, 1 to MaxEndNumber. For example, "2,5-7" gives start [2,5] and
        /// end [2,7].
        /// </summary>
        private bool ErrorCheck(out int[] pSt, out int[] pEn)
        {
            string s = this.tbxNo.Text;
            string[] buf;
            string[] buf1;
            string ss;
            string errorMessage = "";

            pSt = null;
            pEn = null;

            if (s == "")
            {
                Array.Resize(ref pSt, 1);
                Array.Resize(ref pEn, 1);
                pSt[0] = 1;
                pEn[0] = MaxEndNumber;
                return false;
            }

            // Allows only digits, '-' and ','. The first other character is named in the error
            // message.
            for (int i = 0; i < s.Length; i++)
            {
                ss = s.Substring(i, 1);
                if ("0123456789-,".IndexOf(ss) == -1)
                {
                    FsmText.ShowErrorMessage(FsmText.ERROR_CANNOT_INPUT + "\"" + ss + "\"", "Data Connection");
                    return true;
                }
            }

            buf = s.Split(',');
            Array.Resize(ref pSt, buf.Length);
            Array.Resize(ref pEn, buf.Length);

            // Each comma-separated item is a single number or a start-end pair. Empty items, such
            // as those from ",," or a trailing comma, are rejected, as are items with more than
            // one '-'.
            for (int i = 0; i < buf.Length; i++)
            {
                if (buf[i] == "")
                {
                    errorMessage = FsmText.ERROR_INPUT;
                }
                else
                {
                    buf1 = buf[i].Split('-');
                    if (buf1.Length == 2)
                    {
                        // The TryParse calls only test that both parts are numbers. The values
                        // come from int.Parse below. A number too large for int fails here and is
                        // reported as an input error.
                        int num;
                        if (!int.TryParse(buf1[0], out num))
                        {
                            errorMessage = FsmText.ERROR_INPUT;
                        } 
                        else if (!int.TryParse(buf1[1], out num))
                        {
                            errorMessage = FsmText.ERROR_INPUT;
                        }
                        else
                        {
                            pSt[i] = int.Parse(buf1[0]);
                            pEn[i] = int.Parse(buf1[1]);
                            // A pair is rejected if it runs backwards, starts below 1 or ends
                            // above MaxEndNumber.
                            if (pSt[i] > pEn[i])
                            {
                                errorMessage = FsmText.ERROR_INPUT;
                            }

                            if (pSt[i] < 1)
                            {
                                errorMessage = FsmText.ERROR_INPUT;
                            }

                            if (pEn[i] > MaxEndNumber)
                            {
                                errorMessage = FsmText.ERROR_INPUT;
                            }
                        }
                    }
                    else if (buf1.Length == 1 && !int.TryParse(buf1[0], out pSt[i]))
                    {
                        errorMessage = FsmText.ERROR_INPUT;
                    }
                    else if (buf1.Length == 1)
                    {
                        pSt[i] = int.Parse(buf1[0]);
                        pEn[i] = int.Parse(buf1[0]);
                        // A single number must lie between 1 and MaxEndNumber. It becomes a range
                        // whose start and end are the same.
                        if (pSt[i] < 1)
                        {
                            errorMessage = FsmText.ERROR_INPUT;
                        }

                        if (pEn[i] > MaxEndNumber)
                        {
                            errorMessage = FsmText.ERROR_INPUT;
                        }
                    }
                    else
                    {
                        errorMessage = FsmText.ERROR_INPUT;
                    }
                }

                // Stops at the first bad item, so only one message is shown.
                if (errorMessage != "")
                {
                    FsmText.ShowErrorMessage(errorMessage, "Data Connection");
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Marks every requested one-based number in a flag array, then collects the marked
        /// positions in ascending order as zero-based indices into imageNo. Overlaps and duplicates
        /// are counted once. For example, "5-7,3,6" gives imageNo = [2,4,5,6]. It relies on
        /// ErrorCheck having kept every number within 1 to MaxEndNumber.
        /// </summary>
        private void SetImageNo(int[] st, int[] en)
        {
            bool[] flags = new bool[MaxEndNumber];
            int index = 0;

            for (int i = 0; i < st.Length; i++)
            {
                for (int j = st[i]; j <= en[i]; j++)
                {
                    flags[j - 1] = true;
                }
            }

            for (int i = 0; i < MaxEndNumber; i++)
            {
                if (flags[i])
                {
                    // Grows imageNo by one slot for each marked number. imageNo was set to null in
                    // DownloadStart, and Array.Resize turns that into a new array.
                    Array.Resize(ref imageNo, ++index);
                    imageNo[index - 1] = i;
                }
            }

        }

        /// <summary>
        /// Runs on the UI thread. It checks the input, builds the index list, prepares the panels
        /// and starts the worker. The button is disabled and IsTransferring set before
        /// RunWorkerAsync, so a second Enter or click cannot start a second run while the worker is
        /// busy.
        /// </summary>
        private void DownloadStart()
        {
            imageNo = null;
            // Creates a new set of panels before InitializePicturePanel disposes the ones on
            // screen. The disposal below therefore never touches the panels about to be shown. If
            // the input check fails, the previous results stay visible.
            SetPicturePanel(MaxEndNumber);

            int[] st, en;
            if (ErrorCheck(out st, out en))
            {
                return;
            }
            SetImageNo(st, en);

            // Opens the progress display through the delegate supplied by the owner, with range 0
            // to MaxEndNumber and a status text.
            this.Invoke(
                        progressStart,
                        new object[]
                        { 
                            0, 
                            MaxEndNumber,
                            FsmText.STATUS_RECEIVING
                        }
            );
            
            // Hides the list and lays out one empty panel per requested image. The list is shown
            // again only in RunWorkerCompleted.
            InitializePicturePanel(imageNo.Length);
            pnlPicture.BackColor = SystemColors.Control;

            IsTransferring = true;
            ButtonEnable(false);
            backgrowndWokerDownload.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread. Result becomes true only after every image has been fetched.
        /// An exception from SetPicture leaves e.Error set for RunWorkerCompleted.
        /// </summary>
        private void backgrowndWokerDownload_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            backgrowndWokerDownload.WorkerReportsProgress = true;
            e.Result = false;
            SetPicture();

            //Invokeでミスる可能性があるのでUpしている
            this.Invoke(
                        progressUpdate,
                        new object[]
                        {
                            100
                        }
            );
            e.Result = true;
        }

        /// <summary>
        /// For each requested index, sends three text commands with the one-based number: one for
        /// the info text, one for the X image and one for the Y image. Each decoded result goes to
        /// the UI thread, followed by a progress percentage.
        /// </summary>
        private void SetPicture()
        {
            string cmd;
            Bitmap bmX, bmY;     //画像_X, Y
            string info;
            byte[] ret;

            SetControl _SetControl = null;

            for (int i = 0; i < this.imageNo.Length; i++)
            {
                info = null;
                bmX = null;
                bmY = null;

                //情報
                cmd = "=MEM|SIMGINF-" + (imageNo[i] + 1).ToString();
                info = FsmUSBComm.SendTextAndReceiveText(cmd, DEFAULT_TIMEOUT);
                               
                //X軸画像
                cmd = "=MEM|SIMG-X-" + (imageNo[i] + 1).ToString();
                ret = FsmUSBComm.SendTextAndReceiveFlexibleBinary(cmd, DEFAULT_TIMEOUT);

                // A reply whose first byte is 0x15 is not decoded and leaves bmX null.
                // InvokePnlSubSet then shows the "no image" labels.
                if (ret[0] != 0x15)
                {
                    MemoryStream stream = new MemoryStream(ret);
                    bmX = new Bitmap(stream);
                }

                // Y-axis
                cmd = "=MEM|SIMG-Y-" + (imageNo[i] + 1).ToString();
                ret = FsmUSBComm.SendTextAndReceiveFlexibleBinary(cmd, DEFAULT_TIMEOUT);

                if (ret[0] != 0x15)
                {
                    MemoryStream stream = new MemoryStream(ret);
                    bmY = new Bitmap(stream);
                }

                // The delegate captures the variables i, info, bmX and bmY rather than copies of
                // them. Creating it once is enough, because each synchronous Invoke reads their
                // values for the current pass.
                if (_SetControl == null)
                {
                    _SetControl = delegate()
                    {
                        InvokePnlSubSet(i, info, bmX, bmY);
                    };
                }

                this.Invoke(_SetControl);

                // Reports progress as a whole-number percentage of images done. For example, with
                // 3 images the values are 33, 66 and 100.
                this.Invoke(
                            progressUpdate,
                            new object[]
                            { 
                                100 * (i + 1) / imageNo.Length
                            }
                );
            }
        }

        /// <summary>
        /// Runs on the UI thread after the worker ends, whether it succeeded or failed. It always
        /// re-enables the button, clears IsTransferring, closes the progress display and shows the
        /// list again.
        /// </summary>
        private void backgrowndWokerDownload_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // A failed worker or a false result is reported as the splicer not being ready.
            if (e.Error != null || (bool)e.Result == false)
            {
                FsmText.ShowErrorMessage(FsmText.ERROR_SPLICER_NOT_READY, "Data Connection");
            }

            ButtonEnable(true);
            IsTransferring = false;
            
            progressEnd();
            
            pnlPicture.Visible = true;
            return;
        }

        //バインド
        private void pnlMain_Resize(object sender, System.EventArgs e)
        {
            this.pnlPicture.Size = pnlMain.Size + new Size(-2, -44);
            this.pnlPicture.Location = new Point(0, 0);

            this.btnDownload.Size = new Size(180, 34);
            this.btnDownload.Location = new Point(this.pnlPicture.Right - this.btnDownload.Width, this.pnlPicture.Bottom + 5);

            this.tbxNo.Size = new Size(400, this.btnDownload.Height);
            this.tbxNo.Location = new Point(
                 this.btnDownload.Left - tbxNo.Width - 20,
                 this.btnDownload.Top + (this.btnDownload.Height - this.tbxNo.Height) / 2
            );

            this.lblNo.Location = new Point(tbxNo.Left - lblNo.Width, tbxNo.Top + (tbxNo.Height - lblNo.Height) / 2);
        }

        /// <summary>
        /// Keeps the main panel 16 pixels narrower and 20 pixels shorter than the tab page, which
        /// in turn triggers pnlMain_Resize.
        /// </summary>
        private void TabPageMemoryImage_Resize(object sender, EventArgs e)
        {
            Size size = this.Size;
            size.Width -= 16;
            size.Height -= 20;
            pnlMain.Size = size;
        }


        //マウスを押した時、離したときのイベント
        #region event of mouse clicked
        void pb_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicks on an empty picture box are ignored, so the context menu and clipboard never
            // see a null image from here.
            if (((PictureBox)sender).Image == null)
            {
                return;
            }

            // A right click only records which box was clicked. The attached context menu then
            // acts on that box.
            if (e.Button == MouseButtons.Right)
            {
                ClickPictureBox = (PictureBox)sender;
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                // A left click copies the image straight to the clipboard.
                Clipboard.SetImage(((PictureBox)sender).Image);
            }
            return;
        }

        void pb_MouseUp(object sender, MouseEventArgs e)
        {
        }

        void CmsBmp_MouseLeave(object sender, EventArgs e)
        {
            cmsBmp.Close();
        }
        
        /// <summary>
        /// Cancels the menu if no picture has been recorded or it has no image.
        /// </summary>
        void CmsBmp_Opening(object sender, CancelEventArgs e)
        {
            if (ClickPictureBox == null || ClickPictureBox.Image == null)
            {
                e.Cancel = true;
            }
        }

        void CmsTsmiSaveAs_Click(object sender, EventArgs e)
        {
            String filename = null;
            // Asks FileIO to save the image as JPEG, starting in the saved image directory.
            if (ClickPictureBox.Image != null)
            {
                filename = FileIO.SaveJpgFile(SavedConfiguration.DirectoryImage, ClickPictureBox.Image);
            }

            // A null filename leaves the directory unchanged. Otherwise the chosen folder becomes
            // the start folder for the next save.
            if (filename != null)
            {
                SavedConfiguration.DirectoryImage = Path.GetDirectoryName(filename);
            }
        }

        void CmsTsmiCopy_Click(object sender, EventArgs e)
        {
            if (ClickPictureBox != null)
            {
                Clipboard.SetImage(ClickPictureBox.Image);
            }
        }

        #endregion

        #region PictureWindowMethods

        /// <summary>
        /// Hides the list, disposes the panels and bitmaps of the previous load, then adds and
        /// clears the first count panels of pnlSub. Panels are stacked 12 pixels from the left and
        /// top. Their pitch is 236 pixels, or 301 for "R" models to fit the taller pictures. For
        /// example, panel 2 of a non-R model sits at y = 236 × 2 + 12 = 484.
        /// </summary>
        private void InitializePicturePanel(Int32 count)
        {
            this.pnlPicture.Visible = false;
            // The panels of the previous download are released with their pictures.
            for (int i = this.pnlPicture.Controls.Count - 1; i >= 0; i--)
            {
                // Walks backwards through Controls because disposing a control removes it from its
                // parent's collection.
                PicturePanel old = (PicturePanel)this.pnlPicture.Controls[i];
                if (old.pictureX.Image != null) old.pictureX.Image.Dispose();
                if (old.pictureY.Image != null) old.pictureY.Image.Dispose();
                old.Dispose();
            }
            this.pnlPicture.Controls.Clear();
            if (FsmParam.modelName.IndexOf("R") >= 0)
            {
                for (int i = 0; i < count; i++)
                {
                    pnlPicture.Controls.Add(pnlSub[i]);
                    pnlSub[i].Clear();
                    pnlSub[i].Location = new Point(PANEL_GAP, (SUB_PANEL_HEIGHT + 65 + PANEL_GAP) * i + PANEL_GAP);
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    pnlPicture.Controls.Add(pnlSub[i]);
                    pnlSub[i].Clear();
                    pnlSub[i].Location = new Point(PANEL_GAP, (SUB_PANEL_HEIGHT + PANEL_GAP) * i + PANEL_GAP);
                }
            }
        }

        /// <summary>
        /// Replaces pnlSub with count new panels. Each X and Y picture box is wired to the mouse
        /// handlers and the shared context menu.
        /// </summary>
        private void SetPicturePanel(Int32 count)
        {
            this.pnlSub = new PicturePanel[count];

            for (int i = 0; i < count; i++ )
            {
                pnlSub[i] = new PicturePanel();
                pnlSub[i].SuspendLayout();

                pnlSub[i].Name = "pnl" + String.Format("{0:00}", i);
                pnlSub[i].TabIndex = 9;
                pnlSub[i].Size = new Size(920 - 2, SUB_PANEL_HEIGHT);
               
                pnlSub[i].pictureX.MouseUp += new MouseEventHandler(pb_MouseUp);
                pnlSub[i].pictureX.MouseDown += new MouseEventHandler(pb_MouseDown);
                pnlSub[i].pictureX.ContextMenuStrip = cmsBmp;

                pnlSub[i].pictureY.MouseUp += new MouseEventHandler(pb_MouseUp);
                pnlSub[i].pictureY.MouseDown += new MouseEventHandler(pb_MouseDown);
                pnlSub[i].pictureY.ContextMenuStrip = cmsBmp;

                pnlSub[i].ResumeLayout(false);
            }
        }
        #endregion

        /// <summary>
        /// Creates and places the child controls. The download button starts disabled and the text
        /// box sends Enter to txtBoxNo_KeyDown. Final positions come from the resize handlers
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlPicture = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.btnDownload = new System.Windows.Forms.Button();
            this.lblNo = new System.Windows.Forms.Label();
            this.tbxNo = new System.Windows.Forms.TextBox();
            this.cmsBmp = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlMain.SuspendLayout();
            this.cmsBmp.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPicture
            // 
            this.pnlPicture.AutoScroll = true;
            this.pnlPicture.BackColor = System.Drawing.Color.FromArgb(128, 128, 128);
            this.pnlPicture.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlPicture.Location = new System.Drawing.Point(3, 40);
            this.pnlPicture.Name = "pnlPicture";
            this.pnlPicture.Size = new System.Drawing.Size(708, 351);
            this.pnlPicture.TabIndex = 0;
            this.pnlPicture.VerticalScroll.SmallChange = 100;
            this.pnlPicture.VerticalScroll.LargeChange = 1000;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.btnDownload);
            this.pnlMain.Controls.Add(this.pnlPicture);
            this.pnlMain.Controls.Add(this.lblNo);
            this.pnlMain.Controls.Add(this.tbxNo);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(200, 100);
            this.pnlMain.TabIndex = 1;
            // 
            // btnDownload
            // 
            this.btnDownload.Enabled = false;
            this.btnDownload.Location = new System.Drawing.Point(3, 3);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(118, 31);
            this.btnDownload.TabIndex = 1;
            this.btnDownload.Text = "Image Load";
            this.btnDownload.UseVisualStyleBackColor = true;
            // 
            // lblNo
            // 
            this.lblNo.AutoSize = true;
            this.lblNo.Location = new System.Drawing.Point(140, 12);
            this.lblNo.Name = "lblNo";
            this.lblNo.Size = new System.Drawing.Size(25, 12);
            this.lblNo.TabIndex = 2;
            this.lblNo.Text = FsmText.LABEL_IMAGE_NO;
            this.lblNo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbxNo
            // 
            this.tbxNo.Location = new System.Drawing.Point(192, 9);
            this.tbxNo.Name = "txtBoxNo";
            this.tbxNo.Size = new System.Drawing.Size(519, 19);
            this.tbxNo.TabIndex = 3;
            this.tbxNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBoxNo_KeyDown);
            // 
            // cmsBmp
            // 
            this.cmsBmp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSaveAs,
            this.tsmiCopy});
            this.cmsBmp.Name = "cmsBmp";
            this.cmsBmp.Size = new System.Drawing.Size(122, 48);
            this.cmsBmp.Opening += new System.ComponentModel.CancelEventHandler(this.CmsBmp_Opening);
            this.cmsBmp.MouseLeave += new System.EventHandler(this.CmsBmp_MouseLeave);
            // 
            // tsmiSaveAs
            // 
            this.tsmiSaveAs.Name = "tsmiSaveAs";
            this.tsmiSaveAs.Size = new System.Drawing.Size(121, 22);
            this.tsmiSaveAs.Text = FsmText.MENU_SAVE_AS;
            this.tsmiSaveAs.Click += new System.EventHandler(this.CmsTsmiSaveAs_Click);
            // 
            // tsmiCopy
            // 
            this.tsmiCopy.Name = "tsmiCopy";
            this.tsmiCopy.Size = new System.Drawing.Size(121, 22);
            this.tsmiCopy.Text = FsmText.MENU_COPY;
            this.tsmiCopy.Click += new System.EventHandler(this.CmsTsmiCopy_Click);
            // 
            // TabPageCameraImage
            // 
            this.Controls.Add(this.pnlMain);
            this.Name = "FormPicture";
            this.Text = "FormPicture";
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.cmsBmp.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        /// <summary>
        /// One result row: a number label, X and Y picture boxes with captions, a date box, an
        /// error box, and "no image" overlays. Positions are set in PicturePanel_Resize from the
        /// panel's current width.
        /// </summary>
        public class PicturePanel : Panel
        {
            private const int GAP = 12;

            /// <summary>
            /// Not readonly, because SetPictureSize changes it and later resizes reuse the new
            /// size.
            /// </summary>
            private Size PICTURE_SIZE = new Size(260, 195);
            private readonly Color LABEL_BACK_COLOR = Color.FromArgb(176, 176, 176);
            
            /*コンテナ*/
            public Panel pnlPicture;

            /*P1のコンポーネント*/
            public PictureBox pictureX;
            /// <summary>
            /// Shown to the right of pictureX, with the same size and top.
            /// </summary>
            public PictureBox pictureY;
            public Label lblPictureX = new Label();
            public Label lblPictureY = new Label();

            public Label lblNo;

            public Panel pnlDate;
            public Label lblDateCaption;
            public Label lblDate;

            public Panel pnlErr;
            public Label lblErrCaption;
            public Label lblErr;

            public Label lblNoImageX;
            public Label lblNoImageY;

            /// <summary>
            /// Write-only. It greys or restores the number, captions, date and error areas. The
            /// picture boxes are left as they are.
            /// </summary>
            public bool isEnabled { set 
                { 
                    this.lblNo.Enabled = value;
                    this.lblPictureX.Enabled = value;
                    this.lblPictureY.Enabled = value;
                    this.pnlDate.Enabled = value;
                    this.pnlErr.Enabled = value;
                } 

            }

            /*コンテナの初期化*/
            public PicturePanel()
            {
                // This inner panel gets a border and colour but is never added to Controls, so it
                // never appears.
                this.pnlPicture = new Panel();

                this.pictureX = new PictureBox();
                this.pictureY = new PictureBox();

                this.lblNo = new Label();

                this.pnlDate = new Panel();
                this.lblDateCaption = new Label();
                this.lblDate = new Label();

                this.pnlErr = new Panel();
                this.lblErrCaption = new Label();
                this.lblErr = new Label();

                this.lblNoImageX = new Label();
                this.lblNoImageY = new Label();

                // The date and error boxes lay out their own caption and text labels whenever they
                // change size.
                this.pnlDate.Resize += new EventHandler(pnlDate_Resize);
                this.pnlErr.Resize += new EventHandler(pnlErr_Resize);

                /*コンテナの初期化*/
                this.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(pictureX)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(pictureY)).BeginInit();

                /*プロパティや*/
                this.lblErrCaption.Text = FsmText.LABEL_ERROR;
                this.lblErrCaption.Font = FsmText.FONT_LABEL_PANEL_CAPTION;
                this.lblErrCaption.TextAlign = ContentAlignment.MiddleCenter;
                this.lblErrCaption.BorderStyle = BorderStyle.None;
                this.lblErrCaption.BackColor = LABEL_BACK_COLOR;

                this.lblErr.Font = FsmText.FONT_LABEL_DEFAULT;
                this.lblErr.Name = "lsbErr";
                this.lblErr.TabIndex = 5;
                this.lblErr.BorderStyle = BorderStyle.None;
                this.lblErr.BackColor = LABEL_BACK_COLOR;
                this.lblErr.TextAlign = ContentAlignment.TopCenter;

                this.lblDateCaption.Text = FsmText.LABEL_SAVED_DATE;
                this.lblDateCaption.Font = FsmText.FONT_LABEL_PANEL_CAPTION;
                this.lblDateCaption.TextAlign = ContentAlignment.MiddleCenter;
                this.lblDateCaption.BorderStyle = BorderStyle.None;
                this.lblDateCaption.BackColor = LABEL_BACK_COLOR;
                this.lblDate.Font = FsmText.FONT_LABEL_DEFAULT;
                this.lblDate.Name = "lblDay";
                this.lblDate.TabIndex = 4;
                this.lblDate.TextAlign = ContentAlignment.MiddleCenter;
                this.lblDate.BorderStyle = BorderStyle.None;
                this.lblDate.BackColor = LABEL_BACK_COLOR;

                this.lblNo.BorderStyle = BorderStyle.None;
                this.lblNo.Font = new System.Drawing.Font("Arial", 16, FontStyle.Bold, GraphicsUnit.Point);
                this.lblNo.Name = "lblNo";
                this.lblNo.TabIndex = 3;
                this.lblNo.TextAlign = ContentAlignment.MiddleLeft;

                // AutoSize lets the panel grow to enclose its children as they are positioned.
                this.AutoSize = true;

                this.pictureX.Name = "pbX";
                this.pictureX.TabIndex = 0;
                this.pictureX.TabStop = false;
                this.pictureX.BackColor = System.Drawing.Color.Black;
                this.pictureX.SizeMode = PictureBoxSizeMode.Zoom;
                this.pictureX.BorderStyle = BorderStyle.Fixed3D;

                this.pictureY.Name = "pbY";
                this.pictureY.TabIndex = 2;
                this.pictureY.TabStop = false;
                this.pictureY.BackColor = System.Drawing.Color.Black;
                this.pictureY.SizeMode = PictureBoxSizeMode.Zoom;
                this.pictureY.BorderStyle = BorderStyle.Fixed3D;

                this.lblNoImageX.BackColor = System.Drawing.Color.Black;
                this.lblNoImageX.ForeColor = System.Drawing.Color.White;
                this.lblNoImageX.BorderStyle = BorderStyle.None;
                this.lblNoImageX.Font = new System.Drawing.Font("Arial", 13.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                this.lblNoImageX.Name = "lblNoImageX";
                this.lblNoImageX.TabIndex = 6;
                this.lblNoImageX.Text = FsmText.LABEL_NO_IMAGE;
                this.lblNoImageX.TextAlign = ContentAlignment.MiddleCenter;
                this.lblNoImageX.Visible = false;

                this.lblNoImageY.BackColor = System.Drawing.Color.Black;
                this.lblNoImageY.ForeColor = System.Drawing.Color.White;
                this.lblNoImageY.BorderStyle = BorderStyle.None;
                this.lblNoImageY.Font = new System.Drawing.Font("Arial", 13f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                this.lblNoImageY.Name = "lblNoImageY";
                this.lblNoImageY.TabIndex = 6;
                this.lblNoImageY.Text = FsmText.LABEL_NO_IMAGE;
                this.lblNoImageY.TextAlign = ContentAlignment.MiddleCenter;
                this.lblNoImageY.Visible = false;

                this.pnlPicture.BorderStyle = BorderStyle.Fixed3D;
                this.pnlPicture.BackColor = LABEL_BACK_COLOR;
                this.pnlDate.BorderStyle = BorderStyle.Fixed3D;
                this.pnlDate.BackColor = LABEL_BACK_COLOR;
                this.pnlErr.BorderStyle = BorderStyle.Fixed3D;
                this.pnlErr.BackColor = LABEL_BACK_COLOR;
                this.pnlDate.Controls.Add(this.lblDateCaption);
                this.pnlDate.Controls.Add(this.lblDate);
                this.pnlErr.Controls.Add(this.lblErrCaption);
                this.pnlErr.Controls.Add(this.lblErr);

                this.lblPictureX.Text = "X";
                this.lblPictureX.Font = FsmText.FONT_LABEL_LARGE_ENG;
                this.lblPictureX.TextAlign = ContentAlignment.MiddleRight;
                 
                this.lblPictureY.Text = "Y";
                this.lblPictureY.Font = FsmText.FONT_LABEL_LARGE_ENG;
                this.lblPictureY.TextAlign = ContentAlignment.MiddleLeft;

                /*コンテナにパーツを登録*/
                this.Controls.Add(this.lblNoImageX);
                this.Controls.Add(this.lblNoImageY);

                this.Controls.Add(this.pnlErr);
                this.Controls.Add(this.pnlDate);
                this.Controls.Add(this.lblNo);
                this.Controls.Add(this.pictureX);
                this.Controls.Add(this.pictureY);
                this.Controls.Add(this.lblPictureX);
                this.Controls.Add(this.lblPictureY);

                this.ResumeLayout(false);
                ((System.ComponentModel.ISupportInitialize)(pictureX)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(pictureY)).EndInit();

                this.BorderStyle = BorderStyle.Fixed3D;

                //コンテナのResizeイベントを登録しておく
                this.Resize += new EventHandler(PicturePanel_Resize);
            }

            /// <summary>
            /// Puts a 24-high caption at (-2,-2), so its bottom is at 22. The error text fills the
            /// rest of the box and starts 4 pixels lower, at 26.
            /// </summary>
            private void pnlErr_Resize(object sender, EventArgs e)
            {
                this.lblErrCaption.Size = new Size(this.pnlErr.Width , 24);
                this.lblErrCaption.Location = new Point(-2, -2);
                this.lblErr.Size = new Size(this.pnlErr.Width, this.pnlErr.Height - this.lblErrCaption.Bottom);
                this.lblErr.Location = new Point(-2, lblErrCaption.Bottom + 4);
            }

            /// <summary>
            /// Puts a 24-high caption at the top of the date box with the 24-high date value
            /// directly below it, overlapping it by 2 pixels.
            /// </summary>
            private void pnlDate_Resize(object sender, EventArgs e)
            {
                this.lblDateCaption.Size = new Size(this.pnlDate.Width, 24);
                this.lblDateCaption.Location = new Point(-2, -2);
                this.lblDate.Size = new Size(this.pnlDate.Width, 24);
                this.lblDate.Location = new Point(-2, lblDateCaption.Bottom -2);
            }

            /*Picture1のリサイズ時のパーツ配置*/
            private void PicturePanel_Resize(object sender, EventArgs e)
            {
                // With the default 260 by 195 pictures, X spans x 140 to 400 and Y spans 412 to
                // 672, both from y 12 down to 207. The 48-high date box sits at the right edge
                // from y 12 to 60. The error box fills from y 72 down to the bottom of the
                // pictures, 135 high.
                this.lblNo.Size = new Size(92, 28);
                this.lblNo.Location = new Point(GAP, GAP);

                this.pictureX.Size = PICTURE_SIZE;
                this.pictureX.Location = new Point(140, GAP);

                this.lblPictureX.Size = new Size(40, 32);
                this.lblPictureX.Location = new Point(this.pictureX.Left - this.lblPictureX.Width, this.lblNo.Top);

                this.pictureY.Size = PICTURE_SIZE;
                this.pictureY.Location = new Point(this.pictureX.Right + GAP, this.pictureX.Top);

                this.lblPictureY.Size = this.lblPictureX.Size;
                this.lblPictureY.Location = new Point(this.pictureY.Right, this.lblNo.Top);

                this.pnlDate.Size = new Size(180, 48);
                this.pnlDate.Location = new Point(this.Width - this.pnlDate.Width - GAP - 4, this.pictureY.Top);

                this.pnlErr.Size = new Size(this.pnlDate.Width, this.pictureY.Bottom - pnlDate.Bottom - GAP);
                this.pnlErr.Location = new Point(this.pnlDate.Left, this.pnlDate.Bottom + GAP);
                
                // Centres a 120-high overlay on each picture, 4 pixels in from its left edge. With
                // the default size the Y offset is (12 + 207 − 120) / 2 − 8 = 41, so the X overlay
                // is placed at (144, 53).
                this.lblNoImageX.Size = new Size(this.pictureX.Width - 8, 120);
                this.lblNoImageX.Location = (Point)((Size)(this.pictureX.Location) + new Size(4, (this.pictureX.Top + this.pictureX.Bottom - this.lblNoImageX.Height)/2 - 8));

                this.lblNoImageY.Size = new Size(this.pictureY.Width - 8, 120);
                this.lblNoImageY.Location = (Point)((Size)(this.pictureY.Location) + new Size(4, (this.pictureY.Top + this.pictureY.Bottom - this.lblNoImageY.Height)/2 - 8));
            }

            /// <summary>
            /// Empties a panel before reuse. It does not dispose the images it drops or restore the
            /// greyed state set through isEnabled.
            /// </summary>
            public void Clear()
            {
                this.pictureX.Image = null;
                this.pictureY.Image = null;
                this.lblErr.Text = "";
                this.lblNo.Text = "";
                this.lblDate.Text = "";
               
                this.lblNoImageX.Visible = false;
                this.lblNoImageY.Visible = false;
            }

            /// <summary>
            /// Stores the new size so the next PicturePanel_Resize keeps it, and applies it to both
            /// picture boxes at once.
            /// </summary>
            public void SetPictureSize(int x, int y)
            {
                PICTURE_SIZE.Width = x;
                PICTURE_SIZE.Height = y;
                this.pictureX.Size = PICTURE_SIZE;
                this.pictureY.Size = PICTURE_SIZE;
            }
            
        }
    }
}
