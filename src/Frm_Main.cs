/*
 * Drives a serial GPS receiver through a GPS object and shows what it reports. The GPS object
 * raises NMEA, satellite and location events; each handler uses Invoke to run an On... method on
 * the form's UI thread. Those methods store the latest snapshot in fields and invalidate the
 * picture boxes, whose Paint handlers draw a sky plot, SNR bars and an info table. A one-second
 * timer counts time to first fix while connected, and reset() clears every snapshot together.
 * Connect, auto scan and ROM upgrade open and close the serial session. A scatter-plot form and an
 * NMEA control form are created hidden at startup, toggled from the View menu, and fed from the
 * same event path.
 */
using System;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.IO.Ports;
using System.Windows.Forms;

namespace GPS_Viewer
{
    public partial class Frm_Main : Form
    {
        /// <summary>
        /// The serial session object. It is created in system_init after the combos are filled, and
        /// its three events are the only source of live data for the form.
        /// </summary>
        GPS gps;
        /// <summary>
        /// Used by generate_rom_config_file to move the external upgrade tool's window over this
        /// form's client area, in screen coordinates.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        internal static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

        /// <summary>
        /// Brushes and pens shared by every Paint handler. They are created once per form and
        /// reused on each repaint instead of being allocated per draw.
        /// </summary>
        SolidBrush black_brush = new SolidBrush(Color.Black);
        SolidBrush white_brush = new SolidBrush(Color.White);
        SolidBrush red_brush   = new SolidBrush(Color.Red);
        SolidBrush blue_brush  = new SolidBrush(Color.Blue);
        SolidBrush purple_brush  = new SolidBrush(Color.Purple);
        SolidBrush green_brush  = new SolidBrush(Color.Green);
        SolidBrush lightcoral_brush = new SolidBrush(Color.LightCoral);

        Pen black_pen = new Pen(Color.Black);
        Pen white_pen = new Pen(Color.White);
        Pen light_gray_pen = new Pen(Color.LightGray);
        Pen gray_pen  = new Pen(Color.Gray);
        Pen red_pen  = new Pen(Color.Red);
        Pen purple_pen = new Pen(Color.Purple);
        Pen green_pen = new Pen(Color.Green);

        /// <summary>
        /// Latest snapshots read by the Paint handlers. They are only assigned on the UI thread, by
        /// the On... methods and by reset(), and each update replaces the whole object.
        /// </summary>
        private GPS_LOCATION _location;
        private GPS_SATELLITES _gp_sates;
        private GPS_SATELLITES _gl_sates;

        /// <summary>
        /// Whole seconds counted by timer_1s while the current location has no fix. It is shown in
        /// the TTFF row and zeroed by reset().
        /// </summary>
        private int ttff;
        public Frm_ScatterPlot frm_scatter_plot;
        public Frm_NMEA_Control frm_nmea_save;

        /// <summary>
        /// InitializeComponent must run before system_init, which fills combos and sets properties
        /// on the designer-created controls.
        /// </summary>
        public Frm_Main()
        {
            InitializeComponent();
            system_init();
        }

        /// <summary>
        /// Order matters here: the snapshots are non-null before any Paint can read them, and the
        /// companion forms exist before GPS events can call push_location or NMEA_Received on them.
        /// </summary>
        private void system_init()
        {
            _location = new GPS_LOCATION();
            _gp_sates = new GPS_SATELLITES();
            _gl_sates = new GPS_SATELLITES();

            // The scatter-plot form is shown once and then hidden. The View menu later only
            // toggles Visible on this same instance, and VisibleChanged keeps the menu check mark
            // in step when the form hides itself.
            frm_scatter_plot = new Frm_ScatterPlot(this);
            frm_scatter_plot.VisibleChanged += new EventHandler(frm_scatter_plot_VisibleChanged);
            frm_scatter_plot.Show();
            frm_scatter_plot.Visible = false;

            // The NMEA control form also reports mode switches and closing, which lock or unlock
            // the device and command panels.
            frm_nmea_save = new Frm_NMEA_Control(this);
            frm_nmea_save.VisibleChanged += new EventHandler(frm_nmea_save_VisibleChanged);
            frm_nmea_save.ModeChanged += new ModeChangedEventHandler(frm_nmea_save_ModeChanged);
            frm_nmea_save.ClosedChanged += new EventHandler(frm_nmea_save_ClosedChanged);
            frm_nmea_save.Show();
            frm_nmea_save.Visible = false;

            // Both combos are filled from the saved settings before the GPS object exists, so the
            // first Connect uses the last saved port and rate.
            reload_comport();
            reload_baudrate();
            gps = new GPS();
            gps.NMEAChanged += new UpdateNMEAEventHandler(NMEAChangedHandler);
            gps.SatellitesChanged += new UpdateSatellitesEventHandler(SatellitesChangedHandler);
            gps.LocationChanged += new UpdatePositionEventHandler(LocationChangedHandler);

            // The tooltip shows the configured patch path; menu_rom_config_Click refreshes it
            // after the dialog closes.
            toolTip.SetToolTip(btn_upgrade, GPS_Viewer.Properties.Settings.Default.ROM_PatchPath);

            reset_ttff();

            // The upgrade button and the ROM menu are visible only when this switch is set.
            btn_upgrade.Visible = global.SWCFG_ROM_UPGRADE;
            menu_rom.Visible = global.SWCFG_ROM_UPGRADE;

            this.Text = global.APP_TITLE;
        }

