/*
 * Declares the winscard.dll entry points and the two marshalled structures used to talk to the
 * smart-card service. Each function returns an int result, with SCARD_S_SUCCESS meaning success.
 * Output values come back through ref parameters and caller-allocated byte arrays. A context from
 * SCardEstablishContext is needed before listing readers, connecting or waiting for status
 * changes, and a card handle from SCardConnect is needed before transmit, control and status
 * calls.
 */
using System;
using System.Runtime.InteropServices;

namespace ACR1281UC2_UID_Reader_Output_Configuration
{
    /// <summary>
    /// The PC/SC calls of winscard.dll, in the argument forms PcscReader passes.
    /// </summary>
    public static class PcscProvider
    {
        public const int SCARD_S_SUCCESS = 0;
        /// <summary>
        /// unchecked is required because 0x80100069 is above the int range; the cast keeps the bit
        /// pattern as a negative int, the form in which the native calls return it.
        /// </summary>
        public const int SCARD_W_REMOVED_CARD = unchecked((int)0x80100069);
        public const int SCARD_PROTOCOL_UNDEFINED = 0;

        [StructLayout(LayoutKind.Sequential)]
        public struct SCARD_IO_REQUEST
        {
            public int dwProtocol;
            public int cbPciLength;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SCARD_READERSTATE
        {
            /// <summary>
            /// LPStr marshals the reader name as an ANSI string, matching the default ANSI
            /// character set of these DllImport declarations.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string szReader;
            public IntPtr pvUserData;
            public int dwCurrentState;
            public int dwEventState;
            public int cbAtr;
            /// <summary>
            /// SizeConst fixes an inline 36-byte ATR buffer so the managed layout matches the
            /// native struct; cbAtr tells how many of those bytes are filled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 36)]
            public byte[] rgbAtr;
        }

        [DllImport("winscard.dll")]
        public static extern int SCardEstablishContext(int dwScope, int pvReserved1, int pvReserved2, ref IntPtr phContext);

        [DllImport("winscard.dll")]
        public static extern int SCardReleaseContext(IntPtr hContext);

        /// <summary>
        /// When mszReaders is null, the needed length comes back in pcchReaders, so a caller can
        /// size the buffer and call again; the names arrive as a multi-string.
        /// </summary>
        [DllImport("winscard.dll")]
        public static extern int SCardListReaders(IntPtr hContext, byte[] mszGroups, byte[] mszReaders, ref int pcchReaders);

        [DllImport("winscard.dll")]
        public static extern int SCardConnect(IntPtr hContext, string szReader, int dwShareMode, int dwPreferredProtocols,
            ref IntPtr phCard, ref int pdwActiveProtocol);

        [DllImport("winscard.dll")]
        public static extern int SCardDisconnect(IntPtr hCard, int dwDisposition);

        [DllImport("winscard.dll")]
        public static extern int SCardTransmit(IntPtr hCard, ref SCARD_IO_REQUEST pioSendPci, byte[] pbSendBuffer, int cbSendLength,
            ref SCARD_IO_REQUEST pioRecvPci, byte[] pbRecvBuffer, ref int pcbRecvLength);

        [DllImport("winscard.dll")]
        public static extern int SCardControl(IntPtr hCard, uint dwControlCode, byte[] lpInBuffer, int nInBufferSize,
            byte[] lpOutBuffer, int nOutBufferSize, ref int lpBytesReturned);

        [DllImport("winscard.dll")]
        public static extern int SCardStatus(IntPtr hCard, string szReaderName, ref int pcchReaderLen, ref int pdwState,
            ref int pdwProtocol, byte[] pbAtr, ref int pcbAtrLen);

        [DllImport("winscard.dll")]
        public static extern int SCardGetStatusChange(IntPtr hContext, int dwTimeout, ref SCARD_READERSTATE rgReaderStates, int cReaders);
    }
}
