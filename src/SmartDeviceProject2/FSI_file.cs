/*
 * Starts a small HTTP server on Windows CE, running one HTTPServer on its own thread for each
 * address it can listen on, all sharing the configured port, web root and log path. Main checks
 * the platform, creates Form1 and starts the servers right away if WebClient_Whois reports a
 * connection. start_srv fills the static thrd and server arrays, and stop_srv later walks them in
 * step by index, so stop_srv does nothing until a start has run. The external address comes from a
 * remote service queried through WebClient_Whois.
 */
using System;
using System.Net;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using SmartDeviceProject2;

namespace SmartDeviceProject2 {
	public interface FileSystem {
		bool writefile(string fileName,byte[] line);
		bool writefileA(string fileName,byte[] line);
		byte[] ReadFile(string filePath);
	}

	public struct SystemTime {
		public short wYear;
		public short wMonth;
		public short wDayOfWeek;
		public short wDay;
		public short wHour;
		public short wMinute;
		public short wSecond;
		public short wMilliseconds;

		public SystemTime(DateTime now) {
			wYear=(short)now.Year;
			wMonth=(short)now.Month;
			wDayOfWeek=(short)now.DayOfWeek;
			wDay=(short)now.Day;
			wHour=(short)now.Hour;
			wMinute=(short)now.Minute;
			wSecond=(short)now.Second;
			wMilliseconds=(short)now.Millisecond;
		}

		/// <summary>
		/// Gives day.month.year:hour:minute:second with no zero padding, and leaves out
		/// milliseconds and the weekday.
		/// </summary>
		public override string ToString() {
			return string.Format("{0}.{1}.{2}:{3}:{4}:{5}",
								   wDay,wMonth,wYear,wHour,wMinute,wSecond);
		}
	}

	static class Program {
		private static Thread[] thrd;
		private static HTTPServer[] server;
		public static int port=8001;
		public static string wwwroot;
		public static string logs;
		public static string beep;
		public static string all_ip;
		public static bool silent;
		static Form1 form1;

		[DllImport("coredll.dll")]
		public static extern IntPtr SetCursor(IntPtr hCursor);

		/// <summary>
		/// Joins every address DNS returns for the local host name with ", ", and turns any DNS
		/// failure into an empty string instead of an exception.
		/// </summary>
		public static string ips {
			get {
				string result,HostName;
				IPHostEntry iphe;
				try {
					result="";
					HostName=Dns.GetHostName();
					iphe=Dns.GetHostEntry(HostName);
					foreach(IPAddress ipa in iphe.AddressList) {
						if(result!="") { result+=", "; }
						result+=ipa;
					}
					return result;
				}
				catch {
					return "";
				}
			}
		}

		public static string PCName {
			get {
				try {
					return Dns.GetHostName();
				} catch {
					return "";
				}
			}
		}

		/// <summary>
		/// Returns "" when there is no connection. Otherwise it builds newline-separated header
		/// lines, adding the OS version only if it could be read and the host name only if it is
		/// non-empty and not "Pocket_PC", then passes them with the request URL.
		/// </summary>
		public static string get_ext_ip {
			get {
				if(!WebClient_Whois.state) {
					return "";
				}
				string MyHeader="WhoisMobile";
				MyHeader+="\nHost: ipservice.example";
				string OSVer="";
				try {
					OSVer=Environment.OSVersion.Version.ToString();
				} catch {
				}
				if(OSVer!="") { MyHeader+="\nUA-OS: Windows CE (Pocket PC) - Version "+OSVer; }
				MyHeader+="\nX_Forwarded_For: "+ips;
				if(PCName!="" && PCName!="Pocket_PC") { MyHeader+="\nHostname: "+PCName; }
				return WebClient_Whois.DownloadData("http://203.0.113.10/ip-server.php",MyHeader);
			}
		}

