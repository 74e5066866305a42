/*
 * Declares the numeric codes and callback signatures shared across the viewer: fix and protocol
 * modes, chip families, sentence types, scan and command results, and playback states, with an
 * explicit value on each enum member.
 */
namespace GPS_Viewer
{
    public enum GPS_GGA_MODE
    {
        FIXED_NONE = 0,
        FIXED_NONE_DIFF = 1,
        FIXED_DIFF = 2,
        DURING_CALCULATE = 3,
    }

    public enum GPS_GSA_MODE
    {
        FIXED_NONE = 0,
        FIXED_2D = 1,
        FIXED_3D = 2,
    }

    public enum GPS_IC
    {
        CSR_SIRF = 0,
        ST = 1,
        MSTAR = 2,
        SKYTRAQ = 3,
    }

    /// <summary>
    /// NMEA_Player paces replay on GPRMC, sleeping once after each sentence of that type.
    /// </summary>
    public enum GPS_NMEA_TYPE
    {
        NONE = 0,
        GPGGA = 1,
        GPGSA = 2,
        GNGSA = 3,
        GPGSV = 4,
        GLGSV = 5,
        GPRMC = 6,
        PSRF150 = 7,
        PSTMVER = 8,
    }

    /// <summary>
    /// AutoScanGPS acts on UART_OK, UART_FAIL and NMEA_OK; NONE is the starting result for every
    /// port it scans.
    /// </summary>
    public enum GPS_RESPONSE
    {
        NONE = 0,
        ACK = 1,
        NACK = 2,
        TIMEOUT = 3,
        UART_FAIL = 4,
        UART_OK = 5,
        CHKSUM_OK = 6,
        CHKSUM_FAIL = 7,
        NMEA_OK = 8,
    }

    public enum GPS_RMC_MODE
    {
        FIXED_VALID = 0,
        FIXED_INVALID = 1,
    }

    public enum GSV_TYPE
    {
        GPS = 0,
        GLONASS = 1,
    }

    /// <summary>
    /// Numbered from 1, so the default value 0 of this type matches no named member.
    /// </summary>
    public enum MINI_HOMER_POI_INDEX
    {
        POI1 = 1,
        POI2 = 2,
        POI3 = 3,
        POI4 = 4,
        POI5 = 5,
    }

    public enum NMEA_CONTROL_MODE
    {
        SAVE = 0,
        PLAY = 1,
    }

    public enum NMEA_INPUT_MODE
    {
        GPS_DEVICE = 0,
        NMEA_FILE = 1,
    }

    /// <summary>
    /// NMEA_Player's replay thread reads GO, PAUSE and STOP from a field that other threads set.
    /// </summary>
    public enum NMEA_PLAYER_STATE
    {
        GO = 0,
        GO_4X = 1,
        PAUSE = 2,
        STOP = 3,
    }

    public enum ROM_PROTOCOL
    {
        NMEA = 0,
        OSP = 1,
        BIN_ACK_NACK = 2,
        BIN_RAW = 3,
    }

    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    public delegate void ModeChangedEventHandler(object sender, NMEAControlEventArgs e);
    public delegate void UpdateNMEAEventHandler(object sender, GPSNMEAEventArgs e);
    public delegate void UpdatePositionEventHandler(object sender, GPSLocationEventArgs e);
    public delegate void UpdateSatellitesEventHandler(object sender, GPSSatellitesEventArgs e);
    public delegate void updateLocationDelegate(GPS_LOCATION location);
    public delegate void updateNMEADelegate(GPS_NMEA nmea);
    public delegate void updateSatellitesDelegate(GPS_SATELLITES sates);
}
