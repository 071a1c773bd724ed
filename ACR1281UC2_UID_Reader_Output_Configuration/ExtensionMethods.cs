using System;

namespace ACR1281UC2_UID_Reader_Output_Configuration
{
    public static class ExtensionMethods
    {
        public static string toStringExtension(this byte[] value)
        {
            return toString(value, "");
        }

        /// <summary>
        /// Null gives an empty string. Each byte is two uppercase hex digits, with the separator
        /// only between bytes, so {0x0A, 0xFF} with ":" gives "0A:FF".
        /// </summary>
        public static string toString(this byte[] value, string separator)
        {
            string s = string.Empty;
            if (value == null) return "";
            for (int i = 0; i < value.Length; i++)
            {
                s += string.Format("{0:X2}", value[i]);
                if (i < value.Length - 1)
                    s += separator;
            }

            return s;
        }

        /// <summary>
        /// Appends an array data type to the end of another array data type
        /// </summary>
        /// <param name="destination">The byte sequence that the other byte wants to be appended after</param>
        /// <param name="data">The byte byte that would be appended</param>
        public static byte[] append(this byte[] destination, byte[] data)
        {
            return append(destination, data, 0, data.Length);
        }

        /// <summary>
        /// Appends an array data type to the end of another array data type
        /// </summary>
        /// <param name="destination">The byte that the other byte wants to be appended after</param>
        /// <param name="data">The byte byte that would be appended</param>
        /// <param name="startOffset">The start offset of the data that you want to be appended</param>
        /// <param name="length">The length of the byte that would be appended</param>
        public static byte[] append(this byte[] destination, byte[] data, int startOffset, int length)
        {
            // startOffset + length must lie within data, or BlockCopy throws. Byte offsets equal
            // element offsets here.
            byte[] temp = new byte[destination.Length + length];
            System.Buffer.BlockCopy(destination, 0, temp, 0, destination.Length);
            System.Buffer.BlockCopy(data, startOffset, temp, destination.Length, length);
            return temp;
        }

        /// <summary>
        /// Appends an array data type to the end of another array data type
        /// </summary>
        /// <param name="destination">The byte that the other byte wants to be appended after</param>
        /// <param name="data">The byte that would be appended at the end of the destination byte</param>
        public static byte[] append(this byte[] destination, byte data)
        {
            byte[] temp = new byte[1 + destination.Length];
            System.Buffer.BlockCopy(destination, 0, temp, 0, destination.Length);
            temp[destination.Length] = data;
            return temp;
        }
    }



    /// <summary>
    /// Message is overridden to return only the text given. The parameterless constructor leaves it
    /// empty and returnData null.
    /// </summary>
    public class DeviceOperationException : Exception
    {
        byte[] _returnData;
        string _message = "";

        public DeviceOperationException()
        {
        }
        public DeviceOperationException(string message, byte[] returnData)
        {
            _message = message;
            _returnData = returnData;
        }

        public override string Message
        {
            get { return _message; }
        }

        /// <summary>
        /// The raw reply that failed the check. It may be null when nothing was received.
        /// </summary>
        public virtual byte[] returnData
        {
            get { return _returnData; }
        }
    }
}
