// Stand-in for the video site (watch pages, playlist pages, thumbnails and media files). The
// program reaches it as its HTTP proxy, so requests carry absolute URLs; it routes by path and
// query whatever the host. It serves from a library folder:
//   videos/<id>/info.txt        line 1 title, line 2 upload date
//   videos/<id>/thumb.jpg       the thumbnail
//   videos/<id>/<itag>.<ext>    one media file per format on offer
//   playlists/<listid>.txt      line 1 title, then one video id a line
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace VideoSite
{
    /// <summary>
    /// Serves a library folder of videos and playlists over HTTP on the loopback address.
    /// AcceptLoop gives each connection its own thread. Handle reads the request line and headers,
    /// keeps only the Range header, and cuts proxy-form targets down to their path and query. Route
    /// then answers with a watch page, a playlist page, a thumbnail, a media file or a 404. A watch
    /// page's url_encoded_fmt_stream_map holds one entry per numbered file in the video's folder,
    /// and its URL comes back as /videoplayback with that itag. SendFile answers a single
    /// "bytes=N-" or "bytes=N-M" range with 206, so a paused download can go on from its length.
    /// Every answer ends the connection, and an exception while handling drops it without a reply.
    /// </summary>
    public class VideoSiteServer : IDisposable
    {
        private readonly string library;
        private readonly TcpListener listener;

        public VideoSiteServer(string libraryDir, int port)
        {
            library = libraryDir;
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            listener.Start();
            Thread thread = new Thread(AcceptLoop);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Dispose()
        {
            listener.Stop();
        }

        public static void Main(string[] args)
        {
            VideoSiteServer server = new VideoSiteServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 0);
            server.Start();
            Console.WriteLine("listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Thread thread = new Thread(() => Handle(client));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
                if (b != '\r') line.Append((char)b);
            return line.ToString();
        }

        private void Handle(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    string[] request = ReadLine(stream).Split(' ');
                    string range = null;
                    string line;
                    while ((line = ReadLine(stream)) != "")
                        if (line.StartsWith("Range:", StringComparison.OrdinalIgnoreCase)) range = line.Substring(6).Trim();
                    // Proxy-form targets ("http://host/path?query") are cut to their path and query.
                    string target = request[1];
                    if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                    {
                        int slash = target.IndexOf('/', 7);
                        target = slash < 0 ? "/" : target.Substring(slash);
                    }
                    int mark = target.IndexOf('?');
                    string path = mark < 0 ? target : target.Substring(0, mark);
                    NameValueCollection query = HttpUtility.ParseQueryString(mark < 0 ? "" : target.Substring(mark + 1));
                    Route(stream, request[0], path, query, range);
                }
                catch (Exception)
                {
                }
            }
        }

        private void Route(Stream stream, string method, string path, NameValueCollection query, string range)
        {
            Match thumb = Regex.Match(path, @"^/vi/([\w-]+)/default\.jpg$");
            string id = Safe(thumb.Success ? thumb.Groups[1].Value : query["v"] ?? query["id"]);
            string dir = Path.Combine(library, "videos", id);
            string playlist = Path.Combine(library, "playlists", Safe(query["list"]) + ".txt");
            SortedDictionary<int, string> formats = Formats(dir);
            int itag;
            if (path == "/watch" && File.Exists(Path.Combine(dir, "info.txt")))
                SendPage(stream, method, WatchPage(id, dir, formats));
            else if (path == "/playlist" && File.Exists(playlist))
                SendPage(stream, method, PlaylistPage(Safe(query["list"]), playlist));
            else if (thumb.Success && File.Exists(Path.Combine(dir, "thumb.jpg")))
                SendFile(stream, method, Path.Combine(dir, "thumb.jpg"), range);
            else if (path == "/videoplayback" && int.TryParse(query["itag"], out itag) && formats.ContainsKey(itag))
                SendFile(stream, method, formats[itag], range);
            else
                Send(stream, method, "404 Not Found", "text/plain", Encoding.ASCII.GetBytes("Not Found"), "");
        }

        /// <summary>
        /// An id usable as a file name; anything else becomes "-", which names no entry.
        /// </summary>
        private static string Safe(string id)
        {
            return id != null && Regex.IsMatch(id, @"^[\w-]+$") ? id : "-";
        }

        private static SortedDictionary<int, string> Formats(string dir)
        {
            SortedDictionary<int, string> formats = new SortedDictionary<int, string>();
            if (Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir))
                {
                    Match m = Regex.Match(Path.GetFileName(file), @"^(\d+)\.\w+$");
                    if (m.Success) formats[int.Parse(m.Groups[1].Value)] = file;
                }
            return formats;
        }

        private static string Mime(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".jpg": return "image/jpeg";
                case ".mp4": return "video/mp4";
                case ".flv": return "video/x-flv";
                case ".webm": return "video/webm";
                case ".3gp": return "video/3gpp";
                default: return "application/octet-stream";
            }
        }

        private static string WatchPage(string id, string dir, SortedDictionary<int, string> formats)
        {
            string[] info = File.ReadAllLines(Path.Combine(dir, "info.txt"));
            string title = HttpUtility.HtmlEncode(info[0]);
            List<string> map = new List<string>();
            foreach (KeyValuePair<int, string> format in formats)
            {
                string media = "http://r1.c.youtube.com/videoplayback?id=" + id + "&itag=" + format.Key + "&sparams=cp%2Cid%2Citag&cp=1";
                map.Add("itag=" + format.Key + "&type=" + HttpUtility.UrlEncode(Mime(format.Value)) + "&url=" + HttpUtility.UrlEncode(media));
            }
            return "<!DOCTYPE html>\n<html lang=\"en\">\n<head>\n<title>" + title + " - YouTube</title>\n"
                + "<meta name=\"title\" content=\"" + title + "\">\n</head>\n<body>\n"
                + "<h1 id=\"watch-headline-title\"><span id=\"eow-title\" title=\"" + title + "\">" + title + "</span></h1>\n"
                + "<p id=\"watch-uploader-info\">Uploaded on <span id=\"eow-date\" class=\"watch-video-date\">"
                + HttpUtility.HtmlEncode(info.Length > 1 ? info[1] : "") + "</span></p>\n"
                + "<script>var swfConfig = {\"args\": {\"video_id\": \"" + id + "\", \"url_encoded_fmt_stream_map\": \""
                + string.Join(",", map) + "\"}};</script>\n</body>\n</html>\n";
        }

        private string PlaylistPage(string listId, string file)
        {
            string[] lines = File.ReadAllLines(file);
            string title = HttpUtility.HtmlEncode(lines[0]);
            StringBuilder page = new StringBuilder();
            page.Append("<!DOCTYPE html>\n<html lang=\"en\">\n<head>\n<title>" + title + " - YouTube</title>\n");
            page.Append("<meta name=\"title\" content=\"" + title + "\">\n</head>\n<body>\n");
            page.Append("<div id=\"pl-header\" data-full-list-id=\"" + listId + "\"><h1 class=\"pl-header-title\">" + title + "</h1></div>\n<ol id=\"pl-video-list\">\n");
            int index = 0;
            for (int i = 1; i < lines.Length; i++)
            {
                string id = Safe(lines[i].Trim());
                if (id == "-") continue;
                string info = Path.Combine(library, "videos", id, "info.txt");
                string videoTitle = File.Exists(info) ? File.ReadAllLines(info)[0] : id;
                index++;
                page.Append("<li class=\"pl-video\" data-video-id=\"" + id + "\"><a href=\"/watch?v=" + id + "&amp;list=" + listId + "&amp;index=" + index + "\">" + HttpUtility.HtmlEncode(videoTitle) + "</a></li>\n");
            }
            page.Append("</ol>\n</body>\n</html>\n");
            return page.ToString();
        }

        private static void WriteHeader(Stream stream, string status, string type, long length, string extra)
        {
            byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + length
                + "\r\nAccept-Ranges: bytes\r\n" + extra + "Connection: close\r\n\r\n");
            stream.Write(header, 0, header.Length);
        }

        private static void Send(Stream stream, string method, string status, string type, byte[] body, string extra)
        {
            WriteHeader(stream, status, type, body.Length, extra);
            if (method != "HEAD") stream.Write(body, 0, body.Length);
        }

        private static void SendPage(Stream stream, string method, string html)
        {
            Send(stream, method, "200 OK", "text/html; charset=utf-8", Encoding.UTF8.GetBytes(html), "");
        }

        /// <summary>
        /// Streams the file, or the part a "Range: bytes=N-" or "bytes=N-M" header asks for.
        /// </summary>
        private static void SendFile(Stream stream, string method, string file, string range)
        {
            using (FileStream input = File.OpenRead(file))
            {
                long length = input.Length, start = 0, end = length - 1;
                string status = "200 OK", extra = "";
                Match m = Regex.Match(range ?? "", @"^bytes=(\d+)-(\d*)$");
                if (m.Success)
                {
                    start = long.Parse(m.Groups[1].Value);
                    if (m.Groups[2].Value != "") end = Math.Min(end, long.Parse(m.Groups[2].Value));
                    if (start > end)
                    {
                        Send(stream, method, "416 Range Not Satisfiable", "text/plain", new byte[0], "Content-Range: bytes */" + length + "\r\n");
                        return;
                    }
                    status = "206 Partial Content";
                    extra = "Content-Range: bytes " + start + "-" + end + "/" + length + "\r\n";
                }
                WriteHeader(stream, status, Mime(file), end - start + 1, extra);
                if (method == "HEAD") return;
                input.Position = start;
                byte[] buffer = new byte[65536];
                long left = end - start + 1;
                int n;
                while (left > 0 && (n = input.Read(buffer, 0, (int)Math.Min(buffer.Length, left))) > 0)
                {
                    stream.Write(buffer, 0, n);
                    left -= n;
                }
            }
        }
    }
}
