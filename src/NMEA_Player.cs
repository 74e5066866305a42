/*
 * Replays a saved NMEA log through the inherited parser on a background thread, pacing it like a
 * live device. Go, Pause and Stop only change _state, which the thread checks before each line.
 * The thread feeds each nonempty line to ParseNMEA with CR LF restored. At end of file or on STOP
 * it closes the file and calls Stop, which raises Stoped.
 */
using System;
using System.Text;
using System.Threading;
using System.IO;

namespace GPS_Viewer
{
    interface IPlayer
    {
        event EventHandler Stoped;

        void Go();
        void Go(int speed);
        void Pause();
        void Stop();
    }

    class NMEA_Player : NMEA_Parser, IPlayer
    {
        public event EventHandler Stoped;

        NMEA_PLAYER_STATE _state;
        String _path;

        int _speed;
        
        Thread nmea_thread;

        public NMEA_Player(String file_path)
        {
            _state = NMEA_PLAYER_STATE.STOP;
            _path = file_path;
        }

        public void Go()
        {
            Go(1);
        }

        /// <summary>
        /// Starts a replay thread unless one is still running, which then resumes at the speed it
        /// started with; speed must be nonzero because it divides 1000.
        /// </summary>
        public void Go(int speed)
        {
            _state = NMEA_PLAYER_STATE.GO;
            if (nmea_thread != null && nmea_thread.IsAlive)
                return;
            _speed = speed;
            nmea_thread = new Thread(nmea_parse_thread);
            nmea_thread.Start();
        }

        public void Pause()
        {
            _state = NMEA_PLAYER_STATE.PAUSE;
        }

        public void Stop()
        {
            _state = NMEA_PLAYER_STATE.STOP;
            OnStoped(new EventArgs());
        }

        public void OnStoped(EventArgs e)
        {
            if (Stoped != null)
            {
                Stoped(this, e);
            }
        }

        /// <summary>
        /// Returns null both at end of stream and for an empty line; the caller tells these apart
        /// by checking EndOfStream again. Characters outside ASCII become '?' under ASCII encoding.
        /// </summary>
        byte[] nmea_read_line(StreamReader sr)
        {
            if (sr.EndOfStream)
            {
                return null;
            }

            String line = sr.ReadLine();

            if (line.Length > 0)
            {
                byte[] buf = System.Text.Encoding.ASCII.GetBytes(line);
                byte[] abuf = new byte[buf.Length + 2];

                Array.Copy(buf, abuf, buf.Length);
                abuf[buf.Length] = (byte)'\r';
                abuf[buf.Length + 1] = (byte)'\n';

                return abuf;
            }

            return null;
        }

        void nmea_parse_thread()
        {
            // Read the file and display it line by line.
            StreamReader sr = new StreamReader(_path); 

            // Integer milliseconds between GPRMC sentences: speed 1 gives 1000, speed 4 gives 250,
            // and any speed above 1000 gives 0, meaning no delay.
            int intervel = 1000 / _speed;

            while (_state != NMEA_PLAYER_STATE.STOP && !sr.EndOfStream) 
            {
                // While paused no line is read, and the state is rechecked once per interval.
                if (_state == NMEA_PLAYER_STATE.PAUSE)
                {
                    Thread.Sleep(intervel);
                    continue;
                }

                byte[] buf = nmea_read_line(sr);

                if (buf != null && buf.Length > 0)
                {
                    GPS_NMEA nmea = ParseNMEA(buf, buf.Length);
                    
                    if (nmea.type == GPS_NMEA_TYPE.GPRMC)
                    {
                        Thread.Sleep(intervel);
                    }
                }
            }
            sr.Close();
            // Stoped therefore also fires on the replay thread when the file runs out.
            Stop();
        }   
    }
}
