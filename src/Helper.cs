/*
 * Static helpers for text, a proxy-aware page download, scrapers, a thumbnail fetch and resize,
 * and Windows startup, process and shutdown calls. The scrapers cut the title, upload date,
 * playlist id and video ids out of page HTML by fixed markup, using Between. They work on the text
 * DownloadWebPage returns and keep no state, so any of them can be called alone. Each scraper
 * gives "" when its markup is absent.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Windows.Forms;
using Microsoft.Win32;

namespace FreeYouTubeToMp3Downloader
{
    /// <summary>
    /// Small text, web and system helpers used by the form and the downloader.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Both a and b are evaluated before the call, unlike the ?: operator, so side effects or
        /// null dereferences in either argument always run.
        /// </summary>
        public static T iif<T>(bool condition, T a, T b)
        {
            return condition ? a : b;
        }

        public static bool isValidUrl(string url)
        {
            Uri uri;
            // Only absolute http and https URLs pass: a host name without a scheme fails TryCreate
            // as absolute, and an ftp URL fails the scheme test.
            return Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Splits on a whole string; empty parts are kept.
        /// </summary>
        public static string[] Split(string text, string separator)
        {
            return text.Split(new string[] { separator }, StringSplitOptions.None);
        }

        public static string space(int n)
        {
            return new string(' ', n);
        }

        public static string Chr(int code)
        {
            // In an unchecked context the cast keeps only the low 16 bits, so 65 gives "A" and so
            // does 65601.
            return ((char)code).ToString();
        }

        public static void WriteToLog(string text, string file)
        {
            File.AppendAllText(file, text + Environment.NewLine);
        }

        /// <summary>
        /// Returns the page at url, or "" on any failure. proxyType: 0 no proxy, 1 the system's
        /// proxy, 2 the given address and port with the given credentials.
        /// </summary>
        public static string DownloadWebPage(string url, string address, string port, string user, string password, int proxyType)
        {
            // Every exception, including a non-numeric port in Convert.ToInt32, becomes "", so the
            // caller cannot tell a failed download from an empty page.
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    if (proxyType == 1)
                        client.Proxy = WebRequest.DefaultWebProxy;
                    else if (proxyType == 2)
                    {
                        WebProxy proxy = new WebProxy(address, Convert.ToInt32(port));
                        proxy.Credentials = new NetworkCredential(user, password);
                        client.Proxy = proxy;
                    }
                    else
                        client.Proxy = null;
                    return client.DownloadString(url);
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Text between start and the next end after it, or "" when start is not found.
        /// </summary>
        private static string Between(string source, string start, string end)
        {
            // Example: with source "a<b>c</b>", start "<b>" and end "</", start is found at 1 and
            // the value begins at 4. End is found at 5, so "c" is returned. A missing end also
            // gives "".
            int i = source.IndexOf(start);
            if (i < 0) return "";
            i += start.Length;
            int j = source.IndexOf(end, i);
            return j < 0 ? "" : source.Substring(i, j - i);
        }

        public static string GetTitle(string source)
        {
            return HttpUtility.HtmlDecode(Between(source, "<meta name=\"title\" content=\"", "\""));
        }

        public static string GetUploadDate(string source)
        {
            // The text runs from the id attribute to the next "</", so it still holds the rest of
            // the opening tag up to '>'. The next line cuts that off. With no id, text is "",
            // IndexOf gives -1 and Substring(0) keeps "".
            string text = Between(source, "id=\"eow-date\"", "</");
            return HttpUtility.HtmlDecode(text.Substring(text.IndexOf('>') + 1).Trim());
        }

        public static bool IsDate(string text)
        {
            DateTime date;
            return DateTime.TryParse(text, out date);
        }

        public static string GetPlayListTitle(string source)
        {
            return GetTitle(source);
        }

        public static string GetPlaylistIDFromSource(string source)
        {
            return Between(source, "data-full-list-id=\"", "\"");
        }

        /// <summary>
        /// The ids of the playlist's videos in page order, each followed by "\n\r". Only links
        /// that carry the playlist's own id are counted.
        /// </summary>
        public static string GetPlaylistVideos(string source, string listId)
        {
            // A link counts only when "&amp;list=" + listId + "&" starts inside that same href.
            // The trailing "&" keeps PL1 from matching PL12, and a link whose list parameter comes
            // last is skipped.
            StringBuilder result = new StringBuilder();
            string mark = "href=\"/watch?v=";
            int i = source.IndexOf(mark);
            while (i >= 0)
            {
                i += mark.Length;
                int j = source.IndexOf("&amp;list=" + listId + "&", i);
                int end = source.IndexOf("\"", i);
                // end is this href's closing quote. Requiring j before it stops a match in a later
                // link from being used, and a missing quote (end -1) rejects the link.
                if (j > i && j < end)
                {
                    string id = source.Substring(i, j - i);
                    if (result.ToString().IndexOf(id + "\n\r") < 0) result.Append(id + "\n\r");
                }
                i = source.IndexOf(mark, i);
            }
            return result.ToString();
        }

        public static bool GetVideoThumbnail(string videoId, string file)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Proxy = WebRequest.DefaultWebProxy;
                    client.DownloadFile("http://i.ytimg.com/vi/" + videoId + "/default.jpg", file);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static Bitmap ResizeImage(Image image, Size size, bool keepAspect)
        {
            int width = size.Width;
            int height = size.Height;
            if (keepAspect)
            {
                // Example: a 320x180 image fitted into 120x90 gives ratio min(0.375, 0.5) = 0.375,
                // so 120x67 after truncation. The result is not padded to size, and Math.Max keeps
                // a side from reaching 0.
                float ratio = Math.Min((float)size.Width / image.Width, (float)size.Height / image.Height);
                width = Math.Max(1, (int)(image.Width * ratio));
                height = Math.Max(1, (int)(image.Height * ratio));
            }
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, 0, 0, width, height);
            }
            return bitmap;
        }

        public static void LoadOnWindowsStartup(string app, bool on)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
            {
                // The Run value named app holds the exe path, so Windows starts the program at
                // this user's logon. DeleteValue with false does not throw when the value is
                // absent.
                if (on)
                    key.SetValue(app, Application.ExecutablePath);
                else
                    key.DeleteValue(app, false);
            }
        }

        public static void FindAndKillProcess(string name)
        {
            // name excludes the .exe extension. A process that has exited or cannot be killed is
            // skipped, and the loop does not wait for any process to end.
            foreach (Process process in Process.GetProcessesByName(name))
            {
                try
                {
                    process.Kill();
                }
                catch (Exception)
                {
                }
            }
        }

        public static void ShutDownComputer()
        {
            Process.Start("shutdown.exe", "/s /t 0");
        }
    }
}
