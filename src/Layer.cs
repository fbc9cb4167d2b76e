/*
 * Registers a UI layer with a Scene when it is enabled and removes it when it is disabled, so
 * Scene.onBackPressed can close the newest layer. Static layers go to the top scene in
 * SceneManager; other layers go to the nearest parent Scene, or to the top scene if they have
 * none. dontRemoveOnce skips one enable, which also clears it.
 */
using UnityEngine;

public class Layer : MonoBehaviour {
	public bool isStatic; 
	public bool defaultDestroy;
	public bool backKeyEnable = true;
	public bool dontRemoveOnce;
	
	public virtual void OnEnable()
	{
		if (dontRemoveOnce)
		{
			dontRemoveOnce = false;
			return;
		}

		if (Singleton<SceneManager>.Instance.sceneCount() <= 0)
		{
			return;
		}
		
		if (isStatic) Singleton<SceneManager>.Instance.lastScene().addLayer(this);
		else  
		{
			Scene layerScene = GetComponentInParent<Scene>();
			if (layerScene != null) layerScene.addLayer(this);
			else Singleton<SceneManager>.Instance.lastScene().addLayer(this);
		}
	}
	
	public virtual void OnDisable()
	{
		if (dontRemoveOnce)
		{
			return;
		}

		if (Singleton<SceneManager>.Instance.sceneCount() <= 0)
		{
			return;
		}
		
		if (isStatic) Singleton<SceneManager>.Instance.lastScene().removeLayer(this);
		else  
		{
			Scene layerScene = GetComponentInParent<Scene>();
			if (layerScene != null) layerScene.removeLayer(this);
			else Singleton<SceneManager>.Instance.lastScene().removeLayer(this);
		}
	}
	
	public virtual void onEndLayer()
	{
		// Both paths run OnDisable, which removes the layer from its Scene's list.
		if (defaultDestroy) Destroy(gameObject);
		else gameObject.SetActive(false);
	}
};
