/*
 * Static helpers for the viewer: reading and writing numbers in byte buffers, converting between
 * GPS week and time of week and calendar UTC, converting between geodetic and Earth-centered
 * Cartesian coordinates, measuring distance and bearing, and formatting values for display in the
 * units chosen in Properties.Settings.Default. The buffer readers take the offset by reference and
 * move it past the bytes they read, so successive calls walk through a message field by field. The
 * unit conversions and unit strings read DistanceUnit or DegreeUint on every call, so a change to
 * a setting affects all later output. pack_nmea wraps a sentence body with its delimiter and XOR
 * checksum.
 */
using System;
using System.Text;

namespace GPS_Viewer {
    [Serializable]
    public static class gps_function {
        public static double RB = 6356752.0;   // Polar RADIUS
        public static double RA = 6378137.0;   // Equator RADIUS
        /// <summary>
        /// E2 is the first eccentricity squared and E2P the second, of the ellipsoid given by RA
        /// and RB in meters; both Cartesian conversions use them.
        /// </summary>
        public static double E2 = 0.006694478;
        public static double E2P = 0.006739596;

        /// <summary>
        /// Degrees per radian, and radians per degree.
        /// </summary>
        public static double R2D = 57.29577951308232;
        public static double D2R = 0.017453292519943295;

        /// <summary>
        /// Feet per meter, miles per kilometer and nautical miles per kilometer; the Get_, Set_ and
        /// Conv_ helpers multiply or divide by them.
        /// </summary>
        public static double METER2FEET = 3.2808399;
        public static double KM2MILE = 0.621371192;
        public static double KM2NAUTICAL_MILE = 0.5399568;

        /// <summary>
        /// Reads four bytes in BitConverter host order (least significant first on a little-endian
        /// machine) and moves offset past them. offset moves before the copy, so if the buffer is
        /// too short Array.Copy throws after offset has already advanced.
        /// </summary>
        public static UInt32 BYTE2U32(byte[] buff, ref int offset) {
            int startIndex = offset;
            byte[] ac;

            ac = new byte[] { 0, 0, 0, 0 };

            offset = offset + 4;

            Array.Copy(buff, startIndex, ac, 0, 4);
            return BitConverter.ToUInt32(ac, 0);
        }

        /// <summary>
        /// Two-byte form of BYTE2U32, with the same byte order and offset rule.
        /// </summary>
        public static UInt16 BYTE2U16(byte[] buff, ref int offset) {
            int startIndex = offset;
            byte[] ac;

            ac = new byte[] { 0, 0 };

            offset = offset + 2;

            Array.Copy(buff, startIndex, ac, 0, 2);
            return BitConverter.ToUInt16(ac, 0);
        }

        public static byte BYTE2U08(byte[] buff, ref int offset) {
            int startIndex = offset;

            offset = offset + 1;

            return buff[startIndex];
        }

        /// <summary>
        /// Returns the byte as a char from 0 to 255, not as a signed value.
        /// </summary>
        public static char BYTE2S08(byte[] buff, ref int offset) {
            int startIndex = offset;

            offset = offset + 1;

            return (char)buff[startIndex];
        }

        /// <summary>
        /// Signed counterpart of BYTE2U32.
        /// </summary>
        public static Int32 BYTE2S32(byte[] buff, ref int offset) {
            int startIndex = offset;
            byte[] ac;

            ac = new byte[] { 0, 0, 0, 0 };

            offset = offset + 4;

            Array.Copy(buff, startIndex, ac, 0, 4);
            return BitConverter.ToInt32(ac, 0);
        }

        public static Int16 BYTE2S16(byte[] buff, ref int offset) {
            int startIndex = offset;
            byte[] ac;

            ac = new byte[] { 0, 0 };

            offset = offset + 2;

            Array.Copy(buff, startIndex, ac, 0, 2);
            return BitConverter.ToInt16(ac, 0);
        }

        /// <summary>
        /// Unlike the integer readers, this one reverses the eight bytes before BitConverter, so on
        /// a little-endian host the buffer is read most significant byte first; D642BYTE writes
        /// that same layout.
        /// </summary>
        public static double BYTE2D64(byte[] buff, ref int offset) {
            int startIndex = offset;
            byte[] ac;

            ac = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };

