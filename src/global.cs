/*
 * Holds build-time switches and the strings derived from them for display. APP_TITLE joins
 * APP_NAME, VERSION and IC_LABEL, and its wording follows SWCFG_GPS_IC and SWCFG_ROM_UPGRADE;
 * every getter recomputes its string, so a changed switch shows up on the next read.
 */
namespace GPS_Viewer
{
    class global
    {
        /* sw configuration */
        public static bool SWCFG_AUTO_SCAN_DEBUG = false;
        public static bool SWCFG_ROM_UPGRADE = false;
        /// <summary>
        /// Chooses which label IC_LABEL returns, and so the chip name shown in APP_TITLE.
        /// </summary>
        public static GPS_IC SWCFG_GPS_IC = GPS_IC.CSR_SIRF;

        /* versioning */
        public static string VERSION = "1.0.2";

        /* Useful strings */
        public static string COMPANY_NAME { get { return("MelreRen"); } } 
        public static string APP_NAME { get { return (COMPANY_NAME + " " + "GPS Viewer"); } }

        public static string IC_LABEL
        {
            get
            {
                switch (SWCFG_GPS_IC)
                {
                    case GPS_IC.SKYTRAQ:
                        return "SkyTraq";
                    case GPS_IC.CSR_SIRF:
                        return "Sirf";
                    case GPS_IC.MSTAR:
                        return "MStar";
                    case GPS_IC.ST:
                        return "ST";
                    // A value outside the four named members falls through to an empty label,
                    // which leaves the title ending in " - ".
                    default:
                        break;
                }
                return "";
            }
        }
        /// <summary>
        /// Example: "MelreRen GPS Viewer 1.0.2 - Sirf", with " - ROM Upgrade" appended when ROM
        /// upgrade is on.
        /// </summary>
        public static string APP_TITLE
        {
            get
            {
                if (SWCFG_ROM_UPGRADE == true)
                {
                    return (APP_NAME + " " + VERSION + " - " + IC_LABEL + " - ROM Upgrade");
                }
                else
                {
                    return (APP_NAME + " " + VERSION + " - " + IC_LABEL);
                }
            }
        }
        /// <summary>
        /// Recomputed on each read, like the other string properties here.
        /// </summary>
        public static string COPYRIGHT { get { return ("Copyright 2012 " + COMPANY_NAME + " Corp.  All rights reserved."); } }

        
    }
}
