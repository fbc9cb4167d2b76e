using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Quests, daily quests, video ads and interstitials, the offerwall, sharing for rewards and the
/// pictures for posts, each from the handler its button (or the engine) calls.
/// </summary>
public class QuestTests
{
	static UserInfoManager User { get { return TestGame.User; } }

	static PopupQuest QuestPopup()
	{
		PopupQuest found = null;
		Assert.True(Player.RunUntil(() => (found = SceneBase.Instance.GetComponentsInChildren<PopupQuest>().FirstOrDefault(p => p.gameObject.activeSelf)) != null, 5));
		return found;
	}

	static SceneIncubator AtIncubator()
	{
		TestGame.CampaignPopupsShown();
		TestGame.Go(SceneManager.ACTION_PUSH, "Incubator");
		// The first visit of the day shows the daily check, which deals out the daily quests.
		Assert.True(Player.RunUntil(() => SceneBase.Instance.popupTodayCheck.gameObject.activeSelf, 5));
		SceneBase.Instance.popupTodayCheck.onOk();
		return GameObject.Find("Incubator").GetComponent<SceneIncubator>();
	}

	/// <summary>The indexes of the parts that are shown.</summary>
	static int[] Shown(GameObject[] parts) { return Enumerable.Range(0, parts.Length).Where(i => parts[i].activeSelf).ToArray(); }

	static void BuyCan(int index)
	{
		GameObject.Find("Shop").SendMessage("buyCan", Singleton<JsonDataManager>.Instance.getShopCanInfo()[index]);
		SceneBase.Instance.popupItemBuy.onBuy();
	}

	[Fact]
	public void MainQuestLine()
	{
		using (TestGame game = TestGame.AtMain())
		{
			// The incubator's quest button (the prologue's end opens the same popup): quest 1, buy a can;
			// the back key does not close it.
			AtIncubator().onQuest();
			PopupQuest popup = QuestPopup();
			Assert.Contains("1.[-] Buy a can", popup.mLabelQuestTitle.text);
			Assert.Equal(1, GameObject.Find("Incubator").GetComponent<SceneIncubator>().getLayerCount());
			Input.QueueKeyDown(KeyCode.Escape);
			Player.RunFrames(3);
			Assert.True(popup.gameObject.activeSelf);
			popup.onAccept();
			Player.RunFrames(2);
			Assert.True(popup == null);

			// Buying the can in the shop completes it; the popup comes back and pays 100 gold.
			TestGame.Go(SceneManager.ACTION_REPLACE, "Shop");
			BuyCan(0);
			Assert.Equal(2, User.getQuestProcess());
			int gold = User.getGold();
			popup = QuestPopup();
			Assert.True(popup.mBtnSuccess.activeSelf);
			// The reward is paid as its clip ends.
			popup.onSuccess();
			Assert.Equal(gold, User.getGold());
			Assert.True(Player.RunUntil(() => User.getGold() == gold + 100, 2));
			Assert.Equal(1, User.getQuestIndex());
			Assert.Equal(0, User.getQuestCount());
			Assert.Equal(1, User.getQuestProcess());

			// The next quest (open a can) is offered, and the incubator's quest button shows it again.
			popup = QuestPopup();
			Assert.Contains("2.[-] Open a can", popup.mLabelQuestTitle.text);
			popup.onAccept();
			TestGame.Go(SceneManager.ACTION_REPLACE, "Incubator");
			GameObject.Find("Incubator").GetComponent<SceneIncubator>().onQuest();
			Assert.True(QuestPopup().mBtnAccept.activeSelf);
		}
	}

	[Fact]
	public void DailyQuestsCountAndPayOnce()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneIncubator incubator = AtIncubator();
			List<DBDailyQuest> rows = TestGame.DB.selectDailyQuest();
			Assert.Equal(5, rows.Count);
			// The gold earned so far (the daily check's 1000...) counts toward "earn 3000 gold".
			Assert.True(rows[3].currentCount >= 1000);
			Assert.Equal(User.getGold(), rows[3].currentCount);

			// An unfinished quest cannot be claimed: its row is locked and its button off.
			incubator.onDailyQuest();
			Player.RunFrames(2);
			PopupDailyQuest popup = incubator.popupDailyQuest;
			Assert.True(popup.gameObject.activeSelf);
			// Of the ad buttons, only the fourth is shown.
			Assert.Equal(new[] { 3 }, Shown(popup.mAdButtons));
			PrefabDailyQuestItem cans = popup.mGrid.transform.Find("00").GetComponent<PrefabDailyQuestItem>();
			Assert.Equal("0/3", cans.mLabelCount.text);
			Assert.True(cans.mLock.activeSelf);
			Assert.False(cans.mBtnReward.enabled);
			popup.onClose();

