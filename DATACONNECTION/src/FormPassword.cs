/*
 * A modal password prompt that returns DialogResult.OK only when the hash of the entered text
 * matches a stored hash. The OK button hashes the text and closes the form whether or not it
 * matches. The FormClosing handler then turns every close without an accepted password into
 * DialogResult.Cancel. It also clears the box, so the typed text does not stay in the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace DATACONNECTION
{
    public class FormPassword : Form
    {
        private const string ENCRYPT_PW = "58F2BFCE2FF0A382CCD6F202EFC2743D";
        private bool isPasswordAccepted = false;

        public FormPassword()
        {
            InitializeComponent();
            // This runs after InitializeComponent, so it overrides the 0.5 opacity set there.
            this.Opacity = 0.3d;
        }

        public void FormPassword_Activated(Object sender, EventArgs e)
        {
            textBoxPassword.Focus();
        }

        private void FormPassword_Load(object sender, EventArgs e)
        {            
            this.textBoxPassword.Text = "";
        }

        private void FormPassword_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.textBoxPassword.Text = "";
            if (this.isPasswordAccepted) return;
            // This is needed because buttonOK carries DialogResult.OK from the designer. Without
            // it, a wrong password would still return OK.
            this.DialogResult = DialogResult.Cancel;
        }

        private static string EncryptString(string plainString)
        {
            var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // The ASCII bytes are hashed with MD5, and each byte is written as two upper-case hex
            // digits, giving 32 characters to compare with ENCRYPT_PW. Characters outside ASCII
            // become '?' before hashing.
            byte[] hash = md5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(plainString));
            string result = "";
            foreach (byte bt in hash) result += bt.ToString("X2");
            return result;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (EncryptString(this.textBoxPassword.Text).Equals(ENCRYPT_PW))
            {
                this.isPasswordAccepted = true;
                this.DialogResult = DialogResult.OK;
            }
            this.Close();
        }

        private void buttonCancell_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private TextBox textBoxPassword;
        private Button buttonCancell;
        private Button buttonOK;
        private System.ComponentModel.Container components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.buttonCancell = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(8, 10);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(163, 19);
            this.textBoxPassword.TabIndex = 2;
            // 
            // buttonCancell
            // 
            this.buttonCancell.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancell.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancell.Location = new System.Drawing.Point(147, 35);
            this.buttonCancell.Name = "buttonCancell";
            this.buttonCancell.Size = new System.Drawing.Size(125, 19);
            this.buttonCancell.TabIndex = 1;
            this.buttonCancell.Text = "Cancel";
            this.buttonCancell.UseVisualStyleBackColor = true;
            this.buttonCancell.Click += new System.EventHandler(this.buttonCancell_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.buttonOK.Location = new System.Drawing.Point(8, 35);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(125, 19);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK\r\n";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // FormPassword
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 64);
            this.ControlBox = false;
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.buttonCancell);
            this.Controls.Add(this.buttonOK);
            this.Name = "FormPassword";
            this.Opacity = 0.5D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Password";
            this.Activated += new System.EventHandler(this.FormPassword_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormPassword_FormClosing);
            this.Load += new System.EventHandler(this.FormPassword_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
