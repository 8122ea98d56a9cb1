using System;
using System.Collections;
using System.Configuration.Install;
using System.Reflection;
using System.IO;
using System.Text;
using System.Diagnostics;

namespace WinDriverSetup
{
    [System.ComponentModel.RunInstaller(true)]
    public class InstallerWinDriver : Installer
    {
        private const string m_kstrUSBDrivers = "USB_Drivers";
        private const string m_kstrWDRegExe = "wdreg.exe";
        private const string m_kstrWinDriverLog = "WinDriver.log";
        private const string m_kstrLanvonixPwrMtrLog = "LanvonixPwrMtr.log";

        private System.ComponentModel.Container components = null;
        
        private string m_strAppFolder;
        StringBuilder m_sbWinDriverPath;

        public InstallerWinDriver()
            : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The installer assembly's own folder is the starting point for finding the bundled
            // driver folder, so the driver folder has to sit beside it or one level up.
            m_strAppFolder = Assembly.GetExecutingAssembly().Location;
            int iPos = m_strAppFolder.LastIndexOf(Path.DirectorySeparatorChar) + 1;
            // Remove keeps everything up to and including the last separator, so m_strAppFolder
            // always ends with a separator and the folder name can be appended directly.
            m_strAppFolder = m_strAppFolder.Remove(iPos);
            m_sbWinDriverPath = new StringBuilder(m_strAppFolder);
            m_sbWinDriverPath.Append(m_kstrUSBDrivers);

            if (false == Directory.Exists(m_sbWinDriverPath.ToString()))
            {
                // Searching backwards from iPos-2 skips the trailing separator, so this trims one
                // more folder: with C:\App\bin\ it keeps C:\App\ and looks for C:\App\USB_Drivers
                // instead.
                iPos = m_strAppFolder.LastIndexOf(Path.DirectorySeparatorChar, iPos-2) + 1;
                m_strAppFolder = m_strAppFolder.Remove(iPos);
                m_sbWinDriverPath.Remove(0, m_sbWinDriverPath.Length);
                m_sbWinDriverPath.AppendFormat("{0}{1}", m_strAppFolder, m_kstrUSBDrivers);
            }
        }

        /// Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        public override void Install(IDictionary savedState)
        {
            base.Install(savedState);
            StringBuilder sbArguments = new StringBuilder(80);

            sbArguments.AppendFormat("-inf windrvr6.inf -silent -log {0} install", m_kstrWinDriverLog);
            
            Process procObj = new Process();
            // wdreg.exe and the .inf files are named without a path, so the working directory must
            // be the driver folder for both runs.
            procObj.StartInfo.WorkingDirectory = m_sbWinDriverPath.ToString();
            procObj.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            procObj.StartInfo.FileName = m_kstrWDRegExe;
            procObj.StartInfo.Arguments = sbArguments.ToString();
            // Each registration is waited for, and one that fails fails the install.
            procObj.Start();
            procObj.WaitForExit();
            int nExitCode = procObj.ExitCode;
            procObj.Dispose();
            if (nExitCode != 0)
            {
                throw new InstallException(m_kstrWDRegExe + " " + sbArguments.ToString() + " failed with exit code " + nExitCode);
            }

            sbArguments.Remove(0, sbArguments.Length);
            sbArguments.AppendFormat("-inf PelrevanPwrMtr.inf -silent -log {0} install", m_kstrLanvonixPwrMtrLog);

            Process procObj2 = new Process();
            procObj2.StartInfo.WorkingDirectory = m_sbWinDriverPath.ToString();
            procObj2.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            procObj2.StartInfo.FileName = m_kstrWDRegExe;
            procObj2.StartInfo.Arguments = sbArguments.ToString();
            procObj2.Start();
            procObj2.WaitForExit();
            nExitCode = procObj2.ExitCode;
            procObj2.Dispose();
            if (nExitCode != 0)
            {
                throw new InstallException(m_kstrWDRegExe + " " + sbArguments.ToString() + " failed with exit code " + nExitCode);
            }
        }

        public override void Uninstall(IDictionary savedState)
        {
            base.Uninstall(savedState);

            // m_sbWinDriverPath has no trailing separator, so each log name is joined with one.
            StringBuilder sbLogPath = new StringBuilder(m_sbWinDriverPath.ToString());
            sbLogPath.AppendFormat("{0}{1}", Path.DirectorySeparatorChar, m_kstrWinDriverLog);
            File.Delete(sbLogPath.ToString());
            sbLogPath.Remove(0, sbLogPath.Length);
            sbLogPath.AppendFormat("{0}{1}{2}", m_sbWinDriverPath.ToString(), Path.DirectorySeparatorChar, m_kstrLanvonixPwrMtrLog);
            File.Delete(sbLogPath.ToString());
        }
    }
}
