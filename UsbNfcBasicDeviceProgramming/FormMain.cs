/*
 * Drives a configuration window for a reader through an Acr1281UC2 object: it lists readers,
 * connects, reads the stored UID output settings into the controls, and writes the controls back.
 * Load and Reset both go through resetApplication, which disconnects and calls initialUI to build
 * a fresh reader object, hook its send and receive events into the APDU log, and refill the reader
 * list. Connect has to run before Apply can be used: it parses the firmware number, sizes the
 * option lists with initSettingUI, reads four settings blocks and enables the configuration group.
 * The C2_ fields cache the values read so that Apply can rebuild bytes from them, and every error
 * is logged in red and shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using ACR1281UC2_UID_Reader_Output_Configuration;

namespace UsbNfcBasicDeviceProgramming
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Replaced by a new instance on every initialUI call, so each Load, Reset or Refresh drops
        /// the earlier object and its event hookups.
        /// </summary>
        private Acr1281UC2 _nfcReader;

        /// <summary>
        /// Firmware number from which the extended options are offered; the same value 0x10 also
        /// serves as the buzzer bit mask in the connect and apply paths.
        /// </summary>
        private const uint DEFAULT_FWVERSION = 0x10;
        
        /// <summary>
        /// Highest selectable index in the format and layout lists; initSettingUI resets both to
        /// match the firmware, and the connect path clamps device values against them.
        /// </summary>
        UInt32 max_outputformat = 13;
        UInt32 max_KBLayout = 3;
        UInt32 FWVersion = DEFAULT_FWVERSION;
        /// <summary>
        /// Cached device values; the initial values apply only until Connect reads the device,
        /// except C2_BuzzerLEDCtrl, whose non-buzzer bits Apply writes back unchanged.
        /// </summary>
        uint C2_OutputFormat = 0x20;
        uint C2_OutputOrder = 0;
        uint C2_KeyboardLayout = 0;
        uint C2_CharStart = 0;
        uint C2_CharBetween = 0;
        uint C2_CharEnd = 0;
        uint C2_BuzzerLEDCtrl = 0xFB;

        /// <summary>
        /// Each table maps a drop-down index to the byte sent: index i of CBCharStart picks
        /// CharStartTable[i], and index i of CBCharBetween or CBCharEnd picks CharBetweenTable[i].
        /// The two tables differ only in where 0xFF sits, matching the different default at the top
        /// of each list.
        /// </summary>
        byte[] CharStartTable = new byte[] { 0xFF, 0x2C, 0x2B, 0x2D, 0x28, 0x2A, 0x33, 0x36, 0x27 };
        byte[] CharBetweenTable = new byte[] { 0x2C, 0xFF, 0x2B, 0x2D, 0x28, 0x2A, 0x33, 0x36, 0x27 };   //0xFF: No character

        public FormMain()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Load runs the same path as the Reset button, so startup and reset leave the form in the
        /// same state.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            resetApplication();
        }

        /// <summary>
        /// Reverse lookup of a byte in a character table; a byte that is not found gives -1 from
        /// IndexOf and falls back to index 0, the list default.
        /// </summary>
        private byte Char2Index(byte character,byte[] CharacterTable)
        {
            int index = Array.IndexOf(CharacterTable, character);

            if (index > 0)
                return (byte)index;

            return 0x00;
        }

        /*********************************************************************/
        /* General                                                           */
        /*********************************************************************/

        private void ButtonInitialize_Click(object sender, EventArgs e)
        {
            try
            {
                // The list is fetched before the null check below, so this handler relies on
                // initialUI having created _nfcReader, which Load does.
                String[] readers = _nfcReader.getReaderList();

                if (_nfcReader != null)
                {
                    if (_nfcReader.isDeviceConnected())
                    {
                        _nfcReader.disconnect();
                    }
                }

                // initialUI, called next, clears and refills this list again from a new reader
                // object, so the final contents come from that second call.
                ComboBoxReader.Items.Clear();
                ComboBoxReader.Items.AddRange(readers);

                if (ComboBoxReader.Items.Count > 0)
                {
                    ComboBoxReader.SelectedIndex = 0; // first item
                }

                initialUI();
                // Refresh returns to the unconnected state, with configuration disabled until
                // Connect succeeds again.
                initGroupBoxConfiguration(false);

            }
            catch (PcscException pe) 
            {
                showPcscException("List reader failed.\r\n" + pe.Message);
            }
            catch (Exception ex)
            {
                showSystemException("List reader failed.\r\n" + ex.Message);
            }
        }

        private void ButtonConnect_Click(object sender, EventArgs e)
        {
            if (ComboBoxReader.SelectedIndex < 0)
            {
                showWarningMessage("Please select smartcard reader");
                return; 
            }

            try
            {

                // SelectedItem is non-null here because SelectedIndex was checked above.
                _nfcReader.readerName = ComboBoxReader.SelectedItem.ToString();

                // connect
                _nfcReader.connectDirect();
                // Marked as soon as the handle is open, so Refresh disconnects it even when a read
                // below fails.
                _nfcReader.setDeviceConnected(true);
                _nfcReader.getPPSSetting();
                addMsgToLog("Connected to " + ComboBoxReader.SelectedItem.ToString() + "\r\n");

                byte[] buff;
                byte[] version = _nfcReader.getFirmwareVersion();
                // getFirmwareVersion has already dropped the reply header; the whole text is shown.
                String FWVerStr = Encoding.ASCII.GetString(version);
                LabelFirmware.Text = FWVerStr;

                // Takes two characters starting four from the end and parses them as decimal. For
                // a 12-character string, characters 8 and 9 are read; "15" gives 15, below 0x10
                // (16), so the limited option set is used. Non-digit text makes int.Parse throw,
                // which the general catch reports.
                int Versionindex = FWVerStr.Length - 4;
                String FW_DD = FWVerStr.Substring(Versionindex, 2);

                FWVersion = DEFAULT_FWVERSION;
                int fw = int.Parse(FW_DD);
                if (fw <= 99 & fw >= 0)
                    FWVersion = (uint)fw;

                //Initial UI setting Component
                initSettingUI(FWVersion);
                // Runs after initSettingUI, so the lists are filled and max_outputformat and
                // max_KBLayout match this firmware before the reads below assign SelectedIndex.
                initGroupBoxConfiguration(true);

                /* Output Format */
                buff = _nfcReader.readC2OutputFormat();
                // buff[4] is treated as the count of value bytes that start at buff[5]; with two,
                // buff[5] is the format byte and buff[6] the order byte. A reply with another
                // count leaves these controls as they were.
                if (buff[4] == 0x02)
                {
                    C2_OutputFormat = buff[5];
                    C2_OutputOrder = buff[6];

                    if (C2_OutputOrder == 1)
                    { CBReversed.Checked = true; }
                    else
                    { CBReversed.Checked = false; }

                    // Format byte layout used here and in Apply: 0x10 caps lock, 0x20 clear means
                    // 4-byte UID only, 0x40 remove leading zeros (shown only from firmware 0x10),
                    // low four bits the format index. Example: 0x33 gives caps lock on, all UID
                    // lengths, format 3.
                    if ((C2_OutputFormat & 0x10) != 0)
                    { CBCapLock.Checked = true; }
                    else
                    { CBCapLock.Checked = false; }

                    if ((C2_OutputFormat & 0x20) == 0)
                    { CB4UIDOnly.Checked = true; }
                    else
                    { CB4UIDOnly.Checked = false; }

                    if (((C2_OutputFormat & 0x40) != 0) && (FWVersion >= 0x10))
                    { CBRemoveLeading0s.Checked = true; }
                    else
                    { CBRemoveLeading0s.Checked = false; }

                    uint OutputFormat = (C2_OutputFormat & 0x0F);

                    // On older firmware only indices 0 to 2 exist, so a stored format of 3 or more
                    // is shown as index 0.
                    if (OutputFormat > max_outputformat)
                        OutputFormat = 0;

                    ComBFormat.SelectedIndex = (int)OutputFormat;
                }

                /* Keyboard Layout*/
                buff = _nfcReader.readC2KeyboardLayout();
                // When the device holds layout 3 it is shown as list index 2, and Apply maps index
                // 2 back to 3. Other values above max_KBLayout are shown as index 0.
                if (buff[4] == 0x01)
                {
                    C2_KeyboardLayout = (byte)(buff[5] & 0x0F);

                    if (C2_KeyboardLayout == 0x03)
                    {
                        if (C2_KeyboardLayout > max_KBLayout)
                            C2_KeyboardLayout = 0;

                        CBKBLayout.SelectedIndex = 2; //Display index not Correct
                    }
                    else
                    {
                        if (C2_KeyboardLayout > max_KBLayout)
                            C2_KeyboardLayout = 0;

                        CBKBLayout.SelectedIndex = (int)C2_KeyboardLayout;
                    }

                }


                /* Character to add */
                buff = _nfcReader.readC2Characters2Add();
                // Count 2 carries only the between and end characters, so start is shown as its
                // default; count 3 adds the start character at buff[7]. The end byte is looked up
                // in the between table because both lists share that table.
                if (buff[4] == 0x02)
                {
                    C2_CharBetween = Char2Index(buff[5], CharBetweenTable);
                    CBCharBetween.SelectedIndex = (int)C2_CharBetween;

                    C2_CharEnd = Char2Index(buff[6], CharBetweenTable);
                    CBCharEnd.SelectedIndex = (int)C2_CharEnd;

                    C2_CharStart = 0;
                    CBCharStart.SelectedIndex = (int)C2_CharStart;
                }
                else if (buff[4] == 0x03)
                {
                    C2_CharBetween = Char2Index(buff[5], CharBetweenTable);
                    CBCharBetween.SelectedIndex = (int)C2_CharBetween;

                    C2_CharEnd = Char2Index(buff[6], CharBetweenTable);
                    CBCharEnd.SelectedIndex = (int)C2_CharEnd;

                    C2_CharStart = Char2Index(buff[7], CharStartTable);
                    CBCharStart.SelectedIndex = (int)C2_CharStart;
                }

                /* Buzzer LED Ctrl */
                buff = _nfcReader.readC2BuzzerLEDCtrl();
                // Only bit 0x10 is shown; if it is clear on firmware below 0x10, the checkbox
                // keeps the checked state forced by initSettingUI.
                if (buff[4] == 0x01)
                {
                    C2_BuzzerLEDCtrl = buff[5];
                    
                    if((C2_BuzzerLEDCtrl & DEFAULT_FWVERSION) != 0)
                    { CBBuzzerOn.Checked = true; }
                    else if(FWVersion >= DEFAULT_FWVERSION)
                    { CBBuzzerOn.Checked = false; }

                }


                // enableDisableGroupBox toggles only the firmware group.
                enableDisableGroupBox(true);
                // This is reached only after every read above succeeds. An exception leaves Connect
                // still enabled.
                ButtonConnect.Enabled = false;
            }
            catch (PcscException pe)
            {
                showPcscException(pe.Message);
            }
            catch (Exception ex)
            {
                showSystemException(ex.Message);
            }
        }

        private void ButtonGetFirmware_Click(object sender, EventArgs e)
        {
            // _nfcReader is created in initialUI, so this check passes once the form has loaded,
            // whether or not Connect has run.
            if (_nfcReader == null)
            {
                showWarningMessage("Please connect ACR1281U reader");
                return;
            }

            addTitleToLog(false, "Get Firmware Version");

            // Get Firmware version.
            try
            {
                byte[] version = _nfcReader.getFirmwareVersion();
                LabelFirmware.Text = Encoding.ASCII.GetString(version);
            }
            catch (PcscException pe)
            {
                showPcscException(pe.Message);
            }
            catch (Exception ex)
            {
                showSystemException(ex.Message);
            }
        }


        private void ButtonClear_Click(object sender, EventArgs e)
        {
            RichTextBoxLogs.Clear();
        }

        private void ButtonReset_Click(object sender, EventArgs e)
        {
            resetApplication();
        }

        private void ButtonQuit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Suppresses Ctrl+V, so pasting is blocked in any control this handler is attached to.
        /// </summary>
        private void NumericUpDownDuration_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Modifiers == Keys.Control && e.KeyCode == Keys.V)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void BtnSend_Click(object sender, EventArgs e)
        { 
            try
            {
                // Rebuilds the format byte from the controls alone, starting from zero. Example:
                // caps lock on, 4-byte only off, leading zeros off, format index 5 gives 0x10 |
                // 0x20 | 0x05 = 0x35.
                C2_OutputFormat = 0x00;
                C2_OutputOrder = 0;

                if (CBReversed.Checked)
                    C2_OutputOrder = 0x01;

                if(CBCapLock.Checked)
                    C2_OutputFormat |= 0x10;

                if (CB4UIDOnly.Checked == false)
                    C2_OutputFormat |= 0x20;

                if(CBRemoveLeading0s.Checked)
                    C2_OutputFormat |= 0x40;

                uint selected = (uint)ComBFormat.SelectedIndex;
                C2_OutputFormat |= (selected & 0x0F);

                // Bit 0x40 (remove leading zeros) goes with the format, which setUidOutputPattern adds
                // after shifting caps lock and UID length, so exactly C2_OutputFormat is sent.
                _nfcReader.setUidOutputPattern((CAPS_LOCK_SETTINGS)((C2_OutputFormat & 0x10) >> 4), (SUPPORT_UID_LENGTH)((C2_OutputFormat & 0x20) >> 4),
                    (OUTPUT_FORMAT)(C2_OutputFormat & 0x4F), (OUTPUT_ORDER)C2_OutputOrder);

                // List index 2 is sent as layout 3, the reverse of the mapping on read; indices 0
                // and 1 are sent as they are.
                uint layout = (uint)CBKBLayout.SelectedIndex;
                if(layout == 0x02)
                    layout = 0x03;
            
                _nfcReader.setKeyboardLayout((byte)layout);


                uint charstart = (uint)CBCharStart.SelectedIndex;
                uint charbetween = (uint)CBCharBetween.SelectedIndex;
                uint charend = (uint)CBCharEnd.SelectedIndex;

                // Start index 0 uses the two-byte form with no start character. Otherwise between, end
                // and start are sent in that order, as the read path finds them (start at buff[7]).
                if (charstart == 0x00)
                { _nfcReader.setInsertCharacter(CharBetweenTable[charbetween], CharBetweenTable[charend]); }
                else
                { _nfcReader.SendC2Characters2Add(CharStartTable[charstart], CharBetweenTable[charbetween], CharBetweenTable[charend]); }
        

                // Only bit 0x10 changes; the other bits come from the value last read on Connect,
                // or from 0xFB if no read has set it.
                if(CBBuzzerOn.Checked)
                    C2_BuzzerLEDCtrl |= 0x10;
                else
                {
                    C2_BuzzerLEDCtrl &= ~DEFAULT_FWVERSION;
                }
                _nfcReader.sendC2BuzzerLEDCtrl((byte)C2_BuzzerLEDCtrl);
            }
            catch (PcscException pe)
            {
                showPcscException(pe.Message);
            }
            catch (Exception ex)
            {
                showSystemException(ex.Message);
            }
        }

        #region "Parent Functions"
        /// <summary>
        /// Returns the UI to its unconnected state and starts over with a new reader object whose
        /// events feed the log. If listing fails or returns no readers, assigning index 0 throws
        /// and the catch leaves Connect disabled; "Initialize Success" is logged in either case.
        /// </summary>
        private void initialUI()
        {
            enableDisableGroupBox(false);

            _nfcReader = new Acr1281UC2();
            _nfcReader.ResponseReceived += NfcReaderOnReceivedCommand;
            _nfcReader.CommandSent += NfcReaderOnSendCommand;

            RichTextBoxLogs.Clear();
            addMsgToLog("Program Ready\r\n");

            ComboBoxReader.Enabled = true;
            ButtonRefresh.Enabled = true;
            ButtonConnect.Enabled = false;
            LabelFirmware.Text = "";

            ComboBoxReader.Items.Clear();
            _nfcReader.setDeviceConnected(false);

            try
            {
                String[] readers = _nfcReader.getReaderList();
                ComboBoxReader.Items.AddRange(readers);

                ComboBoxReader.SelectedIndex = 0;

                if (ComboBoxReader.Items.Count > 0)
                {
                    ComboBoxReader.SelectedIndex = 0; // first item
                }
        
                ButtonConnect.Enabled = true;

            }
            catch (Exception)
            {
                // ignores, when no reader detected.
            }
            addMsgToLog("Initialize Success\r\n");
        }

        /// <summary>
        /// Disconnect errors are shown but do not stop the reset; initialUI then replaces the
        /// reader object and the configuration group is disabled.
        /// </summary>
        private void resetApplication()
        {
            ComboBoxReader.Items.Clear();

            if (_nfcReader != null)
            {
                try
                {
                    _nfcReader.disconnect();
                }
                catch (Exception e)
                {
                    showSystemException("Reset failed.\r\n" + e.Message);
                }
            }

            this.initialUI();
            initGroupBoxConfiguration(false);
        }


        /// <summary>
        /// Commands sent are logged after "&lt;&lt;" and replies after "&gt;&gt;" followed by a
        /// blank line, both as hex.
        /// </summary>
        void NfcReaderOnSendCommand(object sender, TransmitApduEventArg e)
        {
            addMsgToLog("<< ", e.data, "", e.data.Length, false, false);
        }

        void NfcReaderOnReceivedCommand(object sender, TransmitApduEventArg e)
        {
            addMsgToLog(">> ", e.data, "", e.data.Length, false, true);
        }

        /// <summary>
        /// Like the other text loggers, re-invokes itself on the UI thread when called from another
        /// thread, then appends at the end of the log with the chosen style and scrolls to it.
        /// </summary>
        private void addTitleToLog(bool isBold, string msg)
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    addTitleToLog(isBold, msg);
                }));

                return;
            }

            if (isBold)
            {
                RichTextBoxLogs.SelectionFont = new Font(RichTextBoxLogs.Font.Name, RichTextBoxLogs.Font.Size, FontStyle.Bold);
            }
            else
            {
                RichTextBoxLogs.SelectionFont = new Font(RichTextBoxLogs.Font.Name, RichTextBoxLogs.Font.Size, FontStyle.Regular);
            }

            RichTextBoxLogs.Select(RichTextBoxLogs.Text.Length, 0);
            RichTextBoxLogs.SelectionColor = Color.Black;
            RichTextBoxLogs.SelectedText = msg + "\r\n";
            RichTextBoxLogs.ScrollToCaret();
        }

        private void addMsgToLog(string msg)
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    addMsgToLog(msg);
                }));

                return;
            }

            RichTextBoxLogs.Select(RichTextBoxLogs.Text.Length, 0);
            RichTextBoxLogs.SelectionColor = Color.Black;
            RichTextBoxLogs.SelectionFont = new Font(RichTextBoxLogs.Font.Name, RichTextBoxLogs.Font.Size, FontStyle.Regular);
            RichTextBoxLogs.SelectedText = msg + "\r\n";
            RichTextBoxLogs.ScrollToCaret();
        }

        /// <summary>
        /// Same as addMsgToLog but in red; each show* method routes its message here before the
        /// message box.
        /// </summary>
        private void addErrMsgToLog(string msg)
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    addErrMsgToLog(msg);
                }));

                return;
            }

            RichTextBoxLogs.Select(RichTextBoxLogs.Text.Length, 0);
            RichTextBoxLogs.SelectionColor = Color.Red;
            RichTextBoxLogs.SelectionFont = new Font(RichTextBoxLogs.Font.Name, RichTextBoxLogs.Font.Size, FontStyle.Regular);
            RichTextBoxLogs.SelectedText = msg + "\r\n";
            RichTextBoxLogs.ScrollToCaret();
        }

        /// <summary>
        /// Writes the first buffLen bytes as two-digit hex, each followed by a space: { 0x90, 0x00
        /// } becomes "90 00 ". Nothing is written if buff holds fewer than buffLen bytes, and
        /// isSpace adds an extra line break after the entry.
        /// </summary>
        private void addMsgToLog(string prefixStr, byte[] buff, string postfixStr, int buffLen, Boolean isIndented, bool isSpace)
        {

            if (buff.Length < buffLen)
            {
                return;
            }

            RichTextBoxLogs.Select(RichTextBoxLogs.Text.Length, 0);

            if (isIndented)
            {
                RichTextBoxLogs.SelectionIndent = 10;
            }
            else
            {
                RichTextBoxLogs.SelectionIndent = 0;
            }

            string value = string.Empty;

            for (int i = 0; i < buffLen; i++)
            {
                value = value + buff[i].ToString("X2") + " ";
            }

            RichTextBoxLogs.SelectionColor = Color.Green;
            RichTextBoxLogs.SelectionFont = new Font(RichTextBoxLogs.Font.Name, RichTextBoxLogs.Font.Size, FontStyle.Regular);

            if (isSpace)
            {
                RichTextBoxLogs.SelectedText = prefixStr + value + postfixStr + "\r\n\n";
            }
            else
            {
                RichTextBoxLogs.SelectedText = prefixStr + value + postfixStr + "\r\n";
            }

            RichTextBoxLogs.ScrollToCaret();
        }

        private void enableDisableGroupBox(bool enable)
        {
            GroupBoxFirmware.Enabled = enable;
        }

        private void showPcscException(String msg)
        {
            addErrMsgToLog(msg);
            MessageBox.Show(msg, "PCSC Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void showSystemException(String msg)
        {
            addErrMsgToLog(msg);
            MessageBox.Show(msg, "System Exception", MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        private void showWarningMessage(String msg)
        {
            addErrMsgToLog(msg);
            MessageBox.Show(msg, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Apply is enabled together with the configuration group; Connect enables both before its
        /// reads, and Reset and Refresh disable them.
        /// </summary>
        private void initGroupBoxConfiguration(bool enable)
        {
            GBConfiguration.Enabled = enable;
            BtnSend.Enabled = enable;
        }

        /// <summary>
        /// Sizes the format and layout lists for the firmware; each loop adds indices 0 through the
        /// maximum inclusive, so 13 gives 14 formats and 2 gives 3 layouts. Below 0x10 the lists
        /// shrink to 3 formats and 2 layouts, the start character and leading-zero options are
        /// disabled, and the buzzer box is forced checked and locked.
        /// </summary>
        private void initSettingUI(UInt32 FWVersion)
        {
            string[] outputformat_item = new string[]
            {
                    "Hexadecimal (Default)" , //00h
                    "Decimal in Byte"       , //01h
                    "Decimal Word"          , //02h
                    "6H-6H"                 , //03h
                    "8H-8H"                 , //04h
                    "10H-10H"               , //05h
                    "14H-14H"               , //06h
                    "20H-20H"               , //07h
                    "6H-8D"                 , //08h
                    "6H-10D"                , //09h
                    "8H-10D"                , //0Ah
                    "10H-14D"               , //0Bh
                    "2H4H-8D"               , //0Ch
                    "14H-17D"               , //0Dh
            };

            string[] kblayout_item = new string[]
            {
                    "English (Default)",
                    "French",
                    "Lithuanian"

            };

            ComBFormat.Items.Clear();
            CBKBLayout.Items.Clear();

            //the firmware version not reach 0x10
            if (FWVersion < DEFAULT_FWVERSION)
            {
                CBCharStart.Enabled = false;
                CBRemoveLeading0s.Enabled = false;
                max_outputformat = 2;
                max_KBLayout = 1;
                CBBuzzerOn.Checked = true;
                CBBuzzerOn.Enabled = false;
            }
            else
            {
                CBCharStart.Enabled = true;
                CBRemoveLeading0s.Enabled = true;
                max_outputformat = 13;
                max_KBLayout = 2;
            }

            for(int i=0;i<=max_outputformat;i++)
                ComBFormat.Items.Add(outputformat_item[i]);

            for (int i = 0; i <= max_KBLayout; i++)
                CBKBLayout.Items.Add(kblayout_item[i]);
        }

        #endregion

        /// <summary>
        /// Frees the designer components when disposing, then disposes the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
