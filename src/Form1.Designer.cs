using System;
using System.Runtime.InteropServices;
using XtremeSuiteControls;
using XtremeCommandBars;
using System.Windows.Forms;

namespace FreeYouTubeToMp3Downloader
{
	public partial class Form1
	{
		private void SetLanguage()
		{
			grpBxDownload.Text = StringTable.Get("COPY_YOUTUBE");
			linkLabel1.Text = StringTable.Get("ABOUT_SOFTWARE");
			TabDownloadYouTube.Caption = StringTable.Get("RIBBON_DOWNLOAD");
			GroupAddURL.Caption = StringTable.Get("DOWNLOAD_ADDURL");
			GroupClearURL.Caption = StringTable.Get("DOWNLOAD_CLEARLIST");
			GroupDownload.Caption = StringTable.Get("DOWNLOAD_MP3");
			GroupOpenFolder.Caption = StringTable.Get("DOWNLOAD_OPENFOLDER");
			TabConvertVideo.Caption = StringTable.Get("RIBBON_SETTINGS");
			GroupAddFile.Caption = StringTable.Get("TAB_GENERAL");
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
			RegistryHelper.SaveSetting(c_App, chkSkipIfExists.Name, ((chkSkipIfExists.Checked) ? "true" : "false").ToString());
		}

