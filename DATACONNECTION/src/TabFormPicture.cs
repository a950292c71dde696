/*
 * Builds a fixed picture-browsing layout. A bordered, auto-scrolling panel stacks eight identical
 * entry panels, and a row beneath it holds a load button, a caption and a text box, all inside one
 * main panel. The constructor's single call to InitializeComponent creates every control, suspends
 * layout while sizes and positions are set, then resumes it; the form has no other behaviour of
 * its own. Dispose releases the optional component container before handing off to the base form.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DATACONNECTION

{
    /// <summary>
    /// Eight fixed entries built from the same set of controls, told apart by a two-digit suffix.
    /// </summary>
    public class TabFormPicture : Form
    {
        #region フィールド
        
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The scrolling area is 708 by 351 at y 3, so its bottom edge sits at 354, just above the
        /// controls row that starts at y 360.
        /// </summary>
        private System.Windows.Forms.Panel pnlPicture;
        /// <summary>
        /// In each entry the two 210-by-280 pictures sit side by side at x 11 and x 235, leaving a
        /// 14-pixel gap, and the list column starts at x 459.
        /// </summary>
        private System.Windows.Forms.PictureBox pbX01;
        private System.Windows.Forms.PictureBox pbY01;
        private System.Windows.Forms.Panel pnl01;
        /// <summary>
        /// Each list box starts with one empty-string item, so Items.Count is 1 before any data is
        /// added.
        /// </summary>
        private System.Windows.Forms.ListBox lsb01;
        private System.Windows.Forms.Label lblDay01;
        /// <summary>
        /// Each number header is 434 wide from x 11 and ends at 445, spanning both pictures (11 to
        /// 221 and 235 to 445); the day header sits above the list column.
        /// </summary>
        private System.Windows.Forms.Label lblNo01;
        private System.Windows.Forms.Panel pnl02;
        private System.Windows.Forms.ListBox lsb02;
        private System.Windows.Forms.Label lblDay02;
        private System.Windows.Forms.Label lblNo02;
        private System.Windows.Forms.PictureBox pbX02;
        private System.Windows.Forms.PictureBox pbY02;
        private System.Windows.Forms.Panel pnl04;
        private System.Windows.Forms.ListBox lsb04;
        private System.Windows.Forms.Label lblDay04;
        private System.Windows.Forms.Label lblNo04;
        private System.Windows.Forms.PictureBox pbX04;
        private System.Windows.Forms.PictureBox pbY04;
        private System.Windows.Forms.Panel pnl03;
        private System.Windows.Forms.ListBox lsb03;
        private System.Windows.Forms.Label lblDay03;
        private System.Windows.Forms.Label lblNo03;
        private System.Windows.Forms.PictureBox pbX03;
        private System.Windows.Forms.PictureBox pbY03;
        private System.Windows.Forms.Panel pnl08;
        private System.Windows.Forms.ListBox lsb08;
        private System.Windows.Forms.Label lblDay08;
        private System.Windows.Forms.Label lblNo08;
        private System.Windows.Forms.PictureBox pbX08;
        private System.Windows.Forms.PictureBox pbY08;
        private System.Windows.Forms.Panel pnl07;
        private System.Windows.Forms.ListBox lsb07;
        private System.Windows.Forms.Label lblDay07;
        private System.Windows.Forms.Label lblNo07;
        private System.Windows.Forms.PictureBox pbX07;
        private System.Windows.Forms.PictureBox pbY07;
        private System.Windows.Forms.Panel pnl05;
        private System.Windows.Forms.Panel pnl06;
        private System.Windows.Forms.ListBox lsb06;
        private System.Windows.Forms.Label lblDay06;
        private System.Windows.Forms.Label lblNo06;
        private System.Windows.Forms.PictureBox pbX06;
        private System.Windows.Forms.PictureBox pbY06;
        private System.Windows.Forms.ListBox lsb05;
        private System.Windows.Forms.Label lblDay05;
        private System.Windows.Forms.Label lblNo05;
        private System.Windows.Forms.PictureBox pbX05;
        private System.Windows.Forms.PictureBox pbY05;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Button btnLoad;
        /// <summary>
        /// Starting at x 179 and 529 wide, the box ends at 708, lining up with the right edge of
        /// the scrolling area.
        /// </summary>
        private System.Windows.Forms.TextBox txtBoxNo;
        private System.Windows.Forms.Label lblNo;

        /// <summary>
        /// Only the first entry has this notice. It starts hidden, and it is added first to pnl01
        /// so that it draws above both pictures it covers.
        /// </summary>
        private System.Windows.Forms.Label lblNoImage;
        

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TabFormPicture()
        {
            // 初期化
            InitializeComponent();
        }
        #endregion

        #region メソッド

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null unless set elsewhere.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call disposes the form and the child controls that InitializeComponent
            // added to it.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Entry panels step down by 327 pixels (324 high plus a 3-pixel gap): 3, 330, 657 and so
        /// on, to 2292 for the eighth. The 351-pixel-high scrolling area shows about one entry at a
        /// time, and AutoScroll reaches the rest. A new entry must keep this spacing or it will
        /// overlap its neighbours.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlPicture = new System.Windows.Forms.Panel();
            this.pnl07 = new System.Windows.Forms.Panel();
            this.lsb07 = new System.Windows.Forms.ListBox();
            this.lblDay07 = new System.Windows.Forms.Label();
            this.lblNo07 = new System.Windows.Forms.Label();
            this.pbX07 = new System.Windows.Forms.PictureBox();
            this.pbY07 = new System.Windows.Forms.PictureBox();
            this.pnl03 = new System.Windows.Forms.Panel();
            this.lsb03 = new System.Windows.Forms.ListBox();
            this.lblDay03 = new System.Windows.Forms.Label();
            this.lblNo03 = new System.Windows.Forms.Label();
            this.pbX03 = new System.Windows.Forms.PictureBox();
            this.pbY03 = new System.Windows.Forms.PictureBox();
            this.pnl05 = new System.Windows.Forms.Panel();
            this.lsb05 = new System.Windows.Forms.ListBox();
            this.lblDay05 = new System.Windows.Forms.Label();
            this.lblNo05 = new System.Windows.Forms.Label();
            this.pbX05 = new System.Windows.Forms.PictureBox();
            this.pbY05 = new System.Windows.Forms.PictureBox();
            this.pnl04 = new System.Windows.Forms.Panel();
            this.lsb04 = new System.Windows.Forms.ListBox();
            this.lblDay04 = new System.Windows.Forms.Label();
            this.lblNo04 = new System.Windows.Forms.Label();
            this.pbX04 = new System.Windows.Forms.PictureBox();
            this.pbY04 = new System.Windows.Forms.PictureBox();
            this.pnl02 = new System.Windows.Forms.Panel();
            this.lsb02 = new System.Windows.Forms.ListBox();
            this.lblDay02 = new System.Windows.Forms.Label();
            this.lblNo02 = new System.Windows.Forms.Label();
            this.pbX02 = new System.Windows.Forms.PictureBox();
            this.pbY02 = new System.Windows.Forms.PictureBox();
            this.pnl06 = new System.Windows.Forms.Panel();
            this.lsb06 = new System.Windows.Forms.ListBox();
            this.lblDay06 = new System.Windows.Forms.Label();
            this.lblNo06 = new System.Windows.Forms.Label();
            this.pbX06 = new System.Windows.Forms.PictureBox();
            this.pbY06 = new System.Windows.Forms.PictureBox();
            this.pnl08 = new System.Windows.Forms.Panel();
            this.lsb08 = new System.Windows.Forms.ListBox();
            this.lblDay08 = new System.Windows.Forms.Label();
            this.lblNo08 = new System.Windows.Forms.Label();
            this.pbX08 = new System.Windows.Forms.PictureBox();
            this.pbY08 = new System.Windows.Forms.PictureBox();
            this.pnl01 = new System.Windows.Forms.Panel();
            this.lblNoImage = new System.Windows.Forms.Label();
            this.lsb01 = new System.Windows.Forms.ListBox();
            this.lblDay01 = new System.Windows.Forms.Label();
            this.lblNo01 = new System.Windows.Forms.Label();
            this.pbX01 = new System.Windows.Forms.PictureBox();
            this.pbY01 = new System.Windows.Forms.PictureBox();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.txtBoxNo = new System.Windows.Forms.TextBox();
            this.lblNo = new System.Windows.Forms.Label();
            this.btnLoad = new System.Windows.Forms.Button();
            this.pnlPicture.SuspendLayout();
            this.pnl07.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbX07)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbY07)).BeginInit();
            this.pnl03.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbX03)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbY03)).BeginInit();
            this.pnl05.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbX05)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbY05)).BeginInit();
            this.pnl04.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbX04)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbY04)).BeginInit();
            this.pnl02.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbX02)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbY02)).BeginInit();
            this.pnl06.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbX06)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbY06)).BeginInit();
            this.pnl08.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbX08)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbY08)).BeginInit();
            this.pnl01.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbX01)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbY01)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPicture
            // 
            this.pnlPicture.AutoScroll = true;
            this.pnlPicture.BackColor = System.Drawing.SystemColors.Control;
            this.pnlPicture.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlPicture.Controls.Add(this.pnl07);
            this.pnlPicture.Controls.Add(this.pnl03);
            this.pnlPicture.Controls.Add(this.pnl05);
            this.pnlPicture.Controls.Add(this.pnl04);
            this.pnlPicture.Controls.Add(this.pnl02);
            this.pnlPicture.Controls.Add(this.pnl06);
            this.pnlPicture.Controls.Add(this.pnl08);
            this.pnlPicture.Controls.Add(this.pnl01);
            this.pnlPicture.Location = new System.Drawing.Point(0, 3);
            this.pnlPicture.Name = "pnlPicture";
            this.pnlPicture.Size = new System.Drawing.Size(708, 351);
            this.pnlPicture.TabIndex = 0;
            // 
            // pnl07
            // 
            this.pnl07.Controls.Add(this.lsb07);
            this.pnl07.Controls.Add(this.lblDay07);
            this.pnl07.Controls.Add(this.lblNo07);
            this.pnl07.Controls.Add(this.pbX07);
            this.pnl07.Controls.Add(this.pbY07);
            this.pnl07.Location = new System.Drawing.Point(3, 1965);
            this.pnl07.Name = "pnl07";
            this.pnl07.Size = new System.Drawing.Size(681, 324);
            this.pnl07.TabIndex = 9;
            // 
            // lsb07
            // 
            this.lsb07.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lsb07.FormattingEnabled = true;
            this.lsb07.ItemHeight = 15;
            this.lsb07.Items.AddRange(new object[] {
            ""});
            this.lsb07.Location = new System.Drawing.Point(459, 37);
            this.lsb07.Name = "lsb07";
            this.lsb07.Size = new System.Drawing.Size(210, 274);
            this.lsb07.TabIndex = 5;
            // 
            // lblDay07
            // 
            this.lblDay07.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDay07.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDay07.Location = new System.Drawing.Point(459, 11);
            this.lblDay07.Name = "lblDay07";
            this.lblDay07.Size = new System.Drawing.Size(210, 23);
            this.lblDay07.TabIndex = 4;
            this.lblDay07.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNo07
            // 
            this.lblNo07.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblNo07.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNo07.Location = new System.Drawing.Point(11, 11);
            this.lblNo07.Name = "lblNo07";
            this.lblNo07.Size = new System.Drawing.Size(434, 23);
            this.lblNo07.TabIndex = 3;
            this.lblNo07.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbX07
            // 
            this.pbX07.Location = new System.Drawing.Point(11, 37);
            this.pbX07.Name = "pbX07";
            this.pbX07.Size = new System.Drawing.Size(210, 280);
            this.pbX07.TabIndex = 0;
            this.pbX07.TabStop = false;
            // 
            // pbY07
            // 
            this.pbY07.Location = new System.Drawing.Point(235, 37);
            this.pbY07.Name = "pbY07";
            this.pbY07.Size = new System.Drawing.Size(210, 280);
            this.pbY07.TabIndex = 2;
            this.pbY07.TabStop = false;
            // 
            // pnl03
            // 
            this.pnl03.Controls.Add(this.lsb03);
            this.pnl03.Controls.Add(this.lblDay03);
            this.pnl03.Controls.Add(this.lblNo03);
            this.pnl03.Controls.Add(this.pbX03);
            this.pnl03.Controls.Add(this.pbY03);
            this.pnl03.Location = new System.Drawing.Point(3, 657);
            this.pnl03.Name = "pnl03";
            this.pnl03.Size = new System.Drawing.Size(681, 324);
            this.pnl03.TabIndex = 5;
            // 
            // lsb03
            // 
            this.lsb03.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lsb03.FormattingEnabled = true;
            this.lsb03.ItemHeight = 15;
            this.lsb03.Items.AddRange(new object[] {
            ""});
            this.lsb03.Location = new System.Drawing.Point(459, 37);
            this.lsb03.Name = "lsb03";
            this.lsb03.Size = new System.Drawing.Size(210, 274);
            this.lsb03.TabIndex = 5;
            // 
            // lblDay03
            // 
            this.lblDay03.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDay03.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDay03.Location = new System.Drawing.Point(459, 11);
            this.lblDay03.Name = "lblDay03";
            this.lblDay03.Size = new System.Drawing.Size(210, 23);
            this.lblDay03.TabIndex = 4;
            this.lblDay03.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNo03
            // 
            this.lblNo03.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblNo03.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNo03.Location = new System.Drawing.Point(11, 11);
            this.lblNo03.Name = "lblNo03";
            this.lblNo03.Size = new System.Drawing.Size(434, 23);
            this.lblNo03.TabIndex = 3;
            this.lblNo03.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbX03
            // 
            this.pbX03.Location = new System.Drawing.Point(11, 37);
            this.pbX03.Name = "pbX03";
            this.pbX03.Size = new System.Drawing.Size(210, 280);
            this.pbX03.TabIndex = 0;
            this.pbX03.TabStop = false;
            // 
            // pbY03
            // 
            this.pbY03.Location = new System.Drawing.Point(235, 37);
            this.pbY03.Name = "pbY03";
            this.pbY03.Size = new System.Drawing.Size(210, 280);
            this.pbY03.TabIndex = 2;
            this.pbY03.TabStop = false;
            // 
            // pnl05
            // 
            this.pnl05.Controls.Add(this.lsb05);
            this.pnl05.Controls.Add(this.lblDay05);
            this.pnl05.Controls.Add(this.lblNo05);
            this.pnl05.Controls.Add(this.pbX05);
            this.pnl05.Controls.Add(this.pbY05);
            this.pnl05.Location = new System.Drawing.Point(3, 1311);
            this.pnl05.Name = "pnl05";
            this.pnl05.Size = new System.Drawing.Size(681, 324);
            this.pnl05.TabIndex = 7;
            // 
            // lsb05
            // 
            this.lsb05.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lsb05.FormattingEnabled = true;
            this.lsb05.ItemHeight = 15;
            this.lsb05.Items.AddRange(new object[] {
            ""});
            this.lsb05.Location = new System.Drawing.Point(459, 37);
            this.lsb05.Name = "lsb05";
            this.lsb05.Size = new System.Drawing.Size(210, 274);
            this.lsb05.TabIndex = 5;
            // 
            // lblDay05
            // 
            this.lblDay05.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDay05.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDay05.Location = new System.Drawing.Point(459, 11);
            this.lblDay05.Name = "lblDay05";
            this.lblDay05.Size = new System.Drawing.Size(210, 23);
            this.lblDay05.TabIndex = 4;
            this.lblDay05.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNo05
            // 
            this.lblNo05.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblNo05.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNo05.Location = new System.Drawing.Point(11, 11);
            this.lblNo05.Name = "lblNo05";
            this.lblNo05.Size = new System.Drawing.Size(434, 23);
            this.lblNo05.TabIndex = 3;
            this.lblNo05.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbX05
            // 
            this.pbX05.Location = new System.Drawing.Point(11, 37);
            this.pbX05.Name = "pbX05";
            this.pbX05.Size = new System.Drawing.Size(210, 280);
            this.pbX05.TabIndex = 0;
            this.pbX05.TabStop = false;
            // 
            // pbY05
            // 
            this.pbY05.Location = new System.Drawing.Point(235, 37);
            this.pbY05.Name = "pbY05";
            this.pbY05.Size = new System.Drawing.Size(210, 280);
            this.pbY05.TabIndex = 2;
            this.pbY05.TabStop = false;
            // 
            // pnl04
            // 
            this.pnl04.Controls.Add(this.lsb04);
            this.pnl04.Controls.Add(this.lblDay04);
            this.pnl04.Controls.Add(this.lblNo04);
            this.pnl04.Controls.Add(this.pbX04);
            this.pnl04.Controls.Add(this.pbY04);
            this.pnl04.Location = new System.Drawing.Point(3, 984);
            this.pnl04.Name = "pnl04";
            this.pnl04.Size = new System.Drawing.Size(681, 324);
            this.pnl04.TabIndex = 6;
            // 
            // lsb04
            // 
            this.lsb04.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lsb04.FormattingEnabled = true;
            this.lsb04.ItemHeight = 15;
            this.lsb04.Items.AddRange(new object[] {
            ""});
            this.lsb04.Location = new System.Drawing.Point(459, 37);
            this.lsb04.Name = "lsb04";
            this.lsb04.Size = new System.Drawing.Size(210, 274);
            this.lsb04.TabIndex = 5;
            // 
            // lblDay04
            // 
            this.lblDay04.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDay04.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDay04.Location = new System.Drawing.Point(459, 11);
            this.lblDay04.Name = "lblDay04";
            this.lblDay04.Size = new System.Drawing.Size(210, 23);
            this.lblDay04.TabIndex = 4;
            this.lblDay04.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNo04
            // 
            this.lblNo04.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblNo04.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNo04.Location = new System.Drawing.Point(11, 11);
            this.lblNo04.Name = "lblNo04";
            this.lblNo04.Size = new System.Drawing.Size(434, 23);
            this.lblNo04.TabIndex = 3;
            this.lblNo04.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbX04
            // 
            this.pbX04.Location = new System.Drawing.Point(11, 37);
            this.pbX04.Name = "pbX04";
            this.pbX04.Size = new System.Drawing.Size(210, 280);
            this.pbX04.TabIndex = 0;
            this.pbX04.TabStop = false;
            // 
            // pbY04
            // 
            this.pbY04.Location = new System.Drawing.Point(235, 37);
            this.pbY04.Name = "pbY04";
            this.pbY04.Size = new System.Drawing.Size(210, 280);
            this.pbY04.TabIndex = 2;
            this.pbY04.TabStop = false;
            // 
            // pnl02
            // 
            this.pnl02.Controls.Add(this.lsb02);
            this.pnl02.Controls.Add(this.lblDay02);
            this.pnl02.Controls.Add(this.lblNo02);
            this.pnl02.Controls.Add(this.pbX02);
            this.pnl02.Controls.Add(this.pbY02);
            this.pnl02.Location = new System.Drawing.Point(3, 330);
            this.pnl02.Name = "pnl02";
            this.pnl02.Size = new System.Drawing.Size(681, 324);
            this.pnl02.TabIndex = 4;
            // 
            // lsb02
            // 
            this.lsb02.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lsb02.FormattingEnabled = true;
            this.lsb02.ItemHeight = 15;
            this.lsb02.Items.AddRange(new object[] {
            ""});
            this.lsb02.Location = new System.Drawing.Point(459, 37);
            this.lsb02.Name = "lsb02";
            this.lsb02.Size = new System.Drawing.Size(210, 274);
            this.lsb02.TabIndex = 5;
            // 
            // lblDay02
            // 
            this.lblDay02.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDay02.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDay02.Location = new System.Drawing.Point(459, 11);
            this.lblDay02.Name = "lblDay02";
            this.lblDay02.Size = new System.Drawing.Size(210, 23);
            this.lblDay02.TabIndex = 4;
            this.lblDay02.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNo02
            // 
            this.lblNo02.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblNo02.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNo02.Location = new System.Drawing.Point(11, 11);
            this.lblNo02.Name = "lblNo02";
            this.lblNo02.Size = new System.Drawing.Size(434, 23);
            this.lblNo02.TabIndex = 3;
            this.lblNo02.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbX02
            // 
            this.pbX02.Location = new System.Drawing.Point(11, 37);
            this.pbX02.Name = "pbX02";
            this.pbX02.Size = new System.Drawing.Size(210, 280);
            this.pbX02.TabIndex = 0;
            this.pbX02.TabStop = false;
            // 
            // pbY02
            // 
            this.pbY02.Location = new System.Drawing.Point(235, 37);
            this.pbY02.Name = "pbY02";
            this.pbY02.Size = new System.Drawing.Size(210, 280);
            this.pbY02.TabIndex = 2;
            this.pbY02.TabStop = false;
            // 
            // pnl06
            // 
            this.pnl06.Controls.Add(this.lsb06);
            this.pnl06.Controls.Add(this.lblDay06);
            this.pnl06.Controls.Add(this.lblNo06);
            this.pnl06.Controls.Add(this.pbX06);
            this.pnl06.Controls.Add(this.pbY06);
            this.pnl06.Location = new System.Drawing.Point(3, 1638);
            this.pnl06.Name = "pnl06";
            this.pnl06.Size = new System.Drawing.Size(681, 324);
            this.pnl06.TabIndex = 8;
            // 
            // lsb06
            // 
            this.lsb06.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lsb06.FormattingEnabled = true;
            this.lsb06.ItemHeight = 15;
            this.lsb06.Items.AddRange(new object[] {
            ""});
            this.lsb06.Location = new System.Drawing.Point(459, 37);
            this.lsb06.Name = "lsb06";
            this.lsb06.Size = new System.Drawing.Size(210, 274);
            this.lsb06.TabIndex = 5;
            // 
            // lblDay06
            // 
            this.lblDay06.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDay06.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDay06.Location = new System.Drawing.Point(459, 11);
            this.lblDay06.Name = "lblDay06";
            this.lblDay06.Size = new System.Drawing.Size(210, 23);
            this.lblDay06.TabIndex = 4;
            this.lblDay06.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNo06
            // 
            this.lblNo06.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblNo06.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNo06.Location = new System.Drawing.Point(11, 11);
            this.lblNo06.Name = "lblNo06";
            this.lblNo06.Size = new System.Drawing.Size(434, 23);
            this.lblNo06.TabIndex = 3;
            this.lblNo06.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbX06
            // 
            this.pbX06.Location = new System.Drawing.Point(11, 37);
            this.pbX06.Name = "pbX06";
            this.pbX06.Size = new System.Drawing.Size(210, 280);
            this.pbX06.TabIndex = 0;
            this.pbX06.TabStop = false;
            // 
            // pbY06
            // 
            this.pbY06.Location = new System.Drawing.Point(235, 37);
            this.pbY06.Name = "pbY06";
            this.pbY06.Size = new System.Drawing.Size(210, 280);
            this.pbY06.TabIndex = 2;
            this.pbY06.TabStop = false;
            // 
            // pnl08
            // 
            this.pnl08.Controls.Add(this.lsb08);
            this.pnl08.Controls.Add(this.lblDay08);
            this.pnl08.Controls.Add(this.lblNo08);
            this.pnl08.Controls.Add(this.pbX08);
            this.pnl08.Controls.Add(this.pbY08);
            this.pnl08.Location = new System.Drawing.Point(3, 2292);
            this.pnl08.Name = "pnl08";
            this.pnl08.Size = new System.Drawing.Size(681, 324);
            this.pnl08.TabIndex = 10;
            // 
            // lsb08
            // 
            this.lsb08.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lsb08.FormattingEnabled = true;
            this.lsb08.ItemHeight = 15;
            this.lsb08.Items.AddRange(new object[] {
            ""});
            this.lsb08.Location = new System.Drawing.Point(459, 37);
            this.lsb08.Name = "lsb08";
            this.lsb08.Size = new System.Drawing.Size(210, 274);
            this.lsb08.TabIndex = 5;
            // 
            // lblDay08
            // 
            this.lblDay08.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDay08.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDay08.Location = new System.Drawing.Point(459, 11);
            this.lblDay08.Name = "lblDay08";
            this.lblDay08.Size = new System.Drawing.Size(210, 23);
            this.lblDay08.TabIndex = 4;
            this.lblDay08.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNo08
            // 
            this.lblNo08.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblNo08.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNo08.Location = new System.Drawing.Point(11, 11);
            this.lblNo08.Name = "lblNo08";
            this.lblNo08.Size = new System.Drawing.Size(434, 23);
            this.lblNo08.TabIndex = 3;
            this.lblNo08.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbX08
            // 
            this.pbX08.Location = new System.Drawing.Point(11, 37);
            this.pbX08.Name = "pbX08";
            this.pbX08.Size = new System.Drawing.Size(210, 280);
            this.pbX08.TabIndex = 0;
            this.pbX08.TabStop = false;
            // 
            // pbY08
            // 
            this.pbY08.Location = new System.Drawing.Point(235, 37);
            this.pbY08.Name = "pbY08";
            this.pbY08.Size = new System.Drawing.Size(210, 280);
            this.pbY08.TabIndex = 2;
            this.pbY08.TabStop = false;
            // 
            // pnl01
            // 
            this.pnl01.Controls.Add(this.lblNoImage);
            this.pnl01.Controls.Add(this.lsb01);
            this.pnl01.Controls.Add(this.lblDay01);
            this.pnl01.Controls.Add(this.lblNo01);
            this.pnl01.Controls.Add(this.pbX01);
            this.pnl01.Controls.Add(this.pbY01);
            this.pnl01.Location = new System.Drawing.Point(3, 3);
            this.pnl01.Name = "pnl01";
            this.pnl01.Size = new System.Drawing.Size(681, 324);
            this.pnl01.TabIndex = 3;
            // 
            // lblNoImage
            // 
            this.lblNoImage.BackColor = System.Drawing.Color.AliceBlue;
            this.lblNoImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblNoImage.Font = new System.Drawing.Font("Arial", 26.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNoImage.Location = new System.Drawing.Point(57, 108);
            this.lblNoImage.Name = "lblNoImage";
            this.lblNoImage.Size = new System.Drawing.Size(342, 120);
            this.lblNoImage.TabIndex = 6;
            this.lblNoImage.Text = "No Image";
            this.lblNoImage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblNoImage.Visible = false;
            // 
            // lsb01
            // 
            this.lsb01.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lsb01.FormattingEnabled = true;
            this.lsb01.ItemHeight = 15;
            this.lsb01.Items.AddRange(new object[] {
            ""});
            this.lsb01.Location = new System.Drawing.Point(459, 37);
            this.lsb01.Name = "lsb01";
            this.lsb01.Size = new System.Drawing.Size(210, 274);
            this.lsb01.TabIndex = 5;
            // 
            // lblDay01
            // 
            this.lblDay01.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDay01.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDay01.Location = new System.Drawing.Point(459, 11);
            this.lblDay01.Name = "lblDay01";
            this.lblDay01.Size = new System.Drawing.Size(210, 23);
            this.lblDay01.TabIndex = 4;
            this.lblDay01.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblNo01
            // 
            this.lblNo01.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblNo01.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNo01.Location = new System.Drawing.Point(11, 11);
            this.lblNo01.Name = "lblNo01";
            this.lblNo01.Size = new System.Drawing.Size(434, 23);
            this.lblNo01.TabIndex = 3;
            this.lblNo01.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbX01
            // 
            this.pbX01.Location = new System.Drawing.Point(11, 37);
            this.pbX01.Name = "pbX01";
            this.pbX01.Size = new System.Drawing.Size(210, 280);
            this.pbX01.TabIndex = 0;
            this.pbX01.TabStop = false;
            // 
            // pbY01
            // 
            this.pbY01.Location = new System.Drawing.Point(235, 37);
            this.pbY01.Name = "pbY01";
            this.pbY01.Size = new System.Drawing.Size(210, 280);
            this.pbY01.TabIndex = 2;
            this.pbY01.TabStop = false;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.txtBoxNo);
            this.pnlMain.Controls.Add(this.lblNo);
            this.pnlMain.Controls.Add(this.btnLoad);
            this.pnlMain.Controls.Add(this.pnlPicture);
            this.pnlMain.Location = new System.Drawing.Point(12, 12);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(877, 497);
            this.pnlMain.TabIndex = 1;
            // 
            // txtBoxNo
            // 
            this.txtBoxNo.Location = new System.Drawing.Point(179, 366);
            this.txtBoxNo.Name = "txtBoxNo";
            this.txtBoxNo.Size = new System.Drawing.Size(529, 19);
            this.txtBoxNo.TabIndex = 3;
            // 
            // lblNo
            // 
            this.lblNo.AutoSize = true;
            this.lblNo.Location = new System.Drawing.Point(148, 369);
            this.lblNo.Name = "lblNo";
            this.lblNo.Size = new System.Drawing.Size(25, 12);
            this.lblNo.TabIndex = 2;
            this.lblNo.Text = "No：";
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(5, 360);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(118, 31);
            this.btnLoad.TabIndex = 1;
            this.btnLoad.Text = "ImageLoad";
            this.btnLoad.UseVisualStyleBackColor = true;
            // 
            // TabFormPicture
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(982, 559);
            this.Controls.Add(this.pnlMain);
            this.Name = "TabFormPicture";
            this.Text = "FormPicture";
            this.pnlPicture.ResumeLayout(false);
            this.pnl07.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbX07)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbY07)).EndInit();
            this.pnl03.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbX03)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbY03)).EndInit();
            this.pnl05.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbX05)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbY05)).EndInit();
            this.pnl04.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbX04)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbY04)).EndInit();
            this.pnl02.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbX02)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbY02)).EndInit();
            this.pnl06.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbX06)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbY06)).EndInit();
            this.pnl08.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbX08)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbY08)).EndInit();
            this.pnl01.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbX01)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbY01)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
