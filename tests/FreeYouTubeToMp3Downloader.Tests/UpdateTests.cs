/*
 * Tests the update check against a bucket folder whose root is passed through S3_STANDIN_ROOT.
 * Check runs CheckUpdates.Check with dialogs answered automatically and a wrapping synchronization
 * context. That context captures the download window while its posted callbacks run, so the window
 * can be inspected afterwards. xUnit builds a new instance for each test, so the constructor and
 * Dispose clear the Updates folder around every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace FreeYouTubeToMp3Downloader.Tests
{
    public class UpdateTests : IDisposable
    {
        private readonly string updates = Application.StartupPath + "\\Updates";
        private readonly string root = Ui.Temp("update-bucket");
        private Form download;
        private List<string> seen;

        public UpdateTests()
        {
            Environment.SetEnvironmentVariable("S3_STANDIN_ROOT", root);
            if (Directory.Exists(updates)) Directory.Delete(updates, true);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("S3_STANDIN_ROOT", null);
            if (Directory.Exists(updates)) Directory.Delete(updates, true);
        }

        /// <summary>
        /// Installs the wrapping context and turns off AutoInstall so the check keeps using it. The
        /// "Update Software" prompt gets the given result, the download window gets None and is
        /// left to run, and anything else gets OK. The download window's own caption is removed
        /// from seen, leaving only prompts and errors. The old context is then restored.
        /// </summary>
        private bool Check(DialogResult update)
        {
            SynchronizationContext old = SynchronizationContext.Current;
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Context context = new Context();
            SynchronizationContext.SetSynchronizationContext(context);
            seen = Ui.Answer(f => f.Text == "Update Software" ? update : f is frmDownloadUpdates ? DialogResult.None : DialogResult.OK);
            bool result = CheckUpdates.Check();
            Ui.StopAnswering();
            seen.Remove("Downloading Updates");
            SynchronizationContext.SetSynchronizationContext(old);
            WindowsFormsSynchronizationContext.AutoInstall = true;
            download = context.Download;
            return result;
        }

        private class Context : SynchronizationContext
        {
            private readonly WindowsFormsSynchronizationContext forms = new WindowsFormsSynchronizationContext();
            public Form Download;

            /// <summary>
            /// The window is looked up each time a callback runs, but the first one found is kept.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                forms.Post(s =>
                {
                    Download = Download ?? Application.OpenForms.OfType<frmDownloadUpdates>().FirstOrDefault();
                    d(s);
                }, state);
            }
        }

        [Fact]
        public void EmptyBucketAsksNothingAndMissingBucketWarns()
        {
            // Traced results: with no bucket the check returns true after an "Error Checking
            // Update" message. With an empty bucket it returns false and asks nothing.
            Assert.True(Check(DialogResult.Yes));
            Assert.Equal(new[] { "Error Checking Update" }, seen);

            Directory.CreateDirectory(Path.Combine(root, "yt2mp3-updates"));
            Assert.False(Check(DialogResult.Yes));
            Assert.Empty(seen);

            // A download that cannot be saved is shown, not closed as if it were done.
            File.WriteAllBytes(Path.Combine(root, "yt2mp3-updates", "Setup.exe"), new byte[100]);
            // Creating a directory at Setup.exe's target path makes the save fail.
            Directory.CreateDirectory(updates + "\\Setup.exe");
            Assert.True(Check(DialogResult.Yes));
            Assert.Equal(new[] { "Update Software", "Error Downloading Update" }, seen);
        }

        [Fact]
        public void FileInBucketIsOfferedDownloadedOnceAndNewerOneAgain()
        {
            string bucket = Directory.CreateDirectory(Path.Combine(root, "yt2mp3-updates")).FullName;
            byte[] bytes = new byte[100000];
            // The seeded Random gives the same 100000 bytes on every run. The file is dated one
            // minute in the past.
            new Random(1).NextBytes(bytes);
            File.WriteAllBytes(Path.Combine(bucket, "Setup.exe"), bytes);
            File.SetLastWriteTime(Path.Combine(bucket, "Setup.exe"), DateTime.Now.AddMinutes(-1));

            // Answering No returns false, downloads nothing and leaves Updates absent.
            Assert.False(Check(DialogResult.No));
            Assert.Equal(new[] { "Update Software" }, seen);
            Assert.Null(download);
            Assert.False(Directory.Exists(updates));

            Assert.True(Check(DialogResult.Yes));
            Assert.Equal(new[] { "Update Software" }, seen);
            Assert.Equal("Downloading Updates", download.Text);
            Assert.Equal(100, Ui.Get<ProgressBar>(download, "progressBar1").Value);
            Assert.Equal(bytes, File.ReadAllBytes(updates + "\\Setup.exe"));

            // The same file checked again returns false and asks nothing.
            Assert.False(Check(DialogResult.Yes));
            Assert.Empty(seen);

            // Both the content and the date change, a minute ahead, so the file is offered and
            // downloaded again.
            bytes[0]++;
            File.WriteAllBytes(Path.Combine(bucket, "Setup.exe"), bytes);
            File.SetLastWriteTime(Path.Combine(bucket, "Setup.exe"), DateTime.Now.AddMinutes(1));
            Assert.True(Check(DialogResult.Yes));
            Assert.Equal(new[] { "Update Software" }, seen);
            Assert.Equal("Downloading Updates", download.Text);
            Assert.Equal(bytes, File.ReadAllBytes(updates + "\\Setup.exe"));
        }
    }
}
