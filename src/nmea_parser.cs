/*
 * Turns NMEA text sentences into a running fix and per-constellation satellite lists, and raises
 * events as they change. ParseNMEA classifies a raw line through GPS_NMEA, sends GGA, RMC, GSA and
 * GSV sentences to the matching parser, and raises LocationChanged after GGA or RMC once a
 * position has been seen, SatellitesChanged when a GSV cycle completes consistently, and
 * NMEAChanged for every line. All parsers write into the shared location, gp_satellites and
 * gl_satellites fields, so values from one sentence type persist until a later sentence overwrites
 * them; reset replaces all three. Number parsing throws on malformed fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GPS_Viewer
{
    public class NMEA_Parser
    {
        const double NMEA_KNOTS_TO_KMH = 1.852;        // 1 knot (nautical mile/hour) = 1.852 km/hour

        public NMEA_Parser()
        {
            this.reset();
        }

        public event UpdateNMEAEventHandler NMEAChanged;
        public event UpdateSatellitesEventHandler SatellitesChanged;
        public event UpdatePositionEventHandler LocationChanged;

        /// <summary>
        /// Each raiser skips the call when nothing is subscribed; handlers run synchronously on
        /// whichever thread called ParseNMEA.
        /// </summary>
        protected void OnNMEAChanged(GPSNMEAEventArgs e)
        {
            if (NMEAChanged != null)
            {
                NMEAChanged(this, e);
            }
        }

        protected void OnSatellitesChanged(GPSSatellitesEventArgs e)
        {
            if (SatellitesChanged != null)
            {
                SatellitesChanged(this, e);
            }
        }

        protected void OnLocationChanged(GPSLocationEventArgs e)
        {
            if (LocationChanged != null)
            {
                LocationChanged(this, e);
            }
        }

        /// <summary>
        /// Cuts at the first '*' to drop the checksum, then splits on commas, so words[0] is the
        /// tag and empty fields stay as empty strings; "$GPRMC,1,,A*18" gives "$GPRMC", "1", "",
        /// "A".
        /// </summary>
        public string[] GetWords(String sentence)
        {
            string s = sentence.Split('*')[0];
            return s.Split(',');
        }

        public int Parse_Int(String s)
        {
            return Int32.Parse(s);
        }

        public float Parse_Float(String s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        public double Parse_Double(String s)
        {
            return Double.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads hhmmss.sss: "013237.000" gives 1 h, 32 min, 37.0 s. A field shorter than five
        /// characters throws, because the seconds part would be empty or out of range.
        /// </summary>
        public void Parse_Time(String s, ref GPS_LOCATION location)
        {
            location.has_time = true;
            location.utc.hour = Parse_Int(s.Substring(0, 2));
            location.utc.minute = Parse_Int(s.Substring(2, 2));
            location.utc.sec = Parse_Float(s.Substring(4, s.Length - 4));
        }

        /// <summary>
        /// Reads ddmmyy and keeps it only when day, month and year are all nonzero, placing the
        /// year in 2000 to 2099; "150907" gives 15 September 2007, while "000000" leaves has_date
        /// and the previous date untouched.
        /// </summary>
        public void Parse_Date(String s, ref GPS_LOCATION location)
        {
            int month, year;
            int day = Parse_Int(s.Substring(0, 2));
            month = Parse_Int(s.Substring(2, 2));
            year = Parse_Int(s.Substring(4, 2));
            if (year != 0 && month != 0 && day != 0)
            {
                location.has_date = true;
                location.utc.year = 2000 + year;
                location.utc.month = month;
                location.utc.day = day;
            }
        }

        /// <summary>
        /// Converts ddmm.mmmm or dddmm.mmmm to decimal degrees: the whole hundreds are degrees and
        /// the remainder minutes, so 2503.6348 gives 25 + 3.6348 / 60, about 25.06058.
        /// </summary>
        public double Parse_LL(String s)
        {
            double data_double = Parse_Double(s);
            double minute;
            int degree = (int)(data_double / 100.0);
            minute = (data_double - degree * 100);
            return degree + minute / 60;
        }

        /// <summary>
        /// Only an exact "S" makes latitude negative; any other hemisphere text leaves it positive.
        /// </summary>
        public void Parse_Latitude(String s1, String s2, ref GPS_LOCATION location)
        {
            location.lla.lat = Parse_LL(s1);
            if (s2.Equals("S"))
                location.lla.lat = -location.lla.lat;
        }

        /// <summary>
        /// Only an exact "W" makes longitude negative.
        /// </summary>
        public void Parse_Logitude(String s1, String s2, ref GPS_LOCATION location)
        {
            location.lla.lon = Parse_LL(s1);
            if (s2.Equals("W"))
                location.lla.lon = -location.lla.lon;
        }

        /// <summary>
        /// Knots times 1.852, so 10.0 knots becomes 18.52 km/h.
        /// </summary>
        public void Parse_RMC_Speed(String s, ref GPS_LOCATION location)
        {
            location.has_speed = true;
            location.speed = (float)(NMEA_KNOTS_TO_KMH * Parse_Float(s));
        }

        /// <summary>
        /// Only the codes 0, 1, 2 and 6 are mapped; any other value leaves gga_mode as it was.
        /// </summary>
        public void Parse_GGA_Mode(String s, ref GPS_LOCATION location)
        {
            if (s.Equals("0"))
            {
                location.gga_mode = GPS_GGA_MODE.FIXED_NONE;
            }
            else if (s.Equals("1"))
            {
                location.gga_mode = GPS_GGA_MODE.FIXED_NONE_DIFF;
            }
            else if (s.Equals("2"))
            {
                location.gga_mode = GPS_GGA_MODE.FIXED_DIFF;
            }
            else if (s.Equals("6"))
            {
                location.gga_mode = GPS_GGA_MODE.DURING_CALCULATE;
            }
        }

        /// <summary>
        /// Values other than 1, 2 and 3 leave gp_gsa_mode unchanged; both GSA parsers write this
        /// same field.
        /// </summary>
        public void Parse_GSA_Mode(String s, ref GPS_LOCATION location)
        {
            //1: NO FIX
            //2: 2DFIX
            //3: 3DFIX
            if (s.Equals("1"))
            {
                location.gp_gsa_mode = GPS_GSA_MODE.FIXED_NONE;
            }
            else if (s.Equals("2"))
            {
                location.gp_gsa_mode = GPS_GSA_MODE.FIXED_2D;
            }
            else if (s.Equals("3"))
            {
                location.gp_gsa_mode = GPS_GSA_MODE.FIXED_3D;
            }
        }

        /// <summary>
        /// Only A and V are recognized; anything else keeps the previous rmc_mode.
        /// </summary>
        public void Parse_RMC_Mode(String s, ref GPS_LOCATION location)
        {
            if (s.Equals("A"))
            {
                location.rmc_mode = GPS_RMC_MODE.FIXED_VALID;
            }
            else if (s.Equals("V"))
            {
                location.rmc_mode = GPS_RMC_MODE.FIXED_INVALID;
            }
        }


        /// <summary>
        /// Needs at least 15 fields, else returns false before anything changes. Each field is
        /// applied only when nonblank, so a blank field keeps the value from an earlier sentence,
        /// and position needs all four latitude and longitude fields. Index 10 is skipped, and
        /// index 11 is stored as geoid_alt. Returns true even when every field was blank.
        /// </summary>
        public bool ParseGPGGA(String sentence, ref GPS_LOCATION location)
        {
            //ex:$GPGGA,013237.000,2503.6348,N,12135.0346,E,2,09,1.00,9.0,M,19.1,M,*6A
            string[] words = GetWords(sentence);
            if (words.Length < 15)
            {
                // should be 17 length, but only 15 length in some GPS module
                return false;
            }
            if (words[1].Trim() != "")
            {
                //UTC
                Parse_Time(words[1], ref location);
            }
            if (words[2].Trim() != "" && words[3].Trim() != "" && words[4].Trim() != "" && words[5].Trim() != "")
            {
                location.has_location = true;
                Parse_Latitude(words[2], words[3], ref location);
                Parse_Logitude(words[4], words[5], ref location);
            }
            if (words[6].Trim() != "")
            {
                Parse_GGA_Mode(words[6], ref location);
            }
            if (words[7].Trim() != "")
            {
                location.sate_fixed_count = Parse_Int(words[7]);
            }
            if (words[8].Trim() != "")
            {
                location.has_hdop = true;
                location.hdop = Parse_Float(words[8]);
            }
            if (words[9].Trim() != "")
            {
                location.has_altitude = true;
                location.lla.alt = Parse_Float(words[9]);
            }
            if (words[11].Trim() != "")
            {
                location.geoid_alt = Parse_Float(words[11]);
            }
            return true;
        }

        /// <summary>
        /// Fields 3 to 14 hold up to 12 PRNs; counting stops at the first blank, so only the
        /// leading run is kept, and the list is replaced only when at least one PRN is present. The
        /// example keeps 8 PRNs and sets PDOP 1.52, HDOP 0.98 and VDOP 1.17, this HDOP overwriting
        /// any value GGA set.
        /// </summary>
        public bool ParseGPGSA(String sentence, ref GPS_LOCATION location)
        {
            //ex:$GPGSA,A,3,07,29,16,26,38,120,08,09,,,,,1.52,0.98,1.17*3D
            string[] words = GetWords(sentence);
            if (words.Length < 18)
            {
                return false;
            }
            if (words[2].Trim() != "")
            {
                Parse_GSA_Mode(words[2], ref location);
            }
            int fixed_count = 0;
            for (int i = 0; i < 12; i++)
            {
                if (words[3 + i].Trim() != "")
                {
                    fixed_count++;
                }
                else
                {
                    break;
                }
            }
            if (fixed_count > 0)
            {
                location.gp_sate_fixed = new List<int>();
                for (int i = 0; i < fixed_count; i++)
                {
                    int prn = Parse_Int(words[3 + i]);
                    location.gp_sate_fixed.Add(prn);
                }
            }
            if (words[15].Trim() != "")
            {
                location.has_pdop = true;
                location.pdop = Parse_Float(words[15]);
            }
            if (words[16].Trim() != "")
            {
                location.has_hdop = true;
                location.hdop = Parse_Float(words[16]);
            }
            if (words[17].Trim() != "")
            {
                location.has_vdop = true;
                location.vdop = Parse_Float(words[17]);
            }
            return true;
        }

        /// <summary>
        /// Same layout and DOP handling as ParseGPGSA, but the first PRN picks the target list:
        /// below 65 the whole run goes to gp_sate_fixed, otherwise to gl_sate_fixed. A line mixing
        /// both ranges is filed whole by its first entry, and each list is replaced only by a line
        /// routed to it.
        /// </summary>
        public bool ParseGNGSA(String sentence, ref GPS_LOCATION location)
        {
            //to parse GLONASS satellite fixed sequence
            string[] words = GetWords(sentence);
            if (words.Length < 18)
            {
                return false;
            }
            if (words[2].Trim() != "")
            {
                Parse_GSA_Mode(words[2], ref location);
            }
            int fixed_count = 0;
            for (int i = 0; i < 12; i++)
            {
                if (words[3 + i].Trim() != "")
                {
                    fixed_count++;
                }
                else
                {
                    break;
                }
            }
            if (fixed_count > 0)
            {
                //check first fixed id
                int fixed_index = Parse_Int(words[3]);
                if (fixed_index < 65)
                {
                    //gps satellite fixed
                    location.gp_sate_fixed = new List<int>();
                    for (int i = 0; i < fixed_count; i++)
                    {
                        int prn = Parse_Int(words[3 + i]);
                        location.gp_sate_fixed.Add(prn);
                    }
                }
                else
                {
                    //glonass satellite fixed
                    location.gl_sate_fixed = new List<int>();
                    for (int i = 0; i < fixed_count; i++)
                    {
                        int prn = Parse_Int(words[3 + i]);
                        location.gl_sate_fixed.Add(prn);
                    }
                }
            }
            if (words[15].Trim() != "")
            {
                location.has_pdop = true;
                location.pdop = Parse_Float(words[15]);
            }
            if (words[16].Trim() != "")
            {
                location.has_hdop = true;
                location.hdop = Parse_Float(words[16]);
            }
            if (words[17].Trim() != "")
            {
                location.has_vdop = true;
                location.vdop = Parse_Float(words[17]);
            }
            return true;
        }

        /// <summary>
        /// Orders satellites by ascending PRN for List.Sort.
        /// </summary>
        private static int Compare_Satellite_PRN(GPS_SATE x, GPS_SATE y)
        {
            return x.prn.CompareTo(y.prn);
        }

        /// <summary>
        /// Accumulates a multi-sentence GSV cycle: words[1] is the number of sentences, words[2]
        /// this sentence's number, words[3] the satellites in view, then up to four groups of PRN,
        /// elevation, azimuth and SNR. Sentence 1 starts a new list and later ones append. Returns
        /// true only on the last sentence and only when the collected count equals the announced
        /// total; a mismatch empties the list and returns false.
        /// </summary>
        public bool ParseGSV(String sentence, ref GPS_SATELLITES sates, ref GPS_LOCATION location)
        {
            //ex:$GPGSV,2,1,06,07,52,117,,08,82,120,,15,5,211,,16,48,176,*70
            int local_seq_num = 0;
            string[] words = GetWords(sentence);
            // Eight fields are the four header fields plus one complete satellite group.
            if (words.Length < (4 + 4))
            {
                return false;
            }
            if (words[1].Trim() != "")
            {
                sates.total_seq_num = Parse_Int(words[1]);
            }
            if (words[2].Trim() != "")
            {
                local_seq_num = Parse_Int(words[2]);
                if (local_seq_num == 1)
                {
                    //new
                    sates.sates = new List<GPS_SATE>();
                    sates.recv_seq_num = 0;
                }
                // recv_seq_num counts the sentences received since the last sentence 1.
                sates.recv_seq_num += 1;
            }
            if (words[3].Trim() != "")
            {
                sates.total_sates_count = Parse_Int(words[3]);
            }
            for (int i = 0; i < 4; i++)
            {
                // A group is taken only when all four of its fields exist and its PRN is nonblank;
                // the example's fourth group ends at index 19, so it needs 20 fields. Blank
                // elevation, azimuth or SNR keep the GPS_SATE defaults.
                if ((words.GetLength(0) >= (4 + i * 4 + 4)) && (words[4 + i * 4].Trim() != ""))
                {
                    GPS_SATE sate = new GPS_SATE();
                    sate.prn = Parse_Int(words[4 + i * 4]);
                    if (words[4 + i * 4 + 1].Trim() != "")
                    {
                        sate.elev = Parse_Int(words[4 + i * 4 + 1]);
                    }
                    if (words[4 + i * 4 + 2].Trim() != "")
                    {
                        sate.azimuth = Parse_Int(words[4 + i * 4 + 2]);
                    }
                    if (words[4 + i * 4 + 3].Trim() != "")
                    {
                        sate.snr = Parse_Int(words[4 + i * 4 + 3]);
                    }
                    sates.sates.Add(sate);
                }
            }
            //local_seq_num==total_seq_num
            if (local_seq_num == sates.total_seq_num)
            {
                if (sates.sates.Count != sates.total_sates_count)
                {
                    sates.sates = new List<GPS_SATE>();
                }
                else
                {
                    foreach (GPS_SATE sate in sates.sates)
                    {
                        sate.use_fixed = false;
                        // A satellite counts as used when its PRN appears in either fixed list
                        // from GSA, whichever constellation this GSV describes.
                        foreach (int prn in location.gp_sate_fixed)
                        {
                            if (sate.prn == prn)
                            {
                                sate.use_fixed = true;
                                break;
                            }
                        }
                        foreach (int prn in location.gl_sate_fixed)
                        {
                            if (sate.prn == prn)
                            {
                                sate.use_fixed = true;
                                break;
                            }
                        }
                    }
                    sates.sates.Sort(NMEA_Parser.Compare_Satellite_PRN);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tags the shared parser's target with its constellation; type is set even if parsing then
        /// fails.
        /// </summary>
        public bool ParseGPGSV(String sentence, ref GPS_SATELLITES sates, ref GPS_LOCATION location)
        {
            sates.type = GSV_TYPE.GPS;
            return ParseGSV(sentence, ref sates, ref location);
        }

        public bool ParseGLGSV(String sentence, ref GPS_SATELLITES sates, ref GPS_LOCATION location)
        {
            sates.type = GSV_TYPE.GLONASS;
            return ParseGSV(sentence, ref sates, ref location);
        }

        /// <summary>
        /// Needs at least 13 fields. Field 2 is the status, 3 to 6 the position, 7 speed in knots,
        /// 8 course and 9 the date; later fields are not read. In the example the course is blank,
        /// so has_course and course keep their earlier values.
        /// </summary>
        public bool ParseGPRMC(String sentence, ref GPS_LOCATION location)
        {
            //ex:$GPRMC,171233.07,A,2503.62923,N,12135.05577,E,0.000,,150907,1.5,W,A*18
            string[] words = GetWords(sentence);
            if (words.Length < 13)
            {
                return false;
            }
            if (words[1].Trim() != "")
            {
                //UTC
                Parse_Time(words[1], ref location);
            }
            if (words[2].Trim() != "")
            {
                Parse_RMC_Mode(words[2], ref location);
            }
            if (words[3].Trim() != "" && words[4].Trim() != "" && words[5].Trim() != "" && words[6].Trim() != "")
            {
                location.has_location = true;
                Parse_Latitude(words[3], words[4], ref location);
                Parse_Logitude(words[5], words[6], ref location);
            }
            if (words[7].Trim() != "")
            {
                Parse_RMC_Speed(words[7], ref location);
            }
            if (words[8].Trim() != "")
            {
                location.has_course = true;
                location.course = Parse_Float(words[8]);
            }
            if (words[9].Trim() != "")
            {
                Parse_Date(words[9], ref location);
            }
            return true;
        }

        /// <summary>
        /// Builds a GPS_NMEA from the buffer and length, then dispatches on its type, handing each
        /// parser the text from nmea.ToString(). has_location stays true from the first position
        /// until reset, so later GGA or RMC lines without a position still raise LocationChanged
        /// with the last fix. GSA lines only update the fixed lists and DOP values used later,
        /// without an event of their own. Exceptions from malformed fields reach the caller.
        /// </summary>
        public GPS_NMEA ParseNMEA(byte[] nmea_buff, int len)
        {
            GPS_NMEA nmea = new GPS_NMEA(nmea_buff, len);
            switch (nmea.type)
            {
                case GPS_NMEA_TYPE.GPGGA:
                    if (ParseGPGGA(nmea.ToString(), ref this.location) && this.location.has_location)
                    {
                        GPSLocationEventArgs e_gga = new GPSLocationEventArgs();
                        e_gga.location = this.location;
                        this.OnLocationChanged(e_gga);
                    }
                    break;
                case GPS_NMEA_TYPE.GPGSA:
                    ParseGPGSA(nmea.ToString(), ref this.location);
                    break;
                case GPS_NMEA_TYPE.GNGSA:
                    ParseGNGSA(nmea.ToString(), ref this.location);
                    break;
                case GPS_NMEA_TYPE.GPGSV:
                    if (ParseGPGSV(nmea.ToString(), ref this.gp_satellites, ref this.location))
                    {
                        GPSSatellitesEventArgs e_gsv = new GPSSatellitesEventArgs();
                        e_gsv.sates = this.gp_satellites;
                        this.OnSatellitesChanged(e_gsv);
                    }
                    break;
                case GPS_NMEA_TYPE.GLGSV:
                    if (ParseGLGSV(nmea.ToString(), ref this.gl_satellites, ref this.location))
                    {
                        GPSSatellitesEventArgs e_gsv = new GPSSatellitesEventArgs();
                        e_gsv.sates = this.gl_satellites;
                        this.OnSatellitesChanged(e_gsv);
                    }
                    break;
                case GPS_NMEA_TYPE.GPRMC:
                    if (ParseGPRMC(nmea.ToString(), ref this.location) && this.location.has_location)
                    {
                        GPSLocationEventArgs e_rmc = new GPSLocationEventArgs();
                        e_rmc.location = this.location;
                        this.OnLocationChanged(e_rmc);
                    }
                    break;
                case GPS_NMEA_TYPE.PSRF150:
                    //do nothing
                    break;
                default:
                    //do nothing
                    break;
            }
            // NMEAChanged is raised for every line, unknown types included, after any location or
            // satellite event.
            GPSNMEAEventArgs e = new GPSNMEAEventArgs();
            e.nmea = nmea;
            this.OnNMEAChanged(e);
            return nmea;
        }

        /// <summary>
        /// Replaces the location and both satellite collections with new objects; it runs from the
        /// constructor and from GPS.gps_reset before each online session.
        /// </summary>
        public void reset()
        {
            this.location = new GPS_LOCATION();
            this.gp_satellites = new GPS_SATELLITES();
            this.gl_satellites = new GPS_SATELLITES();
        }

        /// <summary>
        /// Public fields that the parsers update in place through ref; the event args carry these
        /// same fields.
        /// </summary>
        public GPS_LOCATION location;
        public GPS_SATELLITES gp_satellites;
        public GPS_SATELLITES gl_satellites;
    }
}
