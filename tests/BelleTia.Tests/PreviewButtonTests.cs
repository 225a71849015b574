/*
 * Drives a clip tile's actions through real side effects. FTP uploads go to a python3 pyftpdlib
 * server on loopback, saves go through the tile's own SaveFileDialog, and playback goes through an
 * xdg-open script put first on PATH. Each test writes the FTP defaults to the registry before
 * opening the main window, and a Dialogs object answers or records the message boxes and dialogs
 * raised along the way.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace BelleTia.Tests
{
    /// <summary>
    /// The clip tile's Play, Save and FTP labels, pressed where OnPaint draws them.
    /// </summary>
    public class PreviewButtonTests
    {
        /// <summary>
        /// Play and FTP share the row at y 52, and Save sits under Play at y 72.
        /// </summary>
        const int PlayX = 110, PlayY = 52, SaveX = 110, SaveY = 72, FtpX = 160, FtpY = 52;

        /// <summary>The default FTP server settings, as PreviewButton reads them.</summary>
        static void Settings(int port, bool tested)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\belletia"))
            {
                key.SetValue("DEFFTP_Host", "127.0.0.1");
                key.SetValue("DEFFTP_Port", port, RegistryValueKind.DWord);
                key.SetValue("DEFFTP_User", "belle");
                key.SetValue("DEFFTP_Pass", "secret");
                key.SetValue("DEFFTP_Passive", "yes");
                // Without DEFFTP_Tested the tile treats FTP as not set up; DeleteValue with false
                // does nothing when the value is absent.
                if (tested)
                    key.SetValue("DEFFTP_Tested", "yes");
                else
                    key.DeleteValue("DEFFTP_Tested", false);
            }
        }

        static bool Lit(PictureBox icon)
        {
            // Lit when green beats red by over 50 at (8, 8): (40, 200, 40) is lit, grey (128, 128,
            // 128) is not.
            Color c = ((Bitmap)icon.BackgroundImage).GetPixel(8, 8);
            return c.G - c.R > 50;
        }

        /// <summary>Answers Configure_Upload: notes the offered name, then OK with a new one.</summary>
        static Action<Form> Rename(string[] offered, string name)
        {
            // offered is an array so the lambda can hand the prefilled name back to the test.
            return form =>
            {
                TextBox box = Ui.Find<TextBox>(form, "txtFileName");
                offered[0] = box.Text;
                box.Text = name;
                Ui.Find<Button>(form, "button1").PerformClick();
            };
        }

        [Fact]
        public void Ftp_UploadsTheClipUnderTheEditedName()
        {
            // The name with a space checks that the dialog is offered the bare file name, without
            // its folder.
            string clip = Path.Combine(Ui.Video("clip one.mp4"), "clip one.mp4");
            string server = Ui.TempFolder();
            int port = Ui.FreePort();
            // Loopback server with write permission (-w), rooted in server and using the same
            // account as Settings.
            Process ftp = Ui.Server("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + port + " -w -d \"" + server + "\" -u belle -P secret", port);
            Settings(port, true);
            string[] offered = new string[1];
            try
            {
                using (Dialogs dialogs = new Dialogs { Reply = DialogResult.Yes, OnDialog = Rename(offered, "renamed.mp4") })
                using (MainForm form = Ui.Open())
                {
                    PictureBox icon = Ui.Find<PictureBox>(form, "picFtp");
                    // The FTP icon starts dark, lights while the upload runs, and is expected to
                    // be dark again within 6000 afterwards.
                    Assert.False(Lit(icon));
                    Ui.Press(Ui.Tiles(form).Single(), FtpX, FtpY);
                    Assert.True(dialogs.Shown("Would you like to send this file via FTP to your server?"));
                    Assert.Equal("clip one.mp4", offered[0]);
                    Assert.True(Ui.Pump(() => Lit(icon), 2000));

                    string uploaded = Path.Combine(server, "renamed.mp4");
                    Assert.True(Ui.Pump(() => Ui.Log(form)[0].StartsWith("FTP Uploaded|127.0.0.1:" + port + "/renamed.mp4|"), 10000));
                    Assert.Equal(File.ReadAllBytes(clip), File.ReadAllBytes(uploaded));
                    Assert.True(Ui.Pump(() => !Lit(icon), 6000));
                }
            }
            finally
            {
                // Stops the server even when an assert throws.
                Ui.Stop(ftp);
            }
        }

        [Fact]
        public void Ftp_FailedUploadGoesToTheErrorLog()
        {
            Ui.Video("clip.mp4");
            // No server listens on this free port, so the upload fails and its catch writes a
            // WebException to errors.log.
            Settings(Ui.FreePort(), true);
            string errors = Path.Combine(Ui.Bin, "logs", "errors.log");
            // Only text added after this length is checked, since the file is appended to across
            // tests.
            long before = File.Exists(errors) ? new FileInfo(errors).Length : 0;
            using (Dialogs dialogs = new Dialogs { Reply = DialogResult.Yes, OnDialog = Rename(new string[1], "clip.mp4") })
            using (MainForm form = Ui.Open())
            {
                Ui.Press(Ui.Tiles(form).Single(), FtpX, FtpY);
                Assert.True(Ui.Pump(() => File.Exists(errors) && new FileInfo(errors).Length > before, 10000));
                Assert.Contains("WebException", File.ReadAllText(errors).Substring((int)before));
                // Waits a further half second, so a late success row would have had time to
                // appear.
                Ui.Pump(() => false, 500);
                Assert.DoesNotContain(Ui.Log(form), row => row.StartsWith("FTP Uploaded"));
            }
        }

        [Fact]
        public void Ftp_DeclinedOrNotSetUpSendsNothing()
        {
            Ui.Video("clip.mp4");
            // Not marked as tested: pressing FTP only reports that setup is missing, with no
            // question asked.
            Settings(Ui.FreePort(), false);
            using (Dialogs dialogs = new Dialogs())
            using (MainForm form = Ui.Open())
            {
                Ui.Press(Ui.Tiles(form).Single(), FtpX, FtpY);
                Assert.Equal(new[] { "The default FTP services do not appear to be setup in Properties" }, dialogs.Messages);
            }

            Settings(Ui.FreePort(), true);
            bool asked = false;
            // Answering No to the question must not open the name dialog.
            using (Dialogs dialogs = new Dialogs { Reply = DialogResult.No, OnDialog = form => { asked = true; form.Close(); } })
            using (MainForm form = Ui.Open())
            {
                PreviewButton tile = Ui.Tiles(form).Single();
                Ui.Press(tile, FtpX, FtpY);
                Assert.Equal(new[] { "Would you like to send this file via FTP to your server?" }, dialogs.Messages);
                Assert.False(asked);

                dialogs.Reply = DialogResult.Yes;
                // The count of two covers both questions, so cancelling the name dialog shows no
                // further message, and bShowFTP stays false.
                dialogs.OnDialog = upload => Ui.Find<Button>(upload, "button2").PerformClick();
                MainForm.bShowFTP = false;
                Ui.Press(tile, FtpX, FtpY);
                Assert.Equal(2, dialogs.Messages.Count);
                Assert.False(MainForm.bShowFTP);
            }
        }

        [Fact]
        public void Save_CopiesTheClipToTheChosenFile()
        {
            string clip = Path.Combine(Ui.Video("clip.mp4"), "clip.mp4");
            string target = Path.Combine(Ui.TempFolder(), "copy.mp4");
            using (Dialogs dialogs = new Dialogs())
            using (MainForm form = Ui.Open())
            {
                PreviewButton tile = Ui.Tiles(form).Single();
                // The tile's own SaveFileDialog is fetched so its file name box and save button
                // can be driven while it is open.
                SaveFileDialog save = (SaveFileDialog)Ui.Get(tile, "saveFile");
                dialogs.OnDialog = dialog =>
                {
                    ((ComboBox)Ui.Get(save, "fileNameComboBox")).Text = target;
                    ((Button)Ui.Get(save, "openSaveButton")).PerformClick();
                };
                Ui.Press(tile, SaveX, SaveY);
                Assert.Equal(File.ReadAllBytes(clip), File.ReadAllBytes(target));
                dialogs.Dispose();

                // Accepting the offered name, the clip itself, leaves the clip as it is.
                byte[] before = File.ReadAllBytes(clip);
                // The offered name is the existing clip, so Yes answers the question about
                // replacing it.
                using (new Dialogs { Reply = DialogResult.Yes, OnDialog = dialog => ((Button)Ui.Get(save, "openSaveButton")).PerformClick() })
                    Ui.Press(tile, SaveX, SaveY);
                Assert.Equal(before, File.ReadAllBytes(clip));
            }
        }

        [Fact]
        public void Play_OpensTheClipInTheDefaultPlayer()
        {
            string clip = Path.Combine(Ui.Video("clip.mp4"), "clip.mp4");
            string player = Ui.TempFolder();
            string opened = Path.Combine(player, "opened");
            // The script records its first argument; echo adds the newline the assert expects.
            Ui.Script(Path.Combine(player, "xdg-open"), "echo \"$1\" > \"" + opened + "\"");
            string path = Environment.GetEnvironmentVariable("PATH");
            // Putting the folder first makes this script the xdg-open that PlayMedia starts on
            // Unix.
            Environment.SetEnvironmentVariable("PATH", player + ":" + path);
            try
            {
                using (MainForm form = Ui.Open())
                {
                    Ui.Press(Ui.Tiles(form).Single(), PlayX, PlayY);
                    Assert.True(Ui.Pump(() => File.Exists(opened) && File.ReadAllText(opened) == clip + "\n", 5000));
                }
            }
            finally
            {
                // PATH is restored for later tests even when an assert fails.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void Thumbnail_MissingOneShowsNotFound()
        {
            string video = Ui.Video("a.mp4", "b.mp4");
            // Only a.mp4 gets a thumbnail; b.mp4's tile is expected to show a 90 by 74 picture
            // instead.
            using (Bitmap thumb = new Bitmap(32, 24))
                thumb.Save(Path.Combine(video, "a.jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
            using (MainForm form = Ui.Open())
            {
                Image[] pictures = Ui.Tiles(form).Select(t => ((PictureBox)Ui.Get(t, "preBox")).Image).ToArray();
                Assert.Equal(new Size(32, 24), pictures[0].Size);
                Assert.Equal(new Size(90, 74), pictures[1].Size);
            }
        }
    }
}
