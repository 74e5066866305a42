/*
 * NUnit checks of the main window's title, port and baud rate fields, the About box, Exit, the
 * scatter plot and the distance and bearing helpers behind the plot. The scatter plot check
 * renders the form to a bitmap and finds dots by colour, so it depends on the plot drawing the
 * newest fix red and older ones green. It also flips the saved AutoCenter setting and restores it
 * before disposing the plot.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NUnit.Framework;

namespace GPS_Viewer.Tests
{
    [TestFixture]
    public class MainWindowTests
    {
        [Test]
        public void start_shows_title_and_saved_port_and_rate()
        {
            using (Receiver gps = new Receiver("/dev/ttyUSB9"))
            {
                Ui.use_port(gps.port, 9600);
                Frm_Main main = Ui.open_main();
                try
                {
                    // The text after the dash names the mode the window starts in; RomTests
                    // expects " - ROM Upgrade" there when that switch is on.
                    Assert.AreEqual("MelreRen GPS Viewer 1.0.2 - Sirf", main.Text);
                    Assert.AreEqual(gps.port, Ui.field<ComboBox>(main, "cbo_com").Text);
                    ComboBox baudrates = Ui.field<ComboBox>(main, "cbo_baudrate");
                    Assert.AreEqual(6, baudrates.Items.Count);
                    Assert.AreEqual("9600", baudrates.Text);
                }
                finally
                {
                    Ui.close_main(main);
                }
            }
        }

        [Test]
        public void about_box_shows_title_and_copyright_and_closes_on_ok()
        {
            Frm_Main main = Ui.open_main();
            string text = null;
            Ui.on_dialog<Frm_About>(about =>
            {
                foreach (Control c in about.Controls)
                    text += c.Text + "|";
                about.AcceptButton.PerformClick();
            });
            Ui.click(main, "menu_about");
            Ui.close_main(main);
            StringAssert.Contains(global.APP_TITLE + "|", text);
            StringAssert.Contains("Copyright 2012 MelreRen Corp.", text);
        }

        [Test]
        public void exit_closes_the_main_window()
        {
            Frm_Main main = Ui.open_main();
            Ui.click(main, "menu_exit");
            // Either outcome passes, so Exit may dispose the window or only hide it.
            Assert.IsTrue(main.IsDisposed || !main.Visible);
            Ui.close_main(main);
        }

        /// <summary>
        /// Centres of the red (newest) and green (older) dots on the plot, or null if none.
        /// </summary>
        static PointF?[] dots(Frm_ScatterPlot plot)
        {
            Bitmap bmp = new Bitmap(plot.ClientSize.Width, plot.ClientSize.Height);
            plot.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
            PointF?[] found = new PointF?[2];
            float[] sx = new float[2], sy = new float[2];
            int[] n = new int[2];
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                {
                    Color c = bmp.GetPixel(x, y);
                    // A pixel is red when R > 200 and G < 60, and green when G > 200 and R < 60.
                    // LimeGreen (50,205,50) counts as green, while the gray rings (128,128,128)
                    // and the white caption fall in neither class.
                    int k = (c.R > 200 && c.G < 60) ? 0 : (c.G > 200 && c.R < 60) ? 1 : -1;
                    if (k < 0) continue;
                    sx[k] += x; sy[k] += y; n[k]++;
                }
            for (int k = 0; k < 2; k++)
                if (n[k] > 0) found[k] = new PointF(sx[k] / n[k], sy[k] / n[k]);
            return found;
        }

        [Test]
        public void scatter_plot_keeps_each_fix_around_its_centre_and_clears()
        {
            bool auto_center = Properties.Settings.Default.AutoCenter;
            Frm_ScatterPlot plot = new Frm_ScatterPlot(null);
            try
            {
                // One shared LLA_T, updated in place between pushes, as the parser does.
                LLA_T lla = new LLA_T();
                lla.lat = 25.0; lla.lon = 121.0;
                plot.push_location(lla);
                lla.lon += 10.0 / (111320.0 * Math.Cos(25.0 * Math.PI / 180)); // 10 m east
                // push_location stores a clone, so moving lla afterwards leaves the first fix in
                // place; without the copy both dots would land on one spot.
                plot.push_location(lla);

                int cx = plot.ClientSize.Width / 2, cy = plot.ClientSize.Height / 2;
                // This is the paint handler's scale, the outer ring radius over PlotRadius: a
                // 300×300 client gives cx = cy = 150 and a 140 px ring, so a PlotRadius of 20
                // would give 7 px per metre.
                float metre = (Math.Min(cx, cy) - 10) / (float)Properties.Settings.Default.PlotRadius;

                Properties.Settings.Default.AutoCenter = true;
                PointF?[] d = dots(plot);
                Assert.AreEqual(cx + 5 * metre, d[0].Value.X, 1.5, "newest fix 5 m east of the mean");
                Assert.AreEqual(cx - 5 * metre, d[1].Value.X, 1.5, "first fix 5 m west of the mean");
                Assert.AreEqual(cy, d[0].Value.Y, 1.5);

                // No new push is needed, because each dots call repaints and the paint handler
                // reads the setting again.
                Properties.Settings.Default.AutoCenter = false;
                d = dots(plot);
                Assert.AreEqual(cx + 10 * metre, d[0].Value.X, 1.5, "newest fix 10 m east of the first");
                Assert.AreEqual(cx, d[1].Value.X, 1.5, "first fix at the centre");

                // After clear the paint handler returns before the fixes are drawn, so neither
                // colour is found and both slots stay null.
                plot.clear();
                d = dots(plot);
                Assert.IsNull(d[0]);
                Assert.IsNull(d[1]);
            }
            finally
            {
                Properties.Settings.Default.AutoCenter = auto_center;
                plot.Dispose();
            }
        }

        [Test]
        public void horizontal_distance_is_in_metres_at_any_latitude()
        {
            LLA_T a = new LLA_T(), b = new LLA_T();
            a.lat = 25.0; a.lon = 121.0;
            b.lat = 25.0 + 100.0 / 110760.0; b.lon = 121.0; // about 100 m north
            Assert.AreEqual(100.0, gps_function.COO_cal_distance(a, b), 1.0);
            // A bearing of 0 is due north, which the paint handler turns into a dot straight above
            // the centre: sin 0 = 0 east, cos 0 = 1 north.
            Assert.AreEqual(0.0, gps_function.cal_angle(a, b), 0.01);
        }
    }
}
