/*
 * Drives a 32 px high status strip with six activity icons and an uptime readout. Each show method
 * swaps one icon between a set and a cleared image and zeroes that icon's tick counter. The
 * matching timer counts ticks and on the second one stops, puts back the cleared image, zeroes the
 * counter and, for every icon but the alert, clears a static MainForm flag. After Load, a one-shot
 * timer pauses, renames the hint label to "Uptime:" and starts a once-per-second timer that writes
 * the time elapsed since the control was created.
 */
using System;
using System.Windows.Forms;

namespace BelleTia
{
    public partial class infoband : UserControl
    {
        public infoband()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passing true shows the set image and zeroes mailTicks, so a call made while tmrMail is
        /// running restarts its two-tick count. Passing false only restores the cleared image. The
        /// other show methods follow the same pattern.
        /// </summary>
        public void showMail(bool bSet)
        {
            if (bSet)
            {
                picMail.BackgroundImage = Properties.Resources.mail;
                picMail.Invalidate();
                mailTicks = 0;
            }
            else
            {
                picMail.BackgroundImage = Properties.Resources.mailg;
                picMail.Invalidate();
            }
        }

        public void showRecord(bool bSet)
        {
            if (bSet)
            {
                picRecord.BackgroundImage = Properties.Resources.roll;
                picRecord.Invalidate();
                recordTicks = 0;
            }
            else
            {
                picRecord.BackgroundImage = Properties.Resources.rollg;
                picRecord.Invalidate();
            }
        }

        public void showSMS(bool bSet)
        {
            if (bSet)
            {
                picSMS.BackgroundImage = Properties.Resources.shi;
                picSMS.Invalidate();
                smsTicks = 0;
            }
            else
            {
                picSMS.BackgroundImage = Properties.Resources.shig;
                picSMS.Invalidate();
            }
        }

        public void showAlert(bool bSet)
        {
            if (bSet)
            {
                picAlert.BackgroundImage = Properties.Resources.alert;
                picAlert.Invalidate();
                alertTicks = 0;
                // Only showAlert starts its own timer. The other show methods leave their timer's
                // Enabled state as it is.
                tmrAlert.Enabled = true;
            }
            else
            {
                picAlert.BackgroundImage = Properties.Resources.alertg;
                picAlert.Invalidate();
            }
        }

        public void showMotion(bool bSet)
        {
            if (bSet)
            {
                picMotion.BackgroundImage = Properties.Resources.motion;
                picMotion.Invalidate();
                motionTicks = 0;
            }
            else
            {
                picMotion.BackgroundImage = Properties.Resources.motiong;
                picMotion.Invalidate();
            }
        }

        public void showFtp(bool bSet)
        {
            if (bSet)
            {
                picFtp.BackgroundImage = Properties.Resources.ftp;
                picFtp.Invalidate();
                ftpTicks = 0;
            }
            else
            {
                picFtp.BackgroundImage = Properties.Resources.ftpg;
                picFtp.Invalidate();
            }
        }

        private void infoband_Resize(object sender, EventArgs e)
        {
            // Height is forced back to 32 on every resize, so only the width can really change.
            this.Height = 32;
            // The icons are laid out right to left, 29 px apart (23 px wide plus a 6 px gap). At
            // width 634: Record 598, Alert 569, Motion 540, Mail 511, Ftp 482, SMS 453.
            picRecord.Left = this.Width - 36;
            picAlert.Left = picRecord.Left - 29;
            picMotion.Left = picAlert.Left - 29;
            picMail.Left = picMotion.Left - 29;
            picFtp.Left = picMail.Left - 29;
            picSMS.Left = picFtp.Left - 29;

            // Centres the hint label with a 2 px upward nudge. With the designer height of 13: 32
            // / 2 - (13 / 2 + 2) = 16 - (6 + 2) = 8, using integer division.
            lblHint.Top = this.Height / 2 - ((lblHint.Height / 2) + 2);
            lblTime.Top = lblHint.Top;
        }

        /// <summary>
        /// Ticks counted by tmrRecord since the record icon was last set. Zeroed by
        /// showRecord(true) and on expiry.
        /// </summary>
        private int recordTicks = 0;
        private void tmrReset_Tick(object sender, EventArgs e)
        {
            // Stopping at once makes this a one-shot: the 3000 ms timer fires a single time after
            // Load.
            tmrReset.Stop();
            // Waits about one second as ten 100 ms sleeps. DoEvents keeps pumping window messages
            // in between so the UI still repaints during the pause.
            for (int c = 0; c < 10; c++)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }
            lblHint.Text = "Uptime:";
            lblHint.Invalidate();
            // The new text changes the AutoSize label's width, so lblTime is moved to start where
            // lblHint now ends.
            lblTime.Left = lblHint.Right;
            // Uptime updates start only here, so lblTime stays empty for roughly four seconds
            // after Load (3 s timer plus 1 s pause).
            tmrUptime.Enabled = true;             
        }

        private void infoband_Load(object sender, EventArgs e)
        {
            tmrReset.Start();
        }

