/*
 * Runs a self-update in the background: it makes a fresh dated temp folder, downloads update.xml,
 * reads it into the static _conf and compares its version with version.txt beside the executable.
 * If they differ and the user agrees, it signals and kills the running processes, then downloads
 * and copies each file listed in _conf.files, relaunches BelleTia.exe and closes. Downloads are
 * asynchronous, so the steps wait by polling the downComplete and bProcessing flags, which the
 * completion and load handlers set. Every status update goes through SetLabel, which moves label
 * writes onto the label's own thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using System.Reflection;


namespace DalveZa
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Window class style bit ORed in by CreateParams; with it set, the title bar's close
        /// button is disabled.
        /// </summary>
        private const int CP_NOCLOSE_BUTTON = 0x200;
        /// <summary>
        /// Started by DownloadFile and reset by Completed; nothing else reads it.
        /// </summary>
        System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
        WebClient webClient;
        /// <summary>
        /// When called off the UI thread, it re-invokes itself with the same label and text on the
        /// label's thread, so the else branch always runs on the UI thread. Refresh repaints the
        /// label at once instead of waiting for the message queue.
        /// </summary>
        public void SetLabel(Label label, string text)
        {
            if (label.InvokeRequired)
            {
                SetLabelCallback d = new SetLabelCallback(SetLabel);
                label.Invoke(d, new object[] { label, text });
            }
            else
            {
                label.Text = text;
                label.Refresh();
                this.Invalidate();
            }
        }
        
        private delegate void SetLabelCallback(Label label, string text);
        
        private bool called = true;

        /// <summary>
        /// Set false before each download and true by Completed; the polling loops in checkUpdate
        /// and MoveFiles wait on it.
        /// </summary>
        private bool downComplete = false;
        /// <summary>
        /// Set by Completed from the download's Error; MoveFiles reads it to stop before copying a
        /// file that was never fetched.
        /// </summary>
        private bool downFailed = false;
        /// <summary>
        /// Set true before LoadList and cleared by LoadList on both success and failure, so the
        /// wait loop after it always ends.
        /// </summary>
        private bool bProcessing = false;

        /// <summary>
        /// Filled by preDownload with the dated subfolder; every downloaded file is written under
        /// this path.
        /// </summary>
        private string tempDownloadFolder = "";
        /// <summary>
        /// Only used in the status text shown before the processes are killed.
        /// </summary>
        private string processToEnd = "BelleTia";
        private string downloadFile = "";
        private string URL = "";
        private string destinationFolder = "";
        private string updateFolder = Application.StartupPath + "\\updates\\";
        private string postProcessFile = "";
        private string postProcessCommand = "";

        /// <summary>
        /// Filled by LoadList from update.xml; checkUpdate reads its version and backgroundWorker
        /// passes its files to MoveFiles.
        /// </summary>
        static configuration _conf;

        public FormMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds CP_NOCLOSE_BUTTON to the class style, so the user cannot close the window while
        /// files are being replaced; the form closes itself when the sequence ends.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle = cp.ClassStyle | CP_NOCLOSE_BUTTON;
                return cp;
            }
        }
        
        /// <summary>
        /// The whole update sequence runs in backgroundWorker on a pool thread, so the form can
        /// show and repaint while it works.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork -= new DoWorkEventHandler(backgroundWorker);
            worker.DoWork += new DoWorkEventHandler(backgroundWorker);
            worker.WorkerSupportsCancellation = true;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Starts the download and returns at once; callers learn it has finished only when
        /// Completed sets downComplete.
        /// </summary>
        public void DownloadFile(string urlAddress, string location)
        {
            using (webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(Completed);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ProgressChanged);
                    Uri uri = urlAddress.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
                        ? new Uri(urlAddress)
                        : new Uri("https://" + urlAddress);
                    sw.Start();
                    try
                    {
                        webClient.DownloadFileAsync(uri, location);
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
            }
        }

        /// <summary>
        /// WebClient may raise this off the UI thread, so it re-invokes itself on the form's thread
        /// before touching the controls.
        /// </summary>
        private void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new DownloadProgressChangedEventHandler(ProgressChanged), sender, e);
                return;
            }
            progBar.Value = e.ProgressPercentage;
            this.Text = "Updater " + e.ProgressPercentage.ToString() + "%";
            // Bytes are divided by 1024 twice, so 5,242,880 received of 10,485,760 shows as "5.00
            // MB's / 10.00 MB's".
            SetLabel(line1, String.Format("{0} MB's / {1} MB's",
                ((double)e.BytesReceived / 1024 / 1024).ToString("0.00"),
                ((double)e.TotalBytesToReceive / 1024 / 1024).ToString("0.00")));
        }
        
        /// <summary>
        /// Runs on the UI thread through Invoke. A cancelled download leaves downComplete false.
        /// </summary>
        private void Completed(object sender, AsyncCompletedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new AsyncCompletedEventHandler(Completed), sender, e);
                return;
            }
            sw.Reset();
            if (e.Cancelled == true)
            {

            }
            else
            {
                // A failed download leaves no file behind, so reading it reports the error.
                downFailed = e.Error != null;
                // Uses the shared downloadFile name, which the caller sets to the same name it
                // downloads to.
                if (downFailed)
                    File.Delete(tempDownloadFolder + downloadFile);
                SetLabel(line2, downFailed ? "Download failed: " + e.Error.Message : "Download complete.");
                // Set for success and failure alike, so the waiting loops end either way; callers
                // check downFailed to tell the two apart.
                downComplete = true;
                this.Text = "Updater";
            }
        }

        /// <summary>
        /// The list is groups split on '-', and the last group is skipped; inside each group, each
        /// adjacent pair splits on ','. In a pair, the first item is both the remote file name and
        /// the temp file name, and the second is the local path to replace. For example,
        /// "a.dll,lib\a.dll-" gives one group with one pair: it deletes lib\a.dll, downloads a.dll
        /// into the temp folder, copies it over lib\a.dll and deletes the temp copy. It returns
        /// false only when a download fails.
        /// </summary>
        private bool MoveFiles(string filestring)
        {
            // Strings of five characters or fewer are treated as an empty list and return true
            // without touching any file.
            if (filestring.Length > 5)
            {
                string[] filesplit = filestring.Split('-');
                for (int m = 0; m < filesplit.Count() - 1; m++)
                {
                    string[] splitfile = filesplit[m].Split(',');
                    // c steps by one, so "x,y,z" yields the pairs (x,y) and (y,z), not one pair.
                    for (int c = 0; c < splitfile.Count() - 1; c++)
                    {
                        //Download files
                        URL = "https://updates.example/files/";
                        downloadFile = splitfile[c];

                        //delete origional
                        SetLabel(line1, "Please Wait...");
                        SetLabel(line2, "Deleting " + splitfile[c]);
                        // Ten 100 ms sleeps give a pause of about one second, so the user can read
                        // each status line; the same pattern recurs below with other counts.
                        for (int sleepCount = 0; sleepCount < 10; sleepCount++)
                        {
                            System.Threading.Thread.Sleep(100);
                            System.Windows.Forms.Application.DoEvents();
                        }

                        // The existing target is deleted before the download starts, so if the
                        // download then fails, that path is left without a file.
                        if (System.IO.File.Exists(splitfile[c + 1]))
                        {
                            System.IO.File.Delete(splitfile[c + 1]);
                        }

                        SetLabel(line2, "Removed " + splitfile[c + 1]);
                        for (int sleepCount = 0; sleepCount < 10; sleepCount++)
                        {
                            System.Threading.Thread.Sleep(100);
                            System.Windows.Forms.Application.DoEvents();
                        }

                        //download replacement
                        downComplete = false;
                        SetLabel(line2, "Downloading " + splitfile[c]);
                        DownloadFile(URL + downloadFile, tempDownloadFolder + splitfile[c]);
                        while (downComplete == false)
                        {
                            System.Threading.Thread.Sleep(100);
                            System.Windows.Forms.Application.DoEvents();
                        }

                        for (int sleepCount = 0; sleepCount < 10; sleepCount++)
                        {
                            System.Threading.Thread.Sleep(100);
                            System.Windows.Forms.Application.DoEvents();
                        }

                        // Checked after the wait loop, because downFailed is only reliable once
                        // Completed has run.
                        if (downFailed)
                            return false;
                        SetLabel(line2, "Replaced " + splitfile[c + 1]);
                        // The overwrite flag replaces any file at the target that appeared after
                        // the earlier delete.
                        System.IO.File.Copy(tempDownloadFolder + splitfile[c], splitfile[c + 1], true);
                        for (int sleepCount = 0; sleepCount < 10; sleepCount++)
                        {
                            System.Threading.Thread.Sleep(100);
                            System.Windows.Forms.Application.DoEvents();
                        }

                        if (System.IO.File.Exists(tempDownloadFolder + splitfile[c]))
                        {
                            System.IO.File.Delete(tempDownloadFolder + splitfile[c]);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true only when update.xml loads, version.txt is read, the versions differ and
        /// the user answers Yes. In every other case it returns false, and in most of them it has
        /// already asked the form to close.
        /// </summary>
        private bool checkUpdate()
        {
            string version = "";

            //====================================== GET VERSION CHECK FILE ==================

            downComplete = false;
            URL = "https://updates.example/";
            downloadFile = "update.xml";
            string updateFile = tempDownloadFolder + downloadFile;

            SetLabel(line1, "Please Wait...");
            SetLabel(line2, "Checking for update...");
            for (int sleepCount = 0; sleepCount < 10; sleepCount++)
            {
                System.Threading.Thread.Sleep(100);
                System.Windows.Forms.Application.DoEvents();
            }

            try
            {
                // Any exception raised in this block, including reading version.txt, falls to the
                // catch, which reports it and closes the form.
                DownloadFile(URL + downloadFile, updateFile);

                //Now wait until downloading complete
                while (downComplete == false)
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                }

                for (int sleepCount = 0; sleepCount < 10; sleepCount++)
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                }

                progBar.Value = 0;
                //=============================================================================
                bProcessing = true;

                SetLabel(line2, "Processing...");
                SetLabel(line1, "");
                for (int sleepCount = 0; sleepCount < 20; sleepCount++)
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                }

                // Deserializes update.xml into _conf; it clears bProcessing itself, so the loop
                // below returns almost at once.
                LoadList(updateFile);

                //Now wait until processing complete
                while (bProcessing == true)
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                }

                // version.txt sits beside the running assembly; newlines are stripped so its text
                // matches _conf.version exactly when the versions are equal.
                string versionPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\";
                using (StreamReader sr = new StreamReader(versionPath + "version.txt"))
                {
                    version = sr.ReadToEnd();
                    version = version.Replace(Environment.NewLine, "");
                }
            }
            catch (Exception)
            {
                SetLabel(line2, "Error reading version text file, try again later.");
                for (int sleepCount = 0; sleepCount < 30; sleepCount++)
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                }
                this.Close();
                return false;
            }

            //======================================== Check to see if already current version
            if (_conf.version.ToString() == version.ToString())
            {
                SetLabel(line2, "Running the current version of BelleTia");
                SetLabel(line1, "");
                for (int sleepCount = 0; sleepCount < 30; sleepCount++)
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                }
                this.Close();
                return false;
            }
            //=============================================================================

            for (int sleepCount = 0; sleepCount < 10; sleepCount++)
            {
                System.Threading.Thread.Sleep(100);
                System.Windows.Forms.Application.DoEvents();
            }

            // Dropping TopMost first keeps this topmost window from covering the Yes/No dialog.
            TopMost = false;
            DialogResult dialogResult = MessageBox.Show("There is an update to Version " + _conf.version + " available, would you like to update now?", "Upgrade Available", MessageBoxButtons.YesNo);
            if (dialogResult == DialogResult.Yes)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the updates folder if it is missing, then a subfolder named by the current date
        /// as eight digits (year, month, day). Any folder already there for today is deleted with
        /// its contents first, so each run starts with an empty one.
        /// </summary>
        private void preDownload()
        {
            if (!Directory.Exists(updateFolder))
            {
                Directory.CreateDirectory(updateFolder);
            }

            //=============================================================================
            tempDownloadFolder = updateFolder + System.DateTime.Now.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture) + "\\";

            if (Directory.Exists(tempDownloadFolder))
            {
                Directory.Delete(tempDownloadFolder, true);
            }
            Directory.CreateDirectory(tempDownloadFolder);
            //=============================================================================
        }
        
        /// <summary>
        /// The order matters: the temp folder must exist before checkUpdate downloads into it, and
        /// the processes are stopped before MoveFiles overwrites their files.
        /// </summary>
        private void backgroundWorker(object sender, DoWorkEventArgs e)
        {
            preDownload();
            
            //==========================================================

            if (checkUpdate() == false)
            {
                called = false;
                for (int sleepCount = 0; sleepCount < 20; sleepCount++)
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                }
                this.Close();
                return;
            }

            //==========================================================
            SetLabel(line2, "Closing " + processToEnd + "...");

            try
            {

                // Writes the trackrupdater.done marker in the parent of the current directory
                // before any process is killed.
                Program.SendMess();

                for (int sleepCount = 0; sleepCount < 2; sleepCount++)
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                }

                // Every process named WatchDog is killed, then every one named BelleTia; the try
                // around them ignores any exception, so the update carries on.
                Process[] processes = Process.GetProcessesByName("WatchDog");
                foreach (Process process in processes)
                {
                    SetLabel(line2, "Closing WatchDog...");
                    process.Kill();
                }

                for (int sleepCount = 0; sleepCount < 10; sleepCount++)
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                }


                Process[] belleTiaProcesses = Process.GetProcessesByName("BelleTia");
                foreach (Process process in belleTiaProcesses)
                {
                    SetLabel(line2, "Closing BelleTia...");
                    process.Kill();
                }

                for (int sleepCount = 0; sleepCount < 10; sleepCount++)
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                }


            }
            catch (System.Exception)
            {

            }

            SetLabel(line1, "");
            //Move directory
            SetLabel(line2, "Moving files...");
            System.Threading.Thread.Sleep(1000);
            // The true/false result is not checked, so cleanup and the restart happen even after a
            // failed download.
            MoveFiles(_conf.files);

            //Clean Up
            System.Threading.Thread.Sleep(100);
            progBar.Value = 0;
            SetLabel(line1, "");
            SetLabel(line2, "Cleaning up...");
            System.Threading.Thread.Sleep(1000);

            //Restart
            SetLabel(line2, "Restarting...");
            System.Threading.Thread.Sleep(1000);
            reStart();

            //Close window
            this.Close();
        }

        /// <summary>
        /// Launches BelleTia.exe by file name alone, then pumps messages for about 200 ms before
        /// the caller closes the form.
        /// </summary>
        private void reStart()
        {
            System.Diagnostics.Process.Start("BelleTia.exe");
            for (int sleepCount = 0; sleepCount < 20; sleepCount++)
            {
                System.Threading.Thread.Sleep(10);
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// The stream is positioned at 0 just before reading. A missing or malformed file lands in
        /// the catch, which still clears bProcessing so checkUpdate's wait loop ends.
        /// </summary>
        private void LoadList(string path)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(configuration));
                using (FileStream streamFile = new FileStream(path, FileMode.Open))
                {
                    using (TextReader txtStream = new StreamReader(streamFile))
                    {
                        streamFile.Position = 0;
                        _conf = (configuration)serializer.Deserialize(txtStream);
                        txtStream.Close();
                    }
                    streamFile.Close();
                }

                bProcessing = false;
            }
            catch (Exception)
            {
                bProcessing = false;
                SetLabel(line1, "Error reading version text file, try again later.");
                for (int sleepCount = 0; sleepCount < 30; sleepCount++)
                {
                    System.Threading.Thread.Sleep(100);
                    System.Windows.Forms.Application.DoEvents();
                }
                this.Close();
            }
        }

        /// <summary>
        /// Draws the form's own Text, font and colour across the form's client rectangle onto the
        /// label's surface, after the form's OnPaint has run.
        /// </summary>
        private void label1_Paint(object sender, PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, this.ClientRectangle,
            this.ForeColor);
        }
    }
}
