/// <summary>
/// Scene actions named by where they come from. The cloud login goes to Main by a push, as PopupLogin does.
/// </summary>
public static class SCENE_ENUM {
	public const int Cloud = SceneManager.ACTION_PUSH;
}
