using System;
using System.IO;
using UnityEngine;
using Xunit;

// Test-only scenes: scene "NavX" is the root GameObject "NavX" holding SceneNavX.
public class SceneNavStart : Scene { }
public class SceneNavA : Scene
{
	public int backPresses;

	public override void onBackPressed()
	{
		backPresses++;
		base.onBackPressed();
	}
}
public class SceneNavB : Scene { }
public class SceneNavC : Scene { }

public class SceneNavigationTests
{
	static SceneManager Manager { get { return Singleton<SceneManager>.Instance; } }

	static void Act(int action, string sceneName)
	{
		Assert.True(Manager.action(action, sceneName));
		Player.RunFrames(3);
	}

	static void AssertStack(params string[] names)
	{
		Assert.Equal(names.Length, Manager.sceneCount());
		Assert.Equal(names[names.Length - 1], Manager.lastSceneName());
		foreach (string name in new[] { "NavA", "NavB", "NavC" })
			Assert.Equal(name == names[names.Length - 1], GameObject.Find(name) != null);
	}

	[Fact]
	public void PushPopReplaceAndBackKeyMoveTheSceneStack()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "nav-" + Guid.NewGuid().ToString("N")));
		Player.Start("NavStart");
		Player.RunFrames(2);

		Act(SceneManager.ACTION_PUSH, "NavA");
		AssertStack("NavA");
		GameObject a = GameObject.Find("NavA");

		// Push-for-add hides NavA and keeps it; the pop shows the same object again.
		Act(SceneManager.ACTION_PUSHFORADD, "NavB");
		AssertStack("NavA", "NavB");
		Assert.False(a == null);
		Assert.False(a.activeSelf);
		Act(SceneManager.ACTION_POP, null);
		AssertStack("NavA");
		Assert.True(ReferenceEquals(a, GameObject.Find("NavA")));

		// A plain push unloads NavA; replace swaps the top; pop-to-name unloads down to NavA and loads it anew.
		Act(SceneManager.ACTION_PUSH, "NavB");
		AssertStack("NavA", "NavB");
		Assert.True(a == null);
		Act(SceneManager.ACTION_REPLACE, "NavC");
		AssertStack("NavA", "NavC");
		Act(SceneManager.ACTION_PUSH, "NavB");
		AssertStack("NavA", "NavC", "NavB");
		Act(SceneManager.ACTION_POPFORNAME, "NavA");
		AssertStack("NavA");

		// Escape reaches the top scene; popping the last scene leaves it in place.
		SceneNavA top = GameObject.Find("NavA").GetComponent<SceneNavA>();
		Input.QueueKeyDown(KeyCode.Escape);
		Player.RunFrames(3);
		Assert.Equal(1, top.backPresses);
		AssertStack("NavA");
		Assert.Contains("Scenes: NavStart NavA", Player.Dump());
	}
}
