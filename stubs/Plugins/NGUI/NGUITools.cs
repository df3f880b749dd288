// Stand-in for NGUI: NGUITools, the sound helpers the scripts call.
using UnityEngine;

public static class NGUITools
{
	// the volume of NGUI's sounds, kept in PlayerPrefs under "Sound" as NGUI does
	public static float soundVolume
	{
		get { return PlayerPrefs.GetFloat("Sound", 1f); }
		set { PlayerPrefs.SetFloat("Sound", value); }
	}

	// plays the clip once on an AudioSource beside the main camera (where the listener is); nothing when muted
	public static AudioSource PlaySound(AudioClip clip)
	{
		// Uses Camera.main only, unlike NGUI, which looks for an AudioListener first.
		Camera cam = Camera.main;
		if (clip == null || soundVolume <= 0.01f || cam == null) return null;
		AudioSource source = cam.GetComponent<AudioSource>();
		if (source == null) source = cam.gameObject.AddComponent<AudioSource>();
		source.volume = soundVolume;
		source.PlayOneShot(clip);
		return source;
	}
}
