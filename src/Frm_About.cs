using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GPS_Viewer
{
    /// <summary>
    /// About box: the program title and the copyright line, closed with OK.
    /// </summary>
    public class Frm_About : Form
    {
        private IContainer components = null;
        private Label lbl_title;
        private Label lbl_copyright;
        private Button btn_ok;

        public Frm_About()
        {
            InitializeComponent();

            // InitializeComponent creates these labels, so their text is set after it. OK closes
            // the box through its DialogResult, and as AcceptButton it also answers Enter.
            lbl_title.Text = global.APP_TITLE;
            lbl_copyright.Text = global.COPYRIGHT;
        }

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
            this.lbl_title = new Label();
            this.lbl_copyright = new Label();
            this.btn_ok = new Button();
            this.SuspendLayout();
            // 
            // lbl_title
            // 
            this.lbl_title.Location = new Point(12, 12);
            this.lbl_title.Name = "lbl_title";
            this.lbl_title.Size = new Size(336, 20);
            this.lbl_title.TabIndex = 0;
            this.lbl_title.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lbl_copyright
            // 
            this.lbl_copyright.Location = new Point(12, 38);
            this.lbl_copyright.Name = "lbl_copyright";
            this.lbl_copyright.Size = new Size(336, 20);
            this.lbl_copyright.TabIndex = 1;
            this.lbl_copyright.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btn_ok
            // 
            this.btn_ok.DialogResult = DialogResult.OK;
            this.btn_ok.Location = new Point(142, 68);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new Size(76, 26);
            this.btn_ok.TabIndex = 2;
            this.btn_ok.Text = "OK";
            this.btn_ok.UseVisualStyleBackColor = true;
            // 
            // Frm_About
            // 
            this.AcceptButton = this.btn_ok;
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.ClientSize = new Size(360, 104);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.lbl_copyright);
            this.Controls.Add(this.lbl_title);
            this.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm_About";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "About";
            this.ResumeLayout(false);
        }
    }
}
