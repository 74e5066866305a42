/*
 * Drives a GPS receiver over a serial port and feeds each received line into the inherited NMEA
 * parser. The port name and baud rate are saved only after set_com_param proves they open, and
 * open(), start_online and test_gps reuse them. start_online opens the port and runs Online on a
 * worker thread, which resets parser state, drains stale bytes, then loops reading CR LF
 * terminated lines and parsing them until end_online sets terminate, waits for the thread to exit
 * and closes the port. Restart and reset commands are built as text for whichever chip
 * global.SWCFG_GPS_IC names and written straight to the port.
 */
using System;

using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Text;
using System.Globalization;

namespace GPS_Viewer {
    public class GPS : NMEA_Parser {
        RS232 rs232;
        int m_baudrate;
        String m_com;
        /// <summary>
        /// Stop flag polled by gps_readline, clear_buffer and the Online loop; end_online raises it
        /// and lowers it again once the worker has exited.
        /// </summary>
        public bool terminate = false;
        /// <summary>
        /// True only while Online runs its read loop: it is set after the initial gps_reset and
        /// cleared when the loop ends.
        /// </summary>
        public bool _is_on_line = false;
        Thread online_thread;

        CultureInfo enUsCulture = CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// The NMEA_Parser constructor has already run reset, so this call leaves location and both
        /// satellite collections freshly created a second time.
        /// </summary>
        public GPS() {
            this.rs232 = new RS232();
            this.reset();
        }

        public bool isOpen {
            get {
                return this.rs232.Opened;
            }
        }

        /// <summary>
        /// Reuses the port and rate saved by set_com_param; until that call succeeds the fields
        /// still hold their defaults, null and 0.
        /// </summary>
        public GPS_RESPONSE open() {
            return this.open(this.m_com, this.m_baudrate);
        }

        public GPS_RESPONSE open(string com, int baudrate) {
            StringBuilder comString = new StringBuilder();
            // Prefixes the Win32 device namespace, so "COM10" becomes \\.\COM10, the form that
            // lets ports numbered above 9 be opened.
            comString.AppendFormat("\\\\.\\{0}", com);
            // Only a true return from OpenPort counts as UART_OK; every other outcome is reported
            // as UART_FAIL.
            if (this.rs232.OpenPort(comString.ToString(), baudrate, 0, 8, 1)) {
                return GPS_RESPONSE.UART_OK;
            } else {
                return GPS_RESPONSE.UART_FAIL;
            }
        }

        GPS_RESPONSE close() {
            this.rs232.ClosePort();
            return GPS_RESPONSE.NONE;
        }

        /// <summary>
        /// Fills buff until a line ends in CR LF, len bytes are stored, terminate is set, or 50
        /// polls spaced 10 ms apart (about half a second) pass, and returns the count stored, which
        /// can be a partial line. Any exception is written to the console and yields 0.
        /// </summary>
        int gps_readline(byte[] buff, int len) {
            byte _byte;
            int rd_len = 0;
            const int GPS_READ_TIMOUT = 50;
            int timeout = GPS_READ_TIMOUT;

            try {
                while (timeout > 0) {
                    int byte_to_read = this.rs232.BytesToRead;
                    // Reads only what BytesToRead reported for this poll and never past len, so a
                    // full buffer stops reading and the outer loop keeps polling until timeout and
                    // then returns len.
                    while (byte_to_read > 0 && rd_len < len) {
                        _byte = (byte)this.rs232.ReadByte();
                        buff[rd_len] = _byte;
                        rd_len++;
                        byte_to_read--;
                        // Checking the previous byte means a lone LF does not end a line, and
                        // rd_len > 2 requires at least one byte before the CR LF.
                        if (_byte == '\n' && rd_len > 2 && buff[rd_len - 2] == '\r') {
                            // A first byte of 160 marks a SiRF binary frame, where CR LF may also
                            // occur inside the payload, so the frame must also match its declared
                            // length.
                            if (buff[0] == 160) {
                                //SiRF
                                int payloadLength = buff[2];
                                // Big-endian length from bytes 2 and 3: 0x00, 0x0A gives 10, so
                                // the frame is complete only at 10 + 7 = 17 bytes.
                                payloadLength = (payloadLength << 8) | buff[3];
                                // If the count differs, the CR LF belonged to the payload and
                                // reading continues into the same buffer.
                                if (rd_len == payloadLength + 7) {
                                    return rd_len;
                                }
                            } else {
                                timeout--;
                                return rd_len;
                            }
                        }
                        if (terminate) {
                            break;
                        }
                    }
                    if (terminate) {
                        break;
                    }
                    timeout--;
                    Thread.Sleep(10);
                }
                // Reached on timeout, a full buffer or terminate; rd_len may be 0 or an
                // unterminated fragment, and callers still act on any nonzero count.
                return rd_len;
            } catch (Exception e) {
                Console.WriteLine(e.Message);
            }
            return 0;
        }

