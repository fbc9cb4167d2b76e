/*
 * Caches Resources.Load results by path so repeat loads return the same object. A path that loaded
 * null stays cached as null until clear() empties the cache and unloads unused assets.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourcesManager : Singleton<ResourcesManager>
{
	Dictionary <string, Object> mHashMap = new Dictionary<string, Object>();

	public Object load(string path){
		if(mHashMap.ContainsKey(path)){
			return mHashMap[path];
		}

		Object asset = Resources.Load(path);
		mHashMap.Add(path, asset);
		return asset;
	}

	public void clear(){
		mHashMap.Clear();
		Resources.UnloadUnusedAssets();
	}
}