            offset = offset + 8;

            Array.Copy(buff, startIndex, ac, 0, 8);
            Array.Reverse(ac);
            return BitConverter.ToDouble(ac, 0);
        }

        /// <summary>
        /// Reads a float in host order with no reversal, unlike BYTE2D64.
        /// </summary>
        public static float BYTE2F32(byte[] buff, ref int offset) {
            int startIndex = offset;
            byte[] ac;

            ac = new byte[] { 0, 0, 0, 0 };

            offset = offset + 4;

            Array.Copy(buff, startIndex, ac, 0, 4);
            return BitConverter.ToSingle(ac, 0);
        }

        /// <summary>
        /// Writes the most significant byte first and does not advance offset; for example 0x1234
        /// puts 0x12 then 0x34.
        /// </summary>
        public static void U162BYTE(byte[] buff, int offset, ushort value) {
            buff[offset + 0] = (byte)((value >> 8) & 0xFF);
            buff[offset + 1] = (byte)((value >> 0) & 0xFF);

            return;
        }

        /// <summary>
        /// Four-byte write, most significant first; 0x01020304 becomes 01 02 03 04 at offset.
        /// </summary>
        public static void U322BYTE(byte[] buff, int offset, UInt32 value) {
            buff[offset + 0] = (byte)((value >> 24) & 0xFF);
            buff[offset + 1] = (byte)((value >> 16) & 0xFF);
            buff[offset + 2] = (byte)((value >> 8) & 0xFF);
            buff[offset + 3] = (byte)((value >> 0) & 0xFF);

            return;
        }

        /// <summary>
        /// GetBytes gives host order; copying it reversed into dptr2 gives the layout that BYTE2D64
        /// reads back.
        /// </summary>
        public static void D642BYTE(byte[] buff, int offset, double value) {
            byte[] dptr1, dptr2;

            dptr1 = System.BitConverter.GetBytes(value);


            dptr2 = new byte[8];
            for (int i = 0; i < 8; i++) dptr2[i] = dptr1[7 - i];

            Array.Copy(dptr2, 0, buff, offset, 8);
        }

        /// <summary>
        /// Returns true at the first byte that differs and false when all len bytes match, so true
        /// means the ranges differ. It also returns false, without comparing, when a is shorter
        /// than len.
        /// </summary>
        public static Boolean ByteArrayCmp(byte[] a,
            int offset_a,
            byte[] b,
            int offset_b,
            int len) {

            Boolean result = false;

            if (a.Length < len)
                return result;

            for (int i = 0; i < len; i++) {
                if (a[offset_a + i] != b[offset_b + i]) {
                    result = true;
                    break;
                }
            }

            return result;
        }

        #region Time and Coordinate

        /*
         *Convert GPS Week and TOW to UTC time
         * wn  :  GPS Week
         * tow  : GPS TOW
         
       */

