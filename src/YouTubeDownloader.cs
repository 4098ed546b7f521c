using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;

namespace FreeYouTubeToMp3Downloader
{
    /// <summary>
    /// Reads the formats a watch page offers, and the chosen format of each video of a playlist.
    /// </summary>
    public static class YouTubeDownloader
    {
        private static string GetQualityName(string itag)
        {
            switch (itag)
            {
                case "5": return "FLV Video - 240p";
                case "18": return "MP4 Video - 360p";
                case "22": return "MP4 Video - HD 720p";
                case "37": return "MP4 Video - HD 1080p";
                case "43": return "WebM Video - 360p";
                default: return "Video - itag " + itag;
            }
        }

        /// <summary>
        /// Every format listed in the page's url_encoded_fmt_stream_map; an empty list when there
        /// is none or the page cannot be fetched.
        /// </summary>
        public static List<YouTubeVideoQuality> GetYouTubeVideoUrls(string url, string proxyAddress, string port, string user, string password, int proxyType)
        {
            List<YouTubeVideoQuality> list = new List<YouTubeVideoQuality>();
            string source = Helper.DownloadWebPage(url, proxyAddress, port, user, password, proxyType);
            string mark = "\"url_encoded_fmt_stream_map\": \"";
            int start = source.IndexOf(mark);
            if (start < 0) return list;
            start += mark.Length;
            string map = source.Substring(start, source.IndexOf("\"", start) - start);

            string title = Helper.GetTitle(source);
            string uploadDate = Helper.GetUploadDate(source);
            if (Helper.IsDate(uploadDate)) uploadDate = System.Convert.ToDateTime(uploadDate).ToShortDateString();

            foreach (string entry in map.Split(','))
            {
                NameValueCollection values = HttpUtility.ParseQueryString(entry);
                if (values["url"] == null || values["type"] == null) continue;
                string type = values["type"].Split(';')[0];
                YouTubeVideoQuality quality = new YouTubeVideoQuality();
                quality.VideoTitle = title;
                quality.UploadDate = uploadDate;
                quality.QualityName = GetQualityName(values["itag"]);
                quality.Extension = type.Substring(type.IndexOf('/') + 1).Replace("x-", "");
                quality.DownloadUrl = values["url"];
                list.Add(quality);
            }
            return list;
        }

        /// <summary>
        /// One entry per playlist video, in order, chosen as the form chooses for one video: the
        /// 720p MP4 with "sparams=cp" in its URL, else the first with "sparams=cp", else the first.
        /// </summary>
        public static List<YouTubeVideoQuality> GetYouTubePlaylistVideoUrls(string url, string proxyAddress, string port, string user, string password, int proxyType)
        {
            List<YouTubeVideoQuality> list = new List<YouTubeVideoQuality>();
            string source = Helper.DownloadWebPage(url, proxyAddress, port, user, password, proxyType);
            string videos = Helper.GetPlaylistVideos(source, Helper.GetPlaylistIDFromSource(source));
            foreach (string id in Helper.Split(videos, "\n\r"))
            {
                if (id == "") continue;
                string watchUrl = url.Substring(0, url.IndexOf("/playlist")) + "/watch?v=" + id;
                List<YouTubeVideoQuality> formats = GetYouTubeVideoUrls(watchUrl, proxyAddress, port, user, password, proxyType);
                if (formats.Count == 0) continue;
                YouTubeVideoQuality choice = formats.Find(f => f.QualityName == "MP4 Video - HD 720p" && f.DownloadUrl.IndexOf("sparams=cp") >= 0);
                if (choice == null) choice = formats.Find(f => f.DownloadUrl.IndexOf("sparams=cp") >= 0);
                list.Add(choice ?? formats[0]);
            }
            return list;
        }
    }
}
