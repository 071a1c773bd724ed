/*
 * Tests the reader class directly against a PC/SC layer whose card comes from WINSCARD_STUB_CARD.
 * The tests cover connecting and exchanging APDUs, reading the ATR, the order of connection events
 * across power-off and reset, how errors are reported, the timeout check, sharing one handle
 * between two objects, and the byte-array extension helpers.
 */
using System;
using System.Collections.Generic;
using ACR1281UC2_UID_Reader_Output_Configuration;
using Xunit;

public class ReaderTests : IDisposable
{
    /// <summary>
    /// The UID the default card returns, checked in both the parsed and the raw response.
    /// </summary>
    static readonly byte[] Uid = { 0x04, 0xA1, 0xB2, 0xC3 };
    readonly Acr1281UC2 reader = new Acr1281UC2("Stand-in Reader 0");

    public void Dispose()
    {
        reader.Dispose();
        // Removing the card variable lets later tests see a card again.
        Environment.SetEnvironmentVariable("WINSCARD_STUB_CARD", null);
    }

    [Fact]
    public void ConnectReachesTheCardAndSendCommandReadsItsUid()
    {
        reader.connect();
        Assert.Equal(READER_STATE.CONNECTED, reader.state);

        // The response comes back split: data in response and the two trailing bytes in
        // statusWord.
        var apdu = new Apdu { instructionClass = 0xFF, instructionCode = 0xCA, lengthExpected = 10 };
        reader.sendCommand(ref apdu);
        Assert.Equal(Uid, apdu.response);
        Assert.Equal(new byte[] { 0x90, 0x00 }, apdu.statusWord);

        // The raw overload returns only the received bytes, so the 12-byte limit yields the 4-byte
        // UID plus 90 00, which is 6 bytes.
        byte[] raw = reader.sendCommand(new byte[] { 0xFF, 0xCA, 0x00, 0x00, 0x00 }, 5, 12);
        Assert.Equal(Uid.append(new byte[] { 0x90, 0x00 }), raw);
    }

    [Fact]
    public void GetAtrAndCardIsInsertedAnswerForTheCard()
    {
        reader.connect();
        Assert.Equal(new byte[] { 0x3B, 0x80, 0x80, 0x01, 0x01 }, reader.getAtr());
        Assert.True(reader.cardIsInserted);
    }

    [Fact]
    public void WithoutACardConnectRaisesNoCardFoundException()
    {
        // An empty value would remove the variable; text that is not hex means no card too.
        Environment.SetEnvironmentVariable("WINSCARD_STUB_CARD", "none");
        Assert.Throws<NoCardFoundException>(() => reader.connect());
        Assert.False(reader.cardIsInserted);
        Assert.Equal(READER_STATE.ERROR, reader.state);
    }

    [Fact]
    public void PowerOffEndsTheConnectionAndResetConnectionRenewsIt()
    {
        // Handlers record in firing order, so the final list checks the sequence as well as the
        // events.
        var events = new List<string>();
        reader.CardConnected += (s, name) => events.Add("connected " + name);
        reader.CardDisconnected += (s, name) => events.Add("disconnected " + name);
        reader.ReaderStateChange += (s, state) => events.Add(state.ToString());
        reader.connect();
        reader.powerOffSmartCard();
        Assert.Throws<PcscException>(() => reader.getAtr());

        // In the expected list, ERROR falls between the disconnect and the reconnect.
        reader.resetConnection();
        Assert.Equal(READER_STATE.CONNECTED, reader.state);
        Assert.NotEmpty(reader.getAtr());
        Assert.Equal(new[] { "connected Stand-in Reader 0", "CONNECTED", "disconnected Stand-in Reader 0", "DISCONNECTED",
            "ERROR", "connected Stand-in Reader 0", "CONNECTED" }, events);
    }

    [Fact]
    public void DisconnectWithoutAConnectionRaisesPcscExceptionNamingTheErrorAndReader()
    {
        PcscException raised = null;
        reader.OnPcscError += (s, e) => raised = e;
        // The failure is both raised through OnPcscError and thrown.
        var thrown = Assert.Throws<PcscException>(() => reader.disconnect());
        Assert.Contains("SCARD_E_INVALID_HANDLE", thrown.Message);
        Assert.Contains("Stand-in Reader 0", thrown.Message);
        Assert.NotNull(raised);
    }

    [Fact]
    public void TimedControlCallWorksAndAZeroTimeoutIsRefused()
    {
        // Zero is refused with a plain Exception.
        var refused = Assert.Throws<Exception>(() => reader.timeout = 0);
        Assert.Equal("PCSC Timeout is invalid. Should be greater than zero (0).", refused.Message);

        reader.supportTimeout = true;
        reader.timeout = 1000;
        reader.connectDirect();
        Assert.Equal("Stand-in V1600", System.Text.Encoding.ASCII.GetString(reader.getFirmwareVersion()));
    }

    [Fact]
    public void ReaderBuiltOnAConnectionUsesItsHandle()
    {
        reader.connectDirect();
        // Built from a connected reader, the second object starts as CONNECTED and works without
        // connecting again.
        var second = new Acr1281UC2(reader);
        Assert.Equal(READER_STATE.CONNECTED, second.state);
        Assert.Equal("Stand-in V1600", System.Text.Encoding.ASCII.GetString(second.getFirmwareVersion()));
    }

    [Fact]
    public void ExtensionMethodsFormatAndAppendBytes()
    {
        Assert.Equal("0A:FF", new byte[] { 0x0A, 0xFF }.toString(":"));
        // A null array gives an empty string instead of throwing.
        Assert.Equal("", ((byte[])null).toString(":"));
        // Offset 1 and length 2 take 2 and 3 from the source array, so the result is {1, 2, 3}.
        Assert.Equal(new byte[] { 1, 2, 3 }, new byte[] { 1 }.append(new byte[] { 9, 2, 3 }, 1, 2));
        Assert.Equal(new byte[] { 1, 2 }, new byte[] { 1 }.append((byte)2));
    }
}