			// Three cans opened (special cans open at once) complete it and count toward "all done".
			User.addGem(300);
			TestGame.Go(SceneManager.ACTION_REPLACE, "Shop");
			for (int i = 0; i < 3; i++)
				BuyCan(2);
			rows = TestGame.DB.selectDailyQuest();
			Assert.True(rows[0].isComplete);
			Assert.Equal(1, rows[4].currentCount);
			// The count's toast and the completion's toast go away as their clips end.
			Assert.True(SceneBase.Instance.questIngToast.gameObject.activeSelf);
			Assert.True(Player.RunUntil(() => SceneBase.Instance.GetComponentInChildren<PopupQuestToast>() != null, 1));
			Assert.True(Player.RunUntil(() => SceneBase.Instance.GetComponentsInChildren<PopupQuestToast>(true).Length == 0
				&& !SceneBase.Instance.questIngToast.gameObject.activeSelf, 5));

			TestGame.Go(SceneManager.ACTION_REPLACE, "Incubator");
			incubator = GameObject.Find("Incubator").GetComponent<SceneIncubator>();
			incubator.onDailyQuest();
			Player.RunFrames(2);
			cans = incubator.popupDailyQuest.mGrid.transform.Find("00").GetComponent<PrefabDailyQuestItem>();
			Assert.False(cans.mLock.activeSelf);
			Assert.True(cans.mBtnReward.enabled);
			int gold = User.getGold();
			cans.onReward();
			Assert.Equal(gold + 300, User.getGold());
			Assert.True(TestGame.DB.selectDailyQuest(0).isReward);
			Assert.False(cans.mBtnReward.gameObject.activeSelf);
			Assert.True(cans.mComplete.activeSelf);

