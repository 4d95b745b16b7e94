using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace HTTPServer.Properties {
	[DebuggerNonUserCode]
	internal class Resources {
		private static ResourceManager resourceMan;
		private static CultureInfo resourceCulture;
		internal Resources() {
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager {
			get {
				if(object.ReferenceEquals(Resources.resourceMan,null)) {
					Resources.resourceMan=new ResourceManager("HTTPServer.Properties.Resources",typeof(Resources).Assembly);
				}
				return Resources.resourceMan;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture {
			get {
				return Resources.resourceCulture;
			}
			set {
				Resources.resourceCulture=value;
			}
		}
	}
}
