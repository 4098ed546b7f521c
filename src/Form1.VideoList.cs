/*
 * Manages the download list on the main form: adding pasted YouTube addresses, removing rows,
 * starting, pausing and resuming downloads, and setting the buttons to match the selected row.
 * Each row is kept in several lists that share one index: the markup shown in lstVideos, plus
 * lstURLs, lstTitle, lstLongTitle, lstImages and mTags. Running downloads in DownloaderList are
 * tied to a row by matching the index together with the image path, long title and URL. Starting a
 * download runs a background worker that fetches the available video qualities. Its completion
 * handler then builds a FileDownloader, adds it to DownloaderList and starts it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Management;
using System.Web;
using System.Windows;
using System.Windows.Forms;
using iTunesLib;

namespace FreeYouTubeToMp3Downloader
{
    public partial class Form1 : Form
    {
        #region Delete/Remove Button Event

        /// <summary>
        /// Removes every selected row from all the parallel lists and stops its downloader. Before
        /// each row is dropped, the downloaders of later rows have their VideoIndex lowered by one
        /// so they still point at their own rows. The context menu's Remove item has the same body,
        /// so a change here must be made there too.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            // ListCount is read again on each pass, so the loop bound shrinks as rows are removed.
            for (int i = 0; i < lstVideos.ListCount; i++)
            {
                if (lstVideos.get_Selected(i))
                {
                    foreach (FileDownloader dl in DownloaderList)
                    {
                        // A downloader belongs to row i only when the index and all three stored
                        // values match. Matching all four keeps a downloader from being taken for
                        // a different row that has shifted into the same index.
                        if (dl.VideoIndex == i
                            && dl.VideoImage == lstImages.Items[i].ToString()
                            && dl.VideoTitle == lstLongTitle.Items[i].ToString()
                            && dl.VideoURL == lstURLs.Items[i].ToString())
                        {
                            dl.Stop(true);
                        }
                        else
                        {
                            // Every downloader past the removed row moves up one place. For
                            // example, with rows 0 to 3 and row 1 removed, downloaders at 2 and 3
                            // become 1 and 2.
                            if (dl.VideoIndex > i)
                                dl.VideoIndex -= 1;
                        }
                    }
                    // The owning downloader still has VideoIndex i because the first pass lowered
                    // only higher indices, so it is found again here and removed from
                    // DownloaderList.
                    foreach (FileDownloader dl in DownloaderList)
                    {
                        if (dl.VideoIndex == i
                            && dl.VideoImage == lstImages.Items[i].ToString()
                            && dl.VideoTitle == lstLongTitle.Items[i].ToString()
                            && dl.VideoURL == lstURLs.Items[i].ToString())
                        {
                            dl.Stop(true);
                            DownloaderList.Remove(dl);
                            // The loop is left right after Remove so enumeration does not go on
                            // over the changed collection, and only the first match is removed.
                            break;
                        }
                    }

                    // All six parallel lists must lose the same index, or every later row would
                    // pair a title with the wrong URL or image.
                    lstVideos.RemoveItem(i);
                    lstURLs.Items.RemoveAt(i);
                    lstTitle.Items.RemoveAt(i);
                    lstLongTitle.Items.RemoveAt(i);
                    mTags.RemoveAt(i);

                    // The image path is read before lstImages drops the entry, so the thumbnail
                    // file on disk is deleted while its path is still available.
                    if (File.Exists(lstImages.Items[i].ToString()))
                        File.Delete(lstImages.Items[i].ToString());

                    lstImages.Items.RemoveAt(i);
                    // The row that slid into index i has not been checked yet, so i is stepped
                    // back to test it on the next pass.
                    i--;
                }
            }

            // With no rows left there is nothing to select, so download and pause are disabled as
            // well as remove.
            if (lstVideos.ListCount > 0)
            {
                this.btnRemove.Enabled = true;
                removeToolStripMenuItem.Enabled = true;
            }
            else
            {
                this.btnRemove.Enabled = false;
                removeToolStripMenuItem.Enabled = false;

                this.btnDownload.Enabled = false;
                this.btnPause.Enabled = false;
                downloadToolStripMenuItem.Enabled = false;
                pauseToolStripMenuItem.Enabled = false;
            }
        }

        #endregion

        #region Video List

        /// <summary>
        /// Button code 2 opens the context menu at the pointer position inside the list.
        /// </summary>
        private void lstVideos_MouseUp(object sender, AxXtremeSuiteControls._DListBoxEvents_MouseUpEvent e)
        {
            if (e.button == 2)
            {
                contextMenuStrip1.Show(lstVideos, e.x, e.y);
            }
        }

        private void lstVideos_KeyUp(object sender, AxXtremeSuiteControls._DListBoxEvents_KeyUpEvent e)
        {
            // Only the key is tested, so a plain V release also
            // pastes whatever text is on the clipboard.
            if (e.keyCode == (int)Keys.V)
            {
                // Clipboard text that is not text, such as an image, leaves the string empty, so
                // none of the prefix tests match and nothing is loaded.
                string sURL = "";
                if(Clipboard.ContainsText()) sURL = Clipboard.GetText();
                else sURL = "";

                // The whole clipboard is first checked for any of the four watch or playlist
                // prefixes, anywhere in the text. If none appears, nothing is loaded, though the
                // buttons are still refreshed below.
                if (sURL.IndexOf("http://www.youtube.com/watch?v=", 0) >= 0
                    || sURL.IndexOf("https://www.youtube.com/watch?v=", 0) >= 0
                    || sURL.IndexOf("http://www.youtube.com/playlist?list=", 0) >= 0
                    || sURL.IndexOf("https://www.youtube.com/playlist?list=", 0) >= 0)
                {
                    // Text with CRLF breaks is split into lines, and each line is tested again, so
                    // lines without an address are skipped. For example, two lines where only the
                    // first holds a watch address load one video. Text broken only by LF has no
                    // CRLF, so it is passed whole as a single address.
                    if (sURL.IndexOf("\r\n", 0) >= 0)
                    {
                        string[] segments = Helper.Split(sURL, "\r\n");
                        foreach (string segment in segments)
                        {
                            if (segment.IndexOf("http://www.youtube.com/watch?v=", 0) >= 0
                                || segment.IndexOf("https://www.youtube.com/watch?v=", 0) >= 0
                                || segment.IndexOf("http://www.youtube.com/playlist?list=", 0) >= 0
                                || segment.IndexOf("https://www.youtube.com/playlist?list=", 0) >= 0)
                            {
                                LoadYouTubeURL(segment);
                            }
                        }
                    }
                    else
                        LoadYouTubeURL(sURL);
                }

                // The remove buttons follow the row count whether or not anything was added by
                // this paste.
                if (lstVideos.ListCount > 0)
                {
                    this.btnRemove.Enabled = true;
                    removeToolStripMenuItem.Enabled = true;
                }
                else
                {
                    this.btnRemove.Enabled = false;
                    removeToolStripMenuItem.Enabled = false;

                    this.btnDownload.Enabled = false;
                    this.btnPause.Enabled = false;
                    downloadToolStripMenuItem.Enabled = false;
                    pauseToolStripMenuItem.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Sets the download and pause controls from the status shown in the first selected row.
        /// The status is read by searching the row markup for the status TextBlock's text.
        /// downloader_ProgressChanged also calls this method with null event args, which are not
        /// read, so the buttons track status changes as a download runs.
        /// </summary>
        private void lstVideos_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lstVideos.ListCount; i++)
            {

                if (lstVideos.get_Selected(i))
                {
                    // The order of these checks matters. Fixed status words are tested (in the
                    // status line, not the title) before the bare "%" test, which stands for a
                    // download in progress.
                    if (lstVideos.get_List(i).IndexOf("Grid.Row='1' Text='Ready for download") >= 0)
                    {
                        // Only a ready row can be started, and it has nothing to pause yet.
                        btnDownload.Enabled = true;
                        btnPause.Enabled = false;
                        downloadToolStripMenuItem.Enabled = true;
                        pauseToolStripMenuItem.Enabled = false;
                    }
                    else if (lstVideos.get_List(i).IndexOf("Grid.Row='1' Text='Download Completed") >= 0)
                    {
                        btnDownload.Enabled = false;
                        btnPause.Enabled = false;
                        // A finished row resets the pause caption to its pause text.
                        // btnPause_Click picks pause or resume from that caption, so a stale
                        // resume caption would send the next click down the wrong branch.
                        btnPause.Caption = StringTable.Get("BUTTON_PAUSE");
                        downloadToolStripMenuItem.Enabled = false;
                        pauseToolStripMenuItem.Enabled = false;
                        pauseToolStripMenuItem.Text = StringTable.Get("MENU_PAUSE");
                    }
                    else if (lstVideos.get_List(i).IndexOf("Grid.Row='1' Text='Paused") >= 0)
                    {
                        btnDownload.Enabled = false;
                        btnPause.Enabled = true;
                        // A paused row offers resume. The caption is what btnPause_Click compares
                        // against to take the resume branch.
                        btnPause.Caption = StringTable.Get("BUTTON_RESUME");
                        downloadToolStripMenuItem.Enabled = false;
                        pauseToolStripMenuItem.Enabled = true;
                        pauseToolStripMenuItem.Text = StringTable.Get("MENU_RESUME");
                    }
                    else if (lstVideos.get_List(i).IndexOf("Grid.Row='1' Text='Queued") >= 0)
                    {
                        // Queued and starting rows get no actions, because no downloader exists
                        // for them yet to pause.
                        btnDownload.Enabled = false;
                        btnPause.Enabled = false;
                        downloadToolStripMenuItem.Enabled = false;
                        pauseToolStripMenuItem.Enabled = false;
                    }
                    else if (lstVideos.get_List(i).IndexOf("Grid.Row='1' Text='Download Started") >= 0)
                    {
                        btnDownload.Enabled = false;
                        btnPause.Enabled = false;
                        downloadToolStripMenuItem.Enabled = false;
                        pauseToolStripMenuItem.Enabled = false;
                    }
                    else if (lstVideos.get_List(i).IndexOf("%") >= 0)
                    {
                        btnDownload.Enabled = false;
                        btnPause.Enabled = true;
                        btnPause.Caption = StringTable.Get("BUTTON_PAUSE");
                        downloadToolStripMenuItem.Enabled = false;
                        pauseToolStripMenuItem.Enabled = true;
                        pauseToolStripMenuItem.Text = StringTable.Get("MENU_PAUSE");
                    }
                    else
                    {
                        btnDownload.Enabled = false;
                        btnPause.Enabled = false;
                        btnPause.Caption = StringTable.Get("BUTTON_PAUSE");
                        downloadToolStripMenuItem.Enabled = false;
                        pauseToolStripMenuItem.Enabled = false;
                        pauseToolStripMenuItem.Text = StringTable.Get("MENU_PAUSE");
                    }
                    // Only the first selected row decides the button state.
                    break;
                }
            }

            // Any row in the list can be removed, so remove is enabled whenever the list is not
            // empty.
            if (lstVideos.ListCount > 0)
            {
                this.btnRemove.Enabled = true;
                removeToolStripMenuItem.Enabled = true;
            }
        }

        #endregion

        #region Context Menu Strip

        /// <summary>
        /// Same removal as btnRemove_Click: the selected rows are removed from every parallel list,
        /// their downloaders are stopped and dropped, and the indices of later downloaders are
        /// shifted down. Both handlers must stay in step.
        /// </summary>
        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lstVideos.ListCount; i++)
            {
                if (lstVideos.get_Selected(i))
                {
                    foreach (FileDownloader dl in DownloaderList)
                    {
                        if (dl.VideoIndex == i
                            && dl.VideoImage == lstImages.Items[i].ToString()
                            && dl.VideoTitle == lstLongTitle.Items[i].ToString()
                            && dl.VideoURL == lstURLs.Items[i].ToString())
                        {
                            dl.Stop(true);
                        }
                        else
                        {
                            if (dl.VideoIndex > i)
                                dl.VideoIndex -= 1;
                        }
                    }
                    foreach (FileDownloader dl in DownloaderList)
                    {
                        if (dl.VideoIndex == i
                            && dl.VideoImage == lstImages.Items[i].ToString()
                            && dl.VideoTitle == lstLongTitle.Items[i].ToString()
                            && dl.VideoURL == lstURLs.Items[i].ToString())
                        {
                            dl.Stop(true);
                            DownloaderList.Remove(dl);
                            break;
                        }
                    }

                    lstVideos.RemoveItem(i);
                    lstURLs.Items.RemoveAt(i);
                    lstTitle.Items.RemoveAt(i);
                    lstLongTitle.Items.RemoveAt(i);
                    mTags.RemoveAt(i);

                    if (File.Exists(lstImages.Items[i].ToString()))
                        File.Delete(lstImages.Items[i].ToString());

                    lstImages.Items.RemoveAt(i);
                    i--;
                }
            }

            if (lstVideos.ListCount > 0)
            {
                this.btnRemove.Enabled = true;
                removeToolStripMenuItem.Enabled = true;
            }
            else
            {
                this.btnRemove.Enabled = false;
                removeToolStripMenuItem.Enabled = false;
                
                this.btnDownload.Enabled = false;
                this.btnPause.Enabled = false;
                downloadToolStripMenuItem.Enabled = false;
                pauseToolStripMenuItem.Enabled = false;
            }
        }

        #endregion

        #region Download & Pause Button Event

        /// <summary>
        /// Starts the first selected row. If the download limit is reached it is marked Queued
        /// instead. Otherwise a background worker is launched to look up the video's qualities, and
        /// myWorker_RunWorkerCompleted turns that result into a running FileDownloader.
        /// </summary>
        private void btnDownload_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lstVideos.ListCount; i++)
            {
                if (lstVideos.get_Selected(i))
                {
                    bool bLimit = false;
                    // A limit of 0 means no cap. Text that is not a 16-bit integer counts as 2.
                    if (GetDownloadLimit() != 0)
                    {
                        // For example, a limit of 3 with 3 active downloads gives bLimit true, so
                        // the row is queued and no worker starts.
                        if (GetDownloadLimit() <= GetActiveDownloadCount())
                        {
                            bLimit = true;
                        }
                    }
                    if (bLimit)
                    {
                        lstVideos.set_List(i, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='"
                            + lstImages.Items[i].ToString()
                            + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='"
                            + lstTitle.Items[i].ToString()
                            + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Queued'/> </Grid></StackPanel></Border>");
                        // A queued row returns before any worker is created, so nothing here
                        // starts it later.
                        return;
                    }
                    // Proxy settings are copied into fields on the UI thread before the worker
                    // starts. myWorker_DoWork reads these fields on the background thread, not the
                    // text boxes.
                    mProxyAddress = txtProxyAddress.Text;
                    mProxyPort = txtProxyPort.Text;
                    mProxyUsername = txtProxyUsername.Text;
                    mProxyPassword = txtProxyPassword.Text;
                    mProxyType = cboProxy.SelectedIndex;
                    if (chkEnableLogging.Checked) Helper.WriteToLog(DateTime.Now.ToString() + " - Downloading " + lstLongTitle.Items[i].ToString(), Application.StartupPath.Replace("\\", "\\\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");

                    // The row is set to a started status, which lstVideos_Click maps to no
                    // actions, so the same row can't be started twice while the lookup runs.
                    btnDownload.Enabled = false;
                    lstVideos.set_List(i, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" 
                        + lstImages.Items[i].ToString()
                        + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='"
                        + lstTitle.Items[i].ToString()
                        + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Download Started...Please Wait.'/> </Grid></StackPanel></Border>");

                    // myWorker is replaced on every start. The completion handler takes its worker
                    // from sender, so overlapping lookups each finish with their own row data.
                    myWorker = new MyBackgroundWorker();
                    // The row's identity values are copied onto the worker so the completion
                    // handler can find the row again even if rows above it are removed meanwhile.
                    myWorker.VideoIndex = i;
                    myWorker.VideoTitle = lstLongTitle.Items[i].ToString();
                    myWorker.VideoURL = lstURLs.Items[i].ToString();
                    myWorker.VideoImage = lstImages.Items[i].ToString();
                    myWorker.DoWork += new DoWorkEventHandler(myWorker_DoWork);
                    myWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(myWorker_RunWorkerCompleted);
                    myWorker.RunWorkerAsync();
                    // Only one selected row is started per click.
                    break;
                }
            }
        }

        /// <summary>
        /// Pauses or resumes the downloader of the first selected row that has one. The branch is
        /// chosen by comparing the pause button's caption with the localized pause and resume
        /// strings. A caption matching neither does nothing.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
            if (btnPause.Caption == StringTable.Get("BUTTON_PAUSE"))
            {
                bool bFound = false;
                for (int i = 0; i < lstVideos.ListCount; i++)
                {
                    if (lstVideos.get_Selected(i))
                    {
                        // A selected row with no matching downloader is skipped, and the search
                        // goes on to the next selected row.
                        foreach (FileDownloader dl in DownloaderList)
                        {
                            if (dl.VideoIndex == i
                                && dl.VideoImage == lstImages.Items[i].ToString()
                                && dl.VideoTitle == lstLongTitle.Items[i].ToString()
                                && dl.VideoURL == lstURLs.Items[i].ToString())
                            {
                                // The row shows Paused before dl.Pause() is called, and the
                                // caption switches to resume so the next click takes the other
                                // branch.
                                lstVideos.set_List(i, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='"
                                    + lstImages.Items[i].ToString()
                                    + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='"
                                    + lstTitle.Items[i].ToString()
                                    + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Paused'/> </Grid></StackPanel></Border>");
                                bFound = true;
                                this.btnDownload.Enabled = false;
                                this.btnPause.Enabled = true;
                                btnPause.Caption = StringTable.Get("BUTTON_RESUME");
                                downloadToolStripMenuItem.Enabled = false;
                                pauseToolStripMenuItem.Enabled = true;
                                pauseToolStripMenuItem.Text = StringTable.Get("MENU_RESUME");
                                dl.Pause();
                                break;
                            }
                        }
                        // bFound stops the outer loop once one downloader has been handled,
                        // because break above only leaves the inner foreach.
                        if (bFound) break;
                    }
                }
            }
            else if (btnPause.Caption == StringTable.Get("BUTTON_RESUME"))
            {
                bool bFound = false;
                for (int i = 0; i < lstVideos.ListCount; i++)
                {
                    if (lstVideos.get_Selected(i))
                    {
                        foreach (FileDownloader dl in DownloaderList)
                        {
                            if (dl.VideoIndex == i
                                && dl.VideoImage == lstImages.Items[i].ToString()
                                && dl.VideoTitle == lstLongTitle.Items[i].ToString()
                                && dl.VideoURL == lstURLs.Items[i].ToString())
                            {
                                // The downloader is resumed first, and then the row shows a
                                // resuming status until progress updates replace it.
                                dl.Resume();
                                lstVideos.set_List(i, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='"
                                    + lstImages.Items[i].ToString()
                                    + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='"
                                    + lstTitle.Items[i].ToString()
                                    + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Resuming...Please wait.'/> </Grid></StackPanel></Border>");
                                bFound = true;
                                this.btnDownload.Enabled = false;
                                this.btnPause.Enabled = true;
                                btnPause.Caption = StringTable.Get("BUTTON_PAUSE");
                                downloadToolStripMenuItem.Enabled = false;
                                pauseToolStripMenuItem.Enabled = true;
                                pauseToolStripMenuItem.Text = StringTable.Get("MENU_PAUSE");
                                break;
                            }
                        }
                        if (bFound) break;
                    }
                }
            }
        }

        #endregion

        #region MyWorker

        /// <summary>
        /// Runs on the worker thread. Any exception thrown here reaches the completion handler as
        /// e.Error instead of propagating.
        /// </summary>
        void myWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            MyBackgroundWorker worker = (MyBackgroundWorker)sender;
            // An address holding "playlist?" is treated as a playlist and yields every video's
            // entries. Any other address yields the quality list for one video.
            if(worker.VideoURL.IndexOf("playlist?") >= 0)
                e.Result = YouTubeDownloader.GetYouTubePlaylistVideoUrls(worker.VideoURL, mProxyAddress, mProxyPort, mProxyUsername, mProxyPassword, mProxyType);
            else
                e.Result = YouTubeDownloader.GetYouTubeVideoUrls(worker.VideoURL, mProxyAddress, mProxyPort, mProxyUsername, mProxyPassword, mProxyType);
        }

        /// <summary>
        /// Runs after the lookup finishes. It finds the worker's row again, turns the returned
        /// quality list into a FileDownloader that is added to DownloaderList and started, and
        /// marks the row as failed if no entries came back. An error from the lookup resets the row
        /// to ready and shows the message.
        /// </summary>
        void myWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The result is read only when there is no error, because reading Result on a failed
            // worker would throw.
            List<YouTubeVideoQuality> result = e.Error == null ? e.Result as List<YouTubeVideoQuality> : null;

            try
            {
                MyBackgroundWorker worker = (MyBackgroundWorker)sender;
                this.UseWaitCursor = false;

                // Rows above may have been removed while the worker ran, so its row is found again
                // by the same match that pause and remove use; a removed row is dropped.
                worker.VideoIndex = -1;
                // There is no break, so if two rows have the same URL, image and long title, the
                // last one wins.
                for (int i = 0; i < lstURLs.Items.Count; i++)
                    if (lstURLs.Items[i].ToString() == worker.VideoURL && lstImages.Items[i].ToString() == worker.VideoImage && lstLongTitle.Items[i].ToString() == worker.VideoTitle)
                        worker.VideoIndex = i;
                if (worker.VideoIndex < 0)
                {
                    worker.Dispose();
                    return;
                }

                // Rethrowing sends a lookup error to the catch below, which resets the row and
                // reports the message.
                if (e.Error != null) throw e.Error;

                if (worker.VideoURL.IndexOf("playlist?") >= 0)
                {
                    // The names checked here have no folder, so File.Exists and File.Delete
                    // resolve them against the process's current directory.
                    foreach (YouTubeVideoQuality item in result)
                    {
                        if (File.Exists(item.VideoTitle + " [" + item.QualityName + "]." + item.Extension))
                        {
                            File.Delete(item.VideoTitle + " [" + item.QualityName + "]." + item.Extension);
                        }
                    }
                    // One FileDownloader handles the whole playlist. OutputFile is left empty and
                    // LocalDirectory is set, and each entry gets its own file name in Files.
                    downloader = new FileDownloader();
                    downloader.ProgressChanged += new EventHandler(downloader_ProgressChanged);
                    downloader.Completed += new EventHandler(downloader_Completed);
                    downloader.Paused += new EventHandler(downloader_Paused);
                    downloader.OutputFile = "";
                    downloader.LocalDirectory = txtOutputFolder.Text;
                    // The downloader keeps the same four identity values the worker had. Pause,
                    // remove and lstVideos_Click find it again by these values.
                    downloader.VideoIndex = worker.VideoIndex;
                    downloader.VideoImage = worker.VideoImage;
                    downloader.VideoTitle = worker.VideoTitle;
                    downloader.VideoURL = worker.VideoURL;
                    downloader.URLs.Clear();
                    downloader.URLs = result;
                    downloader.Files.Clear();
                    foreach (YouTubeVideoQuality info in result)
                    {
                        // Title characters that Windows forbids in file names are replaced with
                        // spaces. For example, "A/B: C?" becomes "A B  C ".
                        string text = info.VideoTitle;
                        text = text.Replace("/", " ");
                        text = text.Replace("*", " ");
                        text = text.Replace("\\", " ");
                        text = text.Replace(":", " ");
                        text = text.Replace("?", " ");
                        text = text.Replace("<", " ");
                        text = text.Replace(">", " ");
                        text = text.Replace("|", " ");
                        text = text.Replace("\"", " ");
                        downloader.Files.Add(new FileDownloader.FileInfo(info.DownloadUrl.Trim(), text + "." + info.Extension));
                    }
                    // The downloader is added to DownloaderList before Start, so pause and remove
                    // can find it as soon as it runs.
                    DownloaderList.Add(downloader);
					downloader.Start();	
                }
                else
                {
                    if (result.Count > 0)
                    {
                        string outputFile = "";
                        int index = 0;
                        bool bDone = false;
                        // The first pass looks for the "MP4 Video - HD 720p" entry whose URL
                        // contains "sparams=cp".
                        for (int ctr = 0; ctr < result.Count; ctr++)
                        {
                            if (result[ctr].QualityName == "MP4 Video - HD 720p" && result[ctr].DownloadUrl.IndexOf("sparams=cp") >= 0)
                            {
                                index = ctr;
                                bDone = true;
                                break;
                            }
                        }
                        if (!bDone)
                        {
                            // If there is no such entry, the second pass takes the first URL
                            // containing "sparams=cp" of any quality. If neither pass matches,
                            // index stays 0 and the first entry is used. For example, with entries
                            // 360p without it, 720p without it and 480p with it, the 480p entry at
                            // index 2 is chosen.
                            for (int ctr = 0; ctr < result.Count; ctr++)
                            {
                                if (result[ctr].DownloadUrl.IndexOf("sparams=cp") >= 0)
                                {
                                    index = ctr;
                                    bDone = true;
                                    break;
                                }
                            }
                        }

                        string text = result[index].VideoTitle;
                        text = text.Replace("/", " ");
                        text = text.Replace("*", " ");
                        text = text.Replace("\\", " ");
                        text = text.Replace(":", " ");
                        text = text.Replace("?", " ");
                        text = text.Replace("<", " ");
                        text = text.Replace(">", " ");
                        text = text.Replace("|", " ");
                        text = text.Replace("\"", " ");
                        // The folder text is joined directly to the file name without adding a
                        // separator. The name has the form "title [quality].ext".
                        outputFile = txtOutputFolder.Text + text + " [" + result[index].QualityName + "]." + result[index].Extension;

                        // An existing file with the same name is deleted before the download
                        // starts.
                        if (File.Exists(outputFile)) File.Delete(outputFile);

                        downloader = new FileDownloader();
                        downloader.ProgressChanged += new EventHandler(downloader_ProgressChanged);
                        downloader.Completed += new EventHandler(downloader_Completed);
                        downloader.Paused += new EventHandler(downloader_Paused);
                        downloader.OutputFile = outputFile;
                        downloader.VideoIndex = worker.VideoIndex;
                        downloader.VideoImage = worker.VideoImage;
                        downloader.VideoTitle = worker.VideoTitle;
                        downloader.VideoURL = worker.VideoURL;
                        downloader.Files.Clear();
                        // A single video is one entry in Files with no per-file name, because the
                        // target path is already set in OutputFile.
                        downloader.Files.Add(new FileDownloader.FileInfo(result[index].DownloadUrl.Trim()));
                        DownloaderList.Add(downloader);
						downloader.Start();
                    }
                    else
                    {
                        // An empty quality list means there is nothing to download. The row shows
                        // a failed status, which lstVideos_Click maps to no actions.
                        lstVideos.set_List(worker.VideoIndex, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" 
                            + lstImages.Items[worker.VideoIndex].ToString()
                            + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" 
                            + lstTitle.Items[worker.VideoIndex].ToString()
                            + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Could not download.'/> </Grid></StackPanel></Border>");
                        if (chkEnableLogging.Checked) Helper.WriteToLog(DateTime.Now.ToString() + " - Could not download [" + worker.VideoTitle.Trim() + "]", Application.StartupPath.Replace("\\", "\\\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");
                    }
                }
                
                // The error path goes straight to the catch, which disposes the worker too.
                worker.Dispose();
                return;
            }
            catch (Exception exception)
            {
                // The row is made ready again, so the download can be tried once more.
                MyBackgroundWorker worker = (MyBackgroundWorker)sender;
                // The catch rebuilds the row at worker.VideoIndex, the index found again above.
                lstVideos.set_List(worker.VideoIndex, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='"
                    + lstImages.Items[worker.VideoIndex].ToString()
                    + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='"
                    + lstTitle.Items[worker.VideoIndex].ToString()
                    + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Ready for download'/> </Grid></StackPanel></Border>");
                worker.Dispose();
                MessageBox.Show(exception.Message);
                if (chkEnableLogging.Checked) Helper.WriteToLog(DateTime.Now.ToString() + " - Error Downloading [" + exception.Message + "]", Application.StartupPath.Replace("\\", "\\\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");
            }
        }

        /// <summary>
        /// Each progress event reruns the click logic against the first selected row, so the pause
        /// and download controls follow its status as the downloader updates the rows.
        /// </summary>
        private void downloader_ProgressChanged(object sender, EventArgs e)
        {
            if (lstVideos.ListCount > 0) lstVideos_Click(lstVideos, null);
        }

        #endregion
    }
}
