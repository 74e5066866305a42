/*
 * NUnit checks of ROM upgrade, switched on by global.SWCFG_ROM_UPGRADE in SetUp and off in
 * TearDown. The upgrade is checked through the inputConfig.txt file it writes to the working
 * directory. That file is deleted before and after each test, so a leftover from another run
 * cannot satisfy an assertion. use_rom seeds protocol, new baud rate and patch path in the saved
 * settings before the window reads them.
 */
using System;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;

namespace GPS_Viewer.Tests
{
    [TestFixture]
    public class RomTests
    {
        const string PORT = "/dev/ttyUSB9";
        const string CONFIG = "inputConfig.txt";

        [SetUp]
        public void rom_on()
        {
            global.SWCFG_ROM_UPGRADE = true;
            File.Delete(CONFIG);
        }

        [TearDown]
        public void rom_off()
        {
            global.SWCFG_ROM_UPGRADE = false;
            File.Delete(CONFIG);
        }

        static void use_rom(ROM_PROTOCOL protocol, int new_baudrate, string patch)
        {
            Properties.Settings.Default.ROM_Protocol = (int)protocol;
            Properties.Settings.Default.ROM_NewBaudrate = new_baudrate;
            Properties.Settings.Default.ROM_PatchPath = patch;
            Properties.Settings.Default.Save();
        }

        [Test]
        public void configure_shows_and_saves_the_patch_parameters()
        {
            use_rom(ROM_PROTOCOL.NMEA, 9600, "");
            Frm_Main main = Ui.open_main();
            try
            {
                // The switch also sets the window title's suffix.
                Assert.IsTrue(main.Text.EndsWith(" - ROM Upgrade"));
                bool shown = false;
                Ui.on_dialog<Frm_ConfigROMUpgrade>(dialog =>
                {
                    // The dialog must open with the saved NMEA protocol and 9600 selected before
                    // the test edits them; btn_exit is expected to save the edits.
                    shown = Ui.field<RadioButton>(dialog, "radio_NMEA").Checked
                        && Ui.field<ComboBox>(dialog, "cbo_new_baudrate").Text == "9600";
                    Ui.field<RadioButton>(dialog, "radio_OSP").Checked = true;
                    Ui.field<ComboBox>(dialog, "cbo_new_baudrate").SelectedItem = "115200";
                    Ui.field<Label>(dialog, "txt_rom_path").Text = "/tmp/patch.pd2";
                    Ui.click(dialog, "btn_exit");
                });
                Ui.click(main, "menu_rom_config");
                Assert.IsTrue(shown, "saved parameters shown");
                Assert.AreEqual((int)ROM_PROTOCOL.OSP, Properties.Settings.Default.ROM_Protocol);
                Assert.AreEqual(115200, Properties.Settings.Default.ROM_NewBaudrate);
                Assert.AreEqual("/tmp/patch.pd2", Properties.Settings.Default.ROM_PatchPath);
                // The upgrade button's tooltip follows the saved patch path.
                Assert.AreEqual("/tmp/patch.pd2", Ui.field<ToolTip>(main, "toolTip").GetToolTip(Ui.field<Button>(main, "btn_upgrade")));
            }
            finally
            {
                Ui.close_main(main);
            }
        }

        [Test]
        public void upgrade_runs_the_patch_tool_and_reconnects_at_the_new_rate()
        {
            using (Receiver gps = new Receiver(PORT))
            {
                use_rom(ROM_PROTOCOL.NMEA, 115200, "/tmp/patch.pd2");
                Ui.use_port(PORT, 4800);
                Frm_Main main = Ui.open_main();
                try
                {
                    Ui.click(main, "btn_upgrade");
                    // Upgrade while disconnected writes no config.
                    Assert.IsFalse(File.Exists(CONFIG), "upgrade while not connected");

                    Ui.click(main, "btn_connect");
                    Ui.click(main, "menu_rom_upgrade");
                    // The fields are UART, the port, the current rate, the protocol token, the new
                    // rate, FALSE and the patch path, ending in CRLF; NMEA maps to BIN_ACK_NACK
                    // here and OSP to BIN_RAW below.
                    Assert.AreEqual("UART " + PORT + " 4800 BIN_ACK_NACK 115200 FALSE /tmp/patch.pd2\r\n", File.ReadAllText(CONFIG));
                    Assert.AreEqual(115200, Properties.Settings.Default.Baudrate);
                    Assert.AreEqual("115200", Ui.field<ComboBox>(main, "cbo_baudrate").Text);
                    // After the upgrade the window reconnects at the new rate.
                    Assert.IsTrue(Ui.wait_until(() => Ui.field<GPS>(main, "gps").isOnLine, 3000));

                    use_rom(ROM_PROTOCOL.OSP, 9600, "/tmp/patch.pd2");
                    Ui.click(main, "btn_upgrade");
                    // The second upgrade starts from 115200, the rate the first one switched to.
                    Assert.AreEqual("UART " + PORT + " 115200 BIN_RAW 9600 FALSE /tmp/patch.pd2\r\n", File.ReadAllText(CONFIG));
                    Assert.AreEqual(9600, Properties.Settings.Default.Baudrate);
                }
                finally
                {
                    Ui.close_main(main);
                }
            }
        }
    }
}
