using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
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
        private static T C<T>(object o, string name)
        {
            return Ui.Get<T>(o, name);
        }

        private static void Reopen(ref Form1 form)
        {
            Ui.Close(form);
            form = Ui.Open(false);
        }

        private static void ShowTab(Form1 form, string tab)
        {
            C<RibbonBar>(form, "MyRibbonBar").SelectedTab = C<RibbonTab>(form, tab);
            Ui.Ribbon(form, 9604);
        }

        private static void ShowSettings(Form1 form, int pane)
        {
            ShowTab(form, "TabConvertVideo");
            C<AxTabControl>(form, "axTabControl1").SelectedItem = pane;
        }

        [Fact]
        public void ControlsOnEachSettingsTabKeepTheirValueAfterARestart()
        {
            Form1 form = Ui.Open();
            try
            {
                C<ComboBox>(form, "cboFormats").SelectedIndex = 3;
                C<ComboBox>(form, "cboAudioQuality").SelectedIndex = 1;
                C<ComboBox>(form, "cboProxy").SelectedIndex = 2;
                C<TextBox>(form, "txtProxyPort").Text = "8080";
                C<ComboBox>(form, "cboSeparatingChar").SelectedIndex = 3;
                C<TextBox>(form, "txtPrefix").Text = "pre";
                C<TextBox>(form, "txtDefaultComment").Text = "my comment";
                Reopen(ref form);
                Assert.Equal("OGG 192 kBit/s", C<ComboBox>(form, "cboAudioQuality").Text);
                Assert.Equal(2, C<ComboBox>(form, "cboProxy").SelectedIndex);
                Assert.True(C<TextBox>(form, "txtProxyPort").Enabled);
                Assert.Equal("8080", C<TextBox>(form, "txtProxyPort").Text);
                Assert.Equal(3, C<ComboBox>(form, "cboSeparatingChar").SelectedIndex);
                Assert.Equal("pre", C<TextBox>(form, "txtPrefix").Text);
                Assert.Equal("my comment", C<TextBox>(form, "txtDefaultComment").Text);
            }
            finally
            {
                Ui.Close(form);
            }
        }

        private static string Captions(Form1 form)
        {
            return string.Join("|", C<RibbonTab>(form, "TabConvertVideo").Caption, C<RibbonGroup>(form, "GroupAddURL").Caption,
                C<AxTabControl>(form, "axTabControl1").Item(1).Caption, C<CheckBox>(form, "chkAutoLaunch").Text,
                C<Button>(form, "btnShowLog").Text, C<AxPushButton>(form, "btnPaste").Caption,
                C<ToolStripMenuItem>(form, "removeToolStripMenuItem").Text, C<Label>(form, "lblSampleOutput").Text);
        }

        [Fact]
        public void EachLanguageSetsItsCaptionsAndStaysAfterARestart()
        {
            Form1 form = Ui.Open();
            try
            {
                ComboBox languages = C<ComboBox>(form, "cboLanguages");
                string english = Captions(form);
                string[] seen = new string[6];
                for (int i = 5; i >= 0; i--)
                {
                    languages.SelectedIndex = i;
                    seen[i] = Captions(form);
                    Assert.Equal(StringTable.Get("BUTTON_PAUSE"), C<AxPushButton>(form, "btnPause").Caption);
                    Assert.NotEqual(StringTable.Get("BUTTON_RESUME"), C<AxPushButton>(form, "btnPause").Caption);
                }
                Assert.Equal(english, seen[0]);
                Assert.Equal(6, seen.Distinct().Count());
                Assert.All(english.Split('|').Zip(seen[4].Split('|'), Tuple.Create), p => Assert.NotEqual(p.Item1, p.Item2));
                languages.SelectedIndex = 5;
                Reopen(ref form);
                Assert.Equal(5, C<ComboBox>(form, "cboLanguages").SelectedIndex);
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
                Label sample = C<Label>(form, "lblSampleOutput");
                string start = StringTable.Get("OUTPUT_SAMPLEOUT") + "#";
                Assert.Equal(start + "_Original_Video_Name#", sample.Text);
                C<TextBox>(form, "txtPrefix").Text = "pre";
                C<TextBox>(form, "txtPostfix").Text = "post";
                C<ComboBox>(form, "cboSeparatingChar").SelectedIndex = 3;
                Assert.Equal(start + "pre-Original_Video_Name-post#", sample.Text);
                C<CheckBox>(form, "chkIncludeDownload").Checked = true;
                C<CheckBox>(form, "chkIncludeUpload").Checked = true;
                C<CheckBox>(form, "chkIncludeOrig").Checked = false;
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
                string run = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
                C<CheckBox>(form, "chkAutoLaunch").Checked = true;
                Reopen(ref form);
                Assert.True(C<CheckBox>(form, "chkAutoLaunch").Checked);
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(run))
                    Assert.Equal(Application.ExecutablePath, key.GetValue(Ui.App));
                C<CheckBox>(form, "chkAutoLaunch").Checked = false;
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(run))
                    Assert.Null(key.GetValue(Ui.App));
            }
            finally
            {
                Ui.Close(form);
            }
        }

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
            string lib = Ui.Temp("settings-library");
            for (int n = 1; n <= 2; n++)
            {
                string dir = Directory.CreateDirectory(Path.Combine(lib, "videos", "tagsvideo0" + n)).FullName;
                File.WriteAllLines(Path.Combine(dir, "info.txt"), new[] { "Clip " + n, "May 1, 2012" });
                using (Bitmap b = new Bitmap(120, 90)) b.Save(Path.Combine(dir, "thumb.jpg"), ImageFormat.Jpeg);
            }
            VideoSite.VideoSiteServer site = new VideoSite.VideoSiteServer(lib, 0);
            site.Start();
            System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy("127.0.0.1", site.Port);
            Form1 form = Ui.Open();
            try
            {
                C<ComboBox>(form, "cboProxy").SelectedIndex = 2;
                C<TextBox>(form, "txtProxyAddress").Text = "127.0.0.1";
                C<TextBox>(form, "txtProxyPort").Text = site.Port.ToString();
                C<TextBox>(form, "txtProxyUsername").Text = "u";
                for (int n = 1; n <= 2; n++)
                {
                    Ui.Answer(f => { foreach (TextBox t in f.Controls.OfType<TextBox>()) t.Text = "http://www.youtube.com/watch?v=tagsvideo0" + n; return DialogResult.OK; });
                    Ui.Ribbon(form, 9001);
                    Ui.StopAnswering();
                }
                AxListBox list = C<AxListBox>(form, "lstVideos");
                Assert.Equal(2, list.ListCount);
                list.set_Selected(1, true);

                string shown = null;
                OpenTags(form, t =>
                {
                    shown = C<TextBox>(t, "txtTitle").Text;
                    C<TextBox>(t, "txtTitle").Text = "New Title";
                    C<TextBox>(t, "txtArtist").Text = "New Artist";
                    return DialogResult.OK;
                });
                OpenTags(form, t =>
                {
                    C<TextBox>(t, "txtTitle").Text = "Cancelled";
                    return DialogResult.Cancel;
                });
                TagsEditor last = OpenTags(form, t => DialogResult.Cancel);
                Assert.Equal("Clip 2", shown);
                Assert.Equal("New Title", C<TextBox>(last, "txtTitle").Text);
                Assert.Equal("New Artist", C<TextBox>(last, "txtArtist").Text);
                Assert.Equal("Clip 1", C<List<Tags>>(form, "mTags")[0].Title);

                ContextMenuStrip menu = C<ContextMenuStrip>(form, "contextMenuStrip1");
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
            string ini = Path.Combine(Application.StartupPath, "Preset.ini");
            string backup = File.ReadAllText(ini);
            Form1 form = Ui.Open();
            try
            {
                C<ComboBox>(form, "cboAudioQuality").SelectedIndex = 2;
                ShowSettings(form, 0);
                string shown = null;
                Ui.Answer(f =>
                {
                    shown = ((PresetEditor)f).cboPreset.Text + "|" + C<ComboBox>(f, "cboBitrate").Text;
                    C<ComboBox>(f, "cboBitrate").Text = "160 kBit/s";
                    f.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
                    return DialogResult.Cancel;
                });
                C<Button>(form, "btnEdit").PerformClick();
                Assert.Equal("MP3 128 kBit/s|128 kBit/s", shown);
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
            string record = Path.Combine(Ui.Temp("settings-notepad"), "notepad.txt");
            Environment.SetEnvironmentVariable("NOTEPAD_STANDIN_LOG", record);
            Form1 form = Ui.Open();
            try
            {
                C<CheckBox>(form, "chkEnableLogging").Checked = true;
                Reopen(ref form);
                ShowSettings(form, 1);
                C<Button>(form, "btnShowLog").PerformClick();
                Assert.True(Ui.Pump(() => File.Exists(record), 10000));
                Assert.Equal(log, File.ReadAllText(record).Trim());
                Assert.Contains("Software started", File.ReadAllText(log));
                C<Button>(form, "btnClearLog").PerformClick();
                Assert.False(File.Exists(log));
                var seen = Ui.Answer(f => DialogResult.OK);
                C<Button>(form, "btnShowLog").PerformClick();
                Assert.Equal(new[] { "No Log Report" }, seen);
            }
            finally
            {
                Ui.Close(form);
                Environment.SetEnvironmentVariable("NOTEPAD_STANDIN_LOG", null);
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
                Control list = C<GroupBox>(form, "grpBxDownload");
                AxTabControl tabs = C<AxTabControl>(form, "axTabControl1");
                Control[] panes = { C<Control>(form, "paneGeneral"), C<Control>(form, "paneAdvance"), C<Control>(form, "paneOutput"), C<Control>(form, "paneTags") };
                ShowTab(form, "TabConvertVideo");
                Assert.True(tabs.Visible && !list.Visible);
                Assert.Equal(new[] { true, false, false, false }, panes.Select(p => p.Visible));
                tabs.SelectedItem = 3;
                Assert.Equal(new[] { false, false, false, true }, panes.Select(p => p.Visible));
                ShowTab(form, "TabDownloadYouTube");
                Assert.True(list.Visible && !tabs.Visible);
                ShowTab(form, "TabConvertVideo");
                Assert.Equal(new[] { false, false, false, true }, panes.Select(p => p.Visible));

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
