// Stand-in for the game's server: reads the POST body the game's WWW/WWWForm sends
// (application/x-www-form-urlencoded or multipart/form-data).
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace GameServer {
	public static class FormParser {
		public static void Parse(string contentType, byte[] body, Dictionary<string, string> form) {
			string text = Encoding.UTF8.GetString(body);
			string boundary = null;
			if (contentType != null && contentType.Contains("multipart/form-data")) {
				int b = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
				if (b >= 0) boundary = contentType.Substring(b + 9).Trim('"', ' ');
			}
			// A multipart body without its header still starts with its boundary line.
			if (boundary == null && text.StartsWith("--")) boundary = text.Substring(2, text.IndexOf("\r\n") - 2);
			if (boundary != null) ParseMultipart(text, boundary, form);
			else ParseUrlEncoded(text, form);
		}

		static void ParseUrlEncoded(string text, Dictionary<string, string> form) {
			foreach (string pair in text.Split('&')) {
				if (pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				form[key] = eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}

		static void ParseMultipart(string text, string boundary, Dictionary<string, string> form) {
			foreach (string part in text.Split("--" + boundary)) {
				int headEnd = part.IndexOf("\r\n\r\n");
				if (headEnd < 0) continue;
				string head = part.Substring(0, headEnd);
				int n = head.IndexOf("name=\"");
				if (n < 0) continue;
				string name = head.Substring(n + 6, head.IndexOf('"', n + 6) - n - 6);
				string value = part.Substring(headEnd + 4);
				if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
				form[name] = value;
			}
		}
	}
}
