/*
 * Drives the shop and offer popups from the handlers their buttons call, then checks results
 * through the user balances, the database, toasts counted by TestGame, and the log lines written
 * when the store is asked. Campaign data comes from the test server, so tests that need packages
 * or the bonus first wait for Main's fetch. The event-package test then starts a second game on
 * the same data folder to see which offers its saved Prefs keys keep hidden. The helpers find
 * popups and buttons by their child names, so renaming a prefab child breaks them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The gold shop and low-gold guide, gems for real money, the starter package, the
/// event packages, the bonus-event popup, the in-app offer popup and buying characters with points.
/// Billing answers unpaid: only RaisePurchaseSucceeded (as the store after a payment) pays.
/// </summary>
public class InappTests
{
	static UserInfoManager User { get { return TestGame.User; } }
	static SceneBase Base { get { return SceneBase.Instance; } }

	/// <summary>
	/// Counts the logged store requests for productId; the tests expect 1 to show the store was
	/// asked once and that a repeat tap did not ask again.
	/// </summary>
	static int StoreAsked(string productId)
	{
		return TestGame.Logged("Day7InappManager InappPurchase " + productId);
	}

	/// <summary>Waits for the campaigns that Main fetches (package, bonus, can).</summary>
	static void FetchCampaigns()
	{
		// A non-null can data is taken as the sign that the fetch has answered; package and bonus
		// data are read after this point on that basis.
		Assert.True(Player.RunUntil(() => NetWork_script.Instance.getCanData() != null, 10));
	}

	/// <summary>Pushes the Incubator, whose entry builds the event packages.</summary>
	static SceneIncubator ToIncubatorWithPackages()
	{
		TestGame.Go(SceneManager.ACTION_PUSH, "Incubator");
		return GameObject.Find("Incubator").GetComponent<SceneIncubator>();
	}

	/// <summary>The top bar of a tab scene (the shop), as the player reaches it.</summary>
	static LayoutTopbar Topbar()
	{
		// Shop is pushed only when it is not already on top, so repeated calls within one test do
		// not stack copies.
		if (TestGame.Top != "Shop") TestGame.Go(SceneManager.ACTION_PUSH, "Shop");
		return TestGame.InScene<LayoutTopbar>("Shop");
	}

	/// <summary>
	/// The event package popup holds one child per package, btn_premium_1 to 4; its activeSelf is
	/// what the tests read as the package being offered.
	/// </summary>
	static GameObject EventPopup(int n) { return Base.popupEventPackage.transform.Find("btn_premium_" + n).gameObject; }

	static void Premium(SceneIncubator incubator, int n)
	{
		string name = "btn_premium_" + n;
		// Calls the incubator's premium button handler with a button of the same name, as a tap
		// would.
		incubator.GridPremium.transform.Find(name).GetComponent<PremiumPackageBtn>().onClick(TestGame.Button(name));
	}

	[Fact]
	public void GoldShopBuysGoldWithGemsAndLowGoldGuideLeads()
	{
		using (TestGame game = TestGame.AtMain())
		{
			PopupGold popup = Base.popupGold;
			Topbar().onGold();
			Assert.True(Player.RunUntil(() => Base.popupInapp.gameObject.activeSelf, 5));
			Assert.True(popup.mTabGold.activeSelf);
			// The first gold/gem popup offers the box tab once, when it has slid in.
			Assert.True(Base.popupInapp.mTabs[PopupInapp.TYPE_BOX].value);
			Base.popupInapp.onClose();

			// 1000 gold for 10 gems: gems are checked first.
			PrefabShopGoldGemItem item = popup.mGridGold.transform.GetChild(0).GetComponent<PrefabShopGoldGemItem>();
			// With 0 gems the first gold item fails: one low-gem toast, no confirm popup, and gold
			// unchanged.
			item.onBuy();
			Player.RunFrames(2);
			Assert.Equal(1, TestGame.Toasts(Localization.Get("MENT_LOW_GEM")));
			Assert.False(Base.popupItemBuy.gameObject.activeSelf);
			Assert.Equal(0, User.getGold());

			// With 25 gems the 10-gem price is paid: 25 - 10 = 15 gems left, and gold goes from 0
			// to 1000.
			User.addGem(25);
			item.onBuy();
			Assert.True(Base.popupItemBuy.gameObject.activeSelf);
			Base.popupItemBuy.onBuy();
			Assert.Equal(1000, User.getGold());
			Assert.Equal(15, User.getGem());
			popup.onClose();
			// One second lets the close finish before the popup is checked as inactive.
			Player.RunFor(1);
			Assert.False(popup.gameObject.activeSelf);

			// The ticket button opens the same gold popup on its gold tab.
			Topbar().onTicket();
			Assert.True(popup.gameObject.activeSelf && popup.mTabGold.activeSelf);
			popup.onClose();
			Player.RunFor(1);

			PopupLowGold guide = Base.popupGuide;
			guide.popup();
			guide.onGold();
			Assert.False(guide.gameObject.activeSelf);
			Assert.True(popup.gameObject.activeSelf && popup.mTabGold.activeSelf);
			popup.onClose();
			Player.RunFor(1);

			guide.popup();
			// onAdventure leads to the Adventure scene and leaves two scenes on the stack.
			guide.onAdventure();
			Assert.True(Player.RunUntil(() => TestGame.Top == "Adventure", 10));
			Assert.Equal(2, TestGame.Scenes.sceneCount());
		}
	}

	[Fact]
	public void GemsForRealMoneyPayOnlyOnThePurchaseEvent()
	{
		using (TestGame game = TestGame.AtMain())
		{
			FetchCampaigns();
			PopupGold popup = Base.popupGold;
			Topbar().onGem();
			Player.RunFrames(5);
			Assert.True(popup.mTabGem.activeSelf);
			Assert.True(popup.ob_EventMesBox.activeSelf);

			PrefabShopGoldGemItem small = popup.mGridGem.transform.GetChild(0).GetComponent<PrefabShopGoldGemItem>();
			small.onBuy();
			// After the request gems are still 0: asking the store alone pays nothing.
			Player.RunFor(1);
			Assert.Equal(1, StoreAsked("can_ruby_glo_5500"));
			Assert.Equal(0, User.getGem());

			// Snapshot count before the payment; exactly one more a second after it shows that a
			// payment triggers a cloud save.
			int saves = TestGame.Logged("CreateNewSnapshot");
			Day7InappManager.RaisePurchaseSucceeded("can_ruby_glo_5500");
			// 100 gems from shop_gem plus the server's bonus for product 1 (10 gems).
			Assert.Equal(110, User.getGem());
			Assert.Equal(1, TestGame.Toasts(string.Format(Localization.Get("MENT_BUY_COMPLETE"), string.Format(Localization.Get("ITEM_NAME_2"), 100))));
			Player.RunFor(1);
			Assert.Equal(saves + 1, TestGame.Logged("CreateNewSnapshot"));
			// getViewFalse stays false after this first gem purchase and becomes true after the
			// second one below.
			Assert.False(User.getViewFalse());

			popup.mGridGem.transform.GetChild(1).GetComponent<PrefabShopGoldGemItem>().onBuy();
			Assert.Equal(1, StoreAsked("can_ruby_glo_11000"));
			Assert.Equal(110, User.getGem());
			Day7InappManager.RaisePurchaseSucceeded("can_ruby_glo_11000");
			// 110 to 330 means the second product adds 220 gems.
			Assert.Equal(330, User.getGem());
			Assert.True(User.getViewFalse());
		}
	}

	[Fact]
	public void StarterPackagePaysOnceThenToasts()
	{
		using (TestGame game = TestGame.AtMain())
		{
			PopupGold popup = Base.popupGold;
			popup.popupGold();
			Player.RunFrames(2);
			// ThousandPackageBuy only asks the store; gems, gold and getPackageBuy stay unchanged
			// until the payment event.
			popup.ThousandPackageBuy();
			Assert.Equal(1, StoreAsked("can_ruby_glo_099"));
			Assert.Equal(0, User.getGem());
			Assert.False(User.getPackageBuy());

			Day7InappManager.RaisePurchaseSucceeded("can_ruby_glo_099");
			// The payment gives 300 gems, 1000 gold and one ticket, and sets the bought flag that
			// shows mThousandPackageLock.
			Assert.Equal(300, User.getGem());
			Assert.Equal(1000, User.getGold());
			Assert.Equal(1, User.getTicket());
			Assert.True(User.getPackageBuy());
			Assert.True(popup.mThousandPackageLock.activeSelf);

			// A tap after the purchase toasts INAPP_BUY_MENT, and the request count stays at 1.
			popup.ThousandPackageBuy();
			Assert.Equal(1, StoreAsked("can_ruby_glo_099"));
			Assert.Equal(1, TestGame.Toasts(Localization.Get("INAPP_BUY_MENT")));
		}
	}

	[Fact]
	public void EventPackagesPayThroughInappRewardAndAreNotOfferedAgain()
	{
		// A fixed folder, so the second AtMain below reopens the same save.
		string dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		using (TestGame game = TestGame.AtMain(dataPath))
		{
			FetchCampaigns();
			SceneIncubator incubator = ToIncubatorWithPackages();
			// All four packages are offered on the first entry.
			for (int n = 1; n <= 4; n++) Assert.True(EventPopup(n).activeSelf);

			int gem = User.getGem(), gold = User.getGold(), ticket = User.getTicket(), point = User.getPoint();
			EventPopup(1).GetComponent<PrefabEventPackage>().onClick(TestGame.Button("btn_buy"));
			Assert.Equal(1, StoreAsked("can_rubypack_glo_5500"));
			Assert.Equal(gem, User.getGem());
			// The package stays shown until the payment event arrives.
			Assert.True(EventPopup(1).activeSelf);
			Day7InappManager.RaisePurchaseSucceeded("can_rubypack_glo_5500");
			// Package 1 pays 1500 gems, 1000 gold and 3 tickets, then hides and sets the
			// PACKAGE_BUY key formatted with 1 and 1.
			Assert.Equal(gem + 1500, User.getGem());
			Assert.Equal(gold + 1000, User.getGold());
			Assert.Equal(ticket + 3, User.getTicket());
			Assert.False(EventPopup(1).activeSelf);
			Assert.True(Prefs.GetBool(string.Format(Prefs.PACKAGE_BUY, 1, 1)));

			// Bought in this goods_version: its button answers with the toast, not the popup.
			Premium(incubator, 1);
			Assert.False(EventPopup(1).activeSelf);
			Assert.Equal(1, TestGame.Toasts(Localization.Get("INAPP_BUY_MENT")));

			EventPopup(4).GetComponent<PrefabEventPackage>().onClick(TestGame.Button("btn_buy"));
			Day7InappManager.RaisePurchaseSucceeded("can_selectpack_glo_8800");
			// Package 4 pays 500 points; the toast count is 2 after the second bought package is
			// tapped.
			Assert.Equal(point + 500, User.getPoint());
			Assert.False(EventPopup(4).activeSelf);
			Premium(incubator, 4);
			Assert.False(EventPopup(4).activeSelf);
			Assert.Equal(2, TestGame.Toasts(Localization.Get("INAPP_BUY_MENT")));

			// Not bought: closed with X, its button shows it again.
			EventPopup(3).GetComponent<PrefabEventPackage>().onClick(TestGame.Button("btn_x"));
			Assert.False(EventPopup(3).activeSelf);
			Premium(incubator, 3);
			Assert.True(EventPopup(3).activeSelf);

			PrefabEventPackage kran = EventPopup(2).GetComponent<PrefabEventPackage>();
			// btn_check before btn_x is the path that keeps package 2 away on the next start,
			// while package 3, closed with btn_x alone, comes back.
			kran.onClick(TestGame.Button("btn_check"));
			kran.onClick(TestGame.Button("btn_x"));
			Assert.False(EventPopup(2).activeSelf);
		}

		// Next start: the bought ones and the one put off today stay away.
		using (TestGame game = TestGame.AtMain(dataPath))
		{
			FetchCampaigns();
			ToIncubatorWithPackages();
			Assert.False(EventPopup(1).activeSelf);
			Assert.False(EventPopup(2).activeSelf);
			Assert.True(EventPopup(3).activeSelf);
			Assert.False(EventPopup(4).activeSelf);
		}
	}

	[Fact]
	public void BonusEventPopupShowsItsImageLeadsToGemsAndKeepsOffToday()
	{
		using (TestGame game = TestGame.AtMain())
		{
			// With PackagePopupOFF set, entering the Incubator and passing the daily check leads
			// to the bonus popup, which is awaited until its date label is filled.
			SceneBase.Instance.PackagePopupOFF = true;
			TestGame.Go(SceneManager.ACTION_PUSH, "Incubator");
			Base.popupTodayCheck.onOk();
			popupEventBonus bonus = Base.mPopupEventBonus;
			Assert.True(Player.RunUntil(() => bonus.gameObject.activeSelf && bonus.Label_date.text != "", 10));
			// The image request carries the EN language code of the default start.
			Assert.Contains(game.Server.Requests, r => r.Contains("/images/bonus_EN.png"));

			bonus.onClick(TestGame.Button("btn_check"));
			bonus.onClick(TestGame.Button("btn_x"));
			Assert.False(bonus.gameObject.activeSelf);
			string today = TimeManager.Instance.Now.ToString("yyyy-MM-dd");
			// The key is PACKAGE_POPUP_OFF formatted with "bonus" and today's server date as
			// yyyy-MM-dd, so it only covers the current day.
			Assert.True(Prefs.GetBool(string.Format(Prefs.PACKAGE_POPUP_OFF, "bonus", today)));

			// DataLoad with the fetched bonus data reopens the popup so that its buy button can be
			// tried.
			bonus.DataLoad(NetWork_script.Instance.getBounusData());
			bonus.onClick(TestGame.Button("btn_buy"));
			Assert.False(bonus.gameObject.activeSelf);
			Assert.True(Base.popupGold.gameObject.activeSelf && Base.popupGold.mTabGem.activeSelf);
		}
	}

	[Fact]
	public void TheGiftBoxTabOpensOnTheFirstBoxNotBought()
	{
		using (TestGame game = TestGame.AtMain())
		{
			// Box 1 is paid before the popup opens, so the box tab opens on the second tab, and
			// only the Item2 layout, with its buy button, is present.
			Day7InappManager.RaisePurchaseSucceeded("giftbox_lv1_5500");
			PopupInapp popup = Base.popupInapp;
			popup.popup(PopupInapp.TYPE_BOX);
			Player.RunFrames(1);
			LayoutInapp2 boxes = popup.mLayoutInappBox.GetComponentInChildren<LayoutInapp2>();
			Assert.Equal(new[] { false, true, false, false }, boxes.mTabs.Select(t => t.value));
			Assert.True(Assert.Single(popup.mLayoutInappBox.GetComponentsInChildren<LayoutInapp2Item2>()).mBtnBuy.activeSelf);
			Assert.Empty(popup.mLayoutInappBox.GetComponentsInChildren<LayoutInapp2Item1>());

			// The bought box shows without its buy button.
			boxes.mTabs[0].Set(true);
			Assert.False(Assert.Single(popup.mLayoutInappBox.GetComponentsInChildren<LayoutInapp2Item1>()).mBtnBuy.activeSelf);
			Assert.Empty(popup.mLayoutInappBox.GetComponentsInChildren<LayoutInapp2Item2>());
			// The selected tab's label turns black.
			Assert.Equal(Color.black, boxes.mTabs[0].GetComponentInChildren<UILabel>().color);
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void InappOfferPopupOpensOnItsTabAndAsksTheStore()
	{
		using (TestGame game = TestGame.AtMain())
		{
			// With the campaign popups marked as shown, entering the Incubator opens the in-app
			// offer popup.
			TestGame.CampaignPopupsShown();
			TestGame.Go(SceneManager.ACTION_PUSH, "Incubator");
			Base.popupTodayCheck.onOk();
			PopupInapp popup = Base.popupInapp;
			// The Incubator offers package 2 (the daily rubies) on tab TYPE_RUBY.
			Assert.True(Player.RunUntil(() => popup.gameObject.activeSelf, 5));
			Assert.True(popup.mLayoutInappBox.activeSelf && popup.mTabs[PopupInapp.TYPE_RUBY].value);
			Assert.False(popup.mLayoutAdventure.activeSelf || popup.mLayoutIncubator.activeSelf);

			popup.mLayoutInappBox.GetComponentInChildren<LayoutInapp1>().onBuy();
			Assert.Equal(1, StoreAsked("rubyparty30_5500"));
			// The popup closes as soon as the store is asked.
			Assert.False(popup.gameObject.activeSelf);
			// Paid, it is marked bought and its daily gems run for 30 days.
			Day7InappManager.RaisePurchaseSucceeded("rubyparty30_5500");
			Assert.True(User.getInappBuy("rubyparty30_5500"));
			// Whole days between getEveryDayEndTime and server now, rounded.
			Assert.Equal(30, Math.Round(DateTime.Parse(User.getEveryDayEndTime()).Subtract(TimeManager.Instance.Now).TotalDays));

			// The gift box tab holds its four boxes; the first is bought and marked bought.
			popup.popup(PopupInapp.TYPE_BOX);
			Assert.True(popup.mTabs[PopupInapp.TYPE_BOX].value);
			LayoutInapp2Item1 box = Assert.Single(popup.mLayoutInappBox.GetComponentsInChildren<LayoutInapp2Item1>());
			Assert.Empty(popup.mLayoutInappBox.GetComponentsInChildren<LayoutInapp2Item4>());
			box.onBuy();
			Assert.Equal(1, StoreAsked("giftbox_lv1_5500"));
			Day7InappManager.RaisePurchaseSucceeded("giftbox_lv1_5500");
			Assert.True(User.getInappBuy("giftbox_lv1_5500"));

			popup.popup(PopupInapp.TYPE_ADVENTURE);
			Assert.True(popup.mLayoutAdventure.activeSelf);
			Assert.False(popup.mLayoutInappBox.activeSelf || popup.mLayoutIncubator.activeSelf);
			InappAdventure adventure = Assert.Single(popup.mLayoutAdventure.GetComponentsInChildren<InappAdventure>());
			Player.RunFrames(1);
			// onNotVisible sets getInappNotVisible(4) to true, and buying still goes on
			// afterwards.
			adventure.onNotVisible();
			Assert.True(User.getInappNotVisible(4));
			adventure.onBuy();
			Assert.Equal(1, StoreAsked("bless_trip_1_16500"));
			Assert.False(popup.gameObject.activeSelf);
			// Paid, the first tier adds an adventure slot and its 800 gems.
			int gems = User.getGem();
			Day7InappManager.RaisePurchaseSucceeded("bless_trip_1_16500");
			// The adventure slot count goes from 0 to 1, alongside the gem gain.
			Assert.Equal(1, User.getAdventureSize());
			Assert.Equal(gems + 800, User.getGem());
			Assert.True(User.getInappBuy("bless_trip_1_16500"));

			// The incubator offer's first tier: an incubator slot and its 10000 gold.
			popup.popup(PopupInapp.TYPE_INCUBATOR);
			Assert.False(popup.mLayoutInappBox.activeSelf || popup.mLayoutAdventure.activeSelf);
			Assert.Single(popup.mLayoutIncubator.GetComponentsInChildren<InappIncubator>()).onBuy();
			Assert.Equal(1, StoreAsked("bless_incuslot_1_9900"));
			int gold = User.getGold();
			Day7InappManager.RaisePurchaseSucceeded("bless_incuslot_1_9900");
			// getIncubatorUpgrade(4) goes to 1, alongside the 10000 gold.
			Assert.Equal(1, User.getIncubatorUpgrade(4));
			Assert.Equal(gold + 10000, User.getGold());
			Assert.True(User.getInappBuy("bless_incuslot_1_9900"));
		}
	}

	[Fact]
	public void PointsBuyACharacterAndCountItsQuests()
	{
		using (TestGame game = TestGame.AtMain())
		{
			Topbar().onPoint();
			Player.RunFrames(5);
			PopupPointBuy popup = Base.popupPointBuy;
			Assert.True(popup.gameObject.activeSelf);
			// Six characters a page, each listed once.
			PrefabPointItem[] shown = popup.mGrid.GetComponentsInChildren<PrefabPointItem>();
			// The count of distinct sprite names equals the item count, so no character is listed
			// twice.
			Assert.Equal(shown.Length, shown.Select(i => i.mSpriteCh.sprite2D.name).Distinct().Count());
			PrefabPointItem item = popup.mGrid.transform.GetChild(0).GetComponent<PrefabPointPage>().mItems[0];
			// The test pairs the first item of the first page with the first entry of
			// getChInfos(0, true).
			DataChInfo ch = TestGame.DB.getChInfos(0, true)[0];

			item.onTouch();
			Player.RunFrames(2);
			// With no points the tap gives one low-point toast and no confirm popup.
			Assert.Equal(1, TestGame.Toasts(Localization.Get("MENT_LOW_POINT")));
			Assert.False(Base.popupItemBuy.gameObject.activeSelf);

			// With twice the price, one buy leaves 2p - p + point; for example, with price 100 and
			// point 20 that is 200 - 100 + 20 = 120.
			User.addPoint(ch.point_price * 2);
			User.setQuestIndex(10);   // quest 10 is type 5001
			User.setQuestProcess(1);
			item.onTouch();
			Assert.True(Base.popupItemBuy.gameObject.activeSelf);
			Base.popupItemBuy.onBuy();
			// The new character pays its own points (ch_info "point") as it arrives.
			Assert.Equal(ch.point_price + ch.point, User.getPoint());
			Assert.Equal(1, TestGame.DB.selectCharecter(ch.chIndex).level);
			Assert.Equal(2, User.getQuestProcess());

			User.setQuestIndex(15);   // quest 15 is type 5001 + class 1
			User.setQuestProcess(1);
			// setQuestCount(0) and popupAnimation reset the counter and the popup; the second buy
			// takes 120 - 100 + 20 = 40, which is 2 × 20, and raises the character to level 2.
			User.setQuestCount(0);
			popup.popupAnimation();
			item.onTouch();
			Base.popupItemBuy.onBuy();
			Assert.Equal(2 * ch.point, User.getPoint());
			Assert.Equal(2, TestGame.DB.selectCharecter(ch.chIndex).level);
			Assert.Equal(2, User.getQuestProcess());
		}
	}
}
