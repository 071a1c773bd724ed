/*
 * Tests the main configuration window by showing a real FormMain, setting named controls, clicking
 * its buttons and checking the text in its log box. The readers and firmware the form finds come
 * from environment variables that Open sets before Show, so startup already sees them. Tests that
 * need the reader object take it from the private _nfcReader field by reflection. Dispose removes
 * both variables again, so each test starts from the default single reader.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ACR1281UC2_UID_Reader_Output_Configuration;
using UsbNfcBasicDeviceProgramming;
using Xunit;

// The stand-in reads its settings from the environment, which the tests change.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FormMainTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own form, and Dispose
    /// releases it.
    /// </summary>
    readonly FormMain form = new FormMain();

    /// <summary>
    /// Find searches nested containers too (searchAllChildren is true); a name with no match throws
    /// IndexOutOfRangeException from the [0], not a null.
    /// </summary>
    T Find<T>(string name) where T : Control { return (T)form.Controls.Find(name, true)[0]; }
    /// <summary>
    /// PerformClick runs the Click handler synchronously, so the form's state is final when this
    /// returns.
    /// </summary>
    void Click(string name) { Find<Button>(name).PerformClick(); }
    string Log { get { return Find<RichTextBox>("RichTextBoxLogs").Text; } }
    /// <summary>
    /// GetField returns null if the field is renamed, which would make this throw
    /// NullReferenceException.
    /// </summary>
    PcscReader Reader { get { return (PcscReader)typeof(FormMain).GetField("_nfcReader", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form); } }

    // Clicks a button whose handler shows a message box, closes the box and returns the log as it
    // stood while the box was up (a fresh start clears it).
    string ClickThroughMessageBox(string name)
    {
        // Stays null if no other window opened before the click returned.
        string logWhileShown = null;
        // A WinForms Timer ticks on the UI thread, and the message box's modal loop keeps pumping
        // messages, so the tick runs while Click is still blocked inside the handler.
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            // ToList takes a copy because closing a dialog changes OpenForms while it is being
            // enumerated; the main form is left out.
            foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
            {
                // Read before closing, because the handler goes on to clear the log once the box
                // is gone.
                logWhileShown = Log;
                dialog.Close();
            }
        };
        timer.Start();
        Click(name);
        // Disposing stops the timer so it cannot tick during later steps.
        timer.Dispose();
        return logWhileShown;
    }

    /// <summary>
    /// Passing null removes a variable, which leaves the default behaviour in place; Show runs the
    /// startup that lists the readers.
    /// </summary>
    void Open(string readers = null, string firmware = null)
    {
        Environment.SetEnvironmentVariable("WINSCARD_STUB_READERS", readers);
        Environment.SetEnvironmentVariable("WINSCARD_STUB_FIRMWARE", firmware);
        form.Show();
    }

    /// <summary>
    /// The index must be within the listed readers, otherwise SelectedIndex throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    void Connect(int reader)
    {
        Find<ComboBox>("ComboBoxReader").SelectedIndex = reader;
        Click("ButtonConnect");
    }

    public void Dispose()
    {
        form.Dispose();
        Environment.SetEnvironmentVariable("WINSCARD_STUB_READERS", null);
        Environment.SetEnvironmentVariable("WINSCARD_STUB_FIRMWARE", null);
    }

    [Fact]
    public void StartListsTheReaders()
    {
        Open();
        // With no variables set, exactly one reader is listed.
        Assert.Equal(new object[] { "Stand-in Reader 0" }, Find<ComboBox>("ComboBoxReader").Items.Cast<object>());
        Assert.True(Find<Button>("ButtonConnect").Enabled);
        Assert.Contains("Initialize Success", Log);
        // Listing leaves no context of its own open; the stand-in numbers handles in order.
        Assert.NotEqual(PcscProvider.SCARD_S_SUCCESS, PcscProvider.SCardReleaseContext(Reader.resourceMngrContext + 1));
    }

    [Fact]
    public void StartWithNoReadersLeavesConnectDisabled()
    {
        // "0" yields an empty list, and Connect stays disabled because there is nothing to pick.
        Open("0");
        Assert.Empty(Find<ComboBox>("ComboBoxReader").Items);
        Assert.False(Find<Button>("ButtonConnect").Enabled);
    }

    [Fact]
    public void RefreshListsTheReadersAgainAndLocksTheSettings()
    {
        Open();
        Connect(0);
        // Changed after startup, so only a refresh can pick up the second reader.
        Environment.SetEnvironmentVariable("WINSCARD_STUB_READERS", "2");
        Click("ButtonRefresh");
        Assert.Equal(2, Find<ComboBox>("ComboBoxReader").Items.Count);
        Assert.True(Find<Button>("ButtonConnect").Enabled);
        // The settings stay locked after the refresh, even though a connection was made earlier.
        Assert.False(Find<GroupBox>("GBConfiguration").Enabled);
    }

    [Fact]
    public void ConnectShowsTheFirmwareAndTheFactorySettings()
    {
        Open();
        Connect(0);
        Assert.Equal("Stand-in V1600", Find<Label>("LabelFirmware").Text);
        // The default firmware offers 14 formats; the older firmware in the next test offers only
        // 3.
        Assert.Equal(14, Find<ComboBox>("ComBFormat").Items.Count);
        Assert.Equal(0, Find<ComboBox>("ComBFormat").SelectedIndex);
        Assert.False(Find<CheckBox>("CB4UIDOnly").Checked);
        Assert.Equal(0, Find<ComboBox>("CBCharStart").SelectedIndex);
        Assert.Equal(0, Find<ComboBox>("CBCharBetween").SelectedIndex);
        Assert.True(Find<CheckBox>("CBBuzzerOn").Checked);
        Assert.False(Find<Button>("ButtonConnect").Enabled);
        // Connect reads the current settings from the device, so this exchange appears in the log.
        Assert.Contains("<< E0 00 00 40 00", Log);
        Assert.Contains(">> E1 00 00 00 02 20 00", Log);
    }

    [Fact]
    public void ConnectToOlderFirmwareOffersFewerChoicesAndLocksTheBuzzerOn()
    {
        // The firmware variable replaces the version string the reader reports.
        Open(firmware: "Stand-in V1500");
        Connect(0);
        Assert.Equal(3, Find<ComboBox>("ComBFormat").Items.Count);
        Assert.Equal(2, Find<ComboBox>("CBKBLayout").Items.Count);
        Assert.True(Find<CheckBox>("CBBuzzerOn").Checked);
        Assert.False(Find<CheckBox>("CBBuzzerOn").Enabled);
    }

    [Fact]
    public void ApplyWritesTheChoicesThatConnectReadsBack()
    {
        // Two readers are listed and the second one is used, so the chosen index has to reach the
        // connection.
        Open("2");
        Connect(1);
        Find<ComboBox>("ComBFormat").SelectedIndex = 5;
        Find<CheckBox>("CBCapLock").Checked = true;
        Find<CheckBox>("CB4UIDOnly").Checked = true;
        Find<CheckBox>("CBReversed").Checked = true;
        Find<CheckBox>("CBRemoveLeading0s").Checked = true;
        Find<ComboBox>("CBKBLayout").SelectedIndex = 2;
        Find<ComboBox>("CBCharStart").SelectedIndex = 3;
        Find<ComboBox>("CBCharBetween").SelectedIndex = 4;
        Find<ComboBox>("CBCharEnd").SelectedIndex = 6;
        Find<CheckBox>("CBBuzzerOn").Checked = false;
        // Apply sends four write commands, each checked below by its exact bytes in the log.
        Click("BtnSend");
        Assert.Contains("<< E0 00 00 40 02 55 01", Log);
        Assert.Contains("<< E0 00 00 42 01 03", Log);
        Assert.Contains("<< E0 00 00 41 03 28 33 2D", Log);
        Assert.Contains("<< E0 00 00 21 01 EB", Log);

        // The boxes are scrambled after the refresh, so any value seen after reconnecting must
        // have come from the device and not from the controls.
        Click("ButtonRefresh");
        foreach (var box in new[] { "CBCapLock", "CB4UIDOnly", "CBReversed", "CBRemoveLeading0s" })
            Find<CheckBox>(box).Checked = false;
        Find<CheckBox>("CBBuzzerOn").Checked = true;
        Connect(1);
        Assert.Equal(5, Find<ComboBox>("ComBFormat").SelectedIndex);
        Assert.True(Find<CheckBox>("CBCapLock").Checked && Find<CheckBox>("CB4UIDOnly").Checked);
        Assert.True(Find<CheckBox>("CBReversed").Checked && Find<CheckBox>("CBRemoveLeading0s").Checked);
        Assert.Equal(2, Find<ComboBox>("CBKBLayout").SelectedIndex);
        Assert.Equal(3, Find<ComboBox>("CBCharStart").SelectedIndex);
        Assert.Equal(4, Find<ComboBox>("CBCharBetween").SelectedIndex);
        Assert.Equal(6, Find<ComboBox>("CBCharEnd").SelectedIndex);
        Assert.False(Find<CheckBox>("CBBuzzerOn").Checked);

        // A write that fails is shown, not thrown out of the handler.
        Reader.disconnect();
        // Once the reader underneath has been disconnected, the next write fails and the error
        // name is logged while the box is up.
        Assert.Contains("SCARD_E_INVALID_HANDLE", ClickThroughMessageBox("BtnSend"));
    }

    [Fact]
    public void ApplyWithoutStartCharacterSendsTheTwoByteForm()
    {
        // The first Apply stores a start character; the second clears it, so the read-back checks
        // that the shorter write replaced the earlier one.
        Open("2");
        Connect(1);
        Find<ComboBox>("CBCharStart").SelectedIndex = 2;
        Click("BtnSend");
        Find<ComboBox>("CBCharStart").SelectedIndex = 0;
        Find<ComboBox>("CBCharBetween").SelectedIndex = 1;
        Click("BtnSend");
        Assert.Contains("<< E0 00 00 41 02 FF", Log);
        Click("ButtonRefresh");
        Connect(1);
        Assert.Equal(0, Find<ComboBox>("CBCharStart").SelectedIndex);
        Assert.Equal(1, Find<ComboBox>("CBCharBetween").SelectedIndex);
    }

    [Fact]
    public void GetFirmwareIsLockedUntilConnectThenLogsTheExchange()
    {
        Open();
        Assert.False(Find<Button>("ButtonGetFirmware").Enabled);
        Connect(0);
        Click("ButtonGetFirmware");
        Assert.Contains("Get Firmware Version", Log);
        // Splitting on the command and subtracting one counts its occurrences: two hits give three
        // pieces, so 2 means one send during Connect and one from the button.
        Assert.Equal(2, Log.Split(new[] { "<< E0 00 00 18 00" }, StringSplitOptions.None).Length - 1);
        Assert.Equal("Stand-in V1600", Find<Label>("LabelFirmware").Text);
    }

    [Fact]
    public void ClearEmptiesTheLog()
    {
        Open();
        Click("ButtonClear");
        Assert.Equal("", Log);
    }

    [Fact]
    public void ResetWhileConnectedDisconnectsAndStartsAfresh()
    {
        Open();
        Connect(0);
        // Held before Reset, so the check targets the instance that was connected, whatever the
        // field holds afterwards.
        var reader = Reader;
        Click("ButtonReset");
        Assert.Equal(READER_STATE.DISCONNECTED, reader.state);
        Assert.True(Find<Button>("ButtonConnect").Enabled);
        Assert.False(Find<GroupBox>("GBConfiguration").Enabled);
        Assert.Equal("", Find<Label>("LabelFirmware").Text);
        Assert.Single(Find<ComboBox>("ComboBoxReader").Items);
    }

    [Fact]
    public void ResetWhenNotConnectedReportsTheFailureAndStillStartsAfresh()
    {
        Open();
        // Without a connection the reset fails with a message box, and the restart that follows
        // clears the log, so the failure is only visible in the captured text.
        string logWhileShown = ClickThroughMessageBox("ButtonReset");
        Assert.Contains("Reset failed.", logWhileShown);
        Assert.Contains("Initialize Success", Log);
        Assert.True(Find<Button>("ButtonConnect").Enabled);
    }

    [Fact]
    public void QuitClosesTheWindow()
    {
        Open();
        Click("ButtonQuit");
        Assert.True(form.IsDisposed);
    }
}
