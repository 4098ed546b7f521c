/*
 * Drives the main form end to end through the Ui helper, adding links against a local VideoSite
 * server that serves a small library written to a temp folder. xUnit builds a new instance for
 * every test, so each test gets a freshly written library and its own running server, which
 * Dispose stops. Each test opens the form, points it at the server and adds links with Ui.AddLink,
 * which returns one string per dialog it met and answers them with the given DialogResult. The
 * tests then check the rows, lstURLs and mTags, and the finally blocks close the form even when an
 * assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AxXtremeSuiteControls;
using Xunit;

namespace FreeYouTubeToMp3Downloader.Tests
{
    public class AddLinkTests : IDisposable
    {
        /// <summary>
        /// lstURLs is expected to hold exactly Watch plus the video id, whatever other parameters
        /// the added link carried.
        /// </summary>
        private const string Watch = "http://www.youtube.com/watch?v=";
        /// <summary>
        /// Playlist link for PLtwo, which the constructor writes with the title Two Clips and the
        /// videos clip1 and clip2.
        /// </summary>
        private const string List = "http://www.youtube.com/playlist?list=PLtwo";
        private readonly VideoSite.VideoSiteServer site;

        public AddLinkTests()
        {
            string dir = Ui.Temp("addlink-library");
            Ui.WriteLibraryVideo(dir, "clip1", "First Clip", "May 1, 2012");
            Ui.WriteLibraryVideo(dir, "clip2", "Second Clip", "June 15, 2012");
            Ui.WriteLibraryVideo(dir, "clip3", "Third Clip", "July 4, 2012");
            // clip4's title mixes a quote, angle brackets, an ampersand and status-like words, so
            // it tests both markup escaping and status detection.
            Ui.WriteLibraryVideo(dir, "clip4", "Converting Queued Tapes: Don't <Stop> & Go", "July 4, 2012");
            Ui.WriteLibraryVideo(dir, "nothumb", "No Thumbnail", "July 4, 2012");
            // Removing nothumb's thumbnail makes fetching it fail, for the no-thumbnail test.
            File.Delete(Path.Combine(dir, "videos", "nothumb", "thumb.jpg"));
            Directory.CreateDirectory(Path.Combine(dir, "playlists"));
            // A playlist file holds its title on the first line and its video ids on the following
            // lines; PLnothumb lists nothumb first.
            File.WriteAllLines(Path.Combine(dir, "playlists", "PLtwo.txt"), new[] { "Two Clips", "clip1", "clip2" });
            File.WriteAllLines(Path.Combine(dir, "playlists", "PLnothumb.txt"), new[] { "No Thumbnails", "nothumb", "clip1" });
            site = new VideoSite.VideoSiteServer(dir, 0);
            site.Start();
        }

        public void Dispose()
        {
            site.Dispose();
        }

        private Form1 Open()
        {
            Form1 form = Ui.Open();
            Ui.UseVideoSite(form, site);
            return form;
        }

        /// <summary>
        /// The markup rows, lstURLs and mTags are indexed together, so a row added to or removed
        /// from only one of them fails here.
        /// </summary>
        private static string[] Rows(Form1 form)
        {
            string[] rows = Ui.Rows(form);
            Assert.Equal(rows.Length, Ui.Get<ListBox>(form, "lstURLs").Items.Count);
            Assert.Equal(rows.Length, Ui.Get<List<Tags>>(form, "mTags").Count);
            return rows;
        }

        /// <summary>
        /// Takes the Text of the element in Grid row 1, the status line: for &lt;TextBlock
        /// Grid.Row='1' Text='Queued'/&gt; it gives Queued, and an empty string when no such
        /// element exists.
        /// </summary>
        private static string Status(string row)
        {
            return Regex.Match(row, "Grid.Row='1' Text='([^']*)'").Groups[1].Value;
        }

        [Fact]
        public void VideoLinkShowsThumbnailTitleAndReadyAndMakesTags()
        {
            Form1 form = Open();
            try
            {
                // The feature parameter is dropped, so lstURLs keeps only Watch + clip1; the space
                // in the expected text means the title must be followed by a space, not by more
                // letters.
                Assert.Empty(Ui.AddLink(form, Watch + "clip1&feature=related"));
                string row = Rows(form).Single();
                Assert.Contains("Text='First Clip ", row);
                Assert.Equal("Ready for download", Status(row));
                // The thumbnail path comes from the Image element's file URL; it must be a resized
                // image 60 to 67 pixels wide and exactly 50 high, and the same path is stored as
                // the tag's artwork.
                string thumb = Regex.Match(row, "<Image Source='file://([^']*)'").Groups[1].Value;
                using (Image image = Image.FromFile(thumb))
                {
                    Assert.InRange(image.Width, 60, 67);
                    Assert.Equal(50, image.Height);
                }
                Tags tags = Ui.Get<List<Tags>>(form, "mTags")[0];
                Assert.Equal("First Clip", tags.Title);
                // The upload date is stored in the current culture's short date format, not as the
                // site wrote it.
                Assert.Equal(new DateTime(2012, 5, 1).ToShortDateString(), tags.UploadDate);
                Assert.Equal(thumb, tags.ArtWorkFile);
                Assert.Equal(Watch + "clip1", Ui.Get<ListBox>(form, "lstURLs").Items[0]);

                // The video parameter after another one.
                Assert.Empty(Ui.AddLink(form, "http://www.youtube.com/watch?feature=related&v=clip2&t=5"));
                Assert.Contains("Text='Second Clip ", Rows(form)[1]);
                Assert.Equal(Watch + "clip2", Ui.Get<ListBox>(form, "lstURLs").Items[1]);
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void PlaylistShowsItsCountAndItsVideosAreAskedAboutOrDropped()
        {
            Form1 form = Open();
            try
            {
                Ui.AddLink(form, List);
                string row = Rows(form).Single();
                Assert.Contains("Text='Two Clips ", row);
                Assert.Equal("Ready for download - [2 video(s)]", Status(row));

                // With chkNotifyPlaylist on, a video already in a listed playlist raises one
                // dialog and No adds nothing; with it off such a video is dropped silently, while
                // a video outside the playlist is still added.
                Assert.Equal(new[] { "Video Exists In Playlist" }, Ui.AddLink(form, Watch + "clip2", DialogResult.No));
                Assert.Single(Rows(form));
                Ui.Get<CheckBox>(form, "chkNotifyPlaylist").Checked = false;
                Assert.Empty(Ui.AddLink(form, Watch + "clip1"));
                Assert.Single(Rows(form));
                Ui.AddLink(form, Watch + "clip3");
                Assert.Equal(2, Rows(form).Length);
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void SameLinkAgainAsksToRedownload()
        {
            Form1 form = Open();
            try
            {
                Ui.AddLink(form, Watch + "clip1");
                Ui.AddLink(form, Watch + "clip2");
                // No keeps both rows as they were; Yes removes the old clip1 row and adds a new
                // one at the end, so Second Clip moves to index 0.
                Assert.Equal(new[] { "Redownload URL" }, Ui.AddLink(form, Watch + "clip1", DialogResult.No));
                Assert.Equal(2, Rows(form).Length);
                Assert.Equal(new[] { "Redownload URL" }, Ui.AddLink(form, Watch + "clip1", DialogResult.Yes));
                string[] rows = Rows(form);
                Assert.Contains("Second Clip", rows[0]);
                Assert.Contains("First Clip", rows[1]);
                Assert.Equal("Ready for download", Status(rows[1]));
                Assert.Equal(Watch + "clip1", Ui.Get<ListBox>(form, "lstURLs").Items[1]);
                // The new row's thumbnail does not take the file of the row that moved up.
                List<Tags> tags = Ui.Get<List<Tags>>(form, "mTags");
                Assert.NotEqual(tags[0].ArtWorkFile, tags[1].ArtWorkFile);
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void UnknownVideoAndIncompleteProxyLeaveNoRow()
        {
            Form1 form = Open();
            try
            {
                // An unknown video raises one dialog, leaves all three lists empty and resets the
                // wait cursor, and a later valid link still works.
                Assert.Equal(new[] { "Unable To Load YouTube URL" }, Ui.AddLink(form, Watch + "nosuchclip"));
                Assert.Empty(Rows(form));
                Assert.False(form.UseWaitCursor);
                Ui.AddLink(form, Watch + "clip1");
                Assert.Equal("Ready for download", Status(Rows(form).Single()));

                Ui.Get<TextBox>(form, "txtProxyUsername").Text = "";
                // With the proxy username cleared, the link is refused before any row is added, so
                // the count stays at one.
                Assert.Equal(new[] { "Input Valid Proxy" }, Ui.AddLink(form, Watch + "clip2"));
                Assert.Single(Rows(form));
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void LinksWhoseThumbnailCannotBeFetchedAreAddedWithoutIt()
        {
            Form1 form = Open();
            try
            {
                // nothumb has no thumbnail file and PLnothumb starts with it, yet both still get a
                // row with a normal status.
                Assert.Empty(Ui.AddLink(form, Watch + "nothumb"));
                Assert.Empty(Ui.AddLink(form, "http://www.youtube.com/playlist?list=PLnothumb"));
                string[] rows = Rows(form);
                Assert.Equal("Ready for download", Status(rows[0]));
                Assert.Equal("Ready for download - [2 video(s)]", Status(rows[1]));
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void TitleWithQuotesAndStatusWordsShowsWholeAndIsNotTakenForAStatus()
        {
            Form1 form = Open();
            try
            {
                Ui.AddLink(form, Watch + "clip4");
                // The title sits escaped in the Grid column 1 element; decoding and trimming must
                // give back the whole title with its quote, brackets and ampersand.
                Match title = Regex.Match(Rows(form).Single(), "Grid.Column='1' Text='([^']*)'");
                Assert.Equal("Converting Queued Tapes: Don't <Stop> & Go", System.Net.WebUtility.HtmlDecode(title.Groups[1].Value).Trim());
                // Not started as a queued row, and Clear is not refused as if it were converting.
                Ui.Pump(() => false, 1500);
                Assert.Equal("Ready for download", Status(Rows(form).Single()));
                // Every dialog is answered OK and recorded, so an empty list after the ribbon
                // command shows none was raised.
                List<string> seen = Ui.Answer(f => DialogResult.OK);
                Ui.Ribbon(form, 9002);
                Assert.Empty(seen);
                Assert.Empty(Rows(form));
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void PasteVKeyAndAutoPasteAddEveryLink()
        {
            Form1 form = Open();
            try
            {
                // Every dialog is answered No and recorded; asked must stay empty, so no link here
                // may be taken for a duplicate.
                List<string> asked = Ui.Answer(f => DialogResult.No);
                // The middle clipboard line is not a link and is skipped, leaving two rows.
                Clipboard.SetText(Watch + "clip1\r\nnot a link\r\n" + Watch + "clip2");
                Ui.Click(form, "btnPaste");
                Assert.Equal(2, Rows(form).Length);

                Clipboard.SetText(List);
                // Key code 86 is Keys.V and shift 0 means no modifier, so the V key alone pastes
                // the playlist as the third row.
                Ui.Raise(Ui.VideoList(form), "KeyUpEvent", new _DListBoxEvents_KeyUpEvent(86, 0));
                Assert.Contains("[2 video(s)]", Rows(form)[2]);

                Ui.Get<CheckBox>(form, "chkAutoPaste").Checked = true;
                Clipboard.SetText(Watch + "clip3");
                // With auto paste on, new clipboard text is added without a click; the extra 1000
                // of pumping checks the same text is not added again, which would raise a
                // Redownload URL dialog and fill asked.
                Assert.True(Ui.Pump(() => Rows(form).Length == 4 && Status(Rows(form)[3]) == "Ready for download"));
                Ui.Pump(() => false, 1000);
                Assert.Empty(asked);
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void AutoDownloadStartsTheRowAtOnceOrQueuesItAtLimitZero()
        {
            Form1 form = Open();
            try
            {
                Ui.Get<TextBox>(form, "txtOutputFolder").Text = Ui.Temp("addlink-out") + "\\";
                Ui.Get<CheckBox>(form, "chkAutoDownload").Checked = true;
                Ui.AddLink(form, Watch + "clip1");
                // With auto download on and the default limit, the new row starts at once.
                Assert.Equal("Download Started...Please Wait.", Status(Rows(form)[0]));

                // A limit of 0 lets no new download start, so clip2 is queued; the test then waits
                // for row 0 to leave its started status.
                Ui.Get<TextBox>(form, "txtDownloadLimit").Text = "0";
                Ui.AddLink(form, Watch + "clip2");
                Assert.Equal("Queued", Status(Rows(form)[1]));
                Assert.True(Ui.Pump(() => Status(Rows(form)[0]) != "Download Started...Please Wait."));

                // A limit box that holds no number counts as 2, here and for timer2's queue.
                Ui.Get<TextBox>(form, "txtDownloadLimit").Text = "";
                Ui.AddLink(form, Watch + "clip3");
                Assert.Equal("Download Started...Please Wait.", Status(Rows(form)[2]));
                Assert.True(Ui.Pump(() => Status(Rows(form)[1]) != "Queued"));
            }
            finally
            {
                Ui.Close(form);
            }
        }
    }
}
