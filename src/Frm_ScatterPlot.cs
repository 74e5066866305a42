using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GPS_Viewer
{
    /// <summary>
    /// Side window that plots every fix as a point around a centre, with range rings out to the
    /// PlotRadius setting in metres. The centre is the mean of the fixes while AutoCenter is on,
    /// else the first fix. The newest fix is drawn larger, in red.
    /// </summary>
    public class Frm_ScatterPlot : Form
    {
        SolidBrush black_brush = new SolidBrush(Color.Black);
        SolidBrush white_brush = new SolidBrush(Color.White);
        SolidBrush red_brush = new SolidBrush(Color.Red);
        SolidBrush green_brush = new SolidBrush(Color.LimeGreen);
        Pen gray_pen = new Pen(Color.Gray);

        private List<LLA_T> _fixes;
        private IContainer components = null;

        public Frm_ScatterPlot(Frm_Main parent)
        {
            InitializeComponent();
            _fixes = new List<LLA_T>();
        }

        public void push_location(LLA_T lla)
        {
            // The parser updates one LLA_T in place, so each fix is kept as a copy.
            _fixes.Add((LLA_T)lla.Clone());
            this.Invalidate();
        }

        public void clear()
        {
            _fixes.Clear();
            this.Invalidate();
        }

        private LLA_T plot_center()
        {
            if (Properties.Settings.Default.AutoCenter == false)
            {
                return _fixes[0];
            }
            LLA_T center = new LLA_T();
            foreach (LLA_T lla in _fixes)
            {
                center.lat += lla.lat / _fixes.Count;
                center.lon += lla.lon / _fixes.Count;
                center.alt += lla.alt / _fixes.Count;
            }
            return center;
        }

        private void Frm_ScatterPlot_Paint(object sender, PaintEventArgs e)
        {
            Graphics gc = e.Graphics;
            Rectangle rect = this.ClientRectangle;
            int plot_radius = Properties.Settings.Default.PlotRadius;
            int center_x = rect.Width / 2;
            int center_y = rect.Height / 2;
            // The outer ring, PlotRadius metres, keeps a 10 px margin inside the window.
            int radius = Math.Min(center_x, center_y) - 10;

            gc.SmoothingMode = SmoothingMode.AntiAlias;
            gc.FillRectangle(black_brush, rect);

            //  (1) draw the range rings, a quarter of PlotRadius apart
            for (int k = 1; k <= 4; k++)
            {
                DrawHelper.draw_circle(gc, gray_pen, center_x, center_y, radius * k / 4);
            }
            gc.DrawLine(gray_pen, center_x - radius, center_y, center_x + radius, center_y);
            gc.DrawLine(gray_pen, center_x, center_y - radius, center_x, center_y + radius);
            gc.DrawString(plot_radius.ToString() + " m", this.Font, white_brush, center_x + 2, center_y - radius);

            //  (2) draw the fixes, oldest first so the newest stays on top
            if (_fixes.Count == 0)
            {
                return;
            }
            LLA_T center = plot_center();
            double scale = (double)radius / plot_radius;
            for (int i = 0; i < _fixes.Count; i++)
            {
                // Distance and bearing from the centre give the east and north offsets in metres.
                double distance = gps_function.COO_cal_distance(center, _fixes[i]);
                double angle = gps_function.cal_angle(center, _fixes[i]) * gps_function.D2R;
                int x = center_x + (int)Math.Round(distance * Math.Sin(angle) * scale);
                int y = center_y - (int)Math.Round(distance * Math.Cos(angle) * scale);

                if (i == _fixes.Count - 1)
                    DrawHelper.draw_circle(gc, red_brush, x, y, 4);
                else
                    DrawHelper.draw_circle(gc, green_brush, x, y, 2);
            }
        }

        private void Frm_ScatterPlot_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing only hides the window, so the View menu can show it again.
            this.Visible = false;
            e.Cancel = true;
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
            this.SuspendLayout();
            // 
            // Frm_ScatterPlot
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Black;
            this.ClientSize = new Size(300, 300);
            this.DoubleBuffered = true;
            this.Font = new Font("Arial", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm_ScatterPlot";
            this.ResizeRedraw = true;
            this.ShowInTaskbar = false;
            this.Text = "Scatter Plot";
            this.FormClosing += new FormClosingEventHandler(this.Frm_ScatterPlot_FormClosing);
            this.Paint += new PaintEventHandler(this.Frm_ScatterPlot_Paint);
            this.ResumeLayout(false);
        }
    }
}
