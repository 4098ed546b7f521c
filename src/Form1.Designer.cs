using System;
using System.Runtime.InteropServices;
using XtremeSuiteControls;
using XtremeCommandBars;
using System.Windows.Forms;

namespace FreeYouTubeToMp3Downloader
{
	public partial class Form1
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.CommandBars = new AxXtremeCommandBars.AxCommandBars();
			this.ImageManagerGalleryStyles = new AxXtremeCommandBars.AxImageManager();
			this.grpBxDownload = new System.Windows.Forms.GroupBox();
			this.lstVideos = new AxXtremeSuiteControls.AxListBox();
			this.btnPaste = new AxXtremeSuiteControls.AxPushButton();
			this.btnTags = new AxXtremeSuiteControls.AxPushButton();
			this.btnDownload = new AxXtremeSuiteControls.AxPushButton();
			this.btnRemove = new AxXtremeSuiteControls.AxPushButton();
			this.btnPause = new AxXtremeSuiteControls.AxPushButton();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.axTabControl1 = new AxXtremeSuiteControls.AxTabControl();
			this.paneGeneral = new System.Windows.Forms.Panel();
			this.chkSkipIfExists = new System.Windows.Forms.CheckBox();
			this.chkAutoLaunch = new System.Windows.Forms.CheckBox();
			this.chkTurnOff = new System.Windows.Forms.CheckBox();
			this.chkAddToiTunes = new System.Windows.Forms.CheckBox();
			this.chkUseCookies = new System.Windows.Forms.CheckBox();
			this.grpDownloadLimit = new System.Windows.Forms.GroupBox();
			this.txtDownloadLimit = new System.Windows.Forms.TextBox();
			this.grpLanguage = new System.Windows.Forms.GroupBox();
			this.cboLanguages = new System.Windows.Forms.ComboBox();
			this.grpAudioQuality = new System.Windows.Forms.GroupBox();
			this.lblFormats = new System.Windows.Forms.Label();
			this.cboFormats = new System.Windows.Forms.ComboBox();
			this.lblQuality = new System.Windows.Forms.Label();
			this.cboAudioQuality = new System.Windows.Forms.ComboBox();
			this.btnEdit = new System.Windows.Forms.Button();
			this.paneAdvance = new System.Windows.Forms.Panel();
			this.chkAutoPaste = new System.Windows.Forms.CheckBox();
			this.chkAutoDownload = new System.Windows.Forms.CheckBox();
			this.chkNotifyPlaylist = new System.Windows.Forms.CheckBox();
			this.chkNotifyURL = new System.Windows.Forms.CheckBox();
			this.grpLogging = new System.Windows.Forms.GroupBox();
			this.chkEnableLogging = new System.Windows.Forms.CheckBox();
			this.btnShowLog = new System.Windows.Forms.Button();
			this.btnClearLog = new System.Windows.Forms.Button();
			this.grpProxy = new System.Windows.Forms.GroupBox();
			this.cboProxy = new System.Windows.Forms.ComboBox();
			this.lblProxyAddress = new System.Windows.Forms.Label();
			this.txtProxyAddress = new System.Windows.Forms.TextBox();
			this.lblProxyPort = new System.Windows.Forms.Label();
			this.txtProxyPort = new System.Windows.Forms.TextBox();
			this.lblProxyUsername = new System.Windows.Forms.Label();
			this.txtProxyUsername = new System.Windows.Forms.TextBox();
			this.lblProxyPassword = new System.Windows.Forms.Label();
			this.txtProxyPassword = new System.Windows.Forms.TextBox();
			this.paneOutput = new System.Windows.Forms.Panel();
			this.lblNamePrefix = new System.Windows.Forms.Label();
			this.txtPrefix = new System.Windows.Forms.TextBox();
			this.lblNamePostfix = new System.Windows.Forms.Label();
			this.txtPostfix = new System.Windows.Forms.TextBox();
			this.lblSeparatingChar = new System.Windows.Forms.Label();
			this.cboSeparatingChar = new System.Windows.Forms.ComboBox();
			this.chkAddNumber = new System.Windows.Forms.CheckBox();
			this.chkSeparateNumber = new System.Windows.Forms.CheckBox();
			this.chkIncludeOrig = new System.Windows.Forms.CheckBox();
			this.chkIncludeDownload = new System.Windows.Forms.CheckBox();
			this.chkIncludeUpload = new System.Windows.Forms.CheckBox();
			this.lblSampleOutput = new System.Windows.Forms.Label();
			this.grpOutputFolder = new System.Windows.Forms.GroupBox();
			this.txtOutputFolder = new System.Windows.Forms.TextBox();
			this.btnBrowseOutput = new System.Windows.Forms.Button();
			this.chkSaveOriginal = new System.Windows.Forms.CheckBox();
			this.chkOverwriteExist = new System.Windows.Forms.CheckBox();
			this.paneTags = new System.Windows.Forms.Panel();
			this.chkAutoNumber = new System.Windows.Forms.CheckBox();
			this.chkUseYoutubeTitle = new System.Windows.Forms.CheckBox();
			this.chkAutoComplete = new System.Windows.Forms.CheckBox();
			this.chkUseYear = new System.Windows.Forms.CheckBox();
			this.chkAddArtwork = new System.Windows.Forms.CheckBox();
			this.lblDefaultComment = new System.Windows.Forms.Label();
			this.txtDefaultComment = new System.Windows.Forms.TextBox();
			this.lstURLs = new System.Windows.Forms.ListBox();
			this.lstTitle = new System.Windows.Forms.ListBox();
			this.lstImages = new System.Windows.Forms.ListBox();
			this.lstLongTitle = new System.Windows.Forms.ListBox();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.downloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pauseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.CommandBars)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ImageManagerGalleryStyles)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lstVideos)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnPaste)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnTags)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnDownload)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnRemove)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.btnPause)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.axTabControl1)).BeginInit();
			this.grpBxDownload.SuspendLayout();
			this.paneGeneral.SuspendLayout();
			this.grpDownloadLimit.SuspendLayout();
			this.grpLanguage.SuspendLayout();
			this.grpAudioQuality.SuspendLayout();
			this.paneAdvance.SuspendLayout();
			this.grpLogging.SuspendLayout();
			this.grpProxy.SuspendLayout();
			this.paneOutput.SuspendLayout();
			this.grpOutputFolder.SuspendLayout();
			this.paneTags.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// CommandBars
			// 
			this.CommandBars.Dock = System.Windows.Forms.DockStyle.Top;
			this.CommandBars.Location = new System.Drawing.Point(0, 0);
			this.CommandBars.Name = "CommandBars";
			this.CommandBars.Size = new System.Drawing.Size(800, 140);
			this.CommandBars.TabIndex = 0;
			this.CommandBars.Execute += new AxXtremeCommandBars._DCommandBarsEvents_ExecuteEventHandler(this.CommandBars_Execute);
			// 
			// ImageManagerGalleryStyles
			// 
			this.ImageManagerGalleryStyles.Location = new System.Drawing.Point(0, 0);
			this.ImageManagerGalleryStyles.Name = "ImageManagerGalleryStyles";
			this.ImageManagerGalleryStyles.Size = new System.Drawing.Size(24, 24);
			this.ImageManagerGalleryStyles.TabIndex = 1;
			this.ImageManagerGalleryStyles.Visible = false;
			// 
			// grpBxDownload
			// 
			this.grpBxDownload.Controls.Add(this.lstVideos);
			this.grpBxDownload.Controls.Add(this.btnPaste);
			this.grpBxDownload.Controls.Add(this.btnTags);
			this.grpBxDownload.Controls.Add(this.btnDownload);
			this.grpBxDownload.Controls.Add(this.btnRemove);
			this.grpBxDownload.Controls.Add(this.btnPause);
			this.grpBxDownload.Controls.Add(this.linkLabel1);
			this.grpBxDownload.Location = new System.Drawing.Point(12, 148);
			this.grpBxDownload.Name = "grpBxDownload";
			this.grpBxDownload.Size = new System.Drawing.Size(776, 420);
			this.grpBxDownload.TabIndex = 2;
			this.grpBxDownload.TabStop = false;
			this.grpBxDownload.Text = "Copy YouTube links and paste them here";
			// 
			// lstVideos
			// 
			this.lstVideos.Location = new System.Drawing.Point(10, 20);
			this.lstVideos.Name = "lstVideos";
			this.lstVideos.Size = new System.Drawing.Size(756, 350);
			this.lstVideos.TabIndex = 0;
			this.lstVideos.ClickEvent += new System.EventHandler(this.lstVideos_Click);
			this.lstVideos.MouseUpEvent += new AxXtremeSuiteControls._DListBoxEvents_MouseUpEventHandler(this.lstVideos_MouseUp);
			this.lstVideos.KeyUpEvent += new AxXtremeSuiteControls._DListBoxEvents_KeyUpEventHandler(this.lstVideos_KeyUp);
			// 
			// btnPaste
			// 
			this.btnPaste.Caption = "Paste";
			this.btnPaste.Location = new System.Drawing.Point(10, 380);
			this.btnPaste.Name = "btnPaste";
			this.btnPaste.Size = new System.Drawing.Size(100, 30);
			this.btnPaste.TabIndex = 1;
			this.btnPaste.ClickEvent += new System.EventHandler(this.btnPaste_Click);
			// 
			// btnTags
			// 
			this.btnTags.Caption = "Tags";
			this.btnTags.Location = new System.Drawing.Point(116, 380);
			this.btnTags.Name = "btnTags";
			this.btnTags.Size = new System.Drawing.Size(100, 30);
			this.btnTags.TabIndex = 2;
			this.btnTags.ClickEvent += new System.EventHandler(this.btnTags_Click);
			// 
			// btnDownload
			// 
			this.btnDownload.Caption = "Download";
			this.btnDownload.Enabled = false;
			this.btnDownload.Location = new System.Drawing.Point(222, 380);
			this.btnDownload.Name = "btnDownload";
			this.btnDownload.Size = new System.Drawing.Size(100, 30);
			this.btnDownload.TabIndex = 3;
			this.btnDownload.ClickEvent += new System.EventHandler(this.btnDownload_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Caption = "Remove";
			this.btnRemove.Enabled = false;
			this.btnRemove.Location = new System.Drawing.Point(328, 380);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(100, 30);
			this.btnRemove.TabIndex = 4;
			this.btnRemove.ClickEvent += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnPause
			// 
			this.btnPause.Caption = "Pause";
			this.btnPause.Enabled = false;
			this.btnPause.Location = new System.Drawing.Point(434, 380);
			this.btnPause.Name = "btnPause";
			this.btnPause.Size = new System.Drawing.Size(100, 30);
			this.btnPause.TabIndex = 5;
			this.btnPause.ClickEvent += new System.EventHandler(this.btnPause_Click);
			// 
			// linkLabel1
			// 
			this.linkLabel1.Location = new System.Drawing.Point(560, 387);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(206, 17);
			this.linkLabel1.TabIndex = 6;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "About";
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// axTabControl1
			// 
			this.axTabControl1.Location = new System.Drawing.Point(12, 148);
			this.axTabControl1.Name = "axTabControl1";
			this.axTabControl1.Size = new System.Drawing.Size(776, 420);
			this.axTabControl1.TabIndex = 3;
			this.axTabControl1.Visible = false;
			this.axTabControl1.InsertItem(0, "General", 0, -1);
			this.axTabControl1.InsertItem(1, "Advance", 0, -1);
			this.axTabControl1.InsertItem(2, "Output", 0, -1);
			this.axTabControl1.InsertItem(3, "Tags", 0, -1);
			this.axTabControl1.SelectedChanged += new AxXtremeSuiteControls._DTabControlEvents_SelectedChangedEventHandler(this.axTabControl1_SelectedChanged);
			// 
			// paneGeneral
			// 
			this.paneGeneral.Controls.Add(this.chkSkipIfExists);
			this.paneGeneral.Controls.Add(this.chkAutoLaunch);
			this.paneGeneral.Controls.Add(this.chkTurnOff);
			this.paneGeneral.Controls.Add(this.chkAddToiTunes);
			this.paneGeneral.Controls.Add(this.chkUseCookies);
			this.paneGeneral.Controls.Add(this.grpDownloadLimit);
			this.paneGeneral.Controls.Add(this.grpLanguage);
			this.paneGeneral.Controls.Add(this.grpAudioQuality);
			this.paneGeneral.Location = new System.Drawing.Point(17, 175);
			this.paneGeneral.Name = "paneGeneral";
			this.paneGeneral.Size = new System.Drawing.Size(766, 388);
			this.paneGeneral.TabIndex = 4;
			this.paneGeneral.Visible = false;
			// 
			// chkSkipIfExists
			// 
			this.chkSkipIfExists.Location = new System.Drawing.Point(10, 10);
			this.chkSkipIfExists.Name = "chkSkipIfExists";
			this.chkSkipIfExists.Size = new System.Drawing.Size(360, 24);
			this.chkSkipIfExists.TabIndex = 0;
			this.chkSkipIfExists.Text = "Skip if the file already exists";
			this.chkSkipIfExists.CheckedChanged += new System.EventHandler(this.chkSkipIfExists_CheckedChanged);
			// 
			// chkAutoLaunch
			// 
			this.chkAutoLaunch.Location = new System.Drawing.Point(10, 35);
			this.chkAutoLaunch.Name = "chkAutoLaunch";
			this.chkAutoLaunch.Size = new System.Drawing.Size(360, 24);
			this.chkAutoLaunch.TabIndex = 1;
			this.chkAutoLaunch.Text = "Launch when Windows starts";
			this.chkAutoLaunch.CheckedChanged += new System.EventHandler(this.chkAutoLaunch_CheckedChanged);
			// 
			// chkTurnOff
			// 
			this.chkTurnOff.Location = new System.Drawing.Point(10, 60);
			this.chkTurnOff.Name = "chkTurnOff";
			this.chkTurnOff.Size = new System.Drawing.Size(360, 24);
			this.chkTurnOff.TabIndex = 2;
			this.chkTurnOff.Text = "Turn off the computer when all downloads finish";
			this.chkTurnOff.CheckedChanged += new System.EventHandler(this.chkTurnOff_CheckedChanged);
			// 
			// chkAddToiTunes
			// 
			this.chkAddToiTunes.Location = new System.Drawing.Point(10, 85);
			this.chkAddToiTunes.Name = "chkAddToiTunes";
			this.chkAddToiTunes.Size = new System.Drawing.Size(360, 24);
			this.chkAddToiTunes.TabIndex = 3;
			this.chkAddToiTunes.Text = "Add to iTunes";
			this.chkAddToiTunes.CheckedChanged += new System.EventHandler(this.chkAddToiTunes_CheckedChanged);
			// 
			// chkUseCookies
			// 
			this.chkUseCookies.Location = new System.Drawing.Point(10, 110);
			this.chkUseCookies.Name = "chkUseCookies";
			this.chkUseCookies.Size = new System.Drawing.Size(360, 24);
			this.chkUseCookies.TabIndex = 4;
			this.chkUseCookies.Text = "Use cookies";
			this.chkUseCookies.CheckedChanged += new System.EventHandler(this.chkUseCookies_CheckedChanged);
			// 
			// grpDownloadLimit
			// 
			this.grpDownloadLimit.Controls.Add(this.txtDownloadLimit);
			this.grpDownloadLimit.Location = new System.Drawing.Point(10, 145);
			this.grpDownloadLimit.Name = "grpDownloadLimit";
			this.grpDownloadLimit.Size = new System.Drawing.Size(360, 55);
			this.grpDownloadLimit.TabIndex = 5;
			this.grpDownloadLimit.TabStop = false;
			this.grpDownloadLimit.Text = "Simultaneous downloads";
			// 
			// txtDownloadLimit
			// 
			this.txtDownloadLimit.Location = new System.Drawing.Point(10, 22);
			this.txtDownloadLimit.Name = "txtDownloadLimit";
			this.txtDownloadLimit.Size = new System.Drawing.Size(60, 20);
			this.txtDownloadLimit.TabIndex = 0;
			this.txtDownloadLimit.LostFocus += new System.EventHandler(this.txtDownloadLimit_LostFocus);
			this.txtDownloadLimit.TextChanged += new System.EventHandler(this.txtDownloadLimit_TextChanged);
			// 
			// grpLanguage
			// 
			this.grpLanguage.Controls.Add(this.cboLanguages);
			this.grpLanguage.Location = new System.Drawing.Point(390, 10);
			this.grpLanguage.Name = "grpLanguage";
			this.grpLanguage.Size = new System.Drawing.Size(360, 55);
			this.grpLanguage.TabIndex = 6;
			this.grpLanguage.TabStop = false;
			this.grpLanguage.Text = "Language";
			// 
			// cboLanguages
			// 
			this.cboLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboLanguages.Items.AddRange(new object[] {
			"English",
			"Deutsch",
			"Español",
			"Français",
			"日本語",
			"Tagalog"});
			this.cboLanguages.Location = new System.Drawing.Point(10, 22);
			this.cboLanguages.Name = "cboLanguages";
			this.cboLanguages.Size = new System.Drawing.Size(200, 21);
			this.cboLanguages.TabIndex = 0;
			this.cboLanguages.SelectedIndexChanged += new System.EventHandler(this.cboLanguages_SelectedIndexChanged);
			// 
			// grpAudioQuality
			// 
			this.grpAudioQuality.Controls.Add(this.lblFormats);
			this.grpAudioQuality.Controls.Add(this.cboFormats);
			this.grpAudioQuality.Controls.Add(this.lblQuality);
			this.grpAudioQuality.Controls.Add(this.cboAudioQuality);
			this.grpAudioQuality.Controls.Add(this.btnEdit);
			this.grpAudioQuality.Location = new System.Drawing.Point(390, 75);
			this.grpAudioQuality.Name = "grpAudioQuality";
			this.grpAudioQuality.Size = new System.Drawing.Size(360, 125);
			this.grpAudioQuality.TabIndex = 7;
			this.grpAudioQuality.TabStop = false;
			this.grpAudioQuality.Text = "Desired audio";
			// 
			// lblFormats
			// 
			this.lblFormats.Location = new System.Drawing.Point(10, 25);
			this.lblFormats.Name = "lblFormats";
			this.lblFormats.Size = new System.Drawing.Size(85, 17);
			this.lblFormats.TabIndex = 0;
			this.lblFormats.Text = "Format:";
			// 
			// cboFormats
			// 
			this.cboFormats.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboFormats.Items.AddRange(new object[] {
			"MP3",
			"AAC",
			"WMA",
			"OGG",
			"WAV",
			"ALAC",
			"FLAC"});
			this.cboFormats.Location = new System.Drawing.Point(100, 22);
			this.cboFormats.Name = "cboFormats";
			this.cboFormats.Size = new System.Drawing.Size(150, 21);
			this.cboFormats.TabIndex = 1;
			this.cboFormats.SelectedIndexChanged += new System.EventHandler(this.cboFormats_SelectedIndexChanged);
			// 
			// lblQuality
			// 
			this.lblQuality.Location = new System.Drawing.Point(10, 60);
			this.lblQuality.Name = "lblQuality";
			this.lblQuality.Size = new System.Drawing.Size(85, 17);
			this.lblQuality.TabIndex = 2;
			this.lblQuality.Text = "Quality:";
			// 
			// cboAudioQuality
			// 
			this.cboAudioQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboAudioQuality.Location = new System.Drawing.Point(100, 57);
			this.cboAudioQuality.Name = "cboAudioQuality";
			this.cboAudioQuality.Size = new System.Drawing.Size(250, 21);
			this.cboAudioQuality.TabIndex = 3;
			this.cboAudioQuality.SelectedIndexChanged += new System.EventHandler(this.cboAudioQuality_SelectedIndexChanged);
			// 
			// btnEdit
			// 
			this.btnEdit.Location = new System.Drawing.Point(100, 90);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(80, 25);
			this.btnEdit.TabIndex = 4;
			this.btnEdit.Text = "Edit";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// paneAdvance
			// 
			this.paneAdvance.Controls.Add(this.chkAutoPaste);
			this.paneAdvance.Controls.Add(this.chkAutoDownload);
			this.paneAdvance.Controls.Add(this.chkNotifyPlaylist);
			this.paneAdvance.Controls.Add(this.chkNotifyURL);
			this.paneAdvance.Controls.Add(this.grpLogging);
			this.paneAdvance.Controls.Add(this.grpProxy);
			this.paneAdvance.Location = new System.Drawing.Point(17, 175);
			this.paneAdvance.Name = "paneAdvance";
			this.paneAdvance.Size = new System.Drawing.Size(766, 388);
			this.paneAdvance.TabIndex = 5;
			this.paneAdvance.Visible = false;
			// 
			// chkAutoPaste
			// 
			this.chkAutoPaste.Location = new System.Drawing.Point(10, 10);
			this.chkAutoPaste.Name = "chkAutoPaste";
			this.chkAutoPaste.Size = new System.Drawing.Size(360, 24);
			this.chkAutoPaste.TabIndex = 0;
			this.chkAutoPaste.Text = "Paste links from the clipboard automatically";
			this.chkAutoPaste.CheckedChanged += new System.EventHandler(this.chkAutoPaste_CheckedChanged);
			// 
			// chkAutoDownload
			// 
			this.chkAutoDownload.Location = new System.Drawing.Point(10, 35);
			this.chkAutoDownload.Name = "chkAutoDownload";
			this.chkAutoDownload.Size = new System.Drawing.Size(360, 24);
			this.chkAutoDownload.TabIndex = 1;
			this.chkAutoDownload.Text = "Start downloading automatically";
			this.chkAutoDownload.CheckedChanged += new System.EventHandler(this.chkAutoDownload_CheckedChanged);
			// 
			// chkNotifyPlaylist
			// 
			this.chkNotifyPlaylist.Location = new System.Drawing.Point(10, 60);
			this.chkNotifyPlaylist.Name = "chkNotifyPlaylist";
			this.chkNotifyPlaylist.Size = new System.Drawing.Size(360, 24);
			this.chkNotifyPlaylist.TabIndex = 2;
			this.chkNotifyPlaylist.Text = "Notify if the video is in a loaded playlist";
			this.chkNotifyPlaylist.CheckedChanged += new System.EventHandler(this.chkNotifyPlaylist_CheckedChanged);
			// 
			// chkNotifyURL
			// 
			this.chkNotifyURL.Location = new System.Drawing.Point(10, 85);
			this.chkNotifyURL.Name = "chkNotifyURL";
			this.chkNotifyURL.Size = new System.Drawing.Size(360, 24);
			this.chkNotifyURL.TabIndex = 3;
			this.chkNotifyURL.Text = "Notify if the link is already in the list";
			this.chkNotifyURL.CheckedChanged += new System.EventHandler(this.chkNotifyURL_CheckedChanged);
			// 
			// grpLogging
			// 
			this.grpLogging.Controls.Add(this.chkEnableLogging);
			this.grpLogging.Controls.Add(this.btnShowLog);
			this.grpLogging.Controls.Add(this.btnClearLog);
			this.grpLogging.Location = new System.Drawing.Point(10, 120);
			this.grpLogging.Name = "grpLogging";
			this.grpLogging.Size = new System.Drawing.Size(360, 90);
			this.grpLogging.TabIndex = 4;
			this.grpLogging.TabStop = false;
			this.grpLogging.Text = "Logging";
			// 
			// chkEnableLogging
			// 
			this.chkEnableLogging.Location = new System.Drawing.Point(10, 20);
			this.chkEnableLogging.Name = "chkEnableLogging";
			this.chkEnableLogging.Size = new System.Drawing.Size(340, 24);
			this.chkEnableLogging.TabIndex = 0;
			this.chkEnableLogging.Text = "Enable logging";
			this.chkEnableLogging.CheckedChanged += new System.EventHandler(this.chkEnableLogging_CheckedChanged);
			// 
			// btnShowLog
			// 
			this.btnShowLog.Location = new System.Drawing.Point(10, 52);
			this.btnShowLog.Name = "btnShowLog";
			this.btnShowLog.Size = new System.Drawing.Size(100, 25);
			this.btnShowLog.TabIndex = 1;
			this.btnShowLog.Text = "Show log";
			this.btnShowLog.Click += new System.EventHandler(this.btnShowLog_Click);
			// 
			// btnClearLog
			// 
			this.btnClearLog.Location = new System.Drawing.Point(120, 52);
			this.btnClearLog.Name = "btnClearLog";
			this.btnClearLog.Size = new System.Drawing.Size(100, 25);
			this.btnClearLog.TabIndex = 2;
			this.btnClearLog.Text = "Clear log";
			this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
			// 
			// grpProxy
			// 
			this.grpProxy.Controls.Add(this.cboProxy);
			this.grpProxy.Controls.Add(this.lblProxyAddress);
			this.grpProxy.Controls.Add(this.txtProxyAddress);
			this.grpProxy.Controls.Add(this.lblProxyPort);
			this.grpProxy.Controls.Add(this.txtProxyPort);
			this.grpProxy.Controls.Add(this.lblProxyUsername);
			this.grpProxy.Controls.Add(this.txtProxyUsername);
			this.grpProxy.Controls.Add(this.lblProxyPassword);
			this.grpProxy.Controls.Add(this.txtProxyPassword);
			this.grpProxy.Location = new System.Drawing.Point(390, 10);
			this.grpProxy.Name = "grpProxy";
			this.grpProxy.Size = new System.Drawing.Size(360, 200);
			this.grpProxy.TabIndex = 5;
			this.grpProxy.TabStop = false;
			this.grpProxy.Text = "Proxy";
			// 
			// cboProxy
			// 
			this.cboProxy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboProxy.Location = new System.Drawing.Point(10, 22);
			this.cboProxy.Name = "cboProxy";
			this.cboProxy.Size = new System.Drawing.Size(200, 21);
			this.cboProxy.TabIndex = 0;
			this.cboProxy.SelectedIndexChanged += new System.EventHandler(this.cboProxy_SelectedIndexChanged);
			// 
			// lblProxyAddress
			// 
			this.lblProxyAddress.Location = new System.Drawing.Point(10, 62);
			this.lblProxyAddress.Name = "lblProxyAddress";
			this.lblProxyAddress.Size = new System.Drawing.Size(105, 17);
			this.lblProxyAddress.TabIndex = 1;
			this.lblProxyAddress.Text = "Address:";
			// 
			// txtProxyAddress
			// 
			this.txtProxyAddress.Location = new System.Drawing.Point(120, 59);
			this.txtProxyAddress.Name = "txtProxyAddress";
			this.txtProxyAddress.Size = new System.Drawing.Size(220, 20);
			this.txtProxyAddress.TabIndex = 2;
			this.txtProxyAddress.TextChanged += new System.EventHandler(this.txtProxyAddress_TextChanged);
			// 
			// lblProxyPort
			// 
			this.lblProxyPort.Location = new System.Drawing.Point(10, 92);
			this.lblProxyPort.Name = "lblProxyPort";
			this.lblProxyPort.Size = new System.Drawing.Size(105, 17);
			this.lblProxyPort.TabIndex = 3;
			this.lblProxyPort.Text = "Port:";
			// 
			// txtProxyPort
			// 
			this.txtProxyPort.Location = new System.Drawing.Point(120, 89);
			this.txtProxyPort.Name = "txtProxyPort";
			this.txtProxyPort.Size = new System.Drawing.Size(220, 20);
			this.txtProxyPort.TabIndex = 4;
			this.txtProxyPort.TextChanged += new System.EventHandler(this.txtProxyPort_TextChanged);
			// 
			// lblProxyUsername
			// 
			this.lblProxyUsername.Location = new System.Drawing.Point(10, 122);
			this.lblProxyUsername.Name = "lblProxyUsername";
			this.lblProxyUsername.Size = new System.Drawing.Size(105, 17);
			this.lblProxyUsername.TabIndex = 5;
			this.lblProxyUsername.Text = "Username:";
			// 
			// txtProxyUsername
			// 
			this.txtProxyUsername.Location = new System.Drawing.Point(120, 119);
			this.txtProxyUsername.Name = "txtProxyUsername";
			this.txtProxyUsername.Size = new System.Drawing.Size(220, 20);
			this.txtProxyUsername.TabIndex = 6;
			this.txtProxyUsername.TextChanged += new System.EventHandler(this.txtProxyUsername_TextChanged);
			// 
			// lblProxyPassword
			// 
			this.lblProxyPassword.Location = new System.Drawing.Point(10, 152);
			this.lblProxyPassword.Name = "lblProxyPassword";
			this.lblProxyPassword.Size = new System.Drawing.Size(105, 17);
			this.lblProxyPassword.TabIndex = 7;
			this.lblProxyPassword.Text = "Password:";
			// 
			// txtProxyPassword
			// 
			this.txtProxyPassword.Location = new System.Drawing.Point(120, 149);
			this.txtProxyPassword.Name = "txtProxyPassword";
			this.txtProxyPassword.PasswordChar = '*';
			this.txtProxyPassword.Size = new System.Drawing.Size(220, 20);
			this.txtProxyPassword.TabIndex = 8;
			this.txtProxyPassword.TextChanged += new System.EventHandler(this.txtProxyPassword_TextChanged);
			// 
			// paneOutput
			// 
			this.paneOutput.Controls.Add(this.lblNamePrefix);
			this.paneOutput.Controls.Add(this.txtPrefix);
			this.paneOutput.Controls.Add(this.lblNamePostfix);
			this.paneOutput.Controls.Add(this.txtPostfix);
			this.paneOutput.Controls.Add(this.lblSeparatingChar);
			this.paneOutput.Controls.Add(this.cboSeparatingChar);
			this.paneOutput.Controls.Add(this.chkAddNumber);
			this.paneOutput.Controls.Add(this.chkSeparateNumber);
			this.paneOutput.Controls.Add(this.chkIncludeOrig);
			this.paneOutput.Controls.Add(this.chkIncludeDownload);
			this.paneOutput.Controls.Add(this.chkIncludeUpload);
			this.paneOutput.Controls.Add(this.lblSampleOutput);
			this.paneOutput.Controls.Add(this.grpOutputFolder);
			this.paneOutput.Controls.Add(this.chkSaveOriginal);
			this.paneOutput.Controls.Add(this.chkOverwriteExist);
			this.paneOutput.Location = new System.Drawing.Point(17, 175);
			this.paneOutput.Name = "paneOutput";
			this.paneOutput.Size = new System.Drawing.Size(766, 388);
			this.paneOutput.TabIndex = 6;
			this.paneOutput.Visible = false;
			// 
			// lblNamePrefix
			// 
			this.lblNamePrefix.Location = new System.Drawing.Point(10, 13);
			this.lblNamePrefix.Name = "lblNamePrefix";
			this.lblNamePrefix.Size = new System.Drawing.Size(125, 17);
			this.lblNamePrefix.TabIndex = 0;
			this.lblNamePrefix.Text = "Name prefix:";
			// 
			// txtPrefix
			// 
			this.txtPrefix.Location = new System.Drawing.Point(140, 10);
			this.txtPrefix.Name = "txtPrefix";
			this.txtPrefix.Size = new System.Drawing.Size(200, 20);
			this.txtPrefix.TabIndex = 1;
			this.txtPrefix.TextChanged += new System.EventHandler(this.txtPrefix_TextChanged);
			// 
			// lblNamePostfix
			// 
			this.lblNamePostfix.Location = new System.Drawing.Point(10, 43);
			this.lblNamePostfix.Name = "lblNamePostfix";
			this.lblNamePostfix.Size = new System.Drawing.Size(125, 17);
			this.lblNamePostfix.TabIndex = 2;
			this.lblNamePostfix.Text = "Name postfix:";
			// 
			// txtPostfix
			// 
			this.txtPostfix.Location = new System.Drawing.Point(140, 40);
			this.txtPostfix.Name = "txtPostfix";
			this.txtPostfix.Size = new System.Drawing.Size(200, 20);
			this.txtPostfix.TabIndex = 3;
			this.txtPostfix.TextChanged += new System.EventHandler(this.txtPostfix_TextChanged);
			// 
			// lblSeparatingChar
			// 
			this.lblSeparatingChar.Location = new System.Drawing.Point(10, 73);
			this.lblSeparatingChar.Name = "lblSeparatingChar";
			this.lblSeparatingChar.Size = new System.Drawing.Size(125, 17);
			this.lblSeparatingChar.TabIndex = 4;
			this.lblSeparatingChar.Text = "Separating character:";
			// 
			// cboSeparatingChar
			// 
			this.cboSeparatingChar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSeparatingChar.Items.AddRange(new object[] {
			"_ (Underscore)",
			". (Dot)",
			", (Comma)",
			"- (Dash)",
			"(Space)",
			"(None)"});
			this.cboSeparatingChar.Location = new System.Drawing.Point(140, 70);
			this.cboSeparatingChar.Name = "cboSeparatingChar";
			this.cboSeparatingChar.Size = new System.Drawing.Size(200, 21);
			this.cboSeparatingChar.TabIndex = 5;
			this.cboSeparatingChar.SelectedIndexChanged += new System.EventHandler(this.cboSeparatingChar_SelectedIndexChanged);
			// 
			// chkAddNumber
			// 
			this.chkAddNumber.Location = new System.Drawing.Point(390, 10);
			this.chkAddNumber.Name = "chkAddNumber";
			this.chkAddNumber.Size = new System.Drawing.Size(360, 24);
			this.chkAddNumber.TabIndex = 6;
			this.chkAddNumber.Text = "Add a number to the name";
			this.chkAddNumber.CheckedChanged += new System.EventHandler(this.chkAddNumber_CheckedChanged);
			// 
			// chkSeparateNumber
			// 
			this.chkSeparateNumber.Location = new System.Drawing.Point(410, 35);
			this.chkSeparateNumber.Name = "chkSeparateNumber";
			this.chkSeparateNumber.Size = new System.Drawing.Size(340, 24);
			this.chkSeparateNumber.TabIndex = 7;
			this.chkSeparateNumber.Text = "Separate the number";
			this.chkSeparateNumber.CheckedChanged += new System.EventHandler(this.chkSeparateNumber_CheckedChanged);
			// 
			// chkIncludeOrig
			// 
			this.chkIncludeOrig.Location = new System.Drawing.Point(390, 60);
			this.chkIncludeOrig.Name = "chkIncludeOrig";
			this.chkIncludeOrig.Size = new System.Drawing.Size(360, 24);
			this.chkIncludeOrig.TabIndex = 8;
			this.chkIncludeOrig.Text = "Include the original video name";
			this.chkIncludeOrig.CheckedChanged += new System.EventHandler(this.chkIncludeOrig_CheckedChanged);
			// 
			// chkIncludeDownload
			// 
			this.chkIncludeDownload.Location = new System.Drawing.Point(390, 85);
			this.chkIncludeDownload.Name = "chkIncludeDownload";
			this.chkIncludeDownload.Size = new System.Drawing.Size(360, 24);
			this.chkIncludeDownload.TabIndex = 9;
			this.chkIncludeDownload.Text = "Include the download date";
			this.chkIncludeDownload.CheckedChanged += new System.EventHandler(this.chkIncludeDownload_CheckedChanged);
			// 
			// chkIncludeUpload
			// 
			this.chkIncludeUpload.Location = new System.Drawing.Point(390, 110);
			this.chkIncludeUpload.Name = "chkIncludeUpload";
			this.chkIncludeUpload.Size = new System.Drawing.Size(360, 24);
			this.chkIncludeUpload.TabIndex = 10;
			this.chkIncludeUpload.Text = "Include the upload date";
			this.chkIncludeUpload.CheckedChanged += new System.EventHandler(this.chkIncludeUpload_CheckedChanged);
			// 
			// lblSampleOutput
			// 
			this.lblSampleOutput.Location = new System.Drawing.Point(10, 145);
			this.lblSampleOutput.Name = "lblSampleOutput";
			this.lblSampleOutput.Size = new System.Drawing.Size(740, 17);
			this.lblSampleOutput.TabIndex = 11;
			this.lblSampleOutput.Text = "Sample output:";
			// 
			// grpOutputFolder
			// 
			this.grpOutputFolder.Controls.Add(this.txtOutputFolder);
			this.grpOutputFolder.Controls.Add(this.btnBrowseOutput);
			this.grpOutputFolder.Location = new System.Drawing.Point(10, 175);
			this.grpOutputFolder.Name = "grpOutputFolder";
			this.grpOutputFolder.Size = new System.Drawing.Size(740, 55);
			this.grpOutputFolder.TabIndex = 12;
			this.grpOutputFolder.TabStop = false;
			this.grpOutputFolder.Text = "Output folder";
			// 
			// txtOutputFolder
			// 
			this.txtOutputFolder.Location = new System.Drawing.Point(10, 22);
			this.txtOutputFolder.Name = "txtOutputFolder";
			this.txtOutputFolder.Size = new System.Drawing.Size(680, 20);
			this.txtOutputFolder.TabIndex = 0;
			this.txtOutputFolder.TextChanged += new System.EventHandler(this.txtOutputFolder_TextChanged);
			// 
			// btnBrowseOutput
			// 
			this.btnBrowseOutput.Location = new System.Drawing.Point(696, 20);
			this.btnBrowseOutput.Name = "btnBrowseOutput";
			this.btnBrowseOutput.Size = new System.Drawing.Size(34, 24);
			this.btnBrowseOutput.TabIndex = 1;
			this.btnBrowseOutput.Text = "...";
			this.btnBrowseOutput.Click += new System.EventHandler(this.btnBrowseOutput_Click);
			// 
			// chkSaveOriginal
			// 
			this.chkSaveOriginal.Location = new System.Drawing.Point(10, 240);
			this.chkSaveOriginal.Name = "chkSaveOriginal";
			this.chkSaveOriginal.Size = new System.Drawing.Size(360, 24);
			this.chkSaveOriginal.TabIndex = 13;
			this.chkSaveOriginal.Text = "Keep the original video file";
			this.chkSaveOriginal.CheckedChanged += new System.EventHandler(this.chkSaveOriginal_CheckedChanged);
			// 
			// chkOverwriteExist
			// 
			this.chkOverwriteExist.Location = new System.Drawing.Point(10, 265);
			this.chkOverwriteExist.Name = "chkOverwriteExist";
			this.chkOverwriteExist.Size = new System.Drawing.Size(360, 24);
			this.chkOverwriteExist.TabIndex = 14;
			this.chkOverwriteExist.Text = "Overwrite existing files";
			this.chkOverwriteExist.CheckedChanged += new System.EventHandler(this.chkOverwriteExist_CheckedChanged);
			// 
			// paneTags
			// 
			this.paneTags.Controls.Add(this.chkAutoNumber);
			this.paneTags.Controls.Add(this.chkUseYoutubeTitle);
			this.paneTags.Controls.Add(this.chkAutoComplete);
			this.paneTags.Controls.Add(this.chkUseYear);
			this.paneTags.Controls.Add(this.chkAddArtwork);
			this.paneTags.Controls.Add(this.lblDefaultComment);
			this.paneTags.Controls.Add(this.txtDefaultComment);
			this.paneTags.Location = new System.Drawing.Point(17, 175);
			this.paneTags.Name = "paneTags";
			this.paneTags.Size = new System.Drawing.Size(766, 388);
			this.paneTags.TabIndex = 7;
			this.paneTags.Visible = false;
			// 
			// chkAutoNumber
			// 
			this.chkAutoNumber.Location = new System.Drawing.Point(10, 10);
			this.chkAutoNumber.Name = "chkAutoNumber";
			this.chkAutoNumber.Size = new System.Drawing.Size(360, 24);
			this.chkAutoNumber.TabIndex = 0;
			this.chkAutoNumber.Text = "Number the tracks automatically";
			this.chkAutoNumber.CheckedChanged += new System.EventHandler(this.chkAutoNumber_CheckedChanged);
			// 
			// chkUseYoutubeTitle
			// 
			this.chkUseYoutubeTitle.Location = new System.Drawing.Point(10, 35);
			this.chkUseYoutubeTitle.Name = "chkUseYoutubeTitle";
			this.chkUseYoutubeTitle.Size = new System.Drawing.Size(360, 24);
			this.chkUseYoutubeTitle.TabIndex = 1;
			this.chkUseYoutubeTitle.Text = "Use the video title as the song title";
			this.chkUseYoutubeTitle.CheckedChanged += new System.EventHandler(this.chkUseYoutubeTitle_CheckedChanged);
			// 
			// chkAutoComplete
			// 
			this.chkAutoComplete.Location = new System.Drawing.Point(10, 60);
			this.chkAutoComplete.Name = "chkAutoComplete";
			this.chkAutoComplete.Size = new System.Drawing.Size(360, 24);
			this.chkAutoComplete.TabIndex = 2;
			this.chkAutoComplete.Text = "Complete the tags automatically";
			this.chkAutoComplete.CheckedChanged += new System.EventHandler(this.chkAutoComplete_CheckedChanged);
			// 
			// chkUseYear
			// 
			this.chkUseYear.Location = new System.Drawing.Point(10, 85);
			this.chkUseYear.Name = "chkUseYear";
			this.chkUseYear.Size = new System.Drawing.Size(360, 24);
			this.chkUseYear.TabIndex = 3;
			this.chkUseYear.Text = "Use the current year";
			this.chkUseYear.CheckedChanged += new System.EventHandler(this.chkUseYear_CheckedChanged);
			// 
			// chkAddArtwork
			// 
			this.chkAddArtwork.Location = new System.Drawing.Point(10, 110);
			this.chkAddArtwork.Name = "chkAddArtwork";
			this.chkAddArtwork.Size = new System.Drawing.Size(360, 24);
			this.chkAddArtwork.TabIndex = 4;
			this.chkAddArtwork.Text = "Add the thumbnail as artwork";
			this.chkAddArtwork.CheckedChanged += new System.EventHandler(this.chkAddArtwork_CheckedChanged);
			// 
			// lblDefaultComment
			// 
			this.lblDefaultComment.Location = new System.Drawing.Point(10, 148);
			this.lblDefaultComment.Name = "lblDefaultComment";
			this.lblDefaultComment.Size = new System.Drawing.Size(360, 17);
			this.lblDefaultComment.TabIndex = 5;
			this.lblDefaultComment.Text = "Default comment:";
			// 
			// txtDefaultComment
			// 
			this.txtDefaultComment.Location = new System.Drawing.Point(10, 168);
			this.txtDefaultComment.Name = "txtDefaultComment";
			this.txtDefaultComment.Size = new System.Drawing.Size(740, 20);
			this.txtDefaultComment.TabIndex = 6;
			this.txtDefaultComment.TextChanged += new System.EventHandler(this.txtDefaultComment_TextChanged);
			// 
			// lstURLs
			// 
			this.lstURLs.Location = new System.Drawing.Point(0, 0);
			this.lstURLs.Name = "lstURLs";
			this.lstURLs.Size = new System.Drawing.Size(120, 95);
			this.lstURLs.TabIndex = 8;
			this.lstURLs.Visible = false;
			// 
			// lstTitle
			// 
			this.lstTitle.Location = new System.Drawing.Point(0, 0);
			this.lstTitle.Name = "lstTitle";
			this.lstTitle.Size = new System.Drawing.Size(120, 95);
			this.lstTitle.TabIndex = 9;
			this.lstTitle.Visible = false;
			// 
			// lstImages
			// 
			this.lstImages.Location = new System.Drawing.Point(0, 0);
			this.lstImages.Name = "lstImages";
			this.lstImages.Size = new System.Drawing.Size(120, 95);
			this.lstImages.TabIndex = 10;
			this.lstImages.Visible = false;
			// 
			// lstLongTitle
			// 
			this.lstLongTitle.Location = new System.Drawing.Point(0, 0);
			this.lstLongTitle.Name = "lstLongTitle";
			this.lstLongTitle.Size = new System.Drawing.Size(120, 95);
			this.lstLongTitle.TabIndex = 11;
			this.lstLongTitle.Visible = false;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.downloadToolStripMenuItem,
			this.removeToolStripMenuItem,
			this.pauseToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(129, 70);
			// 
			// downloadToolStripMenuItem
			// 
			this.downloadToolStripMenuItem.Enabled = false;
			this.downloadToolStripMenuItem.Name = "downloadToolStripMenuItem";
			this.downloadToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
			this.downloadToolStripMenuItem.Text = "Download";
			this.downloadToolStripMenuItem.Click += new System.EventHandler(this.downloadToolStripMenuItem_Click);
			// 
			// removeToolStripMenuItem
			// 
			this.removeToolStripMenuItem.Enabled = false;
			this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
			this.removeToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
			this.removeToolStripMenuItem.Text = "Remove";
			this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
			// 
			// pauseToolStripMenuItem
			// 
			this.pauseToolStripMenuItem.Enabled = false;
			this.pauseToolStripMenuItem.Name = "pauseToolStripMenuItem";
			this.pauseToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
			this.pauseToolStripMenuItem.Text = "Pause";
			this.pauseToolStripMenuItem.Click += new System.EventHandler(this.btnPause_Click);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// timer2
			// 
			this.timer2.Enabled = true;
			this.timer2.Interval = 1000;
			this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
			// 
			// Form1
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(800, 600);
			this.Controls.Add(this.paneGeneral);
			this.Controls.Add(this.paneAdvance);
			this.Controls.Add(this.paneOutput);
			this.Controls.Add(this.paneTags);
			this.Controls.Add(this.axTabControl1);
			this.Controls.Add(this.grpBxDownload);
			this.Controls.Add(this.lstURLs);
			this.Controls.Add(this.lstTitle);
			this.Controls.Add(this.lstImages);
			this.Controls.Add(this.lstLongTitle);
			this.Controls.Add(this.ImageManagerGalleryStyles);
			this.Controls.Add(this.CommandBars);
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Free YouTube to Mp3 Downloader";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.Load += new System.EventHandler(this.Form1_Load);
			((System.ComponentModel.ISupportInitialize)(this.CommandBars)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ImageManagerGalleryStyles)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lstVideos)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnPaste)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnTags)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnDownload)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnRemove)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.btnPause)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.axTabControl1)).EndInit();
			this.grpBxDownload.ResumeLayout(false);
			this.paneGeneral.ResumeLayout(false);
			this.grpDownloadLimit.ResumeLayout(false);
			this.grpDownloadLimit.PerformLayout();
			this.grpLanguage.ResumeLayout(false);
			this.grpAudioQuality.ResumeLayout(false);
			this.paneAdvance.ResumeLayout(false);
			this.grpLogging.ResumeLayout(false);
			this.grpProxy.ResumeLayout(false);
			this.grpProxy.PerformLayout();
			this.paneOutput.ResumeLayout(false);
			this.paneOutput.PerformLayout();
			this.grpOutputFolder.ResumeLayout(false);
			this.grpOutputFolder.PerformLayout();
			this.paneTags.ResumeLayout(false);
			this.paneTags.PerformLayout();
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void SetLanguage()
		{
			grpBxDownload.Text = StringTable.Get("COPY_YOUTUBE");
			linkLabel1.Text = StringTable.Get("ABOUT_SOFTWARE");
			TabDownloadYouTube.Caption = StringTable.Get("RIBBON_DOWNLOAD");
			GroupAddURL.Caption = StringTable.Get("DOWNLOAD_ADDURL");
			GroupClearURL.Caption = StringTable.Get("DOWNLOAD_CLEARLIST");
			GroupDownload.Caption = StringTable.Get("DOWNLOAD_MP3");
			GroupOpenFolder.Caption = StringTable.Get("DOWNLOAD_OPENFOLDER");
			TabSettings.Caption = StringTable.Get("RIBBON_SETTINGS");
			GroupGeneral.Caption = StringTable.Get("TAB_GENERAL");
			axTabControl1.Item(0).Caption = StringTable.Get("TAB_GENERAL");
			axTabControl1.Item(1).Caption = StringTable.Get("TAB_ADVANCE");
			axTabControl1.Item(2).Caption = StringTable.Get("TAB_OUTPUT");
			axTabControl1.Item(3).Caption = StringTable.Get("TAB_TAGS");
			//General Tab
			chkSkipIfExists.Text = StringTable.Get("GENERAL_SKIP");
			chkAutoLaunch.Text = StringTable.Get("GENERAL_AUTOLAUNCH");
			chkTurnOff.Text = StringTable.Get("GENERAL_TURNOFF");
			chkAddToiTunes.Text = StringTable.Get("GENERAL_ADDITUNES");
			chkUseCookies.Text = StringTable.Get("GENERAL_USECOOKIES");
			grpDownloadLimit.Text = StringTable.Get("GENERAL_DOWNLOADLIMIT");
			grpLanguage.Text = StringTable.Get("GENERAL_LANGUAGE");
			lblFormats.Text = StringTable.Get("GENERAL_FORMAT");
			grpAudioQuality.Text = StringTable.Get("GENERAL_DESIRED");
			lblQuality.Text = StringTable.Get("GENERAL_QUALITY");
			btnEdit.Text = StringTable.Get("GENERAL_EDIT");

			//Advance Tab
			chkAutoPaste.Text = StringTable.Get("ADVANCE_AUTOPASTE");
			chkAutoDownload.Text = StringTable.Get("ADVANCE_AUTODOWNLOAD");
			chkNotifyPlaylist.Text = StringTable.Get("ADVANCE_NOTIFYPLAYLIST");
			chkNotifyURL.Text = StringTable.Get("ADVANCE_NOTIFYURL");
			grpLogging.Text = StringTable.Get("ADVANCE_LOGGING");
			chkEnableLogging.Text = StringTable.Get("ADVANCE_ENABLELOG");
			btnShowLog.Text = StringTable.Get("ADVANCE_SHOWLOG");
			btnClearLog.Text = StringTable.Get("ADVANCE_CLEARLOG");
			grpProxy.Text = StringTable.Get("ADVANCE_PROXY");
			lblProxyAddress.Text = StringTable.Get("ADVANCE_PROXYADDRESS");
			lblProxyPort.Text = StringTable.Get("ADVANCE_PROXYPORT");
			lblProxyUsername.Text = StringTable.Get("ADVANCE_PROXYUSERNAME");
			lblProxyPassword.Text = StringTable.Get("ADVANCE_PROXYPASSWORD");

			//Output Tab
			lblNamePrefix.Text = StringTable.Get("OUTPUT_PREFIX");
			lblNamePostfix.Text = StringTable.Get("OUTPUT_POSTFIX");
			lblSeparatingChar.Text = StringTable.Get("OUTPUT_SEPCHAR");
			chkAddNumber.Text = StringTable.Get("OUTPUT_ADDNUM");
			chkSeparateNumber.Text = StringTable.Get("OUTPUT_SEPNUM");
			chkIncludeOrig.Text = StringTable.Get("OUTPUT_INCORIG");
			chkIncludeDownload.Text = StringTable.Get("OUTPUT_INCDOWN");
			chkIncludeUpload.Text = StringTable.Get("OUTPUT_INCUPLOAD");
			lblSampleOutput.Text = StringTable.Get("OUTPUT_SAMPLEOUT") + "#" +
				((txtPrefix.Text != "") ? txtPrefix.Text : "") + ((chkIncludeOrig.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "Original_Video_Name" : "") +
				((chkIncludeDownload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + DateTime.Today.ToShortDateString().Replace("/", "_") : "") +
				((chkIncludeUpload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "1_1_2000" : "") + ((txtPostfix.Text != "") ? mSeparateChar[cboSeparatingChar.SelectedIndex] + txtPostfix.Text : "") + "#";
			grpOutputFolder.Text = StringTable.Get("OUTPUT_FOLDER");
			chkSaveOriginal.Text = StringTable.Get("OUTPUT_SAVEORIG");
			chkOverwriteExist.Text = StringTable.Get("OUTPUT_OVERWRITEEXIST");

			//Tags Tab
			chkAutoNumber.Text = StringTable.Get("TAG_AUTONUM");
			chkUseYoutubeTitle.Text = StringTable.Get("TAG_USEYOUTUBE");
			chkAutoComplete.Text = StringTable.Get("TAG_AUTOCOMP");
			chkUseYear.Text = StringTable.Get("TAG_USEYEAR");
			lblDefaultComment.Text = StringTable.Get("TAG_DEFAULT");
			chkAddArtwork.Text = StringTable.Get("TAG_ARTWORK");

			//Menu Bar
			btnPaste.Caption = StringTable.Get("BUTTON_PASTE");
			btnTags.Caption = StringTable.Get("BUTTON_TAGS");
			btnDownload.Caption = StringTable.Get("BUTTON_DOWNLOAD");
			btnRemove.Caption = StringTable.Get("BUTTON_REMOVE");
			btnPause.Caption = StringTable.Get("BUTTON_PAUSE");
			downloadToolStripMenuItem.Text = StringTable.Get("MENU_DOWNLOAD");
			pauseToolStripMenuItem.Text = StringTable.Get("MENU_PAUSE");
			removeToolStripMenuItem.Text = StringTable.Get("MENU_REMOVE");
		}

		#region General Tab Controls.

		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start(e.Link.LinkData as string);
		}

		private void axTabControl1_SelectedChanged(object sender, AxXtremeSuiteControls._DTabControlEvents_SelectedChangedEvent e)
		{
			paneGeneral.Visible = false;
			paneAdvance.Visible = false;
			paneOutput.Visible = false;
			paneTags.Visible = false;

			if (e.item.Index == 0)
			{
				paneGeneral.Visible = true;
			}
			else if (e.item.Index == 1)
			{
				paneAdvance.Visible = true;
			}
			else if (e.item.Index == 2)
			{
				paneOutput.Visible = true;
			}
			else if (e.item.Index == 3)
			{
				paneTags.Visible = true;
			}
		}

		private void chkSkipIfExists_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkSkipIfExists.Name, chkSkipIfExists.Checked ? "true" : "false");
		}

		private void chkAutoLaunch_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkAutoLaunch.Name, chkAutoLaunch.Checked ? "true" : "false");
			Helper.LoadOnWindowsStartup(c_App, chkAutoLaunch.Checked);
		}

		private void chkTurnOff_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkTurnOff.Name, chkTurnOff.Checked ? "true" : "false");
		}

		private void chkAddToiTunes_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkAddToiTunes.Name, chkAddToiTunes.Checked ? "true" : "false");
		}

		private void chkUseCookies_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkUseCookies.Name, chkUseCookies.Checked ? "true" : "false");
		}

		private void cboLanguages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!mOnLoad)
			{
				RegistryHelper.SaveSetting(c_App, cboLanguages.Name, cboLanguages.SelectedIndex.ToString());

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
			}
		}

		private void cboFormats_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, cboFormats.Name, cboFormats.SelectedIndex.ToString());

			//Refresh the quality preset if the format is changed.
			LoadQuality(cboFormats.Text);

			if (cboAudioQuality.Items.Count > 0)
			{
				if (cboFormats.Text == "MP3")
				{
					if (Convert.ToInt16(RegistryHelper.GetSetting(c_App, cboAudioQuality.Name, "3")) <= cboAudioQuality.Items.Count - 1)
						cboAudioQuality.SelectedIndex = Convert.ToInt16(RegistryHelper.GetSetting(c_App, cboAudioQuality.Name, "3"));
					else
						cboAudioQuality.SelectedIndex = 0;
				}
				else
				{
					if (Convert.ToInt16(RegistryHelper.GetSetting(c_App, cboAudioQuality.Name, "0")) <= cboAudioQuality.Items.Count - 1)
						cboAudioQuality.SelectedIndex = Convert.ToInt16(RegistryHelper.GetSetting(c_App, cboAudioQuality.Name, "0"));
					else
						cboAudioQuality.SelectedIndex = 0;
				}
			}
		}

		private void LoadQuality(string pFormat)
		{
			cboAudioQuality.Items.Clear();
			foreach (string pPreset in mPresets)
			{
				string[] pList = pPreset.Split('|');
				if (pList.Length > 3)
				{
					if (pList[0].ToLower() == pFormat.ToLower())
						cboAudioQuality.Items.Add(pList[4]);
				}
			}
		}

		private void cboAudioQuality_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, cboAudioQuality.Name, cboAudioQuality.SelectedIndex.ToString());
		}

		private void chkAutoPaste_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkAutoPaste.Name, chkAutoPaste.Checked ? "true" : "false");

			//Activate the AutoPaste function
			if (chkAutoPaste.Checked)
			{
				timer1.Enabled = true;
				timer1.Interval = 300;
			}
			else
				timer1.Enabled = false;
		}

		private void chkAutoDownload_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkAutoDownload.Name, chkAutoDownload.Checked ? "true" : "false");
		}

		private void chkNotifyPlaylist_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkNotifyPlaylist.Name, chkNotifyPlaylist.Checked ? "true" : "false");
		}

		private void chkNotifyURL_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkNotifyURL.Name, chkNotifyURL.Checked ? "true" : "false");
		}

		private void chkEnableLogging_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkEnableLogging.Name, chkEnableLogging.Checked ? "true" : "false");
		}

		private void cboProxy_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, cboProxy.Name, cboProxy.SelectedIndex.ToString());

			if (cboProxy.SelectedIndex == 2)
			{
				txtProxyAddress.Enabled = true;
				txtProxyPort.Enabled = true;
				txtProxyUsername.Enabled = true;
				txtProxyPassword.Enabled = true;
				txtProxyAddress.Focus();
			}
			else
			{
				txtProxyAddress.Enabled = false;
				txtProxyPort.Enabled = false;
				txtProxyUsername.Enabled = false;
				txtProxyPassword.Enabled = false;
			}
		}

		private void txtProxyAddress_TextChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, txtProxyAddress.Name, txtProxyAddress.Text);
		}

		private void txtProxyPort_TextChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, txtProxyPort.Name, txtProxyPort.Text);
		}

		private void txtProxyUsername_TextChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, txtProxyUsername.Name, txtProxyUsername.Text);
		}

		private void txtProxyPassword_TextChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, txtProxyPassword.Name, txtProxyPassword.Text);
		}
		#endregion

		#region Output Tab Controls.

		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, txtPrefix.Name, txtPrefix.Text);
			if (cboSeparatingChar.SelectedIndex != -1)
				lblSampleOutput.Text = StringTable.Get("OUTPUT_SAMPLEOUT") + "#" +
				((txtPrefix.Text != "") ? txtPrefix.Text : "") + ((chkIncludeOrig.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "Original_Video_Name" : "") +
				((chkIncludeDownload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + DateTime.Today.ToShortDateString().Replace("/", "_") : "") +
				((chkIncludeUpload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "1_1_2000" : "") +
				((txtPostfix.Text != "") ? mSeparateChar[cboSeparatingChar.SelectedIndex] + txtPostfix.Text : "") + "#";
		}

		private void txtPostfix_TextChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, txtPostfix.Name, txtPostfix.Text);
			if (cboSeparatingChar.SelectedIndex != -1)
				lblSampleOutput.Text = StringTable.Get("OUTPUT_SAMPLEOUT") + "#" +
				((txtPrefix.Text != "") ? txtPrefix.Text : "") + ((chkIncludeOrig.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "Original_Video_Name" : "") +
				((chkIncludeDownload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + DateTime.Today.ToShortDateString().Replace("/", "_") : "") +
				((chkIncludeUpload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "1_1_2000" : "") +
				((txtPostfix.Text != "") ? mSeparateChar[cboSeparatingChar.SelectedIndex] + txtPostfix.Text : "") + "#";
		}

		private void cboSeparatingChar_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, cboSeparatingChar.Name, cboSeparatingChar.SelectedIndex.ToString());

			if (cboSeparatingChar.SelectedIndex != -1)
				lblSampleOutput.Text = StringTable.Get("OUTPUT_SAMPLEOUT") + "#" +
				((txtPrefix.Text != "") ? txtPrefix.Text : "") + ((chkIncludeOrig.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "Original_Video_Name" : "") +
				((chkIncludeDownload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + DateTime.Today.ToShortDateString().Replace("/", "_") : "") +
				((chkIncludeUpload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "1_1_2000" : "") +
				((txtPostfix.Text != "") ? mSeparateChar[cboSeparatingChar.SelectedIndex] + txtPostfix.Text : "") + "#";
		}

		private void chkAddNumber_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkAddNumber.Name, chkAddNumber.Checked ? "true" : "false");

			if (chkAddNumber.Checked)
				chkSeparateNumber.Enabled = true;
			else
				chkSeparateNumber.Enabled = false;
		}

		private void chkSeparateNumber_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkSeparateNumber.Name, chkSeparateNumber.Checked ? "true" : "false");
		}

		private void chkIncludeOrig_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkIncludeOrig.Name, chkIncludeOrig.Checked ? "true" : "false");
			if (cboSeparatingChar.SelectedIndex != -1)
				lblSampleOutput.Text = StringTable.Get("OUTPUT_SAMPLEOUT") + "#" +
				((txtPrefix.Text != "") ? txtPrefix.Text : "") + ((chkIncludeOrig.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "Original_Video_Name" : "") +
				((chkIncludeDownload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + DateTime.Today.ToShortDateString().Replace("/", "_") : "") +
				((chkIncludeUpload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "1_1_2000" : "") +
				((txtPostfix.Text != "") ? mSeparateChar[cboSeparatingChar.SelectedIndex] + txtPostfix.Text : "") + "#";
		}

		private void chkIncludeDownload_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkIncludeDownload.Name, chkIncludeDownload.Checked ? "true" : "false");
			if (cboSeparatingChar.SelectedIndex != -1)
				lblSampleOutput.Text = StringTable.Get("OUTPUT_SAMPLEOUT") + "#" +
				((txtPrefix.Text != "") ? txtPrefix.Text : "") + ((chkIncludeOrig.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "Original_Video_Name" : "") +
				((chkIncludeDownload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + DateTime.Today.ToShortDateString().Replace("/", "_") : "") +
				((chkIncludeUpload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "1_1_2000" : "") +
				((txtPostfix.Text != "") ? mSeparateChar[cboSeparatingChar.SelectedIndex] + txtPostfix.Text : "") + "#";
		}

		private void chkIncludeUpload_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkIncludeUpload.Name, chkIncludeUpload.Checked ? "true" : "false");
			if (cboSeparatingChar.SelectedIndex != -1)
				lblSampleOutput.Text = StringTable.Get("OUTPUT_SAMPLEOUT") + "#" +
				((txtPrefix.Text != "") ? txtPrefix.Text : "") + ((chkIncludeOrig.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "Original_Video_Name" : "") +
				((chkIncludeDownload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + DateTime.Today.ToShortDateString().Replace("/", "_") : "") +
				((chkIncludeUpload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "1_1_2000" : "") +
				((txtPostfix.Text != "") ? mSeparateChar[cboSeparatingChar.SelectedIndex] + txtPostfix.Text : "") + "#";
		}

		private void chkSaveOriginal_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkSaveOriginal.Name, chkSaveOriginal.Checked ? "true" : "false");
		}

		private void chkOverwriteExist_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkOverwriteExist.Name, chkOverwriteExist.Checked ? "true" : "false");
		}

		private void txtOutputFolder_TextChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, txtOutputFolder.Name, txtOutputFolder.Text);
		}

		private void btnBrowseOutput_Click(object sender, System.EventArgs e)
		{
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
			{
				string strSelectedFolder = folderBrowserDialog1.SelectedPath;
				if (strSelectedFolder.Substring(strSelectedFolder.Length - 1, 1) != "\\")
					txtOutputFolder.Text = strSelectedFolder + "\\";
				else
					txtOutputFolder.Text = strSelectedFolder;
			}
		}
		#endregion

		#region Tags Tab Controls.

		private void chkAutoNumber_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkAutoNumber.Name, chkAutoNumber.Checked ? "true" : "false");
		}

		private void chkUseYoutubeTitle_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkUseYoutubeTitle.Name, chkUseYoutubeTitle.Checked ? "true" : "false");
		}

		private void chkAutoComplete_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkAutoComplete.Name, chkAutoComplete.Checked ? "true" : "false");
		}

		private void chkUseYear_CheckedChanged(object sender, EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkUseYear.Name, chkUseYear.Checked ? "true" : "false");
		}

		private void chkAddArtwork_CheckedChanged(object sender, EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkAddArtwork.Name, chkAddArtwork.Checked ? "true" : "false");
		}

		private void txtDefaultComment_TextChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, txtDefaultComment.Name, txtDefaultComment.Text);
		}
		#endregion

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			PresetEditor pPresetEditor = new PresetEditor();
			skinFramework.ApplyWindow(pPresetEditor.Handle.ToInt32());
			pPresetEditor.BackColor = this.BackColor;
			pPresetEditor.cboPreset.Text = cboAudioQuality.Text;
			pPresetEditor.ShowDialog();
		}

		private void btnShowLog_Click(object sender, System.EventArgs e)
		{
			if (System.IO.File.Exists(Application.StartupPath.Replace("\\", "\\\\") + "\\" + "FreeYouTubeToMp3Downloader.log"))
			{
				System.Diagnostics.Process.Start("notepad.exe", Application.StartupPath.Replace("\\", "\\\\") + "\\" + "FreeYouTubeToMp3Downloader.log");
			}
			else 
			{
				MessageBox.Show("No log report this time.", "No Log Report", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void btnPaste_Click(object sender, System.EventArgs e)
		{
			string clipboardText = "";

			if (Clipboard.ContainsText())
				clipboardText = Clipboard.GetText();
			else
				clipboardText = "";

			if (clipboardText.IndexOf("http://www.youtube.com/watch?v=", 0) >= 0 ||
				clipboardText.IndexOf("https://www.youtube.com/watch?v=", 0) >= 0 ||
				clipboardText.IndexOf("http://www.youtube.com/playlist?list=", 0) >= 0 ||
				clipboardText.IndexOf("https://www.youtube.com/playlist?list=", 0) >= 0)
			{
				if (clipboardText.IndexOf("\r\n", 0) >= 0)
				{
					string[] lines = clipboardText.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
					foreach (string line in lines)
					{
						if (line.IndexOf("http://www.youtube.com/watch?v=", 0) >= 0 ||
							line.IndexOf("https://www.youtube.com/watch?v=", 0) >= 0 ||
							line.IndexOf("http://www.youtube.com/playlist?list=", 0) >= 0 ||
							line.IndexOf("https://www.youtube.com/playlist?list=", 0) >= 0)
						{
							LoadYouTubeURL(line);
						}
					}
				}
				else
					LoadYouTubeURL(clipboardText);
			}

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

		private void btnTags_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i < lstVideos.ListCount; i++)
			{
				if (lstVideos.get_Selected(i) == true)
				{
					TagsEditor pFrmTags = new TagsEditor();
					skinFramework.ApplyWindow(pFrmTags.Handle.ToInt32());
					pFrmTags.AudioTag = mTags[i];
					pFrmTags.BackColor = this.BackColor;
					if (pFrmTags.ShowDialog() == DialogResult.OK)
						mTags[i] = pFrmTags.AudioTag;
					break;
				}
			}
		}
	}
}