        /// <summary>
        /// Makes two passes with no wait between them, each discarding the bytes BytesToRead
        /// reported at its start; terminate cuts a pass short, but the second pass still runs.
        /// </summary>
        GPS_RESPONSE clear_buffer() {
            int byte_to_read;
            for (int wait = 1; wait < 3; wait++) {
                byte_to_read = this.rs232.BytesToRead;
                while (byte_to_read > 0) {
                    this.rs232.ReadByte();
                    byte_to_read--;
                    if (terminate) {
                        break;
                    }
                }
            }
            return GPS_RESPONSE.NONE;
        }

        /// <summary>
        /// Reopens the saved port at a new rate without storing it, so a later open() goes back to
        /// m_baudrate.
        /// </summary>
        GPS_RESPONSE change_serial_baudrate(int baudrate) {
            this.close();
            return this.open(this.m_com, baudrate);
        }

        /// <summary>
        /// Probes the settings by opening and closing the port; only a successful open saves com
        /// and baudrate, so a failed probe keeps the earlier pair. The lock is shared with
        /// start_online and test_gps.
        /// </summary>
        public GPS_RESPONSE set_com_param(String com, int baudrate) {
            lock (this) {
                GPS_RESPONSE response = this.open(com, baudrate);
                if (response == GPS_RESPONSE.UART_OK) {
                    this.m_com = com;
                    this.m_baudrate = baudrate;
                    this.close();
                }
                return response;
            }
        }

        public void get_com_param(out String com, out int baudrate) {
            com = this.m_com;
            baudrate = this.m_baudrate;
        }

        /// <summary>
        /// Only on a successful open does it clear terminate and start a new worker; the port then
        /// stays open until end_online closes it.
        /// </summary>
        public GPS_RESPONSE start_online() {
            lock (this) {
                GPS_RESPONSE response = this.open(this.m_com, this.m_baudrate);
                if (response == GPS_RESPONSE.UART_OK) {
                    this.terminate = false;
                    this.online_thread = new Thread(new ThreadStart(Online));
                    this.online_thread.Start();
                }
                return response;
            }
        }

