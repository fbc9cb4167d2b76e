// Stand-in for the Day7 ad SDK's Day7ADLib (banner/front/mid/end ads, version check). Init
// succeeds: on the next frame isInitSuccess turns true and InitAdComplete(true) is raised.
// getAppVersion() gives the running app's version (Application.version). isUseDay7Ad() is true
// (the game shows its Day7 ad buttons). The ad calls only log ("Day7ADLib ShowADMid none");
// ShowADEnd logs the end ad and leaves the app running, as the end dialog waits for the player.
using System;
using Day7AdPlugin;
using UnityEngine;

public class Day7ADLib : MonoBehaviour
{
	public enum Brand { _ALSAVIO }

	public enum Orientation { Portrait }

	public enum AniType { none, scale }

	public static event Action<bool> InitAdComplete;

	private static Day7ADLib instance;
	private bool initSuccess;

	public static Day7ADLib Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("Day7ADLib").AddComponent<Day7ADLib>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	public bool isInitSuccess
	{
		get { return initSuccess; }
	}

	public void Init(Brand brand, Orientation orientation, Vector2 resolution, SystemLanguage language)
	{
		Debug.Log(string.Format("Day7ADLib Init {0} {1} {2}", brand, orientation, language));
		PluginAnswers.NextFrame(this, () =>
		{
			initSuccess = true;
			foreach (Action<bool> h in PluginAnswers.Live(InitAdComplete)) h(true);
		});
	}

	public string getAppVersion()
	{
		return Application.version;
	}

	public bool isUseDay7Ad()
	{
		Debug.Log("Day7ADLib isUseDay7Ad");
		return true;
	}

	public void ShowADMainIcon()
	{
		Debug.Log("Day7ADLib ShowADMainIcon");
	}

	public void HideADMainIcon()
	{
		Debug.Log("Day7ADLib HideADMainIcon");
	}

	public void ShowADFront(AniType aniType)
	{
		Debug.Log("Day7ADLib ShowADFront " + aniType);
	}

	public void ShowADMid(AniType aniType)
	{
		Debug.Log("Day7ADLib ShowADMid " + aniType);
	}

	public void ShowADEnd()
	{
		Debug.Log("Day7ADLib ShowADEnd");
	}
}
