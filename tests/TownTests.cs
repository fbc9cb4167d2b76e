using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs of the town (issue 12): visit it, open treasure boxes, collect pet rewards, buy buildings and
/// open them (their story tabs and stories).
/// </summary>
public class TownTests
{
	static UserInfoManager User { get { return TestGame.User; } }

	static SceneTown Town { get { return GameObject.Find("Town").GetComponent<SceneTown>(); } }

	/// <summary>Adds owned characters as a can would (DBManager.insert, which also opens buildings and stories).</summary>
	static void Own(params int[] chIndexes)
	{
		foreach (int chIndex in chIndexes)
			TestGame.DB.insert(new DBCharecter { chIndex = chIndex, chClass = TestGame.DB.getChInfo(chIndex).chclass, level = 1, isNew = true });
		Player.RunFrames(20);
	}

	/// <summary>Makes quest `index` the running main quest, so the quest counted moves it to process 2.</summary>
	static void StartQuest(int index)
	{
		User.setQuestIndex(index);
		User.setQuestCount(0);
		User.setQuestProcess(1);
	}

	static string Ago(double hours) { return Singleton<TimeManager>.Instance.Now.AddHours(-hours).ToString(); }

	static List<GameObject> InTown(string name)
	{
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject layer in Town.mLayerCharecters)
			for (int i = 0; i < layer.transform.childCount; i++)
				if (layer.transform.GetChild(i).gameObject.name == name) found.Add(layer.transform.GetChild(i).gameObject);
		return found;
	}

	/// <summary>No script threw (the engine logs what a handler throws).</summary>
	public static void NoExceptions() { Assert.DoesNotContain(Debug.Lines, l => l.Contains("Exception")); }

	[Fact]
	public void VisitTheTown()
	{
		using (TestGame game = TestGame.AtMain())
		{
			Own(0, 6);
			User.setPetBuy(0, true);
			User.setPetBuy(3, true);
			User.setThemaUse(2);
			for (int i = 0; i < 10; i++) User.addCanCount();
			User.setTreasureBoxTime(Ago(12));
			TestGame.Go(SceneManager.ACTION_PUSH, "Town");
			Player.RunFor(4);

			SceneTown town = Town;
			Assert.True(town.mEffectLeaves.activeSelf);
			Assert.Equal(8, User.getTreasureBoxCount());
			Assert.Equal(8, InTown("TreasureBox(Clone)").Count);
			TownCharecter[] chs = InTown("0").Concat(InTown("101")).Select(g => g.GetComponent<TownCharecter>()).ToArray();
			Assert.Equal(2, chs.Length);
			Assert.Equal(new[] { 0, 6 }.Select(i => Singleton<JsonDataManager>.Instance.getShopSkinInfo(i).infos[User.getSkin(i)].skin_name).OrderBy(n => n),
				chs.Select(c => c.mSkelAnim.initialSkinName).OrderBy(n => n));
			Assert.Single(InTown("TownChick(Clone)"));
			Assert.Single(InTown("TownHamster(Clone)"));

			// Town talk shows while a character is on screen (the renderer's visibility message).
			foreach (TownCharecter c in chs) c.SendMessage("OnBecameVisible");
			Assert.True(Player.RunUntil(() => chs.Any(c => c.mLabelText.text != ""), 600));

			// The review prompt at the review count; OK opens the store page.
			Assert.True(town.mPopupReview.gameObject.activeSelf);
			Assert.Equal(20, User.getReviewCount());
			town.mPopupReview.onOk();
			Assert.True(User.getReview());
			Assert.Contains(Application.OpenedURLs, u => u.Contains("play.google.com/store"));

			foreach (KeyValuePair<Action, int> shop in new Dictionary<Action, int> { { () => Town.onPet(), 2 }, { () => Town.onTheme(), 3 }, { () => Town.onSkin(), 4 } })
			{
				shop.Key();
				Assert.True(Player.RunUntil(() => GameObject.Find("Shop") != null, 10));
				Assert.Equal(shop.Value, GameObject.Find("Shop").GetComponent<Scene>().getData("index"));
				TestGame.Go(SceneManager.ACTION_REPLACE, "Town");
			}
			NoExceptions();
		}
	}

	[Fact]
	public void OpenTreasureBoxes()
	{
		using (TestGame game = TestGame.AtMain())
		{
			Own(0, 1, 2);
			SceneBase.Instance.initDailyQuest();
			User.setTreasureBoxTime(Ago(12));
			TestGame.Go(SceneManager.ACTION_PUSH, "Town");
			Assert.True(Player.RunUntil(() => InTown("TreasureBox(Clone)").Count == 8, 5));
			List<GameObject> boxes = InTown("TreasureBox(Clone)");
			// As the scene and the prefab hold them: the layers sit in a panel; a box has its tag, script and collider.
			foreach (GameObject layer in Town.mLayerCharecters) layer.AddComponent<UIPanel>();
			int ads = Debug.Lines.Count(l => l.Contains("ShowADMid"));

			for (int i = 0; i < 8; i++)
			{
				boxes[i].tag = "TreasureBox";
				TreasureBox box = boxes[i].GetComponent<TreasureBox>();
				boxes[i].AddComponent<BoxCollider2D>();
				if (i == 7) StartQuest(16);
				Player.RunFrames(1);
				int gold = User.getGold(), gem = User.getGem();
				Input.QueueTap(boxes[i]);
				Player.RunFrames(3);
				int addedGold = User.getGold() - gold, addedGem = User.getGem() - gem;
				// About 10 gold per owned character (20-38 for 3), or rarely 1-9 gems.
				Assert.True(addedGem == 0 ? addedGold >= 20 && addedGold <= 38 : addedGold == 0 && addedGem <= 9);
				Assert.True(box.mIsOpen);
				Assert.Equal("+" + (addedGold + addedGem), box.mLabelText.text);
				Assert.Equal(7 - i, User.getTreasureBoxCount());
			}
			Assert.Equal(2, User.getQuestProcess());
			Assert.True(TestGame.DB.selectDailyQuest(2).isComplete);
			Assert.Equal(ads + 1, Debug.Lines.Count(l => l.Contains("ShowADMid")));
			Player.RunFor(3);
			Assert.All(boxes, b => Assert.True(b == null));
			NoExceptions();
		}
	}

	[Fact]
	public void CollectPetRewards()
	{
		using (TestGame game = TestGame.AtMain())
		{
			for (int i = 0; i < 6; i++)
			{
				User.setPetBuy(i, true);
				User.setPetTime(i, Ago(5));
			}
			TestGame.Go(SceneManager.ACTION_PUSH, "Town");
			string[] names = { "TownChick", "TownRabbit", "TownCat", "TownHamster", "TownRaccoon", "TownDog" };
			TownPet[] pets = names.Select(n => InTown(n + "(Clone)").Single().GetComponent<TownPet>()).ToArray();
			// The reward icon starts hidden in the prefab; the minute check shows it once the wait is over.
			foreach (TownPet pet in pets) pet.mObjectEmoticon.SetActive(false);
			Player.RunFor(61);

			for (int i = 0; i < 6; i++)
			{
				Assert.True(pets[i].mObjectEmoticon.activeSelf);
				int gold = User.getGold(), gem = User.getGem(), ticket = User.getTicket();
				pets[i].onIconTouch();
				int[] added = { User.getGold() - gold, User.getGem() - gem, User.getTicket() - ticket };
				switch (i)
				{
					case 0: Assert.Equal(new[] { 100, 0, 0 }, added); break;
					case 1: Assert.Equal(new[] { 0, 0, 1 }, added); break;
					case 2: Assert.InRange(added[1], 3, 5); break;
					case 3: Assert.InRange(added[0], 299, 300); break;
					case 4: Assert.Equal(new[] { 0, 10, 0 }, added); break;
					case 5: Assert.True(added[0] >= 200 && added[0] <= 300 || added[1] >= 8 && added[1] <= 12 || added[2] == 1); break;
				}
				Assert.False(pets[i].mObjectEmoticon.activeSelf);
				Assert.True(Singleton<TimeManager>.Instance.Now - DateTime.Parse(User.getPetTime(i)) < TimeSpan.FromMinutes(1));
			}
			// The timers start again: no icon comes back at the next check.
			Player.RunFor(61);
			Assert.All(pets, p => Assert.False(p.mObjectEmoticon.activeSelf));
			NoExceptions();
		}
	}
}
