/*
 * Drives the boot sequence through the TestGame harness: each test starts a game on a data folder,
 * advances time with Player.RunFor, RunFrames and RunUntil, then checks SceneBase's pages and
 * popups, the database and the test server's request log. Several tests open two TestGame
 * instances in a row on the same DataPath, so the second start sees what the first left behind:
 * the remembered permission, cached bundles, a lowered DB version with a dropped table, or cloud
 * snapshots. The GAME_VERSION environment variable steers the update check, and the request log
 * shows which downloads actually happened.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The boot jobs: from SceneBase.Start on a fresh data folder to the main screen.</summary>
public class BootTests
{
	static SceneBase Base { get { return SceneBase.Instance; } }

	/// <summary>
	/// Runs once per pair: the language name given to TestGame.Start and the code expected in
	/// LANGUAGE_TYPE and Localization, which also names the json resource folder compared below.
	/// </summary>
	[Theory]
	[InlineData("English", "EN")]
	[InlineData("ChineseTraditional", "TW")]
	public void FirstStartInitialisesEverythingAndPushesMain(string language, string languageType)
	{
		using (TestGame game = TestGame.Start(language: language))
		{
			Assert.Equal(languageType, SceneBase.LANGUAGE_TYPE);
			Assert.Equal(languageType, Localization.language);
			// RunUntil returns whether the condition held before its limit; wrapping it in
			// Assert.True turns a timeout into a failure rather than a hang.
			Assert.True(Player.RunUntil(() => Singleton<TimeManager>.Instance.isSuccess, 10));
			// A fresh folder must reach 24 character infos, DB version 2 and one story row.
			Assert.Equal(24, TestGame.DB.getChInfos(-1).Count);
			Assert.Equal(2, TestGame.User.getDBVersion());
			Assert.Single(TestGame.DB.selectBuildStory(1, 0));
			// Each table of the language holds the rows of the English one.
			foreach (string table in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "json", "EN")).Select(Path.GetFileNameWithoutExtension))
				Assert.Equal(new JSONObject(((TextAsset)Resources.Load("json/EN/" + table)).text).list.Count,
					new JSONObject(((TextAsset)Resources.Load("json/" + languageType + "/" + table)).text).list.Count);
			// A fresh folder owns no characters yet.
			Assert.Empty(TestGame.DB.selectCharecters());

			// First start: the permission page waits; its start button asks for it and starts the intro.
			Assert.True(Base.mPermissionPage.activeSelf);
			Player.RunFor(3);
			// The click goes through the page's own onClick with a button named btn_start, as a
			// tap would deliver it.
			Base.mPermissionPage.GetComponent<PermissionPage>().onClick(TestGame.Button("btn_start"));
			Assert.True(Day7AdPlugin.AndroidInterface.checkPermission());
			// One frame is needed before the page hides and the intro shows.
			Player.RunFrames(1);
			Assert.False(Base.mPermissionPage.activeSelf);
			Assert.True(Base.mIntro.activeSelf);

			// ToMain runs the remaining boot steps; after it the log must hold the ad library's
			// Init line, the games service must be connected, and Main must be the only scene.
			game.ToMain();
			Assert.Contains(Debug.Lines, l => l.StartsWith("Day7ADLib Init"));
			Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.State);
			Assert.Equal(1, TestGame.Scenes.sceneCount());
			Assert.NotNull(GameObject.Find("Main").GetComponent<SceneMain>());
		}
	}

	[Fact]
	public void BundlesDownloadOnceAndAreCachedForTheNextStart()
	{
		// Declared outside the first using so that the second start can reopen the same folder.
		string dataPath;
		using (TestGame game = TestGame.Start())
		{
			dataPath = game.DataPath;
			Base.mPermissionPage.GetComponent<PermissionPage>().onClick(TestGame.Button("btn_start"));
			// On a fresh folder the download prompt comes first, and nothing under /Android/ is
			// requested until it is accepted.
			Assert.True(Player.RunUntil(() => Base.popupOk.gameObject.activeSelf, 10));
			Assert.Equal(Localization.Get("MENT_ASSETBUNDLE_DOWNLOAD", true), Base.popupOk.mLabelText.text);
			string[] files = Strings.getAssetBundleFiles();
			Assert.DoesNotContain(game.Server.Requests, r => r.Contains("/Android/"));

			UILabel progress = Base.mLabelAssetBundle;
			Base.popupOk.onOk();
			Assert.True(Player.RunUntil(() => TestGame.Top == "Main", 60));
			// The progress label uses the D format as done/total; with twelve bundle files it
			// would read "12/12".
			Assert.Equal(string.Format("{0:D}/{1:D}", files.Length, files.Length), progress.text);
			foreach (string file in files)
			{
				// Matching on the URL's path, Assert.Single proves each bundle was fetched exactly
				// once.
				Assert.Single(game.Server.Requests, r => r.Contains(new Uri(file).AbsolutePath));
				// Caching under version 1 is what the second start relies on to skip both the
				// prompt and the download.
				Assert.True(Caching.IsVersionCached(file, 1));
			}
		}
		using (TestGame game = TestGame.Start(dataPath))
		{
			// Permission remembered, bundles cached: no prompt, no download, straight to Main.
			Assert.False(Base.mPermissionPage.activeSelf);
			Assert.True(Player.RunUntil(() => TestGame.Top == "Main", 60));
			Assert.False(Base.popupOk.gameObject.activeSelf);
			Assert.DoesNotContain(game.Server.Requests, r => r.Contains("/Android/"));
			Assert.NotNull(Singleton<AssetBundleManager>.Instance.getAssetBundle(Strings.getAssetBundleFiles()[0]));
		}
	}

	[Fact]
	public void AStartWithACharacterMissingFromTheTableStillUpgradesAndSeeds()
	{
		string dataPath;
		using (TestGame game = TestGame.AtMain())
		{
			dataPath = game.DataPath;
			// Written through simpleSql rather than DB.insert, as chIndex 99; together with
			// version 1 and the dropped DBBuildStory table, this makes the next start redo its
			// upgrade and reseed while that row is present.
			TestGame.DB.simpleSql.Insert(new DBCharecter { chIndex = 99, chClass = 1, level = 1 });
			TestGame.User.setDBVersion(1);
			TestGame.DB.deleteTable("DBBuildStory");
		}
		using (TestGame game = TestGame.Start(dataPath))
		{
			Assert.Equal(2, TestGame.User.getDBVersion());
			Assert.Single(TestGame.DB.selectBuildStory(1, 0));
		}
	}

	[Fact]
	public void TheUpdateCheckComparesTheVersionsParts()
	{
		// GAME_VERSION is cleared in finally, so later tests, which run one at a time in this
		// process, start without it.
		try
		{
			// Several dots, same major and minor: no update asked.
			Environment.SetEnvironmentVariable("GAME_VERSION", "1.2.5");
			using (TestGame game = TestGame.AtMain())
				Assert.Equal("Main", TestGame.Top);
			// 1.10 is above 1.2: the update is asked.
			Environment.SetEnvironmentVariable("GAME_VERSION", "1.10");
			// Start rather than AtMain, because the update prompt stops the boot before Main.
			using (TestGame game = TestGame.Start())
			{
				Base.mPermissionPage.GetComponent<PermissionPage>().onClick(TestGame.Button("btn_start"));
				Assert.True(Player.RunUntil(() => Base.popupOk.gameObject.activeSelf, 10));
				Base.popupOk.onOk();
				// The same popupOk first shows the bundle prompt, then the update message, so the
				// wait is on its text rather than on its visibility.
				Assert.True(Player.RunUntil(() => Base.popupOk.mLabelText.text == Localization.Get("MENT_UPDATE", true), 60));
				Assert.True(Base.popupOk.gameObject.activeSelf);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_VERSION", null);
		}
	}

	[Fact]
	public void ServerTimeFollowsTheServerAndIsRetriedWhileItIsDown()
	{
		using (TestGame game = TestGame.Start())
		{
			TimeManager time = Singleton<TimeManager>.Instance;
			Assert.True(Player.RunUntil(() => time.isSuccess, 10));
			Assert.InRange((time.Now - DateTime.Now).TotalSeconds, -5, 5);

			// Down: back from the background the fetch fails, the retry popup shows, and closing it retries.
			int port = game.Server.Port;
			game.Server.Dispose();
			// Going to the background and back starts a new time fetch, which fails against the
			// disposed server.
			Player.Pause(true);
			Player.Pause(false);
			Assert.True(Player.RunUntil(() => Base.popupOk.gameObject.activeSelf, 10));
			Assert.False(time.isSuccess);
			Assert.Equal(Localization.Get("MENT_RETRY_INTERNET", true), Base.popupOk.mLabelText.text);

			// Stored back on game so that the request check below reads the new server's log.
			game.Server = GameServer.Start(port);
			Base.popupOk.onOk();
			Assert.True(Player.RunUntil(() => time.isSuccess, 10));
			Assert.Contains(game.Server.Requests, r => r.Contains("GetServerTimer"));
		}
	}

	[Fact]
	public void FreshInstallRestoresTheCloudSaveBeforeMain()
	{
		string snapshots;
		using (TestGame game = TestGame.AtMain())
		{
			TestGame.User.addGold(1234);
			TestGame.DB.insert(new DBCharecter { chIndex = 3, level = 2, chClass = 1 });
			// TryCloudSave writes files under DataPath/snapshots; the wait polls until at least
			// one exists.
			Singleton<CloudDataManager>.Instance.TryCloudSave();
			snapshots = Path.Combine(game.DataPath, "snapshots");
			Assert.True(Player.RunUntil(() => Directory.Exists(snapshots) && Directory.GetFiles(snapshots).Length > 0, 10));
		}
		// The new folder holds only the copied snapshots and no database, so this start is a fresh
		// install that has to restore from them.
		string fresh = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(fresh, "snapshots"));
		foreach (string file in Directory.GetFiles(snapshots))
			File.Copy(file, Path.Combine(fresh, "snapshots", Path.GetFileName(file)));
		using (TestGame game = TestGame.AtMain(fresh))
		{
			Assert.Equal(1234, TestGame.User.getGold());
			Assert.Equal(2, TestGame.DB.selectCharecters().Single(c => c.chIndex == 3).level);
		}
	}
}
