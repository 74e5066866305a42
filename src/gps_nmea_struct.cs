/*
 * Holds the data types for GPS receiver output. GPS_NMEA keeps one raw sentence, checks its XOR
 * checksum and classifies it by its leading talker and sentence prefix. GPS_LOCATION gathers the
 * fix data: position, time, speed, modes, the satellites used and dilution values, with has_ flags
 * marking which fields hold data. GPS_SATE and GPS_SATELLITES describe satellites in view. Three
 * small event-argument classes carry one sentence, satellite set or location each.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace GPS_Viewer
{
    #region NMEA
    public class GPS_NMEA
    {
        public GPS_NMEA_TYPE type;

        private byte[] _nmea;

        /// <summary>
        /// Copies only the first len bytes, so the caller's buffer can be reused afterwards. The
        /// type is worked out once, here, from the copy.
        /// </summary>
        public GPS_NMEA(byte[] nmea, int len) 
        {
            _nmea = new byte[len];
            Array.Copy(nmea, _nmea, len);

            type = nmea_type(_nmea);
        }

        public Color color
        {
            // Sentences starting with $PSRF or $PSTM are shown light green and all others white. A
            // false result from ByteArrayCmp is treated as a prefix match, here and in nmea_type.
            get
            {
                if (!gps_function.ByteArrayCmp(_nmea, 0, Encoding.ASCII.GetBytes("$PSRF"), 0, 5))
                {
                    return Color.LightGreen;
                }
                else if (!gps_function.ByteArrayCmp(_nmea, 0, Encoding.ASCII.GetBytes("$PSTM"), 0, 5))
                {
                    return Color.LightGreen;
                }
                else
                {
                    return Color.White;
                }
            }
        }

        /// <summary>
        /// Maps one uppercase hex digit to its value. MSB maps it to that value times 16. Any other
        /// character, lowercase digits included, gives 0.
        /// </summary>
        private int LSB(char lsb)
        {
            int nibble = 0;
            switch (lsb)
            {
                case '0': nibble = 0; break;
                case '1': nibble = 1; break;
                case '2': nibble = 2; break;
                case '3': nibble = 3; break;
                case '4': nibble = 4; break;
                case '5': nibble = 5; break;
                case '6': nibble = 6; break;
                case '7': nibble = 7; break;
                case '8': nibble = 8; break;
                case '9': nibble = 9; break;
                case 'A': nibble = 10; break;
                case 'B': nibble = 11; break;
                case 'C': nibble = 12; break;
                case 'D': nibble = 13; break;
                case 'E': nibble = 14; break;
                case 'F': nibble = 15; break;
            }
            return nibble;
        }

        private int MSB(char msb)
        {
            int nibble = 0;
            switch (msb)
            {
                case '0': nibble = 0; break;
                case '1': nibble = 16; break;
                case '2': nibble = 32; break;
                case '3': nibble = 48; break;
                case '4': nibble = 64; break;
                case '5': nibble = 80; break;
                case '6': nibble = 96; break;
                case '7': nibble = 112; break;
                case '8': nibble = 128; break;
                case '9': nibble = 144; break;
                case 'A': nibble = 160; break;
                case 'B': nibble = 176; break;
                case 'C': nibble = 192; break;
                case 'D': nibble = 208; break;
                case 'E': nibble = 224; break;
                case 'F': nibble = 240; break;
            }
            return nibble;
        }

        public bool chk_sum(byte[] nmea_buff) 
        {
            // XORs every byte after the leading '$' up to the '*'. For a body "AB", 0x41 ^ 0x42 =
            // 0x03, so the sentence must end in "*03".
            Byte chk_sum = 0x00;
            int i = 1;
            for (i = 1; i < nmea_buff.Length; i++)
            {
                if (nmea_buff[i] == 0x2a) //*
                {
                    break;
                }
                chk_sum ^= nmea_buff[i];
            }

            // Rejects the sentence when no '*' is found within the first 200 bytes. It also
            // rejects it when fewer than four bytes follow the '*': the two hex digits plus two
            // more. If no '*' exists at all, i equals the length, so the length test fails.
            if (i > 200 || nmea_buff.Length < (i+5))
            {
                return false;
            }
            // Rebuilds the sent checksum from the two characters after the '*'. For example, "3F"
            // gives 48 + 15 = 63.
            Byte d = (Byte)(MSB((char)nmea_buff[i+1]) + LSB((char)nmea_buff[i+2]));
            if (d == chk_sum)
            {
                return true;
            }
            return false;
        }

        private GPS_NMEA_TYPE nmea_type(byte[] nmea_buff) 
        {
            // With a valid checksum, prefixes are tested in order and the first match wins. Each
            // prefix includes its comma, so only the exact sentence name matches.
            if (chk_sum(nmea_buff))
            {
                if (!gps_function.ByteArrayCmp(nmea_buff, 0, Encoding.ASCII.GetBytes("$GPGGA,"), 0, 7))
                {
                    return GPS_NMEA_TYPE.GPGGA;
                }
                else if (!gps_function.ByteArrayCmp(nmea_buff, 0, Encoding.ASCII.GetBytes("$GPGSA,"), 0, 7))
                {
                    return GPS_NMEA_TYPE.GPGSA;
                }
                else if (!gps_function.ByteArrayCmp(nmea_buff, 0, Encoding.ASCII.GetBytes("$GNGSA,"), 0, 7))
                {
                    return GPS_NMEA_TYPE.GNGSA;
                }
                else if (!gps_function.ByteArrayCmp(nmea_buff, 0, Encoding.ASCII.GetBytes("$GPGSV,"), 0, 7))
                {
                    return GPS_NMEA_TYPE.GPGSV;
                }
                else if (!gps_function.ByteArrayCmp(nmea_buff, 0, Encoding.ASCII.GetBytes("$GLGSV,"), 0, 7))
                {
                    return GPS_NMEA_TYPE.GLGSV;
                }
                else if (!gps_function.ByteArrayCmp(nmea_buff, 0, Encoding.ASCII.GetBytes("$GPRMC,"), 0, 7))
                {
                    return GPS_NMEA_TYPE.GPRMC;
                }
                else if (!gps_function.ByteArrayCmp(nmea_buff, 0, Encoding.ASCII.GetBytes("$PSRF150,"), 0, 9))
                {
                    return GPS_NMEA_TYPE.PSRF150;
                }else{
                    return GPS_NMEA_TYPE.NONE;
                }
            }
            else
            {
                // $PSTMVER is the only type recognised without a valid checksum. It is checked
                // only when the checksum test has failed.
                if (!gps_function.ByteArrayCmp(nmea_buff, 0, Encoding.ASCII.GetBytes("$PSTMVER,"), 0, 9))
                {
                    return GPS_NMEA_TYPE.PSTMVER;
                }
            }
            return GPS_NMEA_TYPE.NONE;
        }

        public override string ToString()
        {
            // Decodes the stored bytes as ASCII, including any line ending that was copied in.
            return new string(Encoding.ASCII.GetChars(_nmea));            
        }
    }

    /// <summary>
    /// Each has_ flag tells whether the matching field holds received data. Until a flag is set,
    /// its field keeps the constructor's zero or default value.
    /// </summary>
    public class GPS_LOCATION
    {
        public LLA_T lla;
        public UTC_T utc;
        public Single speed;

        public Single course;
        public Single geoid_alt;

        public Boolean has_location;

        public Boolean has_speed;
        public Boolean has_altitude;

        public Boolean has_date;
        public Boolean has_time;
        public Boolean has_hdop;
        public Boolean has_vdop;
        public Boolean has_pdop;

        public Boolean has_course;

        public GPS_GGA_MODE gga_mode;
        public GPS_GSA_MODE gp_gsa_mode;
        /// <summary>
        /// The constructor does not set gl_gsa_mode, so it starts at its enum's default value.
        /// </summary>
        public GPS_GSA_MODE gl_gsa_mode;
        public GPS_RMC_MODE rmc_mode;
        
        public List<int> gp_sate_fixed;
        public List<int> gl_sate_fixed;

        public int sate_fixed_count;

        public Single hdop;
        public Single vdop;
        public Single pdop;

        public GPS_LOCATION()
        {
            this.has_location = false;
            this.has_speed = false;
            this.has_altitude = false;
            this.has_date = false;
            this.has_time = false;
            this.has_hdop = false;
            this.has_vdop = false;
            this.has_pdop = false;
            this.has_course = false;

            this.gga_mode = GPS_GGA_MODE.FIXED_NONE;
            this.gp_gsa_mode = GPS_GSA_MODE.FIXED_NONE;
            this.rmc_mode = GPS_RMC_MODE.FIXED_INVALID;
            this.lla = new LLA_T();
            this.utc = new UTC_T();

            speed = 0;
            course = 0;
            geoid_alt = 0;

            this.gp_sate_fixed = new List<int>();
            this.gl_sate_fixed = new List<int>();
            this.sate_fixed_count = 0;

            this.hdop = 0;
            this.vdop = 0;
            this.pdop = 0;
        }

        public Boolean Fixed
        {
            get
            {
                // Any one valid source counts as a fix. Valid sources are an RMC mode other than
                // invalid, a GPS GSA mode other than none, or a GGA mode that is neither none nor
                // still calculating.
                if (this.rmc_mode != GPS_RMC_MODE.FIXED_INVALID)
                {
                    return true;
                }
                else if (this.gp_gsa_mode != GPS_GSA_MODE.FIXED_NONE)
                {
                    return true;
                }
                else if (this.gga_mode != GPS_GGA_MODE.FIXED_NONE && this.gga_mode != GPS_GGA_MODE.DURING_CALCULATE) 
                {
                    return true;
                }
                return false;
            }
        }

        public override string ToString()
        {
            // An invalid RMC mode overrides every other mode. After that, only a GSA 3D mode gives
            // "3D"; every other GSA value is reported as 2D, with "+ Differential" added when GGA
            // is differential.
            if (this.rmc_mode == GPS_RMC_MODE.FIXED_INVALID) {
                return "None Fixed";
            }
            if (this.gp_gsa_mode == GPS_GSA_MODE.FIXED_3D)
            {
                if (this.gga_mode == GPS_GGA_MODE.FIXED_DIFF)
                {
                    return "3D + Differential";
                }
                return "3D Fixed";
            }else{
                if (this.gga_mode == GPS_GGA_MODE.FIXED_DIFF)
                {
                    return "2D + Differential";
                }
                return "2D Fixed";
            }
        }
    }

    public class GPS_SATE
    {
        public int prn;
        public int snr;
        public int elev;
        public int azimuth;
        public bool use_fixed;

        /// <summary>
        /// A value of -1 means the field has not been filled from a sentence.
        /// </summary>
        public GPS_SATE()
        {
            prn = -1;
            snr = -1;
            elev = -1;
            azimuth = -1;
            use_fixed = false;
        }
    }

    public class GPS_SATELLITES
    {
        public List<GPS_SATE> sates;
        public GSV_TYPE type;
        public int total_seq_num;
        public int recv_seq_num;
        public int total_sates_count;

        /// <summary>
        /// Starts empty, with all counters at zero.
        /// </summary>
        public GPS_SATELLITES()
        {
            this.sates = new List<GPS_SATE>();
            this.total_seq_num = 0;
            this.recv_seq_num = 0;
            this.total_sates_count = 0;
        }
    }

    /// <summary>
    /// These event-argument classes have no constructor, so their single field is null until the
    /// sender assigns it.
    /// </summary>
    public class GPSNMEAEventArgs
    {
        public GPS_NMEA nmea;
    }

    public class GPSSatellitesEventArgs
    {
        public GPS_SATELLITES sates;
    }

    public class GPSLocationEventArgs
    {
        public GPS_LOCATION location;
    }

    #endregion
}
