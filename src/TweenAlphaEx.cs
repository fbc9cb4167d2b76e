using UnityEngine;

/// <summary>
/// Alpha tween for a container: besides its own widget, every child widget gets the alpha, so a
/// plain GameObject holding a sprite and a label fades as one.
/// </summary>
public class TweenAlphaEx : TweenAlpha
{
	protected override void OnUpdate(float factor, bool isFinished)
	{
		base.OnUpdate(factor, isFinished);
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.alpha = value;
		}
	}
}