        public static void UTC_convert_gps_to_utc_time(ushort wn, double tow, ref UTC_T utc_time_p) {
            // Fixed GPS-minus-UTC offset in seconds, subtracted from GPS time here and added back
            // in UTC_convert_utc_to_tow.
            short DEFAULT_GPSUTCOFFSET = 15;
            short UTCSTART = 1980;
            short YEARTOTALDAY = 365;
            // Days in a four-year cycle with one leap year: 1461.
            short DAYS_PER_LY = (short)(YEARTOTALDAY * 4 + 1);

            // Cumulative days before each month; entry i is the zero-based day of the year on
            // which month i+1 starts, and entry 12 is 365.
            short[] days_utl_month = {
                0,
                31,
                31 + 28,
                31 + 28 + 31,
                31 + 28 + 31 + 30,
                31 + 28 + 31 + 30 + 31,
                31 + 28 + 31 + 30 + 31 + 30,
                31 + 28 + 31 + 30 + 31 + 30 + 31,
                31 + 28 + 31 + 30 + 31 + 30 + 31 + 31,
                31 + 28 + 31 + 30 + 31 + 30 + 31 + 31 + 30,
                31 + 28 + 31 + 30 + 31 + 30 + 31 + 31 + 30 + 31,
                31 + 28 + 31 + 30 + 31 + 30 + 31 + 31 + 30 + 31 + 30,
                31 + 28 + 31 + 30 + 31 + 30 + 31 + 31 + 30 + 31 + 30 + 31
            };

            // Leap-year version of the table, ending at 366.
            short[] days_utl_month_ly = {
                0,
                31,
                31 + 29,
                31 + 29 + 31,
                31 + 29 + 31 + 30,
                31 + 29 + 31 + 30 + 31,
                31 + 29 + 31 + 30 + 31 + 30,
                31 + 29 + 31 + 30 + 31 + 30 + 31,
                31 + 29 + 31 + 30 + 31 + 30 + 31 + 31,
                31 + 29 + 31 + 30 + 31 + 30 + 31 + 31 + 30,
                31 + 29 + 31 + 30 + 31 + 30 + 31 + 31 + 30 + 31,
                31 + 29 + 31 + 30 + 31 + 30 + 31 + 31 + 30 + 31 + 30,
                31 + 29 + 31 + 30 + 31 + 30 + 31 + 31 + 30 + 31 + 30 + 31
            };

            short i;
            int total_day, num_year, num_day, num_leap_year, sec_of_day;

            double ls, frac_sec;
            int fs;

            ls = wn * 604800 + tow - DEFAULT_GPSUTCOFFSET;

            fs = (int)ls;
            frac_sec = ls - fs;

            // Whole days since the GPS epoch; sec_of_day is the remainder within the current day.
            total_day = fs / 86400;

            sec_of_day = fs - total_day * 24 * 3600;

            // The +5 turns days since the GPS epoch (6 January 1980) into days since 1 January
            // 1980. This first leap-year estimate only feeds num_year. num_leap_year is then
            // recomputed as the number of leap years from 1980 to the previous year; for example
            // num_year 1 gives 1 (1980 itself).
            num_leap_year = 1 + (total_day + 5 - days_utl_month_ly[2]) / DAYS_PER_LY;
            num_year = (total_day + 5 - num_leap_year) / YEARTOTALDAY;
            num_leap_year = (num_year + 3) / 4;     // No of leap year from 1980
            // Zero-based day of the year. Trace: wn 0 and tow 15 give ls 0, total_day 0, a first
            // estimate of 1, num_year (5-1)/365 = 0, num_leap_year 0 and num_day 5, which becomes
            // 6 January 1980, 00:00:00.
            num_day = total_day + 5 - num_year * YEARTOTALDAY - num_leap_year;  // No of day for year

            utc_time_p.year = UTCSTART + num_year;

            // Every year divisible by 4 counts as a leap year, matching the /4 counting above.
            if ((utc_time_p.year & 0x03) == 0) {
                // Stops at the first month whose cumulative start is above num_day, so i is the
                // month and the previous entry is subtracted to get the one-based day; num_day 40
                // in 1980 stops at i 2 (60) and gives day 40-31+1 = 10, that is 10 February.
                for (i = 1; i <= 12; i++)
                    if (num_day < days_utl_month_ly[i])
                        break;
                utc_time_p.day = num_day - days_utl_month_ly[i - 1] + 1;
            } else {
                for (i = 1; i <= 12; i++)
                    if (num_day < days_utl_month[i])
                        break;
                utc_time_p.day = num_day - days_utl_month[i - 1] + 1;
            }

            utc_time_p.month = i;

            utc_time_p.hour = sec_of_day / 3600;

            if (utc_time_p.hour > 23)
                utc_time_p.hour = 23;

            utc_time_p.minute = (sec_of_day - utc_time_p.hour * 3600) / 60;

            if (utc_time_p.minute > 59)
                utc_time_p.minute = 59;

            // The fractional part of tow is carried only into sec.
            utc_time_p.sec = sec_of_day - utc_time_p.hour * 3600 - utc_time_p.minute * 60 + frac_sec;
        }

