using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace PMWinApp.Tests
{
    public class InstrumentTests
    {
        static string Text(string control)
        {
            // Controls are read on the UI thread through App.Ui, since Windows Forms controls
            // belong to the thread that created them.
            return App.Ui(() => App.Get<Control>(control).Text);
        }

        static void Click(string control)
        {
            // PerformClick is found by reflection because Control itself declares no such method;
            // buttons and radio buttons each declare their own.
            App.Ui(() => App.Get<Control>(control).GetType().GetMethod("PerformClick").Invoke(App.Get<Control>(control), null));
        }

        [Fact]
        public void FirstTickConnectsAndReadsTheSettings()
        {
            // Exiting first forces a fresh start, so the asserts see the connect made by the first
            // tick.
            App.Exit();
            App.Start();

            Assert.Equal("Pelrevan Optical Power Meter Application : 2936-R", App.Form.Text);
            Assert.True(App.Said("Power Meter Detected"));
            Assert.Equal("Connected (ADDR 1)", App.Ui(() => App.Get<StatusBarPanel>("sbStatusText").Text));
            Assert.Equal("2936-R", App.Data.m_strModel);
            Assert.True(App.Data.m_bDualChannel);
        }

        [Fact]
        public void ToolbarToggleAndToolsConnectConnectAndDisconnect()
        {
            App.Connect(null);

            // The same checks run twice, once per path, and each pass leaves the instrument
            // connected for the next.
            foreach (Action toggle in new Action[] { () => App.ClickTool("toolConnect"), () => App.Ui(() => App.Get<MenuItem>("menuToolsConnect").PerformClick()) })
            {
                toggle();
                Assert.False(App.Comm.Connected);
                Assert.True(App.Said("Instrument Disconnected."));
                Assert.Equal("Not Connected", App.Ui(() => App.Get<StatusBarPanel>("sbStatusText").Text));
                Assert.Equal("Pelrevan Optical Power Meter Application", App.Form.Text);

                // A new identity is set before reconnecting, so the serial 777 and the model in
                // the title prove that the settings were read again.
                App.Instrument("PELREVAN 2938-R 2.0 01/02/2026 777");
                toggle();
                Assert.True(App.Comm.Connected);
                Assert.Equal("Pelrevan Optical Power Meter Application : 2938-R", App.Form.Text);
                Assert.Equal("777", App.Data.m_strSerialNumber);
                Assert.Equal("ERR: No Error", App.Ui(() => App.Get<StatusBarPanel>("sbErrors").Text));
            }

            // Connecting again while connected returns at once and lets go of the link's lock.
            App.Ui(() => App.Comm.Connected = true);
            Assert.True(App.FreeForOtherThreads(App.Comm));
        }

        [Fact]
        public void ConnectWithoutAnInstrumentSaysNotDetected()
        {
            App.Connect(null);
            App.Ui(() => App.Call("Disconnect"));
            App.Instrument(null, attached: "0");

            App.Ui(() => App.Get<MenuItem>("menuToolsConnect").PerformClick());

            Assert.True(App.Said("Instrument Not Detected."));
            Assert.False(App.Comm.Connected);
            // The toggle button must not stay pushed after a failed connect.
            Assert.False(App.Ui(() => App.Get<ToolBarButton>("toolConnect").Pushed));
        }

        [Theory]
        [InlineData("pelrevan 2936-R 1.0.2 06/15/2026 12345", true)]
        [InlineData("ACMEOPTO 2936-R 1.0.2 06/15/2026 12345", false)]
        [InlineData("PELREVANS 2936-R 1.0.2 06/15/2026 12345", false)]
        public void ConnectAcceptsOnlyAPelrevanIdentity(string idn, bool accepted)
        {
            // The cases expect the company field to match whatever its case, but only as a whole
            // field: a longer name is refused.
            App.Connect(null);
            App.Ui(() => App.Call("Disconnect"));
            App.Instrument(idn);

            App.Ui(() => App.Get<MenuItem>("menuToolsConnect").PerformClick());

            Assert.Equal(accepted, App.Comm.Connected);
            Assert.Equal(!accepted, App.Said("ERROR Connecting:  Invalid response from instrument"));
        }

        [Fact]
        public void EachTickShowsBothChannelsReadings()
        {
            App.Connect(null, "2.5E-3", "7.5E-10");

            Assert.InRange(double.Parse(Text("txtCh1Power")), 2.47, 2.53);
            Assert.Equal("mW", Text("labelCh1Units"));
            Assert.Equal(2, App.Ui(() => App.Get<ProgressBar>("progressBarCh1").Value));
            Assert.Equal("1550", Text("txtCh1Wavelength"));
            Assert.Equal("Auto", Text("txtCh1Range"));
            Assert.Equal("Mode: CW CONT", Text("txtCh1Mode"));
            Assert.InRange(double.Parse(Text("txtCh2Power")), 0.74, 0.76);
            Assert.Equal("nW", Text("labelCh2Units"));
            Assert.Equal("1550", Text("txtCh2Wavelength"));

            // The undefined command leaves an error on the instrument, which the next tick's
            // ERRSTR? query reads into the status bar.
            App.Ask("PM:FOO 1");
            App.Tick();
            Assert.Equal("ERR: Undefined command FOO", App.Ui(() => App.Get<StatusBarPanel>("sbErrors").Text));
        }

        [Fact]
        public void AChannelWithoutADetectorShowsNoDet()
        {
            // A channel reading 9.9E37 is expected to show No Det. with its units label cleared.
            App.Connect(null, "9.9E37");

            Assert.Equal("No Det.", Text("txtCh1Power"));
            Assert.Equal("", Text("labelCh1Units"));
        }

        [Fact]
        public void ASingleChannelModelLeavesChannelBAlone()
        {
            // The 1936-R is single-channel: channel B readings are supplied, but they must not
            // reach its disabled panel.
            App.Connect("PELREVAN 1936-R 1.0.2 06/15/2026 12345", "2.5E-3", "7.5E-10");

            Assert.False(App.Data.m_bDualChannel);
            Assert.False(App.Ui(() => App.Get<Panel>("frmChannel2").Enabled));
            Assert.NotEqual("nW", Text("labelCh2Units"));
        }

        [Theory]
        [InlineData(null, "checkCh1Stop", "PM:CHAN 1;RUN?")]
        [InlineData(null, "checkCh2Stop", "PM:CHAN 2;RUN?")]
        [InlineData("PELREVAN 2930-C 1.0.2 06/15/2026", "checkCh1Stop", "PM:CHAN 1,1;RUN?")]
        public void HoldStopsAChannelsReadingsAndRunRestartsThem(string idn, string check, string query)
        {
            // A null identity gives the dual-channel default; the 2930-C case expects the channel
            // to be named as 1,1.
            App.Connect(idn);
            string power = check == "checkCh1Stop" ? "txtCh1Power" : "txtCh2Power";

            // Checking the box must set RUN to 0 for that channel at once, without waiting for a
            // tick.
            App.Ui(() => App.Get<CheckBox>(check).Checked = true);
            Assert.Equal("0", App.Ask(query));
            App.Tick();
            string held = Text(power);
            // Two ticks with the same text show that the held reading is not refreshed.
            App.Tick();
            Assert.Equal(held, Text(power));

            App.Ui(() => App.Get<CheckBox>(check).Checked = false);
            Assert.Equal("1", App.Ask(query));
            // The box's caption returns to Run once it is unchecked.
            Assert.Equal("Run", Text(check));
        }

        [Theory]
        [InlineData("btnCh1AutoRange", "radioButton3", "txtCh1Range", "3")]
        [InlineData("btnCh2AutoRange", "radioButton13", "txtCh2Range", "5")]
        public void AutoRangeButtonAndFixedRangeButtonsSetTheRange(string auto, string fixedRange, string shown, string range)
        {
            App.Connect(null);
            Assert.Equal("Auto", Text(shown));

            // Range changes show only after a tick, since the poll reads RANGE? back; the first
            // click turns auto-range off and shows fixed range 0.
            Click(auto);
            App.Tick();
            Assert.Equal("0", Text(shown));

            // The chosen radio button sets fixed range 3 on channel A and 5 on channel B.
            Click(fixedRange);
            App.Tick();
            Assert.Equal(range, Text(shown));

            Click(auto);
            App.Tick();
            Assert.Equal("Auto", Text(shown));
        }

        [Theory]
        [InlineData("PELREVAN 2936-R 1.0.2 06/15/2026 12345", true, true)]
        [InlineData("PELREVAN 2935-R 1.0.2 06/15/2026 12345", false, true)]
        [InlineData("PELREVAN 2938-R 1.0.2 06/15/2026 12345", false, false)]
        public void RangeButtonsShownDependOnTheModel(string idn, bool sixAndSeven, bool five)
        {
            // Only the 2936-R shows ranges six and seven, and the 2938-R also hides range five.
            App.Connect(idn);

            App.Ui(() =>
            {
                Assert.Equal(sixAndSeven, App.Get<RadioButton>("radioButton7").Visible);
                Assert.Equal(sixAndSeven, App.Get<RadioButton>("radioButton15").Visible);
                Assert.Equal(five, App.Get<RadioButton>("radioButton5").Visible);
            });
        }

        [Fact]
        public void TerminalSendsTypedCommandsAndPausesPolling()
        {
            App.Connect(null, "2.5E-3");
            // The graphs view holds the terminal; while it is shown, ticks must not update the
            // readings.
            App.Ui(() => App.Get<MenuItem>("menuViewGraphs").PerformClick());
            try
            {
                Assert.True(App.Ui(() => App.Get<Panel>("frmGraph").Visible));
                App.Ui(() => App.Get<TextBox>("txtCommand").Text = "*IDN?");
                Click("btnSend");
                // A query logs its reply after the sent line; a plain command logs only the sent
                // line.
                Assert.EndsWith("Sent:  *IDN?\r\nResp:  PELREVAN 2936-R 1.0.2 06/15/2026 12345\r\n", Text("txtLog"));

                App.Ui(() => App.Get<TextBox>("txtCommand").Text = "PM:CHAN 1;LAMBDA 980");
                Click("btnSend");
                Assert.EndsWith("Sent:  PM:CHAN 1;LAMBDA 980\r\n", Text("txtLog"));

                string log = Text("txtLog");
                App.Ui(() => App.Get<TextBox>("txtCommand").Text = "");
                // An empty command sends nothing and leaves the log unchanged.
                Click("btnSend");
                Assert.Equal(log, Text("txtLog"));

                App.Tick();
                // This still reads 1550 although the instrument now holds 980, which shows polling
                // is paused while the terminal is up.
                Assert.Equal("1550", Text("txtCh1Wavelength"));
            }
            finally
            {
                // Closing the view in finally resumes polling for later tests even if an assert
                // fails.
                App.Ui(() => App.Get<MenuItem>("menuViewGraphs").PerformClick());
            }
            App.Tick();
            Assert.Equal("980", Text("txtCh1Wavelength"));
        }

        [Fact]
        public void DemoModeStepsItsScreensAndSendsTheirCommands()
        {
            App.Connect(null);
            App.Ui(() => App.Get<MenuItem>("menuToolsDemo").PerformClick());
            try
            {
                Assert.True(App.Data.m_bDemoMode);
                Assert.True(App.Ui(() => App.Get<ToolBarButton>("toolDemo").Pushed));
                // Ticks until the demo reaches EvtStartScreen1, with a cap of 20 so that a stuck
                // demo fails the assert below instead of looping forever.
                for (int tick = 0; tick < 20 && App.Data.m_nDemoScreen != (int)EnumDemoPage.EvtStartScreen1; tick++)
                    App.Tick();

                Assert.Equal((int)EnumDemoPage.EvtStartScreen1, App.Data.m_nDemoScreen);
                // 105 is EvtStartScreen1, counting on from DispScreen0 at 101.
                Assert.Equal("105", App.Ask("DISP:SCR?"));
                Assert.Equal("0", App.Ask("UNITS?"));
                Assert.Equal("0", App.Ask("PM:CHAN 1;RUN?"));
            }
            finally
            {
                // Demo mode is turned off in finally, so later tests start outside it.
                App.Ui(() => App.Get<MenuItem>("menuToolsDemo").PerformClick());
            }
            Assert.False(App.Data.m_bDemoMode);
        }

        [Fact]
        public void OptionsSendsTheSettingsThatTheNextReadingsShow()
        {
            App.Connect(null);
            App.Ui(() => App.Get<MenuItem>("menuToolsOptions").PerformClick());
            frmOptions options = App.Open<frmOptions>();

            App.Ui(() =>
            {
                Assert.Equal(5, App.Get<NumericUpDown>("numBrightness", options).Value);
                Assert.True(App.Get<GroupBox>("groupCh2", options).Enabled);
                App.Get<NumericUpDown>("numBrightness", options).Value = 3;
                App.Get<NumericUpDown>("numCh1Wavelength", options).Value = 980;
                App.Get<ComboBox>("comboCh1Units", options).SelectedIndex = 0;
                App.Get<ComboBox>("comboCh1Mode", options).SelectedIndex = 2;
                App.Get<NumericUpDown>("numCh2Wavelength", options).Value = 1310;
                App.Get<Button>("btnOK", options).PerformClick();
            });

            Assert.Equal("3", App.Ask("DISP:BRIGHT?"));
            // Combo mode index 2 is sent as mode 1; the chained query returns its three fields
            // comma-separated.
            Assert.Equal("980,0,1", App.Ask("PM:CHAN 1;LAMBDA?;UNITS?;MODE?"));
            Assert.Equal("1310", App.Ask("PM:CHAN 2;LAMBDA?"));
            // The tick reads the settings back, so the window shows what OK sent.
            App.Tick();
            Assert.Equal("980", Text("txtCh1Wavelength"));
            Assert.Equal("mA", Text("labelCh1Units"));
            Assert.Equal("Mode: CW SINGLE", Text("txtCh1Mode"));
        }

        [Theory]
        [InlineData("PELREVAN 2930-C 1.0.2 06/15/2026", "BRIGHT?", "29", 2, "PM:CHAN 1,1;MODE?", "1")]
        [InlineData("PELREVAN 2931-R 1.0.2 06/15/2026 12345", "DISP:BRIGHT?", "2", 4, "PM:CHAN 1;MODE?", "4")]
        public void OptionsSendsInEachModelsForm(string idn, string brightQuery, string bright, int mode, string modeQuery, string sent)
        {
            App.Connect(idn);
            App.ClickTool("toolOptions");
            frmOptions options = App.Open<frmOptions>();

            App.Ui(() =>
            {
                App.Get<NumericUpDown>("numBrightness", options).Value = 2;
                App.Get<ComboBox>("comboCh1Mode", options).SelectedIndex = mode;
                App.Get<Button>("btnOK", options).PerformClick();
            });

            // Brightness 2 reads back as 29 in the 1830C form and as 2 otherwise; in the 1830C
            // form, mode index 2 is sent as 1.
            Assert.Equal(bright, App.Ask(brightQuery));
            Assert.Equal(sent, App.Ask(modeQuery));
        }

        [Fact]
        public void OptionsCancelChangesNothing()
        {
            App.Connect(null);
            App.ClickTool("toolOptions");
            frmOptions options = App.Open<frmOptions>();

            App.Ui(() =>
            {
                App.Get<NumericUpDown>("numCh1Wavelength", options).Value = 980;
                App.Get<Button>("btnCancel", options).PerformClick();
            });

            Assert.Equal("1550", App.Ask("PM:CHAN 1;LAMBDA?"));
            // Cancel leaves both the instrument and the shared data at their previous wavelength.
            Assert.Equal(1550m, App.Data.m_dCh1Wavelength);
        }

        [Fact]
        public void ASendThatFailsDropsTheLink()
        {
            App.Connect(null);
            // The device disappears after the connect, so the next tick's send is the first to
            // fail.
            App.Instrument(null, attached: "0");

            App.Tick();

            Assert.False(App.Comm.Connected);
            Assert.True(App.Said("Unexpected Communication Failure"));
            Assert.Equal("Not Connected", App.Ui(() => App.Get<StatusBarPanel>("sbStatusText").Text));
        }

        [Fact]
        public void ALinkLostWhileTheSettingsAreReadAgainLeavesPollingRunning()
        {
            App.Connect(null);
            // FOO? leaves an error pending, as the status bar then shows, before the link goes
            // away.
            App.Ask("FOO?");
            App.Tick();
            Assert.Equal("ERR: Undefined command FOO", App.Ui(() => App.Get<StatusBarPanel>("sbErrors").Text));
            App.Instrument(null, attached: "0");

            App.Tick();

            Assert.False(App.Comm.Connected);
            // This test takes a clear busy flag after the failed tick as the sign that polling is
            // still running.
            Assert.False(App.Ui(() => App.Get<bool>("m_bBusy")));
        }

        [Fact]
        public void TheCommunicationThreadHandsAQuerysReplyToItsReader()
        {
            App.Connect(null);
            CCommunicationThread thread = App.Get<CCommunicationThread>("m_myCommThread");
            string idn = "PELREVAN 2936-R 1.0.2 06/15/2026 12345";

            // A reader that waits while the link holds the query back, so the reply comes later.
            string waited = "";
            Task<int> reader;
            // Holding the link's lock keeps the comm thread from finishing the query. The reader
            // starts inside the lock, and the 200 ms sleep lets it be waiting already when the
            // lock is released.
            lock (App.Comm)
            {
                thread.SendCommand("*IDN?");
                App.WaitFor(() => thread.m_nMode == 3);
                reader = Task.Run(() => thread.ReadResponse(ref waited));
                Thread.Sleep(200);
            }
            Assert.True(reader.Wait(5000));
            Assert.Equal(idn, waited);

            // A reader that comes once the reply is in.
            string late = "";
            thread.SendCommand("*IDN?");
            // Waiting for an unread reply before reading takes the path where the reply is already
            // stored; ReadResponse returns 0 there.
            App.WaitFor(() => thread.m_nUnreadResponses > 0);
            Assert.Equal(0, thread.ReadResponse(ref late));
            Assert.Equal(idn, late);
        }
    }
}
