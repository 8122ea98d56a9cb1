using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PMWinApp.Tests
{
    /// <summary>
    /// Runs the program through its own frmMain.Main on a thread of its own, against the usbdll
    /// stand-in, and drives the main window on that thread. Message boxes are closed as they
    /// appear, and their texts are kept in Messages.
    /// </summary>
    static class App
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static frmMain Form;
        public static Thread MainThread;
        public static readonly List<string> Messages = new List<string>();
        static readonly Thread s_watcher = new Thread(CloseMessageBoxes) { IsBackground = true };

        public static CInstrumentCommInstance Comm { get { return new CInstrumentComm().GetInstance(); } }
        public static CDataInstance Data { get { return new CData().GetInstance(); } }

        /// <summary>
        /// Starts the program unless it runs, with the stand-in's default instrument, and waits
        /// for its first tick, which connects.
        /// </summary>
        public static frmMain Start()
        {
            if (MainThread != null && MainThread.IsAlive)
                return Form;
            Instrument(null);
            if (!s_watcher.IsAlive)
                s_watcher.Start();
            Form = null;
            MainThread = new Thread(() => typeof(frmMain).GetMethod("Main", Any).Invoke(null, null));
            MainThread.SetApartmentState(ApartmentState.STA);
            MainThread.Start();
            Form = WaitFor(() => Application.OpenForms.OfType<frmMain>().FirstOrDefault(f => f.IsHandleCreated));
            WaitFor(() => Ui(() => !Get<bool>("m_bFirstTime") && !Get<bool>("m_bBusy")));
            // From here on the tests run each tick themselves, so that none runs amid another.
            Ui(() => Get<System.Timers.Timer>("timerClock").Enabled = false);
            return Form;
        }

        /// <summary>
        /// Starts the program, then connects anew to the instrument that the stand-in's settings
        /// describe (null for its defaults) and runs the first poll.
        /// </summary>
        public static void Connect(string idn, string powerA = null, string powerB = null)
        {
            Start();
            Ui(() => Call("Disconnect"));
            Instrument(idn, powerA, powerB);
            Ui(() => Call("Connect"));
            Tick();
        }

        public static void Instrument(string idn, string powerA = null, string powerB = null, string attached = null)
        {
            Environment.SetEnvironmentVariable("USBDLL_IDN", idn);
            Environment.SetEnvironmentVariable("USBDLL_POWER_A", powerA);
            Environment.SetEnvironmentVariable("USBDLL_POWER_B", powerB);
            Environment.SetEnvironmentVariable("USBDLL_ATTACHED", attached);
            lock (Messages)
                Messages.Clear();
        }

        /// <summary>One tick of the main window's clock: the poll that runs each second.</summary>
        public static void Tick()
        {
            Ui(() => Call("timerClock_Elapsed", null, null));
        }

        /// <summary>Sends a command, or a query whose reply it returns, through the program's link.</summary>
        public static string Ask(string command)
        {
            string reply = "";
            Ui(() => { Comm.SendCmd(command); Comm.ReadResp(ref reply); });
            return reply;
        }

        public static void Ui(Action action)
        {
            Form.Invoke(action);
        }

        public static T Ui<T>(Func<T> func)
        {
            return (T)Form.Invoke(func);
        }

        /// <summary>A field of the main window, or of another form.</summary>
        public static T Get<T>(string name, object owner = null)
        {
            owner = owner ?? Form;
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        public static object Call(string name, params object[] args)
        {
            return typeof(frmMain).GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(Form, args);
        }

        /// <summary>A click on a toolbar button, which flips a toggle button first.</summary>
        public static void ClickTool(string button)
        {
            Ui(() =>
            {
                ToolBarButton tool = Get<ToolBarButton>(button);
                if (tool.Style == ToolBarButtonStyle.ToggleButton)
                    tool.Pushed = !tool.Pushed;
                Call("ToolBar_ButtonClick", Get<ToolBar>("ToolBar"), new ToolBarButtonClickEventArgs(tool));
            });
        }

        /// <summary>Chooses File > Exit and waits for Main to return.</summary>
        public static void Exit()
        {
            if (MainThread == null || !MainThread.IsAlive)
                return;
            Ui(() => Get<MenuItem>("menuFileExit").PerformClick());
            Assert.True(MainThread.Join(20000));
        }

        /// <summary>The open form of type T, once it has shown.</summary>
        public static T Open<T>() where T : Form
        {
            return WaitFor(() => Ui(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible)));
        }

        /// <summary>Whether another thread can take the link's lock, as the comm thread does.</summary>
        public static bool FreeForOtherThreads(object link)
        {
            return System.Threading.Tasks.Task.Run(() =>
            {
                if (!Monitor.TryEnter(link, 1000))
                    return false;
                Monitor.Exit(link);
                return true;
            }).Result;
        }

        public static bool Said(string text)
        {
            lock (Messages)
                return Messages.Any(m => m.Contains(text));
        }

        public static T WaitFor<T>(Func<T> probe)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (true)
            {
                T value = probe();
                if (!EqualityComparer<T>.Default.Equals(value, default(T)))
                    return value;
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(20);
            }
        }

        // Mono's message box is a form of its own, with its text in msgbox_text.
        static void CloseMessageBoxes()
        {
            while (true)
            {
                Thread.Sleep(20);
                try
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (box.GetType().Name != "MessageBoxForm" || !box.IsHandleCreated || !box.Visible)
                            continue;
                        lock (Messages)
                            Messages.Add((string)box.GetType().GetField("msgbox_text", Any).GetValue(box));
                        box.Invoke(new Action(box.Close));
                    }
                }
                catch (Exception)
                {
                    // The set of open forms changed while it was read; the next pass sees it again.
                }
            }
        }
    }
}
