using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds and music. Each sound (audioTypes, or a name such as "apeStart") has
/// its clip under Resources/Sounds/ named after it; the music of each scene is under
/// Resources/Music/. Sound effects play on thisAudioSources, music on its own looping source. The
/// settings "music" and "sfx" (1 on, 0 off) keep their sources muted while off, whatever the
/// callers of MuteMusic and MuteSfx ask.
/// </summary>
public class AudioManager : MonoBehaviour {

	internal static AudioManager instance;

	// Sound effect sources, each on its own child so a positional sound can be placed.
	internal AudioSource[] thisAudioSources;
	internal AudioSource musicSource;

	int sourceAmount = 8;
	float musicVolume = 1f;
	int nextSource;
	// Each fade takes a new number, so a fade started later stops an earlier one.
	int fadeNumber;
	Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	public void Awake() {
		OwnAwake();
	}

	private void OwnAwake() {
		instance = this;
		thisAudioSources = new AudioSource[sourceAmount];
		for (int i = 0; i < sourceAmount; i++) {
			thisAudioSources[i] = NewSource("Sfx" + i);
		}
		musicSource = NewSource("Music");
		musicSource.loop = true;
	}

	public void Start() {
		MuteMusic(false);
		MuteSfx(false);
	}

	AudioSource NewSource(string sourceName) {
		GameObject sourceObject = new GameObject(sourceName);
		sourceObject.transform.parent = transform;
		sourceObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		return sourceObject.AddComponent<AudioSource>();
	}

	AudioClip LoadClip(string path) {
		if (!clips.ContainsKey(path)) {
			clips[path] = Resources.Load(path, typeof(AudioClip)) as AudioClip;
		}
		return clips[path];
	}

	internal AudioClip GetClip(audioTypes type) {
		return LoadClip("Sounds/" + type);
	}

	internal void PlayCollection(audioTypes type) {
		PlayCollection(type, transform.position, false);
	}

	/// <summary>
	/// Plays the sound of type; a positional sound plays where pos is, any other at the manager.
	/// </summary>
	internal void PlayCollection(audioTypes type, Vector3 pos, bool positional) {
		PlayClip(GetClip(type), positional ? pos : transform.position);
	}

	internal void PlayCollectionDelayed(audioTypes type, Vector3 pos, float delay) {
		StartCoroutine(PlayDelayed(type, pos, delay));
	}

	IEnumerator PlayDelayed(audioTypes type, Vector3 pos, float delay) {
		yield return new WaitForSeconds(delay);
		PlayCollection(type, pos, true);
	}

	/// <summary>
	/// Plays the sound with that name at pos (GuiManager.UpgradeTabsAndButtons.cs: "&lt;objectType&gt;Start").
	/// </summary>
	internal void PlayfromString(string soundName, Vector3 pos) {
		PlayClip(LoadClip("Sounds/" + soundName), pos);
	}

	// A free source plays the clip; when all are busy the oldest use is cut.
	void PlayClip(AudioClip clip, Vector3 pos) {
		AudioSource source = null;
		for (int i = 0; i < thisAudioSources.Length && source == null; i++) {
			if (!thisAudioSources[i].isPlaying) {
				source = thisAudioSources[i];
			}
		}
		if (source == null) {
			source = thisAudioSources[nextSource];
			nextSource = (nextSource + 1) % thisAudioSources.Length;
		}
		source.transform.position = pos;
		source.clip = clip;
		source.Play();
	}

	/// <summary>
	/// The music of the scene shown: the menu scenes each have theirs, and in the Level scene this
	/// is the music around the fight (pick screen, results). It keeps playing if already on.
	/// </summary>
	internal void StartMusic() {
		PlayMusic("Music/" + Application.loadedLevelName);
	}

	/// <summary>
	/// The theme played while a level is fought.
	/// </summary>
	internal void LevelMusic() {
		PlayMusic("Music/LevelTheme");
	}

	void PlayMusic(string path) {
		AudioClip clip = LoadClip(path);
		if (musicSource.clip == clip && musicSource.isPlaying) {
			return;
		}
		fadeNumber++;
		musicSource.clip = clip;
		musicSource.volume = musicVolume;
		MuteMusic(false);
		musicSource.Play();
	}

	internal IEnumerator MusicFadeOut() {
		int number = ++fadeNumber;
		while (number == fadeNumber && musicSource.volume > 0f) {
			musicSource.volume = Mathf.Clamp(musicSource.volume - 0.05f * musicVolume, 0f, musicVolume);
			yield return null;
		}
		if (number == fadeNumber) {
			musicSource.Stop();
		}
	}

	internal IEnumerator MusicFadeIn() {
		int number = ++fadeNumber;
		musicSource.volume = 0f;
		while (number == fadeNumber && musicSource.volume < musicVolume) {
			musicSource.volume = Mathf.Clamp(musicSource.volume + 0.05f * musicVolume, 0f, musicVolume);
			yield return null;
		}
	}

	internal void MuteMusic(bool mute) {
		musicSource.mute = mute || DataManager.settings["music"] == 0;
	}

	internal void MuteSfx(bool mute) {
		for (int i = 0; i < thisAudioSources.Length; i++) {
			thisAudioSources[i].mute = mute || DataManager.settings["sfx"] == 0;
		}
	}

	/// <summary>
	/// Looping sounds are those the scene's own objects loop (engines, chainsaws); they are sound
	/// effects, so the "sfx" setting keeps them muted too.
	/// </summary>
	internal void MuteLoopingSound(bool mute) {
		foreach (AudioSource source in FindObjectsOfType(typeof(AudioSource))) {
			if (source.loop && source != musicSource) {
				source.mute = mute || DataManager.settings["sfx"] == 0;
			}
		}
	}
}
