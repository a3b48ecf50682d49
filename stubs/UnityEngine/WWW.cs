// Stand-in for UnityEngine.WWW and WWWForm: real HTTP requests with HttpClient, run in the background
// while frames go on. A form's fields go as an application/x-www-form-urlencoded body (UTF-8, name=value
// pairs joined by '&'); every entry of the headers Hashtable goes as a request header, as the engine does
// (so the game's "enctype" entry arrives as a header and does not change the body).
using System;
using System.Collections;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (body.Length > 0) body.Append('&');
			body.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value ?? string.Empty));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		// A new table each time, holding the body's content type.
		public Hashtable headers
		{
			get
			{
				Hashtable h = new Hashtable();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		static int pendingCount;

		// Requests started and not finished (Engine.RunUntil waits in real time while there are any).
		internal static int pending { get { return Volatile.Read(ref pendingCount); } }

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		byte[] responseBytes = new byte[0];
		string responseError;
		Texture2D responseTexture;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
		{
		}

		// A POST of postData with the given headers; a GET when postData is null.
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			Interlocked.Increment(ref pendingCount);
			HttpRequestMessage request;
			try
			{
				request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null) request.Content = new ByteArrayContent(postData);
				if (headers != null)
				{
					foreach (DictionaryEntry e in headers)
					{
						string name = Convert.ToString(e.Key), value = Convert.ToString(e.Value);
						if (!request.Headers.TryAddWithoutValidation(name, value) && request.Content != null)
						{
							request.Content.Headers.Remove(name);
							request.Content.Headers.TryAddWithoutValidation(name, value);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Finish(null, ex.Message);
				return;
			}
			Task.Run(() => Send(request));
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (request)
				using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token).ConfigureAwait(false))
				{
					byte[] bytes = await response.Content.ReadAsByteArrayAsync(cancel.Token).ConfigureAwait(false);
					string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
					Finish(bytes, error);
				}
			}
			catch (OperationCanceledException)
			{
				Finish(null, "aborted");
			}
			catch (Exception ex)
			{
				Finish(null, ex.InnerException != null ? ex.InnerException.Message : ex.Message);
			}
		}

		void Finish(byte[] bytes, string error)
		{
			if (done) return;
			responseBytes = bytes ?? new byte[0];
			responseError = error;
			done = true;
			Interlocked.Decrement(ref pendingCount);
		}

		public bool isDone { get { return done; } }

		// Null on success; the failure or the HTTP status otherwise.
		public string error { get { return done ? responseError : null; } }

		public byte[] bytes { get { return done ? responseBytes : new byte[0]; } }

		// The body as UTF-8 text, without a byte order mark.
		public string text
		{
			get
			{
				if (!done) return string.Empty;
				byte[] b = responseBytes;
				int start = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, start, b.Length - start);
			}
		}

		// A blank texture the size of the downloaded image (1x1 when the bytes are no PNG or JPEG).
		public Texture2D texture
		{
			get
			{
				if (responseTexture == null)
				{
					int w, h;
					if (!ImageSize.Read(bytes, out w, out h)) { w = 1; h = 1; }
					responseTexture = new Texture2D(w, h);
				}
				return responseTexture;
			}
		}

		// Stops a request still running.
		public void Dispose()
		{
			if (!done) cancel.Cancel();
		}
	}

	// Reads the pixel size from PNG and JPEG headers.
	internal static class ImageSize
	{
		internal static bool Read(byte[] b, out int width, out int height)
		{
			width = 0;
			height = 0;
			if (b == null) return false;
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
			{
				width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
				height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
				return width > 0 && height > 0;
			}
			if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < b.Length)
				{
					if (b[i] != 0xFF) { i++; continue; }
					byte marker = b[i + 1];
					int length = (b[i + 2] << 8) | b[i + 3];
					// Start-of-frame markers hold the size.
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = (b[i + 5] << 8) | b[i + 6];
						width = (b[i + 7] << 8) | b[i + 8];
						return width > 0 && height > 0;
					}
					i += 2 + length;
				}
			}
			return false;
		}
	}
}
