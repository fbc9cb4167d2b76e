/*
 * Drives the shop scene's buy flows end to end. Each test starts a game at Main, pushes Shop with
 * an "index" entry that picks the opening tab, finds rows by child position in a tab layout's
 * grid, and calls their handlers as button presses would. Funds sets gold and gems to exact
 * amounts, so each purchase is tried one short and then with exactly enough, and Confirm stands in
 * for the buy popup's OK. Results are read back from the user info manager, the database, toasts
 * and the log. Handler exceptions show up only as log lines, so each test ends with NoExceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop (cans, the server's event can, pets, themes, skins, premium and free-gold buttons) and
/// the event altar, played from "Base" through the player, on the tab layouts the shop scene holds.
/// </summary>
public class ShopTests
{
	static UserInfoManager User { get { return TestGame.User; } }
	/// <summary>
	/// The buy confirmation popup belongs to SceneBase rather than to the shop scene, so the shop's
	/// rows and the event altar all confirm through this one instance.
	/// </summary>
	static PopupItemBuy BuyPopup { get { return SceneBase.Instance.popupItemBuy; } }

	/// <summary>
	/// The shop reads "index" from the scene data; the tests show it counts from one against mTabs:
	/// 1 turns on mTabs[0], 2 mTabs[1], 3 mTabs[2] and 4 mTabs[3].
	/// </summary>
	static Dictionary<string, object> Tab(int index) { return new Dictionary<string, object> { { "index", index } }; }

	/// <summary>
	/// A plain push, then TestGame.Go waits until Shop is on top and ten more frames have run, so
	/// the layouts have filled their grids before the component is returned.
	/// </summary>
	static SceneShop Shop(int index)
	{
		TestGame.Go(SceneManager.ACTION_PUSH, "Shop", Tab(index));
		return GameObject.Find("Shop").GetComponent<SceneShop>();
	}

	/// <summary>
	/// Rows are picked by child order under the grid, so the index follows the order the layout
	/// fills it: in the can layout 0 is the gold can, 2 the special can, 4 the free video can and 5
	/// the server's event can.
	/// </summary>
	static T Row<T>(Component grid, int index) where T : Component
	{
		return grid.transform.GetChild(index).GetComponent<T>();
	}

	/// <summary>
	/// Sets each balance to an exact value by adding the difference, which is negative when
	/// lowering; for example, with 200 gold, Funds(150, 0) calls addGold(-50).
	/// </summary>
	static void Funds(int gold, int gems)
	{
		User.addGold(gold - User.getGold());
		User.addGem(gems - User.getGem());
	}

	/// <summary>Confirms the open buy popup as its OK button does.</summary>
	static void Confirm()
	{
		// Asserting that the popup is open first makes a buy that was refused before any popup
		// appeared fail here, instead of confirming nothing.
		Assert.True(BuyPopup.gameObject.activeSelf);
		BuyPopup.onBuy();
		// The two frames let toasts and popups opened by the purchase be present when the caller
		// checks them.
		Player.RunFrames(2);
	}

	/// <summary>As TestGame.AtMain, with the servers' stand-in's campaigns changed first.</summary>
	static TestGame AtMainWithCampaigns(Action<JsonNode> change)
	{
		string dir = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data")))
			File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
		// The caller's change edits the parsed tree in place; the tree is then written back over
		// the copy, and that folder is passed as serverData.
		JsonNode campaigns = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "campaigns.json")));
		change(campaigns);
		File.WriteAllText(Path.Combine(dir, "campaigns.json"), campaigns.ToJsonString());
		return TestGame.AtMain(serverData: dir);
	}

	/// <summary>The server campaigns that Main fetches (package, bonus, can).</summary>
	static CanData FetchEventCan()
	{
		// The event can reaches the game from the server after Main starts, so this polls
		// getCanData until it is non-null, up to a limit of 10, and fails the test otherwise.
		Assert.True(Player.RunUntil(() => NetWork_script.Instance.getCanData() != null, 10));
		return NetWork_script.Instance.getCanData();
	}

	[Fact]
	public void BuyACan()
	{
		using (TestGame game = TestGame.AtMain())
		{
			// Quest process 1 lets the can purchase be seen moving it to 2 at the end.
			User.setQuestProcess(1);
			SceneShop shop = Shop(1);
			Assert.True(shop.mTabs[0].value);
			Assert.True(User.getShopIntro());
			// The tip is stored with literal backslash-n pairs while the label shows real line
			// breaks, so they are converted before comparing.
			Assert.Equal(JsonDataManager.Instance.getTip(2).Replace("\\n", "\n"), shop.mLabelTalk.text);
			shop.onIntroSkip();
			Assert.Equal(4f, shop.mAnimation["Shop"].time);
			// The intro plays once a session.
			TestGame.Go(SceneManager.ACTION_REPLACE, "Incubator");
			shop = Shop(1);
			Assert.Equal("", shop.mLabelTalk.text);

			LayoutShopCan layout = TestGame.InScene<LayoutShopCan>("Shop");
			PrefabShopItem goldCan = Row<PrefabShopItem>(layout.mGrid, 0);

			// Not enough gold: the low-gold guide, no can.
			Funds(50, 0);
			// With 50 gold the gold can is refused: the low-gold guide opens and no can row is
			// written.
			goldCan.onBuy();
			Confirm();
			Assert.True(SceneBase.Instance.popupGuide.gameObject.activeSelf);
			Assert.Empty(TestGame.DB.selectCans());

			// The second worker upgrade (x0.8) shortens the class's can time.
			User.setIncubatorUpgrade(2, 1);
			// The gold can costs 100: funding 150 leaves the 50 checked below.
			Funds(150, 0);
			goldCan.onBuy();
			Confirm();
			Assert.Equal(50, User.getGold());
			DBCan can = Assert.Single(TestGame.DB.selectCans());
			Assert.Equal(1, can.canClass);
			// The can lasts 48 seconds, which is 60 × 0.8 under the upgrade; the same 48 is
			// scheduled as the notification keyed by the can's ID.
			Assert.Equal(TimeSpan.FromSeconds(48), DateTime.Parse(can.endTime) - DateTime.Parse(can.createTime));
			Assert.Equal(48, UTNotifications.Manager.Instance.Scheduled[can.canID].Seconds);
			Assert.True(TestGame.Toasted("MENT_ADD_CAN"));
			Assert.Equal(2, User.getQuestProcess());

			// The one slot is full now.
			goldCan.onBuy();
			// The refusal comes before the popup opens, so the test checks that the popup stays
			// closed instead of calling Confirm.
			Assert.False(BuyPopup.gameObject.activeSelf);
			Assert.True(TestGame.Toasted("MENT_CANT_BUY_CAN"));

			// A special can needs no slot and gives a character at once; short of gems it gives nothing.
			PrefabShopItem specialCan = Row<PrefabShopItem>(layout.mGrid, 2);
			// Gold is still 50 and gems 0 here, so the special can is refused for gems.
			specialCan.onBuy();
			Confirm();
			Assert.True(TestGame.Toasted("MENT_LOW_GEM"));
			Assert.Empty(TestGame.DB.selectCharecters());
			// The special can costs 100 gems: funding exactly 100 leaves 0, and the character it
			// gives is of class 2 to 5.
			Funds(50, 100);
			specialCan.onBuy();
			Confirm();
			Assert.Equal(0, User.getGem());
			DBCharecter ch = Assert.Single(TestGame.DB.selectCharecters());
			Assert.InRange(ch.chClass, 2, 5);
			Assert.True(SceneBase.Instance.popupGetCharecter.gameObject.activeSelf);
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void BuyTheServersEventCan()
	{
		// An empty "can" array means the server offers no event can, so row 5 has no buy button
		// and an empty price.
		using (TestGame game = AtMainWithCampaigns(c => c["can"] = new JsonArray()))
		{
			Shop(1);
			PrefabShopItem row = Row<PrefabShopItem>(TestGame.InScene<LayoutShopCan>("Shop").mGrid, 5);
			Assert.False(row.mBtnBuy.gameObject.activeSelf);
			Assert.Equal("", row.mLabelPrice.text);
		}
		// A can that always draws class 1, whose class quest (1012) is quest 13.
		using (TestGame game = AtMainWithCampaigns(c => c["can"][0]["class_percent"] = new JsonArray(1, 0, 0, 0, 0)))
		{
			// The can data is fetched before the shop opens, so row 5 can show the server's price.
			CanData canData = FetchEventCan();
			Shop(1);
			PrefabShopItem row = Row<PrefabShopItem>(TestGame.InScene<LayoutShopCan>("Shop").mGrid, 5);
			Assert.True(row.mBtnBuy.gameObject.activeSelf);
			Assert.Equal(canData.price.ToString(), row.mLabelPrice.text);

			// In the shop: short of gems nothing, then a character from the can's lists.
			Funds(0, canData.price - 1);
			row.onBuy();
			Confirm();
			Assert.True(TestGame.Toasted("MENT_LOW_GEM"));
			Assert.Empty(TestGame.DB.selectCharecters());
			Funds(0, canData.price);
			// StartQuest(13) makes the class quest the running one, so the purchase can move its
			// process from 1 to 2.
			TestGame.StartQuest(13);
			row.onBuy();
			Confirm();
			Assert.Equal(0, User.getGem());
			DBCharecter got = Assert.Single(TestGame.DB.selectCharecters());
			int first = got.chIndex;
			// The drawn character's id is found in the can's list at index 1, the class that the
			// percentages force.
			Assert.Contains(canData.arCanList[1], c => c.ch_id == first);
			// Stored with its own class, and its class quest counted.
			Assert.Equal(1, got.chClass);
			Assert.Equal(2, User.getQuestProcess());

			// The popup: the price is taken before the character is given.
			PopupEventCan popup = SceneBase.Instance.popupEventCan;
			// DataLoad opens the popup directly with the fetched data, without going through
			// Main's campaign popups.
			popup.DataLoad(canData);
			Assert.True(popup.gameObject.activeSelf);
			// onClick tells buttons apart by name, so a new GameObject with the button's name
			// stands in for the press.
			popup.onClick(TestGame.Button("btn_buy"));
			Confirm();
			Assert.True(TestGame.Toasted("MENT_LOW_GEM"));
			// Still one character at level 1: the failed popup buy neither added a character nor
			// raised a level.
			Assert.Single(TestGame.DB.selectCharecters());
			Assert.Equal(1, TestGame.DB.selectCharecters()[0].level);
			Funds(0, canData.price);
			TestGame.StartQuest(13);
			popup.onClick(TestGame.Button("btn_buy"));
			Confirm();
			Assert.Equal(0, User.getGem());
			// The second buy may either add a character or level up the one already owned, so the
			// sum of levels, 1 + 1 = 2, covers both outcomes.
			Assert.Equal(2, TestGame.DB.selectCharecters().Sum(c => c.level));
			Assert.All(TestGame.DB.selectCharecters(), c => Assert.Equal(1, c.chClass));
			Assert.Equal(2, User.getQuestProcess());

			// "Don't show today".
			popup.onClick(TestGame.Button("btn_check"));
			Assert.True(popup.ob_check.activeSelf);
			popup.onClick(TestGame.Button("btn_x"));
			Assert.False(popup.gameObject.activeSelf);
			Assert.True(Prefs.GetBool(string.Format(Prefs.PACKAGE_POPUP_OFF, "can", TimeManager.Instance.Now.ToString("yyyy-MM-dd"))));
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void TheFreeVideoCanGivesACanAnHourApartFiveADay()
	{
		using (TestGame game = TestGame.AtMain())
		{
			// Quest and incubator state are set before the shop opens, so the free can is on offer
			// and there is room for all five cans bought below.
			User.setQuestIndex(6);
			User.setIncubatorUpgrade(4, 4);
			Shop(1);
			PrefabShopItem free = Row<PrefabShopItem>(TestGame.InScene<LayoutShopCan>("Shop").mGrid, 4);
			Assert.Equal(Localization.Get("TEXT_SHOP_ITEM_2"), free.mLabelPrice.text);
			for (int n = 1; n <= 5; n++)
			{
				Assert.True(free.mBtnBuy.enabled);
				// The free can needs no confirmation: the can row and the view count are written
				// by onBuy itself.
				free.onBuy();
				// A can of class 1, the view counted once, and an hour's wait.
				Assert.Equal(n, TestGame.DB.selectCans().Count(c => c.canClass == 1));
				Assert.Equal(n, User.getUnityAdCount());
				Assert.EndsWith("[" + n + "/5]", free.mLabelDesc.text);
				Assert.False(free.mBtnBuy.enabled);
				Player.RunFrames(2);
				// After two frames the label counts down from one hour, starting at "59:".
				Assert.StartsWith("59:", free.mLabelPrice.text);
				// Moves the last view 61 minutes back and refreshes the event manager, so the
				// hour's wait is over without running an hour of frames.
				User.setUnityAdTime(TimeManager.Instance.Now.AddMinutes(-61).ToString());
				EventManager.Instance.refresh();
			}
			// The sixth of the day is refused.
			Assert.False(free.mBtnBuy.enabled);
			// After five views the button stays disabled and the label switches to the
			// TEXT_SHOP_ITEM_1 text.
			Assert.Equal(Localization.Get("TEXT_SHOP_ITEM_1"), free.mLabelPrice.text);
			TestGame.NoExceptions();
		}
	}

	/// <summary>The tab layouts the shop shows.</summary>
	static string[] Shown(SceneShop shop) { return shop.GetComponentsInChildren<MonoBehaviour>().Select(b => b.GetType().Name).Where(n => n.StartsWith("LayoutShop")).ToArray(); }

	/// <summary>Which of the shop's tabs have their label highlighted.</summary>
	static bool[] Highlighted(SceneShop shop) { return shop.mTabs.Select(t => !t.GetComponentInChildren<UILabel>().color.Equals(Color.white)).ToArray(); }

	[Fact]
	public void TheTownsPetButtonShowsOnlyThePetTab()
	{
		using (TestGame game = TestGame.AtMain())
		{
			TestGame.Go(SceneManager.ACTION_PUSH, "Town");
			// The town's pet button replaces nothing itself; the test waits for Shop to reach the
			// top and then for ten more frames before reading the layouts.
			GameObject.Find("Town").GetComponent<SceneTown>().onPet();
			Assert.True(Player.RunUntil(() => TestGame.Top == "Shop", 10));
			Player.RunFrames(10);
			SceneShop shop = GameObject.Find("Shop").GetComponent<SceneShop>();
			Assert.Equal(new[] { "LayoutShopPet" }, Shown(shop));
			Assert.Equal(new[] { false, true, false, false }, Highlighted(shop));

			// Turning on the first tab swaps the pet layout for the premium and can layouts and
			// moves the highlight to that tab.
			shop.mTabs[0].Set(true);
			Assert.Equal(new[] { "LayoutShopPremium", "LayoutShopCan" }, Shown(shop));
			Assert.Equal(new[] { true, false, false, false }, Highlighted(shop));
			Player.RunFrames(2);
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void BuyAPetOrThePetPackage()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneShop shop = Shop(2);
			Assert.True(shop.mTabs[1].value);
			LayoutShopPet layout = TestGame.InScene<LayoutShopPet>("Shop");
			Assert.True(layout.mBtnPetPackage.activeSelf);
			PrefabShopPet chick = Row<PrefabShopPet>(layout.mGrid, 0);
			// The first pet's price comes from the JSON data, so the test follows whatever the
			// data sets.
			int price = ((DataShopPet)JsonDataManager.Instance.getShopPetInfo()[0]).price;

			// One gold short: the low-gold guide opens and pet 0 stays unbought.
			Funds(price - 1, 0);
			chick.onBuy();
			Confirm();
			Assert.True(SceneBase.Instance.popupGuide.gameObject.activeSelf);
			Assert.False(User.getPetBuy(0));

			Funds(price, 0);
			chick.onBuy();
			Confirm();
			Assert.True(User.getPetBuy(0));
			Assert.Equal(0, User.getGold());
			// A bought pet gets a start time, which the town later uses for its reward wait.
			Assert.NotEqual("", User.getPetTime(0));
			Assert.True(chick.mHave.activeSelf);
			// Owning a single pet already hides the package button.
			Assert.False(layout.mBtnPetPackage.activeSelf);
			TestGame.NoExceptions();
		}
		using (TestGame game = TestGame.AtMain())
		{
			SceneShop shop = Shop(2);
			TestGame.InScene<LayoutShopPet>("Shop");
			int pets = JsonDataManager.Instance.getShopPetInfo().Count;

			// The pet package costs 2000 gems, so 1999 is refused.
			Funds(0, 1999);
			shop.onClickPet();
			Confirm();
			Assert.True(TestGame.Toasted("MENT_LOW_GEM"));
			Assert.False(User.getPetBuy(0));

			Funds(0, 2000);
			// Counting snapshot log lines before the buy lets the check afterwards require exactly
			// one new save, once RunFor(1) has given it time.
			int saves = Debug.Lines.Count(l => l.Contains("CreateNewSnapshot"));
			shop.onClickPet();
			Confirm();
			Player.RunFor(1);
			Assert.Equal(0, User.getGem());
			// The package marks every pet in the JSON list as bought.
			Assert.All(Enumerable.Range(0, pets), i => Assert.True(User.getPetBuy(i)));
			Assert.Equal(saves + 1, Debug.Lines.Count(l => l.Contains("CreateNewSnapshot")));
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void BuyAndUseATheme()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneShop shop = Shop(3);
			Assert.True(shop.mTabs[2].value);
			LayoutShopThema layout = TestGame.InScene<LayoutShopThema>("Shop");
			PrefabShopThema first = Row<PrefabShopThema>(layout.mGrid, 0), fourth = Row<PrefabShopThema>(layout.mGrid, 3);
			// Row 3's price comes from the fourth entry of the theme data.
			int price = ((DataShopThema)JsonDataManager.Instance.getShopThemaInfo()[3]).price;

			Funds(0, price - 1);
			fourth.onBuy();
			Confirm();
			Assert.True(TestGame.Toasted("MENT_LOW_GEM"));
			Assert.False(User.getThemaBuy(3));

			Funds(0, price);
			fourth.onBuy();
			Confirm();
			Assert.True(User.getThemaBuy(3));
			// Buying a theme also puts it to use, so the theme in use becomes 3.
			Assert.Equal(3, User.getThemaUse());
			Assert.Equal(0, User.getGem());
			Assert.True(fourth.mHave.activeSelf);
			Assert.True(first.mUse.activeSelf);

			// Switching between owned themes is free.
			Funds(0, 10);
			first.onUse();
			Assert.Equal(0, User.getThemaUse());
			fourth.onUse();
			Assert.Equal(3, User.getThemaUse());
			// Switching themes left the 10 gems untouched.
			Assert.Equal(10, User.getGem());

			TestGame.Go(SceneManager.ACTION_REPLACE, "Town");
			// SceneTown keeps its bundle in a private field, read through reflection; it must be
			// the same bundle object the manager holds for theme 3, which shows that Town draws
			// with the theme in use.
			object bundle = typeof(SceneTown).GetField("mAssetBundle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.GetValue(GameObject.Find("Town").GetComponent<SceneTown>());
			Assert.Same(AssetBundleManager.Instance.getAssetBundle(Strings.getAssetBundleFile(Strings.ASSETBUNDLE_THEMAS[3])), bundle);
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void BuyAndEquipASkin()
	{
		using (TestGame game = TestGame.AtMain())
		{
			// Characters 0 and 20 are owned by inserting them directly; left row 0 then shows as
			// owned and row 1 as grey and disabled.
			TestGame.DB.insert(new DBCharecter { chIndex = 0, chClass = 1, level = 1 });
			TestGame.DB.insert(new DBCharecter { chIndex = 20, chClass = 1, level = 1 });
			SceneShop shop = Shop(4);
			Assert.True(shop.mTabs[3].value);
			LayoutShopSkin layout = TestGame.InScene<LayoutShopSkin>("Shop");
			PrefabShopSkinLeftItem owned = Row<PrefabShopSkinLeftItem>(layout.mGridLeft, 0), unowned = Row<PrefabShopSkinLeftItem>(layout.mGridLeft, 1);
			Assert.Equal(Color.white, owned.mSpriteIcon.color);
			Assert.Equal(Color.gray, unowned.mSpriteIcon.color);
			Assert.False(unowned.GetComponent<UIButton>().enabled);

			owned.onTouch();
			// One frame lets the touched character's skins fill the bottom grid; the skin is then
			// picked by mSkinIndex rather than by position.
			Player.RunFrames(1);
			PrefabShopSkinBottomItem[] skins = layout.mGridBottom.GetComponentsInChildren<PrefabShopSkinBottomItem>();
			skins.First(b => b.mSkinIndex == 1).onTouch();
			Assert.True(layout.mBtnBuy.activeSelf);
			// The skin costs 100 gems: 99 is refused, and exactly 100 leaves 0.
			Funds(0, 99);
			layout.onSkinBuy();
			Confirm();
			Assert.True(TestGame.Toasted("MENT_LOW_GEM"));
			Assert.False(User.getBuySkin(0, 1));

			Funds(0, 100);
			layout.onSkinBuy();
			Confirm();
			Assert.Equal(0, User.getGem());
			Assert.True(User.getBuySkin(0, 1));
			// Buying a skin also equips it, so the equipped-state button shows.
			Assert.Equal(1, User.getSkin(0));
			Assert.True(layout.mBtnEquipIng.activeSelf);

			// The default skin is owned: equipping it is free.
			skins.First(b => b.mSkinIndex == 0).onTouch();
			Assert.True(layout.mBtnEquip.activeSelf);
			layout.onSkinEquip();
			Assert.Equal(0, User.getSkin(0));

			// An event skin is not for sale.
			Row<PrefabShopSkinLeftItem>(layout.mGridLeft, 20).onTouch();
			Assert.True(layout.mBtnNotBuy.activeSelf);
			Assert.False(layout.mBtnBuy.activeSelf);
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void PremiumButtonsOpenTheOfferPopupOnTheirTab()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneShop shop = Shop(1);
			LayoutShopPremium premium = TestGame.InScene<LayoutShopPremium>("Shop");
			// Each opens the in-app offer popup on its tab: packages 0 and 1 the gift boxes, 2 the rubies,
			// 3 the blessing, 4 the adventure offer and 5 the incubator offer.
			PopupInapp inapp = SceneBase.Instance.popupInapp;
			// The expected popup tab for each premium button, in button order; the lengths must
			// match so that no button goes unchecked.
			int[] tabs = { 1, 1, 0, 2, 3, 4 };
			Assert.Equal(tabs.Length, premium.mButtons.Length);
			for (int p = 0; p < tabs.Length; p++)
			{
				premium.onBuy(premium.mButtons[p].gameObject);
				Assert.True(inapp.gameObject.activeSelf);
				// For values below TYPE_ADVENTURE the box layout must show with that tab on;
				// Math.Min only keeps the index inside the three box tabs, because for higher
				// values the expected result is false.
				Assert.Equal(tabs[p] < PopupInapp.TYPE_ADVENTURE, inapp.mLayoutInappBox.activeSelf && inapp.mTabs[Math.Min(tabs[p], 2)].value);
				// Only its own tab is on and shown.
				for (int t = 0; t < 3 && tabs[p] < PopupInapp.TYPE_ADVENTURE; t++)
					Assert.Equal(t == tabs[p], inapp.mTabs[t].value && inapp.mLayoutInappBox.transform.Find("LayoutInapp" + (t + 1)).gameObject.activeSelf);
				Assert.Equal(tabs[p] == PopupInapp.TYPE_ADVENTURE, inapp.mLayoutAdventure.activeSelf);
				Assert.Equal(tabs[p] == PopupInapp.TYPE_INCUBATOR, inapp.mLayoutIncubator.activeSelf);
				// Closing between presses makes each button open the popup anew.
				inapp.onClose();
			}
			// The shop's own premium button opens the box layout as well.
			shop.onPremium1();
			Assert.True(inapp.gameObject.activeSelf && inapp.mLayoutInappBox.activeSelf);
			inapp.onClose();
			Player.RunFrames(2);
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void EventAltar()
	{
		using (TestGame game = TestGame.AtMain())
		{
			TestGame.Go(SceneManager.ACTION_PUSH, "Event");
			SceneEvent altar = GameObject.Find("Event").GetComponent<SceneEvent>();

			// Level 1 costs 20 gems: 19 is refused, and 500 then leaves 480.
			Funds(0, 19);
			altar.OnBuyItemLevel1();
			Confirm();
			Assert.True(TestGame.Toasted("MENT_LOW_GEM"));
			Assert.Empty(TestGame.DB.selectCans());

			// Level 1: a can of the event group, 3 points: the first reward's skin.
			Funds(0, 500);
			altar.OnBuyItemLevel1();
			Confirm();
			DBCan can = Assert.Single(TestGame.DB.selectCans());
			Assert.Equal(3, can.groupId);
			Assert.Contains(can.canClass, new[] { 1, 3 });
			Assert.Equal(480, User.getGem());
			// Event group 3 now holds 3 points, and the altar's label shows them.
			Assert.Equal(3, User.getEventPoint(3));
			Assert.Equal("3", altar.LabelPoint.text);
			Assert.True(User.getBuySkin(20, 1));

			// Level 2 needs a free slot.
			altar.OnBuyItemLevel2();
			Assert.False(BuyPopup.gameObject.activeSelf);
			Assert.True(TestGame.Toasted("MENT_CANT_BUY_CAN"));

			// Level 3: a character of the event group at once, 33 points.
			altar.OnBuyItemLevel3();
			Confirm();
			DataChInfo got = DBManager.Instance.getChInfo(Assert.Single(TestGame.DB.selectCharecters()).chIndex);
			Assert.Equal(3, got.group_id);
			Assert.Equal(230, User.getGem());
			Assert.Equal(36, User.getEventPoint(3));
			Assert.True(User.getBuySkin(21, 1));

			// Level 2 with a second slot: a can of class 3 to 5, 30 points.
			User.setIncubatorUpgrade(4, 1);
			altar.OnBuyItemLevel2();
			Confirm();
			Assert.Equal(2, TestGame.DB.selectCans().Count);
			Assert.InRange(TestGame.DB.selectCans().Max(c => c.canClass), 3, 5);
			Assert.Equal(30, User.getGem());
			Assert.Equal(66, User.getEventPoint(3));
			Assert.True(User.getBuySkin(22, 1));
			Assert.False(User.getBuySkin(23, 1));

			altar.OnBadge();
			Assert.True(altar.PopupInfomation.gameObject.activeSelf);
			altar.OnReward();
			Assert.True(altar.PopupReward.gameObject.activeSelf);
			// The reward popup shows the same 66 points.
			Assert.Equal("66", altar.PopupReward.LabelPoint.text);
			TestGame.NoExceptions();
		}
	}
}
