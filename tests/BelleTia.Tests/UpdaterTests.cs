/*
 * Runs the updater window, FormMain, against a local python server that serves update.xml and the
 * files folder from a temporary folder, and checks what it shows, asks and changes in a separate
 * temporary install folder. The constructor sets process-wide state (current directory, default
 * proxy, FormMain's static _conf) and Dispose restores the first two and the certificate callback.
 * Offer writes the update file for a test, Run starts the server, shows the window and records its
 * status lines until it closes, and each test then checks the installed files and whether
 * BelleTia.exe was started.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using DalveZa;
using Xunit;

namespace BelleTia.Tests
{
    /// <summary>
    /// The updater runs in a folder of its own, reaching the update server's stand-in as
    /// http_proxy would, over HTTPS with the certificate that the stand-in made. The installed
    /// version is version.txt beside DalveZa.exe (1.0).
    /// </summary>
    public class UpdaterTests : IDisposable
    {
        readonly string server = Ui.TempFolder();
        readonly string install = Ui.TempFolder();
        readonly int port = Ui.FreePort();
        readonly string folder = Environment.CurrentDirectory;
        readonly IWebProxy proxy = WebRequest.DefaultWebProxy;
        /// <summary>
        /// The certificate callback is process-wide; Run replaces it and Dispose puts this one
        /// back.
        /// </summary>
        readonly RemoteCertificateValidationCallback trust = ServicePointManager.ServerCertificateValidationCallback;
        /// <summary>Set when the window's title changed off the thread that runs the window.</summary>
        bool titleOffThread;

        public UpdaterTests()
        {
            Directory.CreateDirectory(Path.Combine(server, "files"));
            File.WriteAllText(Path.Combine(server, "files", "version.txt"), "1.1\n");
            File.WriteAllText(Path.Combine(server, "files", "notes.txt"), "new notes");
            File.WriteAllText(Path.Combine(install, "version.txt"), "1.0\n");
            File.WriteAllText(Path.Combine(install, "notes.txt"), "old notes");
            // A shell script named BelleTia.exe that creates a file called started, so tests can
            // see whether the updater launched the program.
            Ui.Script(Path.Combine(install, "BelleTia.exe"), "touch started");
            Environment.CurrentDirectory = install;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            // Clearing the static _conf field keeps a value left by an earlier test out of this
            // one.
            typeof(FormMain).GetField("_conf", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = folder;
            WebRequest.DefaultWebProxy = proxy;
            ServicePointManager.ServerCertificateValidationCallback = trust;
        }

        void Offer(string version, string files = "version.txt,version.txt-notes.txt,notes.txt-")
        {
            // Each entry in files ends with "-" and holds two names separated by a comma; the
            // default lists version.txt and notes.txt.
            File.WriteAllText(Path.Combine(server, "update.xml"),
                "<?xml version=\"1.0\"?>\n<configuration>\n  <version>" + version + "</version>\n" +
                "  <files>" + files + "</files>\n</configuration>\n");
        }

        /// <summary>Runs the updater until it closes; returns each text its status lines showed.</summary>
        string Run(bool serverUp = true)
        {
            Process standin = serverUp ? Ui.Server("python3", "\"" + Ui.Root() + "/stubs/standin.py\" \"" + server + "\" " + port, port) : null;
            if (serverUp)
            {
                string standinCertificate = new X509Certificate2(Path.Combine(server, "updates.example.pem")).GetCertHashString();
                // Accepts only a certificate whose hash matches the PEM file that the server wrote
                // into its folder, so HTTPS to the local server succeeds.
                ServicePointManager.ServerCertificateValidationCallback = (request, certificate, chain, errors) =>
                    certificate.GetCertHashString() == standinCertificate;
            }
            try
            {
                string shown = "";
                FormMain form = new FormMain();
                int windowThread = Thread.CurrentThread.ManagedThreadId;
                // Records whether any title change ran on a thread other than the one that created
                // the window; the Yes test asserts it never does.
                form.TextChanged += (sender, e) => titleOffThread |= Thread.CurrentThread.ManagedThreadId != windowThread;
                Label line1 = Ui.Find<Label>(form, "line1");
                Label line2 = Ui.Find<Label>(form, "line2");
                form.Show();
                Assert.True(Ui.Pump(() =>
                {
                    // A text is appended only when shown does not already end with it, so a label
                    // that keeps "A" over three polls adds "A\n" once.
                    foreach (string text in new[] { line1.Text, line2.Text })
                        if (text != "" && !shown.EndsWith(text + "\n"))
                            shown += text + "\n";
                    // The updater counts as closed once it is hidden or disposed, within 60
                    // seconds.
                    return form.IsDisposed || !form.Visible;
                }, 60000), "the updater did not close");
                return shown;
            }
            finally
            {
                if (standin != null)
                    Ui.Stop(standin);
            }
        }

        string Installed(string file)
        {
            return File.ReadAllText(Path.Combine(install, file));
        }

        [Fact]
        public void SameVersion_SaysSoAndCloses()
        {
            Offer("1.0");
            using (Dialogs dialogs = new Dialogs())
            {
                Assert.Contains("Running the current version of BelleTia", Run());
                Assert.Empty(dialogs.Messages);
            }
            Assert.Equal("old notes", Installed("notes.txt"));
        }

        [Fact]
        public void NewerVersion_YesReplacesTheFilesAndRestarts()
        {
            Offer("1.1");
            using (Dialogs dialogs = new Dialogs { Reply = DialogResult.Yes })
            {
                Assert.Contains("Download complete.", Run());
                Assert.Equal(new[] { "There is an update to Version 1.1 available, would you like to update now?" }, dialogs.Messages);
            }
            Assert.False(titleOffThread, "the download progress set the title off the window's thread");
            Assert.Equal("1.1\n", Installed("version.txt"));
            Assert.Equal("new notes", Installed("notes.txt"));
            // The script runs in another process, so the started file is polled for up to five
            // seconds.
            Assert.True(Ui.Pump(() => File.Exists(Path.Combine(install, "started")), 5000));
        }

        [Fact]
        public void NewerVersion_NoLeavesEverything()
        {
            Offer("1.1");
            using (Dialogs dialogs = new Dialogs { Reply = DialogResult.No })
            {
                Run();
                Assert.Single(dialogs.Messages);
            }
            Assert.Equal("1.0\n", Installed("version.txt"));
            Assert.Equal("old notes", Installed("notes.txt"));
            Assert.False(File.Exists(Path.Combine(install, "started")));
        }

        [Fact]
        public void NewerVersion_FileMissingOnTheServerSaysSoAndStops()
        {
            // The first entry names a file the server folder lacks, so the download fails before
            // anything is replaced, yet the program is still started.
            Offer("1.1", "missing.txt,notes.txt-version.txt,version.txt-");
            using (Dialogs dialogs = new Dialogs { Reply = DialogResult.Yes })
            {
                string shown = Run();
                Assert.Contains("Download failed: ", shown);
                Assert.DoesNotContain("Replaced", shown);
            }
            Assert.Equal("1.0\n", Installed("version.txt"));
            Assert.True(Ui.Pump(() => File.Exists(Path.Combine(install, "started")), 5000));
        }

        [Fact]
        public void ServerDownOrBadUpdateFile_ShowsTheErrorAndCloses()
        {
            File.WriteAllText(Path.Combine(server, "update.xml"), "not an update file");
            // Without a server the proxy port refuses connections; with it, update.xml is not XML.
            // Both must give the same error and no dialog.
            foreach (bool serverUp in new[] { false, true })
                using (Dialogs dialogs = new Dialogs())
                {
                    Assert.Contains("Error reading version text file, try again later.", Run(serverUp));
                    Assert.Empty(dialogs.Messages);
                }
            Assert.Equal("1.0\n", Installed("version.txt"));
        }
    }
}
