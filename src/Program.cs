/*
 * Enables visual styles, runs the update check, then runs the main form until it closes.
 */
using System;
using System.Windows.Forms;

namespace FreeYouTubeToMp3Downloader
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            CheckUpdates.Check();
            Application.Run(new Form1());
        }
    }
}