        /// <summary>
        /// Unlocks the panels that PLAY mode disabled, so the live session can be used again after
        /// the NMEA control form closes.
        /// </summary>
        void frm_nmea_save_ClosedChanged(object sender, EventArgs e)
        {
            panel_device.Enabled = true;
            panel_command.Enabled = true;
        }

        /// <summary>
        /// Both modes clear the display through reset() so that recorded and live data never mix.
        /// SAVE leaves any live connection running.
        /// </summary>
        void frm_nmea_save_ModeChanged(object sender, NMEAControlEventArgs e)
        {
            if (e.mode == NMEA_CONTROL_MODE.SAVE)
            {
                panel_device.Enabled = true;
                panel_command.Enabled = true;
                reset();
            }
            else if (e.mode == NMEA_CONTROL_MODE.PLAY)
            {
                // Playback replaces the live stream, so the serial session is disconnected as the
                // Connect button does, and the device and command panels are locked.
                if (gps.isOnLine)
                    btn_connect_Click(this, new EventArgs());

                panel_device.Enabled = false;
                panel_command.Enabled = false;
                reset();
            }
        }

        private void reset_ttff()
        {
            ttff = 0;
        }

        private void incremental_ttff()
        {
            ttff++;
        }

        /// <summary>
        /// Runs on the UI thread. The location is fed to the scatter plot whether or not that form
        /// is visible, so its history builds up while hidden.
        /// </summary>
        private void OnLocationChanged(GPS_LOCATION location)
        { // for: public delegate void updateLocationDelegate(GPS_LOCATION location);
            _location = location;
            pic_info.Invalidate();
            frm_scatter_plot.push_location(location.lla);
        }

        /// <summary>
        /// Invoke runs OnLocationChanged on the form's UI thread and blocks the raising thread
        /// until it returns. This keeps every write to the snapshot fields on one thread.
        /// </summary>
        public void LocationChangedHandler(Object sender, GPSLocationEventArgs e)
        {// for: public event UpdatePositionEventHandler LocationChanged;
            updateLocationDelegate location = new updateLocationDelegate(OnLocationChanged);
            this.Invoke(location, new object[] { e.location });
        }

        /// <summary>
        /// Only GPS and GLONASS lists are kept; a list of any other type is dropped, but both
        /// satellite views are still repainted.
        /// </summary>
        void OnSatellitesChanged(GPS_SATELLITES sates)
        { //for: public delegate void updateSatellitesDelegate(GPS_SATELLITES sates);
            if (sates.type == GSV_TYPE.GPS)
            {
                _gp_sates = sates;
            }
            else if (sates.type == GSV_TYPE.GLONASS)
            {
                _gl_sates = sates;
            }
            pic_radar.Invalidate();
            pic_bar.Invalidate();
        }

        /// <summary>
        /// Same Invoke pattern as LocationChangedHandler, for satellite lists.
        /// </summary>
        public void SatellitesChangedHandler(Object sender, GPSSatellitesEventArgs e)
        {// for: public event UpdateSatellitesEventHandler SatellitesChanged;
            updateSatellitesDelegate gps_sates = new updateSatellitesDelegate(OnSatellitesChanged);
            this.Invoke(gps_sates, new Object[] { e.sates });
        }

        /// <summary>
        /// A PSRF150 or PSTMVER sentence clears both the GPS object's state and the whole display
        /// before that sentence is shown. As a result, it becomes the first line in the text box.
        /// </summary>
        void OnNMEAChanged(GPS_NMEA nmea)
        {  // for: public delegate void updateNMEADelegate(GPS_NMEA nmea);
            if (nmea.type == GPS_NMEA_TYPE.PSRF150)
            {
                gps_reset();
                txt_nmea.Text = "";
            }
            else if (nmea.type == GPS_NMEA_TYPE.PSTMVER)
            {
                gps_reset();
                txt_nmea.Text = "";
            }

            // SelectionColor is set before AppendText so that the appended sentence takes the
            // color carried by the NMEA object.
            txt_nmea.SelectionColor = nmea.color;
            txt_nmea.AppendText(nmea.ToString());
            // Moving the caret to the end and scrolling to it keeps the newest sentence in view.
            txt_nmea.SelectionStart = txt_nmea.Text.Length;
            txt_nmea.ScrollToCaret();

            // Sentences reach the NMEA control form only while it is visible; while it is hidden
            // it receives nothing.
            if (frm_nmea_save.Visible == true)
            {
                frm_nmea_save.NMEA_Received(nmea);
            }
        }

        /// <summary>
        /// Same Invoke pattern as the other handlers, for raw sentences.
        /// </summary>
        public void NMEAChangedHandler(Object sender, GPSNMEAEventArgs e)
        {// for: public event UpdateNMEAEventHandler NMEAChanged;
            updateNMEADelegate nmea = new updateNMEADelegate(OnNMEAChanged);
            this.Invoke(nmea, new Object[] { e.nmea });
        }

