/*
 * Modal prompt that shows a caller-supplied message and offers three choices, each of which closes
 * the dialog by setting DialogResult: Yes to continue, No to fetch an extended license period, and
 * Cancel to abort. The caller reads the chosen DialogResult after ShowDialog returns. The caller
 * can disable the Yes button, and the title and Yes tooltip are set at load time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SecureApp;
using VVSDirectUI;

namespace SecureApp
{
    public class frmYesNo2 : System.Windows.Forms.Form
    {
        private string prompt;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btn_ExtendLic;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCancel;
        private bool alertdlg = false;
        private System.ComponentModel.IContainer components = null;

        public frmYesNo2()
        {

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// The message goes into the borderless rich text box. When enablebutton is false, only the
        /// No and Cancel choices stay active.
        /// </summary>
        public frmYesNo2(string prompt, bool enablebutton)
        {

            //
            // Required for Windows Form Designer support
            //

            InitializeComponent();

            this.prompt = prompt;
            richTextBox1.Text = prompt;
            btnYes.Enabled = enablebutton;
            if (prompt.ToLower().Contains("testperioden"))
            {
            }
        }

        private void frmYesNo2_Load(object sender, EventArgs e)
        {
            // Replaces the fixed caption set in InitializeComponent with the product name held in
            // GblVal.
            this.Text = GblVal.productname;
            toolTip1.SetToolTip(btnYes, @"Registrera licens. Ni har köp en licens, digital eller på media. Och har ett licens nummer. Online registrering, fyll i samtliga uppgifter och klicka på aktivering.");
        }


        private void btnYes_Click(object sender, System.EventArgs e)
        {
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

        /// <summary>
        /// Gives the same No result as btnNo_Click. The button's DialogResult property already
        /// yields No, so this handler only adds the cursor reset.
        /// </summary>
        private void btn_ExtendLic_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Arrow;
            this.DialogResult = System.Windows.Forms.DialogResult.No;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // btnCancel has no DialogResult property set in InitializeComponent, so this handler
            // is what closes the dialog with Cancel.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmYesNo2));
            this.btnYes = new System.Windows.Forms.Button();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btn_ExtendLic = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnYes
            // 
            this.btnYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnYes.Location = new System.Drawing.Point(207, 152);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(169, 23);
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
            this.richTextBox1.Size = new System.Drawing.Size(558, 120);
            this.richTextBox1.TabIndex = 13;
            this.richTextBox1.Text = "";
            // 
            // btn_ExtendLic
            // 
            this.btn_ExtendLic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_ExtendLic.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btn_ExtendLic.Location = new System.Drawing.Point(33, 152);
            this.btn_ExtendLic.Name = "btn_ExtendLic";
            this.btn_ExtendLic.Size = new System.Drawing.Size(169, 23);
            this.btn_ExtendLic.TabIndex = 14;
            this.btn_ExtendLic.Text = "Sök licens period";
            this.btn_ExtendLic.UseVisualStyleBackColor = true;
            this.btn_ExtendLic.Click += new System.EventHandler(this.btn_ExtendLic_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(49, 136);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(138, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "Hämta förlängd licensperiod";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(381, 152);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(169, 23);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "Avbryt";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmYesNo2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(582, 187);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btn_ExtendLic);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.btnYes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmYesNo2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IxdeRo VVS LT Ver 4.24.03";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmYesNo2_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
