using System;
using System.IO;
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

	public static TestGame Start(string dataPath = null, string language = "English")
	{
		TestGame game = new TestGame();
		game.Server = GameServer.Start();
		game.DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_SERVER", game.Server.Url);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", game.DataPath);
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
		Player.Start("Base");
		Player.RunFrames(2);
		return game;
	}

	/// <summary>Starts the game and plays it to the main screen.</summary>
	public static TestGame AtMain(string dataPath = null, string language = "English")
	{
		TestGame game = Start(dataPath, language);
		game.ToMain();
		return game;
	}

	public static SceneManager Scenes { get { return Singleton<SceneManager>.Instance; } }
	public static UserInfoManager User { get { return Singleton<UserInfoManager>.Instance; } }
	public static DBManager DB { get { return Singleton<DBManager>.Instance; } }

	public static string Top { get { return Scenes.sceneCount() > 0 ? Scenes.lastSceneName() : null; } }

	/// <summary>A part that the loaded scene holds (its top or bottom bar, a tab layout, a popup), inactive ones too.</summary>
	public static T InScene<T>(string scene) { return GameObject.Find(scene).GetComponentsInChildren<T>(true)[0]; }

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
