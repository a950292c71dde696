/*
 * Builds the settings window: three parameter pages (splice, heat, utility) share one button strip
 * that follows the selected tab, and a configuration-code page is added to the tabs when the user
 * type is USER_AGENT or when ShowSecret runs. The shared buttons act on all three pages at once.
 * StartAll chains the pages' uploads or downloads one at a time, and each page's completion event
 * advances transferIndex_; SaveAll merges the pages' XML into one file, and OpenAll feeds one file
 * to every page. isDataReady_ records which pages hold data, and RenewButtons combines it with the
 * USB transfer state to enable or disable the strip. The config page moves its codes between the
 * splicer, FsmParam and XML files on a BackgroundWorker and reports progress through the owning
 * form's status bar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace DATACONNECTION
{
    /// <summary>
    /// 「設定」タブ. The splice, heat and utility modes (one TabPageParameter each) share one set of
    /// buttons that acts on the three together (Excel: the page shown); the configuration codes
    /// have their own page, shown to distributors only.
    /// </summary>
    public class TabFormParameter : Form, ITabPanel, IProgressBar
    {
        /// <summary>
        /// Filter for the merged settings file that SaveAll writes and OpenAll reads.
        /// </summary>
        private const string FILTER_FILE = "XML (*.xml)|*.xml";
        private const string FILTER_EXCEL = "Excel (*.xls)|*.xls";
        private const int BUTTON_WIDTH = 180;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlMain;
        internal System.Windows.Forms.ToolStripProgressBar tsPrgBar;
        internal System.Windows.Forms.ToolStripStatusLabel tsslbl;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private TabControl TabWindow;
        private TabPage tabPage_;

        /// <summary>
        /// The single button strip shared by the three parameter pages; it is created once and
        /// reparented onto whichever parameter page is selected.
        /// </summary>
        private ButtonPanel buttonPanel_;
        /// <summary>
        /// Splice, heat and utility pages in that order, null until Load runs; an index here is
        /// also the index used by isDataReady_, transferIndex_ and the completion handlers.
        /// </summary>
        private TabPageParameter[] pages_;
        //ページごとのデータの有無（全設定の送信・保存はすべてそろってから）
        private bool[] isDataReady_;
        //全設定の転送中のページ（-1 = 転送していない）
        private int transferIndex_ = -1;
        /// <summary>
        /// Direction of the running whole-set transfer, read by TransferNext for every page of the
        /// chain: true calls Upload, false calls Download.
        /// </summary>
        private bool isUploadingAll_;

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
            // TabFormParameter
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 12.0F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(706, 400);
            Controls.Add(pnlMain);
            Name = "TabFormParameter";
            Text = "Setting";
            pnlMain.ResumeLayout(false);
            pnlMain.PerformLayout();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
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

        /// <summary>
        /// Every page uses this as its progress start. The range is set before the value, so
        /// startValue lies within Minimum..Maximum when it is assigned.
        /// </summary>
        public void ProgressBarStart(int startValue, int endValue, string state)
        {
            tsPrgBar.Minimum = startValue;
            tsPrgBar.Maximum = endValue;
            tsPrgBar.Enabled = true;
            tsPrgBar.Value = startValue;
            tsslbl.Text = state;
        }

        public void ProgressBarUpdate(int value)
        {
            // ProgressBar.Value throws when the value lies outside Minimum..Maximum, and such
            // updates are dropped here; Refresh repaints the form at once so the bar moves during
            // long work.
            try
            {
                tsPrgBar.Value = value;
                this.Refresh();
            }
            catch { }
        }

        public void ProgressBarEnd()
        {
            try
            {
                // Resets the bar to 0 and shows the completion text; any exception is ignored, as
                // in ProgressBarUpdate.
                tsPrgBar.Enabled = false;
                tsPrgBar.Value = 0;
                tsslbl.Text = FsmText.STATUS_COMPLETE;
            }
            catch { }
        }

        public TabFormParameter()
        {
            InitializeComponent();
            this.Text = FsmText.TAB_CAPTION_SETTING;
            // The TabControl is created here rather than in InitializeComponent and is sized in
            // panelMain_Resize; Fixed size mode makes the ItemSize set there apply to every tab.
            this.TabWindow = new TabControl();
            TabWindow.SizeMode = TabSizeMode.Fixed;
            pnlMain.Controls.Add(this.TabWindow);

            //3つのモードの共通ボタン（ラベルは「全設定」、Excelはそのまま）。表示中のモードのページに置く。
            buttonPanel_ = new ButtonPanel(new bool[] { true, true, true, true, true });
            // The five flags, labels and handlers are in the same order: upload, download, open,
            // save, Excel.
            buttonPanel_.buttonWidth = BUTTON_WIDTH;
            buttonPanel_.Dock = DockStyle.Fill;
            buttonPanel_.ChangeLabel(new string[] { FsmText.BUTTON_UPLOAD_ALL, FsmText.BUTTON_DOWNLOAD_ALL, FsmText.BUTTON_OPEN_ALL, FsmText.BUTTON_SAVE_ALL, null });
            buttonPanel_.AddEventHandler(new EventHandler[] { btnUploadAll_Click, btnDownloadAll_Click, btnOpenAll_Click, btnSaveAll_Click, btnExcel_Click });
            // RenewButtons returns early until the panel has a handle, so the first real enable or
            // disable happens when the handle is created.
            buttonPanel_.HandleCreated += delegate { RenewButtons(); };
            // One flag per parameter page, all false at start; this class sets them to true only,
            // after a successful download or in OpenAll.
            isDataReady_ = new bool[3];

            //イベントの登録
            this.pnlMain.Resize += new EventHandler(panelMain_Resize);
            // Closing by the user only hides the form, so the pages, their data and isDataReady_
            // survive and the same instance can be shown again; other close reasons proceed.
            this.FormClosing += new FormClosingEventHandler(FormParameter_FormClosing);
            Load += new System.EventHandler(FormParameter_Load);
            TabWindow.SelectedIndexChanged += new EventHandler(TabWindow_SelectedIndexChanged);
            // Both USB notifications only recompute the shared buttons; their arguments are not
            // used.
            FsmUSBComm.AttachUsbOnNormalMode += new DelUsbAttachforTab(enableButtonsOnAttach);
            FsmUSBComm.transferUSB += new DelUsbTransfer(disableButtonsDuringTransfer);
        }

        //タブレイアウト(フォーム)特有のフォームの閉じるボタンの制御を行う。
        private void FormParameter_FormClosing(object sender, FormClosingEventArgs e)
        {
            //ユーザーが del+alt+F4 やフォームのXボタンによってフォームを閉じようとしたなら
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true; //フォームを閉じない
                this.Hide(); //フォームを見えなくする。
            }
        }

        #region	  子フォームタブページ作成処理メソッドをここにリンク

        //パラメータ表示
        private void CreateLinkForFormParameters(TabPageParameter frm, int index)
        {
            //ボタンは3ページ共通のものを使う（ページのボタンの帯に置き、ページ自身のボタンは隠す）
            foreach (Button button in frm.buttonPanel.buttons_)
            {
                // Each page keeps its own buttons in its strip but hidden, so only the shared
                // buttons act on the pages.
                button.Visible = false;
            }

            //> 処理の進行状況をバーに反映させるためのイベント
            frm.progressStart += new DelStartProgress(ProgressBarStart);
            frm.progressUpdate += new DelReportProgress(ProgressBarUpdate);
            frm.progressEnd += new DelEndProgress(ProgressBarEnd);

            //転送終了後のイベントをリンク
            frm.DownloadCompleated += delegate(bool flag) { FrmParameter_TransferCompleated(index, true, flag); };
            // The index is captured per call, so each page reports its own position. Here false
            // marks an upload; the download handler above passes true.
            frm.UploadCompleated += delegate(bool flag) { FrmParameter_TransferCompleated(index, false, flag); };
        }

        #endregion

        private void FormParameter_Load(object sender, System.EventArgs e)
        {
            //-------------------------
            //子フォームのインスタンスを作成
            //-------------------------
            pages_ = new TabPageParameter[] {
                new TabPageParameter(FsmText.TAB_CAPTION_SPLICE_MODE, FsmCommand.ID_SPLICE, this),
                new TabPageParameter(FsmText.TAB_CAPTION_HEAT_MODE, FsmCommand.ID_HEAT, this),
                new TabPageParameter(FsmText.TAB_CAPTION_UTILITY, FsmCommand.ID_UTILITY, this) };
            // Index i is the tab order and also the page's slot in isDataReady_ and in the
            // transfer chain.
            for (int i = 0; i < pages_.Length; i++)
            {
                TabWindow.TabPages.Add(pages_[i]);
                CreateLinkForFormParameters(pages_[i], i);
            }
            // The shared strip starts on the splice page, the first tab added and so the selected
            // one; TabWindow_SelectedIndexChanged moves it afterwards.
            pages_[0].buttonPanel.Controls.Add(buttonPanel_);

            //--------------------
            //コンフィグコード（代理店のみ）
            //--------------------
            TabPageConfigCode frmConfig = new TabPageConfigCode(this, TabWindow);
            // The config page is always created, so its constructor registers ShowSecret and its
            // USB handlers even while its tab is not shown; only USER_AGENT users get the tab
            // here.
            frmConfig.progressStart += new DelStartProgress(ProgressBarStart);
            frmConfig.progressUpdate += new DelReportProgress(ProgressBarUpdate);
            frmConfig.progressEnd += new DelEndProgress(ProgressBarEnd);
            if (CurrentConfig.userType_ == CurrentConfig.EnUserType.USER_AGENT)
            {
                TabWindow.TabPages.Add(frmConfig);
            }

            TabWindow.Location = DCVisual.Tab.ADJUST_LOCATION_SUB;
        } //FormParameter_Load

        #region	　全てのタブでの制御処理

        private void enableButtonsOnAttach(bool isAttached, bool attachmodel)
        {
            RenewButtons();
        }

        void disableButtonsDuringTransfer(bool isTransferring)
        {
            RenewButtons();
        }

        /// <summary>
        /// Buttons are off while any USB transfer runs or a whole-set chain is between pages
        /// (transferIndex_ &gt;= 0). Otherwise the flag passed says whether all three pages hold
        /// data; for example { true, true, false } passes false.
        /// </summary>
        private void RenewButtons()
        {
            if (!buttonPanel_.IsHandleCreated)
            {
                return;
            }
            if (FsmUSBComm.isTransferring || transferIndex_ >= 0)
            {
                buttonPanel_.DisableButtons();
            }
            else
            {
                buttonPanel_.EnableButtons(Array.TrueForAll(isDataReady_, delegate(bool b) { return b; }));
            }
        }

        //共通ボタンは表示中のモードのページへ移す
        void TabWindow_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Adding the strip to another page's controls moves it out of the previous one. When
            // the config page is selected, the strip stays on the last parameter page shown.
            if (TabWindow.SelectedTab is TabPageParameter)
            {
                ((TabPageParameter)TabWindow.SelectedTab).buttonPanel.Controls.Add(buttonPanel_);
            }
        }

        void btnDownloadAll_Click(object sender, EventArgs e)
        {
            StartAll(false);
        }

        void btnUploadAll_Click(object sender, EventArgs e)
        {
            // A whole-set upload overwrites the splicer, so the user is asked first; a download
            // runs without asking.
            if (FsmText.ShowQuestionMessage(FsmText.MESSAGE_OVERWRITE_SPLICER_SETTINGS, "Data Connection"))
            {
                StartAll(true);
            }
        }

        void btnOpenAll_Click(object sender, EventArgs e)
        {
            // A null from SelectFile means the dialog was cancelled.
            string fileName = SelectFile(new OpenFileDialog(), FsmText.TITLE_OPEN_FILE, FILTER_FILE);
            if (fileName != null)
            {
                OpenAll(fileName);
            }
        }

        void btnSaveAll_Click(object sender, EventArgs e)
        {
            string fileName = SelectFile(new SaveFileDialog(), FsmText.TITLE_SAVE_FILE, FILTER_FILE);
            if (fileName != null)
            {
                SaveAll(fileName);
            }
        }

        void btnExcel_Click(object sender, EventArgs e)
        {
            // The Excel export covers only the selected page. The cast holds because the strip,
            // and so this button, is visible only on a parameter page.
            string fileName = SelectFile(new SaveFileDialog(), FsmText.TITLE_SAVE_FILE, FILTER_EXCEL);
            if (fileName != null)
            {
                ((TabPageParameter)TabWindow.SelectedTab).SaveExcel(fileName);
            }
        }

        /// <summary>
        /// ファイルの選択（設定のフォルダは前回のものを使い、覚えておく）。キャンセルは null。
        /// </summary>
        internal static string SelectFile(FileDialog dialog, string title, string filter)
        {
            // The using block disposes the dialog that is passed in, so each caller passes a new
            // one. The starting folder comes from SavedConfiguration and is updated only when the
            // user confirms with OK.
            using (dialog)
            {
                dialog.Title = title;
                dialog.Filter = filter;
                dialog.InitialDirectory = SavedConfiguration.DirectorySetting;
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                SavedConfiguration.DirectorySetting = Path.GetDirectoryName(dialog.FileName);
                return dialog.FileName;
            }
        }

        // 3ページを順に転送する（1ページの終了で次を始め、失敗で止める）
        private void StartAll(bool isUploading)
        {
            // Starts the chain at page 0; RenewButtons inside TransferNext keeps the strip
            // disabled while transferIndex_ stays >= 0.
            isUploadingAll_ = isUploading;
            transferIndex_ = 0;
            TransferNext();
        }

        private void TransferNext()
        {
            // Past the last page (index 3 of 3) the chain ends. Otherwise the page starts its own
            // transfer, and a true result means it could not start, which also ends the chain.
            // Once a page has started, the chain waits for that page's completion event.
            if (transferIndex_ >= pages_.Length)
            {
                transferIndex_ = -1;
            }
            else if (isUploadingAll_ ? pages_[transferIndex_].Upload() : pages_[transferIndex_].Download())
            {
                transferIndex_ = -1;
            }
            RenewButtons();
        }

        /// <summary>
        /// Handles every page's transfer completion, whether or not a chain is running, so a
        /// successful download marks the page's data as present even outside a chain.
        /// </summary>
        private void FrmParameter_TransferCompleated(int index, bool isDownload, bool flag)
        {
            if (isDownload && flag)
            {
                isDataReady_[index] = true;
            }
            // A completion from any page other than the one the chain is waiting for does not
            // advance the chain.
            if (transferIndex_ != index)
            {
                return;
            }
            // When page 1 succeeds, transferIndex_ becomes 2 and the utility page starts; after
            // page 2 succeeds, index 3 makes TransferNext end the chain.
            transferIndex_ = flag ? index + 1 : -1;
            TransferNext();
        }

        /// <summary>
        /// Writes the three pages into one file: the first page's file, with the other pages'
        /// ParameterGroup added.
        /// </summary>
        internal void SaveAll(string fileName)
        {
            // The first page's whole document is the base, and each later page adds only its
            // ParameterGroup element under the base root, so the file holds one header and three
            // groups.
            XmlDocument document = null;
            foreach (TabPageParameter page in pages_)
            {
                // Pages save through SaveFile(path), so each page writes to a temporary file that
                // is loaded back and then deleted.
                string temporary = Path.GetTempFileName();
                page.SaveFile(temporary);
                XmlDocument part = new XmlDocument();
                part.Load(temporary);
                File.Delete(temporary);
                if (document == null)
                {
                    document = part;
                }
                else
                {
                    // ImportNode with deep = true copies the element and its children into
                    // document, because a node owned by part cannot be appended to another
                    // XmlDocument directly.
                    document.DocumentElement.AppendChild(document.ImportNode(part.DocumentElement[XMLTag.TAG_PARAMETER_GROUP], true));
                }
            }
            document.Save(fileName);
        }

        /// <summary>
        /// Each page reads its group from the file. Returns true when a page refuses it (the page
        /// has shown why); the pages before it keep what they read.
        /// </summary>
        internal bool OpenAll(string fileName)
        {
            // Every page reads the same file and takes its own group. The first refusal stops the
            // loop: pages before it keep their new data and are marked ready, and the flags of the
            // refusing page and later pages stay as they were.
            for (int i = 0; i < pages_.Length; i++)
            {
                if (pages_[i].OpenFile(fileName))
                {
                    // The buttons are recomputed on both paths, so a partial open is reflected as
                    // well.
                    RenewButtons();
                    return true;
                }
                isDataReady_[i] = true;
            }
            RenewButtons();
            return false;
        }
        #endregion

        private void panelMain_Resize(object sender, EventArgs e)
        {
            // The tabs sit 28 pixels down, and the control is 50 pixels shorter than the panel; a
            // 706×400 panel gives a 706×350 TabControl with every tab header 200×28.
            TabWindow.Location = new Point(0, 28);
            TabWindow.Size = pnlMain.Size + new Size(0, -50);
            TabWindow.ItemSize = new Size(200, 28);
        }
    }

    /// <summary>
    /// コンフィグコード: the splicer's configuration codes, kept in FsmParam (SecretBytBuf,
    /// FluidBytBuf and, for 70S models, LensCompData). They are received from the splicer, saved
    /// to a file and opened again, and sent only to the splicer they belong to (same model and
    /// serial). Detaching the splicer forgets them.
    /// </summary>
    internal class TabPageConfigCode : TabPage
    {
        /// <summary>
        /// Timeout passed to every FsmUSBComm call made by this page.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 6000;
        private const string FILTER_FILE = "XML (*.xml)|*.xml";
        //ファイル：型式・版・シリアル（XMLTag）とコード（Base64）
        private const string TAG_CONFIG_CODE = "ConfigurationCode";
        /// <summary>
        /// TAG_CODES, COMMANDS_RECEIVE, COMMANDS_SEND and DATA_SIZES run parallel to the code
        /// arrays built from FsmParam: index 0 Secret, 1 Fluid, 2 LensComp. Transfers use only the
        /// first CodeCount entries, while files use all three.
        /// </summary>
        private static readonly string[] TAG_CODES = { "Secret", "Fluid", "LensComp" };
        private static readonly string[] COMMANDS_RECEIVE = { FsmCommand.RECEIVE_SECRET, FsmCommand.RECEIVE_FLUID, FsmCommand.RECEIVE_LENS_COMP };
        private static readonly string[] COMMANDS_SEND = { FsmCommand.SEND_SECRET, FsmCommand.SEND_FLUID, FsmCommand.SEND_LENS_COMP };
        private static readonly int[] DATA_SIZES = { FsmConst.DATA_SIZE_SECRET, FsmConst.DATA_SIZE_FLUID, FsmConst.DATA_SIZE_LENS_COMP };

        /// <summary>
        /// parent_ is the form whose thread runs the progress delegates through Invoke; owner_
        /// receives this page in ShowSecret.
        /// </summary>
        private Form parent_;
        private TabControl owner_;

        //保持しているコードの融着機
        private string modelName_ = "";
        /// <summary>
        /// Identity of the splicer the held codes came from, empty when no codes are held. Send and
        /// OpenFile compare the model and serial with the connected splicer; the firmware version
        /// is only shown and saved.
        /// </summary>
        private string firmVersion_ = "";
        private string serialNum_ = "";

        /// <summary>
        /// Filled on the worker thread by ReceiveCodes and read in worker_RunWorkerCompleted after
        /// the worker has finished.
        /// </summary>
        private byte[][] received_;
        /// <summary>
        /// Set before RunWorkerAsync; the worker and the completion handler both read it to choose
        /// the direction.
        /// </summary>
        private bool isSending_;
        private BackgroundWorker worker_;
        private ButtonPanel buttonPanel_;
        private Label lblSplicer_;

        //デリゲート（Invokeに型付きデータを渡すのに必要）
        public DelStartProgress progressStart = null;
        /// <summary>
        /// These are plain delegate fields, not events; TabFormParameter attaches its progress
        /// methods with +=, and they must be set before any transfer or file save runs.
        /// </summary>
        public DelReportProgress progressUpdate = null;
        public DelEndProgress progressEnd = null;

        /// <param name="parent">進捗表示を持つフォーム（ワーカーからの Invoke 先）</param>
        /// <param name="owner">このページを載せるタブ（代理店モードになったときに加える）</param>
        public TabPageConfigCode(Form parent, TabControl owner)
        {
            this.Text = FsmText.TAB_CAPTION_CONFIG_CODE;
            parent_ = parent;
            owner_ = owner;

            //送信・受信・開く・保存（Excelなし）
            buttonPanel_ = new ButtonPanel(new bool[] { true, true, true, true, false });
            // Buttons in order: send, receive, open, save; the fifth slot is off and has no
            // handler.
            buttonPanel_.AddEventHandler(new EventHandler[] { btnSend_Click, btnReceive_Click, btnOpen_Click, btnSave_Click, null });
            buttonPanel_.HandleCreated += delegate { RenewButtons(); };
            lblSplicer_ = new Label();
            lblSplicer_.Font = FsmText.FONT_LABEL_INFORMATION;
            lblSplicer_.AutoSize = true;
            this.Controls.Add(buttonPanel_);
            this.Controls.Add(lblSplicer_);
            this.Resize += new EventHandler(TabPageConfigCode_Resize);

            //BackgroundWorkerの準備
            worker_ = new BackgroundWorker();
            worker_.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker_.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            // Both USB notifications refresh the buttons, and a detach also drops the held codes.
            FsmUSBComm.AttachUsbOnNormalMode += new DelUsbAttachforTab(UsbAttach);
            FsmUSBComm.transferUSB += new DelUsbTransfer(disableButtonsDuringTransfer);
            // FormMain.ShowSecret is a single slot that is assigned rather than added to, so it
            // calls the most recently constructed config page.
            FormMain.ShowSecret = new DelShowSecret(ShowSecret);
        }

        /// <summary>
        /// 代理店モードになった直後：このページを見せ、シークレットコードを再取得する。
        /// </summary>
        private void ShowSecret()
        {
            // The page is missing from the tabs when the user was not USER_AGENT at load, so it is
            // added once and then selected. The codes are fetched again only if a splicer is
            // attached, and Receive's own checks may still refuse.
            if (!owner_.TabPages.Contains(this))
            {
                owner_.TabPages.Add(this);
            }
            owner_.SelectedTab = this;
            if (FsmUSBComm.isAttached)
            {
                Receive();
            }
        }

        #region ボタンの制御

        //切断されたらコードを忘れる
        private void UsbAttach(bool isAttached, bool attachmodel)
        {
            // A detach clears FsmParam's codes and the identity through SetCodes; RenewButtons
            // then also covers the attach case.
            if (!isAttached)
            {
                SetCodes(null, "", "", "");
            }
            RenewButtons();
        }

        void disableButtonsDuringTransfer(bool isTransferring)
        {
            RenewButtons();
        }

        private void RenewButtons()
        {
            if (!buttonPanel_.IsHandleCreated)
            {
                return;
            }
            // There is no chain on this page: a running FsmUSBComm transfer disables everything,
            // and otherwise the flag passed is whether FsmParam has config data loaded.
            if (FsmUSBComm.isTransferring)
            {
                buttonPanel_.DisableButtons();
            }
            else
            {
                buttonPanel_.EnableButtons(FsmParam.IsConfigLoaded());
            }
        }

        void btnReceive_Click(object sender, EventArgs e)
        {
            Receive();
        }

        void btnSend_Click(object sender, EventArgs e)
        {
            if (FsmText.ShowQuestionMessage(FsmText.MESSAGE_OVERWRITE_SPLICER_SETTINGS, "Data Connection"))
            {
                Send();
            }
        }

        void btnOpen_Click(object sender, EventArgs e)
        {
            string fileName = TabFormParameter.SelectFile(new OpenFileDialog(), FsmText.TITLE_OPEN_FILE, FILTER_FILE);
            if (fileName != null)
            {
                OpenFile(fileName);
            }
        }

        void btnSave_Click(object sender, EventArgs e)
        {
            string fileName = TabFormParameter.SelectFile(new SaveFileDialog(), FsmText.TITLE_SAVE_FILE, FILTER_FILE);
            if (fileName != null)
            {
                SaveFile(fileName);
            }
        }

        #endregion

        #region 融着機との転送

        /// <summary>
        /// Starts receiving the codes. Returns true when it could not start; the message has been
        /// shown.
        /// </summary>
        internal bool Receive()
        {
            // True means refused before anything started. False only means the background receive
            // has begun, and its outcome arrives in worker_RunWorkerCompleted.
            if (CheckSplicer())
            {
                return true;
            }
            return StartTransfer(false, FsmText.STATUS_RECEIVING);
        }

        /// <summary>
        /// Starts sending the codes (unlock first), without asking; refused for another splicer.
        /// </summary>
        internal bool Send()
        {
            // Sending also requires the held codes to come from the connected splicer; the
            // confirmation question is asked by btnSend_Click.
            if (CheckSplicer() || CheckModelAndSerial())
            {
                return true;
            }
            return StartTransfer(true, FsmText.STATUS_SENDING);
        }

        private bool CheckSplicer()
        {
            // The checks run in the order not attached, busy, not ready, and only the first one
            // that fails is shown.
            string error = null;
            if (!FsmUSBComm.isAttached)
            {
                error = FsmText.ERROR_DESCONNECT;
            }
            else if (FsmUSBComm.isBusy)
            {
                error = FsmText.ERROR_CONNECTION_BUSY;
            }
            else if (!FsmUSBComm.isReady)
            {
                error = FsmText.ERROR_SPLICER_NOT_READY;
            }
            if (error == null)
            {
                return false;
            }
            FsmText.ShowErrorMessage(error, "Data Connection");
            return true;
        }

        // コードは接続中の融着機のものか（違えば true、メッセージ表示済み）
        private bool CheckModelAndSerial()
        {
            // Empty identity fields, meaning no codes are held, match only when FsmParam's model
            // and serial are empty too; a different firmware version is allowed.
            if (modelName_ == FsmParam.modelName && serialNum_ == FsmParam.serialNum)
            {
                return false;
            }
            FsmText.ShowErrorMessage(FsmText.ERROR_SERIAL_OR_MODEL, "Data Connection");
            return true;
        }

        private bool StartTransfer(bool isSending, string state)
        {
            // FsmUSBComm.StartTransfer returns true when the link cannot be claimed. On success
            // the link stays claimed until worker_RunWorkerCompleted calls EndTransfer; isSending_
            // is set before the worker starts.
            if (FsmUSBComm.StartTransfer())
            {
                FsmText.ShowErrorMessage(FsmText.ERROR_CONNECTION_BUSY, "Data Connection");
                return true;
            }
            isSending_ = isSending;
            parent_.Invoke(progressStart, new object[] { 0, 100, state });
            worker_.RunWorkerAsync();
            return false;
        }

        // 70Sはレンズ補正を含む3つ、その他は2つ
        private static int CodeCount
        {
            // Read on every loop pass and in the progress percentage. With 2 codes the progress
            // goes 50, 100; with 3 codes it goes 100*1/3 = 33, then 66, then 100 by integer
            // division.
            get { return FsmParam.Is70S() ? 3 : 2; }
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Result is a bool where true means failure; an exception thrown here reaches the
            // completion handler as e.Error.
            e.Result = isSending_ ? SendCodes() : ReceiveCodes();
        }

        // ワーカースレッドで受信する（失敗時 true）。応答はコードのバイト列そのもの。
        private bool ReceiveCodes()
        {
            // There are always three slots; on a non-70S splicer slot 2 stays null, so SetCodes
            // later stores null as LensCompData.
            received_ = new byte[3][];
            for (int i = 0; i < CodeCount; i++)
            {
                received_[i] = FsmUSBComm.SendTextAndReceiveFixedBinary(COMMANDS_RECEIVE[i], DATA_SIZES[i], DEFAULT_TIMEOUT);
                // A null reply stops the loop at once and leaves the later slots null; the
                // completion handler then clears all codes.
                if (received_[i] == null)
                {
                    return true;
                }
                // progressUpdate has to run on the form's thread, so it is marshalled with Invoke,
                // which waits until the update is done.
                parent_.Invoke(progressUpdate, new object[] { 100 * (i + 1) / CodeCount });
            }
            return false;
        }

        // ワーカースレッドで送信する（失敗時 true）。ロックを解除してから、例："?SETCONFIGSECRET|" + 4096バイト
        private bool SendCodes()
        {
            // The codes sent are whatever FsmParam holds now, whether received or opened from a
            // file; Send has already matched them to this splicer.
            byte[][] codes = { FsmParam.SecretBytBuf, FsmParam.FluidBytBuf, FsmParam.LensCompData };
            // The unlock must succeed before any code is sent; as with every FsmUSBComm result
            // here, true means failure and ends the send.
            if (FsmUSBComm.SendTextAndReceiveResponse(FsmCommand.UNLOCK, DEFAULT_TIMEOUT))
            {
                return true;
            }
            for (int i = 0; i < CodeCount; i++)
            {
                if (FsmUSBComm.SendBinaryAndReceiveResponse(COMMANDS_SEND[i], codes[i], DEFAULT_TIMEOUT))
                {
                    return true;
                }
                parent_.Invoke(progressUpdate, new object[] { 100 * (i + 1) / CodeCount });
            }
            return false;
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Result is read only when e.Error is null, because reading it after DoWork has
            // thrown raises an exception.
            bool failed = (e.Error != null) || (bool)e.Result;
            // A send leaves the held codes as they were; a successful receive replaces them with
            // received_, tagged with the connected splicer's identity.
            if (!isSending_)
            {
                //受信に失敗したら持っていたコードも消す
                if (failed)
                {
                    SetCodes(null, "", "", "");
                }
                else
                {
                    SetCodes(received_, FsmParam.modelName, FsmParam.firmVersion, FsmParam.serialNum);
                }
            }
            // Progress is closed and the link is released in both outcomes before any error
            // message is shown.
            progressEnd();
            FsmUSBComm.EndTransfer();

            if (failed)
            {
                FsmText.ShowErrorMessage(FsmText.ERROR_SPLICER_NOT_READY2, "Data Connection");
            }
        }

        #endregion

        #region ファイル

        /// <summary>
        /// Writes the codes as XML: the model, firmware and serial of their splicer, then each
        /// code in Base64.
        /// </summary>
        internal void SaveFile(string fileName)
        {
            // The file holds the stored identity and every non-null code in FsmParam, including
            // LensComp when present. A null code is written as no element, which OpenFile reads
            // back as null.
            progressStart(0, 100, FsmText.STATUS_SAVING);
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration(XMLTag.VERSION, XMLTag.CODE_NAME, null));
            XmlElement root = document.CreateElement(TAG_CONFIG_CODE);
            document.AppendChild(root);
            root.AppendChild(document.CreateElement(XMLTag.TAG_MODEL_NAME)).InnerText = modelName_;
            root.AppendChild(document.CreateElement(XMLTag.TAG_FIRM_VERSION)).InnerText = firmVersion_;
            root.AppendChild(document.CreateElement(XMLTag.TAG_SERIAL_NUMBER)).InnerText = serialNum_;
            byte[][] codes = { FsmParam.SecretBytBuf, FsmParam.FluidBytBuf, FsmParam.LensCompData };
            for (int i = 0; i < codes.Length; i++)
            {
                if (codes[i] != null)
                {
                    root.AppendChild(document.CreateElement(TAG_CODES[i])).InnerText = Convert.ToBase64String(codes[i]);
                }
            }
            document.Save(fileName);
            progressEnd();
        }

        /// <summary>
        /// Reads a file written by SaveFile. Returns true when it is refused: not such a file
        /// (ERROR_FILE_OPEN), codes missing or of a wrong size (ERROR_READ_CONFIG, the codes held
        /// are cleared), or of another splicer than the one connected (ERROR_SERIAL_OR_MODEL).
        /// </summary>
        internal bool OpenFile(string fileName)
        {
            XmlElement root;
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(fileName);
                root = document.DocumentElement;
                // The thrown XmlException sends a wrong root element to the same catch as a load
                // failure.
                if (root.Name != TAG_CONFIG_CODE)
                {
                    throw new XmlException();
                }
            }
            catch
            {
                FsmText.ShowErrorMessage(FsmText.ERROR_FILE_OPEN, "Data Connection");
                return true;
            }

            byte[][] codes = new byte[3][];
            string modelName, firmVersion, serialNum;
            // A missing identity element makes root[...] null, so reading InnerText throws; bad
            // Base64 throws FormatException, and both go to the catch. A missing code element is
            // allowed and read as null.
            try
            {
                modelName = root[XMLTag.TAG_MODEL_NAME].InnerText;
                firmVersion = root[XMLTag.TAG_FIRM_VERSION].InnerText;
                serialNum = root[XMLTag.TAG_SERIAL_NUMBER].InnerText;
                for (int i = 0; i < codes.Length; i++)
                {
                    codes[i] = (root[TAG_CODES[i]] == null) ? null : Convert.FromBase64String(root[TAG_CODES[i]].InnerText);
                }
            }
            catch
            {
                SetCodes(null, "", "", "");
                FsmText.ShowErrorMessage(FsmText.ERROR_READ_CONFIG, "Data Connection");
                return true;
            }

            // The identity check applies only while a splicer is attached; with none attached, the
            // file's identity is kept for a later Send. This refusal leaves the codes already held
            // in place.
            if (FsmUSBComm.isAttached && (modelName != FsmParam.modelName || serialNum != FsmParam.serialNum))
            {
                FsmText.ShowErrorMessage(FsmText.ERROR_SERIAL_OR_MODEL, "Data Connection");
                return true;
            }
            // The codes go into FsmParam first because IsConfigLoaded judges what FsmParam holds;
            // if it reports no config, they are removed again.
            SetCodes(codes, modelName, firmVersion, serialNum);
            if (!FsmParam.IsConfigLoaded())
            {
                SetCodes(null, "", "", "");
                FsmText.ShowErrorMessage(FsmText.ERROR_READ_CONFIG, "Data Connection");
                return true;
            }
            return false;
        }

        #endregion

        // コードを FsmParam に置く（null で消す）
        private void SetCodes(byte[][] codes, string modelName, string firmVersion, string serialNum)
        {
            // A null argument clears FsmParam through ClearConfigData; otherwise all three codes
            // are replaced, so a null slot also removes an existing code. The identity and label
            // always follow the arguments, and the buttons are recomputed because they depend on
            // FsmParam.
            if (codes == null)
            {
                FsmParam.ClearConfigData();
            }
            else
            {
                FsmParam.SecretBytBuf = codes[0];
                FsmParam.FluidBytBuf = codes[1];
                FsmParam.LensCompData = codes[2];
            }
            modelName_ = modelName;
            firmVersion_ = firmVersion;
            serialNum_ = serialNum;
            lblSplicer_.Text = FsmText.FormatSplicerInforomation(modelName, firmVersion, serialNum);
            RenewButtons();
        }

        private void TabPageConfigCode_Resize(object sender, EventArgs e)
        {
            // The strip spans the page width and ends where the grid area starts; the label sits 8
            // pixels right and 8 pixels down from that point.
            buttonPanel_.Location = DCVisual.Tab.ADJUST_LODATION_BUTTON_PANEL;
            buttonPanel_.Size = new Size(this.Width, DCVisual.Tab.ADJUST_LODATION_GRID.Y);
            lblSplicer_.Location = DCVisual.Tab.ADJUST_LODATION_GRID + new Size(8, 8);
        }
    }
}
