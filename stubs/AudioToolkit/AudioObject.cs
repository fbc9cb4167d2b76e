// Stand-in for ClockStone Audio Toolkit's AudioObject: one playing sound or music track, on a
// GameObject carrying an AudioSource. Nothing is heard; it keeps its id and volume, fades in game
// time, and stops after a fade-out. A sound (not music, not looping) ends after a nominal second.
using UnityEngine;

public class AudioObject : MonoBehaviour
{
	/// <summary>Nominal length of a sound effect, in game seconds.</summary>
	internal const float SoundLength = 1f;

	internal string audioID;
	internal bool isMusic;
	internal float playedTime;

	float mVolume = 1f;
	float mFadeOutLeft = -1f;

	public float volume
	{
		get { return mVolume; }
		set { mVolume = value; }
	}

	bool mStopped;

	/// <summary>False once stopped or destroyed.</summary>
	internal bool IsPlaying()
	{
		return this != null && !mStopped;
	}

	public void FadeIn(float fadeInTime)
	{
		mFadeOutLeft = -1f;
	}

	public void FadeOut(float fadeOutTime)
	{
		if (fadeOutTime <= 0f) Stop();
		else mFadeOutLeft = fadeOutTime;
	}

	internal void Stop()
	{
		if (mStopped) return;
		mStopped = true;
		Destroy(gameObject);
	}

	protected void Update()
	{
		if (mStopped) return;
		float delta = Time.deltaTime;
		playedTime += delta;
		if (mFadeOutLeft >= 0f)
		{
			mFadeOutLeft -= delta;
			if (mFadeOutLeft <= 0f) Stop();
			return;
		}
		if (!isMusic && playedTime >= SoundLength)
		{
			AudioSource source = GetComponent<AudioSource>();
			if (source == null || !source.loop) Stop();
		}
	}
}
