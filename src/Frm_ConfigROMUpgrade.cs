/*
 * Dialog that edits the ROM patch settings kept in Properties.Settings.Default: the initial
 * protocol, the baud rate to apply and the path of a .pd2 patch file. On Load the stored values
 * fill the radio buttons, the baud rate list and the path label. Browse picks a file and saves its
 * folder at once. Exit writes the protocol, baud rate and path back, saves them and closes the
 * form. Only Exit stores these three values, so closing the window another way keeps the previous
 * ones; only the remembered folder from Browse is kept.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace GPS_Viewer {
    public class Frm_ConfigROMUpgrade : System.Windows.Forms.Form {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.RadioButton radio_NMEA;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radio_OSP;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox cbo_new_baudrate;
        private System.Windows.Forms.Label lbl_new_baudrate;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btn_browse;
        private System.Windows.Forms.Label txt_rom_path;
        private System.Windows.Forms.Button btn_exit;
        /// <summary>
        /// One dialog is reused by every Browse click; its filter, file name and initial folder are
        /// set again before each ShowDialog.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog openFileDialog;

        public Frm_ConfigROMUpgrade() {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
        }

        /// <summary>
        /// Refills the combo with the four fixed rates and selects the one that matches the saved
        /// ROM_NewBaudrate.
        /// </summary>
        private void reload_baudrate() {
            int idx;
            int[] baudrates = { 4800, 9600, 38400, 115200 };


            cbo_new_baudrate.Items.Clear();

            idx = -1;
            foreach (int baudrate in baudrates) {
                cbo_new_baudrate.Items.Add(baudrate.ToString());

                if (Properties.Settings.Default.ROM_NewBaudrate == baudrate)
                    idx = cbo_new_baudrate.Items.Count - 1;
            }

            // Only an index above 0 is applied, so no match (-1) and a match on 4800 (index 0)
            // both select index 0 and show 4800; a saved 38400 gives idx 2.
            if (idx > 0)
                cbo_new_baudrate.SelectedIndex = idx;
            else
                cbo_new_baudrate.SelectedIndex = 0;
        }

        private void Frm_ConfigROMUpgrade_Load(object sender, EventArgs e) {
            // The setting stores the enum as an int; a value that is neither NMEA nor OSP leaves
            // both radio buttons unchecked.
            ROM_PROTOCOL default_protocol = (ROM_PROTOCOL)Properties.Settings.Default.ROM_Protocol;

            if (default_protocol == ROM_PROTOCOL.NMEA)
                radio_NMEA.Checked = true;
            else

            if (default_protocol == ROM_PROTOCOL.OSP)
                radio_OSP.Checked = true;

            reload_baudrate();
            // txt_rom_path is a Label, so the user can change the path only through Browse.
            txt_rom_path.Text = Properties.Settings.Default.ROM_PatchPath;
        }

        private void btn_browse_Click(object sender, EventArgs e) {
            openFileDialog.Filter = "ROM patch file (*.pd2)|*.pd2";
            openFileDialog.FileName = "";
            openFileDialog.CheckFileExists = true;

            // An empty saved folder leaves InitialDirectory as the dialog already has it.
            if (Properties.Settings.Default.ROM_Initial_Dir != "")
                openFileDialog.InitialDirectory = Properties.Settings.Default.ROM_Initial_Dir;

            if (openFileDialog.ShowDialog() == DialogResult.OK) {
                txt_rom_path.Text = openFileDialog.FileName;
                // The folder is saved right away, apart from Exit, so the next Browse opens there.
                Properties.Settings.Default.ROM_Initial_Dir = Path.GetDirectoryName(openFileDialog.FileName);
                Properties.Settings.Default.Save();
            }
        }

        private void btn_exit_Click(object sender, EventArgs e) {
            // If neither radio button is checked, ROM_Protocol keeps its stored value.
            if (radio_NMEA.Checked)
                Properties.Settings.Default.ROM_Protocol = (int)ROM_PROTOCOL.NMEA;
            else
            if (radio_OSP.Checked)
                Properties.Settings.Default.ROM_Protocol = (int)ROM_PROTOCOL.OSP;

            // The combo is a DropDownList filled by reload_baudrate, so its Text is one of the
            // four rate strings and int.Parse receives a number.
            Properties.Settings.Default.ROM_NewBaudrate = int.Parse(cbo_new_baudrate.Text);
            Properties.Settings.Default.ROM_PatchPath = txt_rom_path.Text;

            Properties.Settings.Default.Save();

            this.Close();
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer support - do not modify
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_ConfigROMUpgrade));
            this.radio_NMEA = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radio_OSP = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lbl_new_baudrate = new System.Windows.Forms.Label();
            this.cbo_new_baudrate = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btn_browse = new System.Windows.Forms.Button();
            this.txt_rom_path = new System.Windows.Forms.Label();
            this.btn_exit = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // radio_NMEA
            // 
            this.radio_NMEA.AutoSize = true;
            this.radio_NMEA.Location = new System.Drawing.Point(10, 22);
            this.radio_NMEA.Name = "radio_NMEA";
            this.radio_NMEA.Size = new System.Drawing.Size(58, 19);
            this.radio_NMEA.TabIndex = 0;
            this.radio_NMEA.TabStop = true;
            this.radio_NMEA.Text = "NMEA";
            this.radio_NMEA.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radio_OSP);
            this.groupBox1.Controls.Add(this.radio_NMEA);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(277, 77);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Initial Protocol";
            // 
            // radio_OSP
            // 
            this.radio_OSP.AutoSize = true;
            this.radio_OSP.Location = new System.Drawing.Point(10, 47);
            this.radio_OSP.Name = "radio_OSP";
            this.radio_OSP.Size = new System.Drawing.Size(50, 19);
            this.radio_OSP.TabIndex = 1;
            this.radio_OSP.TabStop = true;
            this.radio_OSP.Text = "OSP";
            this.radio_OSP.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbo_new_baudrate);
            this.groupBox2.Controls.Add(this.lbl_new_baudrate);
            this.groupBox2.Location = new System.Drawing.Point(295, 13);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(260, 76);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Baud rate need to be applied";
            // 
            // lbl_new_baudrate
            // 
            this.lbl_new_baudrate.AutoSize = true;
            this.lbl_new_baudrate.Location = new System.Drawing.Point(6, 23);
            this.lbl_new_baudrate.Name = "lbl_new_baudrate";
            this.lbl_new_baudrate.Size = new System.Drawing.Size(93, 15);
            this.lbl_new_baudrate.TabIndex = 0;
            this.lbl_new_baudrate.Text = "New Baud Rate";
            // 
            // cbo_new_baudrate
            // 
            this.cbo_new_baudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbo_new_baudrate.FormattingEnabled = true;
            this.cbo_new_baudrate.Location = new System.Drawing.Point(105, 20);
            this.cbo_new_baudrate.Name = "cbo_new_baudrate";
            this.cbo_new_baudrate.Size = new System.Drawing.Size(147, 23);
            this.cbo_new_baudrate.TabIndex = 1;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btn_browse);
            this.groupBox3.Controls.Add(this.txt_rom_path);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Location = new System.Drawing.Point(12, 95);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(543, 83);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "ROM Patch";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(7, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 22);
            this.label2.TabIndex = 0;
            this.label2.Text = "Patch file";
            // 
            // btn_browse
            // 
            this.btn_browse.BackColor = System.Drawing.Color.Green;
            this.btn_browse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_browse.ForeColor = System.Drawing.Color.White;
            this.btn_browse.Location = new System.Drawing.Point(510, 47);
            this.btn_browse.Name = "btn_browse";
            this.btn_browse.Size = new System.Drawing.Size(26, 24);
            this.btn_browse.TabIndex = 4;
            this.btn_browse.Text = "...";
            this.btn_browse.UseVisualStyleBackColor = false;
            this.btn_browse.Click += new System.EventHandler(this.btn_browse_Click);
            // 
            // txt_rom_path
            // 
            this.txt_rom_path.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.txt_rom_path.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_rom_path.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.txt_rom_path.Location = new System.Drawing.Point(6, 48);
            this.txt_rom_path.Name = "txt_rom_path";
            this.txt_rom_path.Size = new System.Drawing.Size(504, 22);
            this.txt_rom_path.TabIndex = 3;
            // 
            // btn_exit
            // 
            this.btn_exit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btn_exit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_exit.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_exit.ForeColor = System.Drawing.Color.Black;
            this.btn_exit.Location = new System.Drawing.Point(485, 185);
            this.btn_exit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btn_exit.Name = "btn_exit";
            this.btn_exit.Size = new System.Drawing.Size(70, 24);
            this.btn_exit.TabIndex = 7;
            this.btn_exit.Text = "Exit";
            this.btn_exit.UseVisualStyleBackColor = false;
            this.btn_exit.Click += new System.EventHandler(this.btn_exit_Click);
            // 
            // Frm_ConfigROMUpgrade
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(567, 217);
            this.Controls.Add(this.btn_exit);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm_ConfigROMUpgrade";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure ROM Patch Parameters";
            this.Load += new System.EventHandler(this.Frm_ConfigROMUpgrade_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
