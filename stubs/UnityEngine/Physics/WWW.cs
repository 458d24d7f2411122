// Stand-in for the engine (not the engine): a web GET with the framework's HTTP client, or a local file read; a coroutine waits on it.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : YieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		byte[] data = new byte[0];
		string errorText;

		public string url { get; }
		public bool isDone => done;
		public string error => done ? errorText : null;
		public string text => done ? Encoding.UTF8.GetString(data) : "";
		protected internal override bool KeepWaiting => !isDone;

		public WWW(string url)
		{
			this.url = url;
			Task.Run(() => Fetch(url));
		}

		async Task Fetch(string address)
		{
			try
			{
				if (Uri.TryCreate(address, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
				{
					using (HttpResponseMessage response = await client.GetAsync(uri))
					{
						data = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				else
				{
					string path = uri != null && uri.IsFile ? uri.LocalPath : address;
					data = await File.ReadAllBytesAsync(path);
				}
			}
			catch (Exception e)
			{
				errorText = e.Message;
			}
			finally { done = true; }
		}
	}
}
