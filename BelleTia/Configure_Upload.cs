/*
 * Modal dialog that edits a clip's upload name: Load fills the box from _mFileName, and OK stores
 * the trimmed text back and closes with DialogResult.OK. Enter presses OK, while Cancel or Escape
 * closes with Cancel and leaves _mFileName unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelleTia
{
    /// <summary>
    /// Asks for the name a clip is uploaded under. OK leaves the edited name in _mFileName.
    /// </summary>
    public class Configure_Upload : Form
    {
        private Button button1;
        private Button button2;
        private TextBox txtFileName;
        private Label label1;

        public string _mFileName = "";

        public Configure_Upload()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            button1 = new Button();
            button2 = new Button();
            txtFileName = new TextBox();
            label1 = new Label();
            this.SuspendLayout();
            // 
            // button1
            // 
            button1.Location = new Point(132, 50);
            button1.Name = "button1";
            button1.Size = new Size(65, 22);
            button1.TabIndex = 1;
            button1.Text = "OK";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);
            // 
            // button2
            // 
            button2.DialogResult = DialogResult.Cancel;
            button2.Location = new Point(203, 50);
            button2.Name = "button2";
            button2.Size = new Size(65, 22);
            button2.TabIndex = 2;
            button2.Text = "Cancel";
            button2.UseVisualStyleBackColor = true;
            // 
            // txtFileName
            // 
            txtFileName.Location = new Point(67, 15);
            txtFileName.Name = "txtFileName";
            txtFileName.Size = new Size(201, 20);
            txtFileName.TabIndex = 0;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(4, 18);
            label1.Name = "label1";
            label1.Size = new Size(57, 13);
            label1.TabIndex = 3;
            label1.Text = "File name:";
            // 
            // Configure_Upload
            // 
            this.AcceptButton = button1;
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = button2;
            this.ClientSize = new Size(280, 84);
            this.Controls.Add(label1);
            this.Controls.Add(txtFileName);
            this.Controls.Add(button2);
            this.Controls.Add(button1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Configure_Upload";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FTP Upload";
            this.Load += new EventHandler(Configure_Upload_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void Configure_Upload_Load(object sender, EventArgs e)
        {
            // Callers set _mFileName before ShowDialog to prefill the box.
            txtFileName.Text = _mFileName;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            _mFileName = txtFileName.Text.Trim();
            this.DialogResult = DialogResult.OK;
        }
    }
}
