/*
 * Drives the download queue from a timer. Each tick of timer2 redraws the list entry of every
 * paused or busy downloader as markup, then starts at most one queued entry and, if asked, shuts
 * the computer down once every entry has finished or failed. The entries' markup doubles as state:
 * the queue and shutdown checks search it for the status phrases 'Queued', 'Download Completed'
 * and 'Fail to download'. lstTitle, lstImages, lstURLs and lstLongTitle are read by the same index
 * as lstVideos. The download limit is read from a text box on each tick and saved to the registry
 * on every edit.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Management;
using System.Net;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace FreeYouTubeToMp3Downloader
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Runs on each timer2 tick and does one full pass: redraw the entries, start queued work,
        /// then check for shutdown.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            try
            {

                // Memory Optimization
                System.GC.Collect(System.GC.MaxGeneration, System.GCCollectionMode.Forced);

                // The timer stays off for the whole pass, so Application.DoEvents below cannot
                // start a second tick on top of this one.
                timer2.Enabled = false;

                // Only paused or busy downloaders are redrawn here. Any other downloader leaves
                // its entry as it is.
                foreach (FileDownloader downloader in DownloaderList)
                {
                    if (downloader.IsPaused)
                        lstVideos.set_List(downloader.VideoIndex, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[downloader.VideoIndex].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[downloader.VideoIndex].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Paused'/> </Grid></StackPanel></Border>");
                    else if (downloader.IsBusy)
                    {
                        // A URL containing "playlist?" gets a "Downloading n of m" caption instead
                        // of a bare percentage.
                        if (downloader.VideoURL.IndexOf("playlist?") >= 0)
                        {
                            int fCount = 0;
                            // fCount is the 1-based position of CurrentFile in Files, found by
                            // Equals. If CurrentFile is not in Files, it stays 0 and the caption
                            // reads "Downloading 0 of m".
                            for (int i = 0; i < downloader.Files.Count; i++)
                                if (downloader.CurrentFile.Equals(downloader.Files[i]))
                                {
                                    fCount = i + 1;
                                    break;
                                }
                            Double progressCount = downloader.CurrentFilePercentage();

                            // The value is tested through its string form. If it formats as NaN or
                            // Infinity, it is reset to 0, so the bar width and caption show 0
                            // instead of that text.
                            if ((progressCount + "%") == "NaN%") progressCount = 0;

                            if ((progressCount + "%") == "Infinity%") progressCount = 0;

                            // The bar's full width is (title length − 10) × 10 pixels, and the
                            // green fill is that width times progress/100. For a 30-character
                            // title at 50%, the full width is 200 and the fill is 100 pixels.
                            Double progressPercentage = ((lstTitle.Items[downloader.VideoIndex].ToString().Length - 10) * 10) * (progressCount / 100);
                            // This draws a grey track Border at the full width, a left-aligned
                            // green Border at the fill width and a centred white caption, all in
                            // the status cell.
                            lstVideos.set_List(downloader.VideoIndex, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[downloader.VideoIndex].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[downloader.VideoIndex].ToString() + "'/> <Border Width='" + ((lstTitle.Items[downloader.VideoIndex].ToString().Length - 10) * 10) + "' Grid.Column='1' Grid.Row='1' Background='Blue' BorderThickness='1px'  Height='20px' BorderBrush='#5E7293'><Border.Background><LinearGradientBrush StartPoint='0, 0' EndPoint='0,1'><GradientStop Color='#C0CBDF' Offset='0'/><GradientStop Color='#DCE9FA' Offset='1'/></LinearGradientBrush></Border.Background></Border><Border Grid.Column='1' Grid.Row='1' Width='" + progressPercentage + "px' Height='20px' HorizontalAlignment='Left' BorderThickness='1px' BorderBrush='#5E7293'><Border.Background><LinearGradientBrush StartPoint='0, 0' EndPoint='1,0'><GradientStop Color='#658C4B' Offset='0'/><GradientStop Color='#A4DB64' Offset='1'/></LinearGradientBrush></Border.Background></Border><Border Grid.Column='1' Grid.Row='1'><TextBlock VerticalAlignment='Center' HorizontalAlignment='Center' Foreground='White'><Bold>Downloading " + fCount + " of " + downloader.Files.Count + " (" + progressCount + "%)</Bold></TextBlock></Border> </Grid></StackPanel></Border>");
                        }
                        else
                        {
                            // For a single video, this computes the same width and fill as the
                            // playlist branch. Only the caption differs: it shows just the
                            // percentage.
                            Double progressCount = downloader.CurrentFilePercentage();

                            if ((progressCount + "%") == "NaN%") progressCount = 0;

                            if ((progressCount + "%") == "Infinity%") progressCount = 0;

                            Double progressPercentage = ((lstTitle.Items[downloader.VideoIndex].ToString().Length - 10) * 10) * (progressCount / 100);
                            lstVideos.set_List(downloader.VideoIndex, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[downloader.VideoIndex].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[downloader.VideoIndex].ToString() + "'/> <Border Width='" + ((lstTitle.Items[downloader.VideoIndex].ToString().Length - 10) * 10) + "' Grid.Column='1' Grid.Row='1' Background='Blue' BorderThickness='1px'  Height='20px' BorderBrush='#5E7293'><Border.Background><LinearGradientBrush StartPoint='0, 0' EndPoint='0,1'><GradientStop Color='#C0CBDF' Offset='0'/><GradientStop Color='#DCE9FA' Offset='1'/></LinearGradientBrush></Border.Background></Border><Border Grid.Column='1' Grid.Row='1' Width='" + progressPercentage + "px' Height='20px' HorizontalAlignment='Left' BorderThickness='1px' BorderBrush='#5E7293'><Border.Background><LinearGradientBrush StartPoint='0, 0' EndPoint='1,0'><GradientStop Color='#658C4B' Offset='0'/><GradientStop Color='#A4DB64' Offset='1'/></LinearGradientBrush></Border.Background></Border><Border Grid.Column='1' Grid.Row='1'><TextBlock VerticalAlignment='Center' HorizontalAlignment='Center' Foreground='White'><Bold>" + progressCount + "%</Bold></TextBlock></Border> </Grid></StackPanel></Border>");
                        }
                    }
                    // This processes pending window messages after each entry, so the list
                    // repaints while the loop is still running.
                    Application.DoEvents();
                }

                // Queued work is started before the shutdown check. A newly started entry no
                // longer reads as finished, so shutdown waits for it.
                CheckForQueueAndRun();
                CheckIfAllCompletedAndShutdown();
                timer2.Enabled = true;
            }
            catch
            {
                // Any exception in the pass still turns the timer back on, so polling never stops
                // after one failed tick.
                timer2.Enabled = true;
            }
        }

        /// <summary>
        /// Acts only when chkTurnOff is checked. It scans every entry and stops at the first one
        /// whose markup shows neither the completed nor the failed phrase. If none is found, it
        /// logs (when logging is on) and shuts down.
        /// </summary>
        private void CheckIfAllCompletedAndShutdown()
        {

            if (this.chkTurnOff.Checked)
            {
                // An empty list has nothing completed, so it never triggers shutdown.
                Boolean blnAll = lstVideos.ListCount > 0;
                for (int i = 0; i < lstVideos.ListCount; i++)
                {
                    // Finished and failed items are recognised only by these phrases in each
                    // item's status line. Any markup that marks an item done or failed must contain
                    // this exact text.
                    if ((lstVideos.get_List(i).IndexOf("Grid.Row='1' Text='Download Completed") >= 0) || (lstVideos.get_List(i).IndexOf("Grid.Row='1' Text='Fail to download") >= 0))
                    {
                    }
                    else
                    {
                        blnAll = false;
                        break;
                    }
                }

                if (blnAll)
                {
                    // The log file name is appended to the application's startup folder.
                    if (this.chkEnableLogging.Checked)
                        Helper.WriteToLog(DateTime.Now + " - Activate auto-shutdown.", Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");

                    // This runs on any tick where every entry is done while the option is still
                    // checked.
                    Helper.ShutDownComputer();
                }
            }
        }

        private void CheckForQueueAndRun()
        {
            int q;

            // Non-numeric text or values outside Int16 count as 2. When the limit is zero, this
            // method starts nothing.
            if (GetDownloadLimit() != 0)
            {

                // At most one entry starts per call, and only while the limit is above the active
                // count. With a limit of 2 and one active download, one entry starts on this tick.
                // With two active, none starts.
                if (GetDownloadLimit() > GetActiveDownloadCount())
                {

                    // The scan goes from the top, so queued entries start in list order.
                    for (q = 0; q < lstVideos.ListCount; q++)

                        if (lstVideos.get_List(q).IndexOf("Grid.Row='1' Text='Queued'") >= 0)
                        {
                            // The proxy fields are refreshed from the boxes each time an entry
                            // starts. Later edits to the boxes therefore apply only to downloads
                            // started afterwards.
                            mProxyAddress = txtProxyAddress.Text;
                            mProxyPort = txtProxyPort.Text;
                            mProxyUsername = txtProxyUsername.Text;
                            mProxyPassword = txtProxyPassword.Text;
                            mProxyType = cboProxy.SelectedIndex;
                            if (this.chkEnableLogging.Checked)
                                Helper.WriteToLog(DateTime.Now + " - Downloading " + lstLongTitle.Items[q].ToString(), Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");

                            // DISABLE 						the download button
                            this.btnDownload.Enabled = false;

                            // The status is replaced with "Download Started", which no longer
                            // contains the 'Queued' phrase. This stops later ticks from starting
                            // the same entry again.
                            lstVideos.set_List(q, "<Border BorderThickness='2' BorderBrush='Orange' Margin='0, 2, 0, 2' Padding='3'><StackPanel Orientation='Horizontal'> <Image Source='" + lstImages.Items[q].ToString() + "'/> <Grid><Grid.ColumnDefinitions><ColumnDefinition Width='Auto'/><ColumnDefinition Width='*'/></Grid.ColumnDefinitions> <Grid.RowDefinitions><RowDefinition/><RowDefinition/></Grid.RowDefinitions> <TextBlock TextAlignment='Left' FontWeight='Bold' Foreground='Navy' Text='    Video Title:'/> <TextBlock TextAlignment='Left' Grid.Row='1' FontWeight='Bold' Foreground='Navy' Text='    Status:'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Text='" + lstTitle.Items[q].ToString() + "'/> <TextBlock Margin='6, 0, 0, 0' Grid.Column='1' Grid.Row='1' Text='Download Started...Please Wait.'/> </Grid></StackPanel></Border>");

                            // myWorker is overwritten with a fresh worker for each started entry.
                            // The worker is given the entry's index, long title, URL and image.
                            myWorker = new MyBackgroundWorker();
                            myWorker.VideoIndex = q;
                            myWorker.VideoTitle = lstLongTitle.Items[q].ToString();
                            myWorker.VideoURL = lstURLs.Items[q].ToString();
                            myWorker.VideoImage = lstImages.Items[q].ToString();

                            // Both handlers are attached before RunWorkerAsync, so DoWork and the
                            // completion callback are in place before the worker starts.
                            myWorker.DoWork += new DoWorkEventHandler(myWorker_DoWork);
                            myWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(myWorker_RunWorkerCompleted);

                            myWorker.RunWorkerAsync();

                            // The loop stops after the first queued entry, which keeps to one
                            // start per tick.
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// The limit in txtDownloadLimit. Text that is not a number counts as 2, the default the
        /// box is set back to when it loses focus holding such text.
        /// </summary>
        private int GetDownloadLimit()
        {
            short limit;
            // TryParse's default style also accepts surrounding whitespace and a leading sign, so
            // " 3" reads as 3.
            return Int16.TryParse(txtDownloadLimit.Text, out limit) ? limit : 2;
        }

        private void txtDownloadLimit_LostFocus(object sender, EventArgs e)
        {

            // The length check comes first, so IsDigit is never asked about the first character of
            // an empty string. Only that first character is tested: "5a" stays in the box, but
            // GetDownloadLimit still reads it as 2.
            if (txtDownloadLimit.Text.Length == 0 || char.IsDigit(txtDownloadLimit.Text, 0) == false)
            {
                MessageBox.Show("Must be numeric value.\n\rValue will be change to default value of 2.", "Must be numeric", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtDownloadLimit.Text = "2";
            }
            else
            {
                // Only the exact text "0" gets the warning. "00" is accepted without one.
                if (txtDownloadLimit.Text == "0")
                {
                    MessageBox.Show("WARNING: Setting this value to zero will make download unlimited\n\rwhich consumes computer resources and produce some errors.", "Warning Message", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        private void txtDownloadLimit_TextChanged(object sender, EventArgs e)
        {

            // Every change is saved, including text that is not a number. When LostFocus resets
            // the box to "2", this handler fires again and saves "2".
            RegistryHelper.SaveSetting(c_App, txtDownloadLimit.Name, txtDownloadLimit.Text);

        }

        // Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)	{
            // components holds the designer-created components and is disposed only on an explicit
            // dispose. The base class then releases the form itself.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
