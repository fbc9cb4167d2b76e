using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Adventures: send a character, the adventure's run, finish early with gems, collect
/// the reward and buy more slots, each from the handler its button or the engine calls.
/// </summary>
public class AdventureTests
{
	static DBManager DB { get { return TestGame.DB; } }
	static UserInfoManager User { get { return TestGame.User; } }
	static DateTime Now { get { return Singleton<TimeManager>.Instance.Now; } }

	/// <summary>Owns the characters as SceneIncubator.onOpen does, passes the incubator's daily check
	/// and opens the adventure screen from the bottom bar.</summary>
	static SceneAdventure ToAdventure(params int[] chIndexes)
	{
		TestGame.CampaignPopupsShown();
		TestGame.Go(SceneManager.ACTION_PUSH, "Incubator");
		PopupTodayCheck todayCheck = SceneBase.Instance.popupTodayCheck;
		Assert.True(Player.RunUntil(() => todayCheck.gameObject.activeSelf, 10));
		todayCheck.onOk();
		foreach (int chIndex in chIndexes)
			DB.insert(new DBCharecter { chIndex = chIndex, chClass = DB.getChInfo(chIndex).chclass, level = 1, isNew = true });
		Player.RunFrames(10);
		TestGame.Go(SceneManager.ACTION_REPLACE, "Adventure");
		SceneAdventure scene = GameObject.Find("Adventure").GetComponent<SceneAdventure>();
		Assert.True(Player.RunUntil(() => !scene.mLoading.gameObject.activeSelf, 10));
		return scene;
	}

	/// <summary>Writes a character's adventure into its row as startNow would have done minutes ago.</summary>
	static void Running(int chIndex, double startedMinutesAgo, double endsInMinutes, bool potion = false)
	{
		DBCharecter ch = DB.selectCharecter(chIndex);
		ch.status = 10;
		ch.adventureBuff = potion;
		ch.adventureStartTime = ch.adventureTime = Now.AddMinutes(-startedMinutesAgo).ToString();
		ch.adventureEndTime = Now.AddMinutes(endsInMinutes).ToString();
		DB.update(ch);
	}

	/// <summary>Taps the character's cell in the adventure list.</summary>
	static PopupAdventure Touch(SceneAdventure scene, int chIndex)
	{
		scene.mScrollView.mGrid.transform.Find(chIndex.ToString()).GetComponent<GridItemAdventure>().onTouch();
		Player.RunFrames(3);
		Assert.True(scene.mPopupAdventure.gameObject.activeSelf);
		return scene.mPopupAdventure;
	}

	static void OnQuest(int type)
	{
		TestGame.StartQuest(Enumerable.Range(0, Singleton<JsonDataManager>.Instance.getQuestCount())
			.First(i => Singleton<JsonDataManager>.Instance.getQuestInfo(i).type == type));
	}

	/// <summary>The gold lines of the log: each within the class's range, summing to the gold found.</summary>
	static void AssertGold(DBCharecter ch, int min, int max)
	{
		int[] golds = DB.selectAdventureLog(ch.chIndex).Where(l => l.type == 3)
			.Select(l => int.Parse(l.message.Split(' ')[1])).ToArray();
		Assert.NotEmpty(golds);
		Assert.All(golds, g => Assert.InRange(g, min, max));
		Assert.Equal(ch.adventureGold, golds.Sum());
	}

	static void SetGems(int gems)
	{
		User.minusGem(User.getGem());
		User.addGem(gems);
	}

	[Fact]
	public void SendWithAndWithoutPotion_NotEnoughGemsAndFullSlots()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneAdventure scene = ToAdventure(0, 1, 8, 2);
			PopupItemBuy buy = SceneBase.Instance.popupItemBuy;

			// The potion for class 1 costs 2 gems; with 1 gem the start stops at the toast.
			SetGems(1);
			OnQuest(3011);
			PopupAdventure popup = Touch(scene, 0);
			popup.onPotionCheck();
			Assert.Equal("2", popup.mLabelGem.text);
			popup.onStart();
			buy.onBuy();
			Assert.True(TestGame.Toasted("MENT_LOW_GEM"));
			Assert.Equal(0, DB.selectCharecter(0).status);