        /// <summary>
        /// Returns seconds since the GPS epoch, not limited to one week;
        /// UTC_convert_utc_to_gps_time splits the result. It adds the whole years since 1980, the
        /// days before the month, the day and the time, adds the offset and subtracts the 5 days
        /// from 1 to 6 January 1980. Example: 6 January 1980 00:00:00 gives 5*86400 + 15 - 5*86400
        /// = 15, the value that UTC_convert_gps_to_utc_time maps back to that date.
        /// </summary>
        public static double UTC_convert_utc_to_tow(UTC_T utc) {
            short DEFAULT_GPSUTCOFFSET = 15;
            int SEC_OF_YEAR = 31536000;   // No of second for 365 day
            int SEC_OF_LY = 31622400;   // No of second for leap year

            // No of days from Jan 1 of that year
            short[] days_utl_month = {
                0,
                31,
                31 + 28,
                31 + 28 + 31,
                31 + 28 + 31 + 30,
                31 + 28 + 31 + 30 + 31,
                31 + 28 + 31 + 30 + 31 + 30,
                31 + 28 + 31 + 30 + 31 + 30 + 31,
                31 + 28 + 31 + 30 + 31 + 30 + 31 + 31,
                31 + 28 + 31 + 30 + 31 + 30 + 31 + 31 + 30,
                31 + 28 + 31 + 30 + 31 + 30 + 31 + 31 + 30 + 31,
                31 + 28 + 31 + 30 + 31 + 30 + 31 + 31 + 30 + 31 + 30,
                31 + 28 + 31 + 30 + 31 + 30 + 31 + 31 + 30 + 31 + 30 + 31
            };

            short[] days_utl_month_ly = {
                0,
                31,
                31 + 29,
                31 + 29 + 31,
                31 + 29 + 31 + 30,
                31 + 29 + 31 + 30 + 31,
                31 + 29 + 31 + 30 + 31 + 30,
                31 + 29 + 31 + 30 + 31 + 30 + 31,
                31 + 29 + 31 + 30 + 31 + 30 + 31 + 31,
                31 + 29 + 31 + 30 + 31 + 30 + 31 + 31 + 30,
                31 + 29 + 31 + 30 + 31 + 30 + 31 + 31 + 30 + 31,
                31 + 29 + 31 + 30 + 31 + 30 + 31 + 31 + 30 + 31 + 30,
                31 + 29 + 31 + 30 + 31 + 30 + 31 + 31 + 30 + 31 + 30 + 31
            };

            int num_year;
            int num_leap_year;
            double tow_sec;

            num_year = (utc.year - 1980);
            // Leap years from 1980 to the year before utc.year; a leap day in the current year
            // comes from the choice of month table. utc.month must be 1 to 12, since month - 1
            // indexes the tables.
            num_leap_year = (num_year + 3) / 4;
            if ((utc.year & 0x03) == 0)  // leap year 
                tow_sec =
                    num_leap_year * SEC_OF_LY +
                    (num_year - num_leap_year) * SEC_OF_YEAR +
                    (days_utl_month_ly[utc.month - 1] + utc.day - 1) * 86400 +
                    (utc.hour) * 3600 +
                    (utc.minute) * 60 +
                    (utc.sec) +
                    DEFAULT_GPSUTCOFFSET - 86400 * 5;
            else
                tow_sec =
                    num_leap_year * SEC_OF_LY +
                    (num_year - num_leap_year) * SEC_OF_YEAR +
                    (days_utl_month[utc.month - 1] + utc.day - 1) * 86400 +
                    (utc.hour) * 3600 +
                    (utc.minute) * 60 +
                    (utc.sec) +
                    DEFAULT_GPSUTCOFFSET - 86400 * 5;

            return tow_sec;
        }

        /// <summary>
        /// Splits the seconds into a week number at 604800 seconds per week and the remainder; 15
        /// seconds gives wn 0 and tow 15.
        /// </summary>
        public static void UTC_convert_utc_to_gps_time(UTC_T utc, ref ushort wn, ref double tow) {
            double tow_sec;

            tow_sec = gps_function.UTC_convert_utc_to_tow(utc);
            wn = (ushort)(tow_sec / 604800.0);
            tow = tow_sec - wn * 604800;
        }

