/*
 * Shows status events as a list with the newest first, each with a type label, an icon and a
 * timestamp, above a clock label that refreshes once a second. Callers pass events to AddLogEvent,
 * which maps a numeric code to a label and icon, drops text that matches the newest row apart from
 * its last six characters, and trims the oldest row near the limit held in logCount. SetLogCount
 * or the numeric box sets that limit, and each change of the box is written to the current user's
 * registry. The Save button writes every row, colored by type, to an HTML table in a timestamped
 * file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Threading;

namespace BelleTia
{
	public class logView : UserControl
	{
		RegistryKey rkApp = null;
		/// <summary>
		/// Row limit used by AddLogEvent's trim. While it is zero, no row is ever trimmed, because
		/// the row count plus one is never zero.
		/// </summary>
		private int logCount = 0;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button butClear;
		private System.Windows.Forms.Label lblCurTime;
		private System.Windows.Forms.Timer tmrTime;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button butSave;
		private System.Windows.Forms.ListView listLog;
		private System.Windows.Forms.Label lblItem;
		private System.Windows.Forms.NumericUpDown itemUpDown;
		private System.Windows.Forms.ImageList imageListSmall;
		
		public logView()
		{
			InitializeComponent();

			// AddLogEvent and butSave_Click read subitems by these positions, so changing the
			// column order breaks both.
			listLog.Columns.Add("Type",120);
			listLog.Columns.Add("Log Item",120);
			listLog.Columns.Add("Time",220);
		}

		public void SetLogCount(int set)
		{
			logCount = set;
			// Setting Value raises ValueChanged when the value differs, so this also writes to the
			// registry. A value outside the box's default range of 0 to 100 throws, because the
			// designer sets no Minimum or Maximum.
			itemUpDown.Value = logCount;
		}

		private void butClear_Click(object sender, System.EventArgs e)
		{
			// logCount is kept, and the next event takes the empty-list branch, so that row gets
			// no time column.
			listLog.Items.Clear();
		}

		/// <summary>
		/// Maps an event type code to a label and an index into imageListSmall. Unknown codes keep
		/// icon 6 and the label "BelleTia". Any exception, such as an item shorter than six
		/// characters, is swallowed and the event is dropped.
		/// </summary>
		public void AddLogEvent(string item, int type)
		{
			try
			{
				string current = "";
				string prev = "";
				int imageIndex = 6;
				string typeName = "BelleTia";

				// The invariant culture keeps the day and month names in English whatever the
				// system locale is.
				string time = "{0:dddd, MMM d yyyy h:mm:ss tt}";
				time = string.Format(System.Globalization.CultureInfo.InvariantCulture, time, DateTime.Now);

				switch (type)
				{
					case 10 :
						imageIndex = 0;
						typeName = "Recording";
						break;
					case 11 :
						imageIndex = 1;
						typeName = "Alert";
						break;
					case 12 :
						imageIndex = 2;
						typeName = "Motion";
						break;
					case 13 :
						imageIndex = 3;
						typeName = "Email Sent";
						break;
					case 14 :
						imageIndex = 4;
						typeName = "FTP Uploaded";
						break;
					case 15 :
						imageIndex = 5;
						typeName = "SMS Message";
						break;
					case 16 :
						imageIndex = 7;
						typeName = "Camera Down";
						break;
					case 17 :
						imageIndex = 7;
						typeName = "No Space";
						break;
					case 18 :
						imageIndex = 12;
						typeName = "Disabled";
						break;
					case 19 :
						imageIndex = 13;
						typeName = "Enabled";
						break;
					case 20 :
						imageIndex = 9;
						typeName = "Recording Stopped";
						break;
					case 21 :
						imageIndex = 10;
						typeName = "Server Error";
						break;
					case 22 :
						imageIndex = 11;
						typeName = "Started";
						break;
					case 23 :
						imageIndex = 6;
						typeName = "Storage Management Ran";
						break;
					case 24 :
						imageIndex = 6;
						typeName = "Started";
						break;
					case 25 :
						imageIndex = 11;
						typeName = "Logged Out";
						break;
					case 26 :
						imageIndex = 11;
						typeName = "Logged In";
						break;
					case 27 :
						imageIndex = 10;
						typeName = "Lost Connection";
						break;
				}

				if (listLog.Items.Count > 0)
				{
					int length = 0;
					if (item.Length > 0)
						length = item.Length;
					// The comparison ignores the last six characters. For example, "cam1 motion
					// 120501" against a newest row of "cam1 motion 120502" gives "cam1 motion "
					// for both, so the new event is dropped. An empty item gives length 0,
					// Substring(0, -6) throws, and the catch drops the event.
					current = item.Substring(0, length-6);

					// Index 0 is the newest row because rows are inserted at the top.
					string strTemp = listLog.Items[0].SubItems[1].Text;
					if (strTemp.Length > 0)
						length = strTemp.Length;
					prev = strTemp.Substring(0, length-6);
					
					// The trim runs only when the count is exactly logCount - 1, and it runs
					// before the duplicate check. A row can therefore go even when the new event
					// is then dropped. With logCount 10 and 9 rows, the oldest row is removed and
					// the new one inserted, which leaves 9.
					if ((listLog.Items.Count + 1) == logCount)
						listLog.Items.RemoveAt(listLog.Items.Count - 1);

					if (current != prev)
					{
						string[] columns = {typeName, item, time};
						ListViewItem row = new ListViewItem(columns);
						row.ImageIndex = imageIndex;
						listLog.Items.Insert(0, row);	
					}
				}
				else
				{
					// This row has no time subitem, and the catch in butSave_Click covers the
					// missing third column.
					string[] columns = {typeName, item};
					ListViewItem row = new ListViewItem(columns);	
					row.ImageIndex = imageIndex;
					listLog.Items.Add(row);
				}
			}
			catch {}
		}
		
		private void logView_Resize(object sender, System.EventArgs e)
		{
			// This leaves a strip on the right for the buttons and the numeric box, which are
			// placed 8 px past the list.
			listLog.Height = this.Height - 40;
			listLog.Width = this.Width - 80;

			lblItem.Left = listLog.Right - lblItem.Width;

			butClear.Left = listLog.Right + 8;
			butSave.Left = listLog.Right + 8;
			itemUpDown.Left = butClear.Left + 1;
			itemUpDown.Width = butClear.Width -2;

			label1.Left = 3;
			lblCurTime.Left = 3;
		}
		
		private void tmrTime_Tick(object sender, System.EventArgs e)
		{
			string time = "{0:dddd, MMM d yyyy h:mm:ss tt}";
			time = string.Format(System.Globalization.CultureInfo.InvariantCulture, time, DateTime.Now);
			lblCurTime.Text = time;
		}

		private void butSave_Click(object sender, System.EventArgs e)
		{
			DateTime dNow = DateTime.Now;
			string stamp = string.Format("{0}-{1}-{2}_{3}-{4}-{5}", 
				dNow.Year,
				Helper.ZeroPad(dNow.Month), 
				Helper.ZeroPad(dNow.Day),
				Helper.ZeroPad(dNow.Hour),
				Helper.ZeroPad(dNow.Minute),
				Helper.ZeroPad(dNow.Second));
			
			// The path is relative to the working directory. If the logs folder is missing, the
			// StreamWriter constructor throws and no file is written.
			string strFilename = "logs/" + stamp + ".htm";

			string largeLine = "<html>\n";
			largeLine += "<body>\n";
			largeLine += "<table>\n"; 
			largeLine += "<tr>\n";
			largeLine += "<td>\n";
			largeLine += "<b> *** BelleTia Status Log ***</b>\n\n";
			largeLine += "</td>\n";
			largeLine += "</tr>\n";
			int found = -1;
			
			StreamWriter strWriter = new StreamWriter(strFilename);
			
			foreach (ListViewItem item in listLog.Items)
			{
				largeLine += "<tr>\n";
				largeLine += "<td>\n";
				int rowStart = largeLine.Length;
				// ListViewItem.ToString contains the first column's text, so these tests match the
				// type label. They are not exclusive: "Recording Stopped" also contains
				// "Recording", so that row opens a blue tag and then an orange one, and the inner
				// orange applies.
				found = item.ToString().IndexOf("Alert");
					if (found > -1)
						largeLine += "<font color=\"red\">\n";
				found = item.ToString().IndexOf("Storage Management");
					if (found > -1)
						largeLine += "<font color=\"green\">\n";
				found = item.ToString().IndexOf("Recording");
					if (found > -1)
						largeLine += "<font color=\"blue\">\n";
				found = item.ToString().IndexOf("Email Sent");
					if (found > -1)
						largeLine += "<font color=\"blue\">\n";
				found = item.ToString().IndexOf("Recording Stopped");
					if (found > -1)
						largeLine += "<font color=\"orange\">\n";
				found = item.ToString().IndexOf("Motion");
					if (found > -1)
						largeLine += "<font color=\"blue\">\n";
				found = item.ToString().IndexOf("FTP Uploaded");
					if (found > -1)
						largeLine += "<font color=\"blue\">\n";
				found = item.ToString().IndexOf("Enabled");
					if (found > -1)
						largeLine += "<font color=\"green\">\n";
				found = item.ToString().IndexOf("Disabled");
					if (found > -1)
						largeLine += "<font color=\"gray\">\n";
				// How many font tags this row opened, to close each after its text.
				int fonts = largeLine.Substring(rowStart).Split(new string[] { "<font" }, StringSplitOptions.None).Length - 1;

				string showTime = "";
				// A row added to an empty list has no SubItems[2], so this throws and the catch
				// writes the row without a time.
				try
				{
					showTime = "  ( " + item.SubItems[2].Text + " )";
					largeLine += item.SubItems[0].Text +
						" - " +
						item.SubItems[1].Text + 
						showTime + 
						"\n";
				}
				catch
				{
					largeLine += item.SubItems[0].Text +
						" - " +
						item.SubItems[1].Text + 
						"\n";
				}
				
				// Closes exactly as many font tags as this row opened.
				for (; fonts > 0; fonts--)
					largeLine += "</font>\n";

				largeLine += "</td>\n";
				largeLine += "</tr>\n";
			}
			largeLine += "</table>\n";
			largeLine += "</body>\n"; 
			largeLine += "</html>\n";
			// The whole document is built in memory and written in one call.
			strWriter.WriteLine(largeLine);
			strWriter.Close();
			MessageBox.Show("Status log has been saved with todays date!");
		}

		private void itemUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			logCount = (int)itemUpDown.Value;
			// The key is opened writable on each change and closed at once. OpenSubKey returns
			// null when the key does not exist, so SetValue would then throw.
			rkApp = Registry.CurrentUser.OpenSubKey("Software\\belletia", true);
			rkApp.SetValue("LogCount", itemUpDown.Value, RegistryValueKind.DWord);
			rkApp.Close();
		}	

		protected override void Dispose( bool disposing )
		{
			// components owns the timer and the image list, so disposing it also stops the clock.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// The ImageList positions named here are the icon indices that AddLogEvent assigns to
		/// rows.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(logView));
			this.butClear = new System.Windows.Forms.Button();
			this.lblCurTime = new System.Windows.Forms.Label();
			this.tmrTime = new System.Windows.Forms.Timer(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.butSave = new System.Windows.Forms.Button();
			this.listLog = new System.Windows.Forms.ListView();
			this.imageListSmall = new System.Windows.Forms.ImageList(this.components);
			this.lblItem = new System.Windows.Forms.Label();
			this.itemUpDown = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.itemUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// butClear
			// 
			this.butClear.Location = new System.Drawing.Point(245, 31);
			this.butClear.Name = "butClear";
			this.butClear.Size = new System.Drawing.Size(47, 22);
			this.butClear.TabIndex = 3;
			this.butClear.Text = "Clear";
			this.butClear.UseVisualStyleBackColor = true;
			this.butClear.Click += new System.EventHandler(this.butClear_Click);
			// 
			// lblCurTime
			// 
			this.lblCurTime.AutoSize = true;
			this.lblCurTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCurTime.ForeColor = System.Drawing.Color.RoyalBlue;
			this.lblCurTime.Location = new System.Drawing.Point(3, 14);
			this.lblCurTime.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.lblCurTime.Name = "lblCurTime";
			this.lblCurTime.Size = new System.Drawing.Size(30, 13);
			this.lblCurTime.TabIndex = 4;
			this.lblCurTime.Text = "Time";
			// 
			// tmrTime
			// 
			this.tmrTime.Enabled = true;
			this.tmrTime.Interval = 1000;
			this.tmrTime.Tick += new System.EventHandler(this.tmrTime_Tick);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(61, 13);
			this.label1.TabIndex = 5;
			this.label1.Text = "Currently:";
			// 
			// butSave
			// 
			this.butSave.Location = new System.Drawing.Point(245, 59);
			this.butSave.Name = "butSave";
			this.butSave.Size = new System.Drawing.Size(47, 22);
			this.butSave.TabIndex = 6;
			this.butSave.Text = "Save";
			this.butSave.UseVisualStyleBackColor = true;
			this.butSave.Click += new System.EventHandler(this.butSave_Click);
			// 
			// listLog
			// 
			this.listLog.FullRowSelect = true;
			this.listLog.Location = new System.Drawing.Point(6, 31);
			this.listLog.Name = "listLog";
			this.listLog.Size = new System.Drawing.Size(232, 136);
			this.listLog.SmallImageList = this.imageListSmall;
			this.listLog.TabIndex = 7;
			this.listLog.UseCompatibleStateImageBehavior = false;
			this.listLog.View = System.Windows.Forms.View.Details;
			// 
			// imageListSmall
			// 
			this.imageListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSmall.ImageStream")));
			this.imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListSmall.Images.SetKeyName(0, "roll.jpg");
			this.imageListSmall.Images.SetKeyName(1, "alert.jpg");
			this.imageListSmall.Images.SetKeyName(2, "motion.jpg");
			this.imageListSmall.Images.SetKeyName(3, "mail.jpg");
			this.imageListSmall.Images.SetKeyName(4, "ftp.jpg");
			this.imageListSmall.Images.SetKeyName(5, "shi.jpg");
			this.imageListSmall.Images.SetKeyName(6, "track.ico");
			this.imageListSmall.Images.SetKeyName(7, "switchoff.png");
			this.imageListSmall.Images.SetKeyName(8, "active.gif");
			this.imageListSmall.Images.SetKeyName(9, "rollg.jpg");
			this.imageListSmall.Images.SetKeyName(10, "no.png");
			this.imageListSmall.Images.SetKeyName(11, "comp.png");
			this.imageListSmall.Images.SetKeyName(12, "disabled.png");
			this.imageListSmall.Images.SetKeyName(13, "enable.png");
			// 
			// lblItem
			// 
			this.lblItem.AutoSize = true;
			this.lblItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblItem.Location = new System.Drawing.Point(179, 5);
			this.lblItem.Name = "lblItem";
			this.lblItem.Size = new System.Drawing.Size(59, 13);
			this.lblItem.TabIndex = 8;
			this.lblItem.Text = "Log Max:";
			// 
			// itemUpDown
			// 
			this.itemUpDown.Location = new System.Drawing.Point(246, 3);
			this.itemUpDown.Name = "itemUpDown";
			this.itemUpDown.Size = new System.Drawing.Size(45, 20);
			this.itemUpDown.TabIndex = 9;
			this.itemUpDown.ValueChanged += new System.EventHandler(this.itemUpDown_ValueChanged);
			// 
			// logView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.itemUpDown);
			this.Controls.Add(this.lblItem);
			this.Controls.Add(this.listLog);
			this.Controls.Add(this.butSave);
			this.Controls.Add(this.butClear);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblCurTime);
			this.DoubleBuffered = true;
			this.Name = "logView";
			this.Size = new System.Drawing.Size(302, 170);
			this.Resize += new System.EventHandler(this.logView_Resize);
			((System.ComponentModel.ISupportInitialize)(this.itemUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