			SetGems(100);
			popup.onStart();
			buy.onBuy();
			DBCharecter ch = DB.selectCharecter(0);
			Assert.Equal(10, ch.status);
			Assert.True(ch.adventureBuff);
			Assert.Equal(98, User.getGem());
			Assert.Equal(TimeSpan.FromMinutes(30), DateTime.Parse(ch.adventureEndTime) - DateTime.Parse(ch.adventureStartTime));
			Assert.Equal(1800, UTNotifications.Manager.Instance.Scheduled[100].Seconds);
			Assert.Equal(2, User.getQuestProcess());

			// Without the potion: no gems taken, quest 3001 + class (3002 for class 1).
			OnQuest(3002);
			Touch(scene, 1).onStart();
			Assert.False(buy.gameObject.activeSelf);
			ch = DB.selectCharecter(1);
			Assert.Equal(10, ch.status);
			Assert.False(ch.adventureBuff);
			Assert.Equal(98, User.getGem());
			Assert.Equal(2, User.getQuestProcess());

			// A class 2 character runs an hour; quest 3001 counts any start.
			OnQuest(3001);
			Touch(scene, 8).onStart();
			ch = DB.selectCharecter(8);
			Assert.Equal(TimeSpan.FromHours(1), DateTime.Parse(ch.adventureEndTime) - DateTime.Parse(ch.adventureStartTime));
			Assert.Equal(3600, UTNotifications.Manager.Instance.Scheduled[108].Seconds);
			Assert.Equal(2, User.getQuestProcess());
			Assert.Equal("3/3", scene.mLabelText.text);
			// Every third start shows an interstitial.
			Assert.Contains("Day7ADLib ShowADMid none", Debug.Lines);

			// Three slots are taken: the fourth start shows the toast and closes the popup.
			Touch(scene, 2).onStart();
			Assert.True(TestGame.Toasted("MENT_ADVENTURE_CANT_START"));
			Assert.False(popup.gameObject.activeSelf);
			Assert.Equal(0, DB.selectCharecter(2).status);
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void RunEvery30SecondsLogsAndFinishes()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneAdventure scene = ToAdventure(0, 13);
			// Class 1 (30 min) sent 40 minutes ago with the potion; class 4 (3 h) sent an hour ago.
			Running(0, 40, -10, true);
			Running(13, 60, 120);
			Player.RunFor(31);

			DBCharecter done = DB.selectCharecter(0);
			Assert.Equal(11, done.status);
			Assert.Equal(string.Empty, done.adventureEndTime);
			// Class 1 finds 20 - 4..2 gold a win, doubled by the potion.
			AssertGold(done, 32, 44);

			DBCharecter running = DB.selectCharecter(13);
			Assert.Equal(10, running.status);
			Assert.InRange((Now - DateTime.Parse(running.adventureTime)).TotalMinutes, 0, 5);
			AssertGold(running, 11, 17);
			Assert.Equal(DB.selectAdventureLog(13).Count, Touch(scene, 13).mTextList.lines.Count);
			Assert.Equal("2/3", scene.mLabelText.text);
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void FinishEarlyWithGems_NotEnoughGems()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneAdventure scene = ToAdventure(0);
			Running(0, 5, 25);
			OnQuest(3031);
			PopupAdventure popup = Touch(scene, 0);
			// 25 minutes left: 25 / 15 + 1 = 2 gems.
			Assert.Equal("2", popup.mLabelUseGem.text);

			SetGems(1);
			popup.onUseGem();
			Assert.True(TestGame.Toasted("MENT_LOW_GEM"));
			Assert.False(SceneBase.Instance.popupItemBuy.gameObject.activeSelf);

