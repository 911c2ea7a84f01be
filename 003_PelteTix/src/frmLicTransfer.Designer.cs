using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelteTix
{
    public partial class frmLicTransfer : Form
    {
        private System.Windows.Forms.Button btnTransfer;
        private System.Windows.Forms.RichTextBox richTextBox1;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLicTransfer));
            this.btnTransfer = new System.Windows.Forms.Button();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();

            //
            // btnTransfer
            //
            this.btnTransfer.Location = new System.Drawing.Point(180, 34);
            this.btnTransfer.Name = "btnTransfer";
            this.btnTransfer.Size = new System.Drawing.Size(233, 23);
            this.btnTransfer.TabIndex = 0;
            this.btnTransfer.Text = "Send Lic Details online";
            this.btnTransfer.UseVisualStyleBackColor = true;
            this.btnTransfer.Click += new System.EventHandler(this.btnTransfer_Click);

            //
            // richTextBox1
            //
            this.richTextBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.richTextBox1.Location = new System.Drawing.Point(12, 71);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.Size = new System.Drawing.Size(568, 200);
            this.richTextBox1.TabIndex = 1;
            this.richTextBox1.Text = "";
            
            //
            // frmLicTransfer
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 283);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.btnTransfer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLicTransfer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Licens flytt";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmLicTransfer_FormClosed);
            this.Load += new System.EventHandler(this.frmLicTransfer_Load);
            this.ResumeLayout(false);
        }
    }
}