        /// <summary>
        /// Converts ECEF meters to latitude and longitude in radians and altitude in meters, while
        /// COO_geodetic_to_cartesian takes degrees. It uses one step of Bowring's method: a
        /// parametric latitude from RA and RB, then a corrected geodetic latitude.
        /// </summary>
        public static void COO_cartesian_to_geodetic(ECEF_T xyz, ref LLA_T lla_p) {
            double sq_p;
            double pp, arg, slat;
            double lat;

            sq_p = Math.Sqrt((xyz.x * xyz.x) + (xyz.y * xyz.y));

            // Within 1 cm of the polar axis longitude is undefined, so the point is put at a pole
            // with longitude 0 and altitude measured from the polar radius.
            if (sq_p <= 0.01f)
            {
                lla_p.lat = (xyz.z >= 0.0) ? (Math.PI / 2.0) : -(Math.PI / 2.0);
                lla_p.lon = 0.0;
                lla_p.alt = (float)(Math.Abs(xyz.z) - RB);
                return;
            }

            // Parametric latitude estimate; its sine and cosine feed the correction terms below.
            pp = Math.Atan2(xyz.z * RA, sq_p * RB);

            slat = Math.Sin(pp);
            arg = Math.Cos(pp);

            // Numerator of the corrected latitude; the denominator below subtracts the matching E2
            // term from the distance to the axis.
            lat = xyz.z + (E2P * RB) * (slat * slat * slat);


            double slat0, arg0;


            pp = Math.Atan2(lat, sq_p - (E2 * RA) * (arg * arg * arg));

            slat0 = Math.Sin(pp);
            arg0 = Math.Cos(pp);

            lla_p.lat = pp;
            lla_p.lon = Math.Atan2(xyz.y, xyz.x);
            // Height above the ellipsoid: the distance from the axis divided by cos(lat), minus
            // the prime vertical radius.
            lla_p.alt = (float)(sq_p / arg0 - RA / Math.Sqrt(1.0 - E2 * slat0 * slat0));

            return;
        }

        /// <summary>
        /// Fills tm with the rotation from ECEF to local East, North, Up at a latitude and
        /// longitude in radians; rows 0, 1 and 2 are the East, North and Up unit vectors. tm must
        /// already hold three rows of three.
        /// </summary>
        public static void COO_calculate_enu_tm(double lat, double lon, double[][] tm) {
            double sin_lat, cos_lat, sin_lon, cos_lon;

            sin_lat = Math.Sin(lat);
            cos_lat = Math.Cos(lat);
            sin_lon = Math.Sin(lon);
            cos_lon = Math.Cos(lon);

            tm[0][0] = -sin_lon;
            tm[0][1] = cos_lon;
            tm[0][2] = 0;
            tm[1][0] = -sin_lat * cos_lon;
            tm[1][1] = -sin_lat * sin_lon;
            tm[1][2] = cos_lat;
            tm[2][0] = cos_lat * cos_lon;
            tm[2][1] = cos_lat * sin_lon;
            tm[2][2] = sin_lat;
        }

        /// <summary>
        /// Computes out_p = tm * in_p for 3 by 3. out_p is cleared first, so passing the same array
        /// as in_p and out_p gives zeros.
        /// </summary>
        public static void COO_linear_transform(double[][] tm, ref double[] in_p, ref double[] out_p) {
            short i = 0;
            /* clear output array */
            for (; i < 3; i++)
                out_p[i] = 0;

            /* get the result of linear transform */
            for (i = 0; i < 3; i++)
                for (short j = 0; j < 3; j++)
                    out_p[i] += in_p[j] * tm[i][j];
        }


