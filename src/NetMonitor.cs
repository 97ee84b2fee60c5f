using System.Net;
using System.Threading;

namespace Acolhe_bioregistration {
/// <summary>
/// Tells whether the server answers, checked every few seconds in the background.
/// </summary>
public static class NetMonitor {
	public static bool IsOnline { get; private set; }

	public static void Initialize() {
		new Thread(Check) {IsBackground = true, Name = "NetMonitor"}.Start();
	}

	private static void Check() {
		while(true) {
			try {
				var request = (HttpWebRequest) WebRequest.Create(SettingsReader.Hostname);
				request.Timeout = 5000;
				using(request.GetResponse())
					IsOnline = true;
			} catch(WebException e) {
				// An error status still means the server is there.
				IsOnline = e.Response != null;
				e.Response?.Close();
			}
			Thread.Sleep(3000);
		}
	}
}
}
