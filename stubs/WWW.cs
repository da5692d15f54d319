// Stand-in for Unity's WWW and WWWForm: the engine cannot be had here. The request runs over
// HttpClient in the background while frames run; isDone turns true when it has ended.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient Client = new HttpClient();

		private byte[] _bytes;
		private AssetBundle _assetBundle;
		private volatile bool _isDone;

		public readonly string url;

		/// <summary>Set when the request failed or the answer was not 2xx: the status code and reason, or the failure's message.</summary>
		public string error { get; private set; }

		public WWW(string url) : this(url, (HttpContent)null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.Fields))
		{
		}

		public WWW(string url, byte[] postData) : this(url, new ByteArrayContent(postData))
		{
		}

		private WWW(string url, HttpContent content)
		{
			this.url = url;
			Task.Run(() => Send(content));
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

		private async Task Send(HttpContent content)
		{
			try
			{
				using HttpResponseMessage response = content == null ? await Client.GetAsync(url) : await Client.PostAsync(url, content);
				_bytes = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			_isDone = true;
		}

		public bool isDone => _isDone;
		public byte[] bytes => _bytes ?? new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);

		public AssetBundle assetBundle
		{
			get
			{
				if (_assetBundle == null && _isDone && error == null)
					_assetBundle = new AssetBundle(_bytes);
				return _assetBundle;
			}
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) => Fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}
}
