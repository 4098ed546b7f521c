/*
 * Seeds the saved download limit and format in the registry through RegistryHelper, then opens the
 * main window. It checks the ribbon tab captions, the empty video list, the Paste button and that
 * both saved values are restored. Format index 1 shows as "AAC", and the quality list is filtered
 * to entries starting with "AAC".
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FreeYouTubeToMp3Downloader.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensWithRibbonListAndRestoredSettings()
        {
            RegistryHelper.SaveSetting(Ui.App, "txtDownloadLimit", "2");
            RegistryHelper.SaveSetting(Ui.App, "cboFormats", "1");
            Form1 form = Ui.Open(false);
            try
            {
                Assert.Equal("Download", Ui.Get<XtremeCommandBars.RibbonTab>(form, "TabDownloadYouTube").Caption);
                Assert.Equal("Settings", Ui.Get<XtremeCommandBars.RibbonTab>(form, "TabSettings").Caption);
                Assert.True(Ui.Get<GroupBox>(form, "grpBxDownload").Visible);
                Assert.Equal(0, Ui.Get<AxXtremeSuiteControls.AxListBox>(form, "lstVideos").ListCount);
                Assert.Equal("Paste", Ui.Get<AxXtremeSuiteControls.AxPushButton>(form, "btnPaste").Caption);
                Assert.Equal("2", Ui.Get<TextBox>(form, "txtDownloadLimit").Text);
                Assert.Equal("AAC", Ui.Get<ComboBox>(form, "cboFormats").Text);
                Assert.All(Ui.Get<ComboBox>(form, "cboAudioQuality").Items.Cast<string>(), q => Assert.StartsWith("AAC", q));
            }
            finally
            {
                Ui.Close(form);
            }
        }
    }
}
