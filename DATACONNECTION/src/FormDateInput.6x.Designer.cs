namespace DATACONNECTION
{
    partial class FormDateInput
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
    }
}