		public static void start_srv(Object who,EventArgs e) {
			if(!WebClient_Whois.state) {
				MessageBox.Show("Необходимо подключение к сети.");
				return;
			}
			form1.startButton.Enabled=false;
			form1.stopButton.Enabled=false;
			form1.tbPort.Enabled=false;
			form1.tbWWW.Enabled=false;
			form1.tbLogs.Enabled=false;
			form1.beep.Enabled=false;
			all_ip="";
			string HostName=Dns.GetHostName();
			IPHostEntry iphe=Dns.GetHostEntry(HostName);

			// Sizes the arrays for the local addresses plus two slots, one for loopback and one
			// for the external address. If no external server starts, the last slot stays null,
			// which stop_srv allows for with its null checks.
			int cnt_svc=iphe.AddressList.Length+2;
			ThreadStart[] tstart=new ThreadStart[cnt_svc]; thrd=new Thread[cnt_svc];
			server=new HTTPServer[cnt_svc];
			int ii=0;
			server[ii]=new HTTPServer();
			server[ii].wwwroot=wwwroot;
			server[ii].logs=logs;
			server[ii].port=port;
			tstart[ii]=new ThreadStart(server[ii].server);
			string loopback="127.0.0.1";
			thrd[ii]=new Thread(tstart[ii]);
			server[ii].ip=loopback;
			thrd[ii].Name="HTTPServer - "+loopback;
			thrd[ii].Start(); ii++;
			if(WebClient_Whois.state) {
				string external_address=get_ext_ip;
				// A null or empty reply, or one containing "<!>", means no usable external
				// address, so no server is started for it.
				if(external_address!=null && external_address!="" && external_address.IndexOf("<!>")==-1) {
					server[ii]=new HTTPServer();
					server[ii].wwwroot=wwwroot;
					server[ii].logs=logs;
					server[ii].port=port;
					tstart[ii]=new ThreadStart(server[ii].server);
					thrd[ii]=new Thread(tstart[ii]);
					server[ii].ip=external_address;
					thrd[ii].Name="HTTPServer - "+external_address;
					thrd[ii].Start(); ii++;
				}
			}
			foreach(IPAddress ipa in iphe.AddressList) {
				server[ii]=new HTTPServer();
				server[ii].wwwroot=wwwroot;
				server[ii].logs=logs;
				server[ii].port=port;
				tstart[ii]=new ThreadStart(server[ii].server);
				thrd[ii]=new Thread(tstart[ii]);
				server[ii].ip=ipa.ToString();
				string address=ipa.ToString();
				if(address!="127.0.0.1" && address.IndexOf(":")==-1) {
					all_ip=address;
				}
				thrd[ii].Name="HTTPServer - "+ipa;
				thrd[ii].Start(); ii++;
			}
			form1.stopButton.Enabled=true;
			if(form1.labIps11!=null) {
				form1.labIps11.ForeColor=System.Drawing.Color.Blue;
				form1.labIps11.Font=new System.Drawing.Font(System.Drawing.FontFamily.GenericSerif,8F,System.Drawing.FontStyle.Underline);
				form1.labIps11.Text=all_ip;
			}

		}

		public static void stop_srv(Object who,EventArgs e) {
			// If no start has run, the arrays are null and there is nothing to stop.
			if(thrd==null) { return; }
			form1.stopButton.Enabled=false;
			int cnt=0;
			foreach(Thread xth in thrd) {
				// server and thrd share the same index, so each server's listener is stopped
				// before its thread is aborted.
				if(server[cnt]!=null && server[cnt].myList!=null) {
					server[cnt].myList.Stop();
				}
				if(xth!=null) { xth.Abort(); }
				cnt++;
			}
			form1.tbPort.Enabled=true;
			form1.tbWWW.Enabled=true;
			form1.tbLogs.Enabled=true;
			form1.startButton.Enabled=true;
			form1.beep.Enabled=true;
		}
		public static void exit_srv(Object who,EventArgs e) {
			// The servers are stopped and their threads aborted before the application quits.
			stop_srv(null,EventArgs.Empty);
			Application.Exit();
		}

		public static void hide_wait_cursor() {
			Program.SetCursor(IntPtr.Zero);
		}

		[MTAThread]
		static void Main(string[] args) {
			// Compares the platform's enum name as a string, so only WinCE passes.
			if(Environment.OSVersion.Platform.ToString()!="WinCE") {
				MessageBox.Show("This program cannot be run in Windows NT."+
						  (char)13+(char)10+"Please run in Pocket PC 2003 SE or later."+
						  (char)13+(char)10+(char)13+(char)10+"(C) Vendor Systems"+
						  (char)13+(char)10+"Visit:  http://vendor.example/");
				return;
			}
			form1=new Form1();
			// Servers start before any UI appears. With "/silent", Application.Run is never
			// called, so Main only hides the wait cursor and returns.
			if(WebClient_Whois.state) { start_srv(null,EventArgs.Empty); }
			if(args.Length!=0 && args[0]=="/silent") {
				Program.hide_wait_cursor();
				silent=true;
			} else {
				Application.Run(form1);
			}
		}

	}
}
