using UnityEngine;
using Xunit;

/// <summary>The project's SceneManager moving the game's own scenes on the engine stand-in's frames.</summary>
public class SceneNavigationTests
{
	static SceneManager Manager { get { return Singleton<SceneManager>.Instance; } }

	static void Act(int action, string sceneName)
	{
		Assert.True(Manager.action(action, sceneName));
		Player.RunFrames(30);
	}

	static void AssertStack(params string[] names)
	{
		Assert.Equal(names.Length, Manager.sceneCount());
		Assert.Equal(names[names.Length - 1], Manager.lastSceneName());
		foreach (string name in new[] { "Main", "Library", "Town", "Shop", "Adventure" })
		{
			GameObject root = GameObject.Find(name);
			Assert.Equal(name == names[names.Length - 1], root != null && root.activeInHierarchy);
		}
	}

	[Fact]
	public void PushPopReplaceAndBackKeyMoveTheSceneStack()
	{
		using (TestGame game = TestGame.AtMain())
		{
			AssertStack("Main");
			GameObject main = GameObject.Find("Main");

			// Push-for-add hides Main and keeps it; the pop shows the same object again.
			Act(SceneManager.ACTION_PUSHFORADD, "Library");
			AssertStack("Main", "Library");
			Assert.False(main == null);
			Assert.False(main.activeSelf);
			Act(SceneManager.ACTION_POP, null);
			AssertStack("Main");
			Assert.True(ReferenceEquals(main, GameObject.Find("Main")));

			// A plain push unloads Main; replace swaps the top; pop-to-name unloads down to Main and loads it anew.
			Act(SceneManager.ACTION_PUSH, "Town");
			AssertStack("Main", "Town");
			Assert.True(main == null);
			Act(SceneManager.ACTION_REPLACE, "Shop");
			AssertStack("Main", "Shop");
			Act(SceneManager.ACTION_PUSH, "Adventure");
			AssertStack("Main", "Shop", "Adventure");
			Act(SceneManager.ACTION_POPFORNAME, "Main");
			AssertStack("Main");
			// Pop-to-name of the scene on top leaves it as it is: one Main, the same object.
			main = GameObject.Find("Main");
			Act(SceneManager.ACTION_POPFORNAME, "Main");
			AssertStack("Main");
			Assert.Equal("Scenes: Base Main", Player.Dump().Split('\n')[0].TrimEnd());
			Assert.True(ReferenceEquals(main, GameObject.Find("Main")));

			// Escape reaches the top scene; popping the last scene leaves it in place and exits (the end ad).
			Input.QueueKeyDown(KeyCode.Escape);
			Player.RunFrames(30);
			AssertStack("Main");
			Assert.Contains("Day7ADLib ShowADEnd", Debug.Lines);
		}
	}
}
