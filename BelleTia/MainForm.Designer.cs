namespace BelleTia
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.registerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.infoband1 = new BelleTia.infoband();
            this.panelClips = new System.Windows.Forms.FlowLayoutPanel();
            this.logView1 = new BelleTia.logView();
            this.tmrShow = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.registerToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(634, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // registerToolStripMenuItem
            // 
            this.registerToolStripMenuItem.Name = "registerToolStripMenuItem";
            this.registerToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.registerToolStripMenuItem.Text = "Register";
            this.registerToolStripMenuItem.Click += new System.EventHandler(this.registerToolStripMenuItem_Click);
            // 
            // infoband1
            // 
            this.infoband1.Dock = System.Windows.Forms.DockStyle.Top;
            this.infoband1.Name = "infoband1";
            this.infoband1.TabIndex = 1;
            // 
            // panelClips
            // 
            this.panelClips.AutoScroll = true;
            this.panelClips.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelClips.Name = "panelClips";
            this.panelClips.TabIndex = 2;
            // 
            // logView1
            // 
            this.logView1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.logView1.Name = "logView1";
            this.logView1.Size = new System.Drawing.Size(634, 170);
            this.logView1.TabIndex = 3;
            // 
            // tmrShow
            // 
            this.tmrShow.Enabled = true;
            this.tmrShow.Interval = 500;
            this.tmrShow.Tick += new System.EventHandler(this.tmrShow_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(634, 480);
            this.Controls.Add(this.panelClips);
            this.Controls.Add(this.logView1);
            this.Controls.Add(this.infoband1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "BelleTia";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem registerToolStripMenuItem;
        private BelleTia.infoband infoband1;
        private System.Windows.Forms.FlowLayoutPanel panelClips;
        private BelleTia.logView logView1;
        private System.Windows.Forms.Timer tmrShow;
    }
}
