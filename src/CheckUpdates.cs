/*
 * Checks an S3 bucket for an installer newer than the newest file in the local Updates folder, and
 * opens a download dialog for it if the user agrees. Check builds the client and calls IsOutdated.
 * IsOutdated picks the most recently modified bucket object and the most recently written local
 * file, and stores the chosen key and size in the static S3_REMOTEFILENAME and S3_REMOTEFILESIZE
 * fields. Check then passes those fields, the client and the bucket name to frmDownloadUpdates, so
 * IsOutdated must run before the form is filled in.
 */
using System;
using System.Windows.Forms;
using Amazon.S3.Model;
using Amazon.S3;
using Amazon;
using System.IO;

namespace FreeYouTubeToMp3Downloader
{
    public class CheckUpdates
    {
        private const string BUCKET_NAME = "yt2mp3-updates";
        private const string S3_ACCESSKEY = "YOUR_S3_ACCESS_KEY";
        private const string S3_SECRETKEY = "YOUR_S3_SECRET_KEY";
        /// <summary>
        /// Holds the key chosen by IsOutdated and keeps its previous value on calls that find
        /// nothing newer.
        /// </summary>
        public static string S3_REMOTEFILENAME = "";
        private static long S3_REMOTEFILESIZE = 0;
        
        /// <summary>
        /// Returns true when the user accepted and the dialog has closed, or when an exception was
        /// caught; returns false when nothing newer was found or the user answered No.
        /// </summary>
        public static Boolean Check()
        {
            Boolean bContinue = false;
            try
            {
                AmazonS3 s3Client = GetS3Client();

                if (IsOutdated(s3Client))
                {
                    DialogResult answer = MessageBox.Show("New update found in the server.\n\rDo you wish to update the software?", "Update Software", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (answer == DialogResult.Yes)
                    {
                        // Creates the Updates folder if it is absent, so it exists when the dialog
                        // opens; IsOutdated scans this same folder on later checks.
                        if (!Directory.Exists(Application.StartupPath + "\\Updates")) Directory.CreateDirectory(Application.StartupPath + "\\Updates");
                        frmDownloadUpdates formUpdate = new frmDownloadUpdates();
                        formUpdate.S3Client = s3Client;
                        formUpdate.S3BucketName = CheckUpdates.BUCKET_NAME;
                        formUpdate.S3RemoteFile = CheckUpdates.S3_REMOTEFILENAME;
                        formUpdate.S3RemoteFileSize = CheckUpdates.S3_REMOTEFILESIZE;
                        
                        formUpdate.ShowDialog();
                        // ShowDialog does not dispose a modal form when it closes, so it is
                        // disposed here.
                        formUpdate.Dispose();
                        bContinue = true;
                    }
                }



            }
            catch (Exception Ex)
            {
                // Any failure from S3 or the file system ends the check with a warning instead of
                // propagating.
                MessageBox.Show(Ex.Message, "Error Checking Update", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                bContinue = true;
            }
            return bContinue;
        }

        private static AmazonS3 GetS3Client()
        {
            return AWSClientFactory.CreateAmazonS3Client(S3_ACCESSKEY, S3_SECRETKEY);
        }

        private static Boolean IsOutdated(AmazonS3 s3Client)
        {
            Boolean hasNewVersion = false;

            string S3_WINDOWSINSTALLER = "";
            DateTime S3_DATEMODIFIED = DateTime.Now;
            long S3_INSTALLERSIZE = 0;

            string LOCAL_WINDOWSINSTALLER = "";
            DateTime LOCAL_DATEMODIFIED = DateTime.Now;

            ListObjectsRequest request = new ListObjectsRequest();
            request.BucketName = BUCKET_NAME;
            using (ListObjectsResponse response = s3Client.ListObjects(request))
            {
                // The first object sets the starting values, and later objects replace them only
                // if they are strictly newer. With objects dated 1 May, 3 May and 3 May, the first
                // 3 May object is kept.
                foreach (S3Object s3o in response.S3Objects)
                {
                    if (S3_WINDOWSINSTALLER == "")
                    {
                        S3_WINDOWSINSTALLER = s3o.Key;
                        S3_DATEMODIFIED = Convert.ToDateTime(s3o.LastModified);
                        S3_INSTALLERSIZE = s3o.Size;
                    }
                    else
                    {
                        if (Convert.ToDateTime(s3o.LastModified) > S3_DATEMODIFIED)
                        {
                            S3_WINDOWSINSTALLER = s3o.Key;
                            S3_DATEMODIFIED = Convert.ToDateTime(s3o.LastModified);
                            S3_INSTALLERSIZE = s3o.Size;
                        }
                    }
                }
            }

            if (S3_WINDOWSINSTALLER != "")
            {
                if (Directory.Exists(Application.StartupPath + "\\Updates"))
                {
                    string[] arrFiles = Directory.GetFiles(Application.StartupPath + "\\Updates");
                    foreach (string file in arrFiles)
                    {
                        if (LOCAL_WINDOWSINSTALLER == "")
                        {
                            LOCAL_WINDOWSINSTALLER = file;
                            LOCAL_DATEMODIFIED = File.GetLastWriteTime(file);
                        }
                        else
                        {
                            if (File.GetLastWriteTime(file) > LOCAL_DATEMODIFIED)
                            {
                                LOCAL_WINDOWSINSTALLER = file;
                                LOCAL_DATEMODIFIED = File.GetLastWriteTime(file);
                            }
                        }
                    }
                }
                else
                {
                    //No local directory
                    S3_REMOTEFILESIZE = S3_INSTALLERSIZE;
                    S3_REMOTEFILENAME = S3_WINDOWSINSTALLER;
                    hasNewVersion = true;
                }
            }

            // The names are compared without regard to case, so key "Setup.exe" matches local
            // "setup.exe", and then the S3 date must be later than the local write time to count
            // as an update.
            if (S3_WINDOWSINSTALLER.ToLower() == Path.GetFileName(LOCAL_WINDOWSINSTALLER).ToLower())
            {
                if (S3_DATEMODIFIED > LOCAL_DATEMODIFIED)
                {
                    S3_REMOTEFILENAME = S3_WINDOWSINSTALLER;
                    S3_REMOTEFILESIZE = S3_INSTALLERSIZE;
                    hasNewVersion = true;
                }
            }
            else
            {
                // Any name mismatch counts as a new version, including an Updates folder that is
                // empty or missing, where the local name stays empty.
                S3_REMOTEFILENAME = S3_WINDOWSINSTALLER;
                S3_REMOTEFILESIZE = S3_INSTALLERSIZE;
                hasNewVersion = true;
            }

            

            return hasNewVersion;
        }
    }
}
