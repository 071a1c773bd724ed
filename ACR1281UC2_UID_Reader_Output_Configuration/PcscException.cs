/*
 * Exception types for reader failures. PcscException turns a numeric PC/SC result into a message
 * made of a known error name, the code as eight hex digits and, if given, the reader name. The
 * other two types carry a caller-given message for a missing card and a fixed message for a
 * timed-out operation.
 */
using System;

namespace ACR1281UC2_UID_Reader_Output_Configuration
{
    /// <summary>
    /// A PC/SC call that failed. The message names the error and, when given, the reader.
    /// </summary>
    public class PcscException : Exception
    {
        /// <summary>
        /// Passes an empty reader name, so the message ends after the hex code with no " on "
        /// suffix.
        /// </summary>
        public PcscException(int errorCode) : this(errorCode, "")
        {
        }

        /// <summary>
        /// For 0x8010000C held as an int and reader "R1", the message reads "SCARD_E_NO_SMARTCARD
        /// (0x8010000C) on R1". X8 prints the negative int as its eight-digit two's-complement hex.
        /// </summary>
        public PcscException(int errorCode, string readerName)
            : base(errorName(errorCode) + string.Format(" (0x{0:X8})", errorCode) + (string.IsNullOrEmpty(readerName) ? "" : " on " + readerName))
        {
        }

        private static string errorName(int errorCode)
        {
            // Casting to uint lets the case labels be unsigned hex literals, since these codes
            // have the top bit set and are negative as int. Any unlisted code, success included,
            // falls to the generic name.
            switch ((uint)errorCode)
            {
                case 0x80100001: return "SCARD_F_INTERNAL_ERROR";
                case 0x80100002: return "SCARD_E_CANCELLED";
                case 0x80100003: return "SCARD_E_INVALID_HANDLE";
                case 0x80100004: return "SCARD_E_INVALID_PARAMETER";
                case 0x80100008: return "SCARD_E_INSUFFICIENT_BUFFER";
                case 0x80100009: return "SCARD_E_UNKNOWN_READER";
                case 0x8010000A: return "SCARD_E_TIMEOUT";
                case 0x8010000B: return "SCARD_E_SHARING_VIOLATION";
                case 0x8010000C: return "SCARD_E_NO_SMARTCARD";
                case 0x8010000F: return "SCARD_E_PROTO_MISMATCH";
                case 0x80100011: return "SCARD_E_INVALID_VALUE";
                case 0x80100017: return "SCARD_E_READER_UNAVAILABLE";
                case 0x8010001D: return "SCARD_E_NO_SERVICE";
                case 0x80100022: return "SCARD_E_UNSUPPORTED_FEATURE";
                case 0x8010002E: return "SCARD_E_NO_READERS_AVAILABLE";
                case 0x80100069: return "SCARD_W_REMOVED_CARD";
                default: return "PC/SC error";
            }
        }
    }

    public class NoCardFoundException : Exception
    {
        public NoCardFoundException(string message) : base(message)
        {
        }
    }

    public class PcscOperationTimeoutException : Exception
    {
        public PcscOperationTimeoutException() : base("The PC/SC operation timed out.")
        {
        }
    }
}
