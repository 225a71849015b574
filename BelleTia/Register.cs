/*
 * Collects an e-mail address and a registration code in a fixed-size, top-most dialog, and submits
 * them with the machine's computer name through httpCom. The constructor builds the controls and
 * then fills the computer-name label. Cancel closes the form. Register checks both fields, sends
 * one parameter string, and shows the reply text if the send reports success.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelleTia
{
    /// <summary>
    /// Registration dialog that stays on top and centres on its parent; nothing is sent until
    /// Register is clicked.
    /// </summary>
    public class Register : Form
    {
        private IContainer components;
        private Button button1;
        private Button button2;
        private TextBox txtEmail;
        private TextBox txtReg;
        private PictureBox pictureBox1;
        private Label label2;
        private Label label1;
        private Label label3;
        private Label label4;
        private Label lblComp;

        public Register()
        {
            // lblComp is created inside this call, so the assignment below must come after it.
            InitializeComponent();
            // Shows the same computer name that is later sent with the registration request.
            lblComp.Text = SystemInformation.ComputerName;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// button1 is the Cancel button and button2 the Register button; their Click handlers are
        /// wired here, and BeginInit/SuspendLayout are closed at the end so layout runs once.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Register));
            button1 = new Button();
            button2 = new Button();
            txtEmail = new TextBox();
            txtReg = new TextBox();
            pictureBox1 = new PictureBox();
            label2 = new Label();
            label1 = new Label();
            label3 = new Label();
            label4 = new Label();
            lblComp = new Label();
            ((ISupportInitialize)pictureBox1).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            button1.Location = new Point(273, 165);
            button1.Name = "button1";
            button1.Size = new Size(65, 22);
            button1.TabIndex = 0;
            button1.Text = "Cancel";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);
            // 
            // button2
            // 
            button2.Location = new Point(202, 165);
            button2.Name = "button2";
            button2.Size = new Size(65, 22);
            button2.TabIndex = 1;
            button2.Text = "Register";
            button2.UseVisualStyleBackColor = true;
            button2.Click += new EventHandler(button2_Click);
            // 
            // txtEmail
            // 
            txtEmail.Location = new Point(67, 165);
            txtEmail.Name = "txtEmail";
            txtEmail.Size = new Size(126, 20);
            txtEmail.TabIndex = 15;
            // 
            // txtReg
            // 
            txtReg.Location = new Point(100, 125);
            txtReg.MaxLength = 256;
            txtReg.Multiline = true;
            txtReg.Name = "txtReg";
            txtReg.Size = new Size(234, 23);
            txtReg.TabIndex = 12;
            // 
            // pictureBox1
            // 
            pictureBox1.BackgroundImage = BelleTia.Properties.Resources.runner;
            pictureBox1.BackgroundImageLayout = ImageLayout.Zoom;
            pictureBox1.ImeMode = ImeMode.NoControl;
            pictureBox1.Location = new Point(7, 3);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(88, 79);
            pictureBox1.TabIndex = 14;
            pictureBox1.TabStop = false;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.ImeMode = ImeMode.NoControl;
            label2.Location = new Point(4, 168);
            label2.Margin = new Padding(3, 8, 3, 0);
            label2.Name = "label2";
            label2.Size = new Size(57, 13);
            label2.TabIndex = 16;
            label2.Text = "Your Email";
            // 
            // label1
            // 
            label1.Font = new Font("Microsoft Sans Serif", 8.25f);
            label1.ImeMode = ImeMode.NoControl;
            label1.Location = new Point(98, 21);
            label1.Name = "label1";
            label1.Size = new Size(220, 41);
            label1.TabIndex = 13;
            label1.Text = "  Thank you for registering BelleTia. ";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(4, 128);
            label3.Name = "label3";
            label3.Size = new Size(94, 13);
            label3.TabIndex = 17;
            label3.Text = "Registration Code:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(4, 98);
            label4.Name = "label4";
            label4.Size = new Size(81, 13);
            label4.TabIndex = 18;
            label4.Text = "Computername:";
            // 
            // lblComp
            // 
            lblComp.BorderStyle = BorderStyle.Fixed3D;
            lblComp.ForeColor = SystemColors.ControlDark;
            lblComp.Location = new Point(101, 92);
            lblComp.Name = "lblComp";
            lblComp.Size = new Size(232, 22);
            lblComp.TabIndex = 19;
            lblComp.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // Register
            // 
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            this.ClientSize = new Size(346, 192);
            this.Controls.Add(lblComp);
            this.Controls.Add(label4);
            this.Controls.Add(label3);
            this.Controls.Add(txtEmail);
            this.Controls.Add(txtReg);
            this.Controls.Add(pictureBox1);
            this.Controls.Add(label2);
            this.Controls.Add(label1);
            this.Controls.Add(button2);
            this.Controls.Add(button1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Register";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Register BelleTia";
            this.TopMost = true;
            ((ISupportInitialize)pictureBox1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Closes without sending anything.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            string sEmail = txtEmail.Text.Trim();
            string sCode = txtReg.Text.Trim();
            // Both fields are trimmed first, so whitespace-only input counts as empty; the e-mail
            // is checked first, so only one missing field is reported per click.
            if (sEmail.Length < 1)
            {
                MessageBox.Show("We need your email address to register, please try again.", "Email Empty", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (sCode.Length < 1)
            {
                MessageBox.Show("We need your registration code we emailed you to register, please try again.", "Registration Empty", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            httpCom httpcom = new httpCom();
            bool sent = httpcom.sendString("&action=register&machine=" + SystemInformation.ComputerName.Trim() + "&email=" + sEmail + "&attempt=" + sCode);
            // When sending fails, nothing is shown and the dialog stays open for another try.
            if (sent) 
            {
                // A matching reply shows one box here and another from the unconditional call
                // below; the dialog stays open afterwards.
                if (httpcom.httpReturned() == "REGISTERPASS")
                {
                    MessageBox.Show("Registered: " + httpcom.httpReturned());
                }
                if (httpcom.httpReturned() == "REGISTERFAILED")
                {
                    MessageBox.Show("Registered: " + httpcom.httpReturned());
                }
                MessageBox.Show("Registered: " + httpcom.httpReturned());
            }
        }
    }
}
