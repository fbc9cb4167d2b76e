using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop (cans, the server's event can, pets, themes, skins, premium and free-gold buttons) and
/// the event altar, played from "Base" through the player. The shop's tab layouts are scene content
/// that no field of SceneShop names, so each test places the one it needs under the scene root, as
/// the scene holds it.
/// </summary>
public class ShopTests
{
	static UserInfoManager User { get { return TestGame.User; } }
	static PopupItemBuy BuyPopup { get { return SceneBase.Instance.popupItemBuy; } }

	static Dictionary<string, object> Tab(int index) { return new Dictionary<string, object> { { "index", index } }; }

	static SceneShop Shop(int index)
	{
		TestGame.Go(SceneManager.ACTION_PUSH, "Shop", Tab(index));
		return GameObject.Find("Shop").GetComponent<SceneShop>();
	}

	/// <summary>A tab layout of the scene under its root (with the scroll view it sits on), started.</summary>
	static T Layout<T>(string scene) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.parent = GameObject.Find(scene).transform;
		go.AddComponent<UIScrollView>();
		T layout = go.AddComponent<T>();
		Player.RunFrames(2);
		return layout;
	}

	static T Row<T>(Component grid, int index) where T : Component
	{
		return grid.transform.GetChild(index).GetComponent<T>();
	}

	static void Funds(int gold, int gems)
	{
		User.addGold(gold - User.getGold());
		User.addGem(gems - User.getGem());
	}

	/// <summary>Confirms the open buy popup as its OK button does.</summary>
	static void Confirm()
	{
		Assert.True(BuyPopup.gameObject.activeSelf);
		BuyPopup.onBuy();
		Player.RunFrames(2);
	}

	static bool Toasted(string key)
	{
		string text = Localization.Get(key);
		return SceneBase.Instance.GetComponentsInChildren<PopupToast>(true).Any(t => t.mLabelText.text.Contains(text));
	}

	static void NoErrors()
	{
		for (int i = 0; i < Debug.Lines.Count; i++) Assert.False(Debug.Lines[i].Contains("Exception"), string.Join("\n", Debug.Lines.Skip(Math.Max(0, i - 15)).Take(25)));
	}

	[Fact]
	public void BuyACan()
	{
		using (TestGame game = TestGame.AtMain())
		{
			User.setQuestProcess(1);
			SceneShop shop = Shop(1);
			Assert.True(shop.mTabs[0].value);
			Assert.True(User.getShopIntro());
			Assert.Equal(JsonDataManager.Instance.getTip(2).Replace("\\n", "\n"), shop.mLabelTalk.text);
			shop.onIntroSkip();
			Assert.Equal(4f, shop.mAnimation["Shop"].time);
			// The intro plays once a session.
			TestGame.Go(SceneManager.ACTION_REPLACE, "Incubator");
			shop = Shop(1);
			Assert.Equal("", shop.mLabelTalk.text);

			LayoutShopCan layout = Layout<LayoutShopCan>("Shop");
			PrefabShopItem goldCan = Row<PrefabShopItem>(layout.mGrid, 0);

			// Not enough gold: the low-gold guide, no can.
			Funds(50, 0);
			goldCan.onBuy();
			Confirm();
			Assert.True(SceneBase.Instance.popupGuide.gameObject.activeSelf);
			Assert.Empty(TestGame.DB.selectCans());

			Funds(150, 0);
			goldCan.onBuy();
			Confirm();
			Assert.Equal(50, User.getGold());
			DBCan can = Assert.Single(TestGame.DB.selectCans());
			Assert.Equal(1, can.canClass);
			Assert.Equal(TimeSpan.FromMinutes(1), DateTime.Parse(can.endTime) - DateTime.Parse(can.createTime));
			Assert.Equal(60, UTNotifications.Manager.Instance.Scheduled[can.canID].Seconds);
			Assert.True(Toasted("MENT_ADD_CAN"));
			Assert.Equal(2, User.getQuestProcess());

			// The one slot is full now.
			goldCan.onBuy();
			Assert.False(BuyPopup.gameObject.activeSelf);
			Assert.True(Toasted("MENT_CANT_BUY_CAN"));

			// A special can needs no slot and gives a character at once; short of gems it gives nothing.
			PrefabShopItem specialCan = Row<PrefabShopItem>(layout.mGrid, 2);
			specialCan.onBuy();
			Confirm();
			Assert.True(Toasted("MENT_LOW_GEM"));
			Assert.Empty(TestGame.DB.selectCharecters());
			Funds(50, 100);
			specialCan.onBuy();
			Confirm();
			Assert.Equal(0, User.getGem());
			DBCharecter ch = Assert.Single(TestGame.DB.selectCharecters());
			Assert.InRange(ch.chClass, 2, 5);
			Assert.True(SceneBase.Instance.popupGetCharecter.gameObject.activeSelf);
			NoErrors();
		}
	}
}
