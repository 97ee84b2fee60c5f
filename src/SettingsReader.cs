using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace Acolhe_bioregistration {
/// <summary>
/// Where the program keeps its files, who is logged in and the server's addresses.
/// </summary>
public static class SettingsReader {
	/// <summary>
	/// The server's RSA public key (XML), which encrypts every record before it is stored.
	/// </summary>
	public const string PublicKey = "<RSAKeyValue><Modulus>obbx1iySY5/sa8MOOY1C03YGD+GNgvqSLWoU7FjOJJY0mIf2eIgWKSLtTrdJTwIwy73yGcmIHbBPw+rhyDDmzxl/+lY06UOxoiCivzipfqo/cuFckS/FsmDs3quEm7FqtKLfYjlM3o6z2WfG0Ge/E3gJRrn9E1mt0V39ZQTC3Z7p4ASdFV3HPgDnuIz9krTfoxU4VqwslbKOf7r7gh7X/pL0Xm+oFENTSy00RKosVwGI6nNou3tldTAx7CtdgaTRTDXB1Iu82MaS+gCIrNA4kBILXNEGHF87wlOD9APRw5j1nGXGkSskVJXSbYicH04w487ckrymGhtebQcNr1pXD+uEXiNSVQmtKv7ScsXW8sISxpKPWayzrW5aF3+a6rSZgOB9+dN62z+zDbDSvQo6GycBwhoZ9NBcwy47mjKQcn8SmYlqjzwyA2baHev3WeGAuj8JGdcd0o3qKWRAYcxc4PqPc34unFRHYLerI9yVAUM5Ynp2u6DRcPJeIZ3uDmE+sX1tvMhYoJOkjC12Fqu3TDe3UbEeQ+VmM76JMDP8fg16++KR+Xn+dXzNZV1jAPVnih4dbstFKlcLwS3eZuvFedrtKQ0CQ9DNAUw6tfaLGlHMr7lOkgA/cqn5sYy9deN7VtOryE5kR4UKKyTezN6BABjQaF7wmPUEKoR27jEhJaqMgblXcuGEB5+uOW+q1bHX14jlzydW+kwNs7FgjZ1e+hvMP5nvvKtO9OevOcwMpJsqVTOpWnMnS+zc/LpY3fH2OvjqChGilrc7TtNzlmODpeczjGSVb87Wd1YNGZKf56hqMuffEcDsMu0q3zMzPerbTPEehGJnj4N4Q7j7jwobXGzm+ARJO6Af5MWnbiqvEwb/OM0Y3VcXNXCdZD3dqHb/lDCQWzHGu6NW7Hvh5i8bEGZbCS+wtsBfeYhMpep/rWHT1j2ZD7V4rUWh8Bojh13J4UbHSoEmdLd+rg3+uxuZXLNwin+woFoxn1XHsfgq5FroYbohmooffpIPKXa14GLzhGWiHLTFse6UBCDuW2K12f1RMBi5nIop2w1Yrv7fWGMzn2eEmjolI9eHVYZOH9t9XEugXmAzNldaiFft4z1dyUmedaWfab3udvbtvOo0GUSU4HIUuwQmFpnu07bx9XF5elTbHmQqmGsY+2kXDurzOwId2mCQ6JVkoUuc1wfjOLHUoGkFbBF+GxQ+vd44Pm4b94dSt1YBh/D+1tDZBJu3AD0wNp9VMGkBUrkLSnBRVtG78GsjjP9gR27bgbe8vJ5oVEPYWTWqleBb78qo41WTxfJQXg9jBW9DkivqOtc5qERVbEAE+xK8EMlmxSjeOF3bSaCt95gE/8NarjB0k5wQFw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

	/// <summary>
	/// Holds the session cookie of the login; every request to the server sends it.
	/// </summary>
	public static readonly CookieContainer CookieContainer = new CookieContainer();

	/// <summary>
	/// Records waiting to be sent lie directly in Directory (earlier versions) or DataDirectory.
	/// </summary>
	public static string Directory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Acolhe_bioregistration");
	public static string DataDirectory => Path.Combine(Directory, "data");
	public static string LogDirectory => Path.Combine(Directory, "log");

	/// <summary>
	/// The records waiting to be sent, in DataDirectory and Directory; a missing folder has none.
	/// </summary>
	public static IEnumerable<string> WaitingRecords => new[] {DataDirectory, Directory}
		.Where(System.IO.Directory.Exists).SelectMany(System.IO.Directory.EnumerateFiles);

	/// <summary>
	/// The técnico's code, and the password hash (senhaCriptografado) once the login succeeded.
	/// </summary>
	public static string Username { get; set; }
	public static string Password { get; set; }

	public static string Hostname {
		get {
			var hostname = Properties.Settings.Default["hostname"] as string;
			return string.IsNullOrEmpty(hostname) ? Strings.HostnameDefault : hostname;
		}
	}

	public static string UrlLogin => Hostname + "biometria/login";
	public static string UrlSyncdown => Hostname + "biometria/syncdown";
	public static string UrlThreshold => Hostname + "biometria/threshold";
	public static string UrlSyncup => Hostname + "biometria/syncup";
	public static string UrlSyncupTecnico => Hostname + "biometria/syncup/tecnico";
	public static string UrlSyncupLog => Hostname + "biometria/log";
	public static string UrlSyncTimechanges => Hostname + "biometria/mudancas";
	public static string UrlDesligar => Hostname + "biometria/desligar";

	public static void InitializeDefaults() {
		System.IO.Directory.CreateDirectory(DataDirectory);
		System.IO.Directory.CreateDirectory(LogDirectory);
		Username = Properties.Settings.Default["username"] as string;
	}
}
}
