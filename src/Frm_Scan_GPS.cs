/*
 * Shows a borderless progress window while an AutoScanGPS scan runs on a BackgroundWorker, then
 * closes itself with the found port and baud rate copied into com and baudrate. Loading the form
 * starts the worker and a 500 ms timer. The timer only animates the bar and title and has no link
 * to real scan progress. On completion the timer stops, the results are read from the scanner the
 * worker created, and the form closes, so callers read com and baudrate after the form has closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace GPS_Viewer
{
    public class Frm_Scan_GPS : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label title;

        private System.Windows.Forms.Timer timer_refresh;
        /// <summary>
        /// Created in the Load handler, so it is null until the form has loaded.
        /// </summary>
        public BackgroundWorker backgroundworker;
        private AutoScanGPS autoscan;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_Scan_GPS));
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.title = new System.Windows.Forms.Label();
            this.timer_refresh = new System.Windows.Forms.Timer( this.components );
            this.SuspendLayout();
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // title
            // 
            resources.ApplyResources(this.title, "title");
            this.title.Name = "title";
            // 
            // timer_refresh
            // 
            this.timer_refresh.Tick += new EventHandler( this.timer_refresh_Tick );
            // 
            // Frm_Scan_GPS
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.title);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Frm_Scan_GPS";
            this.Load += new System.EventHandler(this.Scan_GPS_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        /// <summary>
        /// Results of the scan, set only in the completion handler just before the form closes.
        /// </summary>
        public string com { get; set; }
        public int baudrate { get; set; }
        public Frm_Scan_GPS()
        {
            InitializeComponent();
        }
        private void Scan_GPS_Load(object sender, EventArgs e)
        {
            try
            {
                backgroundworker = new BackgroundWorker();
                backgroundworker.WorkerReportsProgress = true;
                backgroundworker.DoWork += new DoWorkEventHandler(backgroundScanGPS_DoWork);
                backgroundworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundScanGPS_RunWorkerCompleted);
                // The string argument is passed to DoWork but not read there.
                backgroundworker.RunWorkerAsync("Start to Scan GPS");
                progressBar.Minimum = 0;
                progressBar.Maximum = 100;
                progressBar.Value = 0;
                timer_refresh.Interval = 500;
                timer_refresh.Enabled = true;
                title.Text = "Scanning GPS Device";
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
            }
        }
        private void backgroundScanGPS_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                autoscan = new AutoScanGPS();
                autoscan.Scan_GPS_Thread();
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, here the UI thread of the
        /// Load handler, so calling Close from here is allowed.
        /// </summary>
        private void backgroundScanGPS_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            timer_refresh.Enabled = false;
            this.com = autoscan.m_com;
            this.baudrate = autoscan.m_baudrate;
            Close();
        }
        private void timer_refresh_Tick(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            int value = progressBar.Value;
            // Steps by 20 and wraps after 100: starting from 0 the bar shows 20, 40, 60, 80, 100,
            // then 0 again, a six-tick cycle of three seconds at the 500 ms interval.
            value += 20;
            if (value > 100)
                value = 0;
            progressBar.Value = value;
            // The value is always a multiple of 20 from 0 to 100, so one case always matches and
            // the title never goes blank.
            switch (value)
            {
                case 00:
                    sb.AppendFormat("{0} ", "Scanning GPS Device");
                    break;
                case 20:
                    sb.AppendFormat("{0} ..", "Scanning GPS Device");
                    break;
                case 40:
                    sb.AppendFormat("{0} ....", "Scanning GPS Device");
                    break;
                case 60:
                    sb.AppendFormat("{0} .....", "Scanning GPS Device");
                    break;
                case 80:
                    sb.AppendFormat("{0} ........", "Scanning GPS Device");
                    break;
                case 100:
                    sb.AppendFormat("{0} ........", "Scanning GPS Device");
                    break;
            }
            title.Text = sb.ToString();
        }
    }
}
