using System;
using System.Linq;

namespace ACR1281UC2_UID_Reader_Output_Configuration
{
    public class Acr1281UC2 : PcscReader
    {
        /// <summary>
        /// Both codes pass through the operationControlCode setter, which encodes them.
        /// </summary>
        private const int DEFAULT_CONTROL_CODE = 0xdac;
        private const int ACR128_CONTROL_CODE = 0x81b;

        const int MAX_BYTE_SIZE = 0xFF;

        private bool deviceConnected_ = false;

        /// <summary>
        /// Create an instance of Acr1281UC2
        /// </summary>
        public Acr1281UC2() : base()
        {
            operationControlCode = DEFAULT_CONTROL_CODE;
        }

        /// <summary>
        /// Create an instance of Acr1281UC2
        /// </summary>
        /// <param name="readerName">The name of the PCSC reader</param>
        public Acr1281UC2(string readerName) : base(readerName)
        {
            operationControlCode = DEFAULT_CONTROL_CODE;
        }

        /// <summary>
        /// Create an instance of Acr1281UC2
        /// </summary>
        public Acr1281UC2(PcscReader pcscConnection) : base()
        {
            // The control code for this constructor differs from the other two.
            this.connection = pcscConnection;
            operationControlCode = ACR128_CONTROL_CODE;
        }

        public PcscReader connection
        {
            get
            {
                // pcscConnection returns this instance, not the reader that was assigned.
                return pcscConnection;
            }
            set
            {
                // Copies handle, share mode, preferred protocol, name and state from the other
                // reader. This instance keeps the context it established itself.
                cardHandle = value.cardHandle;
                shareMode = value.shareMode;
                preferedProtocol = value.preferedProtocol;
                readerName = value.readerName;
                setReaderState(value.state);
            }
        }


        /// <summary>
        /// Sets the output pattern of the UID.
        /// </summary>
        /// <param name="capsLockSettings">Ignore state of CAPS LOCK on keyboard of the host computer</param>
        /// <param name="uidLength">Length of the UID</param>
        /// <param name="format">Set to either Hexadecimal or Decimal</param>
        /// <param name="order">Order of the byte output</param>
        public void setUidOutputPattern(CAPS_LOCK_SETTINGS capsLockSettings, SUPPORT_UID_LENGTH uidLength, OUTPUT_FORMAT format, OUTPUT_ORDER order)
        {
            // Byte 0 is ((capsLock | uidLength) << 4) | format, and byte 1 is order. For example,
            // capsLock 1, uidLength 2, format 1 give 0x31. Caps lock and length share the upper
            // nibble, so their values must use distinct bits below 16. Bits shifted past bit 7 are
            // lost when the result narrows to a byte.
            byte[] additionalSettingsByte = new byte[2];

            additionalSettingsByte[0] |= (byte)capsLockSettings;

            additionalSettingsByte[0] |= (byte)uidLength;

            additionalSettingsByte[0] <<= 4;

            additionalSettingsByte[0] |= (byte)format;

            additionalSettingsByte[1] = (byte)order;

            // Header E0 00 00 40, then the length byte (2), then the two settings bytes.
            Apdu apduCommand = new Apdu() { data = new byte[] { 0xE0, 0x00, 0x00, 0x40, (byte)additionalSettingsByte.Length }.append(additionalSettingsByte) };

            apduCommand.lengthExpected = MAX_BYTE_SIZE;
            sendCardControl(ref apduCommand);
            // Success is judged only by a 7-byte reply. Its contents are not checked.
            if (apduCommand.response == null || apduCommand.response.Length != 7)
                throw new DeviceOperationException("Failed to set UID output format.", apduCommand.response);
        }

        /// <summary>
        /// Set the character that insert in between output.
        /// </summary>
        /// <param name="between">Character to be inserted between each byte.</param>
        /// <param name="afterOutput">Character to be inserted at the end of each output.</param>
        public void setInsertCharacter(byte between, byte afterOutput)
        {
            // Bytes 5 and 6 are placeholders, overwritten below.
            Apdu apduCommand = new Apdu() { data = new byte[] { 0xE0, 0x00, 0x00, 0x41, 0x02, 0x00, 0x00 } };
            apduCommand.data[5] = between;
            apduCommand.data[6] = afterOutput;

            apduCommand.lengthExpected = MAX_BYTE_SIZE;
            sendCardControl(ref apduCommand);
            if (apduCommand.response == null || apduCommand.response.Length != 7)
                throw new DeviceOperationException("Failed to set UID output format.", apduCommand.response);
        }

