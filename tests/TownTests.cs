/*
 * Drives jobs in the town scene. Each test starts at Main, sets the user's state directly
 * (characters through TestGame.Own, pets, treasure and pet timers moved into the past with Ago),
 * then pushes Town. Spawned characters, pets and boxes are found by name among the direct children
 * of the town's character layers. They are then used through queued taps or their handlers. Popups
 * from SceneBase and the town are driven as in the shop tests, and results are read from the user
 * info manager, the database, toasts, scene data and log lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs of the town: visit it, open treasure boxes, collect pet rewards, buy buildings and
/// open them (their story tabs and stories).
/// </summary>
public class TownTests
{
	static UserInfoManager User { get { return TestGame.User; } }

	/// <summary>
	/// Looked up on each use, so a scene object from before a pop or replace is never reused.
	/// </summary>
	static SceneTown Town { get { return GameObject.Find("Town").GetComponent<SceneTown>(); } }

	/// <summary>
	/// A time string the given number of hours before the game clock's now; for example, Ago(12)
	/// backdates a timer by twelve hours.
	/// </summary>
	static string Ago(double hours) { return Singleton<TimeManager>.Instance.Now.AddHours(-hours).ToString(); }

	/// <summary>
	/// Only direct children of each layer are searched, with exact names such as
	/// "TreasureBox(Clone)" for spawned prefabs; deeper objects are not found.
	/// </summary>
	static List<GameObject> InTown(string name)
	{
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject layer in Town.mLayerCharecters)
			for (int i = 0; i < layer.transform.childCount; i++)
				if (layer.transform.GetChild(i).gameObject.name == name) found.Add(layer.transform.GetChild(i).gameObject);
		return found;
	}

	static void ToTown() { TestGame.Go(SceneManager.ACTION_PUSH, "Town"); }

	static ButtonTown Building(int index) { return Town.mBuildings[index].GetComponent<ButtonTown>(); }

	/// <summary>Waits until scene `name` is loaded and has its data; returns the value of `key`.</summary>
	internal static object SceneData(string name, string key)
	{
		// Polls until both the scene object and the value of the key exist, up to a limit of 10,
		// and fails the test otherwise.
		Assert.True(Player.RunUntil(() => GameObject.Find(name) != null && GameObject.Find(name).GetComponent<Scene>().getData(key) != null, 10));
		return GameObject.Find(name).GetComponent<Scene>().getData(key);
	}

	[Fact]
	public void VisitTheTown()
	{
		using (TestGame game = TestGame.AtMain())
		{
			TestGame.Own(0);
			TestGame.Own(6);
			User.setPetBuy(0, true);
			User.setPetBuy(3, true);
			User.setThemaUse(2);
			for (int i = 0; i < 10; i++) User.addCanCount();
			// With the treasure box timer twelve hours back, the visit counts 8 boxes and spawns
			// the same 8.
			User.setTreasureBoxTime(Ago(12));
			TestGame.Go(SceneManager.ACTION_PUSH, "Town");
			Player.RunFor(4);

			SceneTown town = Town;
			Assert.True(town.mEffectLeaves.activeSelf);
			Assert.Equal(8, User.getTreasureBoxCount());
			Assert.Equal(8, InTown("TreasureBox(Clone)").Count);
			TownCharecter[] chs = InTown("0").Concat(InTown("101")).Select(g => g.GetComponent<TownCharecter>()).ToArray();
			Assert.Equal(2, chs.Length);
			// Expected skin names are each owned character's current skin from the skin data; both
			// sides are sorted because the order in the layers is not fixed.
			Assert.Equal(new[] { 0, 6 }.Select(i => Singleton<JsonDataManager>.Instance.getShopSkinInfo(i).infos[User.getSkin(i)].skin_name).OrderBy(n => n),
				chs.Select(c => c.mSkelAnim.initialSkinName).OrderBy(n => n));
			Assert.Single(InTown("TownChick(Clone)"));
			Assert.Single(InTown("TownHamster(Clone)"));

			// Town talk shows while a character is on screen.
			Assert.True(Player.RunUntil(() => chs.Any(c => c.mLabelText.text != ""), 600));

			// The review prompt at the review count; OK opens the store page.
			Assert.True(town.mPopupReview.gameObject.activeSelf);
			Assert.Equal(20, User.getReviewCount());
			town.mPopupReview.onOk();
			Assert.True(User.getReview());
			Assert.Contains(Application.OpenedURLs, u => u.Contains("play.google.com/store"));

			// Hidden and shown again, the characters go on talking.
			foreach (GameObject layer in town.mLayerCharecters) layer.SetActive(false);
			foreach (TownCharecter c in chs) c.mLabelText.text = "";
			foreach (GameObject layer in town.mLayerCharecters) layer.SetActive(true);
			Assert.True(Player.RunUntil(() => chs.Any(c => c.mLabelText.text != ""), 600));

			// Each of the town's shop buttons opens Shop on its own tab (pet 2, theme 3, skin 4);
			// Town replaces Shop before the next button is tried.
			foreach (KeyValuePair<Action, int> shop in new Dictionary<Action, int> { { () => Town.onPet(), 2 }, { () => Town.onTheme(), 3 }, { () => Town.onSkin(), 4 } })
			{
				shop.Key();
				Assert.Equal(shop.Value, SceneData("Shop", "index"));
				TestGame.Go(SceneManager.ACTION_REPLACE, "Town");
			}
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void OpenTreasureBoxes()
	{
		using (TestGame game = TestGame.AtMain())
		{
			TestGame.Own(0);
			TestGame.Own(1);
			TestGame.Own(2);
			// The daily quests are set up first, so opening the boxes can complete daily quest 2.
			SceneBase.Instance.initDailyQuest();
			User.setTreasureBoxTime(Ago(12));
			TestGame.Go(SceneManager.ACTION_PUSH, "Town");
			Assert.True(Player.RunUntil(() => InTown("TreasureBox(Clone)").Count == 8, 5));
			List<GameObject> boxes = InTown("TreasureBox(Clone)");
			// The mid-game ad count is taken before the taps, so exactly one new ad can be
			// required across all eight boxes.
			int ads = Debug.Lines.Count(l => l.Contains("ShowADMid"));

			for (int i = 0; i < 8; i++)
			{
				TreasureBox box = boxes[i].GetComponent<TreasureBox>();
				// Quest 16 starts only before the last box, so that box is the one that moves the
				// quest process to 2.
				if (i == 7) TestGame.StartQuest(16);
				Player.RunFrames(1);
				int gold = User.getGold(), gem = User.getGem();
				Input.QueueTap(boxes[i]);
				Player.RunFrames(3);
				int addedGold = User.getGold() - gold, addedGem = User.getGem() - gem;
				// About 10 gold per owned character (20-38 for 3), or rarely 1-9 gems.
				Assert.True(addedGem == 0 ? addedGold >= 20 && addedGold <= 38 : addedGold == 0 && addedGem <= 9);
				Assert.True(box.mIsOpen);
				Assert.Equal("+" + (addedGold + addedGem), box.mLabelText.text);
				// Each opened box lowers the stored count by one, from 7 down to 0.
				Assert.Equal(7 - i, User.getTreasureBoxCount());
			}
			Assert.Equal(2, User.getQuestProcess());
			Assert.True(TestGame.DB.selectDailyQuest(2).isComplete);
			Assert.Equal(ads + 1, Debug.Lines.Count(l => l.Contains("ShowADMid")));
			Player.RunFor(3);
			// After three more units of play the opened boxes have been destroyed, so the engine's
			// null comparison holds.
			Assert.All(boxes, b => Assert.True(b == null));
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void CollectPetRewards()
	{
		using (TestGame game = TestGame.AtMain())
		{
			for (int i = 0; i < 6; i++)
			{
				// All six pets are owned, with their timers five hours in the past.
				User.setPetBuy(i, true);
				User.setPetTime(i, Ago(5));
			}
			TestGame.Go(SceneManager.ACTION_PUSH, "Town");
			string[] names = { "TownChick", "TownRabbit", "TownCat", "TownHamster", "TownRaccoon", "TownDog" };
			TownPet[] pets = names.Select(n => InTown(n + "(Clone)").Single().GetComponent<TownPet>()).ToArray();
			// The reward icon starts hidden; the check shows it once the wait is over.
			Player.RunFor(61);

			for (int i = 0; i < 6; i++)
			{
				Assert.True(pets[i].mObjectEmoticon.activeSelf);
				int gold = User.getGold(), gem = User.getGem(), ticket = User.getTicket();
				pets[i].onIconTouch();
				int[] added = { User.getGold() - gold, User.getGem() - gem, User.getTicket() - ticket };
				switch (i)
				{
					// Each pet's reward by index: 100 gold, one ticket, 3 to 5 gems, 299 or 300
					// gold, 10 gems, and for the last any one of its three kinds.
					case 0: Assert.Equal(new[] { 100, 0, 0 }, added); break;
					case 1: Assert.Equal(new[] { 0, 0, 1 }, added); break;
					case 2: Assert.InRange(added[1], 3, 5); break;
					case 3: Assert.InRange(added[0], 299, 300); break;
					case 4: Assert.Equal(new[] { 0, 10, 0 }, added); break;
					case 5: Assert.True(added[0] >= 200 && added[0] <= 300 || added[1] >= 8 && added[1] <= 12 || added[2] == 1); break;
				}
				Assert.False(pets[i].mObjectEmoticon.activeSelf);
				// Collecting resets the pet's time to now, which is why the next check shows no
				// icon.
				Assert.True(Singleton<TimeManager>.Instance.Now - DateTime.Parse(User.getPetTime(i)) < TimeSpan.FromMinutes(1));
			}
			// The timers start again: no icon comes back at the next check.
			Player.RunFor(61);
			Assert.All(pets, p => Assert.False(p.mObjectEmoticon.activeSelf));
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void BuyBuildings()
	{
		using (TestGame game = TestGame.AtMain())
		{
			TestGame.Own(0);
			ToTown();
			Town.onUpgrade();
			Player.RunFrames(2);
			Transform grid = Town.mPopupTownUpgrade.mGrid.transform;
			// The upgrade popup lists 8 buildings; row 0 is the library, and row 2 is still locked
			// with one character owned.
			Assert.Equal(8, grid.childCount);
			PrefabTownUpgradeItem library = grid.GetChild(0).GetComponent<PrefabTownUpgradeItem>();
			PrefabTownUpgradeItem locked = grid.GetChild(2).GetComponent<PrefabTownUpgradeItem>();
			// Locked until enough characters: building 2 opens at 2.
			Assert.True(locked.mGray.activeSelf);
			Assert.False(locked.mBuy.activeSelf);
			Assert.Equal("Opens when you have 2 characters.", locked.mLabelDesc.text);

			// Not enough gold: the low-gold guide, nothing bought.
			User.minusGold(User.getGold());
			library.onBuy();
			// Confirms directly on the shared popup; the guide is then closed by hand, so a later
			// check cannot see it still open.
			SceneBase.Instance.popupItemBuy.onBuy();
			Assert.True(SceneBase.Instance.popupGuide.gameObject.activeSelf);
			Assert.Equal(0, User.getTownBuildInfo(0));
			SceneBase.Instance.popupGuide.gameObject.SetActive(false);

			// With 1500 gold the library costs 500 and leaves 1000, and the running quest 8 moves
			// to process 2.
			User.addGold(1500);
			TestGame.StartQuest(8);
			library.onBuy();
			SceneBase.Instance.popupItemBuy.onBuy();
			Assert.Equal(1000, User.getGold());
			Assert.Equal(1, User.getTownBuildInfo(0));
			Assert.True(library.mEnd.activeSelf);
			Assert.True(TestGame.Toasts("You bought Library.") > 0);
			Assert.Equal(2, User.getQuestProcess());
			Town.mPopupTownUpgrade.onClose();

			// PopupBuildInfo's locked tab opens PopupBuildBuy for building 1 (1000 gold).
			Building(1).onBuildTouch();
			PopupBuildInfo info = Town.mPopupBuildInfo;
			Assert.True(info.gameObject.activeSelf);
			Assert.False(info.mTabButtons[1].mEnable);
			// Gold goes to 999, one short of building 1's 1000, so the locked tab's buy popup
			// opens the guide; adding back 1 makes the buy leave 0.
			User.minusGold(1);
			info.onTab(info.mTabButtons[1].gameObject);
			info.mPopupBuildBoy.onBuy();
			Assert.True(SceneBase.Instance.popupGuide.gameObject.activeSelf);
			Assert.Equal(0, User.getTownBuildInfo(1));

			User.addGold(1);
			info.onTab(info.mTabButtons[1].gameObject);
			info.mPopupBuildBoy.onBuy();
			Assert.Equal(0, User.getGold());
			Assert.Equal(1, User.getTownBuildInfo(1));
			Assert.True(info.mTabButtons[1].mEnable);
			Assert.True(TestGame.Toasts("You bought Building 1.") > 0);
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void OpenBuildingsAndStories()
	{
		using (TestGame game = TestGame.AtMain())
		{
			TestGame.Own(0);
			ToTown();

			// A locked building shows when it opens.
			Building(7).onBuildTouch();
			Assert.True(TestGame.Toasts("Opens when you have 7 characters.") > 0);
			Assert.False(Town.mPopupBuildInfo.gameObject.activeSelf);

			// Building 1 with its story closed (it needs characters 1 and 7).
			Building(1).onBuildTouch();
			PopupBuildInfo info = Town.mPopupBuildInfo;
			Assert.Equal("Building 1", info.mLabelTitle.text);
			PrefabBuildButton story = info.mTabButtons[0].mButtons[0];
			Assert.Equal("Building 1 Story", story.mLabelName.text);
			Assert.False(story.mButton.enabled);
			Assert.True(story.mDisable.activeSelf);
			info.onClose();

			// With character 7 too, the story opens with its new mark (on the building too, at the next visit).
			TestGame.Own(6);
			// After owning character 7, going back to Main and then to Town again makes the new
			// mark show on the building.
			TestGame.Go(SceneManager.ACTION_POP, "Main");
			ToTown();
			ButtonTown building = Building(1);
			Assert.True(building.mSpriteNew.gameObject.activeSelf);
			building.onBuildTouch();
			info = Town.mPopupBuildInfo;
			story = info.mTabButtons[0].mButtons[0];
			Assert.True(story.mButton.enabled);
			Assert.True(story.mNew.activeSelf);
			story.onShow();
			// Opening the story pushes Talk with the story's file path, and both new marks are
			// cleared.
			Assert.Equal("Xml/EN/build1_1", SceneData("Talk", "filepath"));
			Assert.False(TestGame.DB.selectBuildStory(1, 0)[0].isNew);
			Assert.False(building.mSpriteNew.gameObject.activeSelf);

			// Building 0 is the library.
			TestGame.Go(SceneManager.ACTION_POP, "Town");
			Building(0).onBuildTouch();
			Assert.True(Player.RunUntil(() => TestGame.Top == "Library", 10));
			TestGame.NoExceptions();
		}
	}
}
