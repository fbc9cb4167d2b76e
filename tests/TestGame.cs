using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game as the player does: the servers' stand-in on a free port, a fresh data folder,
/// "Base" loaded through the player, and the first screens answered by calling their handlers.
/// </summary>
public sealed class TestGame : IDisposable
{
	public GameServer Server;
	public string DataPath;

	/// <summary>Starts "Base"; serverData is the folder the servers' stand-in serves its data files from (its own by default).</summary>
	public static TestGame Start(string dataPath = null, string language = "English", string serverData = null)
	{
		TestGame game = new TestGame();
		game.Server = GameServer.Start(0, serverData);
		game.DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_SERVER", game.Server.Url);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", game.DataPath);
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
		Player.Start("Base");
		Player.RunFrames(2);
		return game;
	}

	/// <summary>Starts the game and plays it to the main screen.</summary>
	public static TestGame AtMain(string dataPath = null, string language = "English", string serverData = null)
	{
		TestGame game = Start(dataPath, language, serverData);
		game.ToMain();
		return game;
	}

	public static SceneManager Scenes { get { return Singleton<SceneManager>.Instance; } }
	public static UserInfoManager User { get { return Singleton<UserInfoManager>.Instance; } }
	public static DBManager DB { get { return Singleton<DBManager>.Instance; } }

	public static string Top { get { return Scenes.sceneCount() > 0 ? Scenes.lastSceneName() : null; } }

	/// <summary>A part that the loaded scene holds (its top or bottom bar, a tab layout, a popup), inactive ones too.</summary>
	public static T InScene<T>(string scene) { return GameObject.Find(scene).GetComponentsInChildren<T>(true)[0]; }

	/// <summary>Toasts now on screen whose text contains text.</summary>
	public static int Toasts(string text)
	{
		return SceneBase.Instance.GetComponentsInChildren<PopupToast>().Count(t => t.mLabelText.text.Contains(text));
	}

	/// <summary>A toast with the key's text is on screen.</summary>
	public static bool Toasted(string key) { return Toasts(Localization.Get(key)) > 0; }

	/// <summary>Log lines that contain text.</summary>
	public static int Logged(string text) { return Debug.Lines.Count(l => l.Contains(text)); }

	/// <summary>No script threw (the engine logs what a handler throws); shows the log around the first one.</summary>
	public static void NoExceptions()
	{
		int i = Debug.Lines.FindIndex(l => l.Contains("Exception"));
		if (i >= 0) Assert.Fail(string.Join("\n", Debug.Lines.Skip(Math.Max(0, i - 10)).Take(20)));
	}

	/// <summary>Adds an owned character as a can would (DBManager.insert, which also opens buildings and stories).</summary>
	public static void Own(int chIndex, int level = 1)
	{
		DB.insert(new DBCharecter { chIndex = chIndex, chClass = DB.getChInfo(chIndex).chclass, level = level, isNew = true });
		Player.RunFrames(20);
	}

	/// <summary>Makes quest `index` the running main quest, so the quest counted moves it to process 2.</summary>
	public static void StartQuest(int index)
	{
		User.setQuestIndex(index);
		User.setQuestCount(0);
		User.setQuestProcess(1);
	}

	/// <summary>A button as the handlers see it: a GameObject with the button's name.</summary>
	public static GameObject Button(string name) { return new GameObject(name); }

	/// <summary>Answers the permission page and the download prompt, then waits for Main.</summary>
	public void ToMain()
	{
		SceneBase sceneBase = SceneBase.Instance;
		if (sceneBase.mPermissionPage.activeSelf)
			sceneBase.mPermissionPage.GetComponent<PermissionPage>().onClick(Button("btn_start"));
		Assert.True(Player.RunUntil(() => sceneBase.popupOk.gameObject.activeSelf || Top == "Main", 30));
		if (Top != "Main")
			sceneBase.popupOk.onOk();
		Assert.True(Player.RunUntil(() => Top == "Main", 60));
		Player.RunFrames(10);
	}

	/// <summary>The campaign popups (event packages, bonus, event can) as already shown this session, so the
	/// incubator opens with its own popups only.</summary>
	public static void CampaignPopupsShown()
	{
		SceneBase.Instance.PackagePopupOFF = true;
		SceneBase.Instance.PopupEventBonusOFF = true;
		SceneBase.Instance.PopupEventCanOFF = true;
	}

	/// <summary>Runs the scene action and waits until the scene is on top and started.</summary>
	public static void Go(int action, string scene, System.Collections.Generic.Dictionary<string, object> data = null)
	{
		Assert.True(Scenes.action(action, scene, data));
		Assert.True(Player.RunUntil(() => Top == scene, 10));
		Player.RunFrames(10);
	}

	public void Dispose()
	{
		Server.Dispose();
	}
}
