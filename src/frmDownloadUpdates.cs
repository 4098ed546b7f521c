/*
 * Downloads one update file from Amazon S3 while showing its progress, then saves it into the
 * Updates folder under the application's startup path. The caller sets S3Client, S3BucketName,
 * S3RemoteFile and S3RemoteFileSize before showing the form. Showing the form starts the
 * background worker, which streams the object into memory and reports percentages that the UI
 * thread shows on the bar and label. When the worker ends, the form closes, first removing the
 * partial file and showing the error if the worker failed.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Amazon.S3;
using Amazon.S3.Model;
using System.IO;

namespace FreeYouTubeToMp3Downloader
{
    public partial class frmDownloadUpdates : Form
    {
        /// <summary>
        /// The client is disposed by GetFile after a single download, so it cannot be reused
        /// afterwards.
        /// </summary>
        private AmazonS3 _s3Client;
        public AmazonS3 S3Client
        {
            get { return _s3Client; }
            set { _s3Client = value; }
        }

        private string _s3BucketName;
        public string S3BucketName
        {
            get { return _s3BucketName; }
            set { _s3BucketName = value; }
        }

        private string _s3RemoteFile;

        public string S3RemoteFile
        {
            get { return _s3RemoteFile; }
            set { _s3RemoteFile = value; }
        }

        /// <summary>
        /// This size is used only as the denominator for the progress percentage.
        /// </summary>
        private long _s3RemoteFileSize;

        public long S3RemoteFileSize
        {
            get { return _s3RemoteFileSize; }
            set { _s3RemoteFileSize = value; }
        }

        public frmDownloadUpdates()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the whole object into a MemoryStream in 8 KB chunks and returns it. An
        /// AmazonS3Exception shows its message and makes the method return null.
        /// </summary>
        private MemoryStream GetFile(AmazonS3 s3Client)
        {
            using (s3Client)
            {
                try
                {
                    MemoryStream mem = new MemoryStream();

                    using (GetObjectResponse response = s3Client.GetObject(new GetObjectRequest()
                                                                               {
                                                                                   BucketName = this.S3BucketName,
                                                                                   Key = this.S3RemoteFile
                                                                               }))
                    using (Stream responseStream = new System.IO.BufferedStream(response.ResponseStream))
                    {
                        byte[] chunk = new byte[1024 * 8];
                        int received = 0;
                        double size = this.S3RemoteFileSize;

                        //Reading Bytes from response.ResponseStream
                        int bytesRead;
                        while ((bytesRead = responseStream.Read(chunk, 0, chunk.Length)) > 0)
                        {
                            mem.Write(chunk, 0, bytesRead);
                            received += bytesRead;
                            // For example, with 4096 bytes received of a stated 8192, the progress
                            // is 50. A stated size smaller than the real object gives values above
                            // 100, which ProgressChanged caps.
                            backgroundWorker1.ReportProgress((int)(received / size * 100));
                        }
                        return mem;
                    }
                }
                catch (AmazonS3Exception amazonS3Exception)
                {
                    MessageBox.Show(amazonS3Exception.Message);
                }
            }

            return null;
        }

        /// <summary>
        /// The download starts only once the form is visible, so progress updates have a window to
        /// draw on.
        /// </summary>
        private void frmDownloadUpdates_Shown(object sender, EventArgs e)
        {
            this.label1.Text = "Downloading " + this.S3RemoteFile + "...Please Wait";
            this.backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// MemoryStream.WriteTo writes the whole buffer regardless of the stream position.
        /// File.Create overwrites an existing file and throws when the Updates folder is missing.
        /// </summary>
        private static void SaveMemoryStream(MemoryStream ms, string FileName)
        {
            using (FileStream outStream = File.Create(FileName))
            {
                ms.WriteTo(outStream);
                outStream.Flush();
                outStream.Close();
            }
        }

        /// <summary>
        /// Runs on a worker thread. Any exception thrown here reaches RunWorkerCompleted as
        /// e.Error.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            SaveMemoryStream(GetFile(this.S3Client), Application.StartupPath + "\\Updates\\" + this.S3RemoteFile);
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Values above 100 occur when more bytes arrive than S3RemoteFileSize stated. They are
            // shown as 100 because the bar's maximum is never changed from its default.
            if (e.ProgressPercentage > 100)
            {
                this.progressBar1.Value = 100;
                this.label1.Text = "Downloading 100%...Please Wait";
            }
            else
            {
                this.progressBar1.Value = e.ProgressPercentage;
                this.label1.Text = "Downloading " + e.ProgressPercentage.ToString() + "%...Please Wait";
            }
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A failed download is shown, and its broken file removed so the update is offered again.
            if (e.Error != null)
            {
                if (File.Exists(Application.StartupPath + "\\Updates\\" + this.S3RemoteFile)) File.Delete(Application.StartupPath + "\\Updates\\" + this.S3RemoteFile);
                MessageBox.Show(e.Error.Message, "Error Downloading Update", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // The form closes whether the download succeeded or failed.
            this.Close();
        }
    }
}
