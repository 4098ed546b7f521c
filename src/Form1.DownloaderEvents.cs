/*
 * Handles the download side of the main form: it starts a download for the selected row, reacts
 * when a FileDownloader pauses or completes, polls the clipboard for links, and clears the
 * activity log. A menu click either marks the first selected row as Queued or starts a
 * MyBackgroundWorker loaded with that row's data. When a FileDownloader raises Completed, each
 * file it produced is converted with AudioConverter under a name built from the form's numbering,
 * prefix, date and postfix options, and the source file is then deleted unless the user keeps it.
 * Every row is addressed by one index that is shared by lstVideos and the parallel lists
 * lstImages, lstTitle, lstLongTitle, lstURLs and mTags. Each status change replaces the whole row
 * with a new markup string. The field mFileCounter carries the running number across downloads,
 * and timer2 is switched off while a conversion runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Web;

namespace FreeYouTubeToMp3Downloader
{
    public partial class Form1 : Form
    {
        #region Events_Handlers
        //***********************************************************
        // Raised when the downloader is paused.
        //***********************************************************
        private void downloader_Paused(object sender, EventArgs e)
        {
            // The sender is cast straight to FileDownloader, so this handler only works when it is
            // attached to FileDownloader events; any other sender throws InvalidCastException.
            // VideoIndex selects the same row in lstVideos and in each parallel list read below.
            FileDownloader downloader = (FileDownloader)sender;

            // The image path and title are placed inside single-quoted markup attributes as they
            // are; lstImages and lstTitle hold them markup-encoded, so a quote cannot end one early.
            lstVideos.set_List(downloader.VideoIndex, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[downloader.VideoIndex].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[downloader.VideoIndex].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Paused'/> </Grid></StackPanel></Border>");

            //Write to log
            if (chkEnableLogging.Checked) Helper.WriteToLog(DateTime.Now.ToString() + " - Download Paused for " + lstLongTitle.Items[downloader.VideoIndex].ToString(), Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");
        }
        //***********************************************************
        // Raised when the downloader is finished and intiates the conversion to mp3
        //***********************************************************
        private void downloader_Completed(object sender, EventArgs e)
        {
            // The same cast as in downloader_Paused applies here, and VideoIndex again ties the
            // finished downloader to its row and to its entry in mTags.
            FileDownloader downloader = (FileDownloader)sender;

            // If Completed arrives while IsPaused is set, the row only shows Paused; nothing is
            // logged, converted, deleted or disposed. The refresh through lstVideos_Click at the
            // end still runs.
            if (downloader.IsPaused) //If the download is paused
            {
                lstVideos.set_List(downloader.VideoIndex, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[downloader.VideoIndex].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[downloader.VideoIndex].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Paused'/> </Grid></StackPanel></Border>");
            }
            else
            {
                //Write to log
                if (chkEnableLogging.Checked) Helper.WriteToLog(DateTime.Now.ToString() + " - Download Completed for " + lstLongTitle.Items[downloader.VideoIndex].ToString(), Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");
                // The branch is chosen by finding the text "playlist?" anywhere in VideoURL. A
                // playlist converts every entry of downloader.Files, and any other URL converts
                // the single downloader.OutputFile.
                if (downloader.VideoURL.IndexOf("playlist?") >= 0) //This is for playlist that will convert only audio based on the list of files
                {
                    //Initialize file counter variables and loop thru the files
                    int separateFileCounter = 0;
                    // fileCounter advances for every entry, whether or not the file exists, so it
                    // always equals the position in Files. It numbers the status text as 1-based
                    // and indexes downloader.URLs for the upload date, so URLs needs at least as
                    // many entries as Files. separateFileCounter restarts at zero for each
                    // playlist, while mFileCounter is a form field that keeps counting across
                    // downloads.
                    int fileCounter = 0;

                    foreach (FileDownloader.FileInfo fileInfo in downloader.Files)
                    {
                        // The status row is rewritten before each file, for example "Converting
                        // File #3" when fileCounter is 2, and it adds the iTunes wording when
                        // chkAddToiTunes is checked.
                        if (chkAddToiTunes.Checked)
                            lstVideos.set_List(downloader.VideoIndex, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[downloader.VideoIndex].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[downloader.VideoIndex].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Converting File #" + (fileCounter + 1).ToString() + " and adding to iTunes...Please Wait.'/> </Grid></StackPanel></Border>");
                        else
                            lstVideos.set_List(downloader.VideoIndex, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[downloader.VideoIndex].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[downloader.VideoIndex].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Converting File #" + (fileCounter + 1).ToString() + "...Please Wait.'/> </Grid></StackPanel></Border>");

                        // The conversion below blocks this thread, so pending window messages,
                        // such as the repaint for the new status text, are processed first.
                        Application.DoEvents();

                        // The path is the output-folder text joined directly to the file name with
                        // no separator added, so txtOutputFolder.Text must already end with a path
                        // separator for the file to be found.
                        if (File.Exists(txtOutputFolder.Text + fileInfo.Name))
                        {
                            // A file that exists is logged under its file name here, while the
                            // single-video branch logs the long title instead.
                            if (chkEnableLogging.Checked) Helper.WriteToLog(DateTime.Now.ToString() + " - Converting To Audio " + fileInfo.Name, Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");

                            // Both counters are raised before the name is built, so the first
                            // numbered file gets 1, which PadLeft(3, '0') turns into "001". A
                            // value above 999 keeps all its digits, so 1000 stays "1000".
                            if (chkAddNumber.Checked) mFileCounter++;
                            // Only files that exist raise either counter, so a missing file leaves
                            // no gap in the numbering.
                            if (chkSeparateNumber.Checked) separateFileCounter++;

                            // The name pieces are joined in a fixed order: separate number,
                            // running number, prefix, original-name placeholder, download date,
                            // upload date, then postfix. The separator comes from mSeparateChar at
                            // the index chosen in cboSeparatingChar. The literal
                            // "Original_Video_Name" holds the place until the next step swaps in
                            // the real name. Slashes in the dates become underscores because "/"
                            // cannot appear in a Windows file name.
                            string preFileName =
                                    Helper.iif(chkSeparateNumber.Checked, separateFileCounter.ToString().PadLeft(3, '0') + mSeparateChar[cboSeparatingChar.SelectedIndex], "") +
                                    Helper.iif(chkAddNumber.Checked, mFileCounter.ToString().PadLeft(3, '0') + mSeparateChar[cboSeparatingChar.SelectedIndex], "") +
                                    Helper.iif(txtPrefix.Text != "", txtPrefix.Text, "") +
                                    Helper.iif(chkIncludeOrig.Checked, mSeparateChar[cboSeparatingChar.SelectedIndex] + "Original_Video_Name", "") +
                                    Helper.iif(chkIncludeDownload.Checked, mSeparateChar[cboSeparatingChar.SelectedIndex] + System.DateTime.Today.ToShortDateString().Replace("/", "_"), "") +
                                    Helper.iif(chkIncludeUpload.Checked, mSeparateChar[cboSeparatingChar.SelectedIndex] + downloader.URLs[fileCounter].UploadDate.Replace("/", "_"), "") +
                                    Helper.iif(txtPostfix.Text != "", mSeparateChar[cboSeparatingChar.SelectedIndex] + txtPostfix.Text, "");

                            //Replace the placeholder with the original file name
                            preFileName = preFileName.Replace("Original_Video_Name", fileInfo.Name.Substring(0, fileInfo.Name.Length - 4).Trim());

                            //Get rid of any __ and replace with single _
                            preFileName = preFileName.Replace("__", "_");

                            //Get rid of any beginning underscore lead by prefix or number
                            if (preFileName.StartsWith("_")) preFileName = preFileName.Substring(1);

                            //Disable timer2 to avoid problem of multiple file updates.
                            timer2.Enabled = false;
                            //Free up memory
                            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);

                            // A new AudioConverter is made for each file. Its bool result only
                            // decides which log line is written, and the row itself is not marked
                            // as failed in playlist mode.
                            AudioConverter audioConverter = new AudioConverter();
                            // Each file in a playlist is passed the same tag entry,
                            // mTags[downloader.VideoIndex], which is the entry for the row and not
                            // for the individual file. The built name is passed apart from the
                            // source path, so that path keeps its original file name.
                            if (audioConverter.ConvertToMP3(txtOutputFolder.Text + fileInfo.Name, cboAudioQuality.Text, mPresets, preFileName, mTags[downloader.VideoIndex], chkOverwriteExist.Checked, chkEnableLogging.Checked, chkAddToiTunes.Checked))
                            {
                                // Success is recorded only in the log; the row keeps its
                                // "Converting File" text until the loop ends.
                                if (chkEnableLogging.Checked) Helper.WriteToLog(DateTime.Now.ToString() + " - Conversion success for " + fileInfo.Name, Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");
                            }
                            else
                            {
                                // A failed conversion is logged, and the loop goes on to the next
                                // file.
                                if (chkEnableLogging.Checked) Helper.WriteToLog(DateTime.Now.ToString() + " - Conversion failed for " + fileInfo.Name, Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");
                            }

                            // The downloaded source is deleted after the conversion whether it
                            // succeeded or failed, unless chkSaveOriginal is checked.
                            if (!chkSaveOriginal.Checked) File.Delete(txtOutputFolder.Text + fileInfo.Name);
                            // timer2 is switched back on only after the conversion and the
                            // optional delete, so it stays off for the whole of each file's work.
                            timer2.Enabled = true;
                        }
                        else
                        {
                            // A missing file is only logged; no status text shows it, and the
                            // counters at the top of the block are left unchanged.
                            if (chkEnableLogging.Checked) Helper.WriteToLog(DateTime.Now.ToString() + " - Fail to download " + fileInfo.Name, Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");
                        }
                        // This increment sits outside the File.Exists check, which keeps
                        // fileCounter matched to the position in Files and in downloader.URLs.
                        fileCounter++;
                    }

                    // "Download Completed." is shown after the loop no matter how many files were
                    // missing or failed to convert.
                    lstVideos.set_List(downloader.VideoIndex, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[downloader.VideoIndex].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[downloader.VideoIndex].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Download Completed.'/> </Grid></StackPanel></Border>");

                    // This lets the final status text repaint before the refresh at the end of the
                    // handler.
                    Application.DoEvents();
                }
                else //Normal conversion to audio
                {
                    // The status text names the format selected in cboFormats and adds the iTunes
                    // wording when chkAddToiTunes is checked.
                    if (chkAddToiTunes.Checked)
                        lstVideos.set_List(downloader.VideoIndex, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[downloader.VideoIndex].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[downloader.VideoIndex].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Converting To " + cboFormats.Text + " and adding to iTunes...Please Wait.'/> </Grid></StackPanel></Border>");
                    else
                        lstVideos.set_List(downloader.VideoIndex, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[downloader.VideoIndex].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[downloader.VideoIndex].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Converting To " + cboFormats.Text + "...Please Wait.'/> </Grid></StackPanel></Border>");

                    // Pending messages are processed so the "Converting" text shows before the
                    // blocking conversion starts.
                    Application.DoEvents();

                    // OutputFile is the single file that the downloader wrote. If it is absent,
                    // the row shows "Fail to download." and no log line is written in this branch.
                    if (File.Exists(downloader.OutputFile))
                    {
                        // The log names the video by its long title, not by a file name.
                        if (chkEnableLogging.Checked) Helper.WriteToLog(DateTime.Now.ToString() + " - Converting To Audio " + lstLongTitle.Items[downloader.VideoIndex].ToString(), Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");

                        // Only the running number applies here; the separate per-playlist number
                        // is not used for single videos.
                        if (chkAddNumber.Checked) mFileCounter++;

                        // Unlike the playlist name, the placeholder gets a leading separator only
                        // when a prefix is set, and the upload date comes from mTags at the row
                        // index. For example, with no prefix, no numbers and only chkIncludeOrig
                        // checked, the text is "Original_Video_Name", which becomes just the
                        // trimmed long title. No step here strips a leading underscore.
                        string preFileName =
                                Helper.iif(chkAddNumber.Checked, mFileCounter.ToString().PadLeft(3, '0') + mSeparateChar[cboSeparatingChar.SelectedIndex], "") +
                                Helper.iif(txtPrefix.Text != "", txtPrefix.Text, "") +
                                Helper.iif(chkIncludeOrig.Checked, Helper.iif(txtPrefix.Text != "", mSeparateChar[cboSeparatingChar.SelectedIndex] + "Original_Video_Name", "Original_Video_Name"), "") +
                                Helper.iif(chkIncludeDownload.Checked, mSeparateChar[cboSeparatingChar.SelectedIndex] + System.DateTime.Today.ToShortDateString().Replace("/", "_"), "") +
                                Helper.iif(chkIncludeUpload.Checked, mSeparateChar[cboSeparatingChar.SelectedIndex] + mTags[downloader.VideoIndex].UploadDate.Replace("/", "_"), "") +
                                Helper.iif(txtPostfix.Text != "", mSeparateChar[cboSeparatingChar.SelectedIndex] + txtPostfix.Text, "");

                        //Replace the placeholder with the original video title
                        preFileName = preFileName.Replace("Original_Video_Name", lstLongTitle.Items[downloader.VideoIndex].ToString().Trim());
                        
                        //Get rid of any __ and replace with single _
                        preFileName = preFileName.Replace("__", "_");

                        //Disable timer2 to avoid problem of multiple file updates.
                        timer2.Enabled = false;
                        //Free up memory
                        GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);

                        // The same conversion call as in the playlist branch is used, but here the
                        // result also sets the row's final status.
                        AudioConverter audioConverter = new AudioConverter();

                        // The source is OutputFile, and the name and tags come from the pieces
                        // built above and from mTags for this row.
                        if (audioConverter.ConvertToMP3(downloader.OutputFile, cboAudioQuality.Text, mPresets, preFileName, mTags[downloader.VideoIndex], chkOverwriteExist.Checked, chkEnableLogging.Checked, chkAddToiTunes.Checked))
                        {
                            // On success the row shows "Download Completed." before the success is
                            // logged.
                            lstVideos.set_List(downloader.VideoIndex, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[downloader.VideoIndex].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[downloader.VideoIndex].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Download Completed.'/> </Grid></StackPanel></Border>");

                            // The success log line names the video by its long title.
                            if (chkEnableLogging.Checked) Helper.WriteToLog(DateTime.Now.ToString() + " - Conversion success for " + lstLongTitle.Items[downloader.VideoIndex].ToString(), Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");
                        }
                        else
                        {
                            // On failure the row shows "Error on converting." before the failure
                            // is logged.
                            lstVideos.set_List(downloader.VideoIndex, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[downloader.VideoIndex].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[downloader.VideoIndex].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Error on converting.'/> </Grid></StackPanel></Border>");
                            // The failure log line also uses the long title.
                            if (chkEnableLogging.Checked) Helper.WriteToLog(DateTime.Now.ToString() + " - Conversion failed for " + lstLongTitle.Items[downloader.VideoIndex].ToString(), Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");
                        }

                        // As in the playlist branch, the source is deleted after a failed
                        // conversion too, unless chkSaveOriginal is checked.
                        if (!chkSaveOriginal.Checked) File.Delete(downloader.OutputFile);
                        // timer2 is switched back on only after the conversion and the optional
                        // delete are finished.
                        timer2.Enabled = true;
                    }
                    else
                    {
                        // This branch leaves the row showing the failure and writes no log line.
                        lstVideos.set_List(downloader.VideoIndex, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[downloader.VideoIndex].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[downloader.VideoIndex].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Fail to download.'/> </Grid></StackPanel></Border>");
                    }
                    // The final status text is allowed to repaint before the downloader is
                    // disposed.
                    Application.DoEvents();
                }
                // Dispose is reached only on the path that is not paused, after either branch, so
                // the downloader must not be used after this point.
                downloader.Dispose();
            }

            //Force a refresh and reload of video files
            lstVideos_Click(lstVideos, null);

        }
        #endregion
        //***********************************************************
        // Event raised when the download video function is selected
        //***********************************************************
        private void downloadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //Loop through all video elements to get the selected video
            for (int i = 0; i < lstVideos.ListCount; i++)
            {
                // Only the first selected row is handled, because of the break after this block.
                // Any other selected rows are ignored on this click.
                if (lstVideos.get_Selected(i))
                {
                    // The limit is read twice below, and a worker starts only when the row is not
                    // queued.
                    bool isQueued = false;

                    // Text that is not a number in -32768..32767 counts as 2. A limit of 0 means
                    // no limit, so the item is never queued.
                    if (GetDownloadLimit() != 0)
                    {
                        // The item is queued once the value from GetActiveDownloadCount reaches
                        // the limit. For example, with a limit of 2 and a value of 2, the row
                        // shows "Queued" and no worker starts.
                        if (GetDownloadLimit() <= GetActiveDownloadCount())
                        {
                            // A queued row gets only new status text; this method starts no worker
                            // for it.
                            isQueued = true;
                        }
                    }

                    // Either branch rewrites row i using the image and title at the same index.
                    if (isQueued)
                    {
                        // The "Queued" text is the only thing recorded about this request here.
                        lstVideos.set_List(i, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[i].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[i].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Queued'/> </Grid></StackPanel></Border>");
                    }
                    else
                    {
                        //Hold proxy values
                        mProxyAddress = txtProxyAddress.Text;
                        // The proxy fields are filled from the text boxes each time a worker
                        // starts, so they hold the values entered at that moment.
                        mProxyPort = txtProxyPort.Text;
                        // The username is copied the same way as the address and port above.
                        mProxyUsername = txtProxyUsername.Text;
                        // The password is copied at the same moment as the other proxy fields.
                        mProxyPassword = txtProxyPassword.Text;
                        // The proxy type is stored as the selected index of cboProxy, not as text.
                        mProxyType = cboProxy.SelectedIndex;

                        //Write to log
                        if (chkEnableLogging.Checked) Helper.WriteToLog(DateTime.Now.ToString() + " - Downloading " + lstLongTitle.Items[i].ToString(), Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");

                        // Each start disables btnDownload; nothing in this method turns it back
                        // on.
                        btnDownload.Enabled = false;
                        // The row shows "Download Started" before the worker is created, so the
                        // user sees the change at once.
                        lstVideos.set_List(i, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[i].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[i].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Download Started...Please Wait.'/> </Grid></StackPanel></Border>");

                        //Create a new downloader worker thread
                        myWorker = new MyBackgroundWorker();

                        // myWorker is overwritten on every start, so the field only refers to the
                        // most recently started worker.
                        myWorker.VideoIndex = i;
                        // The worker receives the long title, the URL and the image from the
                        // parallel lists at the same index i as the row.
                        myWorker.VideoTitle = lstLongTitle.Items[i].ToString();
                        // The URL is read from lstURLs at the same index i as the row.
                        myWorker.VideoURL = lstURLs.Items[i].ToString();
                        // The image path is copied as well, so the worker carries everything it
                        // needs to redraw this row.
                        myWorker.VideoImage = lstImages.Items[i].ToString();

                        //Register handler for the DoWork function
                        myWorker.DoWork += new DoWorkEventHandler(myWorker_DoWork);
                        //Register handler for the Complete event
                        myWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(myWorker_RunWorkerCompleted);

                        //Invoke the worker object
                        myWorker.RunWorkerAsync();
                    }
                    // Leaving the loop here limits each click to a single row.
                    break;
                }
            }
        }
        //***********************************************************
        // Event to trigger Clipboard monitoring.
        //***********************************************************
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so that a second tick cannot start while this one is
            // still running, for example if the work pumps messages.
            timer1.Stop();

            // Clipboard.GetText returns an empty string when the clipboard holds no text, and that
            // string is still passed to LoadYouTubeURL.
            try
            {
                //Get the text from the clipboard
                string strClip = Clipboard.GetText();

                //Check if URL is valid and retrieve video information and changed download button
                LoadYouTubeURL(strClip);
            }
            finally
            {
                // The timer restarts even when reading the clipboard or loading the link throws,
                // so clipboard monitoring goes on.
                timer1.Start();
            }
        }
        //***********************************************************
        // Event to clear the activity log
        //***********************************************************
        private void btnClearLog_Click(object sender, EventArgs e)
        {
            // The same startup-folder path expression is built twice, once for the check and once
            // for the delete. Clearing the log means deleting the file, and the check skips the
            // delete when no log exists.
            if (File.Exists(Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log"))
                File.Delete(Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");
        }
    }
}
