/*
 * NUnit checks of the NMEA Control window in its save and play modes, and of NMEA_Saver alone.
 * SetUp gives each test a fresh temporary file and TearDown deletes it. open_with writes the mode
 * and the path into the saved settings before the main window opens, then shows the control
 * through the View menu, so the control starts from those values. Recording tests need a Receiver
 * on PORT and connect first. Replay tests need no port and watch the main window's device panel,
 * which is disabled while a replay runs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;

namespace GPS_Viewer.Tests
{
    [TestFixture]
    public class NmeaControlTests
    {
        const string PORT = "/dev/ttyUSB9";
        string path;

        [SetUp]
        public void make_path()
        {
            // GetTempFileName creates an empty file, so a test that needs the file absent must
            // delete it itself.
            path = Path.GetTempFileName();
        }

        [TearDown]
        public void drop_path()
        {
            // File.Delete does not throw when the file is already gone, which lets the saver test
            // delete it earlier.
            File.Delete(path);
        }

        static int sentences(Frm_Main main)
        {
            // Each sentence starts with $, so n dollars split the text into n + 1 parts: "$A\n$B"
            // gives "", "A\n" and "B", which is 2.
            return Ui.field<RichTextBox>(main, "txt_nmea").Text.Split('$').Length - 1;
        }

        /// <summary>
        /// Opens the main window with the NMEA Control view shown in the saved mode and file.
        /// </summary>
        static Frm_Main open_with(NMEA_CONTROL_MODE mode, string nmea_path)
        {
            Properties.Settings.Default.NMEAControlMode = (int)mode;
            Properties.Settings.Default.NMEAPath = nmea_path;
            Properties.Settings.Default.Save();
            Frm_Main main = Ui.open_main();
            Ui.click(main, "menu_nmea_save");
            return main;
        }

        [Test]
        public void save_records_received_sentences_and_pause_keeps_the_file()
        {
            // Old content that the recording must replace, not append to.
            File.WriteAllText(path, "old recording\r\n");
            using (Receiver gps = new Receiver(PORT))
            {
                Ui.use_port(PORT, 4800);
                Frm_Main main = open_with(NMEA_CONTROL_MODE.SAVE, path);
                try
                {
                    Frm_NMEA_Control control = main.frm_nmea_save;
                    Ui.click(main, "btn_connect");
                    Ui.click(control, "btn_go");
                    Assert.IsTrue(Ui.wait_until(() => File.ReadAllText(path).Contains("$GPRMC,"), 5000));
                    Ui.click(control, "btn_pause");
                    Application.DoEvents();
                    long paused = new FileInfo(path).Length;
                    // Below 1024 the label shows bytes, and from there it shows kilobytes with two
                    // decimals: 2560 bytes shows as "2.50 kbs".
                    Assert.AreEqual(paused < 1024 ? paused + " bytes" : (paused / 1024.0).ToString("F2") + " kbs",
                        Ui.field<Label>(control, "lbl_size").Text);
                    // This wait can only time out. It gives the receiver the full 1500 in which
                    // any sentence written while paused would grow the file.
                    Ui.wait_until(() => false, 1500);
                    Assert.AreEqual(paused, new FileInfo(path).Length, "recording while paused");

                    // Go after Pause resumes into the same file, so the length must grow past the
                    // paused size.
                    Ui.click(control, "btn_go");
                    Assert.IsTrue(Ui.wait_until(() => new FileInfo(path).Length > paused, 5000));
                    Ui.click(control, "btn_stop");
                    Assert.IsTrue(Ui.field<Button>(control, "btn_browse").Enabled);

                    string text = File.ReadAllText(path);
                    Assert.IsFalse(text.Contains("old recording"));
                    // The file begins with a sentence and ends on a line break, so it neither
                    // keeps part of the old text nor stops mid-line.
                    StringAssert.StartsWith("$", text);
                    StringAssert.EndsWith("\r\n", text);
                }
                finally
                {
                    Ui.close_main(main);
                }
            }
        }

        [Test]
        public void play_replays_a_file_into_the_main_window_and_unlocks_at_its_end()
        {
            // One fix, with a blank line inside it that the player skips.
            string[] lines = File.ReadAllLines(Receiver.Sample);
            // Seven sentences with a blank line among them; the count of seven asserted below
            // shows that the blank line added nothing.
            File.WriteAllLines(path, new string[] { lines[0], lines[1], lines[2], "", lines[3], lines[4], lines[5], lines[6] });
            Frm_Main main = open_with(NMEA_CONTROL_MODE.PLAY, path);
            try
            {
                Frm_NMEA_Control control = main.frm_nmea_save;
                Assert.IsTrue(Ui.field<RadioButton>(control, "radio_play").Checked, "saved mode restored");
                Ui.click(control, "btn_go_4x");
                // The replay locks the device and command panels until it reaches the end of the
                // file.
                Assert.IsFalse(Ui.field<Panel>(main, "panel_device").Enabled);
                Assert.IsFalse(Ui.field<Panel>(main, "panel_command").Enabled);
                Assert.IsTrue(Ui.wait_until(() => Ui.field<Panel>(main, "panel_device").Enabled, 5000), "panels locked after the end");

                Assert.IsTrue(Ui.field<GPS_LOCATION>(main, "_location").has_location);
                Assert.AreEqual(3, Ui.field<GPS_SATELLITES>(main, "_gl_sates").sates.Count);
                // All seven sentences of the fix reached the main window's NMEA text.
                Assert.AreEqual(7, sentences(main));
                Assert.IsTrue(Ui.field<Panel>(main, "panel_command").Enabled);
            }
            finally
            {
                Ui.close_main(main);
            }
        }

        [Test]
        public void save_after_a_replay_records_into_the_replayed_file()
        {
            string[] lines = File.ReadAllLines(Receiver.Sample);
            File.WriteAllLines(path, new string[] { lines[0], lines[6] });
            Frm_Main main = open_with(NMEA_CONTROL_MODE.PLAY, path);
            try
            {
                Frm_NMEA_Control control = main.frm_nmea_save;
                Ui.click(control, "btn_go_4x");
                Assert.IsTrue(Ui.wait_until(() => Ui.field<Panel>(main, "panel_device").Enabled, 5000), "replay did not end");
                Ui.field<RadioButton>(control, "radio_save").Checked = true;
                Ui.click(control, "btn_go");
                byte[] line = System.Text.Encoding.ASCII.GetBytes(lines[1] + "\r\n");
                // Feeding one sentence straight to NMEA_Received records it without a connected
                // port.
                control.NMEA_Received(new GPS_NMEA(line, line.Length));
                // Exact equality shows that the replayed lines were dropped and the file holds
                // only the new recording.
                Assert.AreEqual(lines[1] + "\r\n", File.ReadAllText(path));
            }
            finally
            {
                Ui.close_main(main);
            }
        }

        [Test]
        public void go_after_pause_resumes_a_single_replay()
        {
            string[] lines = File.ReadAllLines(Receiver.Sample);
            File.WriteAllLines(path, lines);
            Frm_Main main = open_with(NMEA_CONTROL_MODE.PLAY, path);
            try
            {
                Frm_NMEA_Control control = main.frm_nmea_save;
                Ui.click(control, "btn_go");
                Assert.IsTrue(Ui.wait_until(() => sentences(main) == 7, 3000), "first fix");
                Ui.click(control, "btn_pause");
                // Go clears the main window, then the replay goes on from the second fix.
                Ui.click(control, "btn_go");
                Assert.IsTrue(Ui.wait_until(() => Ui.field<Panel>(main, "panel_device").Enabled, 8000), "replay did not end");
                // Go clears the main window, so counting the total minus the first fix shows that
                // the replay resumed rather than restarting, which would show every line.
                Assert.AreEqual(lines.Length - 7, sentences(main));
            }
            finally
            {
                Ui.close_main(main);
            }
        }

        [Test]
        public void radio_mode_and_path_are_saved()
        {
            Frm_Main main = open_with(NMEA_CONTROL_MODE.SAVE, path);
            try
            {
                Ui.field<RadioButton>(main.frm_nmea_save, "radio_play").Checked = true;
                // Checking the radio writes the mode and path to the settings at once.
                Assert.AreEqual((int)NMEA_CONTROL_MODE.PLAY, Properties.Settings.Default.NMEAControlMode);
                Assert.AreEqual(path, Properties.Settings.Default.NMEAPath);
                Assert.IsTrue(Ui.field<Button>(main.frm_nmea_save, "btn_go_4x").Enabled);
            }
            finally
            {
                Ui.close_main(main);
            }
        }

        [Test]
        public void saver_writes_nothing_without_its_file()
        {
            File.Delete(path);
            NMEA_Saver saver = new NMEA_Saver(path);
            byte[] line = System.Text.Encoding.ASCII.GetBytes(File.ReadAllLines(Receiver.Sample)[0] + "\r\n");
            // With no file, save returns false and does not create one.
            Assert.IsFalse(saver.save(new GPS_NMEA(line, line.Length)));
            Assert.IsFalse(File.Exists(path));
        }
    }
}
