/*
 * Checks that settings survive a restart, that language and output-naming choices update the
 * visible text, and that the registry Run entry, tag editing, preset saving, the log and ribbon
 * navigation behave as expected. Each test opens a Form1 through Ui, drives its named controls
 * directly, and closes the form in a finally block. Restart checks go through Reopen, which swaps
 * the caller's form reference for a new one. Modal dialogs are handled by registering an answer
 * callback with Ui.Answer before the click that opens them. The returned lists are then compared
 * against dialog captions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AxXtremeSuiteControls;
using Microsoft.Win32;
using XtremeCommandBars;
using Xunit;

namespace FreeYouTubeToMp3Downloader.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Closes the current window and opens a new one. Because form is passed by ref, the
        /// caller's later assertions and its finally-block Close act on the new window and not on
        /// the disposed one.
        /// </summary>
        private static void Reopen(ref Form1 form)
        {
            Ui.Close(form);
            form = Ui.Open(false);
        }

        /// <summary>
        /// Selects the named ribbon tab and then fires ribbon command 9604. The visibility
        /// assertions in the ribbon test depend on both steps.
        /// </summary>
        private static void ShowTab(Form1 form, string tab)
        {
            Ui.Get<RibbonBar>(form, "MyRibbonBar").SelectedTab = Ui.Get<RibbonTab>(form, tab);
            Ui.Ribbon(form, 9604);
        }

        /// <summary>
        /// The pane index follows the order paneGeneral, paneAdvance, paneOutput, paneTags. These
        /// tests use 0 for the preset editor, 1 for the log buttons and 2 for the sample output
        /// line.
        /// </summary>
        private static void ShowSettings(Form1 form, int pane)
        {
            ShowTab(form, "TabSettings");
            Ui.Get<AxTabControl>(form, "axTabControl1").SelectedItem = pane;
        }

        [Fact]
        public void ControlsOnEachSettingsTabKeepTheirValueAfterARestart()
        {
            Form1 form = Ui.Open();
            try
            {
                // The format is set before the quality. After the restart, quality index 1 under
                // format index 3 reads "OGG 192 kBit/s", so the quality list is tied to the chosen
                // format.
                Ui.Get<ComboBox>(form, "cboFormats").SelectedIndex = 3;
                Ui.Get<ComboBox>(form, "cboAudioQuality").SelectedIndex = 1;
                Ui.Get<ComboBox>(form, "cboProxy").SelectedIndex = 2;
                Ui.Get<TextBox>(form, "txtProxyPort").Text = "8080";
                Ui.Get<ComboBox>(form, "cboSeparatingChar").SelectedIndex = 3;
                Ui.Get<TextBox>(form, "txtPrefix").Text = "pre";
                Ui.Get<TextBox>(form, "txtDefaultComment").Text = "my comment";
                Reopen(ref form);
                Assert.Equal("OGG 192 kBit/s", Ui.Get<ComboBox>(form, "cboAudioQuality").Text);
                Assert.Equal(2, Ui.Get<ComboBox>(form, "cboProxy").SelectedIndex);
                // An enabled port box after the restart shows that restoring proxy index 2 also
                // restores the enabled state, not only the stored text.
                Assert.True(Ui.Get<TextBox>(form, "txtProxyPort").Enabled);
                Assert.Equal("8080", Ui.Get<TextBox>(form, "txtProxyPort").Text);
                Assert.Equal(3, Ui.Get<ComboBox>(form, "cboSeparatingChar").SelectedIndex);
                Assert.Equal("pre", Ui.Get<TextBox>(form, "txtPrefix").Text);
                Assert.Equal("my comment", Ui.Get<TextBox>(form, "txtDefaultComment").Text);
            }
            finally
            {
                Ui.Close(form);
            }
        }

        /// <summary>
        /// Joins eight captions from different kinds of control with "|". One string then compares
        /// a whole language, and it can be split again to compare the captions one by one.
        /// </summary>
        private static string Captions(Form1 form)
        {
            return string.Join("|", Ui.Get<RibbonTab>(form, "TabSettings").Caption, Ui.Get<RibbonGroup>(form, "GroupAddURL").Caption,
                Ui.Get<AxTabControl>(form, "axTabControl1").Item(1).Caption, Ui.Get<CheckBox>(form, "chkAutoLaunch").Text,
                Ui.Get<Button>(form, "btnShowLog").Text, Ui.Get<AxPushButton>(form, "btnPaste").Caption,
                Ui.Get<ToolStripMenuItem>(form, "removeToolStripMenuItem").Text, Ui.Get<Label>(form, "lblSampleOutput").Text);
        }

        [Fact]
        public void EachLanguageSetsItsCaptionsAndStaysAfterARestart()
        {
            Form1 form = Ui.Open();
            try
            {
                ComboBox languages = Ui.Get<ComboBox>(form, "cboLanguages");
                string english = Captions(form);
                string[] seen = new string[6];
                // The loop counts down, so index 0 is applied last. seen[0] matching the captions
                // read before any change shows that index 0 is the starting language.
                for (int i = 5; i >= 0; i--)
                {
                    languages.SelectedIndex = i;
                    seen[i] = Captions(form);
                    // After every switch, the pause button must carry the current BUTTON_PAUSE
                    // text and never the BUTTON_RESUME text.
                    Assert.Equal(StringTable.Get("BUTTON_PAUSE"), Ui.Get<AxPushButton>(form, "btnPause").Caption);
                    Assert.NotEqual(StringTable.Get("BUTTON_RESUME"), Ui.Get<AxPushButton>(form, "btnPause").Caption);
                }
                Assert.Equal(english, seen[0]);
                // Six distinct strings mean no two languages produce the same caption set.
                Assert.Equal(6, seen.Distinct().Count());
                // Pairs the captions by position, so language 4 must differ from English in all
                // eight captions, not merely in some.
                Assert.All(english.Split('|').Zip(seen[4].Split('|'), Tuple.Create), p => Assert.NotEqual(p.Item1, p.Item2));
                // Language 5 is chosen just before the restart. The test then checks that both the
                // index and the exact captions come back.
                languages.SelectedIndex = 5;
                Reopen(ref form);
                Assert.Equal(5, Ui.Get<ComboBox>(form, "cboLanguages").SelectedIndex);
                Assert.Equal(seen[5], Captions(form));
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void SampleLineFollowsPrefixPostfixSeparatorAndIncludeBoxes()
        {
            Form1 form = Ui.Open();
            try
            {
                ShowSettings(form, 2);
                Label sample = Ui.Get<Label>(form, "lblSampleOutput");
                // Every sample line begins with the localized OUTPUT_SAMPLEOUT text followed by
                // "#".
                string start = StringTable.Get("OUTPUT_SAMPLEOUT") + "#";
                // Example: with nothing entered the line reads start + "_Original_Video_Name#".
                // With prefix "pre", postfix "post" and separator index 3 it becomes start +
                // "pre-Original_Video_Name-post#", which shows that index 3 is "-".
                Assert.Equal(start + "_Original_Video_Name#", sample.Text);
                Ui.Get<TextBox>(form, "txtPrefix").Text = "pre";
                Ui.Get<TextBox>(form, "txtPostfix").Text = "post";
                Ui.Get<ComboBox>(form, "cboSeparatingChar").SelectedIndex = 3;
                Assert.Equal(start + "pre-Original_Video_Name-post#", sample.Text);
                Ui.Get<CheckBox>(form, "chkIncludeDownload").Checked = true;
                Ui.Get<CheckBox>(form, "chkIncludeUpload").Checked = true;
                Ui.Get<CheckBox>(form, "chkIncludeOrig").Checked = false;
                // Download and upload dates replace the original name. The download date is
                // today's short date with "/" turned into "_", so the expected text depends on the
                // current culture's date format. The upload date is the fixed "1_1_2000".
                Assert.Equal(start + "pre-" + DateTime.Today.ToShortDateString().Replace("/", "_") + "-1_1_2000-post#", sample.Text);
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void AutoLaunchWritesAndRemovesTheRunValue()
        {
            Form1 form = Ui.Open();
            try
            {
                // HKCU Run key. The value is named Ui.App and holds the executable path.
                string run = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
                Ui.Get<CheckBox>(form, "chkAutoLaunch").Checked = true;
                Reopen(ref form);
                Assert.True(Ui.Get<CheckBox>(form, "chkAutoLaunch").Checked);
                // The key is opened fresh for each read, so it shows what is currently stored.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(run))
                    Assert.Equal(Application.ExecutablePath, key.GetValue(Ui.App));
                // Unchecking is checked without a restart, so removal of the value must happen as
                // soon as the box changes.
                Ui.Get<CheckBox>(form, "chkAutoLaunch").Checked = false;
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(run))
                    Assert.Null(key.GetValue(Ui.App));
            }
            finally
            {
                Ui.Close(form);
            }
        }

        /// <summary>
        /// Registers an answer callback that casts the dialog to TagsEditor and keeps it. It then
        /// clicks btnTags, which runs the modal dialog and the callback, and stops answering. The
        /// captured editor is returned so its fields can still be read after it closes.
        /// </summary>
        private static TagsEditor OpenTags(Form1 form, Func<TagsEditor, DialogResult> answer)
        {
            TagsEditor shown = null;
            Ui.Answer(f => answer(shown = (TagsEditor)f));
            Ui.Click(form, "btnTags");
            Ui.StopAnswering();
            return shown;
        }

        [Fact]
        public void TagsEditsTheSelectedRowOnOkOnlyAndRightClickOpensTheMenu()
        {
            // Writes two videos, tagsvideo01 and tagsvideo02, titled "Clip 1" and "Clip 2", and
            // serves them from a local VideoSiteServer that the form is pointed at.
            string lib = Ui.Temp("settings-library");
            for (int n = 1; n <= 2; n++) Ui.WriteLibraryVideo(lib, "tagsvideo0" + n, "Clip " + n, "May 1, 2012");
            VideoSite.VideoSiteServer site = new VideoSite.VideoSiteServer(lib, 0);
            site.Start();
            Form1 form = Ui.Open();
            try
            {
                Ui.UseVideoSite(form, site);
                for (int n = 1; n <= 2; n++) Ui.AddLink(form, "http://www.youtube.com/watch?v=tagsvideo0" + n);
                AxListBox list = Ui.VideoList(form);
                Assert.Equal(2, list.ListCount);
                // Selects the second row, "Clip 2". The edits below must land on it only.
                list.set_Selected(1, true);

                string shown = null;
                OpenTags(form, t =>
                {
                    shown = Ui.Get<TextBox>(t, "txtTitle").Text;
                    Ui.Get<TextBox>(t, "txtTitle").Text = "New Title";
                    Ui.Get<TextBox>(t, "txtArtist").Text = "New Artist";
                    return DialogResult.OK;
                });
                // Cancelled edits must be discarded. The third opening still shows "New Title".
                OpenTags(form, t =>
                {
                    Ui.Get<TextBox>(t, "txtTitle").Text = "Cancelled";
                    return DialogResult.Cancel;
                });
                // This opening exists only to read the values the editor loads after the two
                // earlier edits.
                TagsEditor last = OpenTags(form, t => DialogResult.Cancel);
                Assert.Equal("Clip 2", shown);
                Assert.Equal("New Title", Ui.Get<TextBox>(last, "txtTitle").Text);
                Assert.Equal("New Artist", Ui.Get<TextBox>(last, "txtArtist").Text);
                // The first row keeps its original title, so OK changed only the selected row.
                Assert.Equal("Clip 1", Ui.Get<List<Tags>>(form, "mTags")[0].Title);

                ContextMenuStrip menu = Ui.Get<ContextMenuStrip>(form, "contextMenuStrip1");
                // A mouse-up with button value 1 leaves the context menu hidden, while value 2
                // shows it.
                Ui.Raise(list, "MouseUpEvent", new _DListBoxEvents_MouseUpEvent(1, 0, 20, 20));
                Assert.False(menu.Visible);
                Ui.Raise(list, "MouseUpEvent", new _DListBoxEvents_MouseUpEvent(2, 0, 20, 20));
                Assert.True(menu.Visible);
                menu.Close();
            }
            finally
            {
                Ui.Close(form);
                site.Dispose();
            }
        }

        [Fact]
        public void EditSavesAChangedBitrateIntoPresetIni()
        {
            // Preset.ini beside the executable is backed up and written back in the finally block,
            // because saving rewrites it.
            string ini = Path.Combine(Application.StartupPath, "Preset.ini");
            string backup = File.ReadAllText(ini);
            Form1 form = Ui.Open();
            try
            {
                // Quality index 2 is "MP3 128 kBit/s". That is the preset the editor opens with,
                // as the shown text confirms.
                Ui.Get<ComboBox>(form, "cboAudioQuality").SelectedIndex = 2;
                ShowSettings(form, 0);
                string shown = null;
                Ui.Answer(f =>
                {
                    shown = ((PresetEditor)f).cboPreset.Text + "|" + Ui.Get<ComboBox>(f, "cboBitrate").Text;
                    Ui.Get<ComboBox>(f, "cboBitrate").Text = "160 kBit/s";
                    // The callback saves first and then returns Cancel. The file change therefore
                    // comes from Save alone.
                    f.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
                    return DialogResult.Cancel;
                });
                Ui.Get<Button>(form, "btnEdit").PerformClick();
                Assert.Equal("MP3 128 kBit/s|128 kBit/s", shown);
                // The edited preset keeps its name with the new 160 kBit/s bitrate, while the "MP3
                // 192 kBit/s" line is unchanged. Only the edited entry is rewritten.
                Assert.Contains("MP3|160 kBit/s|44100 Hz|Joint Stereo|MP3 128 kBit/s", File.ReadAllLines(ini));
                Assert.Contains("MP3|192 kBit/s|44100 Hz|Joint Stereo|MP3 192 kBit/s", File.ReadAllLines(ini));
            }
            finally
            {
                Ui.Close(form);
                File.WriteAllText(ini, backup);
            }
        }

        [Fact]
        public void ShowLogOpensTheLogInNotepadAndClearLogRemovesIt()
        {
            string log = Path.Combine(Application.StartupPath, "FreeYouTubeToMp3Downloader.log");
            // NOTEPAD_STANDIN_LOG names a file into which the launched viewer writes the path it
            // was given. The test waits for that file and compares its content with the log path.
            string record = Path.Combine(Ui.Temp("settings-notepad"), "notepad.txt");
            Environment.SetEnvironmentVariable("NOTEPAD_STANDIN_LOG", record);
            Form1 form = Ui.Open();
            try
            {
                // Logging is enabled and the form reopened, so the new session writes "Software
                // started" into the log.
                Ui.Get<CheckBox>(form, "chkEnableLogging").Checked = true;
                Reopen(ref form);
                ShowSettings(form, 1);
                Ui.Get<Button>(form, "btnShowLog").PerformClick();
                Assert.True(Ui.Pump(() => File.Exists(record), 10000));
                Assert.Equal(log, File.ReadAllText(record).Trim());
                Assert.Contains("Software started", File.ReadAllText(log));
                Ui.Get<Button>(form, "btnClearLog").PerformClick();
                // After Clear Log the file is gone, and Show Log then shows a "No Log Report"
                // message instead of launching the viewer.
                Assert.False(File.Exists(log));
                var seen = Ui.Answer(f => DialogResult.OK);
                Ui.Get<Button>(form, "btnShowLog").PerformClick();
                Assert.Equal(new[] { "No Log Report" }, seen);
            }
            finally
            {
                Ui.Close(form);
                Environment.SetEnvironmentVariable("NOTEPAD_STANDIN_LOG", null);
                // Scans /proc and kills any process whose command line is exactly xmessage -file
                // followed by the log path. Read errors from processes that have exited are
                // ignored.
                foreach (string d in Directory.GetDirectories("/proc"))
                {
                    try
                    {
                        if (File.ReadAllText(d + "/cmdline") == "xmessage\0-file\0" + log + "\0")
                            System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(d))).Kill();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        [Fact]
        public void RibbonSwitchesBetweenListAndSettingsAndRunsAboutAndExit()
        {
            Form1 form = Ui.Open();
            try
            {
                Control list = Ui.Get<GroupBox>(form, "grpBxDownload");
                AxTabControl tabs = Ui.Get<AxTabControl>(form, "axTabControl1");
                // The pane order matches the SelectedItem index used by ShowSettings.
                Control[] panes = { Ui.Get<Control>(form, "paneGeneral"), Ui.Get<Control>(form, "paneAdvance"), Ui.Get<Control>(form, "paneOutput"), Ui.Get<Control>(form, "paneTags") };
                ShowTab(form, "TabSettings");
                Assert.True(tabs.Visible && !list.Visible);
                Assert.Equal(new[] { true, false, false, false }, panes.Select(p => p.Visible));
                tabs.SelectedItem = 3;
                Assert.Equal(new[] { false, false, false, true }, panes.Select(p => p.Visible));
                ShowTab(form, "TabDownloadYouTube");
                Assert.True(list.Visible && !tabs.Visible);
                // Leaving for the download tab and coming back keeps pane 3. The selected settings
                // pane is not reset on return.
                ShowTab(form, "TabSettings");
                Assert.Equal(new[] { false, false, false, true }, panes.Select(p => p.Visible));

                // Command 9004 shows one dialog captioned Ui.App. Command 9005 disposes the main
                // form.
                var seen = Ui.Answer(f => DialogResult.OK);
                Ui.Ribbon(form, 9004);
                Assert.Equal(new[] { Ui.App }, seen);
                Ui.Ribbon(form, 9005);
                Assert.True(form.IsDisposed);
            }
            finally
            {
                Ui.Close(form);
            }
        }
    }
}
