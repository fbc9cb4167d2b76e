// Stand-in for NGUI's TweenScale: tweens transform.localScale.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	/// <summary>
	/// No updateTable option: NGUI's can reposition a parent UITable.
	/// </summary>
	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from + (to - from) * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		comp.EndIfInstant();
		return comp;
	}
}