        /// <summary>
        /// Ticks counted by tmrAlert since showAlert(true) last zeroed it.
        /// </summary>
        int alertTicks = 0;
        private void tmrAlert_Tick(object sender, EventArgs e)
        {
            alertTicks++;
            // At the 1000 ms interval the alert icon reverts about two seconds after
            // showAlert(true). No MainForm flag is cleared for it.
            if (alertTicks == 2)
            {
                tmrAlert.Enabled = false;
                showAlert(false);
                alertTicks = 0;
            }
        }

        /// <summary>
        /// Ticks counted by tmrMail since showMail(true) last zeroed it.
        /// </summary>
        int mailTicks = 0;
        private void tmrRecord_Tick(object sender, EventArgs e)
        {
            recordTicks++;
            if (recordTicks == 2)
            {
                tmrRecord.Enabled = false;
                showRecord(false);
                recordTicks = 0;
                // Clears the MainForm flag only after the icon has reverted. The mail, FTP, SMS
                // and motion handlers do the same with their own flags.
                MainForm.bShowRecord = false;
            }
        }

        private void tmrMail_Tick(object sender, EventArgs e)
        {
            mailTicks++;
            if (mailTicks == 2)
            {
                tmrMail.Enabled = false;
                showMail(false);
                mailTicks = 0;
                MainForm.bShowMail = false;
            }
        }

        int ftpTicks = 0;
        private void tmrFtp_Tick(object sender, EventArgs e)
        {
            ftpTicks++;
            if (ftpTicks == 2)
            {
                tmrFtp.Enabled = false;
                showFtp(false);
                ftpTicks = 0;
                MainForm.bShowFTP = false;
            }
        }

        int smsTicks = 0;
        private void tmrSms_Tick(object sender, EventArgs e)
        {
            smsTicks++;
            if (smsTicks == 2)
            {
                tmrSms.Enabled = false;
                showSMS(false);
                smsTicks = 0;
                MainForm.bShowSMS = false;
            }
        }

        int motionTicks = 0;
        private void tmrMotion_Tick(object sender, EventArgs e)
        {
            motionTicks++;
            // tmrMotion runs at 500 ms, so the motion icon reverts after about one second instead
            // of two.
            if (motionTicks == 2)
            {
                tmrMotion.Enabled = false;
                showMotion(false);
                motionTicks = 0;
                MainForm.bShowMotion = false;
            }
        }

        private void picFtp_MouseHover(object sender, EventArgs e)
        {
            // A new ToolTip is built on each hover and disposed on leave, so a tooltip exists only
            // while the pointer is over the icon. The other icons follow the same pattern.
            tftp = new ToolTip();
            this.tftp.SetToolTip(this.picFtp, "FTP File");
        }

        private void picFtp_MouseLeave(object sender, EventArgs e)
        {
            if (this.tftp != null)
                this.tftp.Dispose();
        }

        private void picMotion_MouseHover(object sender, EventArgs e)
        {
            tMotion = new ToolTip();
            this.tMotion.SetToolTip(this.picMotion, "Motion Detected");
        }

        private void picMotion_MouseLeave(object sender, EventArgs e)
        {
            if (this.tMotion != null)
                this.tMotion.Dispose();
        }

        private void picSMS_MouseHover(object sender, EventArgs e)
        {
            tSms = new ToolTip();
            this.tSms.SetToolTip(this.picSMS, "Sending SMS");
        }

        private void picSMS_MouseLeave(object sender, EventArgs e)
        {
            if (this.tSms != null)
                this.tSms.Dispose();
        }

        private void picMail_MouseHover(object sender, EventArgs e)
        {
            tMail = new ToolTip();
            this.tMail.SetToolTip(this.picMail, "Sending Email");
        }

        private void picMail_MouseLeave(object sender, EventArgs e)
        {
            if (this.tMail != null)
                this.tMail.Dispose();
        }

        private void picRecord_MouseHover(object sender, EventArgs e)
        {
            tRecord = new ToolTip();
            this.tRecord.SetToolTip(this.picRecord, "Recording Video");
        }

        private void picRecord_MouseLeave(object sender, EventArgs e)
        {
            if (this.tRecord != null)
                this.tRecord.Dispose();
        }

        private void picAlert_MouseHover(object sender, EventArgs e)
        {
            tAlert = new ToolTip();
            this.tAlert.SetToolTip(this.picAlert, "Camera Alerted");
        }

        private void picAlert_MouseLeave(object sender, EventArgs e)
        {
            if (this.tAlert != null)
                this.tAlert.Dispose();
        }

        /// <summary>
        /// Set when the instance is created, because field initializers run before the constructor
        /// body. Uptime is measured from that moment.
        /// </summary>
        DateTime startTime = DateTime.Now;

        private void tmrUptime_Tick(object sender, EventArgs e)
        {
            TimeSpan uptime = DateTime.Now.Subtract(startTime);
            // For 1 day, 2 h, 3 min, 4 s this gives "1 Days 2 Hr 3 Min 4 Seconds". Hours, Minutes
            // and Seconds are the parts left within the day, not totals.
            lblTime.Text = string.Format("{0} Days {1} Hr {2} Min {3} Seconds", uptime.Days, uptime.Hours, uptime.Minutes, uptime.Seconds);
        }
    }
}
