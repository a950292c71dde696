/*
 * Shows a calendar dialog for picking one day between two yyyyMMdd integer bounds, starting from a
 * date given as text. The constructor sets the bounds and the start value, and the Load handler
 * moves the calendar to that start date. Choosing a day or pressing Enter closes the form with
 * DialogResult.OK, after which resultValue gives the choice. GetShowFlag lets the caller check
 * beforehand that the start value lies inside the bounds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DATACONNECTION
{
    public class FormDateInput : Form
    {
        public string resultValue
        {
            // The / in this format is replaced by the current culture's date separator, so the
            // text is not always slash-separated.
            get { return this.mCld.SelectionStart.ToString("yyyy/MM/dd"); }
        }
        public DateTime currentValue_;

        public FormDateInput(int min, int max, string value)
        {
            InitializeComponent();
            this.Load += new EventHandler(FormCalender_Load);
            this.mCld.DateSelected += new DateRangeEventHandler(cld_DateSelected);
            this.mCld.KeyDown += new KeyEventHandler(cld_KeyDown);
            this.mCld.MinDate = IntToDateTime(min);
            this.mCld.MaxDate = IntToDateTime(max);
            // DateTime.Parse throws if value is not a readable date.
            this.currentValue_ = DateTime.Parse(value);
            this.mCld.MaxSelectionCount = 1;
        }

        public bool GetShowFlag()
        {
            int val = DateTimeToInt(this.currentValue_);
            // Comparing yyyyMMdd integers compares whole days, so any time of day on currentValue_
            // is ignored.
            return (DateTimeToInt(this.mCld.MinDate) <= val) && (val <= DateTimeToInt(this.mCld.MaxDate));
        }
        private void FormCalender_Load(object sender, EventArgs e)
        {
            mCld.SetDate(this.currentValue_);
            // The extra width and height leave room for the form's border and caption around the
            // calendar.
            this.Width = mCld.Width + 20;
            this.Height = mCld.Height + 35;
        }
        private void cld_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cld_DateSelected(object sender, DateRangeEventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private static DateTime IntToDateTime(int intDate)
        {
            // Inserting at index 6 before index 4 keeps index 6 between month and day. An
            // eight-digit yyyyMMdd number therefore becomes yyyy/MM/dd.
            return DateTime.Parse(intDate.ToString().Insert(6, "/").Insert(4, "/"));
        }
        private static int DateTimeToInt(DateTime date)
        {
            return int.Parse(date.ToString("yyyyMMdd"));
        }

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
            this.mCld = new System.Windows.Forms.MonthCalendar();
            this.SuspendLayout();
            // 
            // mCld
            // 
            this.mCld.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mCld.Location = new System.Drawing.Point(7, 2);
            this.mCld.Margin = new System.Windows.Forms.Padding(22, 20, 22, 20);
            this.mCld.Name = "mCld";
            this.mCld.TabIndex = 0;
            // 
            // FormCalender
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(14F, 27F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(159, 208);
            this.Controls.Add(this.mCld);
            this.Font = new System.Drawing.Font("MS UI Gothic", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.MaximizeBox = false;
            this.Name = "FormCalender";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Calender";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.MonthCalendar mCld;
        private System.ComponentModel.IContainer components = null;

        #endregion
    }
}