        /// <summary>
        /// Great-circle distance in kilometers by the haversine formula on a sphere of radius 6371
        /// km, with lat and lon in degrees; two equator points 1 degree of longitude apart give
        /// about 111.2 km.
        /// </summary>
        public static double cal_distance(LLA_T lla1, LLA_T lla2) {
            double R_earth = 6371.0;

            double dlat = (lla2.lat - lla1.lat) * D2R;
            double dlon = (lla2.lon - lla1.lon) * D2R;

            double lat1_d = lla1.lat * D2R;
            double lat2_d = lla2.lat * D2R;

            double a = Math.Sin(dlat / 2.0) * Math.Sin(dlat / 2.0) + Math.Sin(dlon / 2.0)
                * Math.Sin(dlon / 2.0) * Math.Cos(lat1_d) * Math.Cos(lat2_d);

            double c = 2.0 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1.0 - a));

            double dist = R_earth * c;

            return dist;
        }

        /// <summary>
        /// Initial bearing from lla1 to lla2 in degrees, 0 at north and increasing clockwise,
        /// between -180 and 180; from 0,0 to 0,1 gives y = sin 1°, x = 0 and so 90 (east).
        /// </summary>
        public static double cal_angle(LLA_T lla1, LLA_T lla2) {
            double lat1 = lla1.lat * D2R;
            double lat2 = lla2.lat * D2R;

            double dlon = (lla2.lon - lla1.lon) * D2R;

            double y = Math.Sin(dlon) * Math.Cos(lat2);
            double x = Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(dlon);

            double brng = Math.Atan2(y, x) * R2D;

            return brng;
        }

        /// <summary>
        /// Horizontal distance in meters. Both points, given in degrees, go to ECEF on the
        /// ellipsoid; their difference is rotated into East, North, Up at lla1, and only the East
        /// and North parts are kept, so a height difference is ignored.
        /// </summary>
        public static double COO_cal_distance(LLA_T lla1, LLA_T lla2) {
            double[] delta = new double[3], enu = new double[3];
            ECEF_T p1_xyz_p = new ECEF_T();
            ECEF_T p2_xyz_p = new ECEF_T();
            LLA_T _lla1, _lla2;
            double[][] tm = new double[3][];

            _lla1 = (LLA_T)lla1.Clone();
            _lla2 = (LLA_T)lla2.Clone();

            COO_geodetic_to_cartesian(ref _lla1, ref p1_xyz_p);
            COO_geodetic_to_cartesian(ref _lla2, ref p2_xyz_p);

            tm[0] = new double[3];
            tm[1] = new double[3];
            tm[2] = new double[3];


            delta[0] = p2_xyz_p.x - p1_xyz_p.x;
            delta[1] = p2_xyz_p.y - p1_xyz_p.y;
            delta[2] = p2_xyz_p.z - p1_xyz_p.z;

            // tm needs radians, while COO_geodetic_to_cartesian above divides degrees by R2D
            // itself.
            COO_calculate_enu_tm(_lla1.lat * D2R, _lla1.lon * D2R, tm);
            COO_linear_transform(tm, ref delta, ref enu);

            return Math.Sqrt(enu[0] * enu[0] + enu[1] * enu[1]);
        }

        /// <summary>
        /// Converts degrees and an altitude in meters to ECEF meters, where gdlt is the prime
        /// vertical radius of curvature; lat 0, lon 0, alt 0 gives x = RA, y = 0, z = 0.
        /// </summary>
        public static void COO_geodetic_to_cartesian(ref LLA_T lla, ref ECEF_T xyz) {
            double lat = lla.lat / R2D;
            double lon = lla.lon / R2D;
            double alt = lla.alt;

            double gdlt, slat, ang;

            slat = Math.Sin(lat);

            ang = Math.Cos(lat);
            gdlt = RA / Math.Sqrt((1.0 - E2 * slat * slat));

            xyz.x = (gdlt + alt) * ang * Math.Cos(lon);
            xyz.y = (gdlt + alt) * ang * Math.Sin(lon);
            xyz.z = (gdlt * (1.0 - E2) + alt) * slat;
        }
        #endregion

        #region Convert to display string format
        /// <summary>
        /// type 0 keeps meters and any other value gives feet; Set_Distance does the reverse.
        /// </summary>
        public static double Get_Distance(double v, int type) {
            if (type == 0)
                return v;
            else
                return v * METER2FEET;
        }

        public static double Set_Distance(double v, int type) {
            if (type == 0)
                return v;
            else
                return v / METER2FEET;
        }

        /// <summary>
        /// Speed from km/h: type 0 unchanged, 1 miles, 2 nautical miles, and any other type gives
        /// 0. Set_Speed divides by the same factors.
        /// </summary>
        public static double Get_Speed(double v, int type) {
            if (type == 0)
                return v;
            else if (type == 1)
                return v * KM2MILE;
            else if (type == 2)
                return v * KM2NAUTICAL_MILE;
            else
                return 0.0;
        }

        public static double Set_Speed(double v, int type) {
            if (type == 0)
                return v;
            else if (type == 1)
                return v / KM2MILE;
            else if (type == 2)
                return v / KM2NAUTICAL_MILE;
            else
                return 0.0;
        }

        /// <summary>
        /// Formats 0 with one decimal in the current culture, such as 0.0 or 0,0, and takes the
        /// character at index 1 as the decimal separator.
        /// </summary>
        public static string get_dot_string() {
            StringBuilder str = new StringBuilder();

            str.AppendFormat("{0:F1}", 0);
            return str.ToString().Substring(1, 1);     //decimal seperator
        }
        /// <summary>
        /// DegreeUint chooses the style: 0 is decimal degrees with six places, 1 is degrees,
        /// minutes and seconds with hundredths, 2 is degrees and decimal minutes. Parts are
        /// truncated, not rounded. v is expected to be non-negative, as Conv_Lat and Conv_Lon pass
        /// it, and any other setting value gives an empty string.
        /// </summary>
        public static string Conv_Degree(double v) {
            StringBuilder str = new StringBuilder();
            int degree, minute, second, hundredth, minsec;
            int degree_unit = Properties.Settings.Default.DegreeUint;
            double tmp2;

            switch (degree_unit) {
                case 0:
                    str.AppendFormat("{0:F6}°", v);

                    break;
                case 1:
                    // Example: 25.5 gives degree 25, minute 30, second 0 and hundredth 0, written
                    // as 25° 30' 00.00 with the seconds mark.
                    degree = (int)v;
                    minute = (int)((v - degree) * 60.0);
                    tmp2 = ((v - degree) * 60.0 - minute) * 60.0;

                    second = (int)tmp2;
                    hundredth = (int)((tmp2 - second) * 100.0);

                    str.AppendFormat("{0}° {1:D2}' {2:D2}{3}{4:D2}\"", degree, minute, second, get_dot_string(), hundredth);

                    break;
                case 2:
                    // Example: 25.5 gives tmp2 30.0, minute 30 and minsec 0, written as 25°
                    // 30.0000'.
                    degree = (int)v;
                    tmp2 = (v - degree) * 60.0;

                    minute = (int)tmp2;
                    minsec = (int)((tmp2 - minute) * 10000.0);

                    str.AppendFormat("{0}° {1:D2}{2}{3:D4}'", degree, minute, get_dot_string(), minsec);
                    break;
            }


            return (str.ToString());

        }

        /// <summary>
        /// The magnitude is formatted and the sign picks the letter, so -25.5 shows the 25.5 text
        /// followed by S.
        /// </summary>
        public static string Conv_Lat(double v) {
            StringBuilder str;

            str = new StringBuilder();
            str.AppendFormat("{0} {1}", Conv_Degree(Math.Abs(v)), v >= 0.0 ? "N" : "S");

            return str.ToString();
        }

        /// <summary>
        /// Same as Conv_Lat, with E for v &gt;= 0 and W otherwise.
        /// </summary>
        public static string Conv_Lon(double v) {
            StringBuilder str;

            str = new StringBuilder();
            str.AppendFormat("{0} {1}", Conv_Degree(Math.Abs(v)), v >= 0.0 ? "E" : "W");

            return str.ToString();
        }

        /// <summary>
        /// Altitude in meters, returned in feet when DistanceUnit is 1 or 2.
        /// </summary>
        public static double Conv_Alt(double v) {
            double v2;
            if ((Properties.Settings.Default.DistanceUnit == 1) || (Properties.Settings.Default.DistanceUnit == 2))
                v2 = METER2FEET * v;
            else

                v2 = v;

            return v2;
        }

        /// <summary>
        /// With add_unit false the unit is empty but the space remains, so 12.34 becomes "12.3 ".
        /// </summary>
        public static string Conv_Alt(double v, bool add_unit) {
            StringBuilder str = new StringBuilder();

            str.AppendFormat("{0} {1}", Conv_Alt(v).ToString("F1"), add_unit ? Get_Alt_Unit() : "");

            return str.ToString();
        }

        /// <summary>
        /// Speed in km/h converted by Get_Speed with DistanceUnit, so a DistanceUnit outside 0 to 2
        /// shows 0.
        /// </summary>
        public static double Conv_Speed(double v) {
            return Get_Speed(v, Properties.Settings.Default.DistanceUnit);
        }

        public static string Conv_Speed(double v, bool add_unit) {
            StringBuilder str = new StringBuilder();

            str.AppendFormat("{0} {1}", Conv_Speed(v).ToString("F1"), add_unit ? Get_Speed_Unit() : "");

            return str.ToString();
        }

        /// <summary>
        /// Kilometers converted by DistanceUnit; any value other than 1 or 2 keeps kilometers.
        /// </summary>
        public static double Conv_Distance(double v) {
            double v2;

            switch (Properties.Settings.Default.DistanceUnit) {
                case 1:
                    v2 = KM2MILE * v;
                    break;
                case 2:
                    v2 = KM2NAUTICAL_MILE * v;
                    break;
                default:
                    v2 = v;
                    break;
            }

            return v2;
        }

        public static string Conv_Distance(double v, bool add_unit) {
            StringBuilder str = new StringBuilder();

            // Distance uses two decimals, while speed and altitude use one.
            str.AppendFormat("{0} {1}", Conv_Distance(v).ToString("F2"), add_unit ? Get_Distance_Unit() : "");

            return str.ToString();
        }

        /// <summary>
        /// The unit strings follow the same DistanceUnit values as the conversions: 1 miles, 2
        /// nautical miles, anything else metric.
        /// </summary>
        public static string Get_Speed_Unit() {
            if (Properties.Settings.Default.DistanceUnit == 1)
                return "mi/h";

            if (Properties.Settings.Default.DistanceUnit == 2)
                return "nmi/h";

            return "km/h";
        }

        public static string Get_Alt_Unit() {
            if ((Properties.Settings.Default.DistanceUnit == 1) || (Properties.Settings.Default.DistanceUnit == 2))
                return "ft";

            return "m";
        }

        public static string Get_Distance_Unit() {
            if (Properties.Settings.Default.DistanceUnit == 1)
                return "mi";

            if (Properties.Settings.Default.DistanceUnit == 2)
                return "nmi";

            return "km";
        }

        /// <summary>
        /// Format date, time
        /// </summary>
        public static string DateTime2string(UTC_T t) {
            // Fractional seconds are dropped; the DateTime constructor throws if a field is out of
            // range, such as month 0 or sec 60.
            DateTime dt = new DateTime(t.year, t.month, t.day, t.hour, t.minute, (int)t.sec);
            StringBuilder str = new StringBuilder();

            str.AppendFormat("{0} {1}", dt.ToShortDateString(), dt.ToString("HH:mm:ss"));

            return str.ToString();
        }

        /// <summary>
        /// Writes a longitude's magnitude in NMEA DDDMM.MMMM form; the sign is dropped, so the
        /// hemisphere has to come from elsewhere. Example: 121.5 gives lon_f 30.0, lon_d 12130.0
        /// and 12130.0000, and 5.25 is padded to 00515.0000.
        /// </summary>
        public static string Lon2NMEAString(double lon) {
            StringBuilder str = new StringBuilder();
            int lon_i, lon_r;
            double lon_f, lon_d;

            lon = Math.Abs(lon);

            //
            // DDd.dddd  ->  DDMM.MMMM
            //

            lon_i = (int)lon;
            lon_f = (lon - lon_i) * 60.0;

            lon_d = 100.0 * lon_i + lon_f;
            lon_i = (int)lon_d;
            // The fraction of the minutes is truncated to four digits; the separator is always
            // '.', unlike get_dot_string.
            lon_r = (int)((lon_d - lon_i) * 10000.0);

            str.AppendFormat("{0}.{1}", lon_i.ToString("D5"), lon_r.ToString("D4"));

            return str.ToString();
        }

        /// <summary>
        /// 取得NMEA字串的checksum 數值
        /// </summary>
        private static byte check_sum(string nmea) {
            // XOR of every character of the body, cut to a byte.
            byte csum = 0;

            for (int i=0;i<nmea.Length;i++)
                csum = (byte)(nmea[i]^ csum);

            return csum;
        }

        /// <summary>
        /// 進行NMEA 封包準備
        /// </summary>
        public static string pack_nmea(string nmea) {
            StringBuilder str = new StringBuilder();

            // Adds the leading $ and the checksum after * as two uppercase hex digits; body AB
            // gives 0x41 ^ 0x42 = 0x03, so $AB*03. The body must not already contain $ or *, since
            // check_sum covers the whole string.
            str.AppendFormat("${0}*{1:X2}",nmea, check_sum(nmea));

            return str.ToString();
        }

        #endregion
    }
}
