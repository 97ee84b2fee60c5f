using System;
using System.Reflection;

namespace Acolhe_bioregistration.Util {
public static class VersionUtil {
	/// <summary>
	/// The build time that AssemblyVersion("1.0.*") encodes: Build counts days since 1 January
	/// 2000 and Revision half the seconds since midnight. One day is taken off, so a clock in
	/// another time zone doesn't fail the check.
	/// </summary>
	public static DateTime BuildDate {
		get {
			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			return new DateTime(2000, 1, 1).AddDays(version.Build - 1).AddSeconds(version.Revision * 2);
		}
	}
}
}
