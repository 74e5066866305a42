/*
 * Support code for GUI tests that drive the main form against a simulated serial receiver.
 * Receiver runs a bash script that replays an NMEA file on a port path and logs what it receives,
 * and its lifetime brackets a test through IDisposable. Ui waits by pumping the Windows Forms
 * message loop, reaches form fields by reflection to click them, answers modal dialogs from a
 * timer, and saves the port and baud rate the form will read from settings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace GPS_Viewer.Tests
{
    /// <summary>
    /// The receiver stand-in of stubs/gps_receiver, started on a pty linked as port.
    /// </summary>
    class Receiver : IDisposable
    {
        public static readonly string Dir = Path.GetDirectoryName(typeof(Receiver).Assembly.Location);
        public static readonly string Sample = Path.Combine(Dir, "../stubs/gps_receiver/sample.nmea");
        public readonly string port;
        public readonly string log = Path.GetTempFileName();
        Process proc;

        public Receiver(string port, string nmea_file = null)
        {
            this.port = port;
            // The script gets four positional arguments: its NMEA file (Sample when nmea_file is
            // null), the port path and the log path.
            proc = Process.Start("bash", string.Format("\"{0}\" \"{1}\" {2} {3}",
                Path.Combine(Dir, "../stubs/gps_receiver/gps_receiver.sh"), nmea_file ?? Sample, port, log));
            // The port path appearing is the sign the script is ready, and the constructor fails
            // the test if that takes over five seconds.
            Assert.IsTrue(Ui.wait_until(() => File.Exists(port), 5000), "receiver did not start");
        }

        /// <summary>
        /// The log is reread on every access, so it shows all input received up to that moment.
        /// </summary>
        public string received { get { return File.ReadAllText(log); } }

        public void Dispose()
        {
            // TERM is sent through a separate kill process, then the script gets five seconds to
            // exit and the port path two seconds to vanish, and neither wait's result is checked.
            Process.Start("kill", "-TERM " + proc.Id).WaitForExit();
            proc.WaitForExit(5000);
            Ui.wait_until(() => !File.Exists(port), 2000);
            File.Delete(log);
        }
    }

    static class Ui
    {
        /// <summary>
        /// Pumps the message loop, as the program's own end_online does, until cond holds.
        /// </summary>
        public static bool wait_until(Func<bool> cond, int timeout_ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // The condition is tested before the clock, so one that already holds returns true
            // without pumping, even with a zero timeout.
            while (!cond())
            {
                if (sw.ElapsedMilliseconds > timeout_ms)
                    return false;
                // Pumping here lets the form's handlers and any on_dialog timer run on this thread
                // while waiting.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        public static T field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static void click(object form, string name)
        {
            object item = field<object>(form, name);
            // Any field that is not a ToolStripItem is cast to Button, so other types throw
            // InvalidCastException.
            if (item is ToolStripItem)
                ((ToolStripItem)item).PerformClick();
            else
                ((Button)item).PerformClick();
        }

        /// <summary>
        /// Runs act on the first modal dialog of type T once it is open.
        /// </summary>
        public static void on_dialog<T>(Action<T> act) where T : Form
        {
            // A Forms timer ticks only while this thread pumps messages, so on_dialog must come
            // before the call that opens the dialog and pumps, such as a click.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T && f.Visible)
                    {
                        // Stopping first keeps a tick during a modal act from running act again.
                        timer.Stop();
                        act((T)f);
                        return;
                    }
                }
            };
            timer.Start();
        }

        public static Frm_Main open_main()
        {
            Frm_Main main = new Frm_Main();
            main.Show();
            Application.DoEvents();
            return main;
        }

        public static void close_main(Frm_Main main)
        {
            main.Close();
            main.frm_scatter_plot.Dispose();
            main.frm_nmea_save.Dispose();
            main.Dispose();
        }

        public static void use_port(string com, int baudrate)
        {
            Properties.Settings.Default.COM = com;
            Properties.Settings.Default.Baudrate = baudrate;
            Properties.Settings.Default.Save();
        }
    }

    [SetUpFixture]
    public class Setup
    {
        [SetUp]
        public void at_start()
        {
            // ROMPatchApplication.exe and inputConfig.txt live beside the program.
            Environment.CurrentDirectory = Receiver.Dir;
        }
    }
}
