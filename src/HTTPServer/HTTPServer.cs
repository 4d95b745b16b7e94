using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SmartDeviceProject2 {
	class HTTPServer : FileSystem {
		public string wwwroot;
		public string logs;
		public string ip;
		public int port;
		public TcpListener myList;

		/// <summary>
		/// Answers one connection at a time until myList is stopped; a listener that can't bind
		/// ends here too, since an exception leaving the thread would end the program.
		/// </summary>
		public void server() {
			try {
				myList=new TcpListener(IPAddress.Parse(ip),port);
				myList.Start();
				while(true) {
					Socket client=myList.AcceptSocket();
					try {
						StreamReader sr=new StreamReader(new NetworkStream(client));
						string line=sr.ReadLine(),header;
						// The headers are read to their end so that closing the socket doesn't reset the
						// answer.
						while((header=sr.ReadLine())!=null && header!="") { }
						string file=Path.Combine(wwwroot,Uri.UnescapeDataString(line.Split(' ')[1].Split('?')[0]).TrimStart('/'));
						if(Directory.Exists(file)) { file=Path.Combine(file,"index.html"); }
						byte[] body=ReadFile(file);
						string status="200 OK",type;
						switch(Path.GetExtension(file).ToLower()) {
							case ".html": case ".htm": type="text/html"; break;
							case ".txt": type="text/plain"; break;
							case ".css": type="text/css"; break;
							case ".js": type="application/javascript"; break;
							case ".gif": type="image/gif"; break;
							case ".jpg": case ".jpeg": type="image/jpeg"; break;
							case ".png": type="image/png"; break;
							default: type="application/octet-stream"; break;
						}
						if(body==null) {
							status="404 Not Found";
							type="text/plain";
							body=Encoding.ASCII.GetBytes("404 Not Found");
						}
						client.Send(Encoding.ASCII.GetBytes("HTTP/1.1 "+status+"\r\nContent-Type: "+type+"\r\nContent-Length: "+body.Length+"\r\nConnection: close\r\n\r\n"));
						client.Send(body);
						writefileA(Path.Combine(logs,"access.log"),Encoding.UTF8.GetBytes(new SystemTime(DateTime.Now).ToString()+" "+((IPEndPoint)client.RemoteEndPoint).Address+" "+line+" "+status.Substring(0,3)+"\r\n"));
						if(Program.beep=="1") { System.Media.SystemSounds.Beep.Play(); }
					} catch {
						// A client that breaks off mid-request leaves the listener running.
					} finally {
						client.Close();
					}
				}
			} catch {
			}
		}

		public bool writefile(string fileName,byte[] line) {
			try {
				Directory.CreateDirectory(Path.GetDirectoryName(fileName));
				File.WriteAllBytes(fileName,line);
				return true;
			} catch {
				return false;
			}
		}

		public bool writefileA(string fileName,byte[] line) {
			// Listeners on several threads append to the same access.log.
			lock(typeof(HTTPServer)) {
				try {
					Directory.CreateDirectory(Path.GetDirectoryName(fileName));
					using(FileStream fs=new FileStream(fileName,FileMode.Append)) {
						fs.Write(line,0,line.Length);
					}
					return true;
				} catch {
					return false;
				}
			}
		}

		public byte[] ReadFile(string filePath) {
			try {
				return File.ReadAllBytes(filePath);
			} catch {
				return null;
			}
		}
	}
}