			// The video row plays a video; the watched video arms it, and its claim pays 300 gold.
			VideoQuestItem video = TestGame.InScene<VideoQuestItem>("Incubator");
			video.onReward();
			Assert.True(Player.RunUntil(() => User.getVideoMisson() == 1, 2));
			Assert.Equal("1/1", video.mLabelCount.text);
			gold = User.getGold();
			video.onReward();
			Assert.Equal(gold + 300, User.getGold());
			Assert.Equal(0, User.getVideoMisson());
		}
	}

	[Fact]
	public void VideoAdsPayAndInterstitialsStopWhenBoughtOff()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneIncubator incubator = AtIncubator();
			Player.RunFor(2);

			// The floating video button (hidden until it pops up, as the quest count toast is): the ad is reported
			// finished and pays gems, a ticket or gold.
			Assert.False(SceneBase.Instance.ob_Vidoe.activeSelf || SceneBase.Instance.questIngToast.gameObject.activeSelf);
			int gold = User.getGold(), gems = User.getGem(), tickets = User.getTicket();
			SceneBase.Instance.onClick_Video();
			Assert.False(SceneBase.Instance.ob_Vidoe.activeSelf);
			Assert.True(Player.RunUntil(() => User.getUnityAdCount() == 1, 2));
			Assert.True(User.getGold() == gold + 200 || User.getGem() == gems + 10 || User.getTicket() == tickets + 1);

			// The daily quests' video row claims each watched video, plays ads up to five a day, then refuses.
			VideoQuestItem video = TestGame.InScene<VideoQuestItem>("Incubator");
			for (int i = 2; i <= 5; i++)
			{
				video.onReward();
				video.onReward();
				Assert.True(Player.RunUntil(() => User.getUnityAdCount() == i, 2));
			}
			video.onReward();
			int shown = TestGame.Logged("ShowVideoAd");
			video.onReward();
			Player.RunFrames(5);
			Assert.Equal(shown, TestGame.Logged("ShowVideoAd"));
			Assert.Equal(5, User.getUnityAdCount());
			incubator.onDailyQuest();
			Assert.False(video.mBtnReward.gameObject.activeSelf);
			Assert.True(video.mComplete.activeSelf);

			// Interstitials: every third adventure start shows one, until ads are bought off.
			int mids = TestGame.Logged("ShowADMid");
			for (int i = 0; i < 3; i++)
				SceneBase.Instance.setMiddleCount(1);
			Assert.Equal(mids + 1, TestGame.Logged("ShowADMid"));
			Day7InappManager.RaisePurchaseSucceeded("can_ruby_glo_11000");
			for (int i = 0; i < 3; i++)
				SceneBase.Instance.setMiddleCount(1);
			Assert.Equal(mids + 1, TestGame.Logged("ShowADMid"));
		}
	}

	[Fact]
	public void OfferwallPaysOnlyReportedPoints()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneIncubator incubator = AtIncubator();
			Player.RunFor(2);
			int gems = User.getGem();

			// Opened from the daily quests, the low-gold hint, the shop and the gold popup: nothing paid.
			int shown = TestGame.Logged("ShowOfferwall2");
			incubator.onDailyQuest();
			incubator.popupDailyQuest.onGoldFree1();
			SceneBase.Instance.popupGuide.popup();
			SceneBase.Instance.popupGuide.onOfferWall();
			SceneBase.Instance.popupGold.popupGold();
			SceneBase.Instance.popupGold.onClose();
			SceneBase.Instance.popupOKCancel.onOk();
			TestGame.Go(SceneManager.ACTION_REPLACE, "Shop");
			GameObject.Find("Shop").GetComponent<SceneShop>().onGoldFree1();
			Player.RunFor(2);
			Assert.Equal(shown + 4, TestGame.Logged("ShowOfferwall2"));
			Assert.Equal(gems, User.getGem());
			Assert.Equal(0, User.getBonusMisson());

			// The offerwall reports 50 points: 50 gems and the bonus mission, worth 1000 gold once.
			Day7OfferwallAds.RaiseOfferwallSuccess(50);
			Assert.Equal(gems + 50, User.getGem());
			Assert.Equal(1, User.getBonusMisson());
			TestGame.Go(SceneManager.ACTION_REPLACE, "Incubator");
			incubator = GameObject.Find("Incubator").GetComponent<SceneIncubator>();
			incubator.onDailyQuest();
			BonusQuestItem bonus = TestGame.InScene<BonusQuestItem>("Incubator");
			Assert.True(bonus.mBtnReward.enabled);
			int gold = User.getGold();
			bonus.onReward();
			Assert.Equal(gold + 1000, User.getGold());
			Assert.Equal(0, User.getBonusMisson());
			Assert.False(bonus.mBtnReward.enabled);
		}
	}

	static void LeaveAndResume()
	{
		Player.Pause(true);
		Player.Pause(false);
		Player.RunFrames(2);
	}

	[Fact]
	public void ShareBoxPaysOnResumeOnce()
	{
		using (TestGame game = TestGame.AtMain())
		{
			DateTime now = Singleton<TimeManager>.Instance.Now;
			TestGame.DB.insert(new DBCan { createTime = now.ToString(), endTime = now.AddMinutes(10).ToString(), canClass = 1 });
			SceneIncubator incubator = AtIncubator();
			Player.RunFor(2);
			// The incubator's share panel, which the gem opener's popup points at.
			btnShareBox box = incubator.mPopupCanOpen.mShareBox;
			int gold = User.getGold(), saves = TestGame.Logged("ActionGameSaveResult: OK");

			// Facebook: confirmed, the page opens, and the gold comes when the game resumes.
			box.onClick_share(TestGame.Button("btn_facebook"));
			Assert.True(SceneBase.Instance.popupOKCancel.gameObject.activeSelf);
			SceneBase.Instance.popupOKCancel.onOk();
			Assert.Equal(Strings.FACE_BOOK_EN, Application.OpenedURLs.Last());
			Assert.Equal(gold, User.getGold());
			LeaveAndResume();
			Assert.Equal(gold + 300, User.getGold());
			Assert.True(User.getSns(1));
			Assert.False(box.ShareGoldBox[0].activeSelf);
			Assert.True(Player.RunUntil(() => TestGame.Logged("ActionGameSaveResult: OK") > saves, 3));

			// Used once: the page opens again without asking, and pays nothing.
			box.onClick_share(TestGame.Button("btn_facebook"));
			Assert.False(SceneBase.Instance.popupOKCancel.gameObject.activeSelf);
			Assert.Equal(2, Application.OpenedURLs.Count(u => u == Strings.FACE_BOOK_EN));
			LeaveAndResume();
			Assert.Equal(gold + 300, User.getGold());

			// Declining uses the box up too.
			box.onClick_share(TestGame.Button("btn_youtube"));
			SceneBase.Instance.popupOKCancel.onCancel();
			LeaveAndResume();
			Assert.True(User.getSns(3));
			Assert.False(box.ShareGoldBox[2].activeSelf);
			Assert.DoesNotContain(Strings.TOUTUBE_SHARE_EN, Application.OpenedURLs);
			Assert.Equal(gold + 300, User.getGold());

			// The second gem opening of a session offers the image tweet: posted through Twitter once the
			// gem popup has closed, 300 gold.
			SceneBase.Instance.mTwitterIndex = 1;
			User.addGem(100);
			incubator.onCanOpen();
			incubator.mPopupCanOpen.onBuy();
			Assert.False(incubator.mPopupCanOpen.gameObject.activeSelf);
			SceneBase.Instance.popupOKCancel.onOk();
			Assert.True(Player.RunUntil(() => User.getGold() == gold + 600, 3));
			Assert.Equal(1, TestGame.Logged("AndroidTwitterManager Post: " + Localization.Get("TEXT_POPUP_EVENT") + " [image]"));
			Assert.True(User.getTwitterShare());
		}
	}

	[Fact]
	public void EventPagesPayOnceEach()
	{
		using (TestGame game = TestGame.AtMain())
		{
			Player.RunFor(2);
			int gold = User.getGold();

			// Main's event button: page 2 opens and pays when the game is left for it; 1 tweets the image.
			GameObject.Find("Main").GetComponent<SceneMain>().onEvent();
			PopupGold popupGold = SceneBase.Instance.popupGold;
			Assert.True(popupGold.gameObject.activeSelf);
			Assert.Empty(Shown(popupGold.mSpriteCompletes));
			popupGold.OnEventItem(TestGame.Button("2"));
			Assert.Equal("https://story.social.example/ch/samplegame", Application.OpenedURLs.Last());
			LeaveAndResume();
			Assert.Equal(gold + 300, User.getGold());
			Assert.True(User.getSns(2));
			Assert.Equal(new[] { 2 }, Shown(popupGold.mSpriteCompletes));
			popupGold.OnEventItem(TestGame.Button("1"));
			Assert.True(Player.RunUntil(() => User.getSns(1), 3));
			Assert.Equal(gold + 600, User.getGold());
			Assert.Equal(1, TestGame.Logged("SPTwitter Post: " + Localization.Get("TEXT_POPUP_EVENT") + " [image]"));
			popupGold.onClose();
			Assert.True(Player.RunUntil(() => !popupGold.gameObject.activeSelf, 3));

			// PopupEvent's buttons: a page visit (slot 4) and the Twitter post (slot 1, already paid once).
			PopupEvent popupEvent = TestGame.InScene<PopupEvent>("Base");
			popupEvent.popupAnimation();
			Assert.Equal(new[] { 1, 2 }, Shown(popupEvent.mSpriteCompletes));
			popupEvent.onTwitterView();
			LeaveAndResume();
			Assert.Equal(gold + 900, User.getGold());
			Assert.True(User.getSns(4));
			popupEvent.onClose();

			// PopupYellowId: the link pays 200 gold when the game is left for it, and closes.
			PopupYellowId yellow = TestGame.InScene<PopupYellowId>("Base");
			yellow.popupAnimation();
			yellow.onLink();
			LeaveAndResume();
			Assert.Equal(gold + 1100, User.getGold());
			Assert.False(yellow.gameObject.activeSelf);
			Assert.False(User.getMainButtonActive(0));

			// Main's event button goes once every slot is paid, slot 0 by PopupEvent's Facebook post.
			for (int i = 1; i < Integers.GOLD_SHERE.Length; i++) User.setSns(i, true);
			popupEvent.popupAnimation();
			popupEvent.onClose();
			Assert.True(User.getMainButtonActive(1));
			popupEvent.popupAnimation();
			popupEvent.onFacebookLike();
			Player.RunFrames(2);
			popupEvent.onFacebookLike();
			Assert.True(Player.RunUntil(() => User.getSns(0), 3));
			popupEvent.onClose();
			Assert.False(User.getMainButtonActive(1));
		}
	}

	[Fact]
	public void TheScreenshotKeyWritesAPicture()
	{
		using (TestGame game = TestGame.AtMain())
		{
			// The K key: screenShot writes a PNG of its camera's view, named by its collider's size.
			GameObject shooter = new GameObject("ScreenShot");
			shooter.AddComponent<Camera>();
			shooter.AddComponent<BoxCollider>().size = new Vector3(72, 128, 1);
			shooter.AddComponent<screenShot>();
			Player.RunFrames(1);
			Input.QueueKeyDown(KeyCode.K);
			Player.RunFrames(2);
			Assert.Single(Directory.GetFiles(game.DataPath, "screen_72x128_*.png"));
		}
	}
}
