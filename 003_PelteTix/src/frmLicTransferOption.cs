/*
 * Offers two choices. Moving the program to another CAD platform on this computer relaunches the
 * setup program elevated. Moving the license to another computer opens the transfer form. Both
 * radio buttons start cleared so that choosing either one raises CheckedChanged with Checked true.
 * The form hides itself before either path runs, and the application exits when that path ends.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace PelteTix
{
    public partial class frmLicTransferOption : Form
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Public so that Main can clear them before showing the form.
        /// </summary>
        public System.Windows.Forms.RadioButton radiothisComputer;
        public System.Windows.Forms.RadioButton radioOtherComputer;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLicTransferOption));
            this.radiothisComputer = new System.Windows.Forms.RadioButton();
            this.radioOtherComputer = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();

            //
            // radiothisComputer
            //
            this.radiothisComputer.AutoSize = true;
            this.radiothisComputer.Location = new System.Drawing.Point(26, 29);
            this.radiothisComputer.Name = "radiothisComputer";
            this.radiothisComputer.Size = new System.Drawing.Size(274, 17);
            this.radiothisComputer.TabIndex = 0;
            this.radiothisComputer.Text = "Flytt av program till annan CAD plattform inom datorn.";
            this.radiothisComputer.UseVisualStyleBackColor = true;
            this.radiothisComputer.CheckedChanged += new System.EventHandler(this.radiothisComputer_CheckedChanged);

            //
            // radioOtherComputer
            //
            this.radioOtherComputer.AutoSize = true;
            this.radioOtherComputer.Location = new System.Drawing.Point(26, 64);
            this.radioOtherComputer.Name = "radioOtherComputer";
            this.radioOtherComputer.Size = new System.Drawing.Size(164, 17);
            this.radioOtherComputer.TabIndex = 1;
            this.radioOtherComputer.Text = "Flytt av licens till annan dator.";
            this.radioOtherComputer.UseVisualStyleBackColor = true;
            this.radioOtherComputer.CheckedChanged += new System.EventHandler(this.radioOtherComputer_CheckedChanged);

            //
            // frmLicTransferOption
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(359, 113);
            this.Controls.Add(this.radioOtherComputer);
            this.Controls.Add(this.radiothisComputer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLicTransferOption";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IxdeRo VVS Licens flytt";
            this.Load += new System.EventHandler(this.frmLicTransferOption_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public frmLicTransferOption()
        {
            InitializeComponent();

            // Cleared here and again in Load, so neither option is preselected and the first click
            // always acts.
            radioOtherComputer.Checked = false;
            radiothisComputer.Checked = false;
        }

        private void frmLicTransferOption_Load(object sender, EventArgs e)
        {
            radioOtherComputer.Checked = false;
            radiothisComputer.Checked = false;
        }

        private void radiothisComputer_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires when a button is unchecked; only the change to checked
            // does anything.
            if (!radiothisComputer.Checked) return;
            this.Hide();
            // This is the default setup location. If it or IxdeRoVVSUI.dll in the same folder is
            // missing, the loop below asks the user to pick another setup file.
            string install_exe = "C:\\Programdata\\IxdeRo_Installation\\IxdeRo_VVS_Setup.exe";
            FileInfo exe_fi = new FileInfo(install_exe);
            FileInfo exe_fiDll = new FileInfo(exe_fi.Directory.FullName + "\\IxdeRoVVSUI.dll");
            // Each pass checks the setup file first, then the DLL in its folder, and asks for a
            // new setup file when one is missing. Cancelling either dialog exits the application.
            do
            {
                if (!exe_fi.Exists)
                {
                    MessageBox.Show("filen kan ej hittas : " + exe_fi.FullName + ", visa plats för \"program\"", "IxdeRo VVS Licens flytt");
                    OpenFileDialog open_dlg = new OpenFileDialog();
                    open_dlg.Filter = "IxdeRo VVS Setup file (*.exe)|*.exe|All files (*.*)|*.*";
                    open_dlg.Title = "Open IxdeRo VVS Setup";
                    open_dlg.InitialDirectory = @"C:\ProgramData\";
                    if (Directory.Exists(@"C:\Programdata\IxdeRo_Installation\"))
                    {
                        open_dlg.InitialDirectory = @"C:\ProgramData\IxdeRo_Installation";
                    }
                    if (open_dlg.ShowDialog() == DialogResult.OK)
                    {
                        install_exe = open_dlg.FileName;
                        exe_fi = new FileInfo(install_exe);
                        exe_fiDll = new FileInfo(exe_fi.Directory.FullName + "\\IxdeRoVVSUI.dll");
                    }
                    else
                    {
                        Application.Exit();
                        return;
                    }
                }
                else
                {
                    if (!exe_fiDll.Exists)
                    {
                        MessageBox.Show("filen kan ej hittas : " + exe_fiDll.FullName + ", visa plats för \"program\"", "IxdeRo VVS Licens flytt");

                        OpenFileDialog open_dlg = new OpenFileDialog();
                        open_dlg.Filter = "IxdeRo VVS Setup file (*.exe)|*.exe|All files (*.*)|*.*";
                        open_dlg.Title = "Open IxdeRo VVS Setup";
                        open_dlg.InitialDirectory = @"C:\ProgramData\";
                        if (Directory.Exists(@"C:\Programdata\IxdeRo_Installation\"))
                        {
                            open_dlg.InitialDirectory = @"C:\ProgramData\IxdeRo_Installation";
                        }

                        if (open_dlg.ShowDialog() == DialogResult.OK)
                        {
                            install_exe = open_dlg.FileName;
                            exe_fi = new FileInfo(install_exe);
                            exe_fiDll = new FileInfo(exe_fi.Directory.FullName + "\\IxdeRoVVSUI.dll");
                        }
                        else
                        {
                            Application.Exit();
                            return;
                        }
                    }
                }
            }
            while (!exe_fi.Exists || !exe_fiDll.Exists);


            Cursor.Current = Cursors.WaitCursor;

            // UseWaitCursor together with DoEvents shows the busy cursor while the elevated start,
            // which may wait on a consent prompt, is pending.
            Application.UseWaitCursor = true;
            Application.DoEvents();

            try
            {
                ProcessStartInfo procinfo = new ProcessStartInfo();
                procinfo.FileName = install_exe;
                // "runas" asks Windows to start the setup elevated. Any exception from
                // Process.Start is caught with no message, so the application exits either way.
                procinfo.Verb = "runas";

                Process.Start(procinfo);
            }
            catch (Exception)
            {
            }

            Application.Exit();
        }

        private void radioOtherComputer_CheckedChanged(object sender, EventArgs e)
        {
            if (!radioOtherComputer.Checked) return;
            this.Hide();
            // The new form's constructor may already have shown the unregistered warning and set
            // Exit, in which case the application ends here. Otherwise ShowDialog returns only
            // after the form closes, and its FormClosed handler exits the application.
            frmLicTransfer lt = new frmLicTransfer();
            if (!lt.Exit)
                lt.ShowDialog();
            else
                Application.Exit();
        }
    }
}
