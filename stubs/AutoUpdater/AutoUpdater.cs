// Stand-in for AutoUpdater.NET, which NuGet does not serve here. Only the members the program
// calls. Start(url) fetches the update XML (<item><version/><url/></item>) in the background and
// offers the download when its version is newer than the program's; any failure is silent.
using System;
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace AutoUpdaterDotNET {
	public enum RemindLaterFormat {
		Minutes,
		Hours,
		Days
	}

	public static class AutoUpdater {
		public static bool LetUserSelectRemindLater { get; set; }
		public static RemindLaterFormat RemindLaterTimeSpan { get; set; }
		public static int RemindLaterAt { get; set; }

		public static void Start(string url) {
			new Thread(() => Check(url)) {IsBackground = true}.Start();
		}

		private static void Check(string url) {
			try {
				var xml = new XmlDocument();
				using(var client = new WebClient())
					xml.LoadXml(client.DownloadString(url));
				var version = new Version(xml.SelectSingleNode("//item/version").InnerText.Trim());
				var download = xml.SelectSingleNode("//item/url").InnerText.Trim();
				if(version <= (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version)
					return;
				if(MessageBox.Show($"Uma nova versão ({version}) está disponível.\nDeseja baixar agora?", "Atualização",
					   MessageBoxButtons.YesNo) == DialogResult.Yes)
					Process.Start(download);
			} catch(Exception) {
				// No update offered when the XML cannot be fetched or read.
			}
		}
	}
}