        /// <summary>
        /// Set the keyboard layout for the virtual keyboard.
        /// </summary>
        /// <param name="layout">Keyboard layout code</param>
        public void setKeyboardLayout(byte layout)
        {
            Apdu apduCommand = new Apdu() { data = new byte[] { 0xE0, 0x00, 0x00, 0x42, 0x01, 0x00 } };
            apduCommand.data[5] = layout;
            apduCommand.lengthExpected = MAX_BYTE_SIZE;
            sendCardControl(ref apduCommand);
            // This command expects a 6-byte reply, one fewer than the two-byte settings commands.
            if (apduCommand.response == null || apduCommand.response.Length != 6)
                throw new DeviceOperationException("Failed to set UID output format.", apduCommand.response);
        }


        /// <summary>
        /// Set the characters inserted before the output, between each byte and at the end.
        /// </summary>
        /// <param name="start">Character to be inserted before the output.</param>
        /// <param name="between">Character to be inserted between each byte.</param>
        /// <param name="afterOutput">Character to be inserted at the end of each output.</param>
        public void SendC2Characters2Add(byte start, byte between, byte afterOutput)
        {
            // Sent as between, end, start: the order the reader gives them back.
            Apdu apduCommand = new Apdu() { data = new byte[] { 0xE0, 0x00, 0x00, 0x41, 0x03, between, afterOutput, start } };
            apduCommand.lengthExpected = MAX_BYTE_SIZE;
            sendCardControl(ref apduCommand);
            if (apduCommand.response == null || apduCommand.response.Length != 8)
                throw new DeviceOperationException("Failed to set UID output format.", apduCommand.response);
        }

        /// <summary>
        /// Set the buzzer and LED control byte.
        /// </summary>
        /// <param name="value">Buzzer and LED control bits</param>
        public void sendC2BuzzerLEDCtrl(byte value)
        {
            Apdu apduCommand = new Apdu() { data = new byte[] { 0xE0, 0x00, 0x00, 0x21, 0x01, value } };
            apduCommand.lengthExpected = MAX_BYTE_SIZE;
            sendCardControl(ref apduCommand);
            if (apduCommand.response == null || apduCommand.response.Length != 6)
                throw new DeviceOperationException("Failed to set buzzer and LED control.", apduCommand.response);
        }

        public byte[] readC2OutputFormat() { return readSetting(0x40); }
        public byte[] readC2Characters2Add() { return readSetting(0x41); }
        public byte[] readC2KeyboardLayout() { return readSetting(0x42); }
        public byte[] readC2BuzzerLEDCtrl() { return readSetting(0x21); }
        public byte[] getPPSSetting() { return readSetting(0x24); }

        /// <summary>
        /// Reads a setting with E0 00 00 code 00. The whole reply is returned: byte 4 is the count
        /// of data bytes, and the data starts at byte 5.
        /// </summary>
        private byte[] readSetting(byte code)
        {
            Apdu apduCommand = new Apdu() { data = new byte[] { 0xE0, 0x00, 0x00, code, 0x00 } };
            apduCommand.lengthExpected = MAX_BYTE_SIZE;
            sendCardControl(ref apduCommand);
            if (apduCommand.response == null || apduCommand.response.Length < 5)
                throw new DeviceOperationException("Failed to read reader settings.", apduCommand.response);
            return apduCommand.response;
        }

        public bool isDeviceConnected()
        {
            return deviceConnected_;
        }

        public void setDeviceConnected(bool connected)
        {
            deviceConnected_ = connected;
        }

        public override byte[] getFirmwareVersion()
        {
            Apdu apduCommand = new Apdu() { data = new byte[] { 0xE0, 0x00, 0x00, 0x18, 0x00 } };
            apduCommand.lengthExpected = MAX_BYTE_SIZE;
            sendCardControl(ref apduCommand);
            if (apduCommand.response == null || apduCommand.response.Length < 5)
                throw new DeviceOperationException("Failed to set firmware version output format.", apduCommand.response);
            // The first five reply bytes are a header and the rest is the version. A reply of
            // exactly five bytes yields an empty array.
            return apduCommand.response.Skip(5).ToArray();
        }
    }


}
