/*
 * Checks the main window's start-up against clip files built byte by byte. It covers tile lengths
 * from MP4 headers, including 64-bit box sizes, version 1 headers and broken or empty files. It
 * also checks the start-up log row, the log length kept across restarts, and saving and clearing
 * the log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace BelleTia.Tests
{
    public class MainFormTests
    {
        /// <summary>
        /// Writes the low byte last, so Number(1000, 4) gives 00 00 03 E8.
        /// </summary>
        static byte[] Number(long value, int bytes)
        {
            byte[] b = new byte[bytes];
            for (int i = bytes - 1; i >= 0; i--, value >>= 8)
                b[i] = (byte)value;
            return b;
        }

        /// <summary>
        /// The size counts the 8-byte header; a large box writes 1 there and puts the true size,
        /// counting a 16-byte header, in 8 bytes after the type.
        /// </summary>
        static byte[] Box(string type, byte[] body, bool large = false)
        {
            List<byte> box = new List<byte>();
            box.AddRange(Number(large ? 1 : 8 + body.Length, 4));
            box.AddRange(System.Text.Encoding.ASCII.GetBytes(type));
            if (large)
                box.AddRange(Number(16 + body.Length, 8));
            box.AddRange(body);
            return box.ToArray();
        }

        /// <summary>An MP4 clip: ftyp, a media box (64-bit sized for version 1), then moov/mvhd.</summary>
        static void Clip(string path, int version, long timescale, long duration)
        {
            // Version byte and 3 flag bytes, then both timestamps (4 bytes each in version 0, 8 in
            // version 1), matching the 11 or 19 bytes ReadDuration skips after the version.
            List<byte> mvhd = new List<byte> { (byte)version, 0, 0, 0 };
            mvhd.AddRange(new byte[version == 1 ? 16 : 8]);
            mvhd.AddRange(Number(timescale, 4));
            mvhd.AddRange(Number(duration, version == 1 ? 8 : 4));
            mvhd.AddRange(new byte[80]);
            // mdat comes before moov and trak before mvhd, so the reader must skip a box at each
            // level, and in version 1 a 64-bit sized one.
            File.WriteAllBytes(path, Box("ftyp", new byte[8])
                .Concat(Box("mdat", new byte[100], version == 1))
                .Concat(Box("moov", Box("trak", new byte[20]).Concat(Box("mvhd", mvhd.ToArray())).ToArray()))
                .ToArray());
        }

        static string Length(PreviewButton tile)
        {
            // The asserts expect mm:ss below an hour and h:mm:ss from an hour up.
            return (string)Ui.Call(typeof(PreviewButton), "RecordTime", null, (decimal)tile.Duration);
        }

        [Fact]
        public void Start_ShowsBandTilesAndLog()
        {
            string video = Ui.Video();
            // 125000 / 1000 = 125 s, shown as 02:05.
            Clip(Path.Combine(video, "clip.mp4"), 0, 1000, 125000);
            using (MainForm form = Ui.Open())
            {
                PreviewButton tile = Ui.Tiles(form).Single();
                Assert.Equal("02:05", Length(tile));
                Assert.Equal(File.GetLastWriteTime(Path.Combine(video, "clip.mp4")), tile.CreatedDate);
                Assert.StartsWith("Started|BelleTia started", Ui.Log(form)[0]);

                Label hint = Ui.Find<Label>(form, "lblHint");
                Label uptime = Ui.Find<Label>(form, "lblTime");
                Assert.True(Ui.Pump(() => hint.Text == "Uptime:" && uptime.Text.EndsWith("Seconds"), 8000));
                Assert.NotEqual("Time", Ui.Find<Label>(form, "lblCurTime").Text);
            }
        }

        [Fact]
        public void Tiles_LengthFromTheClipHeader()
        {
            // other.avi gets no tile since only *.mp4 files are listed, and broken.mp4's length is
            // expected to be 0.
            string video = Ui.Video("broken.mp4", "other.avi");
            // 2235599 / 600 = 3725 s once the fraction is dropped, shown as 1:02:05.
            Clip(Path.Combine(video, "long.mp4"), 1, 600, 3725L * 600 + 599);
            Clip(Path.Combine(video, "short.mp4"), 0, 90000, 59 * 90000);
            // With no bytes the box walk never starts, so the length is 0.
            File.WriteAllBytes(Path.Combine(video, "empty.mp4"), new byte[0]);
            using (MainForm form = Ui.Open())
            {
                List<PreviewButton> tiles = Ui.Tiles(form);
                Assert.Equal(new[] { "broken.mp4", "empty.mp4", "long.mp4", "short.mp4" }, tiles.Select(t => Path.GetFileName(t.FileName)));
                Assert.Equal(new[] { 0, 0, 3725, 59 }, tiles.Select(t => t.Duration));
                Assert.Equal("1:02:05", Length(tiles[2]));
                Assert.Equal("00:59", Length(tiles[3]));
            }
        }

        [Fact]
        public void LogMax_IsStoredAndReadBackOnTheNextStart()
        {
            Ui.Video();
            using (MainForm form = Ui.Open())
                Ui.Find<NumericUpDown>(form, "itemUpDown").Value = 42;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\belletia"))
                Assert.Equal(42, Convert.ToInt32(key.GetValue("LogCount")));
            using (MainForm form = Ui.Open())
            {
                Assert.Equal(42, Ui.Find<NumericUpDown>(form, "itemUpDown").Value);
                // The registry value outlives the form, so it is set back to 0.
                Ui.Find<NumericUpDown>(form, "itemUpDown").Value = 0;
            }
        }

        [Fact]
        public void Log_RowsSaveAndClear()
        {
            Ui.Video();
            using (Dialogs dialogs = new Dialogs())
            using (MainForm form = Ui.Open())
            {
                logView log = Ui.Find<logView>(form, "logView1");
                log.AddLogEvent("front door", 12);
                log.AddLogEvent("front door", 12);
                log.AddLogEvent("short", 13);
                // Five events, counting the start-up row, give three rows: the repeated motion
                // event and the type 13 event show no row of their own.
                log.AddLogEvent("clip.mp4 to server", 99);
                List<string> rows = Ui.Log(form);
                Assert.Equal(3, rows.Count);
                // The newest row comes first, with its category before the first |.
                Assert.StartsWith("BelleTia|clip.mp4 to server|", rows[0]);
                Assert.StartsWith("Motion|front door|", rows[1]);
                Assert.Equal("Started|BelleTia started", rows[2]);

                string[] before = Directory.GetFiles("logs", "*.htm");
                Ui.Find<Button>(form, "butSave").PerformClick();
                Assert.True(dialogs.Shown("Status log has been saved with todays date!"));
                // Comparing with the files listed before picks out the single new .htm, named by
                // date and time.
                string saved = Directory.GetFiles("logs", "*.htm").Except(before).Single();
                Assert.Matches(@"^\d{4}-\d\d-\d\d_\d\d-\d\d-\d\d\.htm$", Path.GetFileName(saved));
                string html = File.ReadAllText(saved);
                Assert.Contains("<font color=\"blue\">\nMotion - front door  ( ", html);
                Assert.Contains("Started - BelleTia started\n", html);
                // Equal piece counts mean every <font has a matching </font>.
                Assert.Equal(html.Split(new[] { "<font" }, StringSplitOptions.None).Length, html.Split(new[] { "</font>" }, StringSplitOptions.None).Length);

                Ui.Find<Button>(form, "butClear").PerformClick();
                Assert.Empty(Ui.Log(form));
            }
        }
    }
}
