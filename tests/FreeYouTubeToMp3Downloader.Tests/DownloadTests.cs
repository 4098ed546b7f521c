/*
 * Tests downloading, both through Form1 (queue limit, pause and resume, removal, refused clear or
 * close, format lookup, playlists) and through FileDownloader on its own. A library built lazily
 * once and extended with extra clips is served by a fresh VideoSite.VideoSiteServer for each test
 * instance. For finer control over the network, Proxy replaces WebRequest.DefaultWebProxy with a
 * local listener. Reply fakes media bodies and Relay forwards to the site, and both hold back data
 * until the shared release event is set. Dispose sets release so threads still held back can
 * finish, and Open records every dialog text in seen.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FreeYouTubeToMp3Downloader.Tests
{
    public class DownloadTests : IDisposable
    {
        private const string Watch = "http://www.youtube.com/watch?v=";
        /// <summary>
        /// Lazy builds the library on first access by any test instance and shares it after that.
        /// </summary>
        private static readonly Lazy<string> library = new Lazy<string>(MakeLibrary);
        private readonly VideoSite.VideoSiteServer site;
        private readonly string output = Ui.Temp("download-out");
        /// <summary>
        /// A ManualResetEvent stays set once set, so every proxy thread that later waits on it
        /// passes straight through.
        /// </summary>
        private readonly ManualResetEvent release = new ManualResetEvent(false);
        /// <summary>
        /// Filled by proxy threads, each on its own connection, so Reply adds to it under a lock.
        /// </summary>
        private readonly List<string> requests = new List<string>();
        private Form1 form;
        /// <summary>
        /// The list that Ui.Answer returns; it collects the text of each dialog the form shows.
        /// </summary>
        private List<string> seen;

        public DownloadTests()
        {
            site = new VideoSite.VideoSiteServer(library.Value, 0);
            site.Start();
        }

        public void Dispose()
        {
            // The form is closed before release is set, so no download can restart on the released
            // data. The server is disposed last.
            if (form != null) Ui.Close(form);
            release.Set();
            site.Dispose();
        }

        [Fact]
        public void RibbonDownloadStartsUpToTheLimitAndTimer2StartsTheQueuedRow()
        {
            // A limit of 2 with three links: the ribbon command must start rows 0 and 1 at once
            // and leave row 2 queued until timer2 starts it.
            Open("2", Watch + "aaaaaaaaaa1", Watch + "aaaaaaaaaa2", Watch + "aaaaaaaaaa3");
            Ui.Ribbon(form, 9003);
            Assert.Contains("Download Started...", Ui.Row(form, 0));
            Assert.Contains("Download Started...", Ui.Row(form, 1));
            Assert.Contains("'Queued'", Ui.Row(form, 2));
            Assert.True(Ui.Pump(() => Enumerable.Range(0, 3).All(i => Ui.Row(form, i).Contains("Download Completed.")), 60000));
            Same("aaaaaaaaaa1", Saved("Bars and Tone One"));
            Same("aaaaaaaaaa2", Saved("Bars and Tone Two"));
            // The third clip's title contains quotes, and each quote becomes a space: Clip
            // "aaaaaaaaaa3" is saved as "Clip  aaaaaaaaaa3 ".
            Same("aaaaaaaaaa3", Saved("Clip  aaaaaaaaaa3 "));
            Assert.Equal(3, Directory.GetFiles(output, "*.mp3").Length);
        }

        [Fact]
        public void PauseKeepsThePartialFileAndResumeMakesItWhole()
        {
            // bbbbbbbbbb1 is padded to 32 MB so it is still downloading when Pause is clicked.
            Open("3", Watch + "bbbbbbbbbb1");
            Select(0);
            Ui.Get<ToolStripMenuItem>(form, "downloadToolStripMenuItem").PerformClick();
            Assert.True(Ui.Pump(() => Downloaders().Any(d => d.IsBusy)));
            Ui.Click(form, "btnPause");
            Ui.Pump(() => false, 300);
            string file = Saved("Clip bbbbbbbbbb1");
            // The partial length is taken 300 ms after pausing. After another 1.2 s it must not
            // have grown, and it must be shorter than the full media.
            long part = File.Exists(file) ? new FileInfo(file).Length : 0;
            Ui.Pump(() => false, 1200);
            Assert.Contains("'Paused'", Ui.Row(form, 0));
            Assert.Equal("Resume", Ui.Get<AxXtremeSuiteControls.AxPushButton>(form, "btnPause").Caption);
            Assert.Equal(part, File.Exists(file) ? new FileInfo(file).Length : 0);
            Assert.True(part < Media("bbbbbbbbbb1").Length);
            Ui.Click(form, "btnPause");
            Assert.True(Ui.Pump(() => Ui.Row(form, 0).Contains("Download Completed."), 60000));
            // After Resume, the saved file must equal the library bytes, which shows the rest was
            // appended at the right offset.
            Same("bbbbbbbbbb1", file);
        }

        [Fact]
        public void RemoveStopsTheRowsDownloadAndKeepsTheListsAligned()
        {
            Open("3", Watch + "bbbbbbbbbb1", Watch + "bbbbbbbbbb2", Watch + "aaaaaaaaaa1", Watch + "aaaaaaaaaa2");
            // Relay stalls each response after its first megabyte, so rows 0 and 1 stay
            // mid-download (a bold percentage) until release is set.
            Proxy(Relay);
            Ui.Get<System.Windows.Forms.Timer>(form, "timer2").Interval = 50;
            Select(0);
            Ui.Click(form, "btnDownload");
            Select(1);
            Ui.Click(form, "btnDownload");
            Assert.True(Ui.Pump(() => Regex.IsMatch(Ui.Row(form, 0), @">\d+%</Bold>") && Regex.IsMatch(Ui.Row(form, 1), @">\d+%</Bold>")));
            // Removes rows 0 and 1 with the button. Row 1 of the remaining two (aaaaaaaaaa2) is
            // then removed with the menu, leaving only aaaaaaaaaa1.
            Select(0, 1);
            Ui.Click(form, "btnRemove");
            Select(1);
            Ui.Get<ToolStripMenuItem>(form, "removeToolStripMenuItem").PerformClick();
            Ui.Pump(() => false, 1000);
            Assert.Empty(Directory.GetFiles(output));
            Assert.Empty(Downloaders());
            Assert.Contains("Bars and Tone One", Ui.Row(form, 0));
            Assert.Contains("Ready for download", Ui.Row(form, 0));
            Assert.Equal(Watch + "aaaaaaaaaa1", Ui.Get<ListBox>(form, "lstURLs").Items[0]);
            Assert.Equal("Bars and Tone One", Ui.Get<ListBox>(form, "lstLongTitle").Items[0]);
            Assert.Equal("Bars and Tone One", Ui.Get<List<Tags>>(form, "mTags")[0].Title);
            // All six lists must hold one entry each, and the checks above show they still
            // describe the same video, with no partial files or downloaders left.
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, Counts());
        }

        [Fact]
        public void ClearAndCloseAreRefusedWhileADownloadStarts()
        {
            Open("3", Watch + "aaaaaaaaaa1");
            // The listener is started but never accepts, so requests through it as the form's
            // proxy hang until Stop closes it.
            TcpListener mute = new TcpListener(IPAddress.Loopback, 0);
            mute.Start();
            Ui.Get<TextBox>(form, "txtProxyPort").Text = ((IPEndPoint)mute.LocalEndpoint).Port.ToString();
            Ui.Ribbon(form, 9003);
            Ui.Ribbon(form, 9002);
            form.Close();
            // While the start hangs, the two ribbon commands and Close must each be refused with a
            // dialog. The form stays open and the lists stay whole.
            Assert.Equal(new[] { "Cannot Clear", "Cannot Close" }, seen);
            Assert.True(form.Visible);
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, Counts());
            mute.Stop();
            Assert.True(Ui.Pump(() => Ui.Row(form, 0).Contains("Could not download.")));
            // Once the start has failed, repeating the second ribbon command empties every list
            // and shows no new dialog.
            Ui.Ribbon(form, 9002);
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, Counts());
            Assert.Equal(2, seen.Count);
        }

        [Fact]
        public void RowRemovedAboveWhileTheWorkerLooksUpFormatsKeepsTheWorkersRow()
        {
            Open("3", Watch + "aaaaaaaaaa1", Watch + "aaaaaaaaaa2");
            TcpListener mute = new TcpListener(IPAddress.Loopback, 0);
            mute.Start();
            Ui.Get<TextBox>(form, "txtProxyPort").Text = ((IPEndPoint)mute.LocalEndpoint).Port.ToString();
            // Row 1's format lookup hangs on the silent proxy while row 0 is removed above it. Its
            // failure must then land on the row now at index 0, without a dialog.
            Select(1);
            Ui.Click(form, "btnDownload");
            Select(0);
            Ui.Click(form, "btnRemove");
            mute.Stop();
            Assert.True(Ui.Pump(() => Ui.Row(form, 0).Contains("Could not download.")));
            Assert.Contains("Bars and Tone Two", Ui.Row(form, 0));
            Assert.Empty(seen);
        }

        [Fact]
        public void VideoWhosePageOffersNoFormatCouldNotDownload()
        {
            // nnnnnnnnnn1 has a page but no media file, so no downloader is created and no dialog
            // appears.
            Open("3", Watch + "nnnnnnnnnn1");
            Ui.Ribbon(form, 9003);
            Assert.True(Ui.Pump(() => Ui.Row(form, 0).Contains("Could not download.")));
            Assert.Empty(Downloaders());
            Assert.Empty(seen);
        }

        [Fact]
        public void PlaylistRowShowsWhichVideoIsDownloading()
        {
            Open("3", "http://www.youtube.com/playlist?list=PLbbbbbbbbbbbbbbb1");
            Ui.Get<System.Windows.Forms.Timer>(form, "timer2").Interval = 50;
            Ui.Ribbon(form, 9003);
            // While the first, 32 MB item downloads, the row must show its place in the playlist
            // with a percentage.
            Assert.True(Ui.Pump(() => Regex.IsMatch(Ui.Row(form, 0), @"Downloading 1 of 2 \(\d+%\)")));
            Assert.True(Ui.Pump(() => Ui.Row(form, 0).Contains("Download Completed."), 60000));
            Same("bbbbbbbbbb1", Path.Combine(output, "Clip bbbbbbbbbb1.mp4"));
            Same("aaaaaaaaaa2", Path.Combine(output, "Bars and Tone Two.mp4"));
            Assert.Equal(2, Directory.GetFiles(output, "*.mp3").Length);
        }

        [Fact]
        public void FileDownloaderPausesAndResumesFromThePartialLengthByRange()
        {
            // A 2001-byte body: the unranged request gets 2001 / 2 = 1000 bytes and then waits on
            // release, which this test never sets.
            Proxy(Reply);
            List<string> events = new List<string>();
            FileDownloader d = new FileDownloader { OutputFile = Path.Combine(output, "a.bin") };
            d.Files.Add(new FileDownloader.FileInfo("http://media/2001"));
            d.Paused += delegate { events.Add("Paused"); };
            d.Completed += delegate { events.Add("Completed " + d.IsPaused); };
            Start(d);
            Assert.True(Ui.Pump(() => d.CurrentFilePercentage() >= 49));
            // 1000 of 2001 bytes is 49.97%, and the expected value is 49.
            Assert.Equal(49, d.CurrentFilePercentage());
            d.Pause();
            Assert.True(Ui.Pump(() => events.Count == 2));
            d.Resume();
            Assert.True(Ui.Pump(() => events.Count == 3));
            // Pause raises Paused and then Completed with IsPaused true. Resume asks for Range
            // bytes=1000- and completes with IsPaused false.
            Assert.Equal(new[] { "Paused", "Completed True", "Completed False" }, events);
            Assert.Equal(new[] { "http://media/2001 ", "http://media/2001 bytes=1000-" }, requests);
            Assert.Equal(Body(2001), File.ReadAllBytes(d.OutputFile));
        }

        [Fact]
        public void FileDownloadersRunMoreThanTwoAtOnceThroughOneProxy()
        {
            // Each downloader gets half of 2000 bytes. All three reaching 50% before release shows
            // three connections are open at once through the one proxy.
            Proxy(Reply);
            FileDownloader[] all = Enumerable.Range(0, 3).Select(i => new FileDownloader { OutputFile = Path.Combine(output, i + ".bin") }).ToArray();
            foreach (FileDownloader d in all)
            {
                d.Files.Add(new FileDownloader.FileInfo("http://media/2000"));
                Start(d);
            }
            Assert.True(Ui.Pump(() => all.All(d => d.CurrentFilePercentage() == 50), 10000));
            release.Set();
            Assert.True(Ui.Pump(() => all.All(d => !d.IsBusy)));
            Assert.All(all, d => Assert.Equal(Body(2000), File.ReadAllBytes(d.OutputFile)));
        }

        [Fact]
        public void FileDownloaderStopDeletesThePartialFileAndTheFinishedOnesWhenAsked()
        {
            Proxy(Reply);
            // Runs twice on the same proxy, first keeping and then deleting finished files.
            // release is never set here, so the second file always stalls at half.
            foreach (bool finishedToo in new[] { false, true })
            {
                bool completed = false;
                FileDownloader d = new FileDownloader { LocalDirectory = output + "/" };
                // The path contains now, so all 100 bytes arrive at once and the first file
                // finishes as a.bin. The second file is saved under its last URL segment, 2000.
                d.Files.Add(new FileDownloader.FileInfo("http://media/now/100", "a.bin"));
                d.Files.Add(new FileDownloader.FileInfo("http://media/2000"));
                d.Completed += delegate { completed = true; };
                Start(d);
                Assert.True(Ui.Pump(() => d.CurrentFile == d.Files[1] && d.CurrentFilePercentage() == 50));
                d.Stop(finishedToo);
                Ui.Pump(() => completed, 500);
                Assert.False(completed || d.IsBusy);
                Assert.Equal(!finishedToo, File.Exists(Path.Combine(output, "a.bin")));
                Assert.False(File.Exists(Path.Combine(output, "2000")));
            }
            // Stopped after its last file but before Completed is handled (Remove then): no Completed either.
            bool late = false;
            FileDownloader done = new FileDownloader { OutputFile = Path.Combine(output, "b.bin") };
            done.Files.Add(new FileDownloader.FileInfo("http://media/now/100"));
            done.Completed += delegate { late = true; };
            Start(done);
            // Waits up to 5 s for b.bin to reach its full 100 bytes. Thread.Sleep does not run the
            // message loop, so Completed cannot be handled before Stop.
            for (int i = 0; i < 50 && !(File.Exists(done.OutputFile) && new FileInfo(done.OutputFile).Length == 100); i++) Thread.Sleep(100);
            Thread.Sleep(300);
            done.Stop(true);
            Ui.Pump(() => late, 500);
            Assert.False(late || done.IsBusy || File.Exists(done.OutputFile));
        }

        // The stand-in's library (made again if another test's Form1_Load killed its ffmpeg), a third clip with quotes in
        // its title, two 32 MB ones (a clip and padding), one with no format, a playlist of a large and a small one.
        private static string MakeLibrary()
        {
            // The script is found five folders above the startup folder.
            string dir = null, script = Path.Combine(Application.StartupPath, "..", "..", "..", "..", "..", "stubs", "make-library.sh");
            // Up to three tries, each in a new temp folder, until the script leaves a playlists
            // folder.
            for (int i = 0; i < 3 && (dir == null || !Directory.Exists(Path.Combine(dir, "playlists"))); i++)
                Process.Start("bash", "\"" + script + "\" \"" + (dir = Ui.Temp("download-library")) + "\"").WaitForExit();
            string videos = Path.Combine(dir, "videos"), a1 = Path.Combine(videos, "aaaaaaaaaa1");
            foreach (string id in new[] { "aaaaaaaaaa3", "bbbbbbbbbb1", "bbbbbbbbbb2", "nnnnnnnnnn1" })
            {
                Ui.WriteLibraryVideo(dir, id, id == "aaaaaaaaaa3" ? "Clip \"" + id + "\"" : "Clip " + id, "May 1, 2012");
                // The no-format clip gets a page but no 22.mp4.
                if (id[0] == 'n') continue;
                File.Copy(Path.Combine(a1, "22.mp4"), Path.Combine(videos, id, "22.mp4"));
                // The b clips are grown to 32,000,000 bytes so their downloads last long enough to
                // pause or remove them.
                if (id[0] == 'b') using (FileStream f = File.OpenWrite(Path.Combine(videos, id, "22.mp4"))) f.SetLength(32000000);
            }
            // The playlist's first line is its title, followed by one video id per line.
            File.WriteAllText(Path.Combine(dir, "playlists", "PLbbbbbbbbbbbbbbb1.txt"), "Big Playlist\nbbbbbbbbbb1\naaaaaaaaaa2\n");
            return dir;
        }

        // Points FileDownloader (the default proxy) at a proxy on this machine that answers each connection with `answer`.
        private static void Proxy(Action<TcpClient> answer)
        {
            // Port 0 lets the system choose a free port. The listener then reads it from
            // LocalEndpoint for the proxy setting.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    // Each connection gets its own background thread, so one held-back answer
                    // blocks neither the others nor the process's exit.
                    new Thread(() => answer(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            // This changes the default proxy for every WebRequest in the process, not only
            // FileDownloader's.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        }

        // A proxy for FileDownloader alone: ".../N" is N bytes; a request without Range (unless its
        // path has "now") gets the first half at once and the rest when `release` is set.
        private void Reply(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream s = client.GetStream())
                {
                    StreamReader reader = new StreamReader(s, Encoding.ASCII);
                    string path = reader.ReadLine().Split(' ')[1], range = "", line;
                    while ((line = reader.ReadLine()) != "")
                        if (line.StartsWith("Range:")) range = line.Substring(6).Trim();
                    lock (requests) requests.Add(path + " " + range);
                    // n is the last path segment, and start is the first number in the Range
                    // value: bytes=1000- gives 1000.
                    int n = int.Parse(path.Substring(path.LastIndexOf('/') + 1)), start = range == "" ? 0 : int.Parse(Regex.Match(range, @"\d+").Value);
                    int half = range == "" && !path.Contains("now") ? n / 2 : n;
                    // A ranged request gets 206 with a Content-Range. For n=2001 and start=1000,
                    // that gives bytes 1000-2000/2001 and a Content-Length of 1001.
                    byte[] head = Encoding.ASCII.GetBytes((range == "" ? "HTTP/1.1 200 OK" : "HTTP/1.1 206 Partial Content\r\nContent-Range: bytes " + start + "-" + (n - 1) + "/" + n)
                        + "\r\nContent-Length: " + (n - start) + "\r\nConnection: close\r\n\r\n");
                    s.Write(head, 0, head.Length);
                    s.Write(Body(n), start, half - start);
                    // Only when data was held back does the thread wait on release and then send
                    // the rest.
                    if (half < n && release.WaitOne())
                        s.Write(Body(n), half, n - half);
                }
            }
            catch (Exception)
            {
            }
        }

        // Passes a connection on to the video site; the answer stops after its first megabyte until `release` is set.
        private void Relay(TcpClient client)
        {
            // Each client connection gets its own connection to the video site. Requests flow
            // through unlimited, while responses stall after 1,000,000 bytes.
            TcpClient server = new TcpClient("127.0.0.1", site.Port);
            new Thread(() => Copy(client.GetStream(), server.GetStream(), int.MaxValue)) { IsBackground = true }.Start();
            Copy(server.GetStream(), client.GetStream(), 1000000);
        }

        private void Copy(Stream from, Stream to, int stallAt)
        {
            try
            {
                byte[] buffer = new byte[65536];
                int count, total = 0;
                while ((count = from.Read(buffer, 0, buffer.Length)) > 0)
                {
                    to.Write(buffer, 0, count);
                    // The check follows each write, so up to one 64 KB buffer beyond stallAt gets
                    // through. Once release is set, WaitOne returns at once.
                    if ((total += count) >= stallAt) release.WaitOne();
                }
                // Closing the destination passes end-of-stream on to the other side.
                to.Close();
            }
            catch (Exception)
            {
            }
        }

        // Its events come on this thread, in order, while Ui.Pump runs.
        private static void Start(FileDownloader d)
        {
            SynchronizationContext old = SynchronizationContext.Current;
            // The Windows Forms context is current only during d.Start, and the old one is
            // restored for the rest of the thread.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            d.Start();
            SynchronizationContext.SetSynchronizationContext(old);
        }

        private static byte[] Body(int n)
        {
            // Byte i holds i % 251, so any offset error shows up in a comparison; byte 1000, for
            // instance, is 247.
            return Enumerable.Range(0, n).Select(i => (byte)(i % 251)).ToArray();
        }

        private void Open(string limit, params string[] links)
        {
            form = Ui.Open();
            Ui.UseVideoSite(form, site);
            Ui.Get<TextBox>(form, "txtOutputFolder").Text = output + "\\";
            // The limit is entered as text. chkSaveOriginal is ticked so downloaded videos stay
            // and can be compared with the library bytes.
            Ui.Get<TextBox>(form, "txtDownloadLimit").Text = limit;
            Ui.Get<CheckBox>(form, "chkSaveOriginal").Checked = true;
            foreach (string link in links) Ui.AddLink(form, link);
            // Every dialog is answered OK, and its text is collected in seen.
            seen = Ui.Answer(f => DialogResult.OK);
        }

        private void Select(params int[] rows)
        {
            AxXtremeSuiteControls.AxListBox list = Ui.VideoList(form);
            for (int i = 0; i < list.ListCount; i++) list.set_Selected(i, rows.Contains(i));
            // Raising ClickEvent makes the form act on the new selection as if it were clicked.
            Ui.Raise(list, "ClickEvent", EventArgs.Empty);
        }

        private int[] Counts()
        {
            // Rows in the video list, mTags, and the four list boxes. Equal counts mean the
            // parallel lists are still aligned.
            return new[] { Ui.VideoList(form).ListCount, Ui.Get<List<Tags>>(form, "mTags").Count }
                .Concat(new[] { "lstURLs", "lstTitle", "lstLongTitle", "lstImages" }.Select(l => Ui.Get<ListBox>(form, l).Items.Count)).ToArray();
        }

        private List<FileDownloader> Downloaders()
        {
            return Ui.Get<List<FileDownloader>>(form, "DownloaderList");
        }

        private static byte[] Media(string id)
        {
            return File.ReadAllBytes(Path.Combine(library.Value, "videos", id, "22.mp4"));
        }

        private static void Same(string id, string file)
        {
            // The file path is the assert message, so a mismatch names the file.
            Assert.True(Media(id).SequenceEqual(File.ReadAllBytes(file)), file);
        }

        private string Saved(string title)
        {
            // Originals are saved as the title plus a bracketed format label.
            return Path.Combine(output, title + " [MP4 Video - HD 720p].mp4");
        }
    }
}
