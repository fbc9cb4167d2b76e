/*
 * xUnit tests that play the game from Main into the incubator scene and check the user data,
 * database rows, popups, notifications and server requests that result. Each test works inside a
 * TestGame made by AtMain, so user and database state set before entering decides what entry
 * shows. Enter prepares the daily-check and event flags, Start presses Main's start button and
 * waits for the incubator, and CloseLayers dismisses whatever popups entry stacked. AddCan writes
 * a can row straight into the database, and the incubator reads it on entry. The static properties
 * look up singletons and scene objects afresh on each use, so they always reflect the live game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The incubator and getting a character, played from "Base" through Main to the incubator.
/// </summary>
public class IncubatorTests
{
	static UserInfoManager User { get { return TestGame.User; } }
	static SceneBase Base { get { return SceneBase.Instance; } }
	static DateTime Now { get { return Singleton<TimeManager>.Instance.Now; } }
	/// <summary>
	/// Looked up by name on every use, so after a scene change it finds the current incubator
	/// object.
	/// </summary>
	static SceneIncubator Incubator { get { return GameObject.Find("Incubator").GetComponent<SceneIncubator>(); } }
	/// <summary>
	/// Slots are found by a two-digit child name, e.g. Slot(3) looks for "Incubator/mGrid/03".
	/// </summary>
	static PrefabCan Slot(int i) { return GameObject.Find(string.Format("Incubator/mGrid/{0:D2}", i)).GetComponent<PrefabCan>(); }
	/// <summary>
	/// Reads only the popup's own active flag, not whether its parents are active.
	/// </summary>
	static bool Shown(Component popup) { return popup.gameObject.activeSelf; }

	/// <summary>Main's start button, the prologue seen, up to the incubator on top.</summary>
	static void Start()
	{
		// With the prologue marked seen, the start button leads on to the incubator.
		User.setPrologue(true);
		GameObject.Find("Main").GetComponent<SceneMain>().onStart();
		// Waits for both the top scene name and the found object, since the name alone does not
		// show that the object is there yet.
		Assert.True(Player.RunUntil(() => TestGame.Top == "Incubator" && GameObject.Find("Incubator") != null, 10));
	}

	/// <summary>Goes to the incubator (the daily check already done today unless asked, no time event) and
	/// closes the entry popups.</summary>
	static SceneIncubator Enter(bool dailyDone = true)
	{
		// Writing today's date as the last check means entry runs no daily check; Enter(false)
		// leaves the stored date as it was.
		if (dailyDone)
			User.lastTodayCheck(Singleton<TimeManager>.Instance.Date.ToString());
		User.setCheckEvent(false);
		Start();
		// The frames let entry stack its popups before CloseLayers removes them.
		Player.RunFrames(10);
		CloseLayers();
		return Incubator;
	}

	/// <summary>Closes the top scene's layers one by one as the player would (the buttons of those that refuse the
	/// back key) until none is left or the popup waited for shows; gives the names of the layers closed.</summary>
	static List<string> CloseLayers(Component waitFor = null)
	{
		List<string> closed = new List<string>();
		// The layer list is private to Scene, so it is read by reflection.
		System.Reflection.FieldInfo field = typeof(Scene).GetField("mLayerList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		// At most 40 layers are closed, and the loop stops early as soon as the awaited popup is
		// shown.
		for (int i = 0; i < 40 && !(waitFor != null && Shown(waitFor)); i++)
		{
			// The list is read again on each pass because the top scene may change as layers
			// close.
			List<Layer> layers = (List<Layer>)field.GetValue(TestGame.Scenes.lastScene());
			if (layers.Count == 0)
			{
				// An empty list may only mean popups are still coming, so this waits 15 frames and
				// checks the same list object again. If it is still empty the loop ends; otherwise
				// it goes round and closes them.
				Player.RunFrames(15);
				if (layers.Count == 0)
					break;
				continue;
			}
			// The last entry is the topmost layer.
			Layer layer = layers[layers.Count - 1];
			closed.Add(layer.GetType().Name);
			// These three popups are closed with their own buttons; every other layer gets
			// onEndLayer, as the back key would do.
			if (layer is PopupNews)
				((PopupNews)layer).onNext();
			else if (layer is PopupIllustGet)
				((PopupIllustGet)layer).onTouchIllust();
			else if (layer is PopupQuest)
				((PopupQuest)layer).onClose();
			else
				layer.onEndLayer();
			Player.RunFrames(10);
		}
		return closed;
	}

	/// <summary>A can in the next slot, as the shop would leave it.</summary>
	static DBCan AddCan(int canClass, double minutesLeft, bool isEnd = false, int groupId = 0)
	{
		// The end time is now plus minutesLeft, so a negative value gives a can that is already
		// due, e.g. -1 ends one minute ago.
		TestGame.DB.insert(new DBCan { createTime = Now.ToString(), endTime = Now.AddMinutes(minutesLeft).ToString(), canClass = canClass, groupId = groupId, isEnd = isEnd });
		// Relies on the new row coming last in selectCans, so that the returned row carries its
		// canID.
		return TestGame.DB.selectCans().Last();
	}

	[Fact]
	public void DailyCheckPaysResetsAndGivesTheGemParty()
	{
		using (TestGame game = TestGame.AtMain())
		{
			// Yesterday's date makes entry run the daily check.
			User.lastTodayCheck(Singleton<TimeManager>.Instance.Date.AddDays(-1).ToString());
			// These flags and the completed daily quest are set so the test can see that the daily
			// check resets them.
			User.setUnityAdCount(4);
			User.setInappNotVisible(3, true);
			User.setLowGoldPopup(true);
			// An every-day end time three days ahead is what leads on to the gem party after the
			// check.
			User.setEveryDayEndTime(Now.AddDays(3).ToString());
			TestGame.DB.deleteTable("DBDailyQuest");
			TestGame.DB.insert(new DBDailyQuest { questIndex = 0, currentCount = 3, isComplete = true });
			User.setCheckEvent(false);
			int gold = User.getGold(), gem = User.getGem();

			Start();
			// Closes the other layers only until the daily check popup shows, leaving that popup
			// for the assertions.
			CloseLayers(Base.popupTodayCheck);
			Assert.True(Shown(Base.popupTodayCheck));
			Assert.Equal(gold + 1000, User.getGold());
			Assert.Equal(Singleton<TimeManager>.Instance.Date.ToString(), User.getTodayCheck());
			List<DBDailyQuest> daily = TestGame.DB.selectDailyQuest();
			// The reset leaves five daily quest rows, and quest 0 is back to zero and not
			// complete.
			Assert.Equal(5, daily.Count);
			Assert.False(daily.Single(q => q.questIndex == 0).isComplete);
			Assert.Equal(0, daily.Single(q => q.questIndex == 0).currentCount);
			Assert.Equal(0, User.getUnityAdCount());
			Assert.False(User.getInappNotVisible(3));
			Assert.False(User.getLowGoldPopup());

			// Confirming the check is followed by the gem party popup, which pays 200 gems.
			Base.popupTodayCheck.onOk();
			CloseLayers(Base.popupGemParty);
			Assert.True(Shown(Base.popupGemParty));
			Assert.Equal(gem + 200, User.getGem());
			Base.popupGemParty.onOk();

			// Back the same day: nothing more.
			Incubator.onBack();
			Assert.True(Player.RunUntil(() => TestGame.Top == "Main", 10));
			Player.RunFrames(10);
			// A second start on the same day shows no check and leaves gold and gems as they were.
			Start();
			Player.RunFrames(10);
			Assert.False(Shown(Base.popupTodayCheck));
			Assert.Equal(gold + 1000, User.getGold());
			Assert.Equal(gem + 200, User.getGem());
		}
	}

	[Fact]
	public void EntryShowsServerPopupsAndPaysTheTimeEvent()
	{
		using (TestGame game = TestGame.AtMain())
		{
			// The campaigns that Main fetches.
			Assert.True(Player.RunUntil(() => NetWork_script.Instance.getCanData() != null, 10));
			// The package-off preference is keyed by "can" and today's date, which keeps the event
			// can popup from showing today.
			Prefs.SetBool(string.Format(Prefs.PACKAGE_POPUP_OFF, "can", Now.ToString("yyyy-MM-dd")), true);
			// Today's check is marked done so the daily popup does not take the front.
			User.lastTodayCheck(Singleton<TimeManager>.Instance.Date.ToString());
			int gold = User.getGold(), gem = User.getGem(), saves = TestGame.Logged("CreateNewSnapshot");

			Start();
			Player.RunFrames(10);
			Transform grid = Incubator.GridPremium.transform;

			// The time event pays 500 gold and 5 gems and shows the coupon toast.
			Assert.True(Player.RunUntil(() => User.getGold() == gold + 500, 10));
			Assert.Equal(gem + 5, User.getGem());
			Assert.True(TestGame.Toasted("COUPON_SUCCESS"));

			Transform packages = Base.popupEventPackage.transform;
			Assert.True(packages.Find("sprite_bg").gameObject.activeSelf);
			for (int i = 1; i <= 4; i++)
			{
				Assert.True(packages.Find("btn_premium_" + i).gameObject.activeSelf);
				Assert.True(grid.GetChild(i - 1).gameObject.activeSelf);
			}
			// The popups come one after another: the packages, then the bonus event; the event can was put off today.
			Assert.False(Shown(Base.mPopupEventBonus));
			// Four back-key presses, three frames apart, close the package popup, and only then
			// does the bonus event show.
			for (int i = 0; i < 4; i++)
			{
				Input.QueueKeyDown(KeyCode.Escape);
				Player.RunFrames(3);
			}
			Assert.False(packages.Find("btn_premium_1").gameObject.activeSelf);
			Assert.True(Shown(Base.mPopupEventBonus));
			CloseLayers();
			Assert.False(Shown(Base.popupEventCan));

			// Entry asks the server for events, confirms the welcome event, and then takes a new
			// snapshot.
			Assert.Contains(game.Server.Requests, r => r.Contains("excuteGetEvt"));
			Assert.Contains(game.Server.Requests, r => r.Contains("excuteConfEvtOne") && r.Contains("evtId=EVT_WELCOME"));
			Assert.True(Player.RunUntil(() => TestGame.Logged("CreateNewSnapshot") > saves, 10));
		}
	}

	[Fact]
	public void TappingACanShortensItAndSavesAfterTheLastTap()
	{
		using (TestGame game = TestGame.AtMain())
		{
			DBCan can = AddCan(1, 60);
			SceneIncubator incubator = Enter();
			int gem = User.getGem(), taps = 0;
			// Taps at least 100 times, then goes on, up to 1000 taps, until a tap pays gems.
			while (taps < 100 || (User.getGem() == gem && taps < 1000))
			{
				Slot(0).onTouch();
				taps++;
			}
			Assert.True(User.getGem() > gem);
			Assert.Contains(Debug.Lines, l => l.Contains("ShowADMid"));
			// Right after the taps nothing is stored yet; touchSec is written only when the tap
			// animations end.
			Assert.Equal(0f, TestGame.DB.selectCans()[0].touchSec);
			// Each tap leaves one time label under the incubator.
			Assert.Equal(taps, incubator.GetComponentsInChildren<PrefabAnimationTime>().Length);

			// Each tap's time label goes away at the end of its move.
			Player.RunFor(2.5f);
			Assert.Empty(incubator.GetComponentsInChildren<PrefabAnimationTime>(true));
			// Each tap takes 5 seconds off, e.g. 100 taps store 500 and move the notification to
			// 3090–3100 seconds, allowing 10 seconds of slack.
			Assert.Equal(5f * taps, TestGame.DB.selectCans()[0].touchSec);
			Assert.InRange(UTNotifications.Manager.Instance.Scheduled[can.canID].Seconds, 3600 - 5 * taps - 10, 3600 - 5 * taps);

			// The buyable slot beside it takes no taps.
			incubator.onRight();
			Slot(1).onTouch();
			Player.RunFor(2.5f);
			Assert.Equal(5f * taps, TestGame.DB.selectCans()[0].touchSec);
		}
	}

	[Fact]
	public void HatchingLevelsUpOrAddsTheCharacterAndCountsQuests()
	{
		using (TestGame game = TestGame.AtMain())
		{
			// The character is written through simpleSql, so hatching it must raise it from level
			// 3.
			TestGame.DB.simpleSql.Insert(new DBCharecter { chIndex = 0, chClass = 1, level = 3 });
			// Slot upgrade level 1 gives a second slot, which holds the second finished can.
			User.setIncubatorUpgrade(4, 1);
			AddCan(1, -1, true);
			AddCan(1, -1, true);
			User.setQuestIndex(1);
			User.setQuestProcess(1);
			SceneIncubator incubator = Enter(false);
			// With gold at zero, the hatch's 50 gold leaves exactly 50, and the low-gold guide
			// then shows.
			User.minusGold(User.getGold());

			// The tutorial's quest 2 gives the first character, here levelled up.
			Slot(0).onCanOpen();
			Assert.True(Player.RunUntil(() => Shown(Base.popupGetCharecter), 10));
			Assert.Equal(4, TestGame.DB.selectCharecter(0).level);
			Assert.Single(TestGame.DB.selectCans());
			// Each hatch adds one to daily quest 0's count, and the active quest moves to process
			// 2.
			Assert.Equal(1, TestGame.DB.selectDailyQuest().Single(q => q.questIndex == 0).currentCount);
			Assert.Equal(2, User.getQuestProcess());
			Assert.Equal(50, User.getGold());
			Assert.Contains("PopupLowGold", CloseLayers());

			// The other can moves up; quest 6 gives the seventh character, new. The low-gold guide is not shown twice a day.
			User.setQuestIndex(5);
			User.setQuestProcess(1);
			Slot(0).onCanOpen();
			Assert.True(Player.RunUntil(() => Shown(Base.popupGetCharecter), 10));
			DBCharecter added = TestGame.DB.selectCharecter(6);
			Assert.Equal(1, added.level);
			Assert.True(added.isNew);
			Assert.Empty(TestGame.DB.selectCans());
			Assert.Equal(2, TestGame.DB.selectDailyQuest().Single(q => q.questIndex == 0).currentCount);
			Assert.Equal(2, User.getQuestProcess());
			// The low-gold guide does not show again on the same day.
			Assert.DoesNotContain("PopupLowGold", CloseLayers());
		}
	}

	[Fact]
	public void GemsOpenACanAtOnce()
	{
		using (TestGame game = TestGame.AtMain())
		{
			DBCan can = AddCan(1, 10);
			User.setQuestIndex(4);
			User.setQuestProcess(1);
			SceneIncubator incubator = Enter();
			// Five gems are too few for the 10-gem price, so the buy only shows a toast and
			// changes nothing.
			User.minusGem(User.getGem());
			User.addGem(5);

			incubator.onCanOpen();
			Assert.True(Shown(incubator.mPopupCanOpen));
			Assert.Equal("10", incubator.mPopupCanOpen.mLabelPrice.text);
			incubator.mPopupCanOpen.onBuy();
			Assert.True(TestGame.Toasted("MENT_LOW_GEM"));
			Assert.False(TestGame.DB.selectCans()[0].isEnd);
			Assert.Equal(5, User.getGem());

			// With 105 gems the buy takes 10, marks the can ended, cancels its notification and
			// shows the open button.
			User.addGem(100);
			incubator.onCanOpen();
			incubator.mPopupCanOpen.onBuy();
			Assert.Equal(95, User.getGem());
			Assert.True(TestGame.DB.selectCans()[0].isEnd);
			Assert.Contains(can.canID, UTNotifications.Manager.Instance.Cancelled);
			Assert.True(Slot(0).mCanOpen.activeSelf);
			Assert.Equal(2, User.getQuestProcess());

			// A finished can opens no popup.
			CloseLayers();
			incubator.onCanOpen();
			Assert.False(Shown(incubator.mPopupCanOpen));
		}
		// Taps past the end time (40 x 5 s off a minute): the open costs nothing and pays nothing back.
		using (TestGame game = TestGame.AtMain())
		{
			// 40 taps at 5 seconds take 200 seconds off a one-minute can, so its price drops to 0.
			AddCan(1, 1);
			SceneIncubator incubator = Enter();
			for (int i = 0; i < 40; i++) Slot(0).onTouch();
			int gem = User.getGem();
			incubator.onCanOpen();
			Assert.Equal("0", incubator.mPopupCanOpen.mLabelPrice.text);
			incubator.mPopupCanOpen.onBuy();
			Assert.Equal(gem, User.getGem());
			Assert.True(TestGame.DB.selectCans()[0].isEnd);
		}
	}

	[Fact]
	public void UpgradesPayTheNextLevelOfEachCategory()
	{
		using (TestGame game = TestGame.AtMain())
		{
			User.setQuestIndex(2);
			User.setQuestProcess(1);
			SceneIncubator incubator = Enter();
			PopupIncubatorUpgrade popup = incubator.mPopupIncubatorUpgrade;
			incubator.onIncubatorUpgrade();
			Player.RunFrames(3);
			Assert.True(Shown(popup));
			// The test starts from 3500 gold and 50 gems.
			User.minusGold(User.getGold());
			User.addGold(3500);
			User.minusGem(User.getGem());
			User.addGem(50);

			// Room 2, Bucket 2, Worker 1, Touch 2, Slot 2: 300 + 500 + 300 + 400 + 1000 gold.
			int[] levels = { 1, 1, 0, 1, 1 };
			for (int c = 0; c < 5; c++)
			{
				popup.mUpgradeItems[c].onBuy();
				Base.popupItemBuy.onBuy();
				Assert.Equal(levels[c], User.getIncubatorUpgrade(c));
			}
			Assert.Equal(1000, User.getGold());
			Assert.Equal(2, User.getQuestProcess());
			Assert.Equal("room_2", incubator.mSpriteRoom.sprite2D.name);
			Assert.Equal("slot_2", Slot(0).mSpriteCanBg.sprite2D.name);

			// Room 3 in gems is the last: the item shows complete.
			popup.mUpgradeItems[0].onBuy();
			Base.popupItemBuy.onBuy();
			Assert.Equal(2, User.getIncubatorUpgrade(0));
			Assert.Equal(0, User.getGem());
			Assert.True(popup.mUpgradeItems[0].mComplete.activeSelf);
			Assert.False(popup.mUpgradeItems[0].mBtnBuy.activeSelf);

			// Not enough: Bucket 3 (100 gems) shows the toast, Worker 2 (800 gold) the gold guide.
			popup.mUpgradeItems[1].onBuy();
			Base.popupItemBuy.onBuy();
			Assert.True(TestGame.Toasted("MENT_LOW_GEM"));
			Assert.Equal(1, User.getIncubatorUpgrade(1));
			// Without gold, Worker 2's 800-gold price opens the gold guide instead.
			User.minusGold(User.getGold());
			popup.mUpgradeItems[2].onBuy();
			Base.popupItemBuy.onBuy();
			Assert.True(Shown(Base.popupGuide));
			Assert.Equal(0, User.getIncubatorUpgrade(2));
		}
	}

	// A slot
	[Fact]
	public void BuyingASlotAddsTheNextOne()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneIncubator incubator = Enter();
			User.minusGold(User.getGold());
			User.minusGem(User.getGem());

			// The second slot costs 1000 gold; with none, the buy opens the gold guide.
			Slot(1).onBuy();
			Assert.Equal("1000", Base.popupItemBuy.mLabelCost.text);
			Base.popupItemBuy.onBuy();
			Assert.True(Shown(Base.popupGuide));
			Assert.Equal(0, User.getIncubatorUpgrade(4));
			CloseLayers();

			User.addGold(1000);
			Slot(1).onBuy();
			Base.popupItemBuy.onBuy();
			Assert.Equal(1, User.getIncubatorUpgrade(4));
			Assert.Equal(0, User.getGold());
			// Once bought, slot 1 becomes an empty slot and slot 2 offers itself for sale.
			Assert.True(Slot(1).mShop.activeSelf);   // an empty slot, leading to the shop
			Assert.True(Slot(2).mBuy.activeSelf);

			// Slot 3 costs 100 gems.
			Slot(2).onBuy();
			Base.popupItemBuy.onBuy();
			Assert.True(TestGame.Toasted("MENT_LOW_GEM"));
			Assert.Equal(1, User.getIncubatorUpgrade(4));
		}
	}

	// The slot package and the shop
	[Fact]
	public void SlotPackageGivesEverySlotAndInviteGoesToTheShop()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneIncubator incubator = Enter();
			User.minusGem(User.getGem());

			// The package costs 1000 gems; without them the buy shows a toast and the slot level
			// stays 0.
			incubator.onClick_SlotPackage();
			Assert.Equal("1000", Base.popupItemBuy.mLabelCost.text);
			Base.popupItemBuy.onBuy();
			Assert.True(TestGame.Toasted("MENT_LOW_GEM"));
			Assert.Equal(0, User.getIncubatorUpgrade(4));

			User.addGem(1000);
			int saves = TestGame.Logged("CreateNewSnapshot");
			incubator.onClick_SlotPackage();
			Base.popupItemBuy.onBuy();
			// The package sets slot upgrade level 4, so slot index 4 is open, turns the package
			// off and saves a snapshot.
			Assert.Equal(4, User.getIncubatorUpgrade(4));
			Assert.Equal(0, User.getGem());
			Assert.False(User.getInappPackageEnable(5));
			Assert.True(Slot(4).mShop.activeSelf);
			Assert.True(Player.RunUntil(() => TestGame.Logged("CreateNewSnapshot") > saves, 10));

			// Offered only while one slot is owned.
			incubator.onClick_SlotPackage();
			Assert.False(Shown(Base.popupItemBuy));

			// Inviting from a slot replaces the incubator with the shop, opened at index 1.
			Slot(0).onInvite();
			Assert.True(Player.RunUntil(() => TestGame.Top == "Shop", 10));
			Player.RunFrames(10);
			Assert.Equal(1, TestGame.Scenes.lastScene().getData("index"));
			Assert.Null(GameObject.Find("Incubator"));
		}
	}

	[Fact]
	public void NewCharactersOpenBuildingsAndStories()
	{
		using (TestGame game = TestGame.AtMain())
		{
			Enter();
			// Inserting a new character while in the incubator raises the news popup, which opens
			// building 1.
			TestGame.DB.insert(new DBCharecter { chIndex = 0, chClass = 1, level = 1, isNew = true });
			Assert.True(Player.RunUntil(() => Shown(Base.popupNews), 10));
			Assert.Equal(0, User.getTownBuildInfo(1));
			Assert.Equal("Building 1", Base.popupNews.mLabelBuildTitle.text);

			// Character index 6 opens building 2 and its first story, while building 3 stays at
			// -1.
			TestGame.DB.insert(new DBCharecter { chIndex = 6, chClass = 1, level = 1, isNew = true });
			Player.RunFrames(20);
			Assert.Equal(0, User.getTownBuildInfo(2));
			Assert.Equal(-1, User.getTownBuildInfo(3));
			DBBuildStory story = TestGame.DB.selectBuildStory(1, 0).Single();
			Assert.True(story.isOpen && story.isNew);

			Base.popupNews.onNext();
			Assert.Equal("Building 2", Base.popupNews.mLabelBuildTitle.text);
			// The next button turns on as the open clip ends.
			Assert.False(Base.popupNews.mBtnNext.enabled);
			Assert.True(Player.RunUntil(() => Base.popupNews.mBtnNext.enabled, 2));
			Base.popupNews.onNext();
			// After the buildings, the popup shows the new story.
			Assert.True(Base.popupNews.mCans.activeSelf);
			Assert.Equal("Building 1 Story", Base.popupNews.mLabelCanTitle.text);
			Base.popupNews.onNext();
			Assert.False(Shown(Base.popupNews));
		}
	}

	[Fact]
	public void ReceivingACharacterPaysAndLeadsToItsStoryAndLibrary()
	{
		using (TestGame game = TestGame.AtMain())
		{
			// Level 15 brings the illustration popup after the character popup.
			TestGame.DB.simpleSql.Insert(new DBCharecter { chIndex = 0, chClass = 1, level = 15 });
			// Bucket upgrade level 1 multiplies the 50-gold reward by 1.2, which gives 60.
			User.setIncubatorUpgrade(1, 1);
			User.setChStoryNew(0, 0, true);
			User.setQuestIndex(17);
			User.setQuestProcess(1);
			Enter();
			int gold = User.getGold(), point = User.getPoint(), cans = User.getCanCount();
			PopupGetCharecter popup = Base.popupGetCharecter;

			popup.popupAnimation(0, false);
			Assert.Equal(gold + 60, User.getGold());   // 50 x Bucket 2's 1.2
			Assert.Equal(point + 1, User.getPoint());
			Assert.Equal(cans + 1, User.getCanCount());
			Assert.Equal("Nice to meet you. I am Character 1.", popup.mLabelText.text);
			Assert.True(popup.mBtnStory.gameObject.activeSelf);
			Assert.Equal(2, User.getQuestProcess());   // quest 18: an illustration complete
			Assert.True(Player.RunUntil(() => Shown(Base.popupIllustGet), 10));

			// The share, a picture of the card that Capture lays out, pays 5 points once per character.
			popup.onTwitter();
			// The share pays 5 points on top of the 1 point the receipt paid, hence point + 6. The
			// share then marks the character, so a second share pays nothing.
			Assert.True(Player.RunUntil(() => User.getPoint() == point + 6, 10));
			Assert.True(TestGame.DB.selectCharecter(0).isTwitter);
			Assert.Same(popup.mSpriteCharecter.sprite2D, Base.TwitterCapture.SpriteCh.sprite2D);
			Assert.Equal("I got " + popup.mLabelTitle.text + ".", Base.TwitterCapture.LabelName.text);
			Assert.Equal(1, TestGame.Logged("[image]"));
			popup.onTwitter();
			Player.RunFor(1);
			Assert.Equal(point + 6, User.getPoint());

			popup.onStory();
			Assert.True(Player.RunUntil(() => TestGame.Top == "Talk", 10));
			Player.RunFrames(10);
			// The story button opens the character's first talk script and clears its new-story
			// flag.
			Assert.Equal("Xml/EN/ch1_1", TestGame.Scenes.lastScene().getData("filepath"));
			Assert.False(User.getChStoryNew(0, 0));
			TestGame.Go(SceneManager.ACTION_POP, "Incubator");

			popup.popupAnimation(0, false);
			popup.onLibrary();
			Assert.True(Player.RunUntil(() => TestGame.Top == "Library", 10));
			Player.RunFrames(10);
			Assert.Equal(0, TestGame.Scenes.lastScene().getData("index"));
		}
	}

	[Fact]
	public void AnIllustrationSharePaysOnce()
	{
		using (TestGame game = TestGame.AtMain())
		{
			Enter();
			int point = User.getPoint();
			PopupIllustGet popup = Base.popupIllustGet;
			// Shows character 0's illustration directly. Its share pays 5 points once, records
			// that illustration as shared and hides the share button.
			popup.showIllust(TestGame.DB.getChInfo(0));
			Assert.True(Shown(popup));
			Assert.Equal("illust_1", popup.SpriteIllust.sprite2D.name);
			Assert.True(popup.mSpriteTwitter.activeSelf);

			popup.OnTwitter();
			Assert.True(Player.RunUntil(() => User.getPoint() == point + 5, 10));
			Assert.True(User.getIllustTwitter("illust_1"));
			Assert.Equal(1, TestGame.Logged("SPTwitter Post: "));
			Assert.False(popup.mSpriteTwitter.activeSelf);
			popup.OnTwitter();
			Player.RunFor(1);
			Assert.Equal(point + 5, User.getPoint());
			Assert.True(TestGame.Toasted("TEXT_TWITTER_SUCCESS"));
		}
	}
}
