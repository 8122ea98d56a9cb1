using System;
using System.Collections;
using System.IO;
using System.Configuration.Install;
using WinDriverSetup;
using Xunit;

namespace PMWinApp.Tests
{
    /// <summary>
    /// Runs InstallerWinDriver against the USB_Drivers stand-in that the build copies beside it,
    /// with that folder on PATH, where Mono finds wdreg.exe.
    /// </summary>
    public class InstallerWinDriverTests
    {
        static readonly string Drivers = Path.Combine(Path.GetDirectoryName(typeof(InstallerWinDriver).Assembly.Location), "USB_Drivers");
        /// <summary>
        /// Logs[0] receives the windrvr6.inf result and Logs[1] the PelrevanPwrMtr.inf result; the
        /// tests index them in that order.
        /// </summary>
        static readonly string[] Logs = { Path.Combine(Drivers, "WinDriver.log"), Path.Combine(Drivers, "LanvonixPwrMtr.log") };

        static void Install()
        {
            // Old logs are deleted first so that each assertion sees only this run's output;
            // File.Delete does nothing when a log is absent.
            foreach (string log in Logs)
                File.Delete(log);
            // Prepending the folder makes its wdreg.exe come before any other on PATH.
            Environment.SetEnvironmentVariable("PATH", Drivers + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

            new InstallerWinDriver().Install(new Hashtable());
        }

        [Fact]
        public void InstallRegistersBothDrivers()
        {
            Install();

            Assert.Contains("windrvr6.inf: driver installed", File.ReadAllText(Logs[0]));
            Assert.Contains("PelrevanPwrMtr.inf: driver installed", File.ReadAllText(Logs[1]));
        }

        [Fact]
        public void InstallFailsWhenADriverFailsToRegister()
        {
            string inf = Path.Combine(Drivers, "PelrevanPwrMtr.inf");
            // Moving the INF aside makes its registration fail. The finally block puts it back so
            // that later tests find it.
            File.Move(inf, inf + ".away");
            try
            {
                Assert.Throws<InstallException>(() => Install());
                Assert.Contains("PelrevanPwrMtr.inf: missing", File.ReadAllText(Logs[1]));
            }
            finally
            {
                File.Move(inf + ".away", inf);
            }
        }

        [Fact]
        public void UninstallRemovesBothDriverLogs()
        {
            Install();

            new InstallerWinDriver().Uninstall(new Hashtable());

            Assert.False(File.Exists(Logs[0]));
            Assert.False(File.Exists(Logs[1]));
        }
    }
}
