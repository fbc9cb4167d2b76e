// Stand-in for UnityEngine.WWW, WWWForm, AssetBundle and Caching. WWW does real HTTP in a background task;
// GAME_SERVER (read at Player.Start) replaces scheme, host and port of every URL, keeping path and query.
// Player frames wait for requests in flight; a reply is seen (isDone) from the second frame on, and in
// the frame between, progress is 1 while isDone is still false, as a finished download being unpacked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		static readonly List<WWW> sPending = new List<WWW>();
		static string sServer;

		readonly Task mTask;
		byte[] mBytes;
		string mError;
		AssetBundle mBundle;
		Texture2D mTexture;

		internal string url { get; private set; }

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			mTask = Task.Run(() => Fetch(url, postData, headers));
			lock (sPending) sPending.Add(this);
		}

		WWW(string url, int version)
		{
			this.url = url;
			mVersionFor = version;
			mBytes = new byte[0];
			mTask = Task.CompletedTask;
			mDone = true;
		}

		/// <summary>An AssetBundle download; a bundle already cached for this version comes without network.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			if (Caching.IsVersionCached(url, version)) return new WWW(url, version);
			WWW www = new WWW(url);
			www.mVersionFor = version;
			return www;
		}

		int mVersionFor = -1;

		internal static string Redirect(string url)
		{
			if (string.IsNullOrEmpty(sServer) || !Uri.TryCreate(url, UriKind.Absolute, out Uri u)) return url;
			return sServer.TrimEnd('/') + u.PathAndQuery;
		}

		void Fetch(string original, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Redirect(original));
				if (postData != null) request.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
						if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
						{
							request.Content.Headers.Remove(h.Key);
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
				using (HttpResponseMessage response = sClient.Send(request))
				{
					byte[] body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) mError = (int)response.StatusCode + " " + response.ReasonPhrase;
					mBytes = body;
				}
			}
			catch (Exception e)
			{
				mError = e.InnerException != null ? e.Message + " " + e.InnerException.Message : e.Message;
				mBytes = new byte[0];
			}
		}

		bool mDone, mReceived;

		public bool isDone { get { return mDone; } }

		/// <summary>
		/// Progress here is only 0 or 1, depending on whether the background request has finished,
		/// unlike Unity, which reports fractional download progress.
		/// </summary>
		public float progress { get { return mTask.IsCompleted ? 1f : 0f; } }

		public string error
		{
			get { return isDone ? mError : null; }
		}

		public byte[] bytes { get { return isDone ? mBytes : null; } }

		public string text { get { return isDone && mBytes != null ? Encoding.UTF8.GetString(mBytes) : ""; } }

		public Texture2D texture
		{
			get
			{
				// Always a blank texture of the blank sprite size, whatever bytes were downloaded,
				// unlike Unity, which decodes the downloaded image data.
				if (mTexture == null) mTexture = new Texture2D(Sprite.BlankSize, Sprite.BlankSize) { name = url };
				return mTexture;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (!isDone || mError != null) return null;
				if (mBundle == null)
				{
					mBundle = new AssetBundle(mBytes) { name = url };
				}
				return mBundle;
			}
		}

		/// <summary>
		/// An empty body in this stub, unlike Unity, where Dispose aborts the request and releases
		/// its resources.
		/// </summary>
		public void Dispose() { }

		internal static void Reset()
		{
			sServer = Environment.GetEnvironmentVariable("GAME_SERVER");
			lock (sPending) sPending.Clear();
		}

		/// <summary>Waits (real time, bounded) for the requests in flight, so they end within the frame.</summary>
		internal static void WaitPending()
		{
			WWW[] list;
			lock (sPending)
			{
				list = sPending.ToArray();
				sPending.RemoveAll(w => w.mReceived);
			}
			if (list.Length == 0) return;
			Task.WaitAll(list.Select(w => w.mTask).ToArray(), TimeSpan.FromSeconds(30));
			foreach (WWW w in list)
			{
				if (!w.mReceived) { w.mReceived = true; continue; }
				w.mDone = w.mTask.IsCompleted;
				if (w.isDone && w.mError == null && w.mVersionFor >= 0) Caching.Remember(w.url, w.mVersionFor);
			}
		}
	}

	public sealed class WWWForm
	{
		readonly StringBuilder mBody = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (mBody.Length > 0) mBody.Append('&');
			mBody.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(mBody.ToString()); } }

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}

	/// <summary>Holds the downloaded bytes; every asset asked for is a blank placeholder of the asked type.</summary>
	public sealed class AssetBundle : Object
	{
		readonly byte[] mBytes;

		internal AssetBundle(byte[] bytes) { mBytes = bytes; }

		public Object LoadAsset(string name, Type type)
		{
			// Gives a placeholder for any name, unlike Unity, which returns null for an asset the
			// bundle does not hold.
			return Placeholder.Asset(type ?? typeof(GameObject), name);
		}

		public void Unload(bool unloadAllLoadedObjects) { mDestroyed = true; }
	}

	/// <summary>Remembers (in <persistentDataPath>/caching.json) which bundle versions were downloaded.</summary>
	public static class Caching
	{
		static HashSet<string> sCached;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "caching.json"); } }

		/// <summary>
		/// A fixed true in this stub, unlike Unity, which reports whether the cache system has
		/// finished initialising.
		/// </summary>
		public static bool ready { get { return true; } }

		internal static void Load()
		{
			sCached = File.Exists(FilePath)
				? new HashSet<string>(JsonSerializer.Deserialize<string[]>(File.ReadAllText(FilePath)) ?? new string[0])
				: new HashSet<string>();
		}

		public static bool IsVersionCached(string url, int version)
		{
			if (sCached == null) Load();
			return sCached.Contains(version + " " + url);
		}

		internal static void Remember(string url, int version)
		{
			if (sCached == null) Load();
			if (sCached.Add(version + " " + url)) File.WriteAllText(FilePath, JsonSerializer.Serialize(sCached.ToArray()));
		}
	}
}
