/*
 * Finds the serial port and baud rate at which a GPS answers by probing every port the system
 * lists, each on its own thread. Scan_GPS_Thread starts one Scan_one_port thread per port and
 * hands it a port_entry that both threads share: the worker writes retval and baudrate, and the
 * caller reads them and sets abort. Scan_GPS_Thread blocks until some port reports NMEA_OK or
 * every worker has ended. It then aborts the rest, waits for them, and publishes the winner in
 * m_com and m_baudrate.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace GPS_Viewer
{
    /// <summary>
    /// Per-port record shared between Scan_GPS_Thread and one worker thread; baudrate stays 0
    /// unless that port answers NMEA_OK.
    /// </summary>
    public class port_entry
    {
        public String com;
        public int baudrate;
        public GPS_RESPONSE retval;

        /// <summary>
        /// The worker checks this only before each baud attempt, so an attempt already under way
        /// runs to its end.
        /// </summary>
        public bool abort;

        public port_entry()
        {
            abort = false;
        }
    }

    class AutoScanGPS
    {
        Thread[] scan_thread;
        port_entry[] port_results;

        public String m_com
        {
            get;
            set;
        }

        public int m_baudrate
        {
            get;
            set;
        }

        public AutoScanGPS()
        {
            m_com = "";
            m_baudrate = 9600;
        }

        /// <summary>
        /// Tries each rate in list order until one yields NMEA_OK, which records the rate, or
        /// UART_FAIL, which gives up on the whole port; otherwise retval keeps the last attempt's
        /// result.
        /// </summary>
        void Scan_one_port(Object obj)
        {
            int[] baudrate_list = new int[] { 38400, 9600, 115200, 4800, 57600, 19200 };

            port_entry pe = (port_entry)obj;
            pe.retval = GPS_RESPONSE.NONE;

            foreach (int bd in baudrate_list)
            {
                if (pe.abort == true)
                {
                    return;
                }

                pe.retval = Scan_one_baudrate(pe.com, bd);
                if (pe.retval == GPS_RESPONSE.NMEA_OK)
                {
                    pe.baudrate = bd;
                    return;
                }
                else if (pe.retval == GPS_RESPONSE.UART_FAIL)
                {
                    return;
                }

                Thread.Sleep(10);
            }
            return;
        }
        
        /// <summary>
        /// Builds a fresh GPS object for each attempt; the device test runs only when opening the
        /// port at this rate returns UART_OK, otherwise that code is returned unchanged.
        /// </summary>
        public GPS_RESPONSE Scan_one_baudrate(string com, int baudrate)
        {
            GPS_RESPONSE retval;
            GPS gps = new GPS();

            retval = gps.set_com_param(com, baudrate);

            if (retval == GPS_RESPONSE.UART_OK)
            {
                retval = gps.test_gps();
            }
            return retval;
        }

        /// <summary>
        /// Blocks the calling thread for the whole scan; with no ports listed every loop is skipped
        /// and m_com stays empty.
        /// </summary>
        public void Scan_GPS_Thread()
        {
            int port_count;
            
            string[] com_ports = SerialPort.GetPortNames();

            port_count = com_ports.Length;

            port_results = new port_entry[port_count];

            scan_thread = new Thread[port_count];

            // Cleared so a scan that finds nothing leaves m_com empty and m_baudrate 0, not the
            // constructor's 9600.
            m_com = "";
            m_baudrate = 0;

            try
            {
                int i;
                Thread pThrd;

                /* create thread for parallel scanes. */
                for (i = 0; i < port_count; i++ )
                {
                    port_results[i] = new port_entry();
                    port_results[i].com = com_ports[i];

                    pThrd = new Thread(new ParameterizedThreadStart(Scan_one_port));

                    scan_thread[i] = pThrd;

                    pThrd.Start(port_results[i]);
                }

                /* find the real port that accepts NMEA command */
                Boolean finished = false;
                // Polls without sleeping until a port reports NMEA_OK or no worker is still alive.
                while ( !finished )
                {
                    finished = true;
                    for (var j = 0; j < port_count; j++)
                    {
                        /* quit wait and set abort to all thread if found.*/
                        if (port_results[j].retval == GPS_RESPONSE.NMEA_OK)
                        {
                            finished = true;
                            break;   
                        }
                        else if (scan_thread[j].IsAlive)
                        {
                            finished = false;   /* continue to wait for other ports */
                        }
                    }
                }

                /* Set abort flag to each thread */
                for (int j = 0; j < port_count; j++)
                {
                    // Workers still probing stop before their next baud rate, so the wait below
                    // lasts at most one more attempt per port.
                    port_results[j].abort = true;
                }
                /* wait until all are terminated. */
                finished = false;
                while (!finished)
                {
                    finished = true;
                    for (int j = 0; j < port_count; j++)
                    {
                        if (scan_thread[j].IsAlive)
                        {
                            finished = false;
                        }
                    }
                }

                // If several ports answered, the first in GetPortNames order wins.
                for (int j = 0; j < port_count; j++)
                {
                    if (port_results[j].retval == GPS_RESPONSE.NMEA_OK)
                    {
                        m_com = port_results[j].com;
                        m_baudrate = port_results[j].baudrate;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }
}
