/*
 * xUnit tests for the library scene, the character info popup and the talk scene, each run inside
 * a TestGame made by AtMain. TestGame.Own gives characters before a scene opens. LibraryAt pushes
 * the library with an "index" entry and returns the info popup it opens, and Page reads one grid
 * page's items by child position. The talk test plays shipped scripts and one script it writes
 * itself, advancing with onNext and onChoiceButton.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs of the library and talk scripts: the illustration library, the character info popup
/// (illustration download, widget, episodes) and playing a talk script.
/// </summary>
public class LibraryTests
{
	static UserInfoManager User { get { return TestGame.User; } }

	/// <summary>The library opened on a character ("Library" {index}); its info popup.</summary>
	static PopupChInfo LibraryAt(int chIndex)
	{
		TestGame.Go(SceneManager.ACTION_PUSH, "Library", new Dictionary<string, object> { { "index", chIndex } });
		// One second lets the pushed library open its info popup before it is looked up.
		Player.RunFor(1);
		return GameObject.Find("Library").GetComponentInChildren<PopupChInfo>();
	}

	static PrefabLibraryItem[] Page(SceneLibrary library, int page)
	{
		// The page number is the grid's child position.
		return library.mGrid.transform.GetChild(page).GetComponent<PrefabLibraryPage>().mItems;
	}

	[Fact]
	public void OpenTheLibrary()
	{
		using (TestGame game = TestGame.AtMain())
		{
			// Owns characters 0 and 15, i.e. "Character 1" on page 0 and "Character 16" in group
			// tab 0.
			TestGame.Own(0, 1);
			TestGame.Own(15, 1);
			// From the character popup: the library opens with the character's info.
			SceneBase.Instance.popupGetCharecter.popupAnimation(0);
			SceneBase.Instance.popupGetCharecter.onLibrary();
			Assert.True(Player.RunUntil(() => GameObject.Find("Library") != null, 10));
			Player.RunFrames(5);
			SceneLibrary library = GameObject.Find("Library").GetComponent<SceneLibrary>();
			PopupChInfo info = library.GetComponentInChildren<PopupChInfo>();
			Assert.Equal("Character 1", info.mLabelName.text);
			// The info popup is closed so that the grid can be checked.
			info.onClose();

			// Group 0 (15 characters) in pages of six; the group tabs hold their groups.
			Assert.Equal(3, library.mGrid.transform.childCount);
			// Fifteen characters in pages of six give pages of 6, 6 and 3 active items.
			Assert.Equal(new[] { 6, 6, 3 }, Enumerable.Range(0, 3).Select(p => Page(library, p).Count(i => i.gameObject.activeSelf)));
			Assert.Equal("Character 16", library.GroupPage[0].mItems[0].mLabelName.text);
			Assert.True(library.GroupPage[0].mItems[0].GetComponent<UIButton>().enabled);
			PrefabLibraryItem owned = Page(library, 0).Single(i => i.mLabelName.text == "Character 1");
			PrefabLibraryItem unowned = Page(library, 0).Single(i => i.mLabelName.text == "Character 2");
			// A character that is not owned is not clickable and is drawn in black.
			Assert.False(unowned.GetComponent<UIButton>().enabled);
			Assert.Equal(new Color(0f, 0f, 0f), unowned.mSpriteCh.color);
			Assert.True(owned.mObjectCheck.activeSelf);

			// Touching an owned item clears its new mark, both on screen and in the database, and
			// opens its info.
			owned.onTouch();
			Player.RunFrames(2);
			Assert.False(owned.mObjectCheck.activeSelf);
			Assert.False(TestGame.DB.selectCharecter(0).isNew);
			Assert.Equal("Character 1", library.GetComponentInChildren<PopupChInfo>().mLabelName.text);
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void CharacterInfoIllustrationAndWidget()
	{
		using (TestGame game = TestGame.AtMain())
		{
			TestGame.Own(0, 1);
			PopupChInfo info = LibraryAt(0);
			// Below the class's illustration level (15 for class 1).
			info.onIllust();
			Assert.True(TestGame.Toasts("The illustration is still locked.") > 0);
			Assert.True(info.mBtnEpisode[0].enabled);
			Assert.False(info.mBtnEpisode[1].enabled);
			info.onClose();

			DBCharecter ch = TestGame.DB.selectCharecter(0);
			// The level is raised in the database, and the item is touched again to reopen the
			// info with the new level.
			ch.level = 15;
			TestGame.DB.update(ch);
			Player.RunFrames(2);
			Page(GameObject.Find("Library").GetComponent<SceneLibrary>(), 0).Single(i => i.mLabelName.text == "Character 1").onTouch();
			Player.RunFrames(2);
			info = GameObject.Find("Library").GetComponentInChildren<PopupChInfo>();
			Assert.True(info.mBtnIllust.enabled);
			info.onIllust();
			PopupIllust illust = SceneBase.Instance.popupIllust;
			Assert.True(Player.RunUntil(() => illust.gameObject.activeSelf, 10));
			// Opening the illustration fetches it from the server's Android illustration path.
			Assert.Contains(game.Server.Requests, r => r.Contains("/Android/illust_1"));
			Assert.Equal("This is my picture.", illust.mLabelText.text);
			illust.onNext();
			Assert.True(illust.mButtons.activeSelf);
			illust.onClose();

			// The widget: not enough gold, then bought (500 gold) and handed to the Java widget service.
			User.minusGold(User.getGold());
			info.onWidget();
			SceneBase.Instance.popupItemBuy.onBuy();
			Assert.True(TestGame.Toasts("Not enough gold.") > 0);
			Assert.False(TestGame.DB.selectCharecter(0).isWidget);
			User.addGold(500);
			info.onWidget();
			SceneBase.Instance.popupItemBuy.onBuy();
			Assert.Equal(0, User.getGold());
			Assert.True(TestGame.DB.selectCharecter(0).isWidget);
			Assert.EndsWith("(0)", Assert.Single(AndroidJavaClass.Calls));
			TestGame.NoExceptions();
		}
	}

	[Fact]
	public void PlayTalkScripts()
	{
		using (TestGame game = TestGame.AtMain())
		{
			TestGame.Own(0, 1);
			PopupChInfo info = LibraryAt(0);
			TestGame.StartQuest(6);
			// After StartQuest(6) the first episode shows as new; opening it clears that flag and
			// pushes Talk with the script path.
			Assert.True(info.mEpisodeNew[0].activeSelf);
			info.onEpisode(TestGame.Button("0"));
			Assert.False(User.getChStoryNew(0, 0));
			Assert.Equal("Xml/EN/ch1_1", TownTests.SceneData("Talk", "filepath"));
			Player.RunFor(2);
			SceneTalk talk = GameObject.Find("Talk").GetComponent<SceneTalk>();

			// Text box with background, centre character and music.
			Assert.True(talk.mLayoutTextBox.activeSelf);
			Assert.Equal("Character 1", talk.mLabelName.text);
			Assert.Equal("Hello. This is the first episode.", talk.mLabelText.text);
			Assert.Equal("bg_1", talk.mSpriteBg.sprite2D.name);
			Assert.Equal("ch1_b_1", talk.mLayoutChCenter.mSprite.sprite2D.name);
			Assert.True(AudioController.IsPlaying("3_bgm_story"));

			// Left, centre and right bubbles (the first with a sound).
			talk.onNext();
			Assert.False(talk.mLayoutTextBox.activeSelf);
			Assert.True(talk.mLayoutChLeft.mTextBox.activeSelf);
			Assert.Equal("This is the left bubble.", talk.mLayoutChLeft.mLabelText.text);
			Assert.True(AudioController.IsPlaying("e_talk_1"));
			talk.onNext();
			Assert.Equal("This is the centre bubble.", talk.mLayoutChCenter.mLabelText.text);
			Assert.False(talk.mLayoutChLeft.gameObject.activeSelf);
			talk.onNext();
			Assert.Equal("This is the right bubble.", talk.mLayoutChRight.mLabelText.text);

			// A 2-way choice; only the chosen branch's records show.
			talk.onNext();
			// While a choice shows, the touch area is off, so onNext cannot skip it.
			Assert.True(talk.mLayout2Buttons.activeSelf);
			Assert.False(talk.mTouch.activeSelf);
			Assert.Equal(new[] { "Yes", "No" }, talk.m2Buttons.Select(b => b.GetComponentInChildren<UILabel>().text));
			talk.onChoiceButton(talk.m2Buttons[1].gameObject);
			Assert.True(talk.mTouch.activeSelf);
			Assert.Equal("You chose no.", talk.mLabelText.text);
			talk.onNext();
			Assert.Equal("The end.", talk.mLabelText.text);

			// The end (after a fade) pops the scene and counts quest 1101 for a character's story.
			talk.onNext();
			Assert.True(Player.RunUntil(() => TestGame.Top == "Library", 10));
			Assert.Equal(2, User.getQuestProcess());

			// A building's story counts quest 1102.
			TestGame.StartQuest(9);
			TestGame.Go(SceneManager.ACTION_PUSHFORADD, "Talk", new Dictionary<string, object> { { "filepath", "Xml/EN/build1_1" } });
			talk = GameObject.Find("Talk").GetComponent<SceneTalk>();
			Assert.Equal("A story of Character 1 and Character 7.", talk.mLabelText.text);
			talk.onNext();
			Assert.True(Player.RunUntil(() => TestGame.Top == "Library", 10));
			Assert.Equal(2, User.getQuestProcess());

			// A tap during a fade is ignored; a choice right after a choice keeps taps off.
			System.IO.File.WriteAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "Xml", "EN", "test_talk.xml"),
				"<talk><data><type>0</type><animation>2</animation><message>One.</message></data><data><type>0</type><message>Two.</message></data>"
				+ "<data><type>4</type><select_message>A*/*B</select_message><select_tag>1*/*2</select_tag></data>"
				+ "<data><type>4</type><select_message>C*/*D</select_message><select_tag>3*/*4</select_tag></data>"
				+ "<data><tag>4</tag><type>0</type><message>Four.</message></data></talk>");
			TestGame.Go(SceneManager.ACTION_PUSHFORADD, "Talk", new Dictionary<string, object> { { "filepath", "Xml/EN/test_talk" } });
			talk = GameObject.Find("Talk").GetComponent<SceneTalk>();
			// Of these two quick taps only one advances, so after the wait the text is "Two." and
			// the choice has not yet shown.
			talk.onNext();
			talk.onNext();
			Player.RunFor(2.5f);
			Assert.Equal("Two.", talk.mLabelText.text);
			Assert.False(talk.mLayout2Buttons.activeSelf);
			talk.onNext();
			// Choosing "A" goes straight to the next choice, so taps stay off until "D" jumps to
			// the record tagged 4.
			talk.onChoiceButton(talk.m2Buttons[0].gameObject);
			Assert.Equal(new[] { "C", "D" }, talk.m2Buttons.Select(b => b.GetComponentInChildren<UILabel>().text));
			Assert.False(talk.mTouch.activeSelf);
			talk.onChoiceButton(talk.m2Buttons[1].gameObject);
			Assert.True(talk.mTouch.activeSelf);
			Assert.Equal("Four.", talk.mLabelText.text);
			TestGame.NoExceptions();
		}
	}
}
