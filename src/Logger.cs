using log4net;

namespace Acolhe_bioregistration {
/// <summary>
/// Logging by tag, handed on to log4net, so every message lands in log.txt (see Program).
/// </summary>
public static class Logger {
	public static void log(string tag, string message) {
		LogManager.GetLogger(tag).Info(message);
	}
}
}
