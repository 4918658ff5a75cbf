// Stand-in for the audio toolkit (AudioController, AudioObject), written from what the game's code calls; no sound device, it keeps what it was asked to play.
using System.Collections.Generic;
using UnityEngine;

public class AudioObject : Object {
	public string audioID;
	public float volume;
	public float delay;
	public float startTime;
	public bool isPlaying = true;

	// No clip is here, so a sound lasts no time.
	public float clipLength;
}

public static class AudioController {
	// Every effect that Play was asked for, in order.
	public static List<AudioObject> playedEffects = new List<AudioObject>();
	// The music playing now; null once it is stopped.
	public static AudioObject music;

	public static string currentMusicName {
		get { return music == null ? null : music.audioID; }
	}

	public static AudioObject Play(string audioID) {
		return Play(audioID, 1f, 0f);
	}

	public static AudioObject Play(string audioID, float volume, float delay) {
		AudioObject ao = Create(audioID, volume, delay, 0f);
		playedEffects.Add(ao);
		return ao;
	}

	public static AudioObject PlayMusic(string audioID) {
		return PlayMusic(audioID, 1f, 0f, 0f);
	}

	public static AudioObject PlayMusic(string audioID, float volume, float delay, float startTime) {
		StopMusic();
		music = Create(audioID, volume, delay, startTime);
		return music;
	}

	public static void Stop(string audioID) {
		Stop(audioID, 0f);
	}

	// No fade without a sound device: the sound stops at once.
	public static void Stop(string audioID, float fadeOut) {
		if (music != null && music.audioID == audioID) {
			StopMusic();
		}
		foreach (AudioObject ao in playedEffects) {
			if (ao.audioID == audioID) {
				ao.isPlaying = false;
			}
		}
	}

	public static void StopMusic() {
		if (music != null) {
			music.isPlaying = false;
			music = null;
		}
	}

	public static void StopAll() {
		StopMusic();
		foreach (AudioObject ao in playedEffects) {
			ao.isPlaying = false;
		}
	}

	static AudioObject Create(string audioID, float volume, float delay, float startTime) {
		AudioObject ao = new AudioObject();
		ao.name = audioID;
		ao.audioID = audioID;
		ao.volume = volume;
		ao.delay = delay;
		ao.startTime = startTime;
		return ao;
	}
}
