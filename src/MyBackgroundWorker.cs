/*
 * Extends BackgroundWorker so that each worker object also carries the details of one video: its
 * index, title, URL, image and type.
 */
namespace FreeYouTubeToMp3Downloader {
    using System.ComponentModel;
    using System.Drawing.Drawing2D;
    using System.Web;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// Only adds storage; no base members are overridden, so running, progress reporting and
    /// cancellation behave exactly as in BackgroundWorker.
    /// </summary>
    public class MyBackgroundWorker : BackgroundWorker {
        
        private int videoIndex;
        
        private string videoTitle;
        
        private string videoURL;
        
        private string videoImage;
        
        private string videoType;
        
        /// <summary>
        /// Stored as given, with no range or uniqueness check across workers.
        /// </summary>
        public int VideoIndex {
            get {
                return this.videoIndex;
            }
            set {
                this.videoIndex = value;
            }
        }
        
        /// <summary>
        /// Each string property stays null until it is assigned, and setters accept any value
        /// unchanged.
        /// </summary>
        public string VideoTitle {
            get {
                return this.videoTitle;
            }
            set {
                this.videoTitle = value;
            }
        }
        
        public string VideoURL {
            get {
                return this.videoURL;
            }
            set {
                this.videoURL = value;
            }
        }
        
        public string VideoImage {
            get {
                return this.videoImage;
            }
            set {
                this.videoImage = value;
            }
        }
        
        public string VideoType {
            get {
                return this.videoType;
            }
            set {
                this.videoType = value;
            }
        }
    }
}
