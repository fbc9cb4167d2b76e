// Stand-in for ClockStone Audio Toolkit's AudioController: keeps which sounds and which music are
// playing, and at what volume; nothing is heard. Each Play makes an AudioObject on a new
// GameObject (with an AudioSource).
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
	static readonly List<AudioObject> mPlaying = new List<AudioObject>();
	static AudioObject mMusic;

	public static AudioObject Play(string audioID, float volume, float delay, float startTime)
	{
		return Create(audioID, volume, false);
	}

	public static void Stop(string audioID, float fadeOutLength)
	{
		foreach (AudioObject obj in Playing())
			if (obj.audioID == audioID) obj.FadeOut(fadeOutLength);
	}

	public static bool IsPlaying(string audioID)
	{
		foreach (AudioObject obj in Playing())
			if (obj.audioID == audioID) return true;
		return false;
	}

	/// <summary>Stops the music that is playing and starts this one.</summary>
	public static AudioObject PlayMusic(string audioID, float volume)
	{
		StopMusic();
		mMusic = Create(audioID, volume, true);
		return mMusic;
	}

	public static void StopMusic()
	{
		AudioObject music = GetCurrentMusic();
		if (music != null) music.Stop();
		mMusic = null;
	}

	public static AudioObject GetCurrentMusic()
	{
		return mMusic != null && mMusic.IsPlaying() ? mMusic : null;
	}

	static AudioObject Create(string audioID, float volume, bool isMusic)
	{
		GameObject go = new GameObject("AudioObject " + audioID);
		go.AddComponent<AudioSource>();
		AudioObject obj = go.AddComponent<AudioObject>();
		obj.audioID = audioID;
		obj.isMusic = isMusic;
		obj.volume = volume;
		mPlaying.Add(obj);
		return obj;
	}

	/// <summary>The objects still playing (stopped and destroyed ones are dropped).</summary>
	static List<AudioObject> Playing()
	{
		mPlaying.RemoveAll(obj => obj == null || !obj.IsPlaying());
		return new List<AudioObject>(mPlaying);
	}
}