		private void chkAutoLaunch_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkAutoLaunch.Name, ((chkAutoLaunch.Checked) ? "true" : "false").ToString());
			Helper.LoadOnWindowsStartup(c_App, chkAutoLaunch.Checked);
		}

		private void chkTurnOff_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkTurnOff.Name, ((chkTurnOff.Checked) ? "true" : "false").ToString());
		}

		private void chkAddToiTunes_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkAddToiTunes.Name, ((chkAddToiTunes.Checked) ? "true" : "false").ToString());
		}

		private void chkUseCookies_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkUseCookies.Name, ((chkUseCookies.Checked) ? "true" : "false").ToString());
		}

		private void cboLanguages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!mOnLoad)
			{
				RegistryHelper.SaveSetting(c_App, cboLanguages.Name, cboLanguages.SelectedIndex.ToString());

				System.Globalization.CultureInfo mCultureInfo = StringTable.CurrentCulture;

				if (cboLanguages.SelectedIndex == 0)
					mCultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
				else if (cboLanguages.SelectedIndex == 1)
					mCultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("de-DE");
				else if (cboLanguages.SelectedIndex == 2)
					mCultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("es-ES");
				else if (cboLanguages.SelectedIndex == 3)
					mCultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("fr-FR");
				else if (cboLanguages.SelectedIndex == 4)
					mCultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("ja-JP");
				else if (cboLanguages.SelectedIndex == 5)
					mCultureInfo = System.Globalization.CultureInfo.CreateSpecificCulture("tl-TL");

				StringTable.Load(mCultureInfo);
				StringTable.CurrentCulture = mCultureInfo;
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
			RegistryHelper.SaveSetting(c_App, chkAutoPaste.Name, ((chkAutoPaste.Checked) ? "true" : "false").ToString());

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
			RegistryHelper.SaveSetting(c_App, chkAutoDownload.Name, ((chkAutoDownload.Checked) ? "true" : "false").ToString());
		}

		private void chkNotifyPlaylist_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkNotifyPlaylist.Name, ((chkNotifyPlaylist.Checked) ? "true" : "false").ToString());
		}

		private void chkNotifyURL_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkNotifyURL.Name, ((chkNotifyURL.Checked) ? "true" : "false").ToString());
		}

		private void chkEnableLogging_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkEnableLogging.Name, ((chkEnableLogging.Checked) ? "true" : "false").ToString());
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
			RegistryHelper.SaveSetting(c_App, chkAddNumber.Name, ((chkAddNumber.Checked) ? "true" : "false").ToString());

			if (chkAddNumber.Checked)
				chkSeparateNumber.Enabled = true;
			else
				chkSeparateNumber.Enabled = false;
		}

		private void chkSeparateNumber_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkSeparateNumber.Name, ((chkSeparateNumber.Checked) ? "true" : "false").ToString());
		}

		private void chkIncludeOrig_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkIncludeOrig.Name, ((chkIncludeOrig.Checked) ? "true" : "false").ToString());
			if (cboSeparatingChar.SelectedIndex != -1)
				lblSampleOutput.Text = StringTable.Get("OUTPUT_SAMPLEOUT") + "#" +
				((txtPrefix.Text != "") ? txtPrefix.Text : "") + ((chkIncludeOrig.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "Original_Video_Name" : "") +
				((chkIncludeDownload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + DateTime.Today.ToShortDateString().Replace("/", "_") : "") +
				((chkIncludeUpload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "1_1_2000" : "") +
				((txtPostfix.Text != "") ? mSeparateChar[cboSeparatingChar.SelectedIndex] + txtPostfix.Text : "") + "#";
		}

		private void chkIncludeDownload_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkIncludeDownload.Name, ((chkIncludeDownload.Checked) ? "true" : "false").ToString());
			if (cboSeparatingChar.SelectedIndex != -1)
				lblSampleOutput.Text = StringTable.Get("OUTPUT_SAMPLEOUT") + "#" +
				((txtPrefix.Text != "") ? txtPrefix.Text : "") + ((chkIncludeOrig.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "Original_Video_Name" : "") +
				((chkIncludeDownload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + DateTime.Today.ToShortDateString().Replace("/", "_") : "") +
				((chkIncludeUpload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "1_1_2000" : "") +
				((txtPostfix.Text != "") ? mSeparateChar[cboSeparatingChar.SelectedIndex] + txtPostfix.Text : "") + "#";
		}

		private void chkIncludeUpload_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkIncludeUpload.Name, ((chkIncludeUpload.Checked) ? "true" : "false").ToString());
			if (cboSeparatingChar.SelectedIndex != -1)
				lblSampleOutput.Text = StringTable.Get("OUTPUT_SAMPLEOUT") + "#" +
				((txtPrefix.Text != "") ? txtPrefix.Text : "") + ((chkIncludeOrig.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "Original_Video_Name" : "") +
				((chkIncludeDownload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + DateTime.Today.ToShortDateString().Replace("/", "_") : "") +
				((chkIncludeUpload.Checked) ? mSeparateChar[cboSeparatingChar.SelectedIndex] + "1_1_2000" : "") +
				((txtPostfix.Text != "") ? mSeparateChar[cboSeparatingChar.SelectedIndex] + txtPostfix.Text : "") + "#";
		}

		private void chkSaveOriginal_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkSaveOriginal.Name, ((chkSaveOriginal.Checked) ? "true" : "false").ToString());
		}

		private void chkOverwriteExist_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkOverwriteExist.Name, ((chkOverwriteExist.Checked) ? "true" : "false").ToString());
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
			RegistryHelper.SaveSetting(c_App, chkAutoNumber.Name, ((chkAutoNumber.Checked) ? "true" : "false").ToString());
		}

		private void chkUseYoutubeTitle_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkUseYoutubeTitle.Name, ((chkUseYoutubeTitle.Checked) ? "true" : "false").ToString());
		}

		private void chkAutoComplete_CheckedChanged(object sender, System.EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkAutoComplete.Name, ((chkAutoComplete.Checked) ? "true" : "false").ToString());
		}

		private void chkUseYear_CheckedChanged(object sender, EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkUseYear.Name, ((chkUseYear.Checked) ? "true" : "false").ToString());
		}

		private void chkAddArtwork_CheckedChanged(object sender, EventArgs e)
		{
			RegistryHelper.SaveSetting(c_App, chkAddArtwork.Name, ((chkAddArtwork.Checked) ? "true" : "false").ToString());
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
			string zText = "";

			if (Clipboard.ContainsText())
				zText = Clipboard.GetText();
			else
				zText = "";

			if (zText.IndexOf("http://www.youtube.com/watch?v=", 0) >= 0 ||
				zText.IndexOf("https://www.youtube.com/watch?v=", 0) >= 0 ||
				zText.IndexOf("http://www.youtube.com/playlist?list=", 0) >= 0 ||
				zText.IndexOf("https://www.youtube.com/playlist?list=", 0) >= 0)
			{
				if (zText.IndexOf("\r\n", 0) >= 0)
				{
					string[] arrList = zText.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
					foreach (string strList in arrList)
					{
						if (strList.IndexOf("http://www.youtube.com/watch?v=", 0) >= 0 ||
							strList.IndexOf("https://www.youtube.com/watch?v=", 0) >= 0 ||
							strList.IndexOf("http://www.youtube.com/playlist?list=", 0) >= 0 ||
							strList.IndexOf("https://www.youtube.com/playlist?list=", 0) >= 0)
						{
							LoadYouTubeURL(strList);
						}
					}
				}
				else
					LoadYouTubeURL(zText);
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
