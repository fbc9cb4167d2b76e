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

	static int Logged(string text) { return Debug.Lines.Count(l => l.Contains(text)); }

	static PopupQuest QuestPopup()
	{
		PopupQuest found = null;
		Assert.True(Player.RunUntil(() => (found = SceneBase.Instance.GetComponentsInChildren<PopupQuest>().FirstOrDefault(p => p.gameObject.activeSelf)) != null, 5));
		return found;
	}

	static SceneIncubator AtIncubator()
	{
		TestGame.Go(SceneManager.ACTION_PUSH, "Incubator");
		// The first visit of the day shows the daily check, which deals out the daily quests.
		Assert.True(Player.RunUntil(() => SceneBase.Instance.popupTodayCheck.gameObject.activeSelf, 5));
		SceneBase.Instance.popupTodayCheck.onOk();
		return GameObject.Find("Incubator").GetComponent<SceneIncubator>();
	}

	/// <summary>A part of a screen that no field points at: a child of the parent carrying T.</summary>
	static T Part<T>(Component parent) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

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
			GameObject.Find("Main").GetComponent<SceneMain>().onStart();
			Assert.True(Player.RunUntil(() => TestGame.Top == "Prologue", 10));
			Player.RunFrames(10);
			GameObject.Find("Prologue").SendMessage("onAnimationEnd");
			Assert.True(Player.RunUntil(() => TestGame.Top == "Incubator", 10));

			// The quest popup after the prologue: quest 1, buy a can; the back key does not close it.
			PopupQuest popup = QuestPopup();
			Assert.Contains("1.[-] Buy a can", popup.mLabelQuestTitle.text);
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
			popup.onSuccess();
			popup.SendMessage("onAnimationEnd");
			Player.RunFrames(2);
			Assert.Equal(gold + 100, User.getGold());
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
}
