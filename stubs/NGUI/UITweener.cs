// Stand-in for NGUI's UITweener: the base of the tweens. Plays once, forward, from `from` to `to`
// over `duration` seconds of game time (Time.deltaTime), then disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mFactor;

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}

	/// <summary>Called by Begin once from and to are set: a zero duration jumps to the end at once.</summary>
	protected void EndIfInstant()
	{
		if (duration <= 0f)
		{
			Sample(1f, true);
			enabled = false;
		}
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = 0f;
		Sample(0f, false);
	}

	public void PlayForward()
	{
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		Update();
	}

	protected void Update()
	{
		// The first step after a (re)start samples the beginning, as NGUI does.
		float delta = mStarted ? Time.deltaTime : 0f;
		mStarted = true;
		mFactor += duration > 0f ? delta / duration : 1f;

		if (mFactor >= 1f)
		{
			mFactor = 1f;
			Sample(1f, true);
			enabled = false;
			EventDelegate.Execute(new List<EventDelegate>(onFinished));
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(System.Math.Clamp(factor, 0f, 1f), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
