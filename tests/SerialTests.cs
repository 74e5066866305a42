/*
 * NUnit checks of the serial path: port listing, connect and disconnect, auto-scan, raw reads,
 * restart commands, the side windows and shutdown while connected. Tests that need a device create
 * a Receiver on a /dev path and dispose it when done. Disposing it early, as the cannot-open test
 * does, leaves a port name the window has listed but can no longer open. Connection state is read
 * from the Connect button's caption, and drawing is checked by rendering controls to bitmaps and
 * counting pixels of an exact colour.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace GPS_Viewer.Tests
{
    [TestFixture]
    public class SerialTests
    {
        const string PORT = "/dev/ttyUSB9";

        static bool connected(Frm_Main main)
        {
            // The caption is the only connection flag this helper reads.
            return Ui.field<Button>(main, "btn_connect").Text == "Disconnect";
        }

        static int colour_pixels(Control pic, Color colour)
        {
            Bitmap bmp = new Bitmap(pic.Width, pic.Height);
            pic.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
            int n = 0;
            // ToArgb must match exactly, so antialiased edge pixels of a nearby shade are not
            // counted.
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                    if (bmp.GetPixel(x, y).ToArgb() == colour.ToArgb()) n++;
            return n;
        }

        [Test]
        public void refresh_lists_a_new_port()
        {
            Frm_Main main = Ui.open_main();
            try
            {
                // The window was opened before this port existed, so the port is missing from the
                // list until Refresh.
                using (Receiver gps = new Receiver("/dev/ttyUSB8"))
                {
                    ComboBox com = Ui.field<ComboBox>(main, "cbo_com");
                    Assert.IsFalse(com.Items.Contains(gps.port));
                    Ui.click(main, "btn_refresh");
                    Assert.IsTrue(com.Items.Contains(gps.port));
                }
            }
            finally
            {
                Ui.close_main(main);
            }
        }

        [Test]
        public void connect_shows_the_live_stream_and_disconnect_stops_it()
        {
            using (Receiver gps = new Receiver(PORT))
            {
                // With an empty saved port, the port name must be typed into the combo.
                Ui.use_port("", 4800);
                Frm_Main main = Ui.open_main();
                try
                {
                    Ui.field<ComboBox>(main, "cbo_com").Text = PORT;
                    Ui.field<ComboBox>(main, "cbo_baudrate").SelectedItem = "38400";
                    Ui.click(main, "btn_connect");
                    Assert.IsTrue(connected(main));
                    // A successful connect saves both port and rate.
                    Assert.AreEqual(PORT, Properties.Settings.Default.COM);
                    Assert.AreEqual(38400, Properties.Settings.Default.Baudrate);

                    GPS_LOCATION location = null;
                    Assert.IsTrue(Ui.wait_until(() =>
                    {
                        location = Ui.field<GPS_LOCATION>(main, "_location");
                        return location.has_location && Ui.field<GPS_SATELLITES>(main, "_gl_sates").sates.Count == 3;
                    }, 8000), "no fix or no GLONASS satellites");
                    Assert.AreEqual(25.0606, location.lla.lat, 0.001);
                    Assert.AreEqual(121.5839, location.lla.lon, 0.001);
                    Assert.AreEqual(7, Ui.field<GPS_SATELLITES>(main, "_gp_sates").sates.Count);
                    StringAssert.Contains("$GPRMC,", Ui.field<RichTextBox>(main, "txt_nmea").Text);
                    // Satellites used in the fix: blue for GPS, purple for GLONASS.
                    Assert.Greater(colour_pixels(Ui.field<PictureBox>(main, "pic_radar"), Color.Blue), 0);
                    Assert.Greater(colour_pixels(Ui.field<PictureBox>(main, "pic_bar"), Color.Purple), 0);

                    Ui.click(main, "btn_connect");
                    Assert.IsFalse(connected(main));
                    Assert.IsFalse(Ui.field<GPS>(main, "gps").isOnLine);
                }
                finally
                {
                    Ui.close_main(main);
                }
            }
        }

        [Test]
        public void connect_to_a_port_that_cannot_open_changes_nothing()
        {
            Ui.use_port(PORT, 4800);
            Frm_Main main;
            // The port is listed, then unplugged before Connect.
            using (Receiver gps = new Receiver(PORT))
                main = Ui.open_main();
            try
            {
                // The port is still selected although nothing can open it any more.
                Assert.AreEqual(PORT, Ui.field<ComboBox>(main, "cbo_com").Text);
                Ui.field<ComboBox>(main, "cbo_baudrate").SelectedItem = "9600";
                Ui.click(main, "btn_connect");
                Assert.IsFalse(connected(main));
                // The failed open leaves the window disconnected, and the 9600 choice is not saved
                // over 4800.
                Assert.AreEqual(4800, Properties.Settings.Default.Baudrate);
            }
            finally
            {
                Ui.close_main(main);
            }
        }

        [Test]
        public void auto_scan_connects_to_the_saved_port_or_scans_for_one()
        {
            using (Receiver gps = new Receiver(PORT))
            {
                // Whether the saved port is present or absent, auto-scan must end connected to
                // PORT and save it.
                foreach (string saved in new string[] { PORT, "/dev/ttyUSB_absent" })
                {
                    Ui.use_port(saved, 19200);
                    Frm_Main main = Ui.open_main();
                    try
                    {
                        Ui.click(main, "btn_autoscan");
                        Assert.IsTrue(connected(main), saved);
                        Assert.AreEqual(PORT, Properties.Settings.Default.COM);
                    }
                    finally
                    {
                        Ui.close_main(main);
                    }
                }
            }
        }

        [Test]
        public void scan_finds_no_gps_where_no_port_answers()
        {
            string junk = Path.GetTempFileName();
            File.WriteAllText(junk, "no nmea here\n");
            try
            {
                using (Receiver silent = new Receiver(PORT, junk))
                {
                    AutoScanGPS scan = new AutoScanGPS();
                    // TIMEOUT when the port opens but carries no NMEA; UART_FAIL when the port
                    // cannot be opened.
                    Assert.AreEqual(GPS_RESPONSE.TIMEOUT, scan.Scan_one_baudrate(PORT, 4800));
                    Assert.AreEqual(GPS_RESPONSE.UART_FAIL, scan.Scan_one_baudrate("/dev/ttyUSB_absent", 4800));
                    scan.Scan_GPS_Thread();
                    // A scan that finds nothing leaves the port empty and the rate 0.
                    Assert.AreEqual("", scan.m_com);
                    Assert.AreEqual(0, scan.m_baudrate);
                }
            }
            finally
            {
                File.Delete(junk);
            }
        }

        [Test]
        public void read_port_returns_at_once_with_what_is_queued()
        {
            using (Receiver gps = new Receiver(PORT))
            {
                RS232 port = new RS232();
                Assert.IsTrue(port.OpenPort(PORT, 4800, 0, 8, 1));
                try
                {
                    Assert.IsTrue(Ui.wait_until(() => port.BytesToRead > 100, 3000));
                    // Far more than the receiver sends in the time allowed.
                    byte[] buf = new byte[8192];
                    bool read = false;
                    // ReadPort runs on a background thread so a blocked read cannot hang the run,
                    // and Join bounds the wait.
                    Thread reader = new Thread(() => read = port.ReadPort(buf.Length, ref buf));
                    reader.IsBackground = true;
                    reader.Start();
                    Assert.IsTrue(reader.Join(2000), "ReadPort waited for more than was queued");
                    Assert.IsTrue(read);
                    StringAssert.Contains("$GP", Encoding.ASCII.GetString(buf));
                }
                finally
                {
                    port.ClosePort();
                }
            }
        }

        static string sirf(string body)
        {
            byte sum = 0;
            // The checksum XORs every character after the leading $ and is written as two
            // uppercase hex digits: for "$AB", 0x41 ^ 0x42 = 0x03, giving "$AB*03\r\n".
            foreach (char c in body.Substring(1)) sum ^= (byte)c;
            return string.Format("{0}*{1:X2}\r\n", body, sum);
        }

        [Test]
        public void restart_commands_reach_the_receiver()
        {
            using (Receiver gps = new Receiver(PORT))
            {
                Ui.use_port(PORT, 4800);
                Frm_Main main = Ui.open_main();
                try
                {
                    // Not connected: the buttons send nothing.
                    Ui.click(main, "btn_coldstart");
                    // The cold start clicked while disconnected is left out of expected, so any
                    // bytes it sent would break the final equality.
                    Ui.click(main, "btn_connect");
                    string[] controls = { "btn_hotstart", "btn_warmstart", "btn_coldstart",
                        "menu_reset_hotstart", "menu_reset_warmstart", "menu_reset_coldstart", "menu_reset_factory_reset" };
                    string expected = "";
                    foreach (string control in controls)
                    {
                        Ui.click(main, control);
                        // Hot start is 1, warm 2, cold 4, and the factory reset, matching none of
                        // these, is 8.
                        string mode = control.EndsWith("hotstart") ? "1" : control.EndsWith("warmstart") ? "2" : control.EndsWith("coldstart") ? "4" : "8";
                        expected += sirf("$PSRF104,0,0,0,75000,0,0,12," + mode);
                    }
                    Assert.IsTrue(Ui.wait_until(() => gps.received.Length >= expected.Length, 3000));
                    // Exact equality checks both the order and that nothing extra was sent.
                    Assert.AreEqual(expected, gps.received);
                }
                finally
                {
                    Ui.close_main(main);
                }
            }
        }

        [Test]
        public void view_windows_open_beside_and_below_and_plot_live_fixes()
        {
            using (Receiver gps = new Receiver(PORT))
            {
                Ui.use_port(PORT, 4800);
                Frm_Main main = Ui.open_main();
                try
                {
                    Ui.click(main, "menu_scatter_plot");
                    Ui.click(main, "menu_nmea_save");
                    Application.DoEvents();
                    Assert.IsTrue(main.frm_scatter_plot.Visible && main.frm_nmea_save.Visible);
                    // The main window's outer rectangle on the X display.
                    RECT outer = Win32Helper.GetWindowRectangle(main.Handle);
                    // The window's location is the top-left of its outer rectangle, frame
                    // included.
                    Assert.AreEqual(main.Location, new Point(outer.Left, outer.Top));
                    Assert.GreaterOrEqual(outer.Bottom - outer.Top, main.ClientSize.Height);
                    // The plot sits against the main window's right edge at the outer height, and
                    // the NMEA control sits below it at the outer width.
                    Assert.AreEqual(main.Right, main.frm_scatter_plot.Left);
                    Assert.AreEqual(outer.Bottom - outer.Top, main.frm_scatter_plot.Height);
                    Assert.AreEqual(main.Bottom, main.frm_nmea_save.Top);
                    Assert.AreEqual(outer.Right - outer.Left, main.frm_nmea_save.Width);

                    Ui.click(main, "btn_connect");
                    // Red appears only once a live fix is plotted, since the newest fix is drawn
                    // red.
                    Assert.IsTrue(Ui.wait_until(() => colour_pixels(main.frm_scatter_plot, Color.Red) > 0, 5000));

                    main.frm_scatter_plot.Close();
                    // The plot's FormClosing cancels the close and hides the form, so it survives
                    // and its menu check clears.
                    Assert.IsFalse(main.frm_scatter_plot.IsDisposed);
                    Assert.IsFalse(Ui.field<ToolStripMenuItem>(main, "menu_scatter_plot").Checked);
                }
                finally
                {
                    Ui.close_main(main);
                }
            }
        }

        [Test]
        public void closing_while_connected_ends_the_reader()
        {
            using (Receiver gps = new Receiver(PORT))
            {
                Ui.use_port(PORT, 4800);
                Frm_Main main = Ui.open_main();
                GPS reader = Ui.field<GPS>(main, "gps");
                Ui.click(main, "btn_connect");
                Assert.IsTrue(Ui.wait_until(() => reader.isOnLine, 3000));
                // Close rather than close_main, so the window's own closing path must take the
                // reader offline and close its port.
                main.Close();
                Assert.IsFalse(reader.isOnLine);
                Assert.IsFalse(reader.isOpen);
                Ui.close_main(main);
            }
        }
    }
}
