/*
 * Plays sound effects and background music at the volumes stored in UserInfoManager, skipping any
 * call while the matching volume is zero. Music changes crossfade: the current track fades out
 * over FADE_TIME, then the new track starts looping and fades in.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : Singleton<AudioManager> {
	private const float FADE_TIME = 1.0f;

	public void Play(string id) {

		float volume = Singleton<UserInfoManager>.Instance.getSoundVolume ();
		if (volume > 0) {
			AudioController.Play (id, volume, 0, 0);
		}
	}

	public void Stop(string id) {
		float volume = Singleton<UserInfoManager>.Instance.getSoundVolume ();
		if (volume > 0) {
			AudioController.Stop (id, volume);
		}
	}

	public void PlayMusic (string id) {
		float volume = Singleton<UserInfoManager>.Instance.getBgmVolume ();
		if (volume > 0) {
			StartCoroutine(playForCoroutine(id, volume));
		}
	}
	
	/// <summary>
	/// Applies the current BGM volume to the playing track, and does nothing when no music is
	/// playing.
	/// </summary>
	public void updateMusic () {
		AudioObject music = AudioController.GetCurrentMusic ();
		if (music != null) {
			music.volume = Singleton<UserInfoManager>.Instance.getBgmVolume();
		}
	}

	private IEnumerator playForCoroutine(string id, float volume) {
		// Asking for the track that is already playing does nothing, so it is not restarted.
		if (AudioController.IsPlaying (id)) {
			yield break;
		}
		
		AudioObject currentObject = AudioController.GetCurrentMusic ();
		if (currentObject != null) {
			currentObject.FadeOut (FADE_TIME);
			// Waits out the fade so the old and new tracks do not overlap.
			yield return new WaitForSeconds(FADE_TIME);
		}

		AudioObject audioObject = AudioController.PlayMusic(id, volume);
		if (audioObject != null) {
			audioObject.gameObject.GetComponent<AudioSource>().loop = true;
			audioObject.FadeIn(FADE_TIME);
		}
	}

	public void StopMusic () {
		float volume = Singleton<UserInfoManager>.Instance.getBgmVolume ();
		if (volume > 0) {
			AudioController.StopMusic ();
		}
	}
}
