/*
 * Holds a key/value dictionary handed over by SceneManager and a list of enabled Layers in the
 * order they registered. A back press closes the most recent layer, or pops this scene through
 * SceneManager when no layers are open.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scene : MonoBehaviour
{
	private Dictionary<string, object> mDatas = null;
	private List<Layer> mLayerList = new List<Layer>();

	public virtual void setDictionary(Dictionary<string, object> datas)
	{
		// This replaces any entries that putData added earlier.
		mDatas = datas;
	}

	public virtual void putData(string key, object value)
	{
		if (mDatas == null)
		{
			mDatas = new Dictionary<string, object>();
		}
		// Dictionary.Add throws on a duplicate key.
		mDatas.Add(key, value);
	}

	public virtual object getData(string key)
	{
		if (mDatas == null)
		{
			return null;
		}
		if (mDatas.ContainsKey(key))
		{
			return mDatas[key];
		}
		return null;
	}

	public virtual void addLayer(Layer layer)
	{
		if (!mLayerList.Contains(layer))
		{
			mLayerList.Add(layer);
		}
	}

	public virtual void removeLayer(Layer layer)
	{
		mLayerList.Remove(layer);
	}
	
	public virtual void onBackPressed()
	{
		if (mLayerList.Count > 0)
		{
			// A top layer with backKeyEnable false absorbs the back press, and nothing closes.
			if (mLayerList[mLayerList.Count-1].backKeyEnable)
				mLayerList[mLayerList.Count-1].onEndLayer();
		}
		else
        {
			onEndScene();
		}
	}
	
	public int getLayerCount()
	{
		return mLayerList.Count;
	}
	
	public virtual void onEndScene()
	{
		Singleton<SceneManager>.Instance.action(SceneManager.ACTION_POP, null, null);
	}
}
