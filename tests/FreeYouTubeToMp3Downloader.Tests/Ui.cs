using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FreeYouTubeToMp3Downloader;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FreeYouTubeToMp3Downloader.Tests
{
    /// <summary>
    /// Drives the program's window as a user would: pumps its message loop, answers its dialogs, clicks its
    /// controls (raising the events the designer wired), and reads its private controls.
    /// </summary>
    public static class Ui
    {
        public const string App = "Free YouTube to Mp3 Downloader";
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Pumps the message loop until the condition holds; false when the time runs out.</summary>
        public static bool Pump(Func<bool> until, int ms = 30000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!until())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Answers every modal dialog that opens while it runs: the function gets the dialog and gives the button
        /// to press. The captions of the dialogs seen are kept in the list returned.
        /// </summary>
        public static List<string> Answer(Func<Form, DialogResult> answer)
        {
            List<string> seen = new List<string>();
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.Modal && f.Visible && !f.IsDisposed && f.Tag as string != "answered")
                    {
                        f.Tag = "answered";
                        seen.Add(f.Text);
                        f.DialogResult = answer(f);
                    }
                }
            };
            timer.Start();
            answerers.Add(timer);
            return seen;
        }

        private static readonly List<Timer> answerers = new List<Timer>();

        public static void StopAnswering()
        {
            foreach (Timer t in answerers) t.Dispose();
            answerers.Clear();
        }

        public static T Get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        /// <summary>Raises a field-like event of a control as the control itself would.</summary>
        public static void Raise(object control, string eventName, object args)
        {
            Delegate d = Get<Delegate>(control, eventName);
            if (d != null) d.DynamicInvoke(control, args);
        }

        /// <summary>Clicks a ribbon button or menu item by its command id.</summary>
        public static void Ribbon(Form1 form, int id)
        {
            Raise(form.CommandBars, "Execute", new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent(new XtremeCommandBars.CommandBarControl { Id = id }));
        }

        public static void Click(Form1 form, string pushButton)
        {
            Raise(Get<AxXtremeSuiteControls.AxPushButton>(form, pushButton), "ClickEvent", EventArgs.Empty);
        }

        /// <summary>A new start: the program's settings are removed first, then the window opens and loads.</summary>
        public static Form1 Open(bool clearSettings = true)
        {
            if (clearSettings) Registry.CurrentUser.DeleteSubKeyTree("Software\\" + App, false);
            Form1 form = new Form1();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static void Close(Form1 form)
        {
            StopAnswering();
            form.Dispose();
            Application.DoEvents();
        }

        public static string Temp(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "fytm-tests", name);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
