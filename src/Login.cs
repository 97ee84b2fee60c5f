using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace Acolhe_bioregistration {
/// <summary>
/// Asks the técnico's code and password at the start. OK logs in; when the login fails or is
/// cancelled the program runs offline, and the code still counts there.
/// </summary>
public partial class Login : Form {
	public Login(string username) {
		InitializeComponent();
		textBox_user.Text = username;
	}

	private void button_ok_Click(object sender, EventArgs e) {
		SettingsReader.Username = textBox_user.Text.Trim();
		bool ok = VerifyLogin(SettingsReader.Username, HashPassword(textBox_password.Text));
		DialogResult = ok ? DialogResult.OK : DialogResult.Abort;
	}

	/// <summary>
	/// Logs in at the server, which answers with the session cookie (kept in
	/// SettingsReader.CookieContainer). On success the code and password hash become
	/// SettingsReader's, and the hash is saved for later logins.
	/// </summary>
	public static bool VerifyLogin(string username, string password) {
		var parameters = new Dictionary<string, object> {{"usuario", username}, {"senhaCriptografado", password}};
		try {
			if(!FormUpload.MultipartFormDataPost(SettingsReader.UrlLogin, "Bio-client", parameters).Contains("REST:status:ok")) {
				Logger.log("Login", $"Login recusado para o usuario {username}");
				return false;
			}
		} catch(WebException e) {
			Logger.log("Login", "Erro no login: " + e.Message);
			return false;
		}
		SettingsReader.Username = username;
		SettingsReader.Password = password;
		Properties.Settings.Default["password"] = password;
		Properties.Settings.Default.Save();
		return true;
	}

	/// <summary>
	/// The senhaCriptografado that the server compares: SHA-256 of the password, in hex.
	/// </summary>
	private static string HashPassword(string password) {
		using(SHA256 sha = SHA256.Create())
			return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(password)).Select(b => b.ToString("x2")));
	}
}
}
