using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 9: the incubator and getting a character, played from "Base" through Main to the incubator.
/// </summary>
public class IncubatorTests
{
	static UserInfoManager User { get { return TestGame.User; } }
	static SceneBase Base { get { return SceneBase.Instance; } }
	static DateTime Now { get { return Singleton<TimeManager>.Instance.Now; } }
	static SceneIncubator Incubator { get { return GameObject.Find("Incubator").GetComponent<SceneIncubator>(); } }
	static PrefabCan Slot(int i) { return GameObject.Find(string.Format("Incubator/mGrid/{0:D2}", i)).GetComponent<PrefabCan>(); }
	static bool Shown(Component popup) { return popup.gameObject.activeSelf; }
	static bool Toasted(string key) { return Player.Dump().Contains(Localization.Get(key)); }
	static int Saves() { return Debug.Lines.Count(l => l.Contains("CreateNewSnapshot")); }

	/// <summary>Goes to the incubator (the daily check already done today unless asked) and closes the entry popups.</summary>
	static SceneIncubator Enter(bool dailyDone = true)
	{
		if (dailyDone)
			User.lastTodayCheck(Singleton<TimeManager>.Instance.Date.ToString());
		User.setCheckEvent(false);
		TestGame.Go(SceneManager.ACTION_PUSH, "Incubator");
		CloseLayers();
		return Incubator;
	}

	/// <summary>Presses Escape while the top scene has a layer open, as the player would.</summary>
	static void CloseLayers()
	{
		for (int i = 0; i < 10 && TestGame.Scenes.lastScene().getLayerCount() > 0; i++)
		{
			Input.QueueKeyDown(KeyCode.Escape);
			Player.RunFrames(5);
		}
	}

	/// <summary>A can in the next slot, as the shop would leave it.</summary>
	static DBCan AddCan(int canClass, double minutesLeft, bool isEnd = false, int groupId = 0)
	{
		DBCan can = new DBCan { createTime = Now.ToString(), endTime = Now.AddMinutes(minutesLeft).ToString(), canClass = canClass, groupId = groupId, isEnd = isEnd };
		TestGame.DB.insert(can);
		return TestGame.DB.selectCans().Last();
	}

	// Job 1
	[Fact]
	public void DailyCheckPaysResetsAndGivesTheGemParty()
	{
		using (TestGame game = TestGame.AtMain())
		{
			User.lastTodayCheck(Singleton<TimeManager>.Instance.Date.AddDays(-1).ToString());
			User.setUnityAdCount(4);
			User.setInappNotVisible(3, true);
			User.setLowGoldPopup(true);
			User.setEveryDayEndTime(Now.AddDays(3).ToString());
			TestGame.DB.deleteTable("DBDailyQuest");
			TestGame.DB.insert(new DBDailyQuest { questIndex = 0, currentCount = 3, isComplete = true });
			User.setCheckEvent(false);
			int gold = User.getGold(), gem = User.getGem();

			TestGame.Go(SceneManager.ACTION_PUSH, "Incubator");
			Assert.True(Shown(Base.popupTodayCheck));
			Assert.Equal(gold + 1000, User.getGold());
			Assert.Equal(Singleton<TimeManager>.Instance.Date.ToString(), User.getTodayCheck());
			List<DBDailyQuest> daily = TestGame.DB.selectDailyQuest();
			Assert.Equal(5, daily.Count);
			Assert.False(daily.Single(q => q.questIndex == 0).isComplete);
			Assert.Equal(0, daily.Single(q => q.questIndex == 0).currentCount);
			Assert.Equal(0, User.getUnityAdCount());
			Assert.False(User.getInappNotVisible(3));
			Assert.False(User.getLowGoldPopup());

			Base.popupTodayCheck.onOk();
			Player.RunFrames(3);
			Assert.True(Shown(Base.popupGemParty));
			Assert.Equal(gem + 200, User.getGem());
			Base.popupGemParty.onOk();

			// Back the same day: nothing more.
			TestGame.Go(SceneManager.ACTION_POP, "Main");
			TestGame.Go(SceneManager.ACTION_PUSH, "Incubator");
			Assert.False(Shown(Base.popupTodayCheck));
			Assert.Equal(gold + 1000, User.getGold());
			Assert.Equal(gem + 200, User.getGem());
		}
	}

	// Job 2
	[Fact]
	public void EntryShowsServerPopupsAndPaysTheTimeEvent()
	{
		using (TestGame game = TestGame.AtMain())
		{
			// The campaigns as SceneMain's callbacks fetch them.
			SceneMain main = GameObject.Find("Main").GetComponent<SceneMain>();
			main.StartCoroutine(NetWork_script.Instance.PackageCheck(main.CallBackPackage));
			Assert.True(Player.RunUntil(() => NetWork_script.Instance.getCanData() != null, 10));
			Prefs.SetBool(string.Format(Prefs.PACKAGE_POPUP_OFF, "can", Now.ToString("yyyy-MM-dd")), true);
			User.lastTodayCheck(Singleton<TimeManager>.Instance.Date.ToString());
			int gold = User.getGold(), gem = User.getGem(), saves = Saves();

			// The scene's and prefab's content that the code counts on: the premium buttons, the package popup's
			// background, and the package prefab's three item rows.
			PrefabEventPackage prefab = ((GameObject)Resources.Load("Prefab/prefab_EventPackage")).GetComponent<PrefabEventPackage>();
			prefab.Label_name = prefab.Label_name.Take(3).ToArray();
			prefab.Label_number = prefab.Label_number.Take(3).ToArray();
			Assert.True(TestGame.Scenes.action(SceneManager.ACTION_PUSH, "Incubator"));
			Assert.True(Player.RunUntil(() => GameObject.Find("Incubator") != null, 10));
			Transform grid = Incubator.GridPremium.transform;
			for (int i = 0; i < 4; i++)
				new GameObject("btn_premium_" + (i + 1)).AddComponent<PremiumPackageBtn>().transform.parent = grid;
			new GameObject("sprite_bg").transform.parent = Base.popupEventPackage.transform;
			Assert.True(Player.RunUntil(() => TestGame.Top == "Incubator", 10));
			Player.RunFrames(10);

			Transform packages = Base.popupEventPackage.transform;
			Assert.True(packages.Find("sprite_bg").gameObject.activeSelf);
			for (int i = 1; i <= 4; i++)
			{
				Assert.True(packages.Find("btn_premium_" + i).gameObject.activeSelf);
				Assert.True(grid.GetChild(i - 1).gameObject.activeSelf);
			}
			// The popups come one after another: the packages, then the bonus event; the event can was put off today.
			Assert.False(Shown(Base.mPopupEventBonus));
			for (int i = 0; i < 4; i++)
			{
				Input.QueueKeyDown(KeyCode.Escape);
				Player.RunFrames(3);
			}
			Assert.False(packages.Find("btn_premium_1").gameObject.activeSelf);
			Assert.True(Shown(Base.mPopupEventBonus));
			CloseLayers();
			Assert.False(Shown(Base.popupEventCan));

			Assert.True(Player.RunUntil(() => User.getGold() == gold + 500, 10));
			Assert.Equal(gem + 5, User.getGem());
			Assert.True(Toasted("COUPON_SUCCESS"));
			Assert.Contains(game.Server.Requests, r => r.Contains("excuteGetEvt"));
			Assert.Contains(game.Server.Requests, r => r.Contains("excuteConfEvtOne") && r.Contains("evtId=EVT_WELCOME"));
			Assert.True(Player.RunUntil(() => Saves() > saves, 10));
		}
	}
}
