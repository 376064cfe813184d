using Autodesk.Fabrication;
using BraleVel.API;
using BraleVel.Modules;
using BraleVel.Utils;
using PlatformServer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BraleVel.Tests
{
    /// <summary>
    /// Runs the add-in as the host does, on one UI thread, against a fresh platform replacement
    /// and a fresh copy of the host runner's sample. Modal dialogs are answered by a timer on the
    /// UI thread: by Answer when it handles them, else by the form's OK or Yes button.
    /// </summary>
    public static class Session
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "bralevel-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly string Repo = FindRepo();
        public static readonly List<string> Messages = new List<string>();
        public static Func<Form, bool> Answer;
        public static Server Server;
        public static string JobFile;
        private static Control invoker;

        public static MainForm MainForm => AppProvider.MainForm;

        /// <summary>
        /// A fresh platform (unless keepServer) and sample, then the add-in's start as the host
        /// calls it. change edits the host data before the start.
        /// </summary>
        public static void Start(Action change = null, bool keepServer = false)
        {
            if (invoker == null)
            {
                StartUiThread();
            }
            Run(() => MainForm?.Close());
            if (!keepServer)
            {
                Server?.Stop();
                Server = new Server(Path.Combine(Repo, "stubs", "PlatformServer", "platform.json"), Path.Combine(Root, "outbox" + DateTime.Now.Ticks));
                Server.Start(0);
                ApiClient.RootApiPath = Server.BaseUrl;
                JobFile = Path.Combine(Root, "job" + DateTime.Now.Ticks + ".json");
                File.Copy(Path.Combine(Repo, "stubs", "Autodesk.Fabrication", "sample.json"), JobFile);
            }
            Host.Load(JobFile);
            change?.Invoke();
            Messages.Clear();
            Answer = null;
            Run(() => new AddIn().Execute());
        }

        public static void Run(Action action)
        {
            invoker.Invoke(action);
        }

        public static T Run<T>(Func<T> function)
        {
            return (T)invoker.Invoke(function);
        }

        public static T Show<T>(ModuleType moduleType) where T : BaseModule
        {
            return Run(() =>
            {
                MainForm.ViewModel.SelectModule(moduleType);
                return (T)MainForm.CurrentModule;
            });
        }

        /// <summary>
        /// Clicks a button of a module or form, found by its field name or its text.
        /// </summary>
        public static void Click(Control owner, string nameOrText)
        {
            Run(() => Find<Button>(owner, nameOrText).PerformClick());
        }

        public static T Find<T>(Control owner, string nameOrText) where T : Control
        {
            FieldInfo field = owner.GetType().GetField(nameOrText, BindingFlags.Instance | BindingFlags.NonPublic);
            return field != null ? (T)field.GetValue(owner) : All(owner).OfType<T>().First(x => x.Text.Replace("&", "") == nameOrText);
        }

        public static void WaitFor(Func<bool> condition)
        {
            for (DateTime end = DateTime.Now.AddSeconds(60); !Run(condition); Thread.Sleep(100))
            {
                Assert.True(DateTime.Now < end, "Timed out; messages: " + string.Join(" | ", Messages));
            }
        }

        /// <summary>
        /// The test run's own AppData with the saved login, and the UI thread with its message loop.
        /// </summary>
        private static void StartUiThread()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Directory.CreateDirectory(Path.Combine(Root, "config", "GARRAREN"));
            File.Copy(Path.Combine(Repo, "stubs", "PlatformServer", "LocalSettings.json"), Path.Combine(Root, "config", "GARRAREN", "LocalSettings.json"));
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                invoker = new Control();
                invoker.CreateControl();
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (sender, e) => AnswerDialogs();
                timer.Start();
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
        }

        private static IEnumerable<Control> All(Control owner)
        {
            return owner.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        private static void AnswerDialogs()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(x => x.Modal).ToList())
            {
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                Messages.Add(text != null ? (string)text.GetValue(form) : form.Text);
                if (Answer == null || !Answer(form))
                {
                    All(form).OfType<Button>().First(x => x.Text.Replace("&", "") == "OK" || x.Text.Replace("&", "") == "Yes").PerformClick();
                }
            }
        }

        private static string FindRepo()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "BraleVel.slnx")))
            {
                folder = Path.GetDirectoryName(folder);
            }
            return folder;
        }
    }
}
