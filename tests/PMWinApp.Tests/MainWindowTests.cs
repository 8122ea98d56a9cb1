/*
 * Drives the running main window through the App helper and checks what a user sees. On start it
 * checks the title, icon, menus, toolbar and status bar. It then covers the View menu hiding and
 * showing the toolbar and status bar, the About box with the connected instrument's identity,
 * shutdown through File Exit, and the traffic log written while connecting. Each test begins with
 * App.Start or App.Connect. Assertions on live controls sit inside App.Ui calls, while checks on
 * the closed form, the link and the thread come after App.Exit, outside it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace PMWinApp.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void MainWindowOpensWithItsResourcesAndSettings()
        {
            frmMain form = App.Start();

            App.Ui(() =>
            {
                Assert.StartsWith("Pelrevan Optical Power Meter Application", form.Text);
                Assert.NotNull(form.Icon);
                // Menu texts keep the ampersand that marks each item's access key, so the expected
                // strings must include it.
                Assert.Equal(new[] { "&File", "&View", "&Tools", "&Help" }, form.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
                ToolBar toolBar = App.Get<ToolBar>("ToolBar");
                // The image list is counted apart from the buttons: 14 images are expected against
                // 9 buttons.
                Assert.Equal(9, toolBar.Buttons.Count);
                Assert.Equal(14, toolBar.ImageList.Images.Count);
                Assert.True(App.Get<ToolBarButton>("toolDemo").Visible);
                Assert.True(App.Get<Panel>("frmChannel1").Visible && App.Get<Panel>("frmChannel2").Visible);
                // The panel is compared with today's short date in the current culture, so a run
                // that crosses midnight between start and check can fail.
                Assert.Equal(DateTime.Now.ToShortDateString(), App.Get<StatusBarPanel>("sbDate").Text);
                Assert.NotEqual("time", App.Get<StatusBarPanel>("sbTime").Text);
            });
        }

        [Theory]
        [InlineData("menuViewToolbar", "ToolBar")]
        [InlineData("menuViewStatus", "StatusBar")]
        public void ViewMenuHidesAndShowsABarAndResizesTheWindow(string menu, string bar)
        {
            frmMain form = App.Start();
            App.Ui(() =>
            {
                // The height is read before the first click so that both toggles are measured
                // against it. Hiding the bar must shrink the form by exactly the bar's height, and
                // showing it again must restore the starting height.
                int height = form.Height;
                Control control = App.Get<Control>(bar);

                App.Get<MenuItem>(menu).PerformClick();
                Assert.False(control.Visible);
                Assert.Equal(height - control.Height, form.Height);

                App.Get<MenuItem>(menu).PerformClick();
                Assert.True(control.Visible);
                Assert.Equal(height, form.Height);
            });
        }

        [Fact]
        public void HelpAboutAndTheToolbarsHelpShowTheInstrumentsIdentity()
        {
            App.Connect(null);

            App.Ui(() => App.Get<MenuItem>("menuHelpAbout").PerformClick());
            frmAbout about = App.Open<frmAbout>();
            App.Ui(() =>
            {
                Assert.Equal("Pelrevan Optical Power Meter Application", App.Get<Label>("labelProduct", about).Text);
                string identity = App.Get<Label>("labelInstrument", about).Text;
                Assert.Contains("Model: 2936-R", identity);
                Assert.Contains("Firmware Version: 1.0.2", identity);
                Assert.Contains("Firmware Date: 06/15/2026", identity);
                Assert.Contains("Serial Number: 12345", identity);
                // Clicking OK must both close and dispose the box.
                App.Get<Button>("btnOK", about).PerformClick();
                Assert.True(about.IsDisposed);
            });

            // The same box must also open from the toolbar's help button; it is then closed
            // directly because its contents were already checked.
            App.ClickTool("toolHelp");
            about = App.Open<frmAbout>();
            App.Ui(() => about.Close());
        }

        [Fact]
        public void FileExitDisconnectsClosesTheWindowAndStopsTheCommunicationThread()
        {
            App.Connect(null);
            frmMain form = App.Form;
            // The thread is captured before exit so that it can still be joined after the form is
            // disposed.
            Thread commThread = App.Get<Thread>("m_myCommThreadInstance");

            App.Exit();

            Assert.False(App.Comm.Connected);
            Assert.True(form.IsDisposed);
            // Join(5000) returns true only if the thread ends within five seconds.
            Assert.True(commThread.Join(5000));
            // A deliberate shutdown of the link must not be reported as a communication failure.
            Assert.False(App.Said("Unexpected Communication Failure"));
        }

        [Fact]
        public void TrafficLogRecordsEachCommandAndReply()
        {
            App.Start();
            // The log's path is a Windows one; here it is a file of that name in the working folder.
            string log = Path.Combine(Environment.CurrentDirectory, "C:\\Temp\\PM_Log.log");
            // Reading starts at the log's length from before connecting, so only lines from this
            // connect are checked. For example, a 500-byte log is read from byte 500, and a
            // missing log is read from 0.
            long start = File.Exists(log) ? new FileInfo(log).Length : 0;

            App.Connect(null);

            using (FileStream stream = File.OpenRead(log))
            {
                stream.Position = start;
                string written = new StreamReader(stream).ReadToEnd();
                Assert.Contains("- ADDR 01 - ********** New Connection ADDR 01 ***********", written);
                Assert.Contains("- ADDR 01 - *IDN?", written);
                Assert.Contains("- ADDR 01 - Response = \"PELREVAN 2936-R 1.0.2 06/15/2026 12345\" nRet= 0, count= 40", written);
            }
        }
    }
}
