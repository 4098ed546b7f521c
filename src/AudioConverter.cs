/*
 * Converts a downloaded video file to an audio file by running the bundled ffmpeg.exe, optionally
 * re-encoding with lame.exe, and for MP3 output writing ID3 tags with a further lame run.
 * ConvertToMP3 picks the codec and ffmpeg options from the first preset line whose name matches
 * the requested format. It builds a cleaned-up file name next to the source file and launches each
 * tool as a hidden process. Every launch shares the processexited flag, which ProcessExited sets,
 * and the caller pumps Windows messages until the flag is set. Finished files can also be added to
 * an iTunes playlist named after today's date.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using iTunesLib;

namespace FreeYouTubeToMp3Downloader
{
    public class AudioConverter
    {
        /// <summary>
        /// One shared instance is used so that temp names generated in quick succession do not come
        /// from identically seeded generators.
        /// </summary>
        private Random random = new Random();
        /// <summary>
        /// Shared by every external process run in ConvertToMP3. It is reset to false just before
        /// each Start and set by ProcessExited, so only one tool run may be in flight at a time.
        /// </summary>
        private bool processexited = false;

        /// <summary>
        /// Builds a name such as 1A2B3C4D-00005E6F.mp3. Each Next(255) gives 0 to 254, and X2
        /// formats it as two upper-case hex digits, so the result is always 8 hex digits, "-0000",
        /// 4 hex digits and the extension.
        /// </summary>
        public string GenerateTempMP3FileName()
        {
            //GET RANDOM FILENAME TO AVOID OVERWRITING
            StringBuilder builder = new StringBuilder(10);
            builder.AppendFormat("{0:X2}", random.Next(255));
            builder.AppendFormat("{0:X2}", random.Next(255));
            builder.AppendFormat("{0:X2}", random.Next(255));
            builder.AppendFormat("{0:X2}", random.Next(255));
            builder.Append("-0000");
            builder.AppendFormat("{0:X2}", random.Next(255));
            builder.AppendFormat("{0:X2}", random.Next(255));
            builder.Append(".mp3");
            return builder.ToString();
        }

        /// <summary>
        /// Escapes a value for the Windows command-line parser, on the understanding that callers
        /// wrap the result with Helper.Chr(34). Null or empty input is returned unchanged.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            StringBuilder sb = new StringBuilder();
            int backslashes = 0;
            foreach (char c in value)
            {
                // Backslashes are only counted here, because how many to emit depends on what
                // follows them.
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Backslashes before a quote are doubled and one more is added to escape the quote
                // itself, so a\"b becomes a\\\"b. Backslashes before any other character stay as
                // they are.
                if (c == '"')
                    sb.Append('\\', backslashes * 2 + 1);
                else
                    sb.Append('\\', backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so they cannot escape the closing quote the caller
            // adds. For example, C:\dir\ becomes C:\dir\\.
            sb.Append('\\', backslashes * 2);
            return sb.ToString();
        }

        /// <summary>
        /// Returns true only when the final audio file exists at the end. Every failure, including
        /// any exception, is logged when pEnableLogging is set, and the method returns false
        /// instead of throwing.
        /// </summary>
        public bool ConvertToMP3(string pYouTubeFile, string pAudioFormat, string[] pPresets, string pVideoTitle, Tags pTag, bool pOverwrite, bool pEnableLogging, bool pAddToiTunes)
        {
            try
            {
                //START CONVERTING TO MP3
                string Audiofilewithextensions = GenerateTempMP3FileName();
                // Both tool paths are relative and are later prefixed with
                // Application.StartupPath, so the coder folder must sit beside the executable.
                string FfmpegProgram = @"coder\ffmpeg.exe";
                string LameProgram = @"coder\lame.exe";
                // Starts as mp3, so even when no preset matches, the conversion runs with
                // libmp3lame and no rate, channel or bitrate options. The "Audio Format not found"
                // branch is reached only when a matched preset has an empty first field.
                string Extension = "mp3";
                string Bitrate = "";
                string Bitratetype = "";
                string Framerate = "";
                string Channel = "";
                string AudioFolder = "";
                // Stays copy only for an extension not listed below, so ffmpeg then copies the
                // audio stream unchanged into that container.
                string Codec = @"copy";
                string AudioIdTag = pVideoTitle;
                // The placeholder Original_Video_Name in the tag title is replaced with the video
                // title before escaping. The same substitution is repeated for the lame --tt tag.
                string AudioTags = " -metadata title=" + Helper.Chr(34) + EscapeArgument(pTag.Title.Replace("Original_Video_Name", pVideoTitle).Trim()) + Helper.Chr(34);
                AudioTags = AudioTags + " -metadata author=" + Helper.Chr(34) + EscapeArgument(pTag.Artist) + Helper.Chr(34);
                AudioTags = AudioTags + " -metadata album=" + Helper.Chr(34) + EscapeArgument(pTag.Album) + Helper.Chr(34);
                AudioTags = AudioTags + " -metadata year=" + Helper.Chr(34) + EscapeArgument(pTag.Year) + Helper.Chr(34);
                AudioTags = AudioTags + " -metadata track=" + Helper.Chr(34) + EscapeArgument(pTag.TrackNo) + Helper.Chr(34);
                AudioTags = AudioTags + " -metadata comment=" + Helper.Chr(34) + EscapeArgument(pTag.Comment) + Helper.Chr(34);                
                AudioTags = AudioTags + " -metadata genre=" + Helper.Chr(34) + EscapeArgument(pTag.Genre) + Helper.Chr(34);

                // Characters that Windows forbids in file names become spaces, and "..." is
                // removed, because the title becomes the output file name.
                AudioIdTag = AudioIdTag.Replace(@"/", " ");
                AudioIdTag = AudioIdTag.Replace("*", " ");
                AudioIdTag = AudioIdTag.Replace(@"\", " ");
                AudioIdTag = AudioIdTag.Replace(":", " ");
                AudioIdTag = AudioIdTag.Replace("?", " ");
                AudioIdTag = AudioIdTag.Replace("<", " ");
                AudioIdTag = AudioIdTag.Replace(">", " ");
                AudioIdTag = AudioIdTag.Replace("|", " ");
                AudioIdTag = AudioIdTag.Replace("\"", " ");
                AudioIdTag = AudioIdTag.Replace("...", "");
                // Only one trailing dot is removed here. For example, "A.." stays "A." and is
                // trimmed again below.
                if (AudioIdTag.EndsWith("."))
                    AudioIdTag = AudioIdTag.Substring(0, AudioIdTag.Length - 1);

                // Each preset line has the form extension|bitrate|sample rate|channels|format
                // name. An example is mp3|192 kBit/s|44100 Hz|Stereo|MP3 192.
                foreach (string presetLine in pPresets)
                {
                    string[] presets = presetLine.Split('|');
                    // Lines with fewer than five fields are skipped. The format name is compared
                    // without regard to case.
                    if (presets.Length > 4)
                    {
                        if (presets[4].ToLower() == pAudioFormat.ToLower())
                        {
                            Extension = presets[0].ToLower();
                            Bitrate = presets[1];
                            Framerate = presets[2];
                            Channel = presets[3];

                            // The VBR flag is kept apart because it is only passed to lame.
                            // Because "VBR" contains no " kBit/s", the ffmpeg bitrate option then
                            // becomes empty.
                            if (Bitrate == "VBR")
                                Bitratetype = " -v";
                            else
                                Bitratetype = "";

                            // For example, "192 kBit/s" becomes " -ab 192K", and any other text
                            // gives no bitrate option.
                            if (Bitrate.IndexOf(" kBit/s") >= 0)
                                Bitrate = " -ab " + Bitrate.Replace(" kBit/s", "K");
                            else
                                Bitrate = "";

                            // For example, "44100 Hz" becomes " -ar 44100".
                            if (Framerate.IndexOf(" Hz") >= 0)
                                Framerate = " -ar " + Framerate.Replace(" Hz", "");               
                            else
                                Framerate = "";

                            // Mono maps to one channel, and stereo or joint stereo maps to two.
                            // Anything else lets ffmpeg keep the source channel count.
                            if (Channel.ToLower() == "mono")
                            {
                                Channel = " -ac 1";
                            }
                            else
                                if ((Channel.ToLower() == "stereo") || (Channel.ToLower() == "joint stereo"))
                                {
                                    Channel = " -ac 2";
                                }
                                else
                                    Channel = "";

                            // The first matching preset wins, and later lines with the same name
                            // are ignored.
                            break;
                        }
                    }
                }

                if (Extension != "")
                {
                    if (Extension.ToLower() == "mp3")
                        Codec = "libmp3lame";
                    else
                        if (Extension.ToLower() == "aac")
                            Codec = "libvo_aacenc";
                        else
                            if (Extension.ToLower() == "wma")
                                Codec = "wmav2";
                            else
                                if (Extension.ToLower() == "ogg")
                                    Codec = "libvorbis";
                                else
                                    if (Extension.ToLower() == "wav")
                                        Codec = "pcm_s16le";
                                    else
                                        if (Extension.ToLower() == "alac")
                                        {
                                            // ffmpeg writes ALAC into an .m4a container. After a
                                            // successful run the file is renamed to .alac further
                                            // down.
                                            Codec = "alac";
                                            Extension = "m4a";
                                        }
                                        else
                                            if (Extension.ToLower() == "flac")
                                                Codec = "flac";

                    // Everything before the last backslash of the source path, with its trailing
                    // backslash kept, becomes the output folder. For example, C:\dl\clip.flv gives
                    // C:\dl\. A path with no backslash gives an empty folder.
                    string[] dir = pYouTubeFile.Split('\\');
                    for (int i = 0; i < dir.Length - 1; i++)
                    {
                        AudioFolder = AudioFolder + dir[i] + @"\";
                    }


                    string fileName = AudioFolder + AudioIdTag;
                    // Continuing the example, "A." becomes "A" here, so the name never ends in a
                    // dot before the extension is added.
                    if (fileName.EndsWith("."))
                        fileName = fileName.Substring(0, fileName.Length - 1);
                    string AudioOutput = fileName + "." + Extension;

                    // With overwrite, an existing output is deleted first. Without it, the name is
                    // numbered instead.
                    if (pOverwrite == true)
                    {
                        if (File.Exists(AudioOutput))
                            File.Delete(AudioOutput);
                    }
                    else
                    {
                        //CHECK IF FILE EXISTS AND INCREMENT FILENAME IF REQUIRED
                        int ix = 0;
                        // For example, if Song.mp3 and Song_1.mp3 both exist, the output becomes
                        // Song_2.mp3.
                        while (File.Exists(AudioOutput) == true)
                        {
                            ix++;
                            AudioOutput = fileName + "_" + ix.ToString() + "." + Extension;
                        }
                    }

                    // A leftover temp file from an earlier run is removed so that a later
                    // existence check cannot mistake it for fresh lame output.
                    if (File.Exists(Application.StartupPath + Helper.Chr(92) + Audiofilewithextensions) == true) File.Delete(Application.StartupPath + Helper.Chr(92) + Audiofilewithextensions);

                    //Do ffmpeg or others
                    if (pEnableLogging)
                        Helper.WriteToLog(DateTime.Now.ToString() + " - Processing(FFMPEG) " + pYouTubeFile, Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");


                    // The flag must be reset before Start. Otherwise the value left by an earlier
                    // run would end the wait loop at once.
                    processexited = false;
                    Process ps = new Process();
                    ps.StartInfo.FileName = Application.StartupPath + Helper.Chr(92) + FfmpegProgram;
                    // -vn drops the video stream. The options are appended in a fixed order:
                    // codec, sample rate, channels, bitrate, metadata, then the quoted output
                    // path.
                    ps.StartInfo.Arguments = "-i " + Helper.Chr(34) + EscapeArgument(pYouTubeFile) + Helper.Chr(34) + " -vn -acodec " + Codec + Framerate + Channel + Bitrate + AudioTags + " " + Helper.Chr(34) + EscapeArgument(AudioOutput) + Helper.Chr(34);
                    ps.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    ps.EnableRaisingEvents = true;
                    ps.Exited += new EventHandler(ProcessExited);
                    ps.Start();
                    // Application.DoEvents keeps the window responsive while waiting. The Exited
                    // event only fires because EnableRaisingEvents was set before Start.
                    while (processexited == false)
                    {
                        //Do Nothing Wait for process to exit
                        Application.DoEvents();
                    }
                    ps.Close();
                    ps.Dispose();

                    // Whether ffmpeg succeeded is judged only by whether the output file now
                    // exists.
                    if (File.Exists(AudioOutput) == true)
                    {
                        // A format name containing "Lame" makes lame re-encode ffmpeg's output
                        // into the temp file in the startup folder. The preset used is whichever
                        // of Insane, Extreme or Standard appears in the name.
                        if (pAudioFormat.IndexOf("Lame") >= 0)
                        {
                            //CONVERT USING LAME TO MOVE ADD V3 Tags that dont exist in ffmpeg
                            //COPY MP3 over if exist
                            if (File.Exists(Application.StartupPath + Helper.Chr(92) + Audiofilewithextensions) == true) File.Delete(Application.StartupPath + Helper.Chr(92) + Audiofilewithextensions);
                            if (pEnableLogging)
                                Helper.WriteToLog(DateTime.Now.ToString() + " - Processing(LAME[VB3 Quality]) " + pYouTubeFile, Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");

                            processexited = false;
                            ps = new Process();
                            ps.StartInfo.FileName = Application.StartupPath + Helper.Chr(92) + LameProgram;
                            if (pAudioFormat.IndexOf("Lame Insane") >= 0)
                            {
                                ps.StartInfo.Arguments = "--preset insane -m j" + Bitratetype + " " + Helper.Chr(34) + EscapeArgument(AudioOutput) + Helper.Chr(34) + " " + Helper.Chr(34) + EscapeArgument(Application.StartupPath + Helper.Chr(92) + Audiofilewithextensions) + Helper.Chr(34);
                            }
                            else
                                if (pAudioFormat.IndexOf("Lame Extreme") >= 0)
                                {
                                    ps.StartInfo.Arguments = "--preset extreme -m j" + Bitratetype + " " + Helper.Chr(34) + EscapeArgument(AudioOutput) + Helper.Chr(34) + " " + Helper.Chr(34) + EscapeArgument(Application.StartupPath + Helper.Chr(92) + Audiofilewithextensions) + Helper.Chr(34);
                                }
                                else
                                    if (pAudioFormat.IndexOf("Lame Standard") >= 0)
                                    {
                                        ps.StartInfo.Arguments = "--preset standard -m j" + Bitratetype + " " + Helper.Chr(34) + EscapeArgument(AudioOutput) + Helper.Chr(34) + " " + Helper.Chr(34) + EscapeArgument(Application.StartupPath + Helper.Chr(92) + Audiofilewithextensions) + Helper.Chr(34);
                                    }
                            ps.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            ps.EnableRaisingEvents = true;
                            ps.Exited += new EventHandler(ProcessExited);
                            ps.Start();
                            while (processexited == false)
                            {
                                //Do Nothing Wait for process to exit
                                Application.DoEvents();
                            }
                            ps.Close();
                            ps.Dispose();
                            // The temp file replaces the ffmpeg output only when lame produced it.
                            // Otherwise the ffmpeg output is kept.
                            if (File.Exists(Application.StartupPath + Helper.Chr(92) + Audiofilewithextensions) == true)
                            {
                                File.Copy(Application.StartupPath + Helper.Chr(92) + Audiofilewithextensions, AudioOutput, true);
                                File.Delete(Application.StartupPath + Helper.Chr(92) + Audiofilewithextensions);
                            }
                        }
                        else
                            if (Codec == "alac")
                            {
                                //Rename to alac
                                System.IO.File.Copy(AudioOutput, fileName + ".alac", true);
                                // The copy overwrites any existing .alac file of the same name,
                                // because the numbering above only checked the .m4a name.
                                System.IO.File.Delete(AudioOutput);
                                AudioOutput = fileName + ".alac";
                            }

                        //ADD ID3 TAGS
                        if (Extension.ToLower() == "mp3")
                        {   
                            if (pEnableLogging)
                                Helper.WriteToLog(DateTime.Now.ToString() + " - Processing(LAME[MP3 Tags]) " + pYouTubeFile, Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");

                            // MP3 output, including output already re-encoded in the Lame branch,
                            // is encoded once more by lame to write ID3v2 tags. The result goes
                            // through the same temp file.
                            processexited = false;
                            ps = new Process();
                            ps.StartInfo.FileName = Application.StartupPath + Helper.Chr(92) + LameProgram;
                            //Keep the preset's quality: lame encodes the file again while adding the tags
                            string LameQuality = Bitrate.Replace(" -ab ", "-b ").Replace("K", "") + " ";
                            // Continuing the earlier example, " -ab 192K" becomes "-b 192 ". With
                            // no bitrate option the value is just a space. A Lame preset in the
                            // format name replaces this value.
                            if (pAudioFormat.IndexOf("Lame Insane") >= 0) LameQuality = "--preset insane -m j" + Bitratetype + " ";
                            else if (pAudioFormat.IndexOf("Lame Extreme") >= 0) LameQuality = "--preset extreme -m j" + Bitratetype + " ";
                            else if (pAudioFormat.IndexOf("Lame Standard") >= 0) LameQuality = "--preset standard -m j" + Bitratetype + " ";
                            //The artwork only when its file is there (a thumbnail may not have been fetched): lame refuses a missing one and adds no tags
                            ps.StartInfo.Arguments = LameQuality + "--tt " + Helper.Chr(34) + EscapeArgument(pTag.Title.Replace("Original_Video_Name", pVideoTitle).Trim()) + Helper.Chr(34) +
                                " --ta " + Helper.Chr(34) + EscapeArgument(pTag.Artist) + Helper.Chr(34) +
                                " --tl " + Helper.Chr(34) + EscapeArgument(pTag.Album) + Helper.Chr(34) +
                                " --ty " + Helper.Chr(34) + EscapeArgument(pTag.Year) + Helper.Chr(34) +
                                " --tc " + Helper.Chr(34) + EscapeArgument(pTag.Comment) + Helper.Chr(34) +
                                " --tn " + Helper.Chr(34) + EscapeArgument(pTag.TrackNo) + Helper.Chr(34) +
                                " --tg " + Helper.Chr(34) + EscapeArgument(pTag.Genre) + Helper.Chr(34) +
                                Helper.iif(File.Exists(pTag.ArtWorkFile), " --ti " + Helper.Chr(34) + EscapeArgument(pTag.ArtWorkFile) + Helper.Chr(34), "") +
                                " --add-id3v2 " + Helper.Chr(34) + EscapeArgument(AudioOutput) + Helper.Chr(34) + " " + Helper.Chr(34) + EscapeArgument(Application.StartupPath + Helper.Chr(92) + Audiofilewithextensions) + Helper.Chr(34);
                            ps.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            ps.EnableRaisingEvents = true;
                            ps.Exited += new EventHandler(ProcessExited);
                            ps.Start();
                            while (processexited == false)
                            {
                                //Do Nothing Wait for process to exit
                                Application.DoEvents();
                            }
                            ps.Close();
                            ps.Dispose();
                            // As before, the tagged temp file is copied over the output only when
                            // lame wrote it, so a failed tagging run leaves the untagged file in
                            // place.
                            if (File.Exists(Application.StartupPath + Helper.Chr(92) + Audiofilewithextensions) == true)
                            {
                                File.Copy(Application.StartupPath + Helper.Chr(92) + Audiofilewithextensions, AudioOutput, true);
                                File.Delete(Application.StartupPath + Helper.Chr(92) + Audiofilewithextensions);
                            }
                        }

                        //AddToiTunes
                        if (File.Exists(AudioOutput) == true)
                        {
                            // The iTunes step cannot change the result: its own errors are caught
                            // and only logged.
                            if (pAddToiTunes == true)
                                AddToiTunes(AudioOutput, pTag.Title.Trim(), pEnableLogging);

                            // True is returned only here, once the final file is confirmed to
                            // exist.
                            return true;
                        }
                        else
                        {
                            if (pEnableLogging)
                                Helper.WriteToLog(DateTime.Now.ToString() + " - Audio Output not exists [" + AudioOutput + " / " + pYouTubeFile + "]", Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");
                            // This point is reached when a later step removed or replaced the
                            // output, for example the ALAC rename or a lame copy.
                            return false;
                        }
                    }
                    else
                    {
                        if (pEnableLogging)
                            Helper.WriteToLog(DateTime.Now.ToString() + " - Audio Output not exists [" + AudioOutput + " / " + pYouTubeFile + "]", Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");
                        // ffmpeg produced no output file.
                        return false;
                    }

                }
                else
                {
                    if (pEnableLogging)
                        Helper.WriteToLog(DateTime.Now.ToString() + " - Audio Format not found [" + Extension + " / " + pYouTubeFile + "]", Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");
                    // The matched preset had an empty extension field.
                    return false;
                }
            }
            catch(Exception er)
            {
                // Any exception, such as a missing tool or a locked file, ends the conversion with
                // false.
                if (pEnableLogging)
                    Helper.WriteToLog(DateTime.Now.ToString() + " - Error " + er.Message + " [" + pYouTubeFile + "]", Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");
                return false;
            }            
        }

        /// <summary>
        /// Uses the iTunes COM automation interface, which starts or attaches to iTunes when the
        /// object is created. Any error is caught and only logged.
        /// </summary>
        private void AddToiTunes(string pAudioFile, string pAudioTitle, bool pEnableLogging)
        {
            try
            {
                iTunesApp iTunes = new iTunesApp();
                bool foundplaylist = false;
                IITUserPlaylist dlplaylist = null;
                foreach (IITPlaylist playlist1 in iTunes.LibrarySource.Playlists)
                {
                    // The playlist name uses the current culture's short date format, so files
                    // converted on the same day collect in one playlist.
                    if (playlist1.Name == "Downloads - " + DateTime.Today.ToShortDateString())
                    {
                        foundplaylist = true;
                        dlplaylist = (IITUserPlaylist)playlist1;
                        break;
                    }
                }

                if (!foundplaylist)
                {
                    // The playlist is created only when no library playlist has today's name.
                    dlplaylist = (IITUserPlaylist)iTunes.CreatePlaylist("Downloads - " + DateTime.Today.ToShortDateString());
                }

                // The file is added by its full output path.
                dlplaylist.AddFile(pAudioFile);
            }
            catch (Exception er)
            {
                // The error message is appended directly after "playlist" in the log, with no
                // separator.
                if (pEnableLogging)
                    Helper.WriteToLog(DateTime.Now.ToString() + " - Error adding to itunes playlist" + er.Message + " [" + pAudioFile + "]", Application.StartupPath.Replace(@"\", @"\\") + Helper.Chr(92) + "FreeYouTubeToMp3Downloader.log");
            }
        }

        /// <summary>
        /// Raised when a launched tool exits. It is subscribed afresh on each new Process and only
        /// sets the shared flag that the waiting loops poll.
        /// </summary>
        private void ProcessExited(object sender, EventArgs e)
        {
            processexited = true;
        }
    }
}
