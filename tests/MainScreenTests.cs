/*
 * Drives the main screen through xUnit facts. Each fact starts a TestGame at Main, acts through
 * the scene's handlers and popups, and checks user data, logged calls, opened URLs, server
 * requests and files under the data path. A fresh data path counts as a first run, so most facts
 * first dismiss the notice popup on Base. Player.RunUntil and RunFrames advance the game until a
 * condition holds or a number of frames pass, so checks on clips, requests and saves wait through
 * them. Shared helpers find the Main scene and read the cloud save snapshot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// The main screen's jobs: entering Main, start, prologue, settings, coupons, story
/// archive, server campaigns, cloud save and navigation, each played from "Base".
/// </summary>
public class MainScreenTests
{
	/// <summary>
	/// Looked up on each use rather than cached, so facts that leave Main and come back get the
	/// scene object that is present then.
	/// </summary>
	static SceneMain Main { get { return GameObject.Find("Main").GetComponent<SceneMain>(); } }

	/// <summary>
	/// Whether this file exists is how the facts tell that a cloud save happened.
	/// </summary>
	static string SnapshotFile(TestGame game) { return Path.Combine(game.DataPath, "snapshots", "NorthwindSaveFile.json"); }

	/// <summary>The snapshot's data as the game saved it (the stand-in keeps it as UTF-16 bytes in base64).</summary>
	static string SnapshotData(TestGame game)
	{
		// Reads the Data property, decodes the base64 and reads the bytes two at a time as chars
		// to give back the text; an odd byte count drops the last byte.
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(SnapshotFile(game))))
			return new string(MemoryMarshal.Cast<byte, char>(Convert.FromBase64String(doc.RootElement.GetProperty("Data").GetString())));
	}

	/// <summary>The scene is on top and loaded.</summary>
	static bool At(string scene) { return TestGame.Top == scene && GameObject.Find(scene) != null; }

	[Fact]
	public void EnterMain_FirstRunNoticeThenCloudSaveAndAds()
	{
		string path;
		using (TestGame game = TestGame.AtMain())
		{
			// The first run's data path is kept and reused, so the later runs load the same prefs
			// and count as repeat starts.
			path = game.DataPath;
			// On a first run the notice is up, the front ad is not called and no snapshot is
			// written.
			Assert.True(SceneBase.Instance.popupOk.gameObject.activeSelf);
			Assert.Equal(Localization.Get("TEXT_NAME_18"), SceneBase.Instance.popupOk.mLabelText.text);
			Assert.Equal(1, TestGame.Logged("Day7ADLib ShowADMainIcon"));
			Assert.Equal(0, TestGame.Logged("Day7ADLib ShowADFront"));
			Assert.Equal(1, TestGame.Logged("Day7OfferwallAds ShowPopup"));
			Assert.True(Prefs.GetBool(Prefs.START_APP));
			Assert.False(File.Exists(SnapshotFile(game)));
		}
		// A later start: no notice, a cloud save, the main icon and the front ad.
		using (TestGame game = TestGame.AtMain(path))
		{
			// The save comes after Main is entered, so it is polled with a limit instead of
			// checked at once.
			Assert.True(Player.RunUntil(() => File.Exists(SnapshotFile(game)), 5));
			Assert.False(SceneBase.Instance.popupOk.gameObject.activeSelf);
			Assert.Equal(1, TestGame.Logged("Day7ADLib ShowADMainIcon"));
			Assert.Equal(1, TestGame.Logged("Day7ADLib ShowADFront"));
			// Turning ads off is kept under the shared path, so it governs the third run.
			TestGame.User.setViewFalse();
		}
		// Ads bought off: no ad calls.
		using (TestGame game = TestGame.AtMain(path))
		{
			Assert.Equal(0, TestGame.Logged("Day7ADLib ShowADMainIcon"));
			Assert.Equal(0, TestGame.Logged("Day7ADLib ShowADFront"));
			// The offerwall popup still shows with ads off, once per run.
			Assert.Equal(1, TestGame.Logged("Day7OfferwallAds ShowPopup"));
		}
	}

	[Fact]
	public void Prologue_ShowsItsTextsThenReplacesWithIncubatorAndQuest()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneBase.Instance.popupOk.onOk();
			TestGame.CampaignPopupsShown();
			Main.onStart();
			Assert.True(Player.RunUntil(() => At("Prologue"), 10));
			ScenePrologue prologue = GameObject.Find("Prologue").GetComponent<ScenePrologue>();
			// The back key can't skip it; its clip shows the ten texts, then the incubator replaces it.
			Input.QueueKeyDown(KeyCode.Escape);
			// Adds an entry only when the label changes, so a text held over many frames counts
			// once. The null check stops the reads once the prologue object is gone.
			List<string> texts = new List<string>();
			Assert.True(Player.RunUntil(() =>
			{
				if (prologue != null && (texts.Count == 0 || texts.Last() != prologue.mLabelMessage.text)) texts.Add(prologue.mLabelMessage.text);
				return At("Incubator");
			}, 10));
			// Only the last ten entries are compared, so any label value shown before the first
			// prologue text is ignored.
			Assert.Equal(Enumerable.Range(1, 10).Select(i => Localization.Get("TEXT_PROLOGUE_" + i)), texts.Skip(texts.Count - 10));
			// The incubator replaced the prologue, so the count stays at two.
			Assert.Equal(2, TestGame.Scenes.sceneCount());
			Assert.True(TestGame.User.getPrologue());
			// The day's first visit shows the daily check and the in-app offer first; the quest popup follows.
			Assert.True(Player.RunUntil(() => SceneBase.Instance.popupTodayCheck.gameObject.activeSelf, 10));
			SceneBase.Instance.popupTodayCheck.onOk();
			Assert.True(Player.RunUntil(() => SceneBase.Instance.popupInapp.gameObject.activeSelf, 10));
			SceneBase.Instance.popupInapp.onClose();
			Assert.True(Player.RunUntil(() => QuestPopup() != null, 10));
		}
	}

	/// <summary>
	/// Returns null for an inactive popup as well as a missing one, so polling on it waits until
	/// the popup is actually shown.
	/// </summary>
	static PopupQuest QuestPopup()
	{
		PopupQuest quest = UnityEngine.Object.FindObjectOfType(typeof(PopupQuest)) as PopupQuest;
		return quest != null && quest.gameObject.activeInHierarchy ? quest : null;
	}

	[Fact]
	public void Settings_VolumesPushLinksCloudSaveAndAccount()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneBase.Instance.popupOk.onOk();
			Main.onSetting();
			PopupSetting setting = Main.mPopupSetting;
			Player.RunFrames(2);
			Assert.True(setting.gameObject.activeSelf);
			Assert.Equal("player", setting.Label_login.text);

			setting.mBgmSlider.value = 0.5f;
			setting.OnBgmValueChange();
			Assert.Equal(0.5f, TestGame.User.getBgmVolume());
			Assert.Equal(0.5f, AudioController.GetCurrentMusic().volume);
			// Values near zero snap to 0. Here 0.04 becomes 0 in both the saved volume and the
			// slider, and 0.01 for sound likewise gives 0.
			setting.mBgmSlider.value = 0.04f;
			setting.OnBgmValueChange();
			Assert.Equal(0f, TestGame.User.getBgmVolume());
			Assert.Equal(0f, setting.mBgmSlider.value);
			setting.mSoundSlider.value = 0.7f;
			setting.OnSoundValueChange();
			Assert.Equal(0.7f, TestGame.User.getSoundVolume());
			setting.mSoundSlider.value = 0.01f;
			setting.OnSoundValueChange();
			Assert.Equal(0f, TestGame.User.getSoundVolume());

			// Push starts on, and each OnPushSetting call toggles the manager and the check sprite
			// together.
			Assert.True(UTNotifications.Manager.Instance.NotificationsEnabled());
			setting.OnPushSetting();
			Assert.False(UTNotifications.Manager.Instance.NotificationsEnabled());
			Assert.False(setting.mSpritePushCheck.activeSelf);
			setting.OnPushSetting();
			Assert.True(UTNotifications.Manager.Instance.NotificationsEnabled());
			Assert.True(setting.mSpritePushCheck.activeSelf);

			setting.onCredit();
			setting.OnXXX();
			// Each link handler opens one URL, and the list holds them in call order.
			Assert.Equal(new[] { Strings.GREATION_GUIDE_EN, "http://admin.provider.example/provision/provision.php?lang=en" }, Application.OpenedURLs);

			// A successful cloud save both writes the snapshot and shows the TEXT_NAME_17 toast.
			setting.onClick();
			Assert.True(Player.RunUntil(() => File.Exists(SnapshotFile(game)) && TestGame.Toasted("TEXT_NAME_17"), 5));
		}
	}

	[Fact]
	public void Coupon_ValidCodesPayAndSaveBadOnesToastEmptySendsNothing()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneBase.Instance.popupOk.onOk();
			PopupCoupon coupon = Main.mPopupCoupon;
			// Opens the popup, types the code and submits it. It returns true once the popup
			// closes or the TEXT_MENT_1_3 toast appears, and false if neither happens within the
			// limit.
			Func<string, bool> enter = code =>
			{
				Main.onCode();
				Player.RunFrames(2);
				coupon.mLabelCoupon.text = code;
				coupon.onInputOK();
				return Player.RunUntil(() => !coupon.gameObject.activeSelf || TestGame.Toasted("TEXT_MENT_1_3"), 10);
			};

			// An empty code sends no request and leaves the popup open, so enter times out and
			// returns false.
			Assert.False(enter(""));
			Assert.DoesNotContain(game.Server.Requests, r => r.Contains("Coupon"));
			Assert.True(coupon.gameObject.activeSelf);
			coupon.onClose();

			int gold = TestGame.User.getGold(), gem = TestGame.User.getGem();
			int point = TestGame.User.getPoint(), ticket = TestGame.User.getTicket();
			Assert.True(enter("WELCOME"));
			Assert.True(enter("POINTTICKET"));
			// These are the totals over both codes. For example, 500 gold becomes 1500.
			Assert.Equal(new[] { gold + 1000, gem + 10, point + 50, ticket + 3 },
				new[] { TestGame.User.getGold(), TestGame.User.getGem(), TestGame.User.getPoint(), TestGame.User.getTicket() });
			Assert.True(TestGame.Toasted("COUPON_SUCCESS"));
			Assert.True(Player.RunUntil(() => File.Exists(SnapshotFile(game)), 5));

			Player.RunFor(3);
			// A code already used ends on the toast with the popup left open.
			Assert.True(enter("WELCOME"));
			Assert.True(coupon.gameObject.activeSelf);
			coupon.onClose();
			Player.RunFor(3);
			Assert.True(enter("NOSUCHCODE"));
			Assert.True(coupon.gameObject.activeSelf);
			// Neither the reused code nor the unknown one pays, so gems stay at the earlier total.
			Assert.Equal(gem + 10, TestGame.User.getGem());
		}
	}

	[Fact]
	public void Story_ListsTheStoryTableAndShowsADetail()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneBase.Instance.popupOk.onOk();
			Main.onStory();
			Player.RunFrames(2);
			PopupStory story = Main.mPopupStory;
			System.Collections.ArrayList table = Singleton<JsonDataManager>.Instance.getStory();
			// Passing true counts inactive items too; there is one item per table row.
			PrefabStoryItem[] items = story.mScrollView.GetComponentsInChildren<PrefabStoryItem>(true);
			Assert.Equal(table.Count, items.Length);

			// Opening a detail swaps the list for the detail view, and closing it swaps them back.
			items[0].onShowDetail();
			Assert.True(story.mDetailView.activeSelf);
			Assert.False(story.mScrollView.gameObject.activeSelf);
			Assert.Equal(((DataStory)table[0]).title, story.mLabelDetailTitle.text);
			story.onCloseDetailView();
			Assert.True(story.mScrollView.gameObject.activeSelf);
		}
	}

	[Fact]
	public void Campaigns_MainFetchesPackageBonusAndCan()
	{
		using (TestGame game = TestGame.AtMain())
		{
			NetWork_script net = Singleton<NetWork_script>.Instance;
			// The can data is fetched last, so once it arrives all three requests are done.
			Assert.True(Player.RunUntil(() => net.getCanData() != null, 15));
			List<string> asked = game.Server.Requests.Where(r => r.Contains("/products/")).ToList();
			Assert.Equal(3, asked.Count);
			Assert.Contains("excuteGetPackage.ctv", asked[0]);
			Assert.Contains("excuteGetBounus.ctv", asked[1]);
			Assert.Contains("excuteGetCan.ctv", asked[2]);
			// The package request carries today's date, taken as the first ten characters of the
			// escaped current time string.
			Assert.Contains("today=" + Uri.EscapeDataString(TimeManager.Instance.strNow).Substring(0, 10), asked[0]);
			Assert.Equal(4, net.getPackageData().arPackageList.Count);
			Assert.NotEmpty(net.getBounusData().arBounusList);
			Assert.Equal(5, net.getCanData().arCanList.Count);
		}
	}

	[Fact]
	public void CloudSave_KeysAndDBInOneSnapshotOnlyWhenSignedIn()
	{
		using (TestGame game = TestGame.AtMain())
		{
			SceneBase.Instance.popupOk.onOk();
			// With the prologue marked done, the return to Main is not a first run, so it saves.
			TestGame.User.setPrologue(true);
			TestGame.User.addGold(777);

			// Coming back to Main (not the first run) saves.
			ToIncubatorAndBack();
			Assert.True(Player.RunUntil(() => File.Exists(SnapshotFile(game)), 5));
			// The key values and the database are joined by #DB#. The values themselves are joined
			// by #dt2#, one per SaveKeyName field, with gold first.
			string[] parts = SnapshotData(game).Split("#DB#");
			Assert.Equal(2, parts.Length);
			string[] values = parts[0].Split("#dt2#");
			Assert.Equal(typeof(Strings.SaveKeyName).GetFields().Length, values.Length);
			Assert.Equal(TestGame.User.getGold().ToString(), values[0]);
			byte[] db = File.ReadAllBytes(Path.Combine(game.DataPath, "MyDataBase.bytes"));
			// The database half is the file's bytes read back as chars. Only the file's length is
			// compared, so trailing bytes past it are ignored.
			Assert.Equal(db, MemoryMarshal.AsBytes(parts[1].AsSpan()).Slice(0, db.Length).ToArray());

			// Signed out: nothing is saved.
			Singleton<CloudSaveManager>.Instance.Logout();
			// The old snapshot is deleted first, so any file found afterwards could only come from
			// the later return.
			File.Delete(SnapshotFile(game));
			ToIncubatorAndBack();
			Player.RunFrames(10);
			Assert.False(File.Exists(SnapshotFile(game)));
		}
	}

	/// <summary>
	/// Pushes the Incubator from Main and returns through the top bar's back button, waiting on
	/// each scene. The extra frames let each scene run before the caller goes on.
	/// </summary>
	static void ToIncubatorAndBack()
	{
		Main.onStart();
		Assert.True(Player.RunUntil(() => At("Incubator"), 10));
		Player.RunFrames(5);
		TestGame.InScene<LayoutTopbar>("Incubator").onBack();
		Assert.True(Player.RunUntil(() => At("Main"), 10));
		Player.RunFrames(10);
	}

	[Fact]
	public void Navigation_TabsBackAndEscape()
	{
		using (TestGame game = TestGame.AtMain())
		{
			// Escape closes the top popup of the scene.
			SceneBase.Instance.popupOk.onOk();
			Main.onSetting();
			Player.RunFrames(2);
			Input.QueueKeyDown(KeyCode.Escape);
			Player.RunFrames(3);
			Assert.False(Main.mPopupSetting.gameObject.activeSelf);
			Assert.Equal("Main", TestGame.Top);

			TestGame.Go(SceneManager.ACTION_PUSH, "Incubator");
			GameObject incubator = GameObject.Find("Incubator");
			string current = "Incubator";
			// current names the scene whose bottom bar is used, and each step of the loop moves it
			// to the scene the tab brought up.
			Action<int> tab = n => { LayoutBottombar bar = TestGame.InScene<LayoutBottombar>(current); bar.onTab(bar.mTabButtons[n].gameObject); };
			tab(0);
			Player.RunFrames(5);
			// Tab 0 is the Incubator already shown, so selecting it keeps the same object instead
			// of loading it again.
			Assert.True(ReferenceEquals(incubator, GameObject.Find("Incubator")));
			// Each tab replaces the top scene, so the count stays at two, and the last step
			// returns to the Incubator.
			foreach (int n in new[] { 1, 2, 3, 4, 0 })
			{
				tab(n);
				string scene = current = Strings.TAB_SCENES[n];
				Assert.True(Player.RunUntil(() => At(scene), 10));
				Assert.Equal(2, TestGame.Scenes.sceneCount());
				Player.RunFrames(5);
			}

			// A layer that refuses the back key keeps it from popping the scene.
			SceneBase.Instance.showQuestPopup();
			Player.RunFrames(2);
			Input.QueueKeyDown(KeyCode.Escape);
			Player.RunFrames(10);
			Assert.Equal("Incubator", TestGame.Top);
			Assert.NotNull(QuestPopup());
			QuestPopup().onClose();
			Player.RunFrames(30);

			// Back from the one pushed scene pops it, leaving Main alone.
			TestGame.InScene<LayoutTopbar>("Incubator").onBack();
			Assert.True(Player.RunUntil(() => At("Main"), 10));
			Assert.Equal(1, TestGame.Scenes.sceneCount());
			Player.RunFrames(10);

			// Escape on the last scene quits once ads were bought off (the end ad otherwise: SceneNavigationTests).
			TestGame.User.setViewFalse();
			Input.QueueKeyDown(KeyCode.Escape);
			Player.RunFrames(3);
			Assert.True(Player.QuitRequested);
		}
	}
}
