// Stand-in for the Unity engine (UnityEngine.WWW): file paths and file:// URLs read from disk, http(s) through HttpClient; bundles from the asset server folder.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW : CustomYieldInstruction, IDisposable {
		static readonly HttpClient client = new HttpClient();

		readonly string _url;
		byte[] _bytes;
		string _error;
		bool done;
		Task<HttpResponseMessage> request;
		Task<byte[]> body;
		CancellationTokenSource cancel;
		AssetBundle bundle;
		int openFrame = -1;

		public WWW(string url) {
			_url = url;
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) {
				cancel = new CancellationTokenSource();
				request = client.GetAsync(url, cancel.Token);
				return;
			}
			string path = LocalPath(url);
			if (File.Exists(path)) _bytes = File.ReadAllBytes(path);
			else _error = "Couldn't open file " + path;
			done = true;
		}

		WWW(string url, AssetBundle bundle, string error) {
			_url = url;
			this.bundle = bundle;
			_error = error;
			// A bundle found is opened over the next frame: until then it is all read (progress 1) but not done.
			if (bundle != null) openFrame = Time.frameCount + 1;
			done = bundle == null;
		}

		/// <summary>A path for a file:// URL, or for jar:file://apk!/entry the same entry under the apk folder.</summary>
		static string LocalPath(string url) {
			if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase)) return url.Substring(11).Replace("!/", "/");
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return url.Substring(7);
			return url;
		}

		/// <summary>The bundle at file://&lt;root&gt;/Android/&lt;name&gt; is the folder &lt;root&gt;/Android/&lt;name&gt;; the version is recorded in Caching.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) {
			string folder = LocalPath(url);
			if (!Directory.Exists(folder)) return new WWW(url, null, "Cannot load AssetBundle from " + url);
			Caching.versions[url] = version;
			return new WWW(url, new AssetBundle(folder), null);
		}

		public string url { get { return _url; } }

		public bool isDone {
			get {
				if (!done && request != null) Finish();
				if (!done && openFrame >= 0 && Time.frameCount >= openFrame) done = true;
				return done;
			}
		}

		public override bool keepWaiting { get { return !isDone; } }

		public float progress { get { return isDone || openFrame >= 0 ? 1f : 0f; } }

		public string error {
			get { return isDone ? _error : null; }
		}

		public byte[] bytes {
			get { return isDone && _bytes != null ? _bytes : new byte[0]; }
		}

		public string text {
			get {
				byte[] b = bytes;
				int bom = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, bom, b.Length - bom);
			}
		}

		public AssetBundle assetBundle { get { return bundle; } }

		void Finish() {
			if (body == null) {
				if (!request.IsCompleted) return;
				if (request.IsFaulted || request.IsCanceled) {
					_error = request.IsCanceled ? "Request aborted" : request.Exception.InnerException.Message;
					done = true;
					return;
				}
				HttpResponseMessage response = request.Result;
				if (!response.IsSuccessStatusCode) {
					_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					done = true;
					return;
				}
				body = response.Content.ReadAsByteArrayAsync(cancel.Token);
			}
			if (!body.IsCompleted) return;
			if (body.IsFaulted || body.IsCanceled) _error = body.IsCanceled ? "Request aborted" : body.Exception.InnerException.Message;
			else _bytes = body.Result;
			done = true;
		}

		public void Dispose() {
			if (cancel != null && !done) cancel.Cancel();
			_bytes = null;
		}
	}
}
