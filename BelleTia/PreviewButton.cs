/*
 * Shows one recorded clip as a list item: a child PreviewBox holds the thumbnail, and the control
 * paints the date, the length and three text buttons (Play, Save, FTP) in a panel beside it. The
 * owner sets the public fields before the control first loads, because Load passes them to the box
 * once. MouseDown hit-tests click coordinates against the painted labels; FTP clicks go through a
 * confirmation and a Configure_Upload dialog, then FtpFile runs on its own thread, reads the
 * registry settings and queues the upload on the thread pool. NoSelectButton is a button that
 * cannot take focus.
 */
namespace BelleTia {
    using Microsoft.Win32;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    public class PreviewButton : UserControl {
        private enum MousePos {
            NoWhere,
            Right,
            Bottom,
            BottomRight
        }

        /// <summary>
        /// Clip length in whole seconds; OnPaint formats it with RecordTime, and Load passes it to
        /// the box.
        /// </summary>
        public int Duration;
        /// <summary>
        /// Path of the thumbnail image; Load replaces it with images\notfound.jpg under
        /// Program.AppPath when the file does not exist.
        /// </summary>
        public string thumb;
        public string movieName;
        public string camname;
        public bool first;
        /// <summary>
        /// Set only by Load when the registry value DEFFTP_Tested is "yes"; the FTP label does
        /// nothing but warn while it is false.
        /// </summary>
        private bool ftpTested = false;

         /// <summary>
         /// Shared by Load and FtpFile, and each of them opens and closes it.
         /// </summary>
         RegistryKey rkApp;
        private IContainer components;
        private PreviewBox preBox;
        private SaveFileDialog saveFile;


        public bool selected { get { return preBox.Selected; } }

        /// <summary>
        /// Reads and writes the box's Select member, which is not the Selected member that selected
        /// and IsSelected read.
        /// </summary>
        public bool Selected {
            get {
                return preBox.Select;
            }
            set {
                preBox.Select=value;
            }
        }

        /// <summary>
        /// Full path of the video file on disk, used as the source for Save and FTP; movieName, not
        /// this, is what the box receives.
        /// </summary>
        public string FileName="";

        public DateTime CreatedDate = DateTime.MinValue;

        /// <summary>
        /// Remote name for the upload. It is set on the UI thread before the worker thread that
        /// reads it is started.
        /// </summary>
        private string fileName = "";


        public PreviewButton() {
            this.InitializeComponent();

        }

        private void PreviewButton_Load(object sender, EventArgs e) {
            // Any exception ends Load at the failing step, so the steps after it (box values,
            // layout, FTP flag) are skipped.
            try {
                if (!File.Exists(thumb)) {
                    thumb = Program.AppPath + "images\\notfound.jpg";
                }

                // The copy keeps the picture once the stream is closed.
                using (FileStream stream = File.Open(thumb, FileMode.Open, FileAccess.Read))
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream)) {
                    preBox.Image = new Bitmap(image);
                }

                // These copies happen once, so later changes to Duration, movieName or CreatedDate
                // do not reach the box.
                preBox.Duration = Duration;

                this.preBox.FileName = movieName;

                preBox.CreatedDate = this.CreatedDate;

                // The box sits at 4,4 and is 90 wide, so preBox.Right is 94. OnPaint's frame at
                // 3,3, width 92, height Height-6, surrounds it one pixel outside, and every label
                // offset is measured from that right edge.
                preBox.Left = 4;
                preBox.Top = 4;
                preBox.Height = this.Height-8;
                preBox.Width = 90;

                // A missing key throws into the empty catch below, leaving ftpTested false.
                rkApp = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\belletia", true);
                // A missing value comes back null and leaves the flag false; a value that is not a
                // string throws into the catch.
                string tested = (string)rkApp.GetValue("DEFFTP_Tested");
                if (tested == "yes") {
                    ftpTested = true;
                }
                rkApp.Close();



            } catch (Exception) {

            }

        }

        /// <summary>
        /// Pads to two digits: 7 gives "07" and 12 stays "12".
        /// </summary>
        private static string ZeroPad(int i) {
            if (i < 10)
                return "0" + i;
            return i.ToString();
        }


        protected override void OnPaint(PaintEventArgs pe) {
            base.OnPaint(pe);
            // Every brush created here is disposed at the end of the method; Pens.Black is a
            // shared system pen and is not disposed.
            SolidBrush blackBrush = new SolidBrush(Color.Black);
            SolidBrush brownBrush = new SolidBrush(Color.Brown);
            SolidBrush whiteBrush = new SolidBrush(Color.White);
            Pen blkPen = Pens.Black;
            SolidBrush darkBrush = new SolidBrush(Color.FromArgb(200, 10, 10, 10));
            // Alpha 55 makes the panel fill a faint gray over the background.
            Color dkColor = Color.FromArgb(55, 78, 78, 78);
            SolidBrush panelBrush = new SolidBrush(dkColor);

            Graphics g = pe.Graphics;
            int bw = 2;
            ControlPaint.DrawBorder(pe.Graphics, ClientRectangle,
                Color.LightGray, bw, ButtonBorderStyle.Inset,
                Color.LightGray, bw, ButtonBorderStyle.Inset,
                Color.LightGray, bw, ButtonBorderStyle.Inset,
                Color.LightGray, bw, ButtonBorderStyle.Inset);


            int lw = 1;
            // The 1 px black border is drawn over the outermost pixel of the 2 px gray one,
            // leaving a black outer edge.
            ControlPaint.DrawBorder(pe.Graphics, ClientRectangle,
                Color.Black, lw, ButtonBorderStyle.Inset,
                Color.Black, lw, ButtonBorderStyle.Inset,
                Color.Black, lw, ButtonBorderStyle.Inset,
                Color.Black, lw, ButtonBorderStyle.Inset);

            g.DrawString("Date:", MainForm.Buttonfont, brownBrush, preBox.Right + 2, 2);

            g.DrawString(CreatedDate.ToString(), MainForm.Drawfont, blackBrush, preBox.Right + 4, 16);

            g.DrawString("Length:", MainForm.Buttonfont, brownBrush, preBox.Right + 2, 28);

            g.DrawRectangle(blkPen, 3, 3, 92, this.Height-6);


            // At the designed size of 222 by 82 with preBox.Right at 94, the panel runs from x 98
            // to 218 and y 49 to 79. The fill is inset one pixel inside the outline.
            g.DrawRectangle(blkPen, preBox.Right+4, this.Height - 33, this.Width-(preBox.Right+8), 30);
            g.FillRectangle(panelBrush, preBox.Right+5, this.Height - 32, this.Width - (preBox.Right+9), 29);

            g.DrawString(RecordTime(Duration), MainForm.Drawfont, blackBrush, preBox.Right + 55, 30);

            // Each label is drawn twice, a black copy one or two pixels down and right under the
            // white one, to give a shadow.
            g.DrawString("Play", MainForm.Buttonfont, blackBrush, preBox.Right + 8, Height - 33);
            g.DrawString("Play", MainForm.Buttonfont, whiteBrush, preBox.Right + 7, Height - 34);

            g.DrawString("Save", MainForm.Buttonfont, blackBrush, preBox.Right + 8, Height - 19);
            g.DrawString("Save", MainForm.Buttonfont, whiteBrush, preBox.Right + 7, Height - 20);

            g.DrawString("FTP", MainForm.Buttonfont, blackBrush, preBox.Right + 62, Height - 33);
            g.DrawString("FTP", MainForm.Buttonfont, whiteBrush, preBox.Right + 60, Height - 34);

            blackBrush.Dispose();
            brownBrush.Dispose();
            whiteBrush.Dispose();
            darkBrush.Dispose();
            panelBrush.Dispose();
        }

        /// <summary>
        /// Splits seconds into hours, minutes and seconds. For 3725: hours = 1, minutes = floor(125
        /// / 60) = 2, and seconds = 5, giving "1:02:05". Minutes and seconds are padded to two
        /// digits, and the hours part is left out when it is zero, so 75 gives "01:15".
        /// </summary>
        private static string RecordTime(Decimal sec) {
            Decimal hours =  Math.Floor((sec / 3600));
            Decimal minutes = Math.Floor((sec - (3600 * hours)) / 60);
            sec = sec - ((3600 * hours) + (60 * minutes));
            string minute = minutes.ToString();
            string second = sec.ToString();

            while (minute.Length < 2)
                minute = "0" + minute;
            while (second.Length < 2)
                second = "0" + second;
            string h = hours != 0 ? hours + ":" : "";
            return h + minute + ':' + second;
        }

        /// <summary>
        /// Only a left click reaches the label checks, and only when GetMousePos reports NoWhere.
        /// The three boxes are tested in turn with strict bounds. Their integer ranges do not
        /// overlap, so one click triggers at most one action.
        /// </summary>
        private void PreviewButton_MouseDown(object sender, MouseEventArgs e) {

            if (e.Button == MouseButtons.Left) {
                // Play covers x from Right+7 to Right+55 and y from Height-34 to Height-20; with
                // preBox.Right at 94 that is x 101 to 149.
                MousePos mpos = this.GetMousePos(e.Location);
                if (mpos == MousePos.NoWhere) {
                    // Play hit area: x between Right+6 and Right+56, y between Height-35 and
                    // Height-19.
                    int l = preBox.Right + 6;
                    int t = this.Height - 35;
                    if (e.Location.X > l) {
                        if (e.Location.X < l + 50) {
                            if (e.Location.Y > t) {
                                if (e.Location.Y < t + 16) {
                                    preBox.PlayMedia(2);
                                }
                            }
                        }
                    }
                    // Save uses the same columns and y from Height-19 to Height-3, just below
                    // Play. The copy runs on the UI thread.
                    t = this.Height - 20;
                    if (e.Location.X > l) {
                        if (e.Location.X < l + 50) {
                            if (e.Location.Y > t) {
                                if (e.Location.Y < t + 18) {
                                    // The dialog starts with the full source path; keeping it
                                    // copies nothing. The overwrite flag on File.Copy relies on
                                    // the dialog having already asked before replacing an
                                    // existing file.
                                    saveFile.FileName = this.FileName;
                                    saveFile.Filter = "Video files (*.mp4)|*.mp4";
                                    if (saveFile.ShowDialog() == DialogResult.OK && Path.GetFullPath(saveFile.FileName) != Path.GetFullPath(this.FileName)) {
                                        File.Copy(this.FileName, saveFile.FileName, true);
                                    }
                                }
                            }
                        }
                    }

                    // FTP covers x from Right+56 to Right+84, starting one pixel right of Play, on
                    // the same rows as Play.
                    l = preBox.Right +55;
                    t = this.Height - 35;
                    if (e.Location.X > l) {
                        if (e.Location.X < l + 30) {
                            if (e.Location.Y > t) {
                                if (e.Location.Y < t + 18) {

                                    if (this.ftpTested) {

                                        string title = "FTP File";

                                        string message = "Would you like to send this file via FTP to your server?";

                                        DialogResult dlgResult = MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                        // The message queue is pumped 25 times with 10 ms sleeps,
                                        // about a quarter second, before the upload dialog opens.
                                        Application.DoEvents();

                                        if (dlgResult == DialogResult.Yes) {

                                            for (int x = 0; x < 25; x++) {
                                                Application.DoEvents();
                                                Thread.Sleep(10);
                                            }


                                            Configure_Upload dlg = new Configure_Upload();

                                            // Keeps only the part after the last backslash or
                                            // slash, so "C:\clips\a.mp4" becomes "a.mp4".
                                            string[] args = FileName.Split('\\', '/');

                                            fileName = args[args.Length - 1];
                                            dlg._mFileName = fileName;
                                            dlg.ShowDialog(this);

                                            // The dialog may change the remote name, so it is read
                                            // back before the worker thread starts.
                                            if (dlg.DialogResult == DialogResult.OK) {

                                                fileName = dlg._mFileName;


                                                // Set here on the UI thread; FtpFile clears it when
                                                // it finishes.
                                                MainForm.bShowFTP = true;
                                                
                                                // A foreground thread keeps the process alive until
                                                // FtpFile returns.
                                                Thread oThread = new Thread(new ThreadStart(this.FtpFile));
                                                oThread.IsBackground = false;
                                                oThread.Start();

                                            }
                                            dlg.Dispose();

                                        }


                                    } else {
                                        MessageBox.Show("The default FTP services do not appear to be setup in Properties", "FTP Information Needed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                }
                            }
                        }
                    }

                }

            }
        }

        /// <summary>
        /// Later checks overwrite earlier ones, so BottomRight wins over Right and Bottom. With
        /// zero Padding each rectangle starts at x = Width or y = Height, so points inside the
        /// control give NoWhere.
        /// </summary>
        private MousePos GetMousePos(Point location) {
            MousePos pos = MousePos.NoWhere;

            Rectangle r1 = new Rectangle(Width - (Padding.Right), 0, Width - (Padding.Right), Height - (Padding.Bottom));

            if (r1.Contains(location))
                pos = MousePos.Right;

            r1 = new Rectangle(0, Height - (Padding.Bottom), Width - (Padding.Right), Height);

            if (r1.Contains(location))
                pos = MousePos.Bottom;

            r1 = new Rectangle(Width - (Padding.Right), Height - (Padding.Bottom), Width, Height);

            if (r1.Contains(location))
                pos = MousePos.BottomRight;

            return pos;
        }

        public bool IsSelected {
            get {
                return preBox.Selected;
            }
        }

        private void PreviewButton_MouseMove(object sender, MouseEventArgs e) {

            int l = preBox.Right+1;
            int t = this.Height - 28;
            if (e.Location.X > l) {
                if (e.Location.X < l +70) {
                    if (e.Location.Y > t) {
                        if (e.Location.Y < t +28) {
                        }
                    }
                }
            }

        }

        private void PreviewButton_MouseLeave(object sender, EventArgs e) {
        }

        /// <summary>
        /// Runs on the thread started by MouseDown. It builds host:port from the registry and reads
        /// the whole file into memory. ToArray hands the FTPTask its own byte copy, so disposing
        /// the stream afterwards leaves the queued upload's data intact.
        /// </summary>
        private void FtpFile() {
  

            rkApp = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\belletia", true);
            string host = (string)rkApp.GetValue("DEFFTP_Host");
            string user = (string)rkApp.GetValue("DEFFTP_User");
            string pass = (string)rkApp.GetValue("DEFFTP_Pass");
            bool pasv = false;

            string passive = (string)rkApp.GetValue("DEFFTP_Passive");
            if (passive == "yes") {
                pasv = true;
            }
            // The unboxing cast needs the value stored as a 32-bit integer (DWORD).
            int port = (int)rkApp.GetValue("DEFFTP_Port");
            rkApp.Close();



            MemoryStream ms = new MemoryStream();

            using (Stream file = File.OpenRead(FileName))
            {
                file.CopyTo(ms);
            }

            ms.Position = 0;


            try
            {

                ThreadPool.QueueUserWorkItem(new
                              WaitCallback(new AsynchronousFtpUpLoader().FTP),
                              new FTPTask(host + ":" + port,
                                          pasv,
                                          user,
                                          pass,
                                          fileName,
                                          ms.ToArray(),
                                          1)
                                      );
            }
            catch (Exception ex)
            {
                // If queuing fails, the exception is logged and the stream released.
                MainForm.LogExceptionToFile(ex);
                ms.Close();
                ms.Dispose();
            }


            // Waits about 2.5 seconds (250 × 10 ms) before clearing bShowFTP. It does not wait for
            // the queued work item to finish.
            for (int x = 0; x < 250; x++)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(10);
            }




            ms.Close();
            ms.Dispose();

            MainForm.bShowFTP = false;

        }

        /// <summary>
        /// The container disposes designer components; the child box and the dialog are released
        /// with the control's Controls and components through the base call.
        /// </summary>
        protected override void Dispose(bool disposing) {

            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. The box position and size set here are replaced in Load, and the control
        /// starts at 222 by 82, the size the paint offsets are planned around.
        /// </summary>
        private void InitializeComponent() {

            this.preBox = new BelleTia.PreviewBox();
            this.saveFile = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.preBox)).BeginInit();
            this.SuspendLayout();

            this.preBox.Image = null;
            preBox.Location = new Point(4, 1);
            this.preBox.Name = "preBox";
            this.preBox.Select = false;
            this.preBox.Size = new System.Drawing.Size(79, 78);
            this.preBox.TabIndex = 0;
            this.preBox.TabStop = false;

            // 
            // PreviewButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            BackColor = Color.FromArgb(224, 224, 224);
            this.Controls.Add(this.preBox);
            DoubleBuffered = true;

            this.Name = "PreviewButton";
            this.Size = new System.Drawing.Size(222, 82);
            this.Load += new System.EventHandler(this.PreviewButton_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PreviewButton_MouseDown);
            this.MouseLeave += new System.EventHandler(this.PreviewButton_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PreviewButton_MouseMove);
            ((System.ComponentModel.ISupportInitialize)(this.preBox)).EndInit();
            this.ResumeLayout(false);

        }

  
    }

    /// <summary>
    /// With Selectable off, clicking this button does not move focus to it.
    /// </summary>
    class NoSelectButton : System.Windows.Forms.Button {
        public NoSelectButton() {
            this.SetStyle(ControlStyles.Selectable, false);
        }
    }




}
