/*
 * Builds and drives the main window's ribbon, restores saved settings at startup, and guards
 * closing. Form1_Load applies the skin, calls LoadIcons and then CreateRibbonBar, and reads the
 * options back from the registry. It then picks a culture from the language combo and removes
 * leftover converter processes and temporary mp3 files. Ribbon clicks arrive in
 * CommandBars_Execute keyed by control Id, so the Ids given out in CreateRibbonBar must match its
 * cases. Each row is described by four parallel lists (long title, title, URL, image) indexed like
 * the rows of lstVideos. DownloaderList and mTags are emptied together with those lists on Clear
 * List and on closing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using XtremeCommandBars;
using XtremeSuiteControls;
using System.IO;
using System.Web;
using System.Reflection;
using System.Threading;
using System.Media;

namespace FreeYouTubeToMp3Downloader
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Tag records kept alongside the rows; emptied together with the row lists on Clear List
        /// and when the form closes.
        /// </summary>
        private List<Tags> mTags = new List<Tags>();
        private string[] mSeparateChar = new string[] { "_", ".", ",", "-", " ", "" };
        
        /// <summary>
        /// Downloaders kept for the rows; Stop(true) is called on each one before this list is
        /// emptied on Clear List or closing.
        /// </summary>
        private List<FileDownloader> DownloaderList = new List<FileDownloader>();

        // Proxy Setting
        private string mProxyAddress = "";
        private string mProxyPort = "";
        private string mProxyUsername = "";
        private string mProxyPassword = "";
        /// <summary>
        /// Holds cboProxy.SelectedIndex, copied in with the four proxy text fields each time a row
        /// starts downloading; it stays -1 until the first start.
        /// </summary>
        private int mProxyType = -1;

        private int mFileCounter = 0;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set in CreateRibbonBar; the 9604 case reads SelectedTab.Index from it, so the ribbon has
        /// to be built before that case runs.
        /// </summary>
        private RibbonBar MyRibbonBar = null;
        private RibbonTab TabDownloadYouTube = null;
        private RibbonTab TabSettings = null;
        private RibbonGroup GroupAddURL = null;
        private RibbonGroup GroupDownload = null;
        private RibbonGroup GroupClearURL = null;
        private RibbonGroup GroupGeneral = null;
        private RibbonGroup GroupOpenFolder = null;

        #region " Ribbon Bar Code "
        /// <summary>
        /// Handles every ribbon command by the clicked control's Id. 9001, 9002, 9003, 9009 and
        /// 9010 are the Ids CreateRibbonBar gives its groups and buttons, and 9004 and 9005 come
        /// from the system button menu. 9604 rearranges the panes to match the selected tab. Cases
        /// 9006 to 9009 do nothing, and any other Id falls through the switch untouched.
        /// </summary>
        private void CommandBars_Execute(object sender, AxXtremeCommandBars._DCommandBarsEvents_ExecuteEvent e)
        {
            switch (e.control.Id)
            {
                case 9001: // Add New URL
                    // Clipboard text is used to pre-fill the prompt only when it contains a watch
                    // or playlist address in http or https form; any other clipboard content, or
                    // none, opens the prompt empty.
                    string clipboardURL;
                    if (Clipboard.ContainsText())
                    {
                        clipboardURL = Clipboard.GetText();
                    }
                    else
                    {
                        clipboardURL = "";
                    }

                    // The address may appear anywhere in the clipboard text, since IndexOf from
                    // position 0 matches it at any offset, not only at the start.
                    if (clipboardURL.IndexOf("http://www.youtube.com/watch?v=", 0) >= 0
                        || clipboardURL.IndexOf("https://www.youtube.com/watch?v=", 0) >= 0
                        || clipboardURL.IndexOf("http://www.youtube.com/playlist?list=", 0) >= 0
                        || clipboardURL.IndexOf("https://www.youtube.com/playlist?list=", 0) >= 0)
                    {
                        // The text the user confirms goes to LoadYouTubeURL even if it was edited
                        // away from the clipboard value; Cancel leaves the list and buttons as
                        // they were.
                        InputBoxResult result = InputBox.Show("Enter YouTube address to add:", "Add YouTube URL", clipboardURL);
                        if (result.ReturnCode == System.Windows.Forms.DialogResult.OK)
                        {
                            // After loading, the button state follows lstVideos.ListCount: with
                            // rows, only Remove and its menu item are turned on here; with none,
                            // Remove, Download and Pause and their menu items are all turned off.
                            LoadYouTubeURL(result.Text);

                            // if download box count is bigger than 0 then button should be enable.
                            if (lstVideos.ListCount > 0)
                            {
                                btnRemove.Enabled = true;
                                removeToolStripMenuItem.Enabled = true;
                            }
                            else
                            {
                                btnRemove.Enabled = false;
                                removeToolStripMenuItem.Enabled = false;

                                btnDownload.Enabled = false;
                                btnPause.Enabled = false;

                                downloadToolStripMenuItem.Enabled = false;
                                pauseToolStripMenuItem.Enabled = false;
                            }
                        }
                    }
                    else
                    {
                        // Same handling as the branch above, with an empty starting text in the
                        // prompt.
                        InputBoxResult result = InputBox.Show("Enter YouTube address to add:", "Add YouTube URL", "");
                        if (result.ReturnCode == System.Windows.Forms.DialogResult.OK)
                        {
                            LoadYouTubeURL(result.Text);

                            // if download box count is bigger than 0 then button should be enable.
                            if (lstVideos.ListCount > 0)
                            {
                                btnRemove.Enabled = true;
                                removeToolStripMenuItem.Enabled = true;
                            }
                            else
                            {
                                btnRemove.Enabled = false;
                                removeToolStripMenuItem.Enabled = false;

                                btnDownload.Enabled = false;
                                btnPause.Enabled = false;

                                downloadToolStripMenuItem.Enabled = false;
                                pauseToolStripMenuItem.Enabled = false;
                            }
                        }
                    }
                        
                    break;
                case 9002: // Clear List
                    // Clear is refused while HasDownloadedStarted returns true, so rows and their
                    // downloaders are not removed while a start or conversion is underway.
                    if (!HasDownloadedStarted())
                    {
                        // The four parallel lists and lstVideos are emptied together, so no list
                        // is left holding entries for rows that no longer exist.
                        lstLongTitle.Items.Clear();
                        lstTitle.Items.Clear();
                        lstURLs.Items.Clear();
                        lstImages.Items.Clear();

                        lstVideos.Clear();                        

                        foreach (FileDownloader dw in DownloaderList)
                        {
                            dw.Stop(true);
                        }
                        DownloaderList.Clear();

                        mTags.Clear();
                    }
                    else
                    {
                        MessageBox.Show("Cannot clear while on starting download or during converting process. \n\rPlease wait to finish loading.", "Cannot Clear", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    break;
                case 9003: // Download
                    for (int i = 0; i < lstVideos.ListCount; i++)
                    {
                        // Only rows whose status still reads "Ready for download" are picked
                        // up, so rows already started, queued or finished are skipped when
                        // Download is pressed again.
                        if (lstVideos.get_List(i).IndexOf("Grid.Row='1' Text='Ready for download") >= 0)
                        {
                            bool isQueued = false;
                            // Text in txtDownloadLimit that is empty, not a number, or outside
                            // -32768..32767 counts as 2. A limit of 0 turns the check off and
                            // every ready row starts at once.
                            if (GetDownloadLimit() != 0)
                            {
                                // With a limit of 3, a row is marked Queued instead of started
                                // once GetActiveDownloadCount returns 3 or more; queued rows no
                                // longer match "Ready for download" on later passes.
                                if (GetDownloadLimit() <= GetActiveDownloadCount())
                                {
                                    isQueued = true;
                                }
                            }

                            if (isQueued == true)
                            {
                                // The row's markup is rebuilt with status Queued, reusing the
                                // image and short title stored at the same index in the parallel
                                // lists.
                                lstVideos.set_List(i, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[i].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[i].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Queued'/> </Grid></StackPanel></Border>");
                            }
                            else
                            {
                                // Proxy values are copied from the settings controls each time a
                                // row starts, so whatever is on screen at that moment is what the
                                // fields hold for this worker.
                                mProxyAddress = txtProxyAddress.Text;
                                mProxyPort = txtProxyPort.Text;
                                mProxyUsername = txtProxyUsername.Text;
                                mProxyPassword = txtProxyPassword.Text;
                                mProxyType = cboProxy.SelectedIndex;

                                if (chkEnableLogging.Checked == true)
                                    Helper.WriteToLog(DateTime.Now.ToString() + " - Downloading " + lstLongTitle.Items[i].ToString(), Application.StartupPath.Replace("\\", "\\\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");

                                // Download is disabled as soon as any row starts; nothing in this
                                // loop turns it back on.
                                btnDownload.Enabled = false;

                                // The status text changes to the started message, so this row no
                                // longer matches Ready for download the next time Download is
                                // pressed.
                                lstVideos.set_List(i, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[i].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[i].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Download Started...Please Wait.'/> </Grid></StackPanel></Border>");

                                // A new worker is made for each started row and carries its own
                                // index, title, URL and image from the parallel lists; the
                                // myWorker field is overwritten each time, so after the loop it
                                // holds only the last worker started.
                                myWorker = new MyBackgroundWorker();
                                myWorker.WorkerReportsProgress = true;
                                myWorker.WorkerSupportsCancellation = true;
                                myWorker.VideoIndex = i;
                                myWorker.VideoTitle = lstLongTitle.Items[i].ToString();
                                myWorker.VideoURL = lstURLs.Items[i].ToString();
                                myWorker.VideoImage = lstImages.Items[i].ToString();
                                myWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(myWorker_DoWork);
                                myWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(myWorker_RunWorkerCompleted);
                                // RunWorkerAsync returns at once, so the loop goes straight on to
                                // the next row while this one runs in the background.
                                myWorker.RunWorkerAsync();
                            }
                        }
                    }
                    break;
                case 9004: // About
                    MessageBox.Show("Free YouTube to Mp3 Downloader\nCopyright (c) 2012", c_App, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    break;
                case 9005: // Quit
                    Close();
                    break;
                case 9006: // paste
                    break;
                case 9007: // delete
                    break;
                case 9008: // Help
                    break;
                case 9009: // Preset
                    break;
                case 9010: // Open Folder
                    // The output folder text is handed to Process.Start, which opens the path
                    // through the shell.
                    Process.Start(txtOutputFolder.Text);
                    break;
                case 9604:
                    // All four settings panes are hidden first, and at most one is shown again
                    // below.
                    paneGeneral.Visible = false;
                    paneAdvance.Visible = false;
                    paneOutput.Visible = false;
                    paneTags.Visible = false;

                    // Tab index 0 shows the download group and hides the settings tab control;
                    // index 1 shows the tab control with the General pane; any other index hides
                    // both.
                    if (MyRibbonBar.SelectedTab.Index == 0)
                    {
                        grpBxDownload.Show();
                        axTabControl1.Hide();
                        lstVideos.Focus();
                    }
                    else if (MyRibbonBar.SelectedTab.Index == 1)
                    {
                        paneGeneral.Visible = true;
                        grpBxDownload.Hide();
                        axTabControl1.Show();
                    }
                    else
                    {
                        grpBxDownload.Hide();
                        axTabControl1.Hide();
                    }
                    // While the settings control is visible, the pane matching its selected item
                    // (0 General, 1 Advance, 2 Output, 3 Tags) replaces the General pane shown
                    // just above; any other item leaves all four hidden.
                    if (axTabControl1.Visible == true)
                    {
                        paneGeneral.Visible = false;
                        paneAdvance.Visible = false;
                        paneOutput.Visible = false;
                        paneTags.Visible = false;

                        if (axTabControl1.SelectedItem == 0)
                        {
                            paneGeneral.Visible = true;
                        }
                        else if (axTabControl1.SelectedItem == 1)
                        {
                            paneAdvance.Visible = true;
                        }
                        else if (axTabControl1.SelectedItem == 2)
                        {
                            paneOutput.Visible = true;
                        }
                        else if (axTabControl1.SelectedItem == 3)
                        {
                            paneTags.Visible = true;
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Points the command bars at the shared icon store and turns off separate disabled icons.
        /// It sets large icons to 32 by 32 and gives tooltips a title and description, 2-pixel
        /// margins and a 180-pixel width cap. Form1_Load calls it before CreateRibbonBar.
        /// </summary>
        private void LoadIcons()
        {
            CommandBars.Icons = ImageManagerGalleryStyles.Icons;
            CommandBars.Options.UseDisabledIcons = false;
            CommandBars.Options.SetIconSize(true, 32, 32);

            ToolTipContext pToolTipContext = CommandBars.ToolTipContext;
            pToolTipContext.Style = XTPToolTipStyle.xtpToolTipOffice2007;
            pToolTipContext.ShowTitleAndDescription(true, XTPToolTipIcon.xtpToolTipIconNone);
            pToolTipContext.SetMargin(2, 2, 2, 2);
            pToolTipContext.MaxTipWidth = 180;
        }

        /// <summary>
        /// Builds the ribbon: a system button menu with Ids 9004 and 9005, a Download tab with four
        /// large buttons, and a Settings tab with one label. Each group carries the same Id as the
        /// control inside it, and that Id is the key matched in CommandBars_Execute. Captions come
        /// from StringTable as it stands at the call, which in Form1_Load is before the culture
        /// chosen there is loaded.
        /// </summary>
        private void CreateRibbonBar()
        {
            CommandBarControl pControl = null;

            MyRibbonBar = CommandBars.AddRibbonBar("The Ribbon");
            MyRibbonBar.EnableDocking(XTPToolBarFlags.xtpFlagStretched);

            CommandBarPopup sysbtn = MyRibbonBar.AddSystemButton();
            sysbtn.IconId = 9000;
            sysbtn.SetIconSize(32, 32);
            sysbtn.CommandBar.Controls.Add(XTPControlType.xtpControlButton, 9004, StringTable.Get("ABOUT_SOFTWARE"), false, false);
            sysbtn.CommandBar.Controls.Add(XTPControlType.xtpControlButton, 9005, StringTable.Get("EXIT_SOFTWARE"), false, false);

            // Download is inserted at tab index 0 and Settings at index 1; the 9604 case in
            // CommandBars_Execute tests these positions to decide which panel to show.
            TabDownloadYouTube = MyRibbonBar.InsertTab(0, StringTable.Get("RIBBON_DOWNLOAD"));
            TabDownloadYouTube.Id = 5004;
            GroupAddURL = TabDownloadYouTube.Groups.AddGroup(StringTable.Get("DOWNLOAD_ADDURL"), 9001);
            // The button itself gets an empty caption; its text is given on the group that holds
            // it.
            pControl = GroupAddURL.Add(XTPControlType.xtpControlButton, 9001, "", false, false);
            pControl.Width = 100;
            pControl.Height = 65;
            pControl.SetIconSize(64, 64);

            GroupClearURL = TabDownloadYouTube.Groups.AddGroup(StringTable.Get("DOWNLOAD_CLEARLIST"), 9002);
            pControl = GroupClearURL.Add(XTPControlType.xtpControlButton, 9002, "", false, false);
            pControl.Width = 100;
            pControl.Height = 65;
            pControl.SetIconSize(64, 64);

            GroupDownload = TabDownloadYouTube.Groups.AddGroup(StringTable.Get("DOWNLOAD_MP3"), 9003);
            pControl = GroupDownload.Add(XTPControlType.xtpControlButton, 9003, "", false, false);
            pControl.Width = 100;
            pControl.Height = 65;
            pControl.SetIconSize(64, 64);

            GroupOpenFolder = TabDownloadYouTube.Groups.AddGroup(StringTable.Get("DOWNLOAD_OPENFOLDER"), 9010);
            pControl = GroupOpenFolder.Add(XTPControlType.xtpControlButton, 9010, "", false, false);
            pControl.Width = 120;
            pControl.Height = 65;
            pControl.SetIconSize(64, 64);

            // Add a Settings tab
            TabSettings = MyRibbonBar.InsertTab(1, StringTable.Get("RIBBON_SETTINGS"));
            TabSettings.Id = 5005;

            GroupGeneral = TabSettings.Groups.AddGroup(StringTable.Get("TAB_GENERAL"), 9009);
            pControl = GroupGeneral.Add(XTPControlType.xtpControlLabel, 9009, "", false, false);
            pControl.Width = 100;
            pControl.Height = 65;
            pControl.SetIconSize(64, 64);


        }
        #endregion

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the same cleanup as Clear List, but first sets ProgramClosing on each downloader
        /// before stopping it. When HasDownloadedStarted returns true, the close is cancelled and
        /// the form stays open.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!HasDownloadedStarted())
            {
                lstLongTitle.Items.Clear();
                lstTitle.Items.Clear();
                lstURLs.Items.Clear();
                lstImages.Items.Clear();

                lstVideos.Clear();

                foreach (FileDownloader dw in DownloaderList)
                {
                    dw.ProgramClosing = true;
                    dw.Stop(true);
                }
                DownloaderList.Clear();

                mTags.Clear();
            }
            else
            {
                MessageBox.Show("Cannot close while on starting download or during converting process. \n\rPlease wait to finish loading.", "Cannot Close", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                e.Cancel = true; // Do not quit
            }
        }

        #region "Misc. Code "
        /// <summary>
        /// Deletes the .mp3 files found directly in the startup folder; subfolders are not
        /// searched. The first delete that throws ends the loop and leaves the remaining files in
        /// place. The error is only logged when logging is on.
        /// </summary>
        private void DeleteAllTempMP3()
        {
            try
            {
                System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(Application.StartupPath);
                System.IO.FileInfo[] mp3Files = dir.GetFiles("*.mp3");
                for (int i = 0; i < mp3Files.Length; i++)
                {
                    mp3Files[i].Delete();
                }
            }
            catch (Exception ex)
            {
                if (chkEnableLogging.Checked == true)
                    Helper.WriteToLog(DateTime.Now.ToString() + " - Error Deleting All MP3 [" + ex.Message + "]", Application.StartupPath.Replace("\\", "\\\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");
            }
        }
        #endregion

        /// <summary>
        /// Runs startup in order: skin, ribbon and status bar, saved layout, preset lines, registry
        /// settings, then culture and strings. It ends by removing converter processes and
        /// temporary mp3 files. mOnLoad is true for the whole run and is set back to false only on
        /// the last line.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            mOnLoad = true;
            String cPath = "";
 
            //////////////////////////////////////////
            // Load Skin
            //////////////////////////////////////////
            skinFramework = new AxXtremeSkinFramework.AxSkinFramework();
            ((System.ComponentModel.ISupportInitialize)(this.skinFramework)).BeginInit();
            this.Controls.Add(this.skinFramework);
            ((System.ComponentModel.ISupportInitialize)(this.skinFramework)).EndInit();
            // The skin is loaded from the styles folder next to the executable.
            cPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\styles\\";
            
            skinFramework.LoadSkin(cPath, "Normalitunes.ini");
            skinFramework.ApplyOptions = XtremeSkinFramework.SkinFrameworkApplyOptions.xtpSkinApplyMetrics | XtremeSkinFramework.SkinFrameworkApplyOptions.xtpSkinApplyColors | XtremeSkinFramework.SkinFrameworkApplyOptions.xtpSkinApplyFrame;
            skinFramework.AutoApplyNewWindows = true;
            skinFramework.AutoApplyNewThreads = true;

            // Then, apply the skin to the dialog window.
            skinFramework.ApplyWindow(this.Handle.ToInt32());

            //////////////////////////////////////////
            // Load Ribbon Bar
            //////////////////////////////////////////
            LoadIcons();
            CreateRibbonBar();

            XtremeCommandBars.StatusBar pStatusBar = CommandBars.StatusBar;
            pStatusBar.Visible = true;
            pStatusBar.AddPane(0);
            pStatusBar.AddPane(59137); // Caps Lock
            pStatusBar.AddPane(59138); // Num Lock
            pStatusBar.AddPane(59139); // Scroll Lock

            RibbonBar().EnableFrameTheme();
            CommandBars.Options.KeyboardCuesShow = XTPKeyboardCuesShow.xtpKeyboardCuesShowWindowsDefault;
            CommandBars.EnableCustomization(true);
            // The saved layout is loaded only after the ribbon is built and customization is
            // turned on; it is keyed by the app name and the executing assembly's name under
            // Layout.
            CommandBars.LoadCommandBars(c_App, Assembly.GetExecutingAssembly().GetName().Name, "Layout");

            CommandBarsGlobalSettings = new CommandBarsGlobalSettingsClass();

            string MsoPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + @"\Styles\";

            CommandBarsGlobalSettings.Office2007Images = MsoPath + "Office2007Black.dll";


            // Metrics and layout are recalculated after the image file path is set, so the ribbon
            // is drawn with the new settings.
            CommandBars.PaintManager.RefreshMetrics();
            CommandBars.RecalcLayout();

            //////////////////////////////////////////
            // Load General UI Color
            //////////////////////////////////////////

            this.BackColor = skinFramework.GetColor(XtremeSkinFramework.XTPColorManagerColor.XTP_COLOR_3DFACE);

            LinkLabel.Link WebAddress = new LinkLabel.Link();
            WebAddress.LinkData = "http://downloader.example";
            linkLabel1.Links.Add(WebAddress);

            // ReadAllLines throws if Preset.ini is missing from the startup folder, which ends
            // Form1_Load here before any setting is restored.
            mPresets = System.IO.File.ReadAllLines(Application.StartupPath.Replace("\\", "\\\\") + Helper.Chr(92) + "Preset.ini");

            // All four settings panes are placed at the same spot; the 9604 case keeps at most one
            // of them visible.
            paneGeneral.Left = 17; paneGeneral.Top = 175;
            paneAdvance.Left = 17; paneAdvance.Top = 175;
            paneOutput.Left = 17; paneOutput.Top = 175;
            paneTags.Left = 17; paneTags.Top = 175;
            chkSkipIfExists.Checked = false;

            // Load Form Setting
            chkAutoLaunch.Checked = RegistryHelper.GetSetting(c_App, chkAutoLaunch.Name, "false") == "true";
            chkTurnOff.Checked = RegistryHelper.GetSetting(c_App, chkTurnOff.Name, "false") == "true";
            chkAddToiTunes.Checked = RegistryHelper.GetSetting(c_App, chkAddToiTunes.Name, "false") == "true";
            chkUseCookies.Checked = RegistryHelper.GetSetting(c_App, chkUseCookies.Name, "true") == "true";
            txtDownloadLimit.Text = RegistryHelper.GetSetting(c_App, txtDownloadLimit.Name, "3");
            // Indices are parsed with Convert.ToInt16, which throws on text that is not a number;
            // a number outside the combo's item range makes setting SelectedIndex throw as well.
            cboLanguages.SelectedIndex = Convert.ToInt16(RegistryHelper.GetSetting(c_App, cboLanguages.Name, "0"));
            cboFormats.SelectedIndex = Convert.ToInt16(RegistryHelper.GetSetting(c_App, cboFormats.Name, "0"));

            // The fallback quality depends on the format already selected, 3 when the combo reads
            // MP3 and 0 otherwise, so this has to come after the cboFormats line.
            if (cboFormats.Text == "MP3")
                cboAudioQuality.SelectedIndex = Convert.ToInt16(RegistryHelper.GetSetting(c_App, cboAudioQuality.Name, "3"));
            else
                cboAudioQuality.SelectedIndex = Convert.ToInt16(RegistryHelper.GetSetting(c_App, cboAudioQuality.Name, "0"));

            chkAutoPaste.Checked = RegistryHelper.GetSetting(c_App, chkAutoPaste.Name, "false") == "true";
            chkAutoDownload.Checked = RegistryHelper.GetSetting(c_App, chkAutoDownload.Name, "false") == "true";
            chkNotifyPlaylist.Checked = RegistryHelper.GetSetting(c_App, chkNotifyPlaylist.Name, "true") == "true";
            chkNotifyURL.Checked = RegistryHelper.GetSetting(c_App, chkNotifyURL.Name, "true") == "true";
            chkEnableLogging.Checked = RegistryHelper.GetSetting(c_App, chkEnableLogging.Name, "false") == "true";

            // The proxy combo is filled here, before its saved index is applied, so only the
            // indices 0 to 2 of these three items are valid.
            cboProxy.Items.Add(StringTable.Get("PROXY_NONE"));
            cboProxy.Items.Add(StringTable.Get("PROXY_SYSTEM"));
            cboProxy.Items.Add(StringTable.Get("PROXY_MANUAL"));
            
            cboProxy.SelectedIndex = Convert.ToInt16(RegistryHelper.GetSetting(c_App, cboProxy.Name, "0"));
            txtProxyAddress.Text = RegistryHelper.GetSetting(c_App, txtProxyAddress.Name, "");
            txtProxyPort.Text = RegistryHelper.GetSetting(c_App, txtProxyPort.Name, "");
            txtProxyUsername.Text = RegistryHelper.GetSetting(c_App, txtProxyUsername.Name, "");
            txtProxyPassword.Text = RegistryHelper.GetSetting(c_App, txtProxyPassword.Name, "");

            txtPrefix.Text = RegistryHelper.GetSetting(c_App, txtPrefix.Name, "");
            txtPostfix.Text = RegistryHelper.GetSetting(c_App, txtPostfix.Name, "");
            cboSeparatingChar.SelectedIndex = Convert.ToInt16(RegistryHelper.GetSetting(c_App, cboSeparatingChar.Name, "0"));
            chkAddNumber.Checked = RegistryHelper.GetSetting(c_App, chkAddNumber.Name, "false") == "true";
            chkSeparateNumber.Checked = RegistryHelper.GetSetting(c_App, chkSeparateNumber.Name, "false") == "true";

            chkIncludeOrig.Checked = RegistryHelper.GetSetting(c_App, chkIncludeOrig.Name, "true") == "true";
            chkIncludeDownload.Checked = RegistryHelper.GetSetting(c_App, chkIncludeDownload.Name, "false") == "true";
            chkIncludeUpload.Checked = RegistryHelper.GetSetting(c_App, chkIncludeUpload.Name, "false") == "true";

            chkSaveOriginal.Checked = RegistryHelper.GetSetting(c_App, chkSaveOriginal.Name, "false") == "true";
            chkOverwriteExist.Checked = RegistryHelper.GetSetting(c_App, chkOverwriteExist.Name, "false") == "true";
            
            txtOutputFolder.Text = RegistryHelper.GetSetting(c_App, txtOutputFolder.Name, "C:\\");

            chkAutoNumber.Checked = RegistryHelper.GetSetting(c_App, chkAutoNumber.Name, "true") == "true";
            chkUseYoutubeTitle.Checked = RegistryHelper.GetSetting(c_App, chkUseYoutubeTitle.Name, "true") == "true";
            chkAutoComplete.Checked = RegistryHelper.GetSetting(c_App, chkAutoComplete.Name, "false") == "true";
            chkUseYear.Checked = RegistryHelper.GetSetting(c_App, chkUseYear.Name, "false") == "true";

            chkAddArtwork.Checked = RegistryHelper.GetSetting(c_App, chkAddArtwork.Name, "true") == "true";
            txtDefaultComment.Text = RegistryHelper.GetSetting(c_App, txtDefaultComment.Name, "http://downloader.example");

            // The culture starts as StringTable's current one and is replaced by one of six fixed
            // cultures for language indices 0 to 5; any other index keeps the current culture.
            System.Globalization.CultureInfo cultureInfo = StringTable.CurrentCulture;

            if (cboLanguages.SelectedIndex == 0)
                cultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            else if (cboLanguages.SelectedIndex == 1)
                cultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("de-DE");
            else if (cboLanguages.SelectedIndex == 2)
                cultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("es-ES");
            else if (cboLanguages.SelectedIndex == 3)
                cultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("fr-FR");
            else if (cboLanguages.SelectedIndex == 4)
                cultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("ja-JP");
            else if (cboLanguages.SelectedIndex == 5)
                cultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("fil-PH");

            StringTable.Load(cultureInfo);
            StringTable.CurrentCulture = cultureInfo;
            
            SetLanguage();

            // This runs after the settings are loaded, so DeleteAllTempMP3 sees the restored
            // chkEnableLogging state when a delete fails.
            Helper.FindAndKillProcess("ffmpeg");
            Helper.FindAndKillProcess("lame");
            DeleteAllTempMP3();

            // Separate Number can only be changed while Add Number is checked.
            if (chkAddNumber.Checked == true)
                chkSeparateNumber.Enabled = true;
            else
                chkSeparateNumber.Enabled = false;

            // With auto-paste on, timer1 fires every 300 ms; otherwise it stays off.
            if (chkAutoPaste.Checked == true)
            {
                timer1.Enabled = true;
                timer1.Interval = 300;
            }
            else
                timer1.Enabled = false;

            if (chkEnableLogging.Checked == true)
                Helper.WriteToLog(DateTime.Now.ToString() + " - Software started", Application.StartupPath.Replace("\\", "\\\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");

            // Lets the form receive key events before the focused control does.
            KeyPreview = true;
            
            mOnLoad = false;
        }
        /// <summary>
        /// Shows a message box; the catch shows a different one only if that first call throws.
        /// </summary>
        public void btnJeans_Click()
        {
            try
            {
                MessageBox.Show("Clicked!!");
            }
            catch
            {
                MessageBox.Show("Error");
            }

        }
    }    



    

}
