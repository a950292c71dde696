/*
 * Shows a month calendar as a date-picker dialog. The constructor sets the allowed range from
 * yyyyMMdd integers and parses the starting value. Load then selects that date, and choosing a
 * date or pressing Enter closes the dialog with DialogResult.OK. Callers read resultValue
 * afterwards, and GetShowFlag tells them whether the starting value lies within the range.
 */
using System;
using System.Windows.Forms;

namespace DATACONNECTION
{
    public partial class FormDateInput : Form
    {
        /// <summary>
        /// In a custom format, '/' is the culture's date separator, so the result uses a literal
        /// slash only where that separator is a slash.
        /// </summary>
        public string resultValue { get { return mCld.SelectionStart.ToString("yyyy/MM/dd"); } }

        public DateTime currentValue_;

        public FormDateInput(int min, int max, string value)
        {
            this.InitializeComponent();
            this.Load += new EventHandler(FormCalender_Load);
            this.mCld.DateSelected += new DateRangeEventHandler(cld_DateSelected);
            this.mCld.KeyDown += new KeyEventHandler(cld_KeyDown);
            this.mCld.MinDate = IntToDateTime(min);
            this.mCld.MaxDate = IntToDateTime(max);
            // DateTime.Parse throws if value is not date text readable in the current culture.
            currentValue_ = DateTime.Parse(value);
            this.mCld.MaxSelectionCount = 1;
         }

        /// <summary>
        /// Show flag by min and max value
        /// </summary>
        /// <returns></returns>
        public bool GetShowFlag()
        {
            int dt = DateTimeToInt(this.currentValue_);
            // The dates are compared as yyyyMMdd integers, so the time of day is ignored and both
            // bounds are inclusive.
            return (DateTimeToInt(this.mCld.MinDate) <= dt) && (dt <= DateTimeToInt(this.mCld.MaxDate));
        }

        private void FormCalender_Load(object sender, EventArgs e)
        {
            this.mCld.SetDate(this.currentValue_);
            this.Width = this.mCld.Width + 20;
            this.Height = this.mCld.Height + 35;
        }

        private void cld_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode != Keys.Return)
                return;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cld_DateSelected(object sender, DateRangeEventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        static private DateTime IntToDateTime(int intDate)
        {
            // The insert at index 6 happens before the one at index 4, so the first insert does
            // not shift the second position, and the eight digits become yyyy/MM/dd. Input with
            // fewer digits fails.
            return DateTime.Parse(intDate.ToString().Insert(6, "/").Insert(4, "/"));
        }

        static private int DateTimeToInt(DateTime date)
        {
            return int.Parse(date.ToString("yyyyMMdd"));
        }
    }
}
