using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Acolhe_bioregistration {
public static class FormUpload {
	public class FileParameter {
		public byte[] File { get; }

		public FileParameter(byte[] file) {
			File = file;
		}
	}

	/// <summary>
	/// Posts the parameters as multipart/form-data, with the session's cookies, and returns the
	/// body of the answer. A FileParameter goes as a file, any other value as its text. Throws
	/// WebException when the server can't be reached or answers an error status.
	/// </summary>
	public static string MultipartFormDataPost(string url, string userAgent, Dictionary<string, object> parameters) {
		string boundary = "----" + Guid.NewGuid().ToString("N");
		var body = new MemoryStream();
		foreach(KeyValuePair<string, object> parameter in parameters) {
			var file = parameter.Value as FileParameter;
			Write(body, $"--{boundary}\r\nContent-Disposition: form-data; name=\"{parameter.Key}\"");
			Write(body, file != null ? "; filename=\"file\"\r\nContent-Type: application/octet-stream\r\n\r\n" : "\r\n\r\n");
			if(file != null)
				body.Write(file.File, 0, file.File.Length);
			else
				Write(body, Convert.ToString(parameter.Value));
			Write(body, "\r\n");
		}
		Write(body, $"--{boundary}--\r\n");

		var request = (HttpWebRequest) WebRequest.Create(url);
		request.Method = "POST";
		request.ContentType = "multipart/form-data; boundary=" + boundary;
		request.UserAgent = userAgent;
		request.CookieContainer = SettingsReader.CookieContainer;
		request.ContentLength = body.Length;
		using(Stream stream = request.GetRequestStream())
			body.WriteTo(stream);
		using(WebResponse response = request.GetResponse())
		using(var reader = new StreamReader(response.GetResponseStream()))
			return reader.ReadToEnd();
	}

	private static void Write(Stream stream, string text) {
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		stream.Write(bytes, 0, bytes.Length);
	}
}
}
