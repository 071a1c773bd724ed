/*
 * Shared constants, enums and plain data types for the reader layer. They cover share modes,
 * connection and event state, the control-code base, the reader's output-format choices, an APDU
 * holder, and the delegates and argument type for transmit, connect, disconnect, state-change and
 * error events.
 */
using System;

namespace ACR1281UC2_UID_Reader_Output_Configuration
{
    public static class WINSCARD_SHARE
    {
        public const int WINSCARD_SHARE_SHARED = 2;
        public const int WINSCARD_SHARE_DIRECT = 3;
    }

    public enum READER_STATE
    {
        DISCONNECTED,
        CONNECTED,
        ERROR
    }

    public enum READER_EVENT_STATE
    {
        /// <summary>
        /// 0x20 is a single bit of a PC/SC event state word, which can hold other bits at the same
        /// time, so it is tested with a mask.
        /// </summary>
        SCARD_STATE_PRESENT = 0x20
    }

    public enum DISCONNECT_DISPOSITION
    {
        LEAVE_CARD = 0
    }

    public enum ControlCode : uint
    {
        FILE_DEVICE_SMARTCARD = 0x31
    }

    /// <summary>
    /// Caps lock and UID length share the upper nibble of the output format byte.
    /// </summary>
    public enum CAPS_LOCK_SETTINGS
    {
        /// <summary>
        /// The two settings use different bits of that nibble, 1 here and 2 for UID length, so they
        /// combine without clashing: IGNORE_CAPS_LOCK with ALL_UID_LENGTHS gives 3.
        /// </summary>
        RESPECT_CAPS_LOCK = 0,
        IGNORE_CAPS_LOCK = 1
    }

    public enum SUPPORT_UID_LENGTH
    {
        UID_4_BYTES_ONLY = 0,
        ALL_UID_LENGTHS = 2
    }

    public enum OUTPUT_FORMAT
    {
        HEXADECIMAL = 0,
        DECIMAL = 1
    }

    public enum OUTPUT_ORDER
    {
        NORMAL = 0,
        REVERSED = 1
    }

    /// <summary>
    /// A command and its reply. sendCommand builds CLA INS P1 P2 P3 and data; sendCardControl
    /// sends data alone.
    /// </summary>
    public class Apdu
    {
        public byte instructionClass;
        public byte instructionCode;
        public byte parameter1;
        public byte parameter2;
        public byte parameter3;
        public byte[] data;
        public int lengthExpected;
        public int actualLengthReceived;
        public byte[] response;
        public byte[] statusWord;
    }

    public class TransmitApduEventArg : EventArgs
    {
        public byte[] data;
        public string readerName;
        public DateTime time;

        /// <summary>
        /// Keeps the caller's array reference as given, without copying, so later changes to that
        /// array show through data.
        /// </summary>
        public TransmitApduEventArg(byte[] data, string readerName, DateTime time)
        {
            this.data = data;
            this.readerName = readerName;
            this.time = time;
        }
    }

    public delegate void TransmitApduDelegate(object sender, TransmitApduEventArg e);
    public delegate void ReaderConnectDelegate(object sender, string readerName);
    public delegate void ReaderDisconnectDelegate(object sender, string readerName);
    public delegate void ReaderStateChangeDelegate(object sender, READER_STATE state);
    public delegate void PcscErrorDelegate(object sender, PcscException e);
}