        /// <summary>
        /// Rebuilds the port list from the system's port names. With ports COM1 and COM3 and a
        /// saved COM3, select_com is 1 and COM3 is chosen. With a saved COM1, select_com is 0 and
        /// the else branch picks index 0, which is the same port. If no ports exist, nothing is
        /// selected and cbo_com.Text is empty.
        /// </summary>
        private void reload_comport()
        {
            string[] ports = SerialPort.GetPortNames();
            cbo_com.Items.Clear();
            int select_com = -1;

            foreach (string port in ports)
            {
                cbo_com.Items.Add(port);
                if (GPS_Viewer.Properties.Settings.Default.COM.Equals(port))
                    select_com = cbo_com.Items.Count - 1;
            }

            // Items.Clear resets SelectedIndex to -1, so when the saved port is not matched above
            // the else branch falls back to the first port.
            if (select_com > 0)
                cbo_com.SelectedIndex = select_com;
            else if (cbo_com.SelectedIndex < 0)
            {
                if (cbo_com.Items.Count > 0)
                    cbo_com.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Offers six fixed rates and selects the saved one. A saved 115200 selects index 5; a
        /// saved rate not in the list, such as 14400, falls back to index 0 (4800).
        /// </summary>
        private void reload_baudrate()
        {
            int[] baudrates = new int[6] {4800, 9600, 19200, 38400, 57600, 115200 };
            cbo_baudrate.Items.Clear();
            int select_baudrate = -1;

            foreach (int baudrate in baudrates)
            {
                cbo_baudrate.Items.Add(baudrate.ToString());
                if (GPS_Viewer.Properties.Settings.Default.Baudrate == baudrate)
                    select_baudrate = cbo_baudrate.Items.Count - 1;
            }
            if (select_baudrate >= 0)
                cbo_baudrate.SelectedIndex = select_baudrate;
            else
                cbo_baudrate.SelectedIndex = 0;

        }

        /// <summary>
        /// Draws a disc of radius 8 centred on (cx, cy), blue when the satellite is used in the fix
        /// and red otherwise, with its PRN centred in white. The font and format are created and
        /// disposed on every call.
        /// </summary>
        private void draw_gp_satellite(Graphics gc, int cx, int cy, GPS_SATE sate)
        {
            int radius = 8;
            if (sate.use_fixed)
                DrawHelper.draw_circle(gc, blue_brush, cx, cy, radius);
            else
                DrawHelper.draw_circle(gc, red_brush, cx, cy, radius);

            string label = sate.prn.ToString();
            Font font = new Font("Arial", 8);
            RectangleF rect = new RectangleF(cx - radius, cy - radius, 2 * radius, 2 * radius);
            StringFormat strFormat = new StringFormat();
            strFormat.Alignment = StringAlignment.Center;
            strFormat.LineAlignment = StringAlignment.Center;

            gc.DrawString(label, font, white_brush, rect, strFormat);
            font.Dispose();
            strFormat.Dispose();
        }

        /// <summary>
        /// GLONASS counterpart of draw_gp_satellite: purple when used in the fix and green
        /// otherwise, with the same size and label.
        /// </summary>
        private void draw_gl_satellite(Graphics gc, int cx, int cy, GPS_SATE sate)
        {
            int radius = 8;
            
            if (sate.use_fixed)
                DrawHelper.draw_circle(gc, purple_brush, cx, cy, radius);
            else
                DrawHelper.draw_circle(gc, green_brush, cx, cy, radius);

            string label = sate.prn.ToString();
            Font font = new Font("Arial", 8);
            RectangleF rect = new RectangleF(cx - radius, cy - radius, 2 * radius, 2 * radius);
            StringFormat strFormat = new StringFormat();
            strFormat.Alignment = StringAlignment.Center;
            strFormat.LineAlignment = StringAlignment.Center;

            gc.DrawString(label, font, white_brush, rect, strFormat);
            font.Dispose();
            strFormat.Dispose();
        }

        /// <summary>
        /// Sky plot with a fixed 65-pixel radius around the centre of the picture box. For the
        /// 190x160 designer size the centre is (95,80).
        /// </summary>
        private void pic_radar_Paint(object sender, PaintEventArgs e)
        {
            Graphics gc = e.Graphics;

            Rectangle rect = pic_radar.ClientRectangle;

            int length = 130;
            int radius = length / 2;
            int center_x = rect.Width / 2;
            int center_y = rect.Height / 2;

            gc.SmoothingMode = SmoothingMode.AntiAlias;
            gc.FillRectangle(black_brush, rect);

            //  (1) draw background
            for (float ele = 0.0f; ele <= 90.0f; ele += 30.0f)
            {
                // The rings are evenly spaced at 0, 30, 60 and 90 degrees. Convert.ToInt32 rounds,
                // giving r = 0, 22, 43 and 65.
                int r = Convert.ToInt32(radius * (ele / 90.0));
                DrawHelper.draw_circle(gc, light_gray_pen, center_x, center_y, r);
            }
            gc.DrawLine(light_gray_pen, center_x - radius, center_y, radius + center_x, center_y);
            gc.DrawLine(light_gray_pen, center_x, center_y - radius, center_x, center_y + radius);

            //  (2) draw GPS satellites
            foreach (GPS_SATE sate in _gp_sates.sates)
            {
                // Zenith maps to the centre and elevation 0 to the outer ring. For elevation 30
                // and azimuth 90, r = 65 - 21.67 = 43.33, sx = 95 + 43 = 138 and sy = 80, so the
                // satellite sits right of centre.
                double r = (radius - radius * (sate.elev / 90.0));
                int sx = center_x + (int)(r * Math.Sin(sate.azimuth * gps_function.D2R));
                // Azimuth is measured clockwise from the top: sine gives x, and cosine is
                // subtracted because screen y grows downward.
                int sy = center_y - (int)(r * Math.Cos(sate.azimuth * gps_function.D2R));

                draw_gp_satellite(gc, sx, sy, sate);
            }

            //  (3) draw GLONASS satellites
            foreach (GPS_SATE sate in _gl_sates.sates)
            {
                double r = (radius - radius * (sate.elev / 90.0));
                int sx = center_x + (int)(r * Math.Sin(sate.azimuth * gps_function.D2R));
                int sy = center_y - (int)(r * Math.Cos(sate.azimuth * gps_function.D2R));

                draw_gl_satellite(gc, sx, sy, sate);
            }
        }

        /// <summary>
        /// Bar height is snr/50 of bar_limit, with negative SNR treated as 0. With bar_limit 50, an
        /// SNR of 35 gives 35 pixels and an SNR of 60 is capped at 50. The bar grows upward from
        /// the baseline dy.
        /// </summary>
        private void draw_gp_satellite_bar(Graphics gc, int dx, int dy, int bar_width, int bar_limit, GPS_SATE sate)
        {
            int snr = (sate.snr > 0) ? sate.snr : 0;
            int bar_height = (int)((snr / 50.0) * bar_limit);
            if (bar_height > bar_limit)
                bar_height = bar_limit;

            Rectangle rect = new Rectangle(dx, dy - bar_height, bar_width, bar_height);

            // Satellites used in the fix get a filled bar; the others get an outlined bar on
            // black.
            if (sate.use_fixed)
            {
                gc.FillRectangle(blue_brush, rect);
            }
            else
            {
                gc.FillRectangle(black_brush, rect);
                gc.DrawRectangle(red_pen, rect);
            }

            Font snr_font = new Font("Arial", 8);
            // The SNR number is drawn just above the baseline only when the SNR is positive, so
            // satellites without a value show an empty bar and no number.
            if (snr > 0)
            {
                string label = snr.ToString();
                SizeF label_size = gc.MeasureString(label, snr_font);

                RectangleF text_rect = new RectangleF(dx, dy - label_size.Height, bar_width, label_size.Height);
                StringFormat strFormat = new StringFormat();
                strFormat.Alignment = StringAlignment.Center;
                strFormat.LineAlignment = StringAlignment.Center;
                gc.DrawString(label, snr_font, white_brush, text_rect, strFormat);
                strFormat.Dispose();
            }

            string prn = sate.prn.ToString();
            SizeF prn_size = gc.MeasureString(prn, snr_font);
            // The font is disposed right after its last use, which measures the PRN text height.
            // That height sets how far below the baseline the PRN disc is centred.
            snr_font.Dispose();
            int cx = dx + bar_width / 2;
            int cy = (int)(dy + prn_size.Height);
            draw_gp_satellite(gc, cx, cy, sate);
        }

        /// <summary>
        /// GLONASS counterpart of draw_gp_satellite_bar: purple fill when used in the fix, green
        /// outline otherwise.
        /// </summary>
        private void draw_gl_satellite_bar(Graphics gc, int dx, int dy, int bar_width, int bar_limit, GPS_SATE sate)
        {
            int snr = (sate.snr > 0) ? sate.snr : 0;
            int bar_height = (int)((snr / 50.0) * bar_limit);
            if (bar_height > bar_limit)
                bar_height = bar_limit;

            Rectangle rect = new Rectangle(dx, dy - bar_height, bar_width, bar_height);

            if (sate.use_fixed)
            {
                gc.FillRectangle(purple_brush, rect);
            }
            else
            {
                gc.FillRectangle(black_brush, rect);
                gc.DrawRectangle(green_pen, rect);
            }

            Font snr_font = new Font("Arial", 8);
            if (snr > 0)
            {
                string label = snr.ToString();
                SizeF label_size = gc.MeasureString(label, snr_font);

                RectangleF text_rect = new RectangleF(dx, dy - label_size.Height, bar_width, label_size.Height);
                StringFormat strFormat = new StringFormat();
                strFormat.Alignment = StringAlignment.Center;
                strFormat.LineAlignment = StringAlignment.Center;
                gc.DrawString(label, snr_font, white_brush, text_rect, strFormat);
                strFormat.Dispose();
            }

            string prn = sate.prn.ToString();
            SizeF prn_size = gc.MeasureString(prn, snr_font);
            snr_font.Dispose();
            int cx = dx + bar_width / 2;
            int cy = (int)(dy + prn_size.Height);
            draw_gl_satellite(gc, cx, cy, sate);
        }

        /// <summary>
        /// Grid lines at y = 0, 10, ..., 50 match the bar scale, so each line is 10 SNR units; an
        /// SNR of 20 reaches the line at y = 30.
        /// </summary>
        private void pic_bar_Paint(object sender, PaintEventArgs e)
        {
            Graphics gc = e.Graphics;

            Rectangle rect = pic_bar.ClientRectangle;

            int bar_width = 10;
            int dx_step = 16;
            int ddx = 2;
            int bar_limit = 5 * bar_width;
            int nCount= 0;

            gc.SmoothingMode = SmoothingMode.AntiAlias;
            gc.FillRectangle(black_brush, pic_bar.ClientRectangle);

            //  (1) draw background
            for (int k = 0; k < 6; k++)
                gc.DrawLine(light_gray_pen, 0, k * bar_width, rect.Width, k * bar_width);

            //  (2) draw GPS satellites
            List<GPS_SATE> gp_sates = _gp_sates.sates;
            for (int i = 0; i < gp_sates.Count; i++)
            {
                // Slots advance by 18 pixels from x = 2. GLONASS bars continue the same count
                // after the GPS bars, so with 3 GPS satellites the first GLONASS bar starts at x =
                // 56.
                int dx = ddx + nCount*(dx_step + ddx);
                int dy = bar_limit;

                // dx_step (16) is passed as the bar width, so bars are 16 pixels wide with 2-pixel
                // gaps. Slots up to index 23 fit within the 440-pixel width.
                draw_gp_satellite_bar(gc, dx, dy, dx_step, bar_limit, gp_sates[i]);

                nCount++;
            }

            //  (3) draw GLONASS satellites
            List<GPS_SATE> gl_sates = _gl_sates.sates;
            for (int i = 0; i < gl_sates.Count; i++)
            {
                int dx = ddx + nCount * (dx_step + ddx);
                int dy = bar_limit;

                draw_gl_satellite_bar(gc, dx, dy, dx_step, bar_limit, gl_sates[i]);

                nCount++;
            }
        }

        /// <summary>
        /// Fills the rounded label path with a dark-to-lime diagonal gradient and centres the label
        /// text over its bounding rectangle.
        /// </summary>
        private void draw_LinearGradientLabel(Graphics gc, string label, Rectangle rect, GraphicsPath path)
        {
            LinearGradientBrush lgb = new LinearGradientBrush(rect, Color.DarkGreen, Color.LimeGreen, LinearGradientMode.ForwardDiagonal);
            gc.FillPath(lgb, path);
            lgb.Dispose();

            Font label_font = new Font("Arial", 8);
            StringFormat strFormat = new StringFormat();
            strFormat.Alignment = StringAlignment.Center;
            strFormat.LineAlignment = StringAlignment.Center;
            gc.DrawString(label, label_font, white_brush, rect, strFormat);
            label_font.Dispose();
            strFormat.Dispose();
        }

        /// <summary>
        /// Full-width row with white value text.
        /// </summary>
        private void draw_one_row(Graphics gc,  int dy, string label, string text)
        {
            draw_one_row(gc, dy, label, text, Color.White);
        }

        /// <summary>
        /// Full-width row: a 70-pixel gradient label at x = 0 followed by a 110-pixel value area,
        /// both 15 pixels high.
        /// </summary>
        private void draw_one_row(Graphics gc, int dy, string label, string text, Color text_color)
        {
            int label_width = 70, label_height = 15;
            int text_width = 110, text_height = 15;

            int dx = 0;

            GraphicsPath label_path = RoundedRectangle.Create(0 + dx, dy, label_width, label_height, 4);
            Rectangle label_rect = new Rectangle(0 + dx, dy, label_width, label_height);
            draw_LinearGradientLabel(gc, label, label_rect, label_path);
            label_path.Dispose();

             Rectangle text_rect = new Rectangle(2 * dx + label_width, dy, text_width, text_height);
            Font text_font = new Font("Arial", 8);
            StringFormat strFormat = new StringFormat();
            strFormat.Alignment = StringAlignment.Center;
            strFormat.LineAlignment = StringAlignment.Center;
            SolidBrush text_brush = new SolidBrush(text_color);
             gc.DrawString(text, text_font, text_brush, text_rect, strFormat);
             text_brush.Dispose();
            text_font.Dispose();
            strFormat.Dispose();
        }

        /// <summary>
        /// Half-width row at column dx: a 40-pixel label and a 50-pixel value, with the value
        /// always in white.
        /// </summary>
        private void draw_one_row(Graphics gc, int dx, int dy, string label, string text)
        {
            int label_width = 40, label_height = 15;
            int text_width = 50, text_height = 15;

            GraphicsPath label_path = RoundedRectangle.Create(dx, dy, label_width, label_height, 4);
            Rectangle label_rect = new Rectangle(dx, dy, label_width, label_height);
            draw_LinearGradientLabel(gc, label, label_rect, label_path);
            label_path.Dispose();

            Rectangle text_rect = new Rectangle(dx + label_width, dy, text_width, text_height);
            Font text_font = new Font("Arial", 8);
            StringFormat strFormat = new StringFormat();
            strFormat.Alignment = StringAlignment.Center;
            strFormat.LineAlignment = StringAlignment.Center;
            gc.DrawString(text, text_font, white_brush, text_rect, strFormat);
            text_font.Dispose();
            strFormat.Dispose();
        }

        /// <summary>
        /// Rows step 18 pixels from y = 3, giving y = 3, 21, 39, 57, 75, 93, 111 and 129. The last
        /// three rows are split into two columns at x = 0 and x = 125, half of 250.
        /// </summary>
        private void pic_info_Paint(object sender, PaintEventArgs e)
        {
            Graphics gc = e.Graphics;
            Rectangle rect = pic_info.ClientRectangle;
            // Takes one reference to the current snapshot so that every row is drawn from the same
            // location object.
            GPS_LOCATION location = _location;

            int label_height = 15;

            int row_y = 3;
            int col_width = rect.Width / 2;

            gc.SmoothingMode = SmoothingMode.AntiAlias;
            gc.FillRectangle(black_brush, rect);

            // Fixed Mode shows the location's own text in blue when fixed and red otherwise. Each
            // other value is blank until its has_ flag is set.
            draw_one_row(gc, row_y, "Fixed Mode", location.ToString(), location.Fixed ? Color.Blue : Color.Red);
            row_y += 3 + label_height;
            draw_one_row(gc, row_y, "DateTime", (location.has_date) ? gps_function.DateTime2string(location.utc) : "");
            row_y += 3 + label_height;
            draw_one_row(gc, row_y, "Latitude",  (location.has_location) ? gps_function.Conv_Lat(location.lla.lat ) : "");
            row_y += 3 + label_height;
            draw_one_row(gc, row_y, "Longitude",  (location.has_location) ? gps_function.Conv_Lon(location.lla.lon) :"");
            row_y += 3 + label_height;
            draw_one_row(gc, row_y, "Altitude",  (location.has_altitude) ? gps_function.Conv_Alt(location.lla.alt, false) : "");
            row_y += 3 + label_height;
            draw_one_row(gc, 0, row_y, "Speed", (location.has_speed) ? gps_function.Conv_Speed(location.speed, false) : "");
            draw_one_row(gc, col_width, row_y, "Course", (location.has_course) ? location.course.ToString("F1") : "");
            row_y += 3 + label_height;
            draw_one_row(gc, 0, row_y, "HDOP", (location.has_hdop) ? location.hdop.ToString("F1") : "");
            draw_one_row(gc, col_width, row_y, "VDOP", (location.has_vdop) ? location.vdop.ToString("F1") : "");
            row_y += 3 + label_height;
            draw_one_row(gc, 0, row_y, "PDOP", (location.has_pdop) ? location.pdop.ToString("F1") : "");
            // TTFF is always shown; it reads the counter maintained by timer_1s.
            draw_one_row(gc, col_width, row_y, "TTFF", ttff.ToString());
        }

        private void com_baudrate_enable(bool enable)
        {
            cbo_com.Enabled = enable;
            cbo_baudrate.Enabled = enable;
        }

        /// <summary>
        /// Persists the port and rate so that reload_comport, reload_baudrate and Auto Scan try
        /// them first next time.
        /// </summary>
        private void save_com_baudrate_parameter(string com, int baudrate)
        {
            GPS_Viewer.Properties.Settings.Default.COM = com;
            GPS_Viewer.Properties.Settings.Default.Baudrate = baudrate;
            GPS_Viewer.Properties.Settings.Default.Save();
        }
        /// <summary>
        /// Toggles the connection, using btn_connect.Tag as the state: null or false means
        /// disconnected. Auto Scan, PLAY mode and the button itself all call it. int.Parse succeeds
        /// because the list only holds the six numeric rates and reload_baudrate always selects
        /// one.
        /// </summary>
        private void btn_connect_Click(object sender, EventArgs e)
        {
            string com = cbo_com.Text;
            int select_baudrate = int.Parse(cbo_baudrate.Text);
            GPS_RESPONSE response = GPS_RESPONSE.NONE;

            if (btn_connect.Tag == null || btn_connect.Tag.Equals(false))
            {
                // Only UART_OK proceeds; any other response leaves the form disconnected and
                // unchanged, with no message.
                response = gps.set_com_param(com, select_baudrate);
                if (response == GPS_RESPONSE.UART_OK)
                {
                    // Clears the old device and display state before start_online, so new
                    // sentences land on an empty view.
                    gps_reset();
                    gps.start_online();

                    btn_connect.Tag = true;
                    btn_connect.Text = "Disconnect";
                    // Starting the timer starts the TTFF count, and disconnecting stops it, which
                    // freezes the shown value.
                    timer_1s.Enabled = true;
                    com_baudrate_enable(false);
                    save_com_baudrate_parameter(com, select_baudrate);
                }
            }
            else
            {
                btn_connect.Tag = false;
                btn_connect.Text = "Connect";
                gps.end_online();
                timer_1s.Enabled = false;
                com_baudrate_enable(true);
            }
        }

        private void btn_refresh_Click(object sender, EventArgs e)
        {
            reload_comport();
        }

        /// <summary>
        /// Ends the serial session on close if one is running.
        /// </summary>
        private void frm_main_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (gps.isOnLine == true)
                gps.end_online();
        }

        /// <summary>
        /// Start commands are sent only while the port is open; otherwise the click does nothing.
        /// </summary>
        private void btn_coldstart_Click(object sender, EventArgs e)
        {
            if (gps.isOpen == true)
            {
                gps.cold_start();
            }
        }

        private void btn_warmstart_Click(object sender, EventArgs e)
        {
            if (gps.isOpen == true)
            {
                gps.warm_start();
            }
        }

        private void btn_hotstart_Click(object sender, EventArgs e)
        {
            if (gps.isOpen == true)
            {
                gps.hot_start();
            }
        }

        /// <summary>
        /// Adds one second each tick until the location reports a fix, then stops counting. A fix
        /// after 35 ticks leaves TTFF at 35 until reset() zeroes it.
        /// </summary>
        private void timer_1s_Tick(object sender, EventArgs e)
        {
            if (_location.Fixed == false)
            {
                incremental_ttff();
                pic_info.Invalidate();
            }
        }
        /// <summary>
        /// Clears only the form's view: counter, snapshots, all three pictures, the scatter plot
        /// and the text box. The device is left as it is.
        /// </summary>
        private void reset()
        {
            reset_ttff();
            _location = new GPS_LOCATION();
            _gp_sates = new GPS_SATELLITES();
            _gl_sates = new GPS_SATELLITES();
            pic_info.Invalidate();
            pic_radar.Invalidate();
            pic_bar.Invalidate();
            frm_scatter_plot.clear();
            txt_nmea.Text = "";
        }

        /// <summary>
        /// Resets the GPS object and then the view, so that both sides start empty together.
        /// </summary>
        private void gps_reset()
        {
            gps.reset();
            reset();
        }

        private void menu_exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void frm_main_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Finds a receiver and connects to it. Without the debug switch it first tests the saved
        /// port and rate; only an NMEA_OK answer skips the scan dialog.
        /// </summary>
        private void btn_autoscan_Click(object sender, EventArgs e)
        {
            GPS_RESPONSE response = GPS_RESPONSE.NONE;
            string find_com = "";
            int find_baudrate = 0;

            // An open connection is closed first through the same toggle, so the final call to
            // btn_connect_Click connects rather than disconnects.
            if (btn_connect.Tag != null && btn_connect.Tag.Equals(true) )
            {
                btn_connect_Click(this, new EventArgs());
            }

            if (global.SWCFG_AUTO_SCAN_DEBUG == false)
            {
                response = gps.set_com_param(GPS_Viewer.Properties.Settings.Default.COM, GPS_Viewer.Properties.Settings.Default.Baudrate);
                if (response == GPS_RESPONSE.UART_OK)
                    response = gps.test_gps();
                if (response == GPS_RESPONSE.NMEA_OK)
                {
                    find_com = GPS_Viewer.Properties.Settings.Default.COM;
                    find_baudrate = GPS_Viewer.Properties.Settings.Default.Baudrate;
                }
                else
                {
                    // Any result other than NMEA_OK is set back to NONE so that the scan dialog
                    // below runs.
                    response = GPS_RESPONSE.NONE;
                }
            }

            if (response != GPS_RESPONSE.NMEA_OK)
            {
                Frm_Scan_GPS frm = new Frm_Scan_GPS();
                frm.ShowDialog();
                find_com = frm.com;
                find_baudrate = frm.baudrate;
                // An empty or null port from the dialog means nothing was found; the form stays
                // disconnected after the warning.
                if (find_com == "" || find_com == null)
                {
                    MessageBox.Show("No GPS Device Found ...", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // A port or rate missing from the combos leaves the previous selection, and Connect
            // then uses that selection instead.
            if (cbo_com.Items.Contains(find_com))
                cbo_com.SelectedItem = find_com;
            if (cbo_baudrate.Items.Contains(find_baudrate.ToString()))
                cbo_baudrate.SelectedItem = find_baudrate.ToString();
            btn_connect_Click(this, new EventArgs());
        }

        /// <summary>
        /// Toggles the scatter-plot form. When it is shown, it is placed against the right edge of
        /// the main window and given the full outer height from GetWindowRectangle.
        /// </summary>
        private void menu_scatter_plot_Click(object sender, EventArgs e)
        {
            if (menu_scatter_plot.Checked == true)
            {
                frm_scatter_plot.Visible = false;
                menu_scatter_plot.Checked = false;
                return;
            }

            Point frm_pos = this.Location;
            frm_pos.X += this.Width;
            int frm_height;

            RECT rect = Win32Helper.GetWindowRectangle(this.Handle);
            frm_height = rect.Bottom - rect.Top;

            frm_scatter_plot.StartPosition = FormStartPosition.Manual;
            frm_scatter_plot.Location = frm_pos;
            frm_scatter_plot.Height = frm_height;

            frm_scatter_plot.Visible = true;
            menu_scatter_plot.Checked = true;
        }

        /// <summary>
        /// Keeps the menu check mark in step when the form is hidden by other means.
        /// </summary>
        private void frm_nmea_save_VisibleChanged(object sender, EventArgs e)
        {
            menu_nmea_save.Checked = frm_nmea_save.Visible;
        }


        private void frm_scatter_plot_VisibleChanged(object sender, EventArgs e)
        {
            menu_scatter_plot.Checked = frm_scatter_plot.Visible;
        }

        private void Frm_main_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Toggles the NMEA control form. When it is shown, it is placed directly below the main
        /// window and given the window's full outer width.
        /// </summary>
        private void menu_nmea_save_Click(object sender, EventArgs e)
        {
            if (menu_nmea_save.Checked == true)
            {
                frm_nmea_save.Visible = false;
                menu_nmea_save.Checked = false;
                return;
            }

            Point frm_pos = this.Location;
            frm_pos.Y += this.Height;
            int frm_width;

            RECT rect = Win32Helper.GetWindowRectangle(this.Handle);
            frm_width = rect.Right - rect.Left;

            frm_nmea_save.StartPosition = FormStartPosition.Manual;
            frm_nmea_save.Location = frm_pos;
            frm_nmea_save.Width = frm_width;

            frm_nmea_save.Visible = true;
            menu_nmea_save.Checked = true;
        }

        private void menu_about_Click(object sender, EventArgs e)
        {
            Frm_About frm_About = new Frm_About();
            frm_About.ShowDialog();
        }

        /// <summary>
        /// The Reset menu items mirror the start buttons and are likewise ignored unless the port
        /// is open.
        /// </summary>
        private void menu_reset_hotstart_Click(object sender, EventArgs e)
        {
            if (gps.isOpen == true)
            {
                gps.hot_start();
            }
        }

        private void menu_reset_warmstart_Click(object sender, EventArgs e)
        {
            if (gps.isOpen == true)
            {
                gps.warm_start();
            }
        }

        private void menu_reset_coldstart_Click(object sender, EventArgs e)
        {
            if (gps.isOpen == true)
            {
                gps.cold_start();
            }
        }

        /// <summary>
        /// Unlike the start commands, a factory reset also clears the GPS object and the whole view
        /// through gps_reset.
        /// </summary>
        private void menu_reset_factory_reset_Click(object sender, EventArgs e)
        {
            if (gps.isOpen == true)
            {
                gps.factory_reset();
                gps_reset();
            }
        }

        /// <summary>
        /// The dialog is modal and may change the patch path, so the tooltip is refreshed after it
        /// closes.
        /// </summary>
        private void menu_rom_config_Click(object sender, EventArgs e)
        {
            Frm_ConfigROMUpgrade frm_ConfigROMUpgrade = new Frm_ConfigROMUpgrade();
            frm_ConfigROMUpgrade.ShowDialog();
            toolTip.SetToolTip(btn_upgrade, GPS_Viewer.Properties.Settings.Default.ROM_PatchPath);
        }

        /// <summary>
        /// Writes one line to inputConfig.txt in the working directory: port, current rate,
        /// protocol, new rate, FALSE, then the patch path. For example: UART COM3 9600 BIN_ACK_NACK
        /// 115200 FALSE followed by the path. ROM_Protocol 0 selects BIN_ACK_NACK and any other
        /// value selects BIN_RAW.
        /// </summary>
        private void generate_rom_config_file(string original_com, int original_baudrate)
        {
            StringBuilder sb = new StringBuilder();
            string config_filename = "inputConfig.txt";

            sb.AppendFormat("UART {0} {1} {2} {3} FALSE {4}\r\n", original_com, original_baudrate,
                        (GPS_Viewer.Properties.Settings.Default.ROM_Protocol == 0) ? ROM_PROTOCOL.BIN_ACK_NACK : ROM_PROTOCOL.BIN_RAW,
                        GPS_Viewer.Properties.Settings.Default.ROM_NewBaudrate,
                        GPS_Viewer.Properties.Settings.Default.ROM_PatchPath);

            if (File.Exists(config_filename))
            {
                File.Delete(config_filename);
            }
            // FileMode.CreateNew throws if the file exists, which is why any old file is deleted
            // first.
            FileStream fs = File.Open(config_filename, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);
            sw.Write(sb.ToString());
            sw.Close();

            Process proc = new Process();
            proc.StartInfo.FileName = "ROMPatchApplication.exe";
            proc.StartInfo.Arguments = config_filename;
            proc.Start();
            // Waits until the tool has created its window and is idle before MoveWindow is called
            // on its handle.
            proc.WaitForInputIdle();

            Rectangle rect = this.RectangleToScreen(this.ClientRectangle);
            // The tool's main window is resized to this form's client area, converted to screen
            // coordinates, so it appears in place of the viewer.
            MoveWindow(proc.MainWindowHandle, rect.Left, rect.Top, rect.Width, rect.Height, true);

            // WaitForExit blocks the UI thread, so this form neither repaints nor handles input
            // until the tool exits.
            proc.WaitForExit();
            proc.Close();
        }

        /// <summary>
        /// Runs only while the port is open. It reads the current port and rate, then ends the
        /// session so the external tool can use the port. Afterwards it reopens the same port at
        /// ROM_NewBaudrate, clears the view and saves the new rate. The Connect button's Tag, its
        /// text and the timer are left as they were.
        /// </summary>
        private void btn_upgrade_Click(object sender, EventArgs e)
        {
            if (gps.isOpen == true)
            {
                string original_com;
                int original_baudrate;
                gps.get_com_param(out original_com, out original_baudrate);

                gps.end_online();

                generate_rom_config_file(original_com, original_baudrate);

                gps.set_com_param(original_com, GPS_Viewer.Properties.Settings.Default.ROM_NewBaudrate);
                gps_reset();
                gps.start_online();
                save_com_baudrate_parameter(original_com, GPS_Viewer.Properties.Settings.Default.ROM_NewBaudrate);
                // Reloading makes the combo show the new saved rate when it is one of the six
                // listed values; any other value shows 4800.
                reload_baudrate();
            }
        }
    }
}
