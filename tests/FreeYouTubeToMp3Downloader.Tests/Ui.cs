using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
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

        /// <summary>
        /// Ribbon Add URL with the link typed into the input box; every other dialog gets the answer given.
        /// The captions of those other dialogs are returned.
        /// </summary>
        public static List<string> AddLink(Form1 form, string url, DialogResult otherDialogs = DialogResult.OK)
        {
            List<string> seen = Answer(f =>
            {
                TextBox box = f.Controls.OfType<TextBox>().FirstOrDefault();
                if (box == null) return otherDialogs;
                box.Text = url;
                return DialogResult.OK;
            });
            Ribbon(form, 9001);
            StopAnswering();
            return seen.Where(c => c != "Add YouTube URL").ToList();
        }

        /// <summary>Points the form (Manual proxy) and the default proxy (thumbnails, media) at the test's video site.</summary>
        public static void UseVideoSite(Form1 form, VideoSite.VideoSiteServer site)
        {
            System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy("127.0.0.1", site.Port);
            Get<ComboBox>(form, "cboProxy").SelectedIndex = 2;
            Get<TextBox>(form, "txtProxyAddress").Text = "127.0.0.1";
            Get<TextBox>(form, "txtProxyPort").Text = site.Port.ToString();
            Get<TextBox>(form, "txtProxyUsername").Text = "someone";
        }

        /// <summary>Writes a video folder of a video site library: info.txt (title, upload date) and a blank thumbnail.</summary>
        public static void WriteLibraryVideo(string library, string id, string title, string date)
        {
            string dir = Path.Combine(library, "videos", id);
            Directory.CreateDirectory(dir);
            File.WriteAllLines(Path.Combine(dir, "info.txt"), new[] { title, date });
            using (Bitmap thumb = new Bitmap(120, 90))
            {
                thumb.Save(Path.Combine(dir, "thumb.jpg"), ImageFormat.Jpeg);
            }
        }

        public static AxXtremeSuiteControls.AxListBox VideoList(Form1 form)
        {
            return Get<AxXtremeSuiteControls.AxListBox>(form, "lstVideos");
        }

        /// <summary>The text of a row of the video list, as the user sees it.</summary>
        public static string Row(Form1 form, int i)
        {
            return VideoList(form).get_List(i);
        }

        public static string[] Rows(Form1 form)
        {
            AxXtremeSuiteControls.AxListBox list = VideoList(form);
            return Enumerable.Range(0, list.ListCount).Select(i => list.get_List(i)).ToArray();
        }
    }
}
