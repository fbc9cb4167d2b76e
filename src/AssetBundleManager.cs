/*
 * Downloads asset bundles through Unity's cache, keeps each loaded bundle in a pool keyed by its
 * path, and answers asset lookups by searching the pooled bundles. A request starts a coroutine
 * that waits for the cache, skips paths already pooled, reports progress through downloadProgress
 * and ends by calling downloadComplete with the outcome. Setting isStop ends the running download
 * on its next frame, and each new request clears the flag first. unloadPool releases all bundles
 * and empties the pool, so later requests load them again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleManager : Singleton<AssetBundleManager> {

	/// <summary>
	/// Filled only by the request coroutines, and a path is added at most once because pooled paths
	/// are skipped before any load starts.
	/// </summary>
	private Dictionary<string, AssetBundle> assetPool = new Dictionary<string, AssetBundle>();

	public delegate void OnDownLoadProgress(float f, int index, int totalSize);
	public OnDownLoadProgress downloadProgress { get; set; }

	public delegate void OnDownLoadNotification(bool isSuccess);
	public OnDownLoadNotification downloadComplete { get; set; }

	public bool isStop = false;

	public bool isCashedFile(string path, int version) {
		return Caching.IsVersionCached(path, version);
	}

	/// <summary>
	/// Returns true only if every path is cached at this version, so an empty array yields true.
	/// </summary>
	public bool isCashedFileArray(string[] paths, int version) {
		for (int i = 0; i < paths.Length; ++i) {
			if(Caching.IsVersionCached(paths[i], version) == false) {
				return false;
			}
		}
		
		return true;
	}

	public void assetBundleRequest(string path, int version) {
		StartCoroutine(assetBundleRequestCoroutine(path, version));
	}
	
	private IEnumerator assetBundleRequestCoroutine(string path, int version) {
		// LoadFromCacheOrDownload needs the cache system ready, so the coroutine polls once per
		// frame until it is.
		while (!Caching.ready) {
			yield return null;
		}
		
		WWW asset = null;
		bool isSuccess = false;
		try {
			isStop = false;
			if (assetPool.ContainsKey (path)) {
				isSuccess = true;
				yield break;
			}
			
			using (asset = WWW.LoadFromCacheOrDownload (path, version)) {
				while (!asset.isDone) {
					float progress = asset.progress;
					if (progress > 0 && downloadProgress != null) {
						downloadProgress.Invoke (progress, 1, 1);
					}
					
					yield return null;

					// Checked after the yield, so a stop set during the previous frame ends the
					// loop before another progress report.
					if (isStop) {
						isSuccess = false;
						yield break;
					}
				}

				yield return asset;
				
				if (asset.error != null) {
					isSuccess = false;
					yield break;
				}
				assetPool.Add(path, asset.assetBundle);
				isSuccess = true;
			}
		} finally {
			
			// The finally block runs on every exit from the try, including each yield break, so a
			// request that finds its path already pooled still reports true.
			if (downloadComplete != null) {
				downloadComplete.Invoke (isSuccess);
			}
			
			if (asset != null) {
				asset.Dispose ();
			}
		}
	}

	public void assetBundleRequestArray(string[] path, int version) {
		StartCoroutine(assetBundleRequestArrayCoroutine(path, version));
	}
	
	
	private IEnumerator assetBundleRequestArrayCoroutine(string[] path, int version) {
		while (!Caching.ready) {
			yield return null;
		}
		
		WWW asset = null;
		// Holds the outcome of the latest path handled: an empty array leaves it false, and an
		// error or stop on any path ends the whole batch with false.
		bool isSuccess = false;
		try {
			isStop = false;

			for (int i = 0; i < path.Length; ++i) {
				try {
					if (assetPool.ContainsKey (path [i])) {
						isSuccess = true;
						continue;
					}
					Debug.Log ("path[i] : " + path[i]);
					using (asset = WWW.LoadFromCacheOrDownload (path [i], version)) {
						while (!asset.isDone) {
							float progress = asset.progress;
							if (progress > 0 && downloadProgress != null) {
								// The index is one-based, so the second of three paths at 40%
								// reports (0.4, 2, 3).
								downloadProgress.Invoke (progress, i + 1, path.Length);
							}
							
							yield return null;

							if (isStop) {
								isSuccess = false;
								yield break;
							}
						}
						yield return asset;
						
						if (asset.error != null) {
							isSuccess = false;
							Debug.Log ("asset.error : " + asset.error);
							yield break;
						}
						assetPool.Add (path [i], asset.assetBundle);
						isSuccess = true;
					}
				} finally {
					if (asset != null) {
						asset.Dispose ();
					}
				}

			}
		} finally {
			if (downloadComplete != null) {
				downloadComplete.Invoke (isSuccess);
			}
		}
	}

	/// <summary>
	/// Asks each pooled bundle in dictionary enumeration order and returns the first match, or null
	/// when the pool is empty or no bundle has the asset.
	/// </summary>
	public UnityEngine.Object getObject(string name, System.Type type) {
		Dictionary<string, AssetBundle>.Enumerator pools = assetPool.GetEnumerator();
		AssetBundle asset = null;
		while(pools.MoveNext()) {
			KeyValuePair<string, AssetBundle> data = pools.Current;
			asset = data.Value;
			UnityEngine.Object found = asset.LoadAsset(name, type);
			if( found != null) {
				return found;
			}
		}

		return null;
	}

	public AssetBundle getAssetBundle(string path) {
		if(assetPool.ContainsKey(path)) {
			return assetPool[path];
		}

		return null;
	}

	public void unloadPool() {
		Dictionary<string, AssetBundle>.Enumerator pools = assetPool.GetEnumerator();
		while(pools.MoveNext()) {
			AssetBundle asset = pools.Current.Value;
			// Unload(false) frees the bundle data but leaves objects already loaded from it alive.
			asset.Unload(false);
		}

		assetPool.Clear();
	}
}
