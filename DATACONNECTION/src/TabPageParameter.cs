/*
 * Shows and edits one parameter group of the connected splicer in a DataGridView, and moves that
 * group between the splicer, XML files and a tab-separated sheet. Download and upload run on a
 * BackgroundWorker: StartTransfer claims the USB link, worker_DoWork calls ReceiveValues or
 * SendValues, and worker_RunWorkerCompleted releases the link and, after a download, hands the
 * received arrays to SetData. SetData is where table_, values_ and the source model fields change;
 * it finds the mode-type parameter and redraws through ShowValues and ShowMode. Edits come in
 * through EditCell or the grid's own text editing, and all of them end in SetText, which stores
 * command-form text and redraws one mode. Button states follow USB attach and transfer events and
 * whether any data is loaded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace DATACONNECTION
{
    /// <summary>
    /// Tab page for one parameter group of the connected model (FsmParam.GetParameterTable).
    /// "SPL", "HEAT" and "UTY" show one column per mode, "MEM" one row per stored splice record.
    /// Values are kept in the command form the splicer speaks and shown through
    /// ParameterDefinition; edits come back through ReplaceTextToCommand.
    /// </summary>
    public class TabPageParameter : TabPage
    {
        /// <summary>
        /// Timeout passed to every send-and-receive call made during a transfer.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 6000;
        /// <summary>メモリの記録でエラーコードを持つパラメータ</summary>
        private const string ID_ERROR = "ERROR";
        /// <summary>
        /// Error code of a memory record that GetFiberData does not count as an error; any other
        /// code is counted and shown in the error colour.
        /// </summary>
        private const string ERROR_NONE = "NOERROR";
        /// <summary>モードの種類を決めるパラメータ（変更すると初期値に戻す）</summary>
        private static readonly string[] ID_MODE_TYPES = { "FIBERTYPE", "SLEEVETYPE" };
        private const string FILTER_FILE = "XML (*.xml)|*.xml";
        private const string FILTER_EXCEL = "Excel (*.xls)|*.xls";

        private string identifier_;
        private bool isMemory_;
        private Form parent_;

        //表示中のデータ（値はコマンド形式、[モード（記録）][パラメータ]）
        private ParameterCollection table_;
        /// <summary>
        /// Indexed [mode][parameter] in the same order as table_. A null entry means the parameter
        /// was not received, or was not in the file, for that mode; it is then neither sent, saved
        /// nor editable.
        /// </summary>
        private string[][] values_;
        private string modelName_;
        private string firmVersion_;
        private string serialNum_;
        /// <summary>
        /// Index in table_ of the FIBERTYPE or SLEEVETYPE parameter, or -1 when the group has
        /// neither. Its value in each mode is the mode name passed to ParameterDefinition.
        /// </summary>
        private int typeIndex_ = -1;

        /// <summary>
        /// Filled by ReceiveValues on the worker thread and read only in worker_RunWorkerCompleted
        /// after a successful download.
        /// </summary>
        private string[][] received_;
        /// <summary>
        /// Set in StartTransfer before the worker starts. worker_DoWork reads it to pick the
        /// direction, and worker_RunWorkerCompleted reads it to pick the data handling and the
        /// event to raise.
        /// </summary>
        private bool isUploading_;
        private BackgroundWorker worker_;

        private Panel pnlMain_;
        private ButtonPanel buttonPanel_;
        private DataGridView grid_;
        private ContextMenuStrip cmsList_;

        //デリゲート（Invokeに型付きデータを渡すのに必要）
        public DelStartProgress progressStart = null;
        /// <summary>
        /// Called through parent_.Invoke from the worker, so the progress display is updated on the
        /// form's thread.
        /// </summary>
        public DelReportProgress progressUpdate = null;
        public DelEndProgress progressEnd = null;

        //イベント（転送の終了時、引数は成功）
        public delegate void CompleatedThread(bool flag);

        /// <summary>
        /// Raised at the end of worker_RunWorkerCompleted with true when the transfer succeeded:
        /// DownloadCompleated after receiving, UploadCompleated after sending.
        /// </summary>
        public event CompleatedThread DownloadCompleated;
        public event CompleatedThread UploadCompleated;

        internal ButtonPanel buttonPanel { get { return buttonPanel_; } }

        /// <param name="caption">タブの表示名</param>
        /// <param name="identifier">パラメータグループ（"SPL", "HEAT", "UTY", "MEM"）</param>
        /// <param name="parent">進捗表示を持つフォーム（ワーカーからの Invoke 先）</param>
        public TabPageParameter(string caption, string identifier, Form parent)
        {
            this.Text = caption;
            identifier_ = identifier;
            // Memory mode changes the grid orientation, the buttons, the remembered folders and
            // how cells are edited.
            isMemory_ = (identifier == FsmCommand.ID_MEMORY);
            parent_ = parent;

            // メモリには設定コマンドが無いのでアップロードは出さない
            buttonPanel_ = new ButtonPanel(new bool[] { !isMemory_, true, true, true, true });
            // Handlers pair by position with the flags above: upload, download, open, save, Excel.
            // The first flag is false for memory, which withholds the upload button.
            buttonPanel_.AddEventHandler(new EventHandler[] { btnUpload_Click, btnDownload_Click, btnOpen_Click, btnSave_Click, btnExcel_Click });
            // RenewButtons does nothing until the panel has a handle, so this runs it again the
            // first time the tab is actually created.
            buttonPanel_.HandleCreated += delegate { RenewButtons(); };

            grid_ = new DataGridView();
            grid_.Name = "grid";
            grid_.AllowUserToAddRows = false;
            grid_.AllowUserToDeleteRows = false;
            grid_.AllowUserToResizeRows = false;
            grid_.RowHeadersVisible = false;
            // Cells never enter edit mode on their own. EditCell calls BeginEdit only for editable
            // text parameters; every other type goes through a dialog or a menu.
            grid_.EditMode = DataGridViewEditMode.EditProgrammatically;
            grid_.EnableHeadersVisualStyles = false;
            grid_.GridColor = DCVisual.GridCell.COLOR_BORDER;
            grid_.DefaultCellStyle.Font = DCVisual.GridCell.FONT_CELL;
            grid_.ColumnHeadersDefaultCellStyle.Font = isMemory_ ? DCVisual.GridCell.FONT_TITLE_CELL_FOR_MEM : DCVisual.GridCell.FONT_TITLE_CELL;
            grid_.ColumnHeadersDefaultCellStyle.BackColor = DCVisual.GridCell.COLOR_BACK_TITLE_HEADER;
            grid_.ColumnHeadersDefaultCellStyle.ForeColor = DCVisual.GridCell.COLOR_FORE_TITLE_HEADER;
            grid_.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            grid_.ColumnHeadersHeight = DCVisual.GridCell.CELL_HEIGHT;
            grid_.RowTemplate.Height = DCVisual.GridCell.CELL_HEIGHT;
            if (isMemory_)
            {
                // 多心の記録は心線ごとに1行（ShowMode で行の高さを合わせる）
                grid_.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            }
            grid_.CellDoubleClick += new DataGridViewCellEventHandler(grid_CellDoubleClick);
            grid_.CellEndEdit += new DataGridViewCellEventHandler(grid_CellEndEdit);
            cmsList_ = new ContextMenuStrip();

            pnlMain_ = new Panel();
            pnlMain_.Controls.Add(buttonPanel_);
            pnlMain_.Controls.Add(grid_);
            this.Controls.Add(pnlMain_);
            this.Resize += new EventHandler(TabPageParameter_Resize);

            //BackgroundWorkerの準備
            worker_ = new BackgroundWorker();
            worker_.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker_.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            // Static USB events. Both handlers ignore their arguments and re-read the connection
            // state in RenewButtons.
            FsmUSBComm.AttachUsbOnNormalMode += new DelUsbAttachforTab(enableButtonsOnAttach);
            FsmUSBComm.transferUSB += new DelUsbTransfer(disableButtonsDuringTransfer);
        }

        #region ボタンの制御

        private void enableButtonsOnAttach(bool isAttached, bool attachmodel)
        {
            RenewButtons();
        }

        void disableButtonsDuringTransfer(bool isTransferring)
        {
            RenewButtons();
        }

        // 接続・転送・データの有無に合わせる。まだ表示されていないタブはハンドル作成時に行う。
        private void RenewButtons()
        {
            if (!buttonPanel_.IsHandleCreated)
            {
                return;
            }
            // While any transfer runs, all buttons are off. Otherwise EnableButtons is told
            // whether values_ holds data.
            if (FsmUSBComm.isTransferring)
            {
                buttonPanel_.DisableButtons();
            }
            else
            {
                buttonPanel_.EnableButtons(values_ != null);
            }
        }

        void btnDownload_Click(object sender, EventArgs e)
        {
            Download();
        }

        void btnUpload_Click(object sender, EventArgs e)
        {
            // Upload overwrites the splicer's settings, so the button asks first; Download and
            // Upload themselves never ask.
            if (FsmText.ShowQuestionMessage(FsmText.MESSAGE_OVERWRITE_SPLICER_SETTINGS, "Data Connection"))
            {
                Upload();
            }
        }

        void btnOpen_Click(object sender, EventArgs e)
        {
            string fileName = SelectFile(new OpenFileDialog(), FsmText.TITLE_OPEN_FILE, FILTER_FILE);
            if (fileName != null)
            {
                OpenFile(fileName);
            }
        }

        void btnSave_Click(object sender, EventArgs e)
        {
            string fileName = SelectFile(new SaveFileDialog(), FsmText.TITLE_SAVE_FILE, FILTER_FILE);
            if (fileName != null)
            {
                SaveFile(fileName);
            }
        }

        void btnExcel_Click(object sender, EventArgs e)
        {
            string fileName = SelectFile(new SaveFileDialog(), FsmText.TITLE_SAVE_FILE, FILTER_EXCEL);
            if (fileName != null)
            {
                SaveExcel(fileName);
            }
        }

        // ファイルの選択（フォルダは前回のものを使い、覚えておく）
        private string SelectFile(FileDialog dialog, string title, string filter)
        {
            // Disposes the dialog the caller created, once its file name has been read.
            using (dialog)
            {
                dialog.Title = title;
                dialog.Filter = filter;
                // Memory records and settings keep separate remembered folders. The chosen folder
                // is stored back only when the dialog returns OK.
                dialog.InitialDirectory = isMemory_ ? SavedConfiguration.DirectoryMemory : SavedConfiguration.DirectorySetting;
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                if (isMemory_)
                {
                    SavedConfiguration.DirectoryMemory = Path.GetDirectoryName(dialog.FileName);
                }
                else
                {
                    SavedConfiguration.DirectorySetting = Path.GetDirectoryName(dialog.FileName);
                }
                return dialog.FileName;
            }
        }

        #endregion

        #region 融着機との転送

        /// <summary>
        /// Starts receiving every mode (or record) of the group. Returns true when it could not
        /// start; the message has been shown.
        /// </summary>
        internal bool Download()
        {
            // As in Upload, true means the transfer did not start and the user has already seen
            // why.
            if (CheckSplicer())
            {
                return true;
            }
            return StartTransfer(false, FsmText.STATUS_RECEIVING);
        }

        /// <summary>
        /// Starts sending the shown data, one mode per request, without asking first.
        /// </summary>
        internal bool Upload()
        {
            if (CheckSplicer())
            {
                return true;
            }
            // Shown values are sent only to a splicer of the model they came from, whether they
            // were downloaded or opened from a file.
            if (modelName_ != FsmParam.modelName)
            {
                FsmText.ShowErrorMessage(FsmText.ERROR_DIFFERENT_MODEL, "Data Connection");
                return true;
            }
            return StartTransfer(true, FsmText.STATUS_SENDING);
        }

        private bool CheckSplicer()
        {
            string error = null;
            // Checks run in order, so only the first problem found is reported: not attached, then
            // busy, then not ready.
            if (!FsmUSBComm.isAttached)
            {
                error = FsmText.ERROR_SPLICER_NOT_CONNECTED;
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

        private bool StartTransfer(bool isUploading, string state)
        {
            // A true result from FsmUSBComm.StartTransfer is reported as a busy link. When it
            // succeeds, the link stays claimed until worker_RunWorkerCompleted calls EndTransfer.
            if (FsmUSBComm.StartTransfer())
            {
                FsmText.ShowErrorMessage(FsmText.ERROR_CONNECTION_BUSY, "Data Connection");
                return true;
            }
            // Set before RunWorkerAsync because worker_DoWork reads it on the worker thread.
            isUploading_ = isUploading;
            parent_.Invoke(progressStart, new object[] { 0, 100, state });
            worker_.RunWorkerAsync();
            return false;
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Both methods return true on failure, and worker_RunWorkerCompleted reads that back
            // from e.Result.
            e.Result = isUploading_ ? SendValues() : ReceiveValues();
        }

        // モード（記録）番号を付けたコマンド。例："%SPL-3", "=MEM|DATA-12"。その他の設定にはモードが無い。
        private string ModeCommand(string command, int mode)
        {
            // The utility group has no modes and uses the bare command. Other groups add the
            // 1-based mode, so mode index 2 with "%SPL" gives "%SPL-3".
            return (identifier_ == FsmCommand.ID_UTILITY) ? command : command + "-" + (mode + 1);
        }

        // モード数（メモリは融着機に記録されている数、失敗時は -1）
        private int GetModeCount()
        {
            // Splice and heater groups always have their fixed number of modes, and any other
            // group has one. Memory asks the splicer how many records it holds.
            switch (identifier_)
            {
                case FsmCommand.ID_SPLICE:
                    return FsmConst.MAX_SPLICE_MODE_COUNT;
                case FsmCommand.ID_HEAT:
                    return FsmConst.MAX_HEAT_MODE_COUNT;
                case FsmCommand.ID_MEMORY:
                    // 応答は "=MEM|COUNT=n"
                    string reply = FsmUSBComm.SendTextAndReceiveText(FsmCommand.MEMORY_COUNT, DEFAULT_TIMEOUT);
                    int count;
                    // The count is the text after the last '=', so "=MEM|COUNT=12" gives 12. No
                    // reply, or text that is not a number, makes the download fail.
                    if (reply == null || !int.TryParse(reply.Substring(reply.LastIndexOf('=') + 1), out count))
                    {
                        return -1;
                    }
                    return count;
                default:
                    return 1;
            }
        }

        // ワーカースレッドで受信する（失敗時 true）
        private bool ReceiveValues()
        {
            // A local table is used only for parsing on the worker; the displayed table_ is
            // replaced later by SetData on the UI thread.
            ParameterCollection table = FsmParam.GetParameterTable(FsmParam.modelName, identifier_);
            int count = GetModeCount();
            if (count < 0)
            {
                return true;
            }
            // With zero memory records the array is empty, the loop sends nothing, and the
            // download still succeeds.
            received_ = new string[count][];
            for (int m = 0; m < count; m++)
            {
                // 応答 "%SPL-3|FIBERTYPE=SM|..." を ParameterCollection で分解する
                if (table.SetValues(FsmUSBComm.SendTextAndReceiveText(ModeCommand(table.getCommand, m), DEFAULT_TIMEOUT)))
                {
                    return true;
                }
                // The table holds only the last parsed mode, so its values are copied out before
                // the next request overwrites them.
                received_[m] = new string[table.Count];
                for (int p = 0; p < table.Count; p++)
                {
                    received_[m][p] = table[p].value;
                }
                // Integer percent of modes done; for example, 3 of 8 modes gives 100*3/8 = 37.
                parent_.Invoke(progressUpdate, new object[] { 100 * (m + 1) / count });
            }
            return false;
        }

        // ワーカースレッドで送信する（失敗時 true）。例："#SPL-3|FIBERTYPE=SM|ARCPOWER=100"
        private bool SendValues()
        {
            // One set command is sent per mode. A failed response for any mode stops the upload,
            // and the modes before it have already been sent.
            for (int m = 0; m < values_.Length; m++)
            {
                string command = ModeCommand(table_.setCommand, m);
                for (int p = 0; p < table_.Count; p++)
                {
                    // Parameters with no value for this mode are left out of the command rather
                    // than sent empty.
                    if (values_[m][p] != null)
                    {
                        command += "|" + table_[p].definition.identifier + "=" + values_[m][p];
                    }
                }
                if (FsmUSBComm.SendTextAndReceiveResponse(command, DEFAULT_TIMEOUT))
                {
                    return true;
                }
                parent_.Invoke(progressUpdate, new object[] { 100 * (m + 1) / values_.Length });
            }
            return false;
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Error is tested first because e.Result cannot be read when DoWork threw.
            bool failed = (e.Error != null) || (bool)e.Result;
            if (!failed && !isUploading_)
            {
                // A fresh table for the connected model is paired with the received values. On
                // failure, or after an upload, the shown data is left unchanged.
                SetData(FsmParam.GetParameterTable(FsmParam.modelName, identifier_), received_,
                    FsmParam.modelName, FsmParam.firmVersion, FsmParam.serialNum);
            }
            // This handler runs on the UI thread, so progressEnd is called directly. The USB link
            // claimed in StartTransfer is released before any message box appears.
            progressEnd();
            FsmUSBComm.EndTransfer();

            // Every transfer failure, including a missing memory count or a refused response, is
            // shown as the splicer not being ready.
            if (failed)
            {
                FsmText.ShowErrorMessage(FsmText.ERROR_SPLICER_NOT_READY, "Data Connection");
            }
            else if (isMemory_ && values_.Length == 0)
            {
                // values_ here is the memory table just downloaded. An empty table only yields an
                // information message, and the completed event still reports success.
                FsmText.ShowInformationMessage(FsmText.MESSAGE_MEMORY_NONE, "Data Connection");
            }
            CompleatedThread compleated = isUploading_ ? UploadCompleated : DownloadCompleated;
            if (compleated != null)
            {
                compleated(!failed);
            }
        }

        #endregion

        #region ファイル

        /// <summary>
        /// Writes the shown data as XML: the model, firmware and serial of the splicer it came
        /// from, then one ModeList per mode (record) holding the values in command form.
        /// </summary>
        internal void SaveFile(string fileName)
        {
            // Runs on the UI thread, so the progress delegates are called directly rather than
            // through Invoke.
            progressStart(0, 100, FsmText.STATUS_SAVING);
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration(XMLTag.VERSION, XMLTag.CODE_NAME, null));
            XmlElement root = document.CreateElement(XMLTag.TAG_PARAMETER_DEFINITION);
            document.AppendChild(root);
            root.AppendChild(document.CreateElement(XMLTag.TAG_MODEL_NAME)).InnerText = modelName_;
            root.AppendChild(document.CreateElement(XMLTag.TAG_FIRM_VERSION)).InnerText = firmVersion_;
            root.AppendChild(document.CreateElement(XMLTag.TAG_SERIAL_NUMBER)).InnerText = serialNum_;

            XmlElement group = document.CreateElement(XMLTag.TAG_PARAMETER_GROUP);
            group.SetAttribute(XMLTag.ATTR_IDENTIFIER, identifier_);
            root.AppendChild(group);
            // Each ModeList carries its 0-based index, which OpenFile uses as the array position.
            // Null values are left out, so they come back as null.
            for (int m = 0; m < values_.Length; m++)
            {
                XmlElement mode = document.CreateElement(XMLTag.TAG_MODE_LIST);
                mode.SetAttribute(XMLTag.ATTR_INDEX, m.ToString());
                group.AppendChild(mode);
                for (int p = 0; p < table_.Count; p++)
                {
                    if (values_[m][p] != null)
                    {
                        XmlElement parameter = document.CreateElement(XMLTag.TAG_PARAMETER);
                        parameter.SetAttribute(XMLTag.ATTR_IDENTIFIER, table_[p].definition.identifier);
                        parameter.InnerText = values_[m][p];
                        mode.AppendChild(parameter);
                    }
                }
            }
            document.Save(fileName);
            progressEnd();
        }

        /// <summary>
        /// Reads a file written by SaveFile. Returns true when it is refused: not such a file, or
        /// not of the connected splicer's model; the message has been shown.
        /// </summary>
        internal bool OpenFile(string fileName)
        {
            string modelName, firmVersion, serialNum;
            ParameterCollection table;
            string[][] values;
            progressStart(0, 100, FsmText.STATUS_LOADING);
            try
            {
                XmlDocument document = new XmlDocument();
                // Any failure in this block is caught below and refuses the file. Examples are a
                // missing tag, no group with this identifier, or an index outside the ModeList
                // count.
                document.Load(fileName);
                XmlElement root = document.DocumentElement;
                modelName = root[XMLTag.TAG_MODEL_NAME].InnerText;
                firmVersion = root[XMLTag.TAG_FIRM_VERSION].InnerText;
                serialNum = root[XMLTag.TAG_SERIAL_NUMBER].InnerText;
                // The table comes from the model named in the file, not from the connected
                // splicer.
                table = FsmParam.GetParameterTable(modelName, identifier_);

                XmlElement group = null;
                foreach (XmlElement element in root.GetElementsByTagName(XMLTag.TAG_PARAMETER_GROUP))
                {
                    // If several groups carry this identifier, the last one is used.
                    if (element.GetAttribute(XMLTag.ATTR_IDENTIFIER) == identifier_) group = element;
                }
                XmlNodeList modes = group.GetElementsByTagName(XMLTag.TAG_MODE_LIST);
                values = new string[modes.Count][];
                foreach (XmlElement mode in modes)
                {
                    string[] value = new string[table.Count];
                    // Modes are placed by their index attribute, not by document order. An index
                    // at or beyond the number of ModeList elements throws and refuses the file.
                    values[int.Parse(mode.GetAttribute(XMLTag.ATTR_INDEX))] = value;
                    foreach (XmlElement parameter in mode.GetElementsByTagName(XMLTag.TAG_PARAMETER))
                    {
                        for (int p = 0; p < table.Count; p++)
                        {
                            // Parameters are matched to the table by identifier. Unknown
                            // identifiers are ignored, and table entries with no match stay null.
                            if (table[p].definition.identifier == parameter.GetAttribute(XMLTag.ATTR_IDENTIFIER)) value[p] = parameter.InnerText;
                        }
                    }
                }
            }
            catch
            {
                progressEnd();
                FsmText.ShowErrorMessage(FsmText.ERROR_FILE_NOT_PROPER, "Data Connection");
                return true;
            }
            progressEnd();

            // Loading works without a splicer too; only when one is attached must the file's model
            // match it.
            if (FsmUSBComm.isAttached && modelName != FsmParam.modelName)
            {
                FsmText.ShowErrorMessage(FsmText.ERROR_DIFFERENT_MODEL, "Data Connection");
                return true;
            }
            SetData(table, values, modelName, firmVersion, serialNum);
            return false;
        }

        /// <summary>
        /// Writes the grid as Excel reads it: Unicode text, one line per row, cells separated by
        /// tabs, a cell of several lines in quotes.
        /// </summary>
        internal void SaveExcel(string fileName)
        {
            progressStart(0, 100, FsmText.STATUS_SAVING);
            StringBuilder sheet = new StringBuilder();
            for (int r = -1; r < grid_.RowCount; r++)
            {
                for (int c = 0; c < grid_.ColumnCount; c++)
                {
                    // Row -1 writes the column headers before the data rows. Convert.ToString
                    // turns an empty cell's null into an empty string.
                    string text = Convert.ToString((r < 0) ? grid_.Columns[c].HeaderText : grid_[c, r].Value);
                    // Cells holding a tab, a line break or a quote are wrapped in quotes with
                    // inner quotes doubled, so a"b becomes "a""b". Multi-fiber memory cells are
                    // always quoted this way, because ShowMode joins their lines with
                    // Environment.NewLine.
                    if (text.IndexOfAny(new char[] { '\t', '\n', '"' }) >= 0)
                    {
                        text = "\"" + text.Replace("\"", "\"\"") + "\"";
                    }
                    sheet.Append((c == 0) ? "" : "\t").Append(text);
                }
                sheet.Append("\r\n");
            }
            // Encoding.Unicode makes File.WriteAllText write UTF-16 with a byte order mark.
            File.WriteAllText(fileName, sheet.ToString(), Encoding.Unicode);
            progressEnd();
        }

        #endregion

        #region 表示

        /// <summary>
        /// Callers are a successful download and a successful file open; both replace the whole
        /// table, values and source model at once.
        /// </summary>
        private void SetData(ParameterCollection table, string[][] values, string modelName, string firmVersion, string serialNum)
        {
            table_ = table;
            values_ = values;
            modelName_ = modelName;
            firmVersion_ = firmVersion;
            serialNum_ = serialNum;
            // Reset first, so a group without a mode-type parameter never keeps an index from
            // earlier data.
            typeIndex_ = -1;
            for (int p = 0; p < table.Count; p++)
            {
                // If both identifiers appear, the later parameter wins.
                if (Array.IndexOf(ID_MODE_TYPES, table[p].definition.identifier) >= 0) typeIndex_ = p;
            }
            ShowValues();
            RenewButtons();
        }

        // モードの名前（ファイバ／スリーブの種類のコマンド）。種類を持たないグループは null。
        private string ModeName(int mode)
        {
            // The returned value can itself be null when the type was not received for that mode.
            return (typeIndex_ < 0) ? null : values_[mode][typeIndex_];
        }

        private int CellWidth
        {
            get
            {
                switch (identifier_)
                {
                    case FsmCommand.ID_HEAT:
                        return DCVisual.GridCell.CELL_WIDTH_HEATER;
                    case FsmCommand.ID_UTILITY:
                        return DCVisual.GridCell.CELL_WIDTH_OTHER;
                    default:
                        return DCVisual.GridCell.CELL_WIDTH;
                }
            }
        }

        // 設定：行＝パラメータ、列＝モード。メモリ：行＝記録、列＝パラメータ。
        private void ShowValues()
        {
            // Columns are cleared first, so widths and headers from earlier data do not carry
            // over.
            grid_.Columns.Clear();
            // One title column plus one column per mode (settings) or per parameter (memory). For
            // example, 3 settings modes with 40 parameters give 4 columns and 40 rows.
            grid_.ColumnCount = 1 + (isMemory_ ? table_.Count : values_.Length);
            grid_.RowCount = isMemory_ ? values_.Length : table_.Count;
            foreach (DataGridViewColumn column in grid_.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.Width = CellWidth;
            }
            // The title column stays in view while scrolling and is never edited.
            grid_.Columns[0].Frozen = true;
            grid_.Columns[0].ReadOnly = true;
            grid_.Columns[0].Width = isMemory_ ? DCVisual.GridCell.CELL_WIDTH : DCVisual.GridCell.CELL_WIDTH_OTHER;
            grid_.Columns[0].HeaderText = isMemory_ ? FsmText.MESSAGE_MEMORY_NO : "";
            grid_.Columns[0].DefaultCellStyle.BackColor = DCVisual.GridCell.COLOR_BACK_TITLE;
            grid_.Columns[0].DefaultCellStyle.Font = DCVisual.GridCell.FONT_TITLE_CELL;

            for (int p = 0; p < table_.Count; p++)
            {
                if (isMemory_)
                {
                    grid_.Columns[p + 1].HeaderText = table_[p].definition.name;
                }
                else
                {
                    grid_[0, p].Value = table_[p].definition.name;
                }
            }
            for (int m = 0; m < values_.Length; m++)
            {
                if (isMemory_)
                {
                    grid_[0, m].Value = (m + 1).ToString();
                }
                else
                {
                    grid_.Columns[m + 1].HeaderText = (m + 1).ToString();
                }
                ShowMode(m);
            }
        }

        private void ShowMode(int mode)
        {
            string modeName = ModeName(mode);
            int lines = 1;
            for (int p = 0; p < table_.Count; p++)
            {
                ParameterDefinition definition = table_[p].definition;
                // Settings cells sit at column mode+1, row p; memory cells sit at column p+1, row
                // mode.
                DataGridViewCell cell = isMemory_ ? grid_[p + 1, mode] : grid_[mode + 1, p];
                // 文字列だけをセルで編集する（その他はダイアログ／一覧）
                cell.ReadOnly = true;
                if (isMemory_)
                {
                    FiberData fiber = GetFiberData(mode, p);
                    // A record with any error shows only its errors, in the error colour;
                    // otherwise it shows every fiber's value, one per line.
                    string[] shown = (fiber.ErrCount > 0) ? fiber.Err : fiber.Data;
                    cell.Value = string.Join(Environment.NewLine, shown);
                    // lines tracks the most fibers in any cell of the record, so a 4-fiber record
                    // gets a row 4 cells high.
                    lines = Math.Max(lines, shown.Length);
                    // Record numbers are 1-based, so even indices are the odd-numbered records.
                    cell.Style.BackColor = (mode % 2 == 0) ? DCVisual.GridCell.COLOR_BACK_MEM_ODD : DCVisual.GridCell.COLOR_BACK_MEM_EVEN;
                    cell.Style.ForeColor = (fiber.ErrCount > 0) ? DCVisual.GridCell.COLOR_FORE_MEM_ERR : DCVisual.GridCell.COLOR_FORE_ENABLE;
                }
                else if (definition.type == ParameterDefinition.EnParamType.TYPE_CAPTION)
                {
                    // Caption rows carry no value and are only shaded as titles.
                    cell.Style.BackColor = DCVisual.GridCell.COLOR_BACK_TITLE;
                }
                else
                {
                    // Visibility and editability depend on this mode's type value. Hidden values
                    // show blank, and only editable text cells can be edited in place.
                    bool isVisible = definition.IsVisible(modeName);
                    bool isEditable = isVisible && definition.IsEditable(modeName);
                    cell.Value = isVisible ? definition.ReplaceCommandToText(values_[mode][p], modeName, FsmParam.locale) : "";
                    cell.Style.BackColor = isEditable ? DCVisual.GridCell.COLOR_BACK_ENABLE : DCVisual.GridCell.COLOR_BACK_DISABLE;
                    cell.Style.ForeColor = isEditable ? DCVisual.GridCell.COLOR_FORE_ENABLE : DCVisual.GridCell.COLOR_FORE_DISABLE;
                    cell.ReadOnly = !isEditable || definition.type != ParameterDefinition.EnParamType.TYPE_STRING;
                }
            }
            if (isMemory_)
            {
                grid_.Rows[mode].Height = lines * DCVisual.GridCell.CELL_HEIGHT;
            }
        }

        // メモリの記録の値を心線ごとに分け（多心は "," 区切り）、エラーを数える
        private FiberData GetFiberData(int record, int param)
        {
            ParameterDefinition definition = table_[param].definition;
            string value = values_[record][param];
            // A null value gives no items, so the cell is blank and nothing counts as an error.
            string[] items = (value == null) ? new string[0] : value.Split(XMLTag.DELIMITER);
            FiberData fiber = new FiberData(items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                // Every parameter except the error code is converted with the record's own mode
                // name.
                if (definition.identifier != ID_ERROR)
                {
                    fiber.Data[i] = definition.ReplaceCommandToText(items[i], ModeName(record), FsmParam.locale);
                    continue;
                }
                // エラーコード：英語はそのまま、日本語は翻訳して表示（TabPageCameraImage と同じ）
                string text = (string)FsmText.errorInformationTable[items[i]];
                fiber.Data[i] = (FsmText.isJapanese && text != null && text != "") ? text : items[i];
                if (items[i] != ERROR_NONE)
                {
                    // After AddErr the newest error slot is ErrCount - 1, so Err keeps the shown
                    // texts in fiber order.
                    fiber.AddErr();
                    fiber.Err[fiber.ErrCount - 1] = fiber.Data[i];
                }
            }
            return fiber;
        }

        #endregion

        #region 編集

        void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Memory records are read-only, and clicks on headers (row -1) or on the title column
            // are ignored. Grid column c maps to mode c-1.
            if (isMemory_ || e.RowIndex < 0 || e.ColumnIndex < 1)
            {
                return;
            }
            EditCell(e.ColumnIndex - 1, e.RowIndex);
        }

        /// <summary>
        /// Edits one value the way its type asks: numbers with FormSliderInput, dates with
        /// FormDateInput, lists from a menu of the mode's values, texts in the cell itself.
        /// </summary>
        internal void EditCell(int mode, int param)
        {
            ParameterDefinition definition = table_[param].definition;
            string modeName = ModeName(mode);
            string value = values_[mode][param];
            // Values not received for this mode, hidden ones, and ones not editable under this
            // mode's type are left alone.
            if (value == null || !definition.IsVisible(modeName) || !definition.IsEditable(modeName))
            {
                return;
            }
            switch (definition.type)
            {
                case ParameterDefinition.EnParamType.TYPE_ABSOLUTE:
                case ParameterDefinition.EnParamType.TYPE_RELATIVE:
                    using (FormSliderInput slider = new FormSliderInput(definition, modeName, definition.ReplaceCommandToText(value, modeName, FsmParam.locale)))
                    {
                        // GetShowFlag can keep the dialog from opening at all, and only an OK
                        // result reaches SetText.
                        if (slider.GetShowFlag() && slider.ShowDialog(this) == DialogResult.OK)
                        {
                            SetText(mode, param, slider.resultValue);
                        }
                    }
                    break;
                case ParameterDefinition.EnParamType.TYPE_DATE:
                    // The calendar is limited to the definition's min and max.
                    using (FormDateInput calendar = new FormDateInput(definition.min, definition.max, definition.ReplaceValueToText(value, modeName)))
                    {
                        if (calendar.GetShowFlag() && calendar.ShowDialog(this) == DialogResult.OK)
                        {
                            SetText(mode, param, calendar.resultValue);
                        }
                    }
                    break;
                case ParameterDefinition.EnParamType.TYPE_ENUM:
                    // 言語は融着機のロケールの一覧、その他はモードの一覧
                    string[] list = definition.GetLanguageList(FsmParam.locale);
                    if (list.Length == 0)
                    {
                        list = definition.GetValueList(modeName);
                    }
                    cmsList_.Items.Clear();
                    foreach (string text in list)
                    {
                        // The menu is rebuilt on every edit, and each item's handler stores its
                        // own text through SetText.
                        cmsList_.Items.Add(text, null, delegate { SetText(mode, param, text); });
                    }
                    // The menu opens just under the edited cell, found with the settings layout
                    // (column mode+1, row param).
                    Rectangle rect = grid_.GetCellDisplayRectangle(mode + 1, param, false);
                    cmsList_.Show(grid_, rect.Left, rect.Bottom);
                    break;
                case ParameterDefinition.EnParamType.TYPE_STRING:
                    // Moving the current cell first makes BeginEdit act on this cell; the edit
                    // ends in grid_CellEndEdit.
                    grid_.CurrentCell = grid_[mode + 1, param];
                    grid_.BeginEdit(true);
                    break;
            }
        }

        void grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Only settings text cells are ever put into edit mode, so column and row map back to
            // mode and parameter as in a double click.
            SetText(e.ColumnIndex - 1, e.RowIndex, Convert.ToString(grid_[e.ColumnIndex, e.RowIndex].Value));
        }

        // 表示用テキストをコマンド形式にして保持する。長すぎる文字列は受け付けない。
        // モードの種類を変えると、確認のうえモードの全パラメータを新しい種類の初期値にする。
        private void SetText(int mode, int param, string text)
        {
            ParameterDefinition definition = table_[param].definition;
            string command = definition.ReplaceTextToCommand(text, ModeName(mode));
            bool isRefused = false;
            // Too-long text is refused, and the ShowMode call below redraws the stored value over
            // what was typed.
            if (definition.type == ParameterDefinition.EnParamType.TYPE_STRING && text.Length > FsmConst.KEY_WORD_LENGTH)
            {
                FsmText.ShowErrorMessage(FsmText.ERROR_STRING_LENGTH(FsmConst.KEY_WORD_LENGTH), "Data Connection");
                isRefused = true;
            }
            else if (param == typeIndex_ && command != values_[mode][param])
            {
                // Only a real change of the type parameter reaches here. Declining the question
                // keeps the old type and all other values.
                isRefused = !FsmText.ShowQuestionMessage(FsmText.MESSAGE_RESET_ALL_PARAMETER, "Data Connection");
                for (int p = 0; !isRefused && p < table_.Count; p++)
                {
                    ParameterDefinition other = table_[p].definition;
                    // Initials are looked up and converted with the new type's command as the mode
                    // name. An empty initial leaves that parameter as it was, so choosing a new
                    // fiber type resets only the parameters that have an initial for it.
                    string initial = other.GetInitial(command);
                    if (p != param && initial != "")
                    {
                        values_[mode][p] = other.ReplaceTextToCommand(initial, command);
                    }
                }
            }
            // The changed value is stored last, after the other parameters were reset under the
            // new type.
            if (!isRefused)
            {
                values_[mode][param] = command;
            }
            // Always redraws, so a refused edit puts the previous text back in the cell.
            ShowMode(mode);
        }

        #endregion

        //バインド
        private void TabPageParameter_Resize(object sender, EventArgs e)
        {
            pnlMain_.Location = DCVisual.Tab.ADJUST_LODATION_PANEL;
            // The panel follows the tab size. The button strip takes the band above the grid, as
            // tall as the grid's top offset, and the grid fills the rest.
            pnlMain_.Size = this.Size + DCVisual.Tab.ADJUST_SIZE_PANEL;
            // ボタンはグリッドの上の帯に右寄せで並ぶ
            buttonPanel_.Location = DCVisual.Tab.ADJUST_LODATION_BUTTON_PANEL;
            buttonPanel_.Size = new Size(pnlMain_.Width, DCVisual.Tab.ADJUST_LODATION_GRID.Y);
            grid_.Location = DCVisual.Tab.ADJUST_LODATION_GRID;
            grid_.Size = pnlMain_.Size - new Size(0, grid_.Top) + DCVisual.Tab.ADJUST_SIZE_GRID;
        }
    }
}
