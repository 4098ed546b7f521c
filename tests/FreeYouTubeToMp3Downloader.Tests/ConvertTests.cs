/*
 * Runs audio conversion end to end and checks the results with ffprobe. One video library is built
 * by a bash script and shared by every test. Tests that go through the UI run inside WithForm,
 * which serves the library from a VideoSite.VideoSiteServer, opens Form1, points its output folder
 * at a temp folder, ticks the named checkboxes and always closes the form afterwards. The other
 * tests call AudioConverter.ConvertToMP3 directly on a copy of one library clip, using the preset
 * lines read from Preset.ini beside the executable.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AxXtremeSuiteControls;
using Xunit;

namespace FreeYouTubeToMp3Downloader.Tests
{
    public class ConvertTests
    {
        /// <summary>
        /// The single-video link; its id is also the folder under the library's videos directory
        /// that Video and Convert read from.
        /// </summary>
        private const string One = "http://www.youtube.com/watch?v=aaaaaaaaaa1";
        /// <summary>
        /// The static initializer runs before the class is first used, so the library is built once
        /// per run and every test gets the same path.
        /// </summary>
        private static readonly string Lib = Library();

        private static string Library()
        {
            // Walks up from the startup folder until one of its ancestors holds
            // stubs/make-library.sh.
            string dir = Application.StartupPath;
            while (!File.Exists(Path.Combine(dir, "stubs", "make-library.sh"))) dir = Path.GetDirectoryName(dir);
            string lib = Path.Combine(Path.GetTempPath(), "fytm-tests", "convert-library");
            // Both paths are quoted so that spaces in them survive bash's argument splitting.
            Run("bash", "\"" + Path.Combine(dir, "stubs", "make-library.sh") + "\" \"" + lib + "\"");
            return lib;
        }

        /// <summary>
        /// The shell is off so standard output can be redirected. All output is read before
        /// WaitForExit, so the child cannot block on a full pipe while this thread waits. Standard
        /// error is not captured, and the output is returned whatever the exit code.
        /// </summary>
        private static string Run(string exe, string args)
        {
            ProcessStartInfo si = new ProcessStartInfo(exe, args);
            si.UseShellExecute = false;
            si.RedirectStandardOutput = true;
            using (Process p = Process.Start(si))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        private static string Probe(string file)
        {
            // -v error keeps ffprobe's banner and warnings out, so stdout holds only the key=value
            // lines that tests search, such as codec_name=, channels= or a tag like artist=.
            return Run("ffprobe", "-v error -show_format -show_streams \"" + file + "\"");
        }

        private static string[] Files(string dir)
        {
            // Sorting file names makes the result independent of directory enumeration order, so
            // tests can compare it with a literal array.
            return Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f).ToArray();
        }

        /// <summary>
        /// The server is disposed only after the finally block has closed the form, and the form is
        /// closed even when an assertion in the test body throws. Each name in checks is a CheckBox
        /// that is ticked before the test body runs.
        /// </summary>
        private static void WithForm(string name, Action<Form1, string> test, params string[] checks)
        {
            string output = Ui.Temp(name);
            using (VideoSite.VideoSiteServer site = new VideoSite.VideoSiteServer(Lib, 0))
            {
                site.Start();
                Form1 form = Ui.Open();
                try
                {
                    Ui.UseVideoSite(form, site);
                    Ui.Get<TextBox>(form, "txtOutputFolder").Text = output + "\\";
                    foreach (string check in checks) Ui.Get<CheckBox>(form, check).Checked = true;
                    test(form, output);
                }
                finally
                {
                    Ui.Close(form);
                }
            }
        }

        private static void Download(Form1 form, int i)
        {
            AxListBox list = Ui.VideoList(form);
            // Selects only row i, so the click downloads that row alone.
            for (int r = 0; r < list.ListCount; r++) list.set_Selected(r, r == i);
            Ui.Click(form, "btnDownload");
            // Waits up to 60 s for either outcome. The following assert then fails with the row's
            // text when the row shows an error or the wait times out.
            Ui.Pump(() => Ui.Row(form, i).Contains("Download Completed.") || Ui.Row(form, i).Contains("Error"), 60000);
            Assert.Contains("Download Completed.", Ui.Row(form, i));
        }

        /// <summary>
        /// Copies the library's 18.mp4 for the aaaaaaaaaa1 clip into its own temp folder as v.mp4,
        /// so each test's outputs land apart from the others.
        /// </summary>
        private static string Video(string name)
        {
            string dir = Ui.Temp(name);
            File.Copy(Path.Combine(Lib, "videos", "aaaaaaaaaa1", "18.mp4"), Path.Combine(dir, "v.mp4"));
            return dir;
        }

        /// <summary>
        /// Wraps ConvertToMP3 with fixed tags: a title that the real title argument should replace
        /// in the file name, and the library thumbnail as artwork. Presets are the raw lines of
        /// Preset.ini.
        /// </summary>
        private static bool Convert(string dir, string preset, string title, bool overwrite = false, bool iTunes = false)
        {
            Tags tags = new Tags { Title = "Original_Video_Name", ArtWorkFile = Path.Combine(Lib, "videos", "aaaaaaaaaa1", "thumb.jpg") };
            string[] presets = File.ReadAllLines(Path.Combine(Application.StartupPath, "Preset.ini"));
            return new AudioConverter().ConvertToMP3(dir + "\\v.mp4", preset, presets, title, tags, overwrite, false, iTunes);
        }

        [Fact]
        public void Mp3PresetGivesTitledFileWithTagsAndArtwork()
        {
            // The tags dialog is answered by a callback that fills six boxes. StopAnswering runs
            // right after the click, so later dialogs are not answered by it.
            WithForm("convert-mp3", (form, output) =>
            {
                Ui.AddLink(form, One);
                Ui.VideoList(form).set_Selected(0, true);
                Ui.Answer(f =>
                {
                    string[] values = { "txtArtist", "Artist A", "txtAlbum", "Album B", "txtYear", "2012", "txtTrackNo", "7", "txtGenre", "Rock", "txtComment", "Comment C" };
                    // values holds pairs: each even index is a control name and the next index is
                    // its text, so the loop steps by 2.
                    for (int i = 0; i < values.Length; i += 2) Ui.Get<TextBox>(f, values[i]).Text = values[i + 1];
                    return DialogResult.OK;
                });
                Ui.Click(form, "btnTags");
                Ui.StopAnswering();
                Download(form, 0);
                // The file is named after the video's title, not after the tag title set in
                // Convert. The probe must show every entered tag, plus attached_pic=1 for the
                // embedded artwork stream.
                Assert.Equal(new[] { "Bars and Tone One.mp3" }, Files(output));
                string probe = Probe(Path.Combine(output, "Bars and Tone One.mp3"));
                foreach (string tag in new[] { "title=Bars and Tone One", "artist=Artist A", "album=Album B", "date=2012", "track=7", "comment=Comment C", "genre=Rock", "attached_pic=1" })
                    Assert.Contains(tag, probe);
            });
            // A row whose thumbnail could not be fetched gets its tags without artwork.
            string dir = Video("convert-noart");
            // ArtWorkFile names a file that was never created in the fresh folder. The conversion
            // must still succeed and keep the artist tag.
            Tags tags = new Tags { Title = "Original_Video_Name", Artist = "Artist A", ArtWorkFile = Path.Combine(dir, "none.jpg") };
            string[] presets = File.ReadAllLines(Path.Combine(Application.StartupPath, "Preset.ini"));
            Assert.True(new AudioConverter().ConvertToMP3(dir + "\\v.mp4", "MP3 128 kBit/s", presets, "NoArt", tags, false, false, false));
            Assert.Contains("artist=Artist A", Probe(Path.Combine(dir, "NoArt.mp3")));
        }

        [Fact]
        public void Mp3PresetsKeepTheirQualityAndLamePresetGoesThroughLame()
        {
            string dir = Video("convert-lame");
            string log = Path.Combine(Application.StartupPath, "FreeYouTubeToMp3Downloader.log");
            // The log is deleted first so the assertion only sees lines written by this
            // conversion.
            File.Delete(log);
            string[] presets = File.ReadAllLines(Path.Combine(Application.StartupPath, "Preset.ini"));
            // With the seventh argument true, the log must gain the LAME processing line.
            Assert.True(new AudioConverter().ConvertToMP3(dir + "\\v.mp4", "Lame Standard (VBR)", presets, "Lame", new Tags(), false, true, false));
            Assert.Contains("Processing(LAME[VB3 Quality])", File.ReadAllText(log));
            // A VBR file from LAME carries a Xing header, so its ASCII text is searched for in the
            // raw bytes.
            Assert.Contains("Xing", File.ReadAllText(Path.Combine(dir, "Lame.mp3"), System.Text.Encoding.ASCII));
            // The mono 64 kBit/s preset must give one channel at 64000 bit/s, which ffprobe
            // reports as shown.
            Assert.True(Convert(dir, "MP3 64 kBit/s Mono", "Low"));
            string probe = Probe(Path.Combine(dir, "Low.mp3"));
            Assert.Contains("channels=1", probe);
            Assert.Contains("bit_rate=64000", probe);
        }

        [Fact]
        public void EachFormatGivesItsFile()
        {
            string dir = Video("convert-formats");
            Form1 form = Ui.Open();
            try
            {
                // Index 0 of both arrays is empty so the arrays line up with the combo's indices;
                // the loop starts at 1. files holds extensions and codecs holds the matching
                // ffprobe codec names.
                string[] files = { "", "aac", "wma", "ogg", "wav", "alac", "flac" };
                string[] codecs = { "", "aac", "wmav2", "vorbis", "pcm_s16le", "alac", "flac" };
                for (int i = 1; i < files.Length; i++)
                {
                    Ui.Get<ComboBox>(form, "cboFormats").SelectedIndex = i;
                    // Choosing a format makes the form pick a quality preset, and that preset's
                    // text is what gets converted.
                    string preset = Ui.Get<ComboBox>(form, "cboAudioQuality").Text;
                    // All formats reuse the title Song because their extensions differ. The preset
                    // is passed as the assert message, so a failure names it.
                    Assert.True(Convert(dir, preset, "Song"), preset);
                    Assert.Contains("codec_name=" + codecs[i], Probe(Path.Combine(dir, "Song." + files[i])));
                }
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void OutputTabMakesTheNameItsSampleLineShows()
        {
            WithForm("convert-naming", (form, output) =>
            {
                Ui.AddLink(form, One);
                Ui.Get<TextBox>(form, "txtPrefix").Text = "Mix";
                Ui.Get<TextBox>(form, "txtPostfix").Text = "End";
                Ui.Get<ComboBox>(form, "cboSeparatingChar").SelectedIndex = 3;
                // The sample label's text after '#' is the name template the form shows, and the
                // real file must match it.
                string sample = Ui.Get<Label>(form, "lblSampleOutput").Text.Split('#')[1];
                Download(form, 0);
                string upload = DateTime.Parse("May 1, 2012").ToShortDateString().Replace("/", "_");
                // The expected name is 001- plus the sample with the placeholder title and the
                // sample's example date replaced. The upload date comes from ToShortDateString
                // with '/' turned into '_'.
                Assert.Equal(new[] { "001-" + sample.Replace("Original_Video_Name", "Bars and Tone One").Replace("1_1_2000", upload) + ".mp3" }, Files(output));
            }, "chkAddNumber", "chkIncludeOrig", "chkIncludeDownload", "chkIncludeUpload");
        }

        [Fact]
        public void ExistingNameGetsNumberUnlessOverwriteIsOn()
        {
            string dir = Video("convert-exists");
            // Characters that are invalid in file names become spaces, so A/B*C is saved as "A B
            // C.wav".
            Assert.True(Convert(dir, "WAV 44100 Hz Stereo", "A/B*C"));
            // Converting again to the same name without overwrite adds _1, giving "A B C_1.wav".
            Assert.True(Convert(dir, "WAV 44100 Hz Stereo", "A/B*C"));
            File.WriteAllText(Path.Combine(dir, "A B C.wav"), "old");
            // The old text file is replaced, so the probe finds real PCM audio, and no third wav
            // appears.
            Assert.True(Convert(dir, "WAV 44100 Hz Stereo", "A/B*C", true));
            Assert.Equal(new[] { "A B C.wav", "A B C_1.wav", "v.mp4" }, Files(dir));
            Assert.Contains("codec_name=pcm_s16le", Probe(Path.Combine(dir, "A B C.wav")));
        }

        [Fact]
        public void SaveOriginalKeepsTheVideo()
        {
            WithForm("convert-save", (form, output) =>
            {
                Ui.AddLink(form, One);
                Download(form, 0);
                // With chkSaveOriginal ticked, the downloaded mp4 stays beside the mp3, named with
                // the title and a bracketed format label.
                Assert.Equal(new[] { "Bars and Tone One [MP4 Video - HD 720p].mp4", "Bars and Tone One.mp3" }, Files(output));
            }, "chkSaveOriginal");
        }

        [Fact]
        public void PlaylistVideosAreEachConvertedAndNumbered()
        {
            WithForm("convert-playlist", (form, output) =>
            {
                Ui.AddLink(form, "http://www.youtube.com/playlist?list=PLaaaaaaaaaaaaaaa1");
                Download(form, 0);
                // One playlist row yields one mp3 per video, and chkAddNumber prefixes 001_ and
                // 002_ in playlist order.
                Assert.Equal(new[] { "001_Bars and Tone One.mp3", "002_Bars and Tone Two.mp3" }, Files(output));
            }, "chkAddNumber");
        }

        [Fact]
        public void AddToiTunesPutsTheFilesIntoTheDaysDownloadsPlaylist()
        {
            string dir = Video("convert-itunes");
            string library = Ui.Temp("convert-itunes-library");
            // The environment variable points the add-to-playlist step at a fresh folder. The
            // finally block clears it so later tests don't inherit it.
            Environment.SetEnvironmentVariable("ITUNES_STANDIN_DIR", library);
            try
            {
                Assert.True(Convert(dir, "WAV 44100 Hz Stereo", "Song", false, true));
                Assert.True(Convert(dir, "WAV 44100 Hz Stereo", "Song", false, true));
                string[] lines = File.ReadAllLines(Directory.GetFiles(library).Single());
                Assert.Equal("#PLAYLIST:Downloads - " + DateTime.Today.ToShortDateString(), lines[1]);
                Assert.Equal(new[] { Path.Combine(dir, "Song.wav"), Path.Combine(dir, "Song_1.wav") }, lines.Skip(2));
            }
            finally
            {
                Environment.SetEnvironmentVariable("ITUNES_STANDIN_DIR", null);
            }
        }

        [Fact]
        public void LoggingWritesEachStep()
        {
            string log = Path.Combine(Application.StartupPath, "FreeYouTubeToMp3Downloader.log");
            // The log is deleted first, so every step found below was written during this
            // download.
            File.Delete(log);
            WithForm("convert-log", (form, output) =>
            {
                Ui.AddLink(form, One);
                Download(form, 0);
                string text = File.ReadAllText(log);
                foreach (string step in new[] { "URL (" + One + ") Loaded", "Downloading Bars and Tone One", "Download Completed for Bars and Tone One", "Converting To Audio Bars and Tone One", "Processing(FFMPEG)", "Processing(LAME[MP3 Tags])", "Conversion success for Bars and Tone One" })
                    Assert.Contains(step, text);
            }, "chkEnableLogging");
        }

        [Fact]
        public void TurnOffWhenDoneAsksShutdownOnceEveryRowCompleted()
        {
            string record = Path.Combine(Ui.Temp("convert-shutdown"), "shutdown.log");
            Environment.SetEnvironmentVariable("SHUTDOWN_STANDIN_LOG", record);
            WithForm("convert-turnoff", (form, output) =>
            {
                // An empty list has nothing completed.
                Ui.Get<CheckBox>(form, "chkTurnOff").Checked = true;
                // Pump with a false condition just lets timers run for 1.5 s. With an empty list,
                // turning the option on must not record a shutdown.
                Ui.Pump(() => false, 1500);
                Assert.False(File.Exists(record));
                Ui.AddLink(form, One);
                Ui.AddLink(form, "http://www.youtube.com/watch?v=aaaaaaaaaa2");
                Download(form, 0);
                // Once only one of the two rows has completed, still nothing may be recorded.
                Ui.Pump(() => false, 2500);
                Assert.False(File.Exists(record));
                Download(form, 1);
                Assert.True(Ui.Pump(() => File.Exists(record), 5000));
                // The record must hold the arguments for an immediate shutdown: /s with a
                // zero-second /t.
                Assert.Contains("/s /t 0", File.ReadAllText(record));
            });
        }
    }
}
