/*
 * Defines value holders for positions and time. These are earth-centred x/y/z in meters (ECEF_T),
 * latitude/longitude/altitude (LLA_T) and a UTC date and time (UTC_T). Each can produce an
 * independent copy through ICloneable.Clone, which copies every field by value. UTC_T also formats
 * itself as plain text or as a GPX-style timestamp.
 */
using System;
using System.Windows.Forms;

namespace GPS_Viewer
{
    #region Location
    public class ECEF_T :ICloneable
    {
        public double x; // meters
        public double y; // meters
        public double z; // meters

        #region ICloneable Members

        public object Clone()
        {
            ECEF_T clone = new ECEF_T();
            clone.x = this.x;
            clone.y = this.y;
            clone.z = this.z;

            return clone;
        }

        #endregion

        /// <summary>
        /// Returns true when any coordinate differs and false when all three are exactly equal, so
        /// the result is the opposite of equality.
        /// </summary>
        public bool compare(ECEF_T xyz) 
        {
            if (xyz.x == this.x && xyz.y == this.y && xyz.z == this.z)
            {
                return false;
            }
            return true;
        }
    }

    public class LLA_T : ICloneable 
    {
        public double lat; // WGS-84 latitude in degrees
        public double lon; // WGS-84 longitude in degrees
        public float alt; // meters

        #region ICloneable Members

        public object Clone()
        {
            LLA_T clone = new LLA_T();

            clone.lat = this.lat;
            clone.lon = this.lon;
            clone.alt = this.alt;

            return clone;
        }

        #endregion
    }

    public class UTC_T : ICloneable
    {
        public int year;
        public int month;
        public int day;
        public int hour;
        public int minute;
        public double sec;

        public UTC_T()
        {
            reset();
        }

        public void reset() 
        {
            // The reset state is 1980/1/1 01:01:01.0. The constructor applies it, so a new or
            // cloned UTC_T never starts with zero fields.
            this.year = 1980;
            this.month = this.day = this.hour = this.minute = 1;
            this.sec = 1.0;
        }

        public override string ToString()
        {
            // Fields are not padded, so the reset value prints as "1980/1/1 1:1:1".
            return this.year + "/" + this.month + "/" + this.day + " " + this.hour + ":" + this.minute + ":" + this.sec;
        }

        public string ToGPXString() { 
            // Pads each field and truncates the seconds rather than rounding them, so sec 5.9
            // becomes "05". The reset value prints as "1980-01-01T01:01:01Z".
            return this.year.ToString("D4") + "-" + this.month.ToString("D2") + "-" + this.day.ToString("D2") + "T" + this.hour.ToString("D2") + ":" + this.minute.ToString("D2") + ":" + ((int)this.sec).ToString("D2") + "Z";
        }
        #region ICloneable Members

        public object Clone()
        {
            // The new instance runs reset in its constructor, and every field is then overwritten
            // with this instance's values.
            UTC_T clone = new UTC_T();

            clone.year = this.year;
            clone.month = this.month;
            clone.day = this.day;
            clone.hour = this.hour;
            clone.minute = this.minute;
            clone.sec = this.sec;

            return clone;
        }

        #endregion
    }
    #endregion
}
