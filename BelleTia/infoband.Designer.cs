using System;
using System.Windows.Forms;
using System.ComponentModel;
namespace BelleTia
{
    partial class infoband
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip tftp;
        private System.Windows.Forms.ToolTip tAlert;
        private System.Windows.Forms.ToolTip tMail;
        private System.Windows.Forms.ToolTip tSms;
        private System.Windows.Forms.ToolTip tMotion;
        private System.Windows.Forms.ToolTip tRecord;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblHint = new System.Windows.Forms.Label();
            this.tmrReset = new System.Windows.Forms.Timer(this.components);
            this.picRecord = new AForge.Controls.PictureBox();
            this.picAlert = new AForge.Controls.PictureBox();
            this.picMail = new System.Windows.Forms.PictureBox();
            this.tmrRecord = new System.Windows.Forms.Timer(this.components);
            this.tmrAlert = new System.Windows.Forms.Timer(this.components);
            this.picFtp = new System.Windows.Forms.PictureBox();
            this.tmrMail = new System.Windows.Forms.Timer(this.components);
            this.tmrFtp = new System.Windows.Forms.Timer(this.components);
            this.picSMS = new System.Windows.Forms.PictureBox();
            this.tmrSms = new System.Windows.Forms.Timer(this.components);
            this.picMotion = new System.Windows.Forms.PictureBox();
            this.tmrMotion = new System.Windows.Forms.Timer(this.components);
            this.tmrUptime = new System.Windows.Forms.Timer(this.components);
            this.lblTime = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picRecord)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAlert)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFtp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSMS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMotion)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHint
            // 
            this.lblHint.AutoSize = true;
            this.lblHint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHint.Location = new System.Drawing.Point(3, 10);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(75, 13);
            this.lblHint.TabIndex = 0;
            this.lblHint.Text = "BelleTia";
            this.lblHint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tmrReset
            // 
            this.tmrReset.Interval = 3000;
            this.tmrReset.Tick += new System.EventHandler(this.tmrReset_Tick);
            // 
            // picRecord
            // 
            this.picRecord.BackgroundImage = global::BelleTia.Properties.Resources.rollg;
            this.picRecord.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picRecord.Image = null;
            this.picRecord.Location = new System.Drawing.Point(611, 2);
            this.picRecord.Name = "picRecord";
            this.picRecord.Size = new System.Drawing.Size(23, 22);
            this.picRecord.TabIndex = 1;
            this.picRecord.TabStop = false;
            this.picRecord.MouseHover += new System.EventHandler(this.picRecord_MouseHover);
            this.picRecord.MouseLeave += new System.EventHandler(this.picRecord_MouseLeave);
            // 
            // picAlert
            // 
            this.picAlert.BackgroundImage = global::BelleTia.Properties.Resources.alertg;
            this.picAlert.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picAlert.Image = null;
            this.picAlert.Location = new System.Drawing.Point(581, 2);
            this.picAlert.Name = "picAlert";
            this.picAlert.Size = new System.Drawing.Size(23, 22);
            this.picAlert.TabIndex = 2;
            this.picAlert.TabStop = false;
            this.picAlert.MouseHover += new System.EventHandler(this.picAlert_MouseHover);
            this.picAlert.MouseLeave += new System.EventHandler(this.picAlert_MouseLeave);
            // 
            // picMail
            // 
            this.picMail.BackgroundImage = global::BelleTia.Properties.Resources.mailg;
            this.picMail.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picMail.Location = new System.Drawing.Point(523, 2);
            this.picMail.Name = "picMail";
            this.picMail.Size = new System.Drawing.Size(23, 22);
            this.picMail.TabIndex = 3;
            this.picMail.TabStop = false;
            this.picMail.MouseHover += new System.EventHandler(this.picMail_MouseHover);
            this.picMail.MouseLeave += new System.EventHandler(this.picMail_MouseLeave);
            // 
            // tmrRecord
            // 
            this.tmrRecord.Interval = 1000;
            this.tmrRecord.Tick += new System.EventHandler(this.tmrRecord_Tick);
            // 
            // tmrAlert
            // 
            this.tmrAlert.Interval = 1000;
            this.tmrAlert.Tick += new System.EventHandler(this.tmrAlert_Tick);
            // 
            // picFtp
            // 
            this.picFtp.BackgroundImage = global::BelleTia.Properties.Resources.ftpg;
            this.picFtp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picFtp.Location = new System.Drawing.Point(494, 2);
            this.picFtp.Name = "picFtp";
            this.picFtp.Size = new System.Drawing.Size(23, 22);
            this.picFtp.TabIndex = 4;
            this.picFtp.TabStop = false;
            this.picFtp.MouseHover += new System.EventHandler(this.picFtp_MouseHover);
            this.picFtp.MouseLeave += new System.EventHandler(this.picFtp_MouseLeave);
            // 
            // tmrMail
            // 
            this.tmrMail.Interval = 1000;
            this.tmrMail.Tick += new System.EventHandler(this.tmrMail_Tick);
            // 
            // tmrFtp
            // 
            this.tmrFtp.Interval = 1000;
            this.tmrFtp.Tick += new System.EventHandler(this.tmrFtp_Tick);
            // 
            // picSMS
            // 
            this.picSMS.BackgroundImage = global::BelleTia.Properties.Resources.shig;
            this.picSMS.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picSMS.Location = new System.Drawing.Point(465, 2);
            this.picSMS.Name = "picSMS";
            this.picSMS.Size = new System.Drawing.Size(23, 22);
            this.picSMS.TabIndex = 5;
            this.picSMS.TabStop = false;
            this.picSMS.MouseHover += new System.EventHandler(this.picSMS_MouseHover);
            this.picSMS.MouseLeave += new System.EventHandler(this.picSMS_MouseLeave);
            // 
            // tmrSms
            // 
            this.tmrSms.Interval = 1000;
            this.tmrSms.Tick += new System.EventHandler(this.tmrSms_Tick);
            // 
            // picMotion
            // 
            this.picMotion.BackgroundImage = global::BelleTia.Properties.Resources.motiong;
            this.picMotion.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picMotion.Location = new System.Drawing.Point(552, 2);
            this.picMotion.Name = "picMotion";
            this.picMotion.Size = new System.Drawing.Size(23, 22);
            this.picMotion.TabIndex = 6;
            this.picMotion.TabStop = false;
            this.picMotion.MouseHover += new System.EventHandler(this.picMotion_MouseHover);
            this.picMotion.MouseLeave += new System.EventHandler(this.picMotion_MouseLeave);
            // 
            // tmrMotion
            // 
            this.tmrMotion.Interval = 500;
            this.tmrMotion.Tick += new System.EventHandler(this.tmrMotion_Tick);
            // 
            // tmrUptime
            // 
            this.tmrUptime.Interval = 1000;
            this.tmrUptime.Tick += new System.EventHandler(this.tmrUptime_Tick);
            // 
            // lblTime
            // 
            this.lblTime.AutoSize = true;
            this.lblTime.Location = new System.Drawing.Point(93, 10);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(0, 13);
            this.lblTime.TabIndex = 7;
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // infoband
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.picMotion);
            this.Controls.Add(this.picSMS);
            this.Controls.Add(this.picFtp);
            this.Controls.Add(this.picMail);
            this.Controls.Add(this.picAlert);
            this.Controls.Add(this.picRecord);
            this.Controls.Add(this.lblHint);
            this.DoubleBuffered = true;
            this.Name = "infoband";
            this.Size = new System.Drawing.Size(634, 32);
            this.Load += new System.EventHandler(this.infoband_Load);
            this.Resize += new System.EventHandler(this.infoband_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.picRecord)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAlert)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFtp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSMS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMotion)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblHint;
        private System.Windows.Forms.Timer tmrReset;
        private AForge.Controls.PictureBox picRecord;
        private AForge.Controls.PictureBox picAlert;
        private System.Windows.Forms.PictureBox picMail;
        private System.Windows.Forms.Timer tmrRecord;
        private System.Windows.Forms.Timer tmrAlert;
        private System.Windows.Forms.PictureBox picFtp;
        private System.Windows.Forms.Timer tmrMail;
        private System.Windows.Forms.Timer tmrFtp;
        private System.Windows.Forms.PictureBox picSMS;
        private System.Windows.Forms.Timer tmrSms;
        private System.Windows.Forms.PictureBox picMotion;
        private System.Windows.Forms.Timer tmrMotion;
        private System.Windows.Forms.Timer tmrUptime;
        private System.Windows.Forms.Label lblTime;
    }
}
