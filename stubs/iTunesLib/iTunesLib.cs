// Stand-in for the iTunes COM library (iTunesLib) that the converter calls to add files to a playlist.
// Each playlist is an .m3u file in the folder named by the environment variable ITUNES_STANDIN_DIR, by
// default "iTunes" beside the exe. A name may hold '/', so the file keeps it in a #PLAYLIST: line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace iTunesLib
{
    public interface IITPlaylist
    {
        string Name { get; }
    }

    public interface IITUserPlaylist : IITPlaylist
    {
        void AddFile(string path);
    }

    public class iTunesApp
    {
        private string folder = Environment.GetEnvironmentVariable("ITUNES_STANDIN_DIR") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "iTunes");

        public iTunesApp()
        {
            Directory.CreateDirectory(folder);
        }

        public IITSource LibrarySource
        {
            get { return new IITSource(folder); }
        }

        public IITPlaylist CreatePlaylist(string name)
        {
            string file = name;
            foreach (char c in "\\/:*?\"<>|")
                file = file.Replace(c, '_');
            file = Path.Combine(folder, file + ".m3u");
            File.WriteAllLines(file, new[] { "#EXTM3U", "#PLAYLIST:" + name });
            return new M3uPlaylist(file, name);
        }
    }

    public class IITSource
    {
        private string folder;

        internal IITSource(string folder)
        {
            this.folder = folder;
        }

        public IEnumerable<IITPlaylist> Playlists
        {
            get
            {
                foreach (string file in Directory.GetFiles(folder, "*.m3u"))
                {
                    // A playlist file without a name line is named by its file.
                    string line = File.ReadLines(file).FirstOrDefault(l => l.StartsWith("#PLAYLIST:"));
                    yield return new M3uPlaylist(file, line == null ? Path.GetFileNameWithoutExtension(file) : line.Substring(10));
                }
            }
        }
    }

    internal class M3uPlaylist : IITUserPlaylist
    {
        private string file;

        public M3uPlaylist(string file, string name)
        {
            this.file = file;
            Name = name;
        }

        public string Name { get; }

        public void AddFile(string path)
        {
            // The program gives Windows paths; the file keeps them with this system's separator.
            File.AppendAllLines(file, new[] { path.Replace('\\', Path.DirectorySeparatorChar) });
        }
    }
}
