using System;
using System.Drawing;
using System.Windows.Forms;

namespace MobileWHOIS
{
	/// <summary>
	/// Description of FormAbout.
	/// </summary>
	class FormAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;

		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Labels are added before InitializeComponent runs. Each is 240 wide, matching the
		/// 240-pixel client width, so TopCenter alignment centers the text in the window.
		/// </summary>
		public FormAbout()
		{
			Label l = new Label();
			// Rows start 30 pixels apart, equal to the label height, so they stack without gaps:
			// 20, 50, 80, 110, 140.
			l.Top = 20;
			l.Text = "Pocket WebServer";
			l.Font = new System.Drawing.Font(FontFamily.GenericSerif, 8F, FontStyle.Bold);
			l.Size = new Size(240,30);
			l.TextAlign = ContentAlignment.TopCenter;
			
			Label l1 = new Label();
			l1.Top = 50;
			l1.Text = "Version 0.1 beta";
			l1.Font = new System.Drawing.Font(FontFamily.GenericSerif, 8F, FontStyle.Regular);
			l1.Size = new Size(240,30);
			l1.TextAlign = ContentAlignment.TopCenter;
			
			Label l2 = new Label();
			l2.Top = 80;
			l2.Text = "Copyright © 2009, Norvemex Systems";
			l2.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8F, FontStyle.Regular);
			l2.Size = new Size(240,30);
			l2.TextAlign = ContentAlignment.TopCenter;			
			
			Label l3 = new Label();
			l3.Top = 110;
			l3.Text = "Support: support@pocketserver.example";
			l3.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8F, FontStyle.Regular);
			l3.Size = new Size(240,30);
			l3.TextAlign = ContentAlignment.TopCenter;
			
			Label l4 = new Label();
			l4.Top = 140;
			l4.Text = "HomePage: www.pocketserver.example";
			l4.Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 8F, FontStyle.Regular);
			l4.Size = new Size(240,30);
			l4.TextAlign = ContentAlignment.TopCenter;
			
			
			this.Controls.Add(l);
			this.Controls.Add(l1);
			this.Controls.Add(l2);
			this.Controls.Add(l4);
			this.Controls.Add(l3);
			

			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		
		#region Windows Forms Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "OK";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// FormAbout
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.Name = "About";
			this.Text = "WebServer";
			this.Load += new System.EventHandler(this.FormAbout_Load);
			this.ResumeLayout(false);
			
		}
		#endregion
		
		void menuItem1_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		void FormAbout_Load(object sender, System.EventArgs e)
		{
			
		}
	}
}
