using System;

namespace Acolhe_bioregistration {
public static class FingerprintTimestamp {
	/// <summary>
	/// Now, in seconds since 1 January 1970 UTC.
	/// </summary>
	public static long Timestamp => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
}
}
