using System;
using System.Runtime.InteropServices;

namespace GPS_Viewer
{
	/// <summary>
	/// Serial port access through direct kernel32 calls; hComm holds the raw handle and equals -1
	/// while closed.
	/// </summary>
	public class RS232
	{
		// Private member constants 

		// CreateFile
		private const UInt32 GENERIC_READ	        = 0x80000000;
		private const UInt32 GENERIC_WRITE	        = 0x40000000;
		private const int	 OPEN_EXISTING			= 3;
		private const int	 FILE_ATTRIBUTE_NORMAL	= 0x00000080;
		/// <summary>
		/// CreateFile's failure value seen as an int handle.
		/// </summary>
		private const int	 INVALID_HANDLE_VALUE	= -1;

		// ReadFile
		private const int	 MAXBLOCK				= 8192;
        
        private const UInt32 PURGE_TXABORT	= 0x0001;  // Kill the pending/current writes to the comm port.
		private const UInt32 PURGE_RXABORT	= 0x0002;  // Kill the pending/current reads to the comm port.
		private const UInt32 PURGE_TXCLEAR	= 0x0004;  // Kill the transmit queue if there.
		private const UInt32 PURGE_RXCLEAR	= 0x0008;  // Kill the typeahead buffer if there.

		private OVERLAPPED		ovlCommPort = new OVERLAPPED();
		private byte[]			data = new byte[1];
		private int				hComm = -1;
		private int				BytesRead = 0;
		private bool			bOpened;
		
		// Private DCB structure
		private struct DCB
		{ 
			public Int32 DCBlength; 
			public Int32 BaudRate; 
			public Int32 fBinary; 
			public Int32 fParity; 
			public Int32 fOutxCtsFlow; 
			public Int32 fOutxDsrFlow; 
			public Int32 fDtrControl; 
			public Int32 fDsrSensitivity; 
			public Int32 fTXContinueOnXoff; 
			public Int32 fOutX; 
			public Int32 fInX; 
			public Int32 fErrorChar; 
			public Int32 fNull; 
			public Int32 fRtsControl; 
			public Int32 fAbortOnError; 
			public Int32 fDummy2; 
			public UInt16 wReserved; 
			public UInt16 XonLim; 
			public UInt16 XoffLim; 
			public byte ByteSize; 
			public byte Parity; 
			public byte StopBits; 
			public char XonChar; 
			public char XoffChar; 
			public char ErrorChar; 
			public char EofChar; 
			public char EvtChar; 
			public UInt16 wReserved1; 
		}
		private struct OVERLAPPED
		{ 
			public Int32 Internal; 
			public Int32 InternalHigh; 
			public Int32 Offset; 
			public Int32 OffsetHigh; 
			public Int32 hEvent; 
		} 
		private struct COMMTIMEOUTS
		{ 
			public Int32 ReadIntervalTimeout; 
			public Int32 ReadTotalTimeoutMultiplier; 
			public Int32 ReadTotalTimeoutConstant; 
			public Int32 WriteTotalTimeoutMultiplier; 
			public Int32 WriteTotalTimeoutConstant; 
		}
		private struct COMSTAT
		{ 
			public Int32 cbOutQue; 
			public Int32 cbInQue; 
			public Int32 fReserved; 
			public Int32 fTxim; 
			public Int32 fEof; 
			public Int32 fXoffSent; 
			public Int32 fXoffHold; 
			public Int32 fRlsdHold; 
			public Int32 fDsrHold; 
			public Int32 fCtsHold; 
		}
		

		// Private member functions

