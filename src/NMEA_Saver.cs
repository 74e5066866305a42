/*
 * Writes NMEA sentences to a file and tracks the file's size, with a STOP, GO or PAUSE state. Go
 * from STOP creates or empties the file. save then appends one sentence, but it returns false
 * without writing if the file does not exist, so Go must run before the first save. Stop sets STOP
 * and raises Stoped.
 */
using System;
using System.Linq;
using System.IO;

namespace GPS_Viewer
{
    class NMEA_Saver: IPlayer
    {
        public string _path;
        public long _length;
        public NMEA_PLAYER_STATE _state;
        public long Length
        {
            get { return _length; }
        }
        public NMEA_PLAYER_STATE state
        {
            get { return _state; }
            set { _state = value; }
        }
        public NMEA_Saver(string file_path) { _state = NMEA_PLAYER_STATE.STOP; _path = file_path; }
        public event EventHandler Stoped;
        /// <summary>
        /// Example: 1536 bytes gives 1536 / 1024 = 1.50, shown as "1.50 kbs". Under 1024 the byte
        /// count is shown.
        /// </summary>
        public override string ToString()
        {
            if (_length < 1024) return string.Format("{0} bytes", _length);
            double kb = _length / 1024.0;
            return string.Format("{0:F2} kbs", kb);
        }
        /// <summary>
        /// save does not check state, so it also appends in PAUSE or STOP as long as the file
        /// exists.
        /// </summary>
        public bool save(GPS_NMEA nmea)
        {
            if (File.Exists(_path) == false) { return false; }

                FileStream file = File.Open(_path, FileMode.Append, FileAccess.Write);
                StreamWriter txt = new StreamWriter(file);
                txt.Write(nmea.ToString());
                txt.Flush();
                // The length is read from the stream opened for append, once the sentence is
                // flushed to it, so it counts the whole file and not just this sentence.
                _length = txt.BaseStream.Length;
                txt.Close();

            return true;
        }
        public void Go()
        {
            if (state == NMEA_PLAYER_STATE.STOP)
            {
                FileStream fs = File.Open(_path, FileMode.Create, FileAccess.Write);
                fs.Close();
            }
            _state = NMEA_PLAYER_STATE.GO;
        }
        public void Go(int speed)
        {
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
                Stoped(this, e);
        }
    }
}
