/*
 * Keeps a stack of scene names and runs one scene transition at a time. Each name is both a Unity
 * scene and the name of its root GameObject, found with GameObject.Find. Callers queue a request
 * with action(); Update starts actionProcess on a later frame when nothing is loading, and Escape
 * queues a back-key request. Push and replace unload the old top scene; PUSHFORADD only
 * deactivates it and parks it in mSceneTemp, so a later pop can reactivate it instead of reloading
 * it. Fade callbacks wrap each switch, and onSceneChanged reports the new top.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneManager : Singleton<SceneManager>
{
	//기본행동.
	public const int ACTION_NONE				= 0 ;
	//현재 씬의 onBackPressed() 실행.
	public const int ACTION_BACKKEY				= 1 ;

	//Scene PUSH기능.
	public const int ACTION_PUSH				= 10;
	//Scene AddPUSH기능. : 팝업이 씬에 잡혀있어야 할경우.
	public const int ACTION_PUSHFORADD			= 11;
	//Scene REPLACE기능.
	public const int ACTION_REPLACE				= 20;

	//Scene POP기능 : 마지막 씬만 삭제.
	public const int ACTION_POP					= 30;
	//Scene POP기능 : 해당 씬까지 삭제.
	public const int ACTION_POPFORNAME          = 31;
	
	public delegate IEnumerator OnNotificationCoroutine();
	public delegate void OnNotification();
	public delegate void OnSceneChanged(string newSceneName);

	public OnNotificationCoroutine onFadeIn { get; set; }
	public OnNotificationCoroutine onFadeOut { get; set; }
	public OnNotification onExit { get; set; }
	public OnSceneChanged onSceneChanged { get; set; }
	
	/// <summary>
	/// The top of the stack is the current scene; lastScene and all transitions look up objects by
	/// these names.
	/// </summary>
	private Stack<string> mSceneManager = new Stack<string>();
	/// <summary>
	/// Holds scenes hidden by PUSHFORADD, keyed by name; an entry is removed when that scene is
	/// reactivated or unloaded.
	/// </summary>
	private Dictionary<string, GameObject> mSceneTemp = new Dictionary<string, GameObject>();

	/// <summary>
	/// This flag is true while a transition coroutine runs, which blocks Update from starting
	/// another and makes it ignore Escape.
	/// </summary>
	private bool mIsLoading = false;

	// 다음 실행 행동. 
	private int mNextAction = ACTION_NONE;
	/// <summary>
	/// These fields form a single pending-request slot: action() writes it, and actionProcess reads
	/// it when it runs.
	/// </summary>
	private string mNextSceneName;
	private Dictionary<string, object> mNextData;

	/// <summary>
	/// When this is true, Resources.UnloadUnusedAssets runs during every scene switch.
	/// </summary>
	public bool resourceAutoUnLoad = false;

	/// <summary>
	/// ACTIVE reactivates a hidden scene, INACTIVE hides the old scene and loads the new one, and
	/// DESTROY unloads the old scene and loads the new one.
	/// </summary>
	private const int TYPE_ACTIVE = 1;
	private const int TYPE_INACTIVE = 2;
	private const int TYPE_DESTROY = 3;

	private void Update()
	{
		// The back-key request overwrites any pending action, and it is queued only when at least
		// one scene is on the stack.
		if (Input.GetKeyDown(KeyCode.Escape) && !mIsLoading)
		{
			// 백키
			if (mSceneManager.Count > 0) mNextAction = ACTION_BACKKEY;
		}

		// 대기중인 행동이 있을경우.
		if (mNextAction != ACTION_NONE)
		{
			// 로딩중이 아닐경우.
			if (!mIsLoading)
			{
				mIsLoading = true;
				// mNextAction is cleared before the coroutine starts, so action() can accept one
				// new request that runs after this transition ends.
				int action = mNextAction;
				// 다음 행동 초기화.
				mNextAction = ACTION_NONE;
				StartCoroutine(actionProcess(action));
			}
		}
	}

	private IEnumerator actionProcess(int action)
    {
		// The finally block resets mIsLoading on every exit, including the early yield breaks when
		// the top scene's object is not found.
		try {
			switch(action)
			{
			case ACTION_PUSH:
				// Contains searches the whole stack, so a name that is already anywhere in it is
				// refused, not only the current one.
				if (!mSceneManager.Contains(mNextSceneName))
				{
					GameObject sceneObject = null;
					if (mSceneManager.Count > 0)
					{
						sceneObject = GameObject.Find(mSceneManager.Peek());
						if (sceneObject == null)
						{
							yield break;
						}
					}
					// The name is pushed before loading, so lastScene() already returns the
					// incoming scene while its Layers enable.
					mSceneManager.Push(mNextSceneName);
					yield return StartCoroutine(pushSceneForCoroutine(sceneObject, mNextSceneName, TYPE_DESTROY, mNextData));
				}
				else
				{
					Debug.LogError("Scene name is the same as the current scene name .");
				}
			break;

			case ACTION_REPLACE:
				if (!mSceneManager.Contains(mNextSceneName))
				{
					GameObject sceneObject = null;
					if (mSceneManager.Count > 0)
					{
						sceneObject = GameObject.Find(mSceneManager.Peek());
						if (sceneObject == null)
						{
							yield break;
						}
					}
					// A replace swaps the top name; the old scene is unloaded just as it is in a
					// push.
					mSceneManager.Pop();
					mSceneManager.Push(mNextSceneName);
					yield return StartCoroutine(pushSceneForCoroutine(sceneObject, mNextSceneName, TYPE_DESTROY, mNextData));
				}
				else
				{
					Debug.LogError("Scene name is the same as the current scene name .");
				}
			break;
				
			case ACTION_PUSHFORADD:
				if (!mSceneManager.Contains(mNextSceneName))
				{
					GameObject sceneObject = null;
					if (mSceneManager.Count > 0)
					{
						sceneObject = GameObject.Find(mSceneManager.Peek());
						if (sceneObject == null)
						{
							yield break;
						}
						// The hidden scene is remembered so a pop back to it can reactivate it
						// instead of reloading it.
						mSceneTemp.Add(mSceneManager.Peek(), sceneObject);
					}
					mSceneManager.Push(mNextSceneName);
					yield return StartCoroutine(pushSceneForCoroutine(sceneObject, mNextSceneName, TYPE_INACTIVE, mNextData));
				}
				else
				{
					Debug.LogError("Scene name is the same as the current scene name .");
				}
			break;
				
			case ACTION_POP:
				// With only one scene left, nothing is unloaded; onExit is invoked instead, if it
				// is set.
				if (mSceneManager.Count > 1)
				{
					string objectName = mSceneManager.Peek();
					GameObject sceneObject = GameObject.Find(objectName);
					if (sceneObject == null)
					{
						yield break;
					}
					mSceneManager.Pop();
					string beforeObjecName = mSceneManager.Peek();
					// For example, with A pushed for add under B, popping unloads B and
					// reactivates A; without that entry, A is loaded again.
					if (mSceneTemp.ContainsKey(beforeObjecName))
					{
						yield return StartCoroutine(
							pushSceneForCoroutine(sceneObject, beforeObjecName, TYPE_ACTIVE, mNextData));
					}
					else
					{
						yield return StartCoroutine(
							pushSceneForCoroutine(sceneObject, beforeObjecName, TYPE_DESTROY, mNextData));
					}
				}
				else if (onExit != null) onExit();
			break;
				
			case ACTION_POPFORNAME:
				// The target must already be on the stack; popSceneForNameCoroutine unloads
				// everything above it.
				if (mSceneManager.Contains(mNextSceneName))
				{
					yield return StartCoroutine(popSceneForNameCoroutine(mNextSceneName, mNextData));
				}
				else
				{
					Debug.LogError("Scene name is the same as the current scene name .");
				}
			break;

			case ACTION_BACKKEY :
				// The back key goes to the top Scene's onBackPressed, which either closes a layer
				// or queues ACTION_POP to run after this transition.
				string objectScene = mSceneManager.Peek();
				GameObject objectSceneTemp = GameObject.Find(objectScene);
				if (objectSceneTemp != null) objectSceneTemp.GetComponent<Scene>().onBackPressed();
			break;
			}
		}
		finally
		{
			// 로딩 끝.
			mIsLoading = false;
		}
	}

	public string lastSceneName()
	{
		return mSceneManager.Peek();
	}

	public Scene lastScene()
	{
		// GameObject.Find only returns active objects, so a scene hidden by PUSHFORADD cannot be
		// returned here.
		return GameObject.Find(mSceneManager.Peek()).GetComponent<Scene>();
	}

	public int sceneCount()
	{
		return mSceneManager.Count;
	}
		
	/// <summary>
	/// Only one request can wait at a time; while one is pending, this returns false and drops the
	/// new request.
	/// </summary>
	public bool action(int action, string sceneName = null, Dictionary<string, object> datas = null)
	{
		if (mNextAction == ACTION_NONE)
		{
			mNextSceneName = sceneName;
			mNextData = datas;
			mNextAction = action;
			return true;
		}
		return false;
	}
	
	[System.Obsolete("The pushScene is no longer supported. Use action instead.")]
	public void pushScene(string sceneName, Dictionary<string, object> datas = null)
	{
		// These wrappers discard action's return value, so a refused request goes unnoticed.
		action(ACTION_PUSH, sceneName, datas);
	}

	[System.Obsolete("The pushSceneForAdd is no longer supported. Use action instead.")]
	public void pushSceneForAdd(string sceneName, Dictionary<string, object> datas = null)
	{
		action(ACTION_PUSHFORADD, sceneName, datas);
	}
	
	[System.Obsolete("The replaceScene is no longer supported. Use action instead.")]
	public void replaceScene(string sceneName, Dictionary<string, object> datas = null)
	{
		action(ACTION_REPLACE, sceneName, datas);
	}
	
	[System.Obsolete("The popScene is no longer supported. Use action instead.")]
	public void popScene(Dictionary<string, object> datas = null)
	{
		action(ACTION_POP, null, datas);
	}
	
	[System.Obsolete("The popSceneForName is no longer supported. Use action instead.")]
	public void popSceneForName(string sceneName, Dictionary<string, object> datas = null)
	{
		action(ACTION_POPFORNAME, sceneName, datas);
	}

	private IEnumerator pushSceneForCoroutine(GameObject oldSceneObject, string sceneName
		, int type, Dictionary<string, object> datas = null)
	{
		// Reactivation needs the target in mSceneTemp; otherwise the error is logged and nothing
		// changes.
		if (type == TYPE_ACTIVE && !mSceneTemp.ContainsKey(sceneName))
		{
			mIsLoading = false;
			Debug.LogError("Check your sceneName");
			yield break;
		}

		if (onFadeIn != null)
			yield return StartCoroutine(onFadeIn());

		// The order is: fade in, hide or unload the old scene, notify, optionally unload assets,
		// show or load the new scene, hand over data, then fade out.
		if (type == TYPE_INACTIVE)
		{
			// 씬을 안보이게만 한다.
			if (oldSceneObject != null)
				oldSceneObject.SetActive(false);
		}
		else
		{
			// 씬을 완전 삭제 한다.
			if (oldSceneObject != null)
				UnityEngine.SceneManagement.SceneManager.UnloadScene(oldSceneObject.name);
		}

		if (onSceneChanged != null)
			onSceneChanged(sceneName);
		
		if(resourceAutoUnLoad)
        {
			Resources.UnloadUnusedAssets();
		}
        
		if (type == TYPE_ACTIVE)
		{
			mSceneTemp[sceneName].SetActive(true);
			mSceneTemp.Remove(sceneName);
		}
		else
		{
			// The scene loads additively and is polled once per frame until it finishes, so the
			// fade-out waits for it.
			AsyncOperation operation = Application.LoadLevelAdditiveAsync(sceneName);
			while (!operation.isDone)
			{
				yield return new WaitForEndOfFrame();
			}
		}

		if (datas != null)
		{
			// The data goes to the Scene component on the object named after the scene, once it
			// exists.
			GameObject sceneObject = GameObject.Find(sceneName);
			if (sceneObject != null)
			{
				sceneObject.GetComponent<Scene>().setDictionary(datas);
			}
		}

		if (onFadeOut != null)
			yield return StartCoroutine(onFadeOut());
	}

	/// <summary>
	/// Unloads scenes from the top down until sceneName is on top. The target itself stays on the
	/// stack and is re-activated or reloaded, or left as it is when it was already on top.
	/// </summary>
	private IEnumerator popSceneForNameCoroutine(string sceneName, Dictionary<string, object> datas = null)
	{
		if (onFadeIn != null)
			yield return StartCoroutine(onFadeIn());

		if (onSceneChanged != null)
			onSceneChanged(sceneName);

		// onTop is recorded before any popping: if the target is already current, nothing is
		// unloaded or reloaded and only the data is passed.
		bool onTop = sceneName.Equals(mSceneManager.Peek());
		// For example, with stack [A,B,C] and target A, C and then B are unloaded and popped; A is
		// then reactivated if hidden, or loaded again.
		while(mSceneManager.Count > 0)
		{
			string lastSceneName = mSceneManager.Peek();
			if (sceneName.Equals(lastSceneName))
			{
				if(resourceAutoUnLoad)
				{
					Resources.UnloadUnusedAssets();
				}
				if (mSceneTemp.ContainsKey(lastSceneName))
				{
					mSceneTemp[sceneName].SetActive(true);
					mSceneTemp.Remove(sceneName);
				}
				else if (!onTop)
				{
					AsyncOperation operation = Application.LoadLevelAdditiveAsync(sceneName);
					while (!operation.isDone)
					{
						yield return new WaitForEndOfFrame();
					}
				}

				if (datas != null)
				{
					GameObject sceneObject = GameObject.Find(sceneName);
					if (sceneObject != null)
					{
						sceneObject.GetComponent<Scene>().setDictionary(datas);
					}
				}
				break;
			}
			// Hidden scenes above the target are unloaded too, and their mSceneTemp entries are
			// dropped so they are never reactivated.
			if (mSceneTemp.ContainsKey(lastSceneName))
			{
				UnityEngine.SceneManagement.SceneManager.UnloadScene(lastSceneName);
				mSceneTemp.Remove(lastSceneName);
			}
			else
			{
				UnityEngine.SceneManagement.SceneManager.UnloadScene(lastSceneName);
			}

			mSceneManager.Pop();
		}

		if (onFadeOut != null)
			yield return StartCoroutine(onFadeOut());
	}
}
