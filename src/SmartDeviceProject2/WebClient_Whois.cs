using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;

namespace SmartDeviceProject2 {
	static class WebClient_Whois {
		/// <summary>
		/// Whether a network interface other than loopback is up; read anew at each call.
		/// </summary>
		public static bool state {
			get {
				foreach(NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces()) {
					if(ni.OperationalStatus==OperationalStatus.Up && ni.NetworkInterfaceType!=NetworkInterfaceType.Loopback) {
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// The body of a GET of url as text, or "" when the request fails. The first line of header
		/// is the User-Agent, each further line "Name: value" a request header.
		/// </summary>
		public static string DownloadData(string url,string header) {
			try {
				HttpWebRequest req=(HttpWebRequest)WebRequest.Create(url);
				string[] lines=header.Split('\n');
				req.UserAgent=lines[0];
				for(int i=1;i<lines.Length;i++) {
					int sep=lines[i].IndexOf(": ");
					string name=lines[i].Substring(0,sep),value=lines[i].Substring(sep+2);
					if(name=="Host") { req.Host=value; } else { req.Headers[name]=value; }
				}
				using(WebResponse resp=req.GetResponse()) {
					return new StreamReader(resp.GetResponseStream()).ReadToEnd();
				}
			} catch {
				return "";
			}
		}
	}
}
