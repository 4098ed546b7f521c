namespace FreeYouTubeToMp3Downloader
{
    /// <summary>
    /// The audio tags of one row of the download list.
    /// </summary>
    public class Tags
    {
        public string Title = "";
        public string Artist = "";
        public string Album = "";
        public string Year = "";
        public string TrackNo = "";
        public string Comment = "";
        public string Genre = "";
        public bool AddArtwork;
        public string ArtWorkFile = "";
        public string UploadDate = "";
        // Left null: CheckIfVideoExistsInPlaylist tests it against null.
        public string VideoPlayList;
    }
}
