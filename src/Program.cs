using System;
using System.IO;
using System.Windows.Forms;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace Acolhe_bioregistration {
internal static class Program {
	[STAThread]
	private static void Main() {
		// Everything is logged to log.txt, which "Enviar Log" sends; the minimal lock lets it be
		// read while the program runs.
		var layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline");
		layout.ActivateOptions();
		var appender = new FileAppender {
			File = Path.Combine(SettingsReader.LogDirectory, "log.txt"),
			AppendToFile = true,
			LockingModel = new FileAppender.MinimalLock(),
			Layout = layout
		};
		appender.ActivateOptions();
		BasicConfigurator.Configure(appender);

		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		Application.Run(new UI.Form1());
	}
}
}
