/*
 * Wraps the PC/SC API in PcscProvider for one reader. A resource-manager context is opened at
 * construction, and connect turns a reader name into a card handle. Commands then go out either as
 * APDUs through SCardTransmit or as control codes through SCardControl. The context handle
 * hContext_ and the card handle hCard_ are shared by all calls, so connect must succeed before
 * sendCommand, sendCardControl, getAtr or disconnect can use hCard_. Most PC/SC failures pass
 * through ThrowPcscException, which sets the ERROR state, raises OnPcscError and throws. Connect,
 * disconnect and timed control calls run the native call on a worker thread and stop waiting after
 * timeout milliseconds.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;

namespace ACR1281UC2_UID_Reader_Output_Configuration
{
    public class PcscReader
    {
        /// <summary>
        /// Preferred protocol passed to SCardConnect by connect() and connect(string); the
        /// three-argument connect overwrites it only after a successful call.
        /// </summary>
        private int pProtocol_ = WINSCARD_SHARE.WINSCARD_SHARE_DIRECT;
        /// <summary>
        /// Written by SCardConnect and copied into the protocol header of every transmit and
        /// control request.
        /// </summary>
        private int pdwActiveProtocol_;

        private int shareMode_ = WINSCARD_SHARE.WINSCARD_SHARE_SHARED;

        /// <summary>
        /// Milliseconds that connect, disconnect and the threaded control call wait before throwing
        /// PcscOperationTimeoutException; the setter rejects zero and negative values.
        /// </summary>
        private int timeout_ = 5000;
        private int lastError_ = 0;
        /// <summary>
        /// When true, sendCardControl goes through scardControl on a worker thread so that timeout
        /// applies; otherwise SCardControl is called directly and can block for as long as the
        /// driver takes.
        /// </summary>
        private bool supportTimeout_ = false;

        /// <summary>
        /// Holds the complete control code built by the property setter, not the raw value that was
        /// assigned.
        /// </summary>
        private uint operationControlCode_ = 0;

        private double lastExecutionTime_ = 0;
        private string alias_= "";
        private string readerName_ = "";

        /// <summary>
        /// Taken only by the Apdu overload of sendCommand; the byte-array overload and
        /// sendCardControl do not lock.
        /// </summary>
        private object sendApduLock = new object();
        

        private IntPtr hCard_;
        private IntPtr hContext_;

        private READER_STATE readerState_;

        public event TransmitApduDelegate CommandSent;
        public event TransmitApduDelegate ResponseReceived;
        public event ReaderConnectDelegate CardConnected;
        public event ReaderDisconnectDelegate CardDisconnected;
        public event ReaderStateChangeDelegate ReaderStateChange;
        public event PcscErrorDelegate OnPcscError;

        /// <summary>
        /// The context is opened here, so an unavailable PC/SC service makes the constructor throw,
        /// after the state has been set to ERROR by ThrowPcscException.
        /// </summary>
        public PcscReader()
        {
            // Set the initial state to Disconnected
            readerState_ = READER_STATE.DISCONNECTED;
            establishContext();
        }

        /// <summary>
        /// The alias starts out equal to the reader name and is not changed later when the name
        /// changes.
        /// </summary>
        public PcscReader(string readerName) : this()
        {
            readerName_ = readerName;
            alias_ = readerName;
        }

        /// <summary>
        /// Dispose swallows its own errors, so finalisation disconnects a CONNECTED reader and
        /// releases the context without throwing.
        /// </summary>
        ~PcscReader()
        {
            Dispose();
        }

        #region properties
        public IntPtr cardHandle
        {
            get { return hCard_; }
            set { hCard_ = value; }
        }
        public IntPtr resourceMngrContext
        {
            get { return hContext_; }
            set { hContext_ = value; }
        }
        public int preferedProtocol
        {
            get { return pProtocol_; }
            set { pProtocol_ = value; }
        }
        public int activeProtocol
        {
            get { return pdwActiveProtocol_; }
            set { pdwActiveProtocol_ = value; }
        }
        public int shareMode
        {
            get { return shareMode_; }
            set { shareMode_ = value; }
        }
        public string readerName
        {
            get { return readerName_; }
            set { readerName_ = value; }
        }
        public int timeout
        {
            get
            {
                return timeout_;
            }
            set
            {
                if (value <= 0)
                {
                    throw new Exception("PCSC Timeout is invalid. Should be greater than zero (0).");
                }
                timeout_ = value;
            }
        }
        public bool supportTimeout
        {
            get { return supportTimeout_; }
            set { supportTimeout_ = value; }
        }
        public string alias
        {
            get { return alias_; }
            set { alias_ = value; }
        }

        /// <summary>
        /// Returns the object itself, which lets another reader object copy its handle, share mode,
        /// protocol, name and state, as the Acr1281UC2.connection setter does.
        /// </summary>
        public PcscReader pcscConnection
        {
            get
            {
                return this;
            }
        }

        public uint operationControlCode
        {
            get { return operationControlCode_; }
            // The value is shifted left by two and ORed with the smart-card device type in the
            // upper 16 bits. Example: 0xDAC becomes 0x36B0 in the low bits. The getter returns
            // this composed code, so assigning the getter's result back encodes it a second time.
            set { operationControlCode_ = (((uint)ControlCode.FILE_DEVICE_SMARTCARD) << 16 | (value << 2)); }
        }

        public READER_STATE state
        {
            get { return readerState_; }
        }

        /// <summary>
        /// Waits up to 3000 ms for the reader's state. Any PC/SC error, a timeout included, reads
        /// as no card instead of throwing.
        /// </summary>
        public bool cardIsInserted
        {
            get
            {
                int rv;
                PcscProvider.SCARD_READERSTATE smartCardState = new PcscProvider.SCARD_READERSTATE();
                smartCardState.szReader = readerName;

                rv = PcscProvider.SCardGetStatusChange(resourceMngrContext, 3000, ref smartCardState, 1);
                if (rv != PcscProvider.SCARD_S_SUCCESS) return false;
                else if ((smartCardState.dwEventState & (int)READER_EVENT_STATE.SCARD_STATE_PRESENT) == (int)READER_EVENT_STATE.SCARD_STATE_PRESENT) return true;

                return false;
            }
        }
        #endregion


        /// <summary>
        /// The state is stored before the event fires, so handlers that read state see the new
        /// value.
        /// </summary>
        protected void setReaderState(READER_STATE state)
        {
            readerState_ = state;
            readerStateChangeTriggerEvent(state);
        }

        private void establishContext()
        {

            // Scope 0 requests a user-scope context; the handle lands in hContext_, which every
            // later call reuses.
            int rv = PcscProvider.SCardEstablishContext(0, 0, 0, ref hContext_);
            if (rv != PcscProvider.SCARD_S_SUCCESS) ThrowPcscException(rv);
        }

        private void releaseContext()
        {

            int rv = PcscProvider.SCardReleaseContext(hContext_);
            if (rv != PcscProvider.SCARD_S_SUCCESS) ThrowPcscException(rv);
        }

        /// <summary>
        /// The release comes first; if it throws, no new context is established.
        /// </summary>
        private void resetContext()
        {
            releaseContext();
            establishContext();
        }

        private void ThrowPcscException(int pcscErrorCode)
        {
            ThrowPcscException(pcscErrorCode, "");
        }
        /// <summary>
        /// Never returns. The state becomes ERROR and the code is saved and reported to OnPcscError
        /// before the throw. A removed card maps to NoCardFoundException, and every other code to
        /// PcscException carrying the reader name.
        /// </summary>
        private void ThrowPcscException(int pcscErrorCode, string readerName)
        {
            setReaderState(READER_STATE.ERROR);
            lastError_ = pcscErrorCode;
            pcscErrorTriggerEvent(pcscErrorCode);
            switch (pcscErrorCode)
            {

                case PcscProvider.SCARD_W_REMOVED_CARD:
                    throw new NoCardFoundException("");
            }
            throw new PcscException(pcscErrorCode, readerName);
        }
        public void connect()
        {
            // A blank or whitespace-only name is rejected before any PC/SC call is made.
            if (readerName_.Trim() == "") throw new Exception("Smart Card reader is not specified");
            connect(readerName_, pProtocol_, shareMode_);
        }
        public void connect(string readerName)
        {
            readerName_ = readerName;
            connect(readerName_, pProtocol_, shareMode_);
        }

        /// <summary>
        /// SCardConnect runs on a worker thread so that the wait can be bounded; rv is read only
        /// after Join reports that the thread finished. On timeout the native call keeps running in
        /// the background. Share mode, protocol and name are saved only after success, and
        /// CardConnected fires before the state change to CONNECTED.
        /// </summary>
        public void connect(string readerName, int preferedProtocol, int shareMode)
        {
            int rv = -1;

            Thread newThread = new Thread(() => {
                rv = PcscProvider.SCardConnect(hContext_, readerName, shareMode, preferedProtocol, ref hCard_, ref pdwActiveProtocol_);
            });
            newThread.Start();
            if (!newThread.Join(timeout))
            {
                throw new PcscOperationTimeoutException();
            }
            else if (rv != 0)
            {
                ThrowPcscException(rv, readerName);
            }
            
            shareMode_ = shareMode;
            pProtocol_ = preferedProtocol;
            readerName_ = readerName;
            connectTriggerEvent(readerName);
            setReaderState(READER_STATE.CONNECTED);
        }

        /// <summary>
        /// Direct share mode with an undefined protocol opens the reader itself, so control
        /// commands can be sent with no card on it.
        /// </summary>
        public void connectDirect()
        {
            connect(readerName, PcscProvider.SCARD_PROTOCOL_UNDEFINED, WINSCARD_SHARE.WINSCARD_SHARE_DIRECT);
        }

        /// <summary>
        /// Uses the usual two-call pattern: the first SCardListReaders call with a null buffer
        /// returns the needed length in pcchReaders, and the second fills the buffer. The result is
        /// a multi-string; for "A\0B\0\0", trimming gives "A\0B" and splitting gives ["A","B"].
        /// </summary>
        public string[] getReaderList()
        {
            byte[] readersName;
            byte[] mszGroups = null;
            string[] listOfReaders = new string[0];
            string allReadersName = string.Empty;
            int rv;
            IntPtr hContext = new IntPtr();
            int pcchReaders = 0xFF;

            rv = PcscProvider.SCardEstablishContext(0, 0, 0, ref hContext);
            if (rv != 0) ThrowPcscException(rv);
            // This context only checks that the service answers; the listing uses hContext_.
            PcscProvider.SCardReleaseContext(hContext);
            rv = PcscProvider.SCardListReaders(hContext_, null, null, ref pcchReaders);
            if (rv != 0) ThrowPcscException(rv);

            // The buffer is sized from the length returned by the first call, so the initial 0xFF
            // is only a placeholder.
            readersName = new byte[pcchReaders];
            rv = PcscProvider.SCardListReaders(hContext_, mszGroups, readersName, ref pcchReaders);
            if (rv != 0) ThrowPcscException(rv);

            allReadersName = Encoding.ASCII.GetString(readersName).Trim('\0');
            listOfReaders = allReadersName.Split('\0');
            
            return listOfReaders;
        }

        public void disconnect()
        {
            disconnect(DISCONNECT_DISPOSITION.LEAVE_CARD);
        }

        /// <summary>
        /// Same bounded-thread pattern as connect. If the wait times out, the exception leaves the
        /// state and events untouched; a nonzero return throws before CardDisconnected and the
        /// DISCONNECTED state are raised.
        /// </summary>
        public void disconnect(DISCONNECT_DISPOSITION disposition)
        {
            int returnValue = -1;
            Thread newThread = new Thread(() => {
                returnValue = PcscProvider.SCardDisconnect(hCard_, (int)disposition);
            });
            newThread.Start();
            
            if (!newThread.Join(timeout))
            {
                throw new PcscOperationTimeoutException();
            }

            if (returnValue != 0) ThrowPcscException(returnValue, readerName);
            disconnectTriggerEvent(readerName);
            setReaderState(READER_STATE.DISCONNECTED);
        }

        /// <summary>
        /// Disposition 2 is the PC/SC unpower-card value. This call runs on the calling thread with
        /// no timeout.
        /// </summary>
        public void powerOffSmartCard()
        {
            int rv = PcscProvider.SCardDisconnect(hCard_, 2);
            if (rv != 0) ThrowPcscException(rv, readerName);
            disconnectTriggerEvent(readerName);
            setReaderState(READER_STATE.DISCONNECTED);

        }

        /// <summary>
        /// Sends a 5-byte header taken from the Apdu fields, followed by the data. The receive
        /// buffer is lengthExpected + 2 so the status word fits. Example: with lengthExpected 16
        /// the buffer holds 18 bytes; a 10-byte reply puts bytes 8–9 in statusWord and bytes 0–7 in
        /// response.
        /// </summary>
        public void sendCommand(ref Apdu apduCommand)
        {
            byte[] command;
            byte[] recBuff;
            int sendLength, returnLength, returnValue;

            PcscProvider.SCARD_IO_REQUEST pioSendPci;
            lock (sendApduLock)
            {
                pioSendPci.dwProtocol = pdwActiveProtocol_;
                // 8 is the size of SCARD_IO_REQUEST: two 32-bit fields, the protocol and the
                // header length.
                pioSendPci.cbPciLength = 8;

                if (apduCommand.data == null)
                    command = new byte[5];
                else
                    command = new byte[5 + apduCommand.data.Length];

                returnLength = apduCommand.lengthExpected + 2;
            
                // Copies exactly the five header bytes; the data, if any, follows at offset 5.
                Array.Copy(new byte[] { apduCommand.instructionClass, apduCommand.instructionCode, apduCommand.parameter1, apduCommand.parameter2, apduCommand.parameter3}, command, 5);
                if (apduCommand.data != null)
                {
                    Array.Copy(apduCommand.data, 0, command, 5, apduCommand.data.Length);

                }
                sendLength = command.Length;

                apduCommand.statusWord = new byte[2];
                recBuff = new byte[returnLength];


                //trigger transmitapdu transmitting event
                sendCommandTriggerEvent(new TransmitApduEventArg(command, readerName, DateTime.Now));

                returnValue = PcscProvider.SCardTransmit(hCard_, ref pioSendPci, command, sendLength, ref pioSendPci, recBuff, ref returnLength);
                if (returnValue == 0)
                {
                    //trigger transmitapdu recive event
                    receivedCommandTriggerEvent(new TransmitApduEventArg(recBuff.Take(returnLength).ToArray(), readerName, DateTime.Now));

                    if (returnLength > 1) Array.Copy(recBuff, returnLength - 2, apduCommand.statusWord, 0, 2);
                    // response is set only when the reply has more than the status word; a
                    // two-byte reply leaves any earlier response in place.
                    if (returnLength > 2)
                    {
                        apduCommand.response = new byte[returnLength - 2];
                        Array.Copy(recBuff, 0, apduCommand.response, 0, returnLength - 2);
                    }
                }
                else
                {                
                    ThrowPcscException(returnValue, readerName);
                }
            }
        }

        /// <summary>
        /// lengthExpected is the whole receive buffer, status word included. The returned array
        /// keeps the status word at its end, and only the first commandLength bytes of command are
        /// sent.
        /// </summary>
        public byte[] sendCommand(byte[] command, int commandLength, int lengthExpected)
        {
            byte[] _in, _out;
            int outSize, returnValue;

            PcscProvider.SCARD_IO_REQUEST pioSendPci;
            pioSendPci.dwProtocol = pdwActiveProtocol_;
            pioSendPci.cbPciLength = 8;

            outSize = lengthExpected;

            _in = command.Take(commandLength).ToArray();
            _out = new byte[outSize];

            //trigger transmitapdu transmitting event
            sendCommandTriggerEvent(new TransmitApduEventArg(_in, readerName, DateTime.Now));

            returnValue = PcscProvider.SCardTransmit(hCard_, ref pioSendPci, _in, commandLength, ref pioSendPci, _out, ref outSize);
            if (returnValue == 0)
                receivedCommandTriggerEvent(new TransmitApduEventArg(_out.Take(outSize).ToArray(), readerName, DateTime.Now));
            else
                ThrowPcscException(returnValue, readerName);

            return _out.Take(outSize).ToArray();
        }

        
        /// <summary>
        /// Access low level interface of the SCARD API
        /// </summary>
        public void sendCardControl(ref Apdu apduCommand){

            // Sends apduCommand.data unchanged to operationControlCode, into a receive buffer of
            // lengthExpected bytes, and records the elapsed time in lastExecutionTime_. Unlike
            // sendCommand, response is always replaced, even by an empty array, and it keeps the
            // last two bytes, which are also copied into statusWord.
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();

            byte[] _in, _out;
            int inSize, outSize, returnValue;
            int actualReturnLength = 0;

            PcscProvider.SCARD_IO_REQUEST pioSendPci;
            pioSendPci.dwProtocol = pdwActiveProtocol_;
            pioSendPci.cbPciLength = 8;

            // Missing data throws a plain Exception before any event is raised or the reader is
            // touched.
            if (apduCommand.data == null)
            {
                throw new Exception("No data specified");
            }
            _in = new byte[apduCommand.data.Length];

            outSize = apduCommand.lengthExpected;

            Array.Copy(apduCommand.data, 0, _in, 0, apduCommand.data.Length);

            inSize = _in.Length;
            apduCommand.statusWord = new byte[2];
            _out = new byte[outSize];

            //trigger transmitapdu transmitting event
            sendCommandTriggerEvent(new TransmitApduEventArg(_in, readerName, DateTime.Now));
            sw.Start();

            // Both branches give the same result on success; only the threaded path can end in a
            // PcscOperationTimeoutException.
            if (supportTimeout)
            {

                returnValue = scardControl(hCard_, operationControlCode,
                    _in, inSize, _out, _out.Length, ref actualReturnLength, timeout);
                
            }
            else
            {
                returnValue = PcscProvider.SCardControl(hCard_, operationControlCode,
                    _in, inSize, _out, _out.Length, ref actualReturnLength);
                
            }
            sw.Stop();
            // The measured time includes thread start-up and the wait when the threaded path is
            // used.
            lastExecutionTime_ = sw.Elapsed.TotalMilliseconds;

            if (returnValue == 0)
            {
                apduCommand.actualLengthReceived = actualReturnLength;
                //trigger transmitapdu recive event
                receivedCommandTriggerEvent(new TransmitApduEventArg(_out.Take(actualReturnLength).ToArray(), readerName, DateTime.Now));

                apduCommand.response = new byte[actualReturnLength];
                Array.Copy(_out, 0, apduCommand.response, 0, actualReturnLength);

                // Example: a 7-byte reply gives a 7-byte response, and bytes 5 and 6 are also
                // copied into statusWord.
                if (actualReturnLength > 1) Array.Copy(_out, actualReturnLength - 2, apduCommand.statusWord, 0, 2);
            }
            else
            {
                ThrowPcscException(returnValue, readerName);
            }

        }

        /// <summary>
        /// maxAtrLen goes in as 33, the largest ATR allowed by ISO 7816-3, and SCardStatus sets it
        /// to the real length, which is how many bytes are returned. Errors throw PcscException
        /// directly, with no state change and no OnPcscError event.
        /// </summary>
        public virtual byte[] getAtr()
        {
            int noOfChars = 0;
            int returnValue, activeProtocol = this.activeProtocol, dwState = 0, maxAtrLen = 33;
            byte[] pbAtr = new byte[100];

            returnValue = PcscProvider.SCardStatus(cardHandle, readerName, ref noOfChars, ref dwState, ref activeProtocol, pbAtr, ref maxAtrLen);
            if (returnValue != 0)
                throw new PcscException(returnValue);

            return pbAtr.Take(maxAtrLen).ToArray();
        }

        /// <summary>
        /// The base reader has no firmware query; subclasses such as Acr1281UC2 override this
        /// method.
        /// </summary>
        public virtual byte[] getFirmwareVersion()
        {
            throw new NotSupportedException("Firmware version is not available for this reader.");
        }

        #region Helper Functions


        /// <summary>
        /// Runs SCardControl on a worker thread. The byte count reaches pcbBytesReturned only if
        /// the thread finishes within timeout; otherwise the method throws while the native call
        /// keeps running.
        /// </summary>
        private int scardControl(IntPtr hCard, uint dwControlCode, byte[] sendBuff, int sendBuffLen, byte[] recvBuff, int recvBuffLen,
            ref int pcbBytesReturned, int timeout)
        {
            int returnVal = -1;
            int actualReturnLength = 0;

            Thread newThread = new Thread(() => {
                returnVal = PcscProvider.SCardControl(hCard, dwControlCode, sendBuff, sendBuffLen, recvBuff, recvBuff.Length, ref actualReturnLength);
            });
            
            newThread.Start();
            
            if (newThread.Join(timeout))
            {
                pcbBytesReturned = actualReturnLength;
                return returnVal;
            }
            else
            {
                throw new PcscOperationTimeoutException();
            }
            

        }
        #endregion

        #region Event Invoker
        /// <summary>
        /// The invokers below raise their events on the calling thread and do nothing when there
        /// are no subscribers.
        /// </summary>
        private void sendCommandTriggerEvent(TransmitApduEventArg e)
        {
            if (CommandSent == null) return;
            CommandSent(this, e);
        }
        private void receivedCommandTriggerEvent(TransmitApduEventArg e)
        {
            if (ResponseReceived == null) return;
            ResponseReceived(this, e);
        }
        private void connectTriggerEvent(string readerName)
        {
            if (CardConnected == null) return;
            CardConnected(this, readerName);
        }
        private void disconnectTriggerEvent(string readerName)
        {
            if (CardDisconnected == null) return;
            CardDisconnected(this, readerName);

        }
        private void readerStateChangeTriggerEvent(READER_STATE newState)
        {
            if (ReaderStateChange == null) return;
            ReaderStateChange(this, newState);
        }
        private void pcscErrorTriggerEvent(int pcscErrorCode)
        {
            if (OnPcscError == null) return;
            OnPcscError(this, new PcscException(pcscErrorCode));
        }
        /// <summary>
        /// For each subscriber, a target that implements ISynchronizeInvoke gets the call queued on
        /// its own thread through BeginInvoke; any other target is invoked at once. Every exception
        /// is swallowed, so one failing handler stops the remaining handlers without reaching the
        /// caller.
        /// </summary>
        private void raiseEventOnUIThread(Delegate theEvent, params object[] args)
        {
            try
            {
                Delegate[] delegates = theEvent.GetInvocationList();

                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate eventDelegate = delegates[i];
                    System.ComponentModel.ISynchronizeInvoke target = eventDelegate.Target as System.ComponentModel.ISynchronizeInvoke;

                    if (target == null)
                    {
                        eventDelegate.DynamicInvoke(args);
                    }
                    else
                    {
                        target.BeginInvoke(eventDelegate, args);
                    }
                }
            }
            catch (Exception e)
            {
            }
        }


        #endregion

        #region Interface Implementation

        /// <summary>
        /// Each step has its own catch, so the context is still released when disconnect fails;
        /// disconnect is attempted only in the CONNECTED state.
        /// </summary>
        public void Dispose()
        {

            try
            {
                if (state == READER_STATE.CONNECTED) disconnect();
            }catch(Exception e)
            {

            }
            try
            {
                releaseContext();
            }catch(Exception e)
            {

            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Errors from disconnect are ignored, so connect is always attempted with the stored
        /// reader name, share mode and protocol.
        /// </summary>
        public void resetConnection()
        {
            try
            {
                disconnect();
            }catch(Exception e)
            {

            }
            connect();
        }

        #endregion
    }
}
