/*
 * Tests drive a real listener over loopback with raw HTTP requests, then check the answers and the
 * access log it wrote. Each test that serves files gets a fresh temporary folder and a port that
 * was free a moment before. Other tests check the file helpers, the time text, the form's Start
 * and Stop, the settings binding and the About layout.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MobileWHOIS;
using Xunit;

namespace SmartDeviceProject2.Tests {
	public class ProgramTests {
		/// <summary>
		/// Code page 28591 maps each byte 0 to 255 to the character with the same code, so the
		/// response bytes can be compared as text.
		/// </summary>
		static readonly Encoding Latin1=Encoding.GetEncoding(28591);

		static string TempDir() {
			return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(),Path.GetRandomFileName())).FullName;
		}

		/// <summary>
		/// Port 0 lets the system pick a port; stopping at once leaves it for the server under
		/// test.
		/// </summary>
		static int FreePort() {
			TcpListener l=new TcpListener(IPAddress.Loopback,0);
			l.Start();
			int port=((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		// The whole answer, bytes kept as Latin-1 characters; waits a little for the listener to start.
		static string Get(int port,string path) {
			// A refused connection means the listener thread isn't up yet; after 50 tries 100 ms
			// apart, the next SocketException reaches the test.
			for(int i=0;;i++) {
				try {
					using(TcpClient c=new TcpClient("127.0.0.1",port)) {
						byte[] req=Encoding.ASCII.GetBytes("GET "+path+" HTTP/1.1\r\nHost: x\r\n\r\n");
						c.GetStream().Write(req,0,req.Length);
						return new StreamReader(c.GetStream(),Latin1).ReadToEnd();
					}
				} catch(SocketException) when(i<50) {
					Thread.Sleep(100);
				}
			}
		}

		[Fact]
		public void ServerAnswersFilesFoldersAndMissingOnesAndLogsEach() {
			string root=TempDir();
			// All 256 byte values, so the body check fails if any byte passes through a text
			// encoding.
			byte[] picture=Enumerable.Range(0,256).Select(b => (byte)b).ToArray();
			File.WriteAllBytes(Path.Combine(root,"my pic.png"),picture);
			File.WriteAllText(Path.Combine(root,"index.html"),"<p>home</p>");
			HTTPServer srv=new HTTPServer { wwwroot=root,logs=Path.Combine(root,"logs"),ip="127.0.0.1",port=FreePort() };
			Thread t=new Thread(srv.server);
			t.Start();

			// The server unescapes %20 to the space in "my pic.png".
			string pic=Get(srv.port,"/my%20pic.png");
			Assert.StartsWith("HTTP/1.1 200 OK\r\n",pic);
			Assert.Contains("Content-Type: image/png\r\nContent-Length: 256\r\n",pic);
			Assert.EndsWith("\r\n\r\n"+Latin1.GetString(picture),pic);
			// The query is cut off, and the empty path maps to the root folder, so index.html is
			// served; 11 is the byte length of "<p>home</p>".
			Assert.EndsWith("Content-Type: text/html\r\nContent-Length: 11\r\nConnection: close\r\n\r\n<p>home</p>",Get(srv.port,"/?a=1"));
			// A client that leaves without a request, and a second listener that can't bind, stop nothing.
			new TcpClient("127.0.0.1",srv.port).Close();
			// Runs on this thread: srv already holds the port, so Start throws, server() catches
			// it and returns. The empty connection before it makes ReadLine give null, and that
			// failure stays inside the per-client catch.
			new HTTPServer { ip="127.0.0.1",port=srv.port }.server();
			Assert.StartsWith("HTTP/1.1 404 Not Found\r\n",Get(srv.port,"/missing.txt"));

			// Stopping the listener makes AcceptSocket throw, which ends server() and lets the
			// thread finish.
			srv.myList.Stop();
			Assert.True(t.Join(5000));
			string[] log=File.ReadAllLines(Path.Combine(root,"logs","access.log"));
			// The empty connection and the failed bind wrote no log line.
			Assert.Equal(3,log.Length);
			Assert.EndsWith(" 127.0.0.1 GET /my%20pic.png HTTP/1.1 200",log[0]);
			Assert.EndsWith(" 127.0.0.1 GET /?a=1 HTTP/1.1 200",log[1]);
			Assert.EndsWith(" 127.0.0.1 GET /missing.txt HTTP/1.1 404",log[2]);
		}

		[Fact]
		public void WritefileReplacesWritefileAAppendsReadFileGivesNullWhenMissing() {
			FileSystem fs=new HTTPServer();
			string file=Path.Combine(TempDir(),"new","f.txt");
			Assert.True(fs.writefileA(file,Encoding.ASCII.GetBytes("ab")));
			Assert.True(fs.writefileA(file,Encoding.ASCII.GetBytes("cd")));
			Assert.Equal("abcd",Encoding.ASCII.GetString(fs.ReadFile(file)));
			Assert.True(fs.writefile(file,Encoding.ASCII.GetBytes("x")));
			Assert.Equal("x",Encoding.ASCII.GetString(fs.ReadFile(file)));
			// A path that is a folder can't be written, and writefile reports false instead of
			// throwing.
			Assert.False(fs.writefile(Path.GetDirectoryName(file),new byte[1]));
			Assert.Null(fs.ReadFile(file+".none"));
		}

		[Fact]
		public void SystemTimeIsDayFirstWithoutPadding() {
			Assert.Equal("5.3.2024:14:7:9",new SystemTime(new DateTime(2024,3,5,14,7,9)).ToString());
		}

		[Fact]
		public void StartServesAndLocksTheSettingsStopUnlocksThem() {
			Form1 form=new Form1();
			// start_srv and stop_srv reach the form through Program's private form1 field, set
			// here by reflection.
			typeof(Program).GetField("form1",BindingFlags.NonPublic|BindingFlags.Static).SetValue(null,form);
			string root=TempDir();
			File.WriteAllText(Path.Combine(root,"a.txt"),"served");
			form.tbWWW.Text=root;
			form.tbLogs.Text=Path.Combine(root,"logs");
			int port=FreePort();
			form.tbPort.Text=port.ToString();
			Control[] settings={ form.startButton,form.tbPort,form.tbWWW,form.tbLogs,form.beep };

			// Stop before any Start is expected to leave the settings enabled and Stop disabled.
			Program.stop_srv(null,EventArgs.Empty);
			Assert.All(settings,c => Assert.True(c.Enabled));
			Assert.False(form.stopButton.Enabled);

			Program.start_srv(null,EventArgs.Empty);
			Assert.All(settings,c => Assert.False(c.Enabled));
			Assert.True(form.stopButton.Enabled);
			Assert.EndsWith("\r\n\r\nserved",Get(port,"/a.txt"));
			Assert.Equal(Program.all_ip,form.labIps11.Text);

			Program.stop_srv(null,EventArgs.Empty);
			Assert.All(settings,c => Assert.True(c.Enabled));
			Assert.False(form.stopButton.Enabled);
			// Once stopped nothing listens on the port, so connecting throws.
			Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1",port));
		}

		[Fact]
		public void PublicAddressComesFromTheServiceAndIsEmptyWhenItFails() {
			Assert.Equal("127.0.0.1",Program.get_ext_ip);
			Assert.Equal("",WebClient_Whois.DownloadData("http://127.0.0.1:"+FreePort()+"/","WhoisMobile"));
		}

		[Fact]
		public void TypedSettingsReachProgram() {
			Form1 form=new Form1();
			Assert.Equal(Program.port.ToString(),form.tbPort.Text);
			Assert.Equal(form.tbWWW.Text,Program.wwwroot);
			Assert.Equal(form.tbLogs.Text,Program.logs);
			form.tbPort.Text="8123";
			// "80x" doesn't parse, so the port stays 8123.
			form.tbPort.Text="80x";
			Assert.Equal(8123,Program.port);
			form.tbWWW.Text="w";
			form.tbLogs.Text="l";
			Assert.Equal("w",Program.wwwroot);
			Assert.Equal("l",Program.logs);
			form.beep.Checked=true;
			Assert.Equal("1",Program.beep);
			form.beep.Checked=false;
			Assert.Equal("0",Program.beep);
		}

		[Fact]
		public void AboutLabelsDoNotOverlap() {
			using(FormAbout about=new FormAbout()) {
				Label[] labels=about.Controls.OfType<Label>().ToArray();
				Assert.Equal(5,labels.Length);
				foreach(Label a in labels) {
					// Each label's bounds must miss every other label's.
					Assert.DoesNotContain(labels,b => b!=a && b.Bounds.IntersectsWith(a.Bounds));
				}
			}
		}
	}
}
