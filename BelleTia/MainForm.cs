/*
 * Sets up the main window and lets other threads reach it. Load reads the stored log length from
 * the registry, creates the logs folder and adds a tile for each .mp4 file in the program's video
 * folder, reading each clip's length from its MP4 header. A 500 ms timer copies the static bShow
 * flags onto the status band. LogEvent passes rows to the window's thread through the static
 * mainForm, which the constructor sets.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BelleTia
{
    /// <summary>
    /// The main window: the status band on top, one tile per clip in the video folder, the log
    /// below.
    /// </summary>
    public partial class MainForm : Form
    {
        public static bool bShowRecord = false;
        public static bool bShowMail = false;
        public static bool bShowFTP = false;
        public static bool bShowSMS = false;
        public static bool bShowMotion = false;

        public static Font Buttonfont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
        public static Font Drawfont = new Font("Microsoft Sans Serif", 8.25F);

        /// <summary>
        /// LogEvent works only after a MainForm has been constructed; a later one replaces it.
        /// </summary>
        private static MainForm mainForm;

        public MainForm()
        {
            InitializeComponent();
            mainForm = this;
        }

        /// <summary>
        /// Appends the time and the exception to logs/errors.log.
        /// </summary>
        public static void LogExceptionToFile(Exception ex)
        {
            File.AppendAllText("logs/errors.log", DateTime.Now + " " + ex + Environment.NewLine);
        }

        /// <summary>
        /// Adds a row to the main window's log from any thread.
        /// </summary>
        public static void LogEvent(string item, int type)
        {
            // BeginInvoke queues the row on the window's thread and returns at once, so worker
            // threads such as the FTP upload never touch logView1.
            mainForm.BeginInvoke(new Action(() => mainForm.logView1.AddLogEvent(item, type)));
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            RegistryKey rkApp = Registry.CurrentUser.CreateSubKey("Software\\belletia");
            object logCount = rkApp.GetValue("LogCount");
            rkApp.Close();
            Directory.CreateDirectory("logs");
            if (logCount != null)
                logView1.SetLogCount(Convert.ToInt32(logCount));
            logView1.AddLogEvent("BelleTia started", 22);

            string videoPath = Program.AppPath + "video";
            if (!Directory.Exists(videoPath))
                return;
            foreach (string clip in Directory.GetFiles(videoPath, "*.mp4"))
            {
                PreviewButton tile = new PreviewButton();
                tile.FileName = clip;
                tile.movieName = clip;
                tile.thumb = Path.ChangeExtension(clip, ".jpg");
                tile.CreatedDate = File.GetLastWriteTime(clip);
                tile.Duration = ReadDuration(clip);
                panelClips.Controls.Add(tile);
            }
        }

        /// <summary>
        /// Reads a clip's length in whole seconds from its MP4 header: the mvhd box inside moov
        /// holds a timescale and a duration in its units. 0 where it can't be read.
        /// </summary>
        private static int ReadDuration(string path)
        {
            try
            {
                using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
                {
                    long end = br.BaseStream.Length;
                    // Each box starts with a 4-byte big-endian size that includes its header, then
                    // a 4-byte type; the walk stops when fewer than 8 bytes remain before end.
                    while (br.BaseStream.Position + 8 <= end)
                    {
                        long start = br.BaseStream.Position;
                        long size = ReadNumber(br, 4);
                        string type = Encoding.ASCII.GetString(br.ReadBytes(4));
                        // Size 1 means a 64-bit size follows the type; size 0 means the box runs
                        // to the end of the current range.
                        if (size == 1)
                            size = ReadNumber(br, 8);
                        else if (size == 0)
                            size = end - start;
                        // The stream now sits on moov's first child, so narrowing end to moov's
                        // end walks its children instead of skipping them.
                        if (type == "moov")
                        {
                            end = start + size;
                            continue;
                        }
                        if (type == "mvhd")
                        {
                            int version = br.ReadByte();
                            // Skips 3 flag bytes plus the creation and modification times:
                            // 3+4+4=11 bytes in version 0, 3+8+8=19 in version 1.
                            br.ReadBytes(version == 1 ? 19 : 11);
                            long timescale = ReadNumber(br, 4);
                            long duration = ReadNumber(br, version == 1 ? 8 : 4);
                            // Integer division drops fractions: timescale 600 and duration 2235599
                            // give 3725 s.
                            return timescale > 0 ? (int)(duration / timescale) : 0;
                        }
                        // A smaller size would not move past this header, so the walk stops here.
                        if (size < 8)
                            return 0;
                        br.BaseStream.Position = start + size;
                    }
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// Big-endian unsigned: bytes 00 00 03 E8 give 1000. Reading past the end throws, which
        /// ReadDuration catches.
        /// </summary>
        private static long ReadNumber(BinaryReader br, int bytes)
        {
            long value = 0;
            for (int i = 0; i < bytes; i++)
                value = (value << 8) | br.ReadByte();
            return value;
        }

        private void tmrShow_Tick(object sender, EventArgs e)
        {
            infoband1.showRecord(bShowRecord);
            infoband1.showMail(bShowMail);
            infoband1.showSMS(bShowSMS);
            infoband1.showMotion(bShowMotion);
            infoband1.showFtp(bShowFTP);
        }

        private void registerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Register dlg = new Register();
            dlg.ShowDialog(this);
            // ShowDialog does not dispose the form on close.
            dlg.Dispose();
        }
    }
}