		// Native win32 calls
		[DllImport("kernel32.dll")] 
		private static extern int CreateFile( 
			string lpFileName,						// address of name of the communications device 
			uint dwDesiredAccess,					// access (read-write) mode 
			int dwShareMode,						// share mode 
			int lpSecurityAttributes,				// address of security descriptor 
			int dwCreationDisposition,				// how to create 
			int dwFlagsAndAttributes,				// file attributes 
			int hTemplateFile						// handle of file with attributes to copy  
			);
		[DllImport("kernel32.dll")] 
		private static extern bool GetCommState(
			int hFile,								// handle to communications device 
			ref DCB lpDCB							// device-control block 
			); 
		[DllImport("kernel32.dll")] 
		private static extern bool BuildCommDCB(
			string lpDef,							// device-control string 
			ref DCB lpDCB							// device-control block 
			); 
		[DllImport("kernel32.dll")] 
		private static extern bool SetCommState(
			int hFile,								// handle to communications device 
			ref DCB lpDCB							// device-control block 
			); 
		[DllImport("kernel32.dll")] 
		private static extern bool GetCommTimeouts(
			int hFile,								// handle to comm device 
			ref COMMTIMEOUTS lpCommTimeouts			// time-out values 
			); 
		[DllImport("kernel32.dll")] 
		private static extern bool SetCommTimeouts(
			int hFile,								// handle to comm device 
			ref COMMTIMEOUTS lpCommTimeouts			// time-out values 
			); 
		[DllImport("kernel32.dll")] 
		private static extern bool ReadFile(
			int hFile,								// handle of file to read 
			[MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, 
				SizeParamIndex=2)] byte [] lpBuffer,// address of buffer that receives data 
			int nNumberOfBytesToRead,				// number of bytes to read 
			ref int lpNumberOfBytesRead,			// address of number of bytes read 
			ref OVERLAPPED lpOverlapped				// address of structure for data 
			); 
		[DllImport("kernel32.dll")] 
		private static extern bool WriteFile(
			int hFile,								// handle to file to write to 
			[MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U1, 
					SizeParamIndex=2)] byte [] lpBuffer,// pointer to data to write to file 
			int nNumberOfBytesToWrite,				// number of bytes to write 
			ref int lpNumberOfBytesWritten,			// pointer to number of bytes written 
			ref OVERLAPPED lpOverlapped				// pointer to structure needed for overlapped I/O
			);
		[DllImport("kernel32.dll")] 
		private static extern bool CloseHandle(
			int hObject								// handle to object to close 
			); 
		[DllImport("kernel32.dll")]
		private static extern bool ClearCommError( 
			int hFile, 
			ref Int32 lpErrors, 
			ref COMSTAT lpStat 
			);
		[DllImport("kernel32.dll")] 
		private static extern bool PurgeComm( 
			int hFile, 
			UInt32 dwFlags 
			); 
		[DllImport("kernel32.dll")] 
		private static extern bool SetupComm( 
			int hFile, 
			int dwInQueue, 
			int dwOutQueue 
			); 
		[DllImport("kernel32.dll")] 
		private static extern bool FlushFileBuffers( 
			int hFile 
			); 

		// Public methods
		public bool Opened
		{
			get
			{
				return bOpened;
			}
		}

		/// <summary>
		/// Only baudRate is used; parity, byteSize and stopBits are ignored because the settings
		/// string is fixed to N, 8 data bits and 1 stop bit.
		/// </summary>
		public bool OpenPort(string lpFileName, 
			int baudRate, byte parity, byte byteSize, byte stopBits)
		{ 
			COMMTIMEOUTS ctoCommPort; 
			DCB dcbCommPort; 
			String strSettings; 
			// CreateFile()
			hComm = CreateFile(lpFileName, 
				GENERIC_READ | GENERIC_WRITE,
				0,
				0, 
				OPEN_EXISTING,
				FILE_ATTRIBUTE_NORMAL,
				0); 
			if (hComm == INVALID_HANDLE_VALUE)	{	
				return false; 
			}
			// Asks the driver for 8192-byte input and output queues.
			SetupComm(hComm, MAXBLOCK, MAXBLOCK);
			ctoCommPort=new COMMTIMEOUTS(); 
			// GetCommTimeouts
			GetCommTimeouts(hComm, ref ctoCommPort);
			// An all-ones (MAXDWORD) interval with zero total timeouts makes ReadFile return at
			// once with what is already queued, possibly zero bytes.
			ctoCommPort.ReadIntervalTimeout = -1; 
			ctoCommPort.ReadTotalTimeoutConstant = 0; 
			ctoCommPort.ReadTotalTimeoutMultiplier = 0; 
			ctoCommPort.WriteTotalTimeoutMultiplier = 0; 
			// Writes may wait up to 50000 ms in total.
			ctoCommPort.WriteTotalTimeoutConstant = 50000; 
			// SetCommTimeouts
			SetCommTimeouts(hComm, ref ctoCommPort);

			dcbCommPort=new DCB(); 
			// Set up parameters for Com port 
			strSettings = String.Format("baud={0} parity=N data=8 stop=1", baudRate);
			// BuildCommDCB()
			BuildCommDCB(strSettings, ref dcbCommPort);
			// SetCommState()
			SetCommState(hComm, ref dcbCommPort); 
			COMSTAT tmp = new COMSTAT();
			Int32 errors = 0;
			ClearCommError(hComm, ref errors, ref tmp);
			// Purging only when errors were pending drops data left from the error state.
			if (errors != 0) {
				PurgeComm(hComm, PURGE_TXABORT | PURGE_TXCLEAR);
				PurgeComm(hComm, PURGE_RXABORT | PURGE_RXCLEAR);
			}
			bOpened = true;
			return true;
		}
		/// <summary>
		/// Returns false when already closed or when CloseHandle fails; in the latter case the
		/// handle and Opened stay unchanged.
		/// </summary>
		public bool ClosePort()
		{
			if (hComm == INVALID_HANDLE_VALUE)	{	
				return false; 
			}
			if (CloseHandle(hComm) == true)	{ 
				hComm = INVALID_HANDLE_VALUE; 
				bOpened = false;
				return true; 
			}
			return false; 
		}
		/// <summary>
		/// Clears a pending error before writing, since a port in error state can refuse I/O until
		/// ClearCommError is called.
		/// </summary>
		public bool WritePort(byte [] WriteBytes) { 
			COMSTAT tmp = new COMSTAT();
			Int32 errors = 0;
			int NumBytes=0;
			OVERLAPPED ovOverlapped=new OVERLAPPED(); 
			if (hComm == INVALID_HANDLE_VALUE) {
				return false; 
			}
			ClearCommError(hComm, ref errors, ref tmp);
			if (errors != 0) {
				PurgeComm(hComm, PURGE_TXABORT | PURGE_TXCLEAR);
			}
			// WriteFile
			if (WriteFile(hComm, WriteBytes, WriteBytes.Length, 
				ref NumBytes, ref ovOverlapped)==false)	{ 
				return false;
			}
			
			return true; 
		}

        /// <summary>
        /// Bytes waiting in the driver input queue; 0 when the port is closed.
        /// </summary>
        public int BytesToRead
        {
            get
            {
                if (hComm == INVALID_HANDLE_VALUE)
                {
                    return 0;
                }
                COMSTAT tmp = new COMSTAT();

                Int32 errors = 0;

                ClearCommError(hComm, ref errors, ref tmp);

                return tmp.cbInQue;
            }
        }

        /// <summary>
        /// Blocks by polling until one byte arrives; never returns if no data comes, since reads
        /// return at once when empty.
        /// </summary>
        public byte ReadByte()
        { 
            bool retVal;
            do
            {
                // ReadFile
                retVal = ReadFile(hComm, data, 1, ref BytesRead, ref ovlCommPort);
                if (retVal == false)
                {
                    COMSTAT tmp = new COMSTAT();
                    Int32 errors = 0;
                    ClearCommError(hComm, ref errors, ref tmp);
                }
            } while (retVal == false || BytesRead <= 0);
            
            return data[0];
        }

        /// <summary>
        /// Copies the slice because WriteFile here takes the whole array and its Length.
        /// </summary>
        public void Write(byte[] data, int offset, int len)
        {
            byte[] tmpbuf= new byte[len];

            Array.Copy(data, offset, tmpbuf, 0, len);
            WritePort(tmpbuf);
        }

		/// <summary>
		/// Returns false without reading when nothing is queued. True does not mean NumBytes were
		/// read; the count read is discarded.
		/// </summary>
		public bool ReadPort(int NumBytes, ref byte[] commRead)
		{
			COMSTAT tmp = new COMSTAT();
			Int32 errors = 0;
			if (hComm == INVALID_HANDLE_VALUE) {
				return false; 
			}
			ClearCommError(hComm, ref errors, ref tmp);
			if (tmp.cbInQue > 0) { 
				// ReadFile
				OVERLAPPED ovOverlappedl = new OVERLAPPED();
				int Bytes = 0;
				if (ReadFile(hComm, commRead, NumBytes, 
					ref Bytes, ref ovOverlappedl) == false) {
					return false; 
				}
				return true; 
			}
			return false; 
		}

        /// <summary>
        /// Drops both queues after clearing errors, then flushes pending output.
        /// </summary>
        public void ClearQueue()
        {
            COMSTAT tmp = new COMSTAT();
            Int32 errors = 0;
            ClearCommError(hComm, ref errors, ref tmp);
            PurgeComm(hComm, PURGE_RXABORT | PURGE_RXCLEAR);
            PurgeComm(hComm, PURGE_TXABORT | PURGE_TXCLEAR);
            FlushFileBuffers(hComm);
        }
	}
}
