/*
 * Edits in the window go straight into Program's static settings, which the listeners read. Each
 * text box and the check box writes its field on every change, so there is no separate apply step.
 * Start, Stop and Exit call Program's handlers directly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SmartDeviceProject2
{
	/// <summary>
	/// The main window: the settings that start_srv hands to each listener, Start and Stop.
	/// </summary>
	class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuExit;
		private System.Windows.Forms.MenuItem menuAbout;
		internal System.Windows.Forms.TextBox tbPort;
		internal System.Windows.Forms.TextBox tbWWW;
		internal System.Windows.Forms.TextBox tbLogs;
		internal System.Windows.Forms.CheckBox beep;
		internal System.Windows.Forms.Button startButton;
		internal System.Windows.Forms.Button stopButton;
		internal System.Windows.Forms.Label labIps11;

		/// <summary>
		/// Main makes the form before it calls start_srv, so the settings reach Program here.
		/// </summary>
		public Form1()
		{
			InitializeComponent();
			string dir = Path.GetDirectoryName(typeof(Form1).Assembly.Location);
			// Setting Text fires the TextChanged handlers, so these assignments also store the
			// port, www and logs values in Program.
			this.tbPort.Text = Program.port.ToString();
			this.tbWWW.Text = Path.Combine(dir, "www");
			this.tbLogs.Text = Path.Combine(dir, "logs");
		}

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuExit = new System.Windows.Forms.MenuItem();
			this.menuAbout = new System.Windows.Forms.MenuItem();
			this.tbPort = new System.Windows.Forms.TextBox();
			this.tbWWW = new System.Windows.Forms.TextBox();
			this.tbLogs = new System.Windows.Forms.TextBox();
			this.beep = new System.Windows.Forms.CheckBox();
			this.startButton = new System.Windows.Forms.Button();
			this.stopButton = new System.Windows.Forms.Button();
			this.labIps11 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.mainMenu1.MenuItems.Add(this.menuExit);
			this.mainMenu1.MenuItems.Add(this.menuAbout);
			this.menuExit.Text = "Exit";
			this.menuExit.Click += new System.EventHandler(Program.exit_srv);
			this.menuAbout.Text = "About";
			this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
			this.Controls.Add(new Label { Text = "Port", Location = new Point(5, 10), Size = new Size(60, 20) });
			this.Controls.Add(new Label { Text = "WWW", Location = new Point(5, 38), Size = new Size(60, 20) });
			this.Controls.Add(new Label { Text = "Logs", Location = new Point(5, 66), Size = new Size(60, 20) });
			this.tbPort.Location = new Point(70, 8);
			this.tbPort.Size = new Size(165, 21);
			this.tbPort.TextChanged += new System.EventHandler(this.tbPort_TextChanged);
			this.tbWWW.Location = new Point(70, 36);
			this.tbWWW.Size = new Size(165, 21);
			this.tbWWW.TextChanged += new System.EventHandler(this.tbWWW_TextChanged);
			this.tbLogs.Location = new Point(70, 64);
			this.tbLogs.Size = new Size(165, 21);
			this.tbLogs.TextChanged += new System.EventHandler(this.tbLogs_TextChanged);
			this.beep.Location = new Point(5, 94);
			this.beep.Size = new Size(100, 20);
			this.beep.Text = "Beep";
			this.beep.CheckedChanged += new System.EventHandler(this.beep_CheckedChanged);
			this.startButton.Location = new Point(5, 122);
			this.startButton.Size = new Size(110, 25);
			this.startButton.Text = "Start";
			this.startButton.Click += new System.EventHandler(Program.start_srv);
			this.stopButton.Enabled = false;
			this.stopButton.Location = new Point(125, 122);
			this.stopButton.Size = new Size(110, 25);
			this.stopButton.Text = "Stop";
			this.stopButton.Click += new System.EventHandler(Program.stop_srv);
			this.labIps11.Location = new Point(5, 155);
			this.labIps11.Size = new Size(230, 20);
			this.Controls.Add(this.tbPort);
			this.Controls.Add(this.tbWWW);
			this.Controls.Add(this.tbLogs);
			this.Controls.Add(this.beep);
			this.Controls.Add(this.startButton);
			this.Controls.Add(this.stopButton);
			this.Controls.Add(this.labIps11);
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new Size(240, 268);
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.Text = "WebServer";
			this.ResumeLayout(false);
		}

		void tbPort_TextChanged(object sender, System.EventArgs e)
		{
			int port;
			// Text that doesn't parse, such as "80x", leaves the last valid port in Program.
			if (int.TryParse(this.tbPort.Text, out port))
			{
				Program.port = port;
			}
		}
		void tbWWW_TextChanged(object sender, System.EventArgs e)
		{
			Program.wwwroot = this.tbWWW.Text;
		}
		void tbLogs_TextChanged(object sender, System.EventArgs e)
		{
			Program.logs = this.tbLogs.Text;
		}
		void beep_CheckedChanged(object sender, System.EventArgs e)
		{
			// HTTPServer beeps only when this is exactly "1".
			Program.beep = this.beep.Checked ? "1" : "0";
		}
		void menuAbout_Click(object sender, System.EventArgs e)
		{
			using (MobileWHOIS.FormAbout about = new MobileWHOIS.FormAbout())
			{
				about.ShowDialog();
			}
		}
	}
}