			SetGems(10);
			popup.onUseGem();
			SceneBase.Instance.popupItemBuy.onBuy();
			Assert.Equal(8, User.getGem());
			Assert.Contains(100, UTNotifications.Manager.Instance.Cancelled);
			Assert.Equal(2, User.getQuestProcess());
			Assert.True(Player.RunUntil(() => DB.selectCharecter(0).status == 11, 10));
			Assert.True(Player.RunUntil(() => popup.gameObject.activeSelf && popup.mBtnGet.gameObject.activeSelf, 5));
			// The remaining 25 minutes were run at once: class 1 finds 20 - 4..2 gold a win.
			AssertGold(DB.selectCharecter(0), 16, 22);
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void CollectRewardOpensEachCanInTurn()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneAdventure scene = ToAdventure(0);
			DBCharecter ch = DB.selectCharecter(0);
			ch.status = 11;
			ch.adventureGold = 100;
			ch.adventureTicket = 2;
			ch.adventureCan = 2;
			DB.update(ch);
			DB.insert(new DBAdventureLog { chIndex = 0, type = 3, time = "10:00", message = "gold" });
			int tickets = User.getTicket();
			int levels = DB.selectCharecters().Sum(c => c.level);

			Touch(scene, 0).onEnd();
			Assert.Equal("+100", scene.mGoldAnimation.GetComponentInChildren<UILabel>().text);
			Assert.Equal(tickets + 2, User.getTicket());
			Assert.Equal(0, DB.selectCharecter(0).status);
			Assert.Empty(DB.selectAdventureLog(0));
			DBDailyQuest daily = DB.selectDailyQuest().First(q => Singleton<JsonDataManager>.Instance.getDailyQuestInfo()[q.questIndex] is DataDailyQuest d && d.type == 3101);
			Assert.True(daily.isComplete);

			// Each can gives a character (new or one level up) after the previous reward popup closes.
			PopupGetCharecter got = SceneBase.Instance.popupGetCharecter;
			for (int can = 1; can <= 2; can++)
			{
				Assert.True(Player.RunUntil(() => got.gameObject.activeSelf && DB.selectCharecters().Sum(c => c.level) == levels + can, 5));
				Assert.Equal(2 - can, DB.selectCharecter(0).adventureCan);
				got.onClose();
			}
			Assert.True(Player.RunUntil(() => !got.gameObject.activeSelf, 5));
			Player.RunFrames(10);
			Assert.Equal(levels + 2, DB.selectCharecters().Sum(c => c.level));
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void BuySlotsUpToTheMaximum()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneAdventure scene = ToAdventure(0);
			SetGems(2000);
			Assert.True(scene.mBtnAdventurePackage.activeSelf);
			int[] prices = { 100, 200, 300, 400, 500 };
			for (int size = 1; size <= 5; size++)
			{
				scene.onAdventureSizeBuy();
				Assert.Equal(prices[size - 1].ToString(), SceneBase.Instance.popupItemBuy.mLabelCost.text);
				SceneBase.Instance.popupItemBuy.onBuy();
				Assert.Equal(size, User.getAdventureSize());
			}
			Assert.Equal(500, User.getGem());
			Assert.Equal("0/8", scene.mLabelText.text);
			// A bought slot hides the package.
			Assert.False(scene.mBtnAdventurePackage.activeSelf);

			scene.onAdventureSizeBuy();
			Assert.True(TestGame.Toasted("MENT_ADVENTURE_CANT_SIZE"));
			Assert.False(SceneBase.Instance.popupItemBuy.gameObject.activeSelf);
			Assert.Equal(5, User.getAdventureSize());
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void SlotPackageWhileNoSlotBought()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneAdventure scene = ToAdventure(0);
			SetGems(1200);
			Assert.True(scene.mBtnAdventurePackage.activeSelf);
			scene.onClick_Adventure();
			Assert.Equal("1000", SceneBase.Instance.popupItemBuy.mLabelCost.text);
			SceneBase.Instance.popupItemBuy.onBuy();
			Assert.Equal(5, User.getAdventureSize());
			Assert.Equal(200, User.getGem());
			Assert.Equal("0/8", scene.mLabelText.text);
			Assert.True(TestGame.Toasted("MENT_ADVENTURE_SLOT"));
			Assert.False(scene.mBtnAdventurePackage.activeSelf);
			TestGame.NoExceptions();
		}
	}
}