        /// <summary>
        /// Waits for the worker by pumping Windows Forms messages every millisecond, so a UI-thread
        /// caller keeps its message loop running. terminate is lowered afterwards so later reads
        /// and drains are not cut short.
        /// </summary>
        public GPS_RESPONSE end_online() {
            if (this.online_thread != null) {
                this.terminate = true;
                while (this.online_thread.IsAlive) {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                this.terminate = false;
                this.close();
            }
            return GPS_RESPONSE.NONE;
        }

        /// <summary>
        /// Only cold start opens a closed port itself, and returns UART_FAIL when it cannot. The
        /// hot, warm and factory reset paths write to the port in whatever state it is in.
        /// </summary>
        public GPS_RESPONSE cold_start() {
            GPS_RESPONSE response = GPS_RESPONSE.NONE;
            if (!this.isOpen) {
                // A closed port is opened just for this command and closed again right after the
                // write.
                response = this.open();
                if (response == GPS_RESPONSE.UART_OK) {
                    response = this.cmd_cold_start();
                    this.close();
                }
            } else {
                response = this.cmd_cold_start();
            }
            return response;
        }

        public GPS_RESPONSE hot_start() {
            return this.cmd_hot_start();
        }

        public GPS_RESPONSE warm_start() {
            return this.cmd_warm_start();
        }

        public GPS_RESPONSE factory_reset() {
            return this.cmd_factory_reset();
        }

        /// <summary>
        /// XORs each byte from index 1 up to, but not including, the first '*', which is the NMEA
        /// checksum when byte 0 is '$'; "$AB" gives 0x41 ^ 0x42 = 0x03, and an array of length 0 or
        /// 1 gives 0.
        /// </summary>
        public byte cal_chksum(byte[] nmea_buff) {
            byte BCC = 0x00;			// xor result =0
            //fine $ and *
            for (int i = 1; i < nmea_buff.Length; i++) {
                if (nmea_buff[i] == '*')
                    break;
                BCC = (byte)(BCC ^ nmea_buff[i]);//xor
            }
            return BCC;
        }

        /// <summary>
        /// Appends '*', the checksum as two uppercase hex digits and CR LF, making the packet 5
        /// bytes longer than the command; a checksum of 0x03 is written as "03", so bytes_BCC
        /// always has two entries.
        /// </summary>
        private byte[] cmd_package(string str_cmd) {
            byte[] bytes_cmd = System.Text.Encoding.ASCII.GetBytes(str_cmd);
            byte[] pkt = new byte[bytes_cmd.Length + 5];
            byte BCC = this.cal_chksum(bytes_cmd);
            string str_BCC = BCC.ToString("X2");
            byte[] bytes_BCC = System.Text.Encoding.ASCII.GetBytes(str_BCC);

            Array.Copy(bytes_cmd, pkt, bytes_cmd.Length);
            pkt[bytes_cmd.Length] = (byte)'*';
            pkt[bytes_cmd.Length + 1] = bytes_BCC[0];
            pkt[bytes_cmd.Length + 2] = bytes_BCC[1];
            pkt[bytes_cmd.Length + 3] = 0x0D;
            pkt[bytes_cmd.Length + 4] = 0x0A;
            return pkt;

        }

        /// <summary>
        /// Adds only CR LF; the ST commands are sent here without a '*' checksum.
        /// </summary>
        private byte[] st_cmd_package(string str_cmd) {
            byte[] bytes_cmd = System.Text.Encoding.ASCII.GetBytes(str_cmd);
            byte[] pkt = new byte[bytes_cmd.Length + 2];
            Array.Copy(bytes_cmd, pkt, bytes_cmd.Length);
            pkt[bytes_cmd.Length] = 0x0D;
            pkt[bytes_cmd.Length + 1] = 0x0A;
            return pkt;
        }

        /// <summary>
        /// Returns ACK as soon as the write returns, without reading any reply; a chip type other
        /// than CSR_SIRF or ST writes nothing and gets NACK.
        /// </summary>
        GPS_RESPONSE cmd_cold_start() {
            if (global.SWCFG_GPS_IC == GPS_IC.CSR_SIRF) {
                //csr
                string CSR_COLD_CMD = "$PSRF104,0,0,0,75000,0,0,12,4"; //Send Command for COLD start
                byte[] pkt = this.cmd_package(CSR_COLD_CMD);
                this.rs232.Write(pkt, 0, pkt.Length);

                return GPS_RESPONSE.ACK;
            } else if (global.SWCFG_GPS_IC == GPS_IC.ST) {
                //st
                string ST_COLD_CMD = "$PSTMCOLD,E"; //Send Command for COLD start
                byte[] pkt = this.st_cmd_package(ST_COLD_CMD);
                this.rs232.Write(pkt, 0, pkt.Length);
                return GPS_RESPONSE.ACK;

            }
            return GPS_RESPONSE.NACK;
        }

        /// <summary>
        /// Same pattern as cmd_cold_start; the SiRF command differs only in its last field, and ST
        /// uses its own command text.
        /// </summary>
        GPS_RESPONSE cmd_hot_start() {
            if (global.SWCFG_GPS_IC == GPS_IC.CSR_SIRF) {
                //csr
                string CSR_HOT_CMD = "$PSRF104,0,0,0,75000,0,0,12,1"; //Send Command for HOT start
                byte[] pkt = this.cmd_package(CSR_HOT_CMD);
                this.rs232.Write(pkt, 0, pkt.Length);
                return GPS_RESPONSE.ACK;
            } else if (global.SWCFG_GPS_IC == GPS_IC.ST) {
                //st
                string ST_HOT_CMD = "$PSTMHOT"; //Send Command for HOT start
                byte[] pkt = this.st_cmd_package(ST_HOT_CMD);
                this.rs232.Write(pkt, 0, pkt.Length);
                return GPS_RESPONSE.ACK;
            }
            return GPS_RESPONSE.NACK;
        }

        GPS_RESPONSE cmd_warm_start() {
            if (global.SWCFG_GPS_IC == GPS_IC.CSR_SIRF) {
                string CSR_WARM_CMD = "$PSRF104,0,0,0,75000,0,0,12,2"; //Send Command for WARM start
                byte[] pkt = this.cmd_package(CSR_WARM_CMD);
                this.rs232.Write(pkt, 0, pkt.Length);
                return GPS_RESPONSE.ACK;
            } else if (global.SWCFG_GPS_IC == GPS_IC.ST) {
                string ST_WARM_CMD = "$PSTMWARM"; //Send Command for WARM start
                byte[] pkt = this.st_cmd_package(ST_WARM_CMD);
                this.rs232.Write(pkt, 0, pkt.Length);
                return GPS_RESPONSE.ACK;
            }
            return GPS_RESPONSE.NACK;
        }

        GPS_RESPONSE cmd_factory_reset() {
            if (global.SWCFG_GPS_IC == GPS_IC.CSR_SIRF) {
                string CSR_FACTORY_RESET_CMD = "$PSRF104,0,0,0,75000,0,0,12,8"; //Send Command for factory reset
                byte[] pkt = this.cmd_package(CSR_FACTORY_RESET_CMD);
                this.rs232.Write(pkt, 0, pkt.Length);
                return GPS_RESPONSE.ACK;
            } else if (global.SWCFG_GPS_IC == GPS_IC.ST) {
                string ST_FACTORY_RESET_CMD = "$PSTMRESTOREPAR"; //Send Command for factory reset
                byte[] pkt = this.st_cmd_package(ST_FACTORY_RESET_CMD);
                this.rs232.Write(pkt, 0, pkt.Length);
                return GPS_RESPONSE.ACK;
            }
            return GPS_RESPONSE.NACK;
        }

        public bool isOnLine {
            get {
                return _is_on_line;
            }
        }

        /// <summary>
        /// Worker body started by start_online. Each nonzero read, even a partial line, goes to
        /// ParseNMEA, so parser events are raised synchronously on this worker thread rather than
        /// on the UI thread.
        /// </summary>
        public void Online() {
            byte[] nmea_buff = new byte[512];
            this.gps_reset();
            this._is_on_line = true;
            while (!terminate) {
                int len = this.gps_readline(nmea_buff, nmea_buff.Length);
                if (len > 0) {
                    this.ParseNMEA(nmea_buff, len);
                }
            }
            this._is_on_line = false;
        }

        /// <summary>
        /// Clears parser state, then discards bytes already queued on the port, so the worker
        /// starts from fresh data.
        /// </summary>
        public void gps_reset() {
            this.reset();
            this.clear_buffer();
        }

        /// <summary>
        /// Opens the saved port and reads up to two lines, returning NMEA_OK as soon as one is
        /// recognized as a known GPS_NMEA type; otherwise TIMEOUT, or the open failure unchanged.
        /// Each read can take about half a second, and the port is closed before returning whenever
        /// it was opened here.
        /// </summary>
        public GPS_RESPONSE test_gps() {
            byte[] nmea_buff = new byte[512];
            int retry = 2;
            int len;
            lock (this) {
                GPS_RESPONSE response = this.open(this.m_com, this.m_baudrate);
                if (response == GPS_RESPONSE.UART_OK) {
                    while (retry > 0) {
                        len = this.gps_readline(nmea_buff, nmea_buff.Length);
                        if (len > 0) {
                            GPS_NMEA nmea = new GPS_NMEA(nmea_buff, len);
                            if (nmea.type != GPS_NMEA_TYPE.NONE) {
                                response = GPS_RESPONSE.NMEA_OK;
                                break;
                            }
                        }
                        retry--;
                    }
                    if (response != GPS_RESPONSE.NMEA_OK) {
                        response = GPS_RESPONSE.TIMEOUT;
                    }
                    this.close();
                }
                return response;
            }
        }
    }
}
