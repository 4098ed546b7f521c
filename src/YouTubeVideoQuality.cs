namespace FreeYouTubeToMp3Downloader
{
    /// <summary>
    /// One downloadable format of a video.
    /// </summary>
    public class YouTubeVideoQuality
    {
        public string VideoTitle { get; set; }
        public string QualityName { get; set; }
        public string Extension { get; set; }
        public string DownloadUrl { get; set; }
        public string UploadDate { get; set; }
    }
}
