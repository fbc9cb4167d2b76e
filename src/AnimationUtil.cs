using UnityEngine;

/// <summary>
/// Show and hide motions for popup backgrounds, made with NGUI tweens. The callback, when not null,
/// runs once the motion ends.
/// </summary>
public static class AnimationUtil
{
	private const float POPUP_DURATION = 0.2f;
	private const float MOVE_DURATION = 0.3f;
	// Height the background slides from and to; enough to be off screen.
	private const float MOVE_DISTANCE = 1280f;

	/// <summary>
	/// Scales the target in from half size to full size.
	/// </summary>
	public static void PopupIn(GameObject target, EventDelegate.Callback onFinished)
	{
		Vector3 from = new Vector3(0.5f, 0.5f, 1f);
		target.transform.localScale = from;
		TweenScale tween = TweenScale.Begin(target, POPUP_DURATION, new Vector3(1f, 1f, 1f));
		tween.from = from;
		tween.SetOnFinished(onFinished);
	}

	/// <summary>
	/// Scales the target down to nothing, then calls the callback (which hides the popup).
	/// </summary>
	public static void PopupOut(GameObject target, EventDelegate.Callback onFinished)
	{
		TweenScale tween = TweenScale.Begin(target, POPUP_DURATION, new Vector3(0f, 0f, 1f));
		tween.SetOnFinished(onFinished);
	}

	/// <summary>
	/// Slides the target down from above the screen to its resting height (y = 0).
	/// </summary>
	public static void MoveDown(GameObject target, EventDelegate.Callback onFinished)
	{
		Vector3 pos = target.transform.localPosition;
		Vector3 from = new Vector3(pos.x, MOVE_DISTANCE, pos.z);
		target.transform.localPosition = from;
		TweenPosition tween = TweenPosition.Begin(target, MOVE_DURATION, new Vector3(pos.x, 0f, pos.z));
		tween.from = from;
		tween.SetOnFinished(onFinished);
	}

	/// <summary>
	/// Slides the target up off the screen, then calls the callback (which hides the popup).
	/// </summary>
	public static void MoveUp(GameObject target, EventDelegate.Callback onFinished)
	{
		Vector3 pos = target.transform.localPosition;
		TweenPosition tween = TweenPosition.Begin(target, MOVE_DURATION, new Vector3(pos.x, MOVE_DISTANCE, pos.z));
		tween.SetOnFinished(onFinished);
	}
}
