using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace FreeYouTubeToMp3Downloader
{
    /// <summary>
    /// Downloads its Files one after another on a background thread. The events are posted to the
    /// SynchronizationContext that was current when Start ran (the form's), so their handlers may
    /// use controls. Every Start, Resume, Pause and Stop begins a new run; events and work of an
    /// older run are dropped.
    /// </summary>
    public class FileDownloader : IDisposable
    {
        /// <summary>
        /// One file to download: Path is its URL, Name the file name it is saved under.
        /// </summary>
        public class FileInfo
        {
            public FileInfo(string url) : this(url, null)
            {
            }

            public FileInfo(string url, string name)
            {
                Path = url;
                if (string.IsNullOrEmpty(name))
                {
                    // The last part of the URL without its query, e.g. "http://a/b/c.mp4?x=1" gives "c.mp4".
                    name = url.Split('?')[0];
                    name = Uri.UnescapeDataString(name.Substring(name.LastIndexOf('/') + 1));
                }
                Name = name;
            }

            public string Path { get; private set; }

            public string Name { get; private set; }
        }

        private readonly object sync = new object();
        private SynchronizationContext context;
        private Thread thread;
        private HttpWebRequest request;
        private volatile int run;
        private volatile bool busy;
        private volatile bool paused;
        private int index;
        private long received;
        private long total;

        public event EventHandler ProgressChanged;
        public event EventHandler Paused;
        public event EventHandler Completed;

        public List<FileInfo> Files { get; } = new List<FileInfo>();

        public List<YouTubeVideoQuality> URLs { get; set; } = new List<YouTubeVideoQuality>();

        /// <summary>
        /// When set, the (single) file is saved here; when empty, each file goes to LocalDirectory + its Name.
        /// </summary>
        public string OutputFile { get; set; } = "";

        public string LocalDirectory { get; set; } = "";

        public int VideoIndex { get; set; }

        public string VideoImage { get; set; }

        public string VideoTitle { get; set; }

        public string VideoURL { get; set; }

        public bool IsBusy
        {
            get { return busy; }
        }

        public bool IsPaused
        {
            get { return paused; }
        }

        /// <summary>
        /// Once true, no more events are raised, so no handler touches a closing form.
        /// </summary>
        public bool ProgramClosing { get; set; }

        public FileInfo CurrentFile { get; private set; }

        /// <summary>
        /// Whole percents from 0 to 100 (the form shows it as "NN%"), or NaN while the size of the
        /// current file is not known.
        /// </summary>
        public double CurrentFilePercentage()
        {
            if (total <= 0) return double.NaN;
            return Math.Floor(received * 100.0 / total);
        }

        public void Start()
        {
            if (busy || paused) return;
            context = SynchronizationContext.Current ?? new SynchronizationContext();
            index = 0;
            busy = true;
            Begin(false);
        }

        /// <summary>
        /// Keeps the partial file, then raises Paused and Completed (with IsPaused true).
        /// </summary>
        public void Pause()
        {
            int myRun;
            lock (sync)
            {
                if (!busy) return;
                busy = false;
                paused = true;
                myRun = EndRun();
            }
            Raise(Paused, myRun);
            Raise(Completed, myRun);
        }

        /// <summary>
        /// Goes on with the paused file from its length, then with the remaining files.
        /// </summary>
        public void Resume()
        {
            if (!paused) return;
            thread.Join();
            paused = false;
            busy = true;
            Begin(true);
        }

        /// <summary>
        /// Ends the work without raising Completed and deletes the partial file, and the finished
        /// files too when asked. Does nothing once the downloader has finished.
        /// </summary>
        public void Stop(bool deleteCompletedFiles)
        {
            lock (sync)
            {
                if (!busy && !paused) return;
                busy = false;
                paused = false;
                EndRun();
            }
            thread.Join();
            for (int i = deleteCompletedFiles ? 0 : index; i <= index && i < Files.Count; i++)
            {
                if (File.Exists(GetPath(Files[i]))) File.Delete(GetPath(Files[i]));
            }
        }

        public void Dispose()
        {
            Stop(false);
        }

        // Called inside the lock: starts a new run, so the worker of the old one stops and its
        // pending events are dropped, and aborts the request it may be waiting on.
        private int EndRun()
        {
            run++;
            if (request != null) request.Abort();
            return run;
        }

        private void Begin(bool resume)
        {
            int myRun;
            lock (sync) myRun = ++run;
            thread = new Thread(delegate() { Work(myRun, resume); });
            thread.IsBackground = true;
            thread.Start();
        }

        private string GetPath(FileInfo file)
        {
            return string.IsNullOrEmpty(OutputFile) ? LocalDirectory + file.Name : OutputFile;
        }

        private void Work(int myRun, bool resume)
        {
            for (; index < Files.Count; index++)
            {
                try
                {
                    Download(myRun, resume);
                }
                catch (Exception)
                {
                    // A failed file is skipped; the caller finds it missing.
                }
                if (run != myRun) return;
                resume = false;
            }
            // Busy until Completed is handled, so that a Stop before that still drops it.
            Raise(Completed, myRun, true);
        }

        private void Download(int myRun, bool resume)
        {
            CurrentFile = Files[index];
            received = 0;
            total = 0;
            string path = GetPath(CurrentFile);
            long offset = resume && File.Exists(path) ? new System.IO.FileInfo(path).Length : 0;

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(CurrentFile.Path);
            // Each download holds a connection to the media host (or the proxy) until it ends, and
            // the form's download limit, not the default of 2 a host, decides how many run at once.
            req.ServicePoint.ConnectionLimit = int.MaxValue;
            if (offset > 0) req.AddRange(offset);
            lock (sync)
            {
                if (run != myRun) return;
                request = req;
            }
            using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                // 206 carries the rest of the file; 200 the whole file again.
                bool append = response.StatusCode == HttpStatusCode.PartialContent;
                received = append ? offset : 0;
                total = response.ContentLength < 0 ? 0 : received + response.ContentLength;
                using (FileStream file = new FileStream(path, append ? FileMode.Append : FileMode.Create))
                {
                    byte[] buffer = new byte[65536];
                    DateTime last = DateTime.Now;
                    int count;
                    while (run == myRun && (count = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        file.Write(buffer, 0, count);
                        received += count;
                        if ((DateTime.Now - last).TotalMilliseconds >= 250)
                        {
                            last = DateTime.Now;
                            Raise(ProgressChanged, myRun);
                        }
                    }
                }
            }
        }

        private void Raise(EventHandler handler, int myRun, bool finish = false)
        {
            context.Post(delegate
            {
                lock (sync)
                {
                    if (run != myRun) return;
                    if (finish) busy = false;
                }
                if (handler != null && !ProgramClosing) handler(this, EventArgs.Empty);
            }, null);
        }
    }
}
