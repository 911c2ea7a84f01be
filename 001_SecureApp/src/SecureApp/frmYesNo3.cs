/*
 * Single-button form of the prompt dialog: it shows a caller-supplied message and offers only a
 * continue button. Unlike frmYesNo2, btnYes has no DialogResult property, so the dialog returns
 * Yes only through btnYes_Click. Closing the window any other way gives the default Cancel result.
 * The title comes from GblVal.productname at load time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SecureApp;
using VVSDirectUI;

namespace SecureApp
{
    public class frmYesNo3 : System.Windows.Forms.Form
    {
        private string prompt;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.ToolTip toolTip1;
        private bool alertdlg = false;
        private System.ComponentModel.IContainer components = null;

        public frmYesNo3()
        {

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public frmYesNo3(string prompt)
        {

            //
            // Required for Windows Form Designer support
            //

            InitializeComponent();

            this.prompt = prompt;
            // The message fills the borderless rich text box, which takes up most of the dialog
            // above the button.
            richTextBox1.Text = prompt;
            if (prompt.ToLower().Contains("testperioden"))
            {
            }
        }

        private void frmYesNo3_Load(object sender, EventArgs e)
        {
            // Replaces the caption set in InitializeComponent with the product name.
            this.Text = GblVal.productname;
            toolTip1.SetToolTip(btnYes, @"Registrera licens. Ni har köp en licens, digital eller på media. Och har ett licens nummer. Online registrering, fyll i samtliga uppgifter och klicka på aktivering.");
        }


        private void btnYes_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult on a form shown with ShowDialog hides the form and returns this
            // value to the caller.
            this.DialogResult = System.Windows.Forms.DialogResult.Yes;
        }

        private void btnNo_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.No;
        }

        private void btnRetry_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Retry;
        }

        private void btn_ExtendLic_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Arrow;
            this.DialogResult = System.Windows.Forms.DialogResult.No;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container, which owns the tooltip, is released only during managed disposal.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmYesNo3));
            this.btnYes = new System.Windows.Forms.Button();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // btnYes
            // 
            this.btnYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnYes.Location = new System.Drawing.Point(217, 158);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(148, 23);
            this.btnYes.TabIndex = 2;
            this.btnYes.Text = "Fortsätt i Förlängningsläge";
            this.btnYes.UseVisualStyleBackColor = true;
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = System.Drawing.SystemColors.Control;
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox1.Location = new System.Drawing.Point(12, 12);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(558, 141);
            this.richTextBox1.TabIndex = 13;
            this.richTextBox1.Text = "";
            // 
            // frmYesNo3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(582, 183);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.btnYes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmYesNo3";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IxdeRo VVS LT Ver 4.24.03";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmYesNo3_Load);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
