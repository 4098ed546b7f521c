/*
 * Keeps a queue of YouTube watch and playlist URLs. Each entry is a markup row in lstVideos, and
 * the hidden list boxes lstURLs, lstTitle, lstLongTitle and lstImages, plus mTags, are filled in
 * step with it, so index i in each describes the same entry. LoadYouTubeURL cleans up a URL,
 * rejects duplicates and fetches the page on the UI thread. It then rewrites the placeholder row
 * with a title and thumbnail, builds a Tags record and may start a MyBackgroundWorker at once.
 * Download state is stored only as status text inside each row, and GetActiveDownloadCount and
 * HasDownloadedStarted read it back by string search, so their search strings must match the text
 * the rows are given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using XtremeSuiteControls;
using System.Threading;
using XtremeCommandBars;
using iTunesLib;
using System.Web;
using System.IO;
using System.Web.Security;
using System.Management;
using System.Xml.XPath;
using Amazon.S3;
using Amazon.S3.Model;
using System.Timers;
using XtremeSkinFramework;
using AxXtremeSkinFramework;

namespace FreeYouTubeToMp3Downloader
{
    public partial class Form1 : Form 
    {
        #region Declaration

        // App name
        private const string c_App = "Free YouTube to Mp3 Downloader";
        private bool mOnLoad;
        
        //----Command Bars

        public CommandBarGalleryItems ItemsStyles;
        public CommandBarGalleryItems GalleryShapeItems;
        public CommandBarGalleryItems GalleryColorItems;
        public CommandBarGalleryItems GalleryLargeColorItems;
        public CommandBarsGlobalSettings CommandBarsGlobalSettings;
        public AxSkinFramework skinFramework;

        //----Presets
        private string[] mPresets;
        //----Multithreading
        private MyBackgroundWorker myWorker;
        //----FileDownloader
        private FileDownloader downloader;

        //----Controls
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.GroupBox grpBxDownload;
        private AxXtremeCommandBars.AxImageManager ImageManagerGalleryStyles;
        public AxXtremeCommandBars.AxCommandBars CommandBars;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private AxXtremeSuiteControls.AxTabControl axTabControl1;
        private System.Windows.Forms.Panel paneGeneral;
        private System.Windows.Forms.CheckBox chkSkipIfExists;
        private System.Windows.Forms.Panel paneAdvance;
        private System.Windows.Forms.CheckBox chkAutoDownload;
        private System.Windows.Forms.CheckBox chkAddToiTunes;
        private System.Windows.Forms.CheckBox chkTurnOff;
        private System.Windows.Forms.CheckBox chkAutoLaunch;
        private System.Windows.Forms.CheckBox chkUseCookies;
        private System.Windows.Forms.GroupBox grpLanguage;
        private System.Windows.Forms.ComboBox cboLanguages;
        private System.Windows.Forms.GroupBox grpAudioQuality;
        private System.Windows.Forms.ComboBox cboAudioQuality;
        private System.Windows.Forms.Label lblQuality;
        private System.Windows.Forms.ComboBox cboFormats;
        private System.Windows.Forms.Label lblFormats;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.CheckBox chkAutoPaste;
        private System.Windows.Forms.CheckBox chkNotifyURL;
        private System.Windows.Forms.CheckBox chkNotifyPlaylist;
        private System.Windows.Forms.GroupBox grpLogging;
        private System.Windows.Forms.Button btnShowLog;
        private System.Windows.Forms.CheckBox chkEnableLogging;
        private System.Windows.Forms.GroupBox grpProxy;
        /// <summary>
        /// Index 2 is the choice that makes LoadYouTubeURL require an address, port and user name
        /// before it loads anything.
        /// </summary>
        private System.Windows.Forms.ComboBox cboProxy;
        private System.Windows.Forms.TextBox txtProxyPassword;
        private System.Windows.Forms.Label lblProxyPassword;
        private System.Windows.Forms.TextBox txtProxyUsername;
        private System.Windows.Forms.Label lblProxyUsername;
        private System.Windows.Forms.TextBox txtProxyPort;
        private System.Windows.Forms.Label lblProxyPort;
        private System.Windows.Forms.TextBox txtProxyAddress;
        private System.Windows.Forms.Label lblProxyAddress;
        private System.Windows.Forms.Panel paneOutput;
        private System.Windows.Forms.Panel paneTags;
        private System.Windows.Forms.Label lblNamePrefix;
        private System.Windows.Forms.TextBox txtPrefix;
        private System.Windows.Forms.Label lblSampleOutput;
        private System.Windows.Forms.TextBox txtPostfix;
        private System.Windows.Forms.Label lblNamePostfix;
        private System.Windows.Forms.Label lblSeparatingChar;
        private System.Windows.Forms.CheckBox chkIncludeUpload;
        private System.Windows.Forms.CheckBox chkIncludeDownload;
        private System.Windows.Forms.CheckBox chkIncludeOrig;
        private System.Windows.Forms.CheckBox chkSeparateNumber;
        private System.Windows.Forms.CheckBox chkAddNumber;
        private System.Windows.Forms.ComboBox cboSeparatingChar;
        private System.Windows.Forms.GroupBox grpOutputFolder;
        private System.Windows.Forms.TextBox txtOutputFolder;
        private System.Windows.Forms.Button btnBrowseOutput;
        private System.Windows.Forms.CheckBox chkOverwriteExist;
        private System.Windows.Forms.CheckBox chkSaveOriginal;
        private System.Windows.Forms.CheckBox chkAutoNumber;
        private System.Windows.Forms.CheckBox chkAutoComplete;
        private System.Windows.Forms.CheckBox chkUseYoutubeTitle;
        private System.Windows.Forms.CheckBox chkAddArtwork;
        private System.Windows.Forms.TextBox txtDefaultComment;
        private System.Windows.Forms.Label lblDefaultComment;
        private System.Windows.Forms.CheckBox chkUseYear;
        /// <summary>
        /// Each row is a markup string holding a title line and a status line; the status text is
        /// also the state that the counting methods read.
        /// </summary>
        private AxXtremeSuiteControls.AxListBox lstVideos;
        private AxXtremeSuiteControls.AxPushButton btnPaste;
        private AxXtremeSuiteControls.AxPushButton btnTags;
        private AxXtremeSuiteControls.AxPushButton btnDownload;
        private AxXtremeSuiteControls.AxPushButton btnRemove;
        private AxXtremeSuiteControls.AxPushButton btnPause;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem downloadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pauseToolStripMenuItem;
        /// <summary>
        /// Holds the cleaned URL for each lstVideos row at the same index; IsURLExists looks for
        /// duplicates here and the worker's URL is read from here.
        /// </summary>
        private System.Windows.Forms.ListBox lstURLs;
        /// <summary>
        /// Holds the HTML-encoded title for each row, cut or padded to 50 characters, so the row
        /// markup can be rebuilt later (for example as 'Queued').
        /// </summary>
        private System.Windows.Forms.ListBox lstTitle;
        private System.Windows.Forms.ListBox lstImages;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button btnClearLog;
        /// <summary>
        /// Holds the full, unencoded title for each row; logging and the worker use it instead of
        /// the shortened display title.
        /// </summary>
        private System.Windows.Forms.ListBox lstLongTitle;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.GroupBox grpDownloadLimit;
        private System.Windows.Forms.TextBox txtDownloadLimit;

        #endregion

        /// <summary>
        /// Sums two sources: downloaders in DownloaderList that are busy or paused, and rows whose
        /// status line says the download started or is converting. For example, one busy
        /// downloader, one idle downloader and one row showing 'Converting ' give 2.
        /// </summary>
        private int GetActiveDownloadCount()
        {
            int tmpTotal=0;
            
            foreach (FileDownloader downloader in DownloaderList)
            {
                // The double negation is the same as IsBusy || IsPaused, so a paused downloader
                // still counts as active.
                if (!((downloader.IsBusy == false) && (downloader.IsPaused==false)))
                {
                    tmpTotal += 1;
                }
            }

            // A row is counted here only while its status is one of the two texts tested below;
            // 'Ready for download' and 'Queued' rows are not counted.
            for (int i = 0; i < lstVideos.ListCount; i++)
            {
                // Status is read back from the row markup, so this text must match exactly the
                // status strings written when a download starts or converts. They are looked for
                // in the status line only, so a title holding the same words does not count.
                if ((lstVideos.get_List(i).IndexOf("Grid.Row='1' Text='Download Started...Please Wait.'") >= 0) || (lstVideos.get_List(i).IndexOf("Grid.Row='1' Text='Converting ")>= 0))
                {
                    tmpTotal += 1;
                }

            }

            return tmpTotal;
            
        }

        /// <summary>
        /// Runs entirely on the UI thread: it cleans the URL, checks for duplicates, shows a
        /// placeholder row, downloads the page, fills in the row and the hidden lists, and may
        /// start a background download. Any step that rejects the URL removes the placeholder
        /// again, so the lists stay aligned.
        /// </summary>
        private void LoadYouTubeURL(string strURL)
        {
            // A video or list parameter that comes after others is moved to the front first, so the
            // trimming below keeps it.
            int idParameter = strURL.IndexOf(strURL.ToLower().Contains("www.youtube.com/playlist?") ? "&list=" : "&v=");
            if (idParameter > 0) strURL = strURL.Substring(0, strURL.IndexOf("?") + 1) + strURL.Substring(idParameter + 1);

            // Everything from the first '&' onward is dropped, e.g. 'watch?v=abc&t=10s' becomes
            // 'watch?v=abc'. This is why the wanted parameter was moved first.
            if (strURL.IndexOf("&", 0) > 0)
                    {
                        strURL = strURL.Substring(0, strURL.IndexOf("&", 0));
                    }
            
            if ((Helper.isValidUrl(strURL)) && ((strURL.ToLower().Contains("www.youtube.com/watch?") == true) || (strURL.ToLower().Contains("www.youtube.com/playlist?") == true)))
            {
            // The clipboard is emptied for every URL that gets this far, including one that turns
            // out to be a duplicate.
            Clipboard.Clear();

            int existingIndex=-1;
            // The duplicate test is an exact string match against lstURLs, made after the '&'
            // trimming. existingIndex receives the index of the existing row and stays -1 otherwise.
            if (IsURLExists(strURL, ref existingIndex) == false)
            {
                    
                // The password is not checked, so an empty one is allowed. This return comes
                // before any row or list entry is added, so nothing has to be undone.
                if (cboProxy.SelectedIndex == 2)
                {
                    if ((txtProxyAddress.Text == "") || (txtProxyPort.Text == "") || (txtProxyUsername.Text == ""))
                        {
                            MessageBox.Show("Please input a valid proxy address.", "Input Valid Proxy", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            return;
                        }
                }
                    // Every branch below that follows this line sets the wait cursor back to false
                    // before it leaves.
                    UseWaitCursor = true;
                            if (chkEnableLogging.Checked)
                                Helper.WriteToLog(DateTime.Now.ToString() + " - URL (" + strURL + ") Loaded", Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + @"FreeYouTubeToMp3Downloader.log");
                            // The placeholder row shows the encoded URL where the title will go.
                            // It is always the last row, and later steps address it as ListCount -
                            // 1.
                            lstVideos.AddItem("<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + HttpUtility.HtmlEncode(strURL) + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Loading information...please wait.'/> </Grid></StackPanel></Border>");
                            // Added together with the row so that lstURLs and lstVideos keep the
                            // same count.
                            lstURLs.Items.Add(strURL);

                            // Lets the new row paint before the blocking page download. Other
                            // queued UI events can also run during this call.
                            Application.DoEvents();

                            // The page is fetched with the proxy fields as they are now; an empty
                            // string means failure and leads to the else branch at the end.
                            string strSource = Helper.DownloadWebPage(strURL, txtProxyAddress.Text, txtProxyPort.Text, txtProxyUsername.Text, txtProxyPassword.Text, cboProxy.SelectedIndex);

                            if (strSource != "")
                            {
                                // Playlist branch: the row stands for the whole list, and its
                                // video ids are kept in the Tags record rather than added as
                                // separate rows.
                                if (strURL.ToLower().Contains("www.youtube.com/playlist?") == true)
                                {
                                    string playListTitle;
                                    string strPlayListTitle;
                                    string uListID;
                                    string strPlayListVideos;
                                    string[] arrPlayListVideos;
                                    string thumbnailLocation2;
                                    bool isThumbnailExtracted2;

                                    //----Get playlist title
                                    playListTitle = Helper.GetPlayListTitle(strSource);
                                    strPlayListTitle = playListTitle;

                                    //----Get ULIST ID
                                    uListID = Helper.GetPlaylistIDFromSource(strSource);

                                    //----Get List of videos in playlist
                                    strPlayListVideos = Helper.GetPlaylistVideos(strSource, uListID);
                                    // The video ids are split on "\n\r". The first element gives
                                    // the thumbnail, and the count shown in the row is the element
                                    // count minus one.
                                    arrPlayListVideos = Helper.Split(strPlayListVideos, "\n\r");   
                                    //----Get Thumbnail of 1st video in playlist
                                    thumbnailLocation2 = System.IO.Path.GetTempPath() + uListID + "_YThumb_" + arrPlayListVideos[0] + ".jpg";
                                    if (System.IO.File.Exists(thumbnailLocation2) == true)
                                        System.IO.File.Delete(thumbnailLocation2);

                                    // Display titles are made 50 characters long before encoding:
                                    // 60 characters become the first 47 plus '...'; 20 characters
                                    // get Helper.space(30) appended.
                                    if (playListTitle.Length >= 47)
                                        playListTitle = playListTitle.Substring(0, 47) + "...";
                                    else
                                        playListTitle = playListTitle + Helper.space(50 - playListTitle.Length);
                                    // The row is markup: the title and the thumbnail path go into it
                                    // (and into lstTitle and lstImages) encoded, so a quote or '<' in
                                    // them cannot break it.
                                    playListTitle = HttpUtility.HtmlEncode(playListTitle);

                                    // The fetch result decides whether the file is resized; the
                                    // row and lists get the path either way.
                                    isThumbnailExtracted2 = Helper.GetVideoThumbnail(arrPlayListVideos[0], thumbnailLocation2);
                                    //-----Add info to lists------------
                                    lstTitle.Items.Add(playListTitle);
                                    lstLongTitle.Items.Add(strPlayListTitle);
                                    lstImages.Items.Add(HttpUtility.HtmlEncode("file://" + thumbnailLocation2.Replace(@"\","/")));
                                    //-----Resize thumbnail to smaller size, when it could be fetched
                                    if (isThumbnailExtracted2)
                                    {
                                        // The original image is disposed before saving to the same
                                        // path, because an image loaded with Image.FromFile keeps
                                        // its file locked until disposed.
                                        System.Drawing.Image originalImage = System.Drawing.Image.FromFile(thumbnailLocation2);
                                        System.Drawing.Image resizedImage = Helper.ResizeImage(originalImage, new Size(67, 50), true);
                                        originalImage.Dispose();
                                        resizedImage.Save(thumbnailLocation2, System.Drawing.Imaging.ImageFormat.Jpeg);
                                        resizedImage.Dispose();
                                    }

                                    //------Show video information
                                    lstVideos.set_List(lstVideos.ListCount - 1, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + HttpUtility.HtmlEncode("file://" + thumbnailLocation2.Replace(@"\","/")) + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + playListTitle + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Ready for download - [" + (arrPlayListVideos.Length - 1) + " video(s)]'/> </Grid></StackPanel></Border>");

                                    //---------Create Tag class-------------
                                    Tags videoTags = new Tags();
                                    // ListCount is the row's 1-based position, since the row was
                                    // just added; e.g. the third row gets TrackNo "3". Without
                                    // auto-numbering every entry gets "1".
                                    if (chkAutoNumber.Checked == true)
                                        videoTags.TrackNo = lstVideos.ListCount.ToString();
                                    else
                                        videoTags.TrackNo = "1";
                                    // Playlist records always get this fixed title text; the 'use
                                    // YouTube title' option only applies to single videos.
                                    videoTags.Title = "Original_Video_Name";
                                    videoTags.Comment = txtDefaultComment.Text;
                                    videoTags.AddArtwork = chkAddArtwork.Checked;
                                    videoTags.ArtWorkFile = thumbnailLocation2;
                                    // The raw id list is kept here so CheckIfVideoExistsInPlaylist
                                    // can find single videos that belong to a loaded playlist.
                                    videoTags.VideoPlayList = strPlayListVideos;
                                    if (chkUseYear.Checked == true)
                                        videoTags.Year = DateTime.Now.Year.ToString();
                                    // Added last, so mTags gets one entry per row, at the same
                                    // index as the row.
                                    mTags.Add(videoTags);
                                    UseWaitCursor = false;
                                }
                                else
                                {
                                    // A single video whose id appears in a loaded playlist is
                                    // rejected silently, unless notification is on and the user
                                    // chooses to continue.
                                    if (CheckIfVideoExistsInPlaylist(strURL) == true)
                                    {
                                        if (chkNotifyPlaylist.Checked == true)
                                        {
                                            if (MessageBox.Show("This video already in the playlist.\n\rContinue?", "Video Exists In Playlist", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                            {
                                                // The rows removed are the last ones, which are this
                                                // call's placeholder and URL entry.
                                                lstVideos.RemoveItem(lstVideos.ListCount - 1);
                                                lstURLs.Items.RemoveAt(lstURLs.Items.Count - 1);
                                                UseWaitCursor = false;
                                                return;
                                            }
                                        }
                                        else
                                        {
                                                lstVideos.RemoveItem(lstVideos.ListCount - 1);
                                                lstURLs.Items.RemoveAt(lstURLs.Items.Count - 1);
                                                UseWaitCursor = false;
                                                return;
                                        }
                                    }
                                        //----Get video title
                                        string videoTitle;
                                        string strVideoTitle;
                                        string uploadDate;
                                        string[] strSplit;
                                        string thumbnailLocation;
                                        bool isThumbnailExtracted;

                                        //----Get Title
                                        videoTitle = Helper.GetTitle(strSource);
                                        //----Get Upload Date
                                        uploadDate = Helper.GetUploadDate(strSource);
                                        // A parseable upload date is turned into the current
                                        // culture's short date; anything else is kept as returned.
                                        if (Helper.IsDate(uploadDate) == true)
                                        {
                                            uploadDate = Convert.ToDateTime(uploadDate).ToShortDateString();
                                        }


                                        strVideoTitle = videoTitle;
                                        // After cleanup the query is 'v=ID', so the text after the
                                        // last '?' minus its first two characters is the id; e.g.
                                        // 'watch?v=abc123' gives 'abc123'.
                                        strSplit = strURL.Split('?');
                                        // The thumbnail file gets a new name for each row, so each
                                        // row keeps its own file when rows above it are removed.
                                        thumbnailLocation = System.IO.Path.GetTempPath() + "YThumb" + Guid.NewGuid().ToString("N") + ".jpg";
                                        if (System.IO.File.Exists(thumbnailLocation) == true)
                                            System.IO.File.Delete(thumbnailLocation);

                                        isThumbnailExtracted = Helper.GetVideoThumbnail(strSplit[strSplit.Length - 1].Substring(2), thumbnailLocation);

                                        if (videoTitle.Length >= 47)
                                            videoTitle = videoTitle.Substring(0, 47) + "...";
                                        else
                                            videoTitle = videoTitle + Helper.space(50 - videoTitle.Length);
                                        // Encoded for the row markup, as in the playlist branch.
                                        videoTitle = HttpUtility.HtmlEncode(videoTitle);

                                        //-----Add info to lists------------
                                        lstTitle.Items.Add(videoTitle);
                                        lstLongTitle.Items.Add(strVideoTitle);
                                        lstImages.Items.Add(HttpUtility.HtmlEncode("file://" + thumbnailLocation.Replace(@"\","/")));

                                        //-----Resize thumbnail to smaller size, when it could be fetched
                                        if (isThumbnailExtracted)
                                        {
                                            System.Drawing.Image originalImage = System.Drawing.Image.FromFile(thumbnailLocation);
                                            System.Drawing.Image resizedImage = Helper.ResizeImage(originalImage, new Size(67, 50), true);
                                            originalImage.Dispose();
                                            resizedImage.Save(thumbnailLocation, System.Drawing.Imaging.ImageFormat.Jpeg);
                                            resizedImage.Dispose();
                                        }

                                        //------Show video information
                                        lstVideos.set_List(lstVideos.ListCount - 1, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + HttpUtility.HtmlEncode("file://" + thumbnailLocation.Replace(@"\","/")) + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + videoTitle + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Ready for download'/> </Grid></StackPanel></Border>");
                                        //---------Create Tag class-------------
                                        Tags videoTags = new Tags();
                                        if (chkAutoNumber.Checked == true)
                                            videoTags.TrackNo = lstVideos.ListCount.ToString();
                                        else
                                            videoTags.TrackNo = "1";
                                        // Title is set only when the option is checked; otherwise
                                        // it keeps whatever value a new Tags has.
                                        if (chkUseYoutubeTitle.Checked == true)
                                            videoTags.Title = strVideoTitle;
                                        videoTags.Comment = txtDefaultComment.Text;
                                        videoTags.AddArtwork = chkAddArtwork.Checked;
                                        videoTags.ArtWorkFile = thumbnailLocation;
                                        if (chkUseYear.Checked == true)
                                            videoTags.Year = DateTime.Now.Year.ToString();
                                        // Only single-video records get an upload date.
                                        videoTags.UploadDate = uploadDate;
                                        
                                        mTags.Add(videoTags);
                                        UseWaitCursor = false;
                                    
                                }
                                // Runs for both branches, always on the row just filled in, at
                                // index ListCount - 1.
                                if (chkAutoDownload.Checked == true)
                                {
                                    bool contAutoDownload = false;

                                    // A limit box that does not hold a number counts as 2.
                                    if (GetDownloadLimit() != 0)
                                    {
                                        // Starts only while the limit is above the current active
                                        // count. With limit 2: one active download starts this
                                        // one, two active queue it. The new row is not counted
                                        // yet, since its status is still 'Ready for download'.
                                        if (GetDownloadLimit() > GetActiveDownloadCount())
                                        {
                                            contAutoDownload = true;
                                        }
                                    }
                                    if (contAutoDownload == false)
                                    {
                                        // Rebuilt from lstImages and lstTitle at the same index,
                                        // which relies on those lists being aligned with
                                        // lstVideos.
                                        lstVideos.set_List(lstVideos.ListCount - 1, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[lstVideos.ListCount - 1].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[lstVideos.ListCount - 1].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Queued'/> </Grid></StackPanel></Border>");
                                    }
                                    else
                                    {
                                        // The proxy settings are copied into fields as they are
                                        // when this download starts.
                                        mProxyAddress = txtProxyAddress.Text;
                                        mProxyPort = txtProxyPort.Text;
                                        mProxyUsername = txtProxyUsername.Text;
                                        mProxyPassword = txtProxyPassword.Text;
                                        mProxyType=cboProxy.SelectedIndex;

                                        if (chkEnableLogging.Checked)
                                            Helper.WriteToLog(DateTime.Now.ToString() + " - Auto Downloading " + lstLongTitle.Items[lstVideos.ListCount - 1], Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + @"FreeYouTubeToMp3Downloader.log");
                                        btnDownload.Enabled = false;
                                        // This status text marks the row as active for
                                        // GetActiveDownloadCount and HasDownloadedStarted.
                                        lstVideos.set_List(lstVideos.ListCount - 1, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[lstVideos.ListCount - 1].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[lstVideos.ListCount - 1].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Download Started...Please Wait.'/> </Grid></StackPanel></Border>");
                                        // The worker gets the row index plus the full title, URL
                                        // and image path taken from the aligned lists at that
                                        // index; VideoType is left empty.
                                        myWorker = new MyBackgroundWorker();
                                        myWorker.VideoIndex = lstVideos.ListCount - 1;
                                        myWorker.VideoTitle = lstLongTitle.Items[lstVideos.ListCount - 1].ToString();
                                        myWorker.VideoURL = lstURLs.Items[lstVideos.ListCount - 1].ToString();
                                        myWorker.VideoImage = lstImages.Items[lstVideos.ListCount - 1].ToString();
                                        myWorker.VideoType = "";
                                        // Both handlers are attached before RunWorkerAsync, so
                                        // completion cannot fire before a handler is in place.
                                        myWorker.DoWork += new DoWorkEventHandler(myWorker_DoWork);
                                        myWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(myWorker_RunWorkerCompleted);
                                        myWorker.RunWorkerAsync();
                                    }
                                }
                            }
                            else
                            {
                                // A failed page load removes the placeholder row and its URL, so
                                // the lists return to their earlier length.
                                MessageBox.Show("Unable to load the youtube URL. Make sure it is not private video.", "Unable To Load YouTube URL", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                lstVideos.RemoveItem(lstVideos.ListCount - 1);
                                lstURLs.Items.RemoveAt(lstURLs.Items.Count - 1);
                                UseWaitCursor = false;
                            }
                        
                }
                else
                {
                    // With notification off, a duplicate URL is ignored with no message.
                    if (chkNotifyURL.Checked == true)
                    {
                        if (MessageBox.Show("This video already in the download list.\n\rRedownload URL?", "Redownload URL", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // The existing row is selected so btnRemove_Click, called with null
                            // sender and arguments, acts on it. The recursive call then repeats
                            // the whole load, and it takes the fresh-load path only if that
                            // removal took the URL out of lstURLs.
                            lstVideos.set_Selected(existingIndex, true);
                            btnRemove_Click(null, null);
                            LoadYouTubeURL(strURL);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Searches the VideoPlayList text of every Tags record for the id taken from the part
        /// after the last '?'. Single-video records have no list and are skipped, and an empty
        /// mTags gives false.
        /// </summary>
        private bool CheckIfVideoExistsInPlaylist(string pURL)
        {
            bool exists = false;
            //--------Check if current video exists in memory----------
            foreach (Tags tag in mTags)
            {
                string[] strSplit = pURL.Split('?');

                if (tag.VideoPlayList != null)
                {
                    // This is a substring test, so an id that appears anywhere in the list text
                    // counts as a match.
                    if (tag.VideoPlayList.IndexOf(strSplit[strSplit.Length - 1].Substring(2)) >= 0)
                    {
                        exists = true;
                        break;
                    }
                }
            }
            return exists;
        }

        //------------------SEARCHING IN LISTBOX FUNCTION
        private bool IsURLExists(string pURL, ref int pIndex)
        {
            bool exists = false;
            // An exact, case-sensitive linear match. pIndex is only written when a match is found,
            // so callers start it at -1.
            for (int i = 0; i < lstURLs.Items.Count; i++)
            {
                if (pURL == lstURLs.Items[i].ToString())
                {
                    exists = true;
                    pIndex = i;
                    break;
                }
            }

            return exists;
        }

        private RibbonBar RibbonBar()
        {
            // A direct cast rather than 'as', so a menu bar of another kind fails the cast instead
            // of returning null.
            return (RibbonBar)CommandBars.ActiveMenuBar;
        }

        /// <summary>
        /// Returns true as soon as any row's status shows a download that has started or is
        /// converting. It relies on the same status strings as GetActiveDownloadCount.
        /// </summary>
        private bool HasDownloadedStarted()
        {
            bool Result = false;
            // Only row status text is checked here, not DownloaderList; an empty list gives false.
            for (int i = 0; i < lstVideos.ListCount; i++)
            {
                if ((lstVideos.get_List(i).IndexOf("Grid.Row='1' Text='Download Started...Please Wait.'") >= 0) || (lstVideos.get_List(i).IndexOf("Grid.Row='1' Text='Converting ")>= 0))
                {
                    Result = true;
                    break;
                }

            }
            return Result;
        }
    }
        
}
