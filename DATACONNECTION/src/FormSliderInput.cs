/*
 * A modal dialog for picking an integer parameter value between the definition's min and max. The
 * user can drag the vertical scroll bar, click the panel, press the max, min or center buttons, or
 * turn the mouse wheel. The constructor copies the range and step from the ParameterDefinition and
 * lays the controls out around the panel; Load then places the current value on the bar. Every
 * input ends up setting VSBarValue.Value, whose ValueChanged handler snaps the value to the step
 * and refreshes the label and the overlay. The bar runs opposite to the value, and all text
 * conversions go through the definition using the mode string.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using UsbModule;
using UsbModule.UsbDefinition;

namespace DATACONNECTION
{
	public class FormSliderInput : Form
	{
		private IContainer components;
		private Label lblValue;
		private VScrollBar VSBarValue;
		private Panel pnlValue;
		private Label lblName;
		private Button btnMax;
		private Button btnMin;
		private Label lblHide;
		private Panel panel1;
		private Button btnCancel;
		private Button btnOK;
		private Label centerBar;

		/// <summary>
		/// Holds the value text as passed in. GetShowFlag may replace it with the min or max text,
		/// and Load converts it to a number once.
		/// </summary>
		private string currentValue_;
		private ParameterDefinition definition_;
		private string parameterName_;
		private int max_;
		private int min_;
		private int increment_;
		private string mode_;

		protected override void Dispose(bool disposing)
		{
			if( disposing && components != null ){
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSliderInput));
			this.lblValue = new System.Windows.Forms.Label();
			this.VSBarValue = new System.Windows.Forms.VScrollBar();
			this.pnlValue = new System.Windows.Forms.Panel();
			this.centerBar = new System.Windows.Forms.Label();
			this.lblHide = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.btnMax = new System.Windows.Forms.Button();
			this.btnMin = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			pnlValue.SuspendLayout();
			panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblValue
			// 
			lblValue.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			lblValue.Font = new System.Drawing.Font("MS UI Gothic", 9F, (System.Drawing.FontStyle) (System.Drawing.FontStyle.Bold), System.Drawing.GraphicsUnit.Point, ((byte) (128)));
			lblValue.ForeColor = System.Drawing.Color.DodgerBlue;
			lblValue.Location = new System.Drawing.Point(-2, 23);
			lblValue.Name = "lblValue";
			lblValue.Size = new System.Drawing.Size(224, 23);
			lblValue.TabIndex = 2;
			lblValue.Text = "lbl";
			lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// VSBarValue
			// 
			VSBarValue.Location = new System.Drawing.Point(168, 83);
			VSBarValue.Name = "VSBarValue";
			VSBarValue.Size = new System.Drawing.Size(20, 150);
			VSBarValue.TabIndex = 7;
			// 
			// pnlValue
			// 
			pnlValue.BackColor = System.Drawing.Color.LightSkyBlue;
			pnlValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			pnlValue.Controls.Add(this.centerBar);
			pnlValue.Controls.Add(this.lblHide);
			pnlValue.Location = new System.Drawing.Point(73, 83);
			pnlValue.Name = "pnlValue";
			pnlValue.Size = new System.Drawing.Size(92, 150);
			pnlValue.TabIndex = 6;
			// 
			// centerBar
			// 
			centerBar.BackColor = System.Drawing.Color.Black;
			centerBar.Location = new System.Drawing.Point(8, 64);
			centerBar.Name = "centerBar";
			centerBar.Size = new System.Drawing.Size(35, 4);
			centerBar.TabIndex = 19;
			centerBar.Text = "label1";
			centerBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			centerBar.Visible = false;
			// 
			// lblHide
			// 
			lblHide.AutoEllipsis = true;
			lblHide.BackColor = System.Drawing.SystemColors.Control;
			lblHide.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			lblHide.Location = new System.Drawing.Point(10, 0);
			lblHide.Name = "lblHide";
			lblHide.Size = new System.Drawing.Size(75, 90);
			lblHide.TabIndex = 18;
			// 
			// lblName
			// 
			lblName.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			lblName.BackColor = System.Drawing.SystemColors.Control;
			lblName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			lblName.Font = new System.Drawing.Font("MS UI Gothic", 9F, (System.Drawing.FontStyle) (System.Drawing.FontStyle.Bold), System.Drawing.GraphicsUnit.Point, ((byte) (128)));
			lblName.ForeColor = System.Drawing.Color.DodgerBlue;
			lblName.Location = new System.Drawing.Point(0, 0);
			lblName.Name = "lblName";
			lblName.Size = new System.Drawing.Size(220, 23);
			lblName.TabIndex = 1;
			lblName.Text = "title";
			lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnMax
			// 
			btnMax.AccessibleName = "            pnlValue.DragEnter += new DragEventHandler( panel_MouseDrag );\r\n";
			btnMax.Location = new System.Drawing.Point(22, 57);
			btnMax.Name = "btnMax";
			btnMax.Size = new System.Drawing.Size(92, 23);
			btnMax.TabIndex = 16;
			btnMax.Text = "max";
			btnMax.UseVisualStyleBackColor = true;
			// 
			// btnMin
			// 
			btnMin.AccessibleName = "            pnlValue.DragEnter += new DragEventHandler( panel_MouseDrag );\r\n";
			btnMin.Location = new System.Drawing.Point(22, 239);
			btnMin.Name = "btnMin";
			btnMin.Size = new System.Drawing.Size(92, 23);
			btnMin.TabIndex = 17;
			btnMin.Text = "min";
			btnMin.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			panel1.Controls.Add(this.btnCancel);
			panel1.Controls.Add(this.btnOK);
			panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			panel1.Location = new System.Drawing.Point(0, 272);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(222, 54);
			panel1.TabIndex = 18;
			// 
			// btnCancel
			// 
			btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(114, 10);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(96, 32);
			btnCancel.TabIndex = 15;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			btnOK.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			btnOK.Location = new System.Drawing.Point(12, 10);
			btnOK.Name = "btnOK";
			btnOK.Size = new System.Drawing.Size(96, 32);
			btnOK.TabIndex = 14;
			btnOK.Text = "OK";
			btnOK.UseVisualStyleBackColor = true;
			// 
			// FormSliderInput
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(222, 326);
			this.Controls.Add(panel1);
			this.Controls.Add(VSBarValue);
			this.Controls.Add(pnlValue);
			this.Controls.Add(btnMin);
			this.Controls.Add(btnMax);
			this.Controls.Add(lblName);
			this.Controls.Add(lblValue);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon) resources.GetObject("$this.Icon"));
			this.MaximizeBox = false;
			this.Name = "FormSliderInput";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Input";
			pnlValue.ResumeLayout(false);
			panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		
		/// <summary>
		/// Returns the label text of the last snapped value whichever button closed the form, so
		/// callers decide on DialogResult before using it.
		/// </summary>
		public string resultValue{
			get{ return lblValue.Text; }
		}
		
		private ParameterDefinition definition{
			get{ return definition_; }
		}

		/// <summary>
		/// The relative-type center bar position divides by max_ - min_ in integer arithmetic, so
		/// equal bounds throw a DivideByZeroException there.
		/// </summary>
		public FormSliderInput(ParameterDefinition _definition, string mode, string value)
		{
			InitializeComponent();
			
			currentValue_ = value;
			definition_ = _definition;
			parameterName_ = definition.name;
			min_ = definition.min;
			max_ = definition.max;
			increment_ = definition.increment;
			mode_ = mode;

			this.Load += new System.EventHandler(FormInput_Load);
			btnOK.Click += new System.EventHandler(button_Click);
			btnCancel.Click += new System.EventHandler(button_Click);
			btnMax.Click += new System.EventHandler(label_Click);
			btnMin.Click += new System.EventHandler(label_Click);
			centerBar.Click += new System.EventHandler(label_Click);
			pnlValue.MouseDown += new System.Windows.Forms.MouseEventHandler(panel_MouseDown);
			lblHide.MouseDown += new System.Windows.Forms.MouseEventHandler(panel_MouseDown);
			this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this_MouseWheel);
			VSBarValue.ValueChanged += new System.EventHandler(VSBarValue_ValueChanged);
			
			this.Text = definition.name;
			lblName.Text = definition.name;
			lblName.TextAlign = ContentAlignment.MiddleCenter;
			lblValue.TextAlign = ContentAlignment.MiddleCenter;
			btnMax.Text = definition.ReplaceValueToText(max_.ToString(), mode_);
			btnMin.Text = definition.ReplaceValueToText(min_.ToString(), mode_);
			// The panel is placed first because the buttons, the overlay and the bar are laid out
			// from it.
			pnlValue.Size = new System.Drawing.Size(DCVisual.InputForm.PANEL_WIDTH, DCVisual.InputForm.PANEL_HEIGHT);
			pnlValue.Location = new System.Drawing.Point((lblName.Width - pnlValue.Width) / 2, DCVisual.InputForm.PANEL_TOP);
			pnlValue.BackColor = DCVisual.InputForm.PANEL_COLOR;
			
			// Moved from inside the panel onto the form and placed over the panel's top edge at
			// full width. ValueChanged later sets its height, and the visible strip below it shows
			// the value.
			lblHide.Parent = this;
			lblHide.BringToFront();
			lblHide.Location = pnlValue.Location;
			lblHide.Width = pnlValue.Width;
			lblHide.BackColor = this.BackColor;
			
			btnMax.Parent = this;
			btnMax.Size = new System.Drawing.Size(pnlValue.Width, DCVisual.InputForm.BUTTON_HEIGHT);
			btnMax.Location = new System.Drawing.Point(pnlValue.Left, pnlValue.Top - btnMax.Height);
			
			btnMin.Parent = this;
			btnMin.Size = new System.Drawing.Size(pnlValue.Width, DCVisual.InputForm.BUTTON_HEIGHT);
			btnMin.Location = new System.Drawing.Point(pnlValue.Left, pnlValue.Bottom);
			
			VSBarValue.Parent = this;
			VSBarValue.Size = new System.Drawing.Size(DCVisual.InputForm.SCROLLBAR_WIDTH, btnMax.Height + pnlValue.Height + btnMin.Height);
			VSBarValue.Location = new System.Drawing.Point(btnMax.Right + DCVisual.InputForm.SCROLLBAR_GAP, btnMax.Top);
			
			// Only relative parameters get the center marker; for any other type the constructor
			// hides it and ends here.
			if( definition.type != ParameterDefinition.EnParamType.TYPE_RELATIVE )
			{
				centerBar.Visible = false;
				return;
			}

			centerBar.Visible = true;
			centerBar.Parent = this;
			centerBar.BringToFront();
			centerBar.AutoSize = false;
			// The marker's text is the second entry of the definition's value list for this mode.
			// Clicking it sends that text through label_Click, which moves the slider to that
			// value.
			centerBar.Text = definition.GetValueList(mode_)[1];
			centerBar.BackColor = System.Drawing.Color.Black;
			centerBar.Size = new System.Drawing.Size(pnlValue.Width, DCVisual.InputForm.BAR_THICKNESS);
			centerBar.Left = pnlValue.Left;
			// Multiplies before dividing to keep integer precision. With -50..50, a center of 0,
			// top 80 and height 160, this gives 156.
			centerBar.Top = pnlValue.Top 
					+ pnlValue.Height
					- pnlValue.Height * (int.Parse(definition.ReplaceTextToValue(centerBar.Text, mode_))-min_)/(max_ - min_)
					- centerBar.Height/2;
		}

		/// <summary>
		/// Any key pressed while Control and Shift are both held closes the form with OK.
		/// </summary>
		void FormSliderInput_KeyDown(object sender, KeyEventArgs e)
		{
			if( e.Control && e.Shift )
			{
				DialogResult = DialogResult.OK;
				this.Close();
			}
		}
		void FormInput_Load(object sender, EventArgs e)
		{
			int increment;
			// Wide ranges page in tenths. With 0..200 and a step of 5, LargeChange is 20.
			if( max_ - min_ >= 10*increment_ )
				increment = (int)((max_ - min_) / 10.0);
			else
				increment = increment_;
				
			// A scroll bar can only reach Maximum - LargeChange + 1, so adding LargeChange - 1
			// makes max_ reachable.
			VSBarValue.Maximum = max_ + increment - 1;
			VSBarValue.Minimum = min_;
			VSBarValue.LargeChange = increment;
			// Arrow clicks move one step. Paging moves by the computed LargeChange, which can be
			// larger than the step.
			VSBarValue.SmallChange = increment_;
			// The bar runs upside down: its top is Minimum, so the bar holds max_ + min_ - value.
			// With min 0 and max 100, a value of 30 puts the bar at 70.
			VSBarValue.Value = max_ + min_ 
				- int.Parse(definition.ReplaceTextToValue(currentValue_, mode_));
			// Syncs the label and the overlay even when Value did not change and no event fired.
			VSBarValue_ValueChanged(null, null);
		}

		/// <summary>
		/// Call before showing. It pulls an out-of-range value back to min or max, so Load never
		/// sets Value outside the bar's range.
		/// </summary>
		public bool GetShowFlag()
		{
			// Returns false for null or empty text, meaning the dialog should not be shown. If the
			// converted text is not an integer, int.Parse throws.
			if( currentValue_ == null || currentValue_ == "" )
				return false;
				
			int value = int.Parse(definition.ReplaceTextToValue(currentValue_, mode_));
			
			if( value < min_ )
				currentValue_ = definition.ReplaceValueToText(min_.ToString(), mode_);
			if( value > max_ )
				currentValue_ = definition.ReplaceValueToText(max_.ToString(), mode_);
				
			return true;
		}
		
		// イベントハンドラ
		void button_Click( object sender, System.EventArgs e )
		{
			Close();
		}
		
		// イベントハンドラ
		void label_Click( object sender, System.EventArgs e )
		{
			string labelText = "";
			// Compares exact types rather than using is. The senders here are btnMax and btnMin,
			// which are Buttons, and centerBar, which is a Label.
			if( sender.GetType() == typeof(Button) )
				labelText = ((Button)sender).Text;
			if( sender.GetType() == typeof(Label) )
				labelText = ((Label)sender).Text;

			// Turns the clicked text back into a value and flips it for the bar. Setting Value
			// raises ValueChanged, which snaps the value and updates the display.
			VSBarValue.Value = max_ + min_ 
				- int.Parse(definition.ReplaceTextToValue(labelText, mode_));
		}

		// イベントハンドラ
		void panel_MouseDown( object sender, MouseEventArgs e )
		{
			// lblHide sits at the panel's location, so its Y matches the panel's.
			int y = e.Y;
			// Maps the click height straight onto the bar: Y 0 is the top, where the bar is at
			// min_. With 0..100 and a height of 160, Y 40 gives a bar of 25, shown as 75.
			VSBarValue.Value = (int)((max_ - min_) * (double)y / pnlValue.Height) + min_;
		}
		
		// イベントハンドラ
		void this_MouseWheel(object sender, MouseEventArgs e)
		{
			// Turning the wheel away from the user raises the value.
			int value = VSBarValue.Value - Math.Sign( e.Delta ) * VSBarValue.LargeChange;
			// Kept within min_..max_ because Value outside Minimum..Maximum throws. Maximum sits
			// above max_, so max_ is the real upper limit.
			if( value <= min_ )
				value = min_;
			if( value > max_ )
				value = max_;
			VSBarValue.Value = value;
		}
		
		// イベントハンドラ
		void VSBarValue_ValueChanged(object sender, EventArgs e)
		{
			int value = VSBarValue.Value;
			// Rounds to the nearest multiple of increment_, halves away from zero. With a step of
			// 5, 12 gives 10 and 13 gives 15. Setting Value re-enters this handler once, and that
			// pass leaves the value unchanged.
			if( value > 0 )
				value = (int)(Math.Floor(VSBarValue.Value / (double)increment_ + 0.5)) * increment_;
			else
				value = (int)(Math.Ceiling(VSBarValue.Value / (double)increment_ - 0.5)) * increment_;

			VSBarValue.Value = value;				
			// Shows the flipped bar value as display text. With min 0 and max 100, a bar at 70
			// shows the text for 30.
			lblValue.Text = definition.ReplaceValueToText((max_ + min_ - VSBarValue.Value).ToString(), mode_);
			// The overlay covers the top share of the panel, so the uncovered part shows the
			// value. With 0..100, a bar at 70 and height 160, it covers 112.
			lblHide.Height = (int)((VSBarValue.Value - min_)/(double)(max_ - min_) * pnlValue.Height);
		}
	}
}
