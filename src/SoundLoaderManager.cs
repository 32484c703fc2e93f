using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds on AudioSources added to this object. MenuMusic and InGameMusic follow
/// the music status, every other sound the fx status; a switched-off sound is muted rather than
/// stopped, so it carries on when switched back on.
/// </summary>
public class SoundLoaderManager : MonoBehaviour {

	/// <summary>
	/// Seconds a FadeInLoop or FadeOutLoop takes from silence to full volume or back.
	/// </summary>
	const float fadeTime = 1f;

	bool musicStatus;
	bool fxStatus;

	List<AudioSource> fxSources = new List<AudioSource>();
	Dictionary<AudioSource, SoundNames> fxSourceSounds = new Dictionary<AudioSource, SoundNames>();

	List<AudioSource> specialSources = new List<AudioSource>();
	List<AudioSource> freeSpecialSources = new List<AudioSource>();

	AudioSource loopSource;
	SoundNames loopSound;
	bool fading;
	float fadeTarget;

	/// <summary>
	/// Takes the saved statuses; sounds already playing are muted or unmuted to match.
	/// </summary>
	public void InitializeSoundManager(bool musicStatus, bool fxStatus)
	{
		this.musicStatus = musicStatus;
		this.fxStatus = fxStatus;
		UpdateMute();
	}

	public bool GetMusicStatus()
	{
		return musicStatus;
	}

	public bool GetFxStatus()
	{
		return fxStatus;
	}

	/// <summary>
	/// Switches music on or off and saves the new status.
	/// </summary>
	public void ChangeMusicState()
	{
		musicStatus = !musicStatus;
		GameStatusTracker gameStatus = GameManager.Instance.GameStatus;
		gameStatus.MusicStatus = musicStatus;
		gameStatus.SaveGameStatus();
		UpdateMute();
	}

	/// <summary>
	/// Switches fx on or off and saves the new status.
	/// </summary>
	public void ChangeFxState()
	{
		fxStatus = !fxStatus;
		GameStatusTracker gameStatus = GameManager.Instance.GameStatus;
		gameStatus.FxStatus = fxStatus;
		gameStatus.SaveGameStatus();
		UpdateMute();
	}

	/// <summary>
	/// Plays sound once, or on a loop until StopFxSounds. A one-shot sound whose status is off is
	/// not played at all; a looping one plays muted.
	/// </summary>
	public void AddFxSound(SoundNames sound, bool loop = false)
	{
		if(!loop && !IsOn(sound)) {
			return;
		}

		AudioSource source = GetFxSource();
		fxSourceSounds[source] = sound;
		source.clip = GetClip(sound);
		source.loop = loop;
		source.volume = 1;
		source.pitch = 1;
		source.mute = !IsOn(sound);
		source.Play();
	}

	/// <summary>
	/// Gives specialSound its own AudioSource and starts its clip, muted while fx is off; the
	/// caller controls it from then on through SpecialSounds.
	/// </summary>
	public void AddSpecialSound(SpecialSounds specialSound, bool loop)
	{
		AudioSource source;
		if(freeSpecialSources.Count > 0) {
			source = freeSpecialSources[freeSpecialSources.Count - 1];
			freeSpecialSources.RemoveAt(freeSpecialSources.Count - 1);
		}
		else {
			source = gameObject.AddComponent<AudioSource>();
		}
		specialSources.Add(source);

		source.volume = 1;
		source.pitch = 1;
		source.mute = !fxStatus;
		specialSound.SetAudiosource(source);
		specialSound.SetClip(GetClip(specialSound.name), loop);
	}

	/// <summary>
	/// Replaces the loop sound and starts it. With startSilent it starts at volume 0 for
	/// FadeInLoop to bring up.
	/// </summary>
	public void AddLoopSound(SoundNames sound, bool loop, bool startSilent)
	{
		if(loopSource == null) {
			loopSource = gameObject.AddComponent<AudioSource>();
		}
		fading = false;
		loopSound = sound;
		loopSource.clip = GetClip(sound);
		loopSource.loop = loop;
		loopSource.pitch = 1;
		loopSource.volume = startSilent ? 0 : 1;
		loopSource.mute = !IsOn(sound);
		loopSource.Play();
	}

	/// <summary>
	/// Raises the loop sound to full volume over fadeTime seconds.
	/// </summary>
	public void FadeInLoop()
	{
		if(loopSource == null) {
			return;
		}
		if(!loopSource.isPlaying) {
			loopSource.Play();
		}
		fadeTarget = 1;
		fading = true;
	}

	/// <summary>
	/// Lowers the loop sound to silence over fadeTime seconds, then stops it.
	/// </summary>
	public void FadeOutLoop()
	{
		if(loopSource == null) {
			return;
		}
		fadeTarget = 0;
		fading = true;
	}

	/// <summary>
	/// Stops every sound started by AddFxSound, looping ones included (the menu music).
	/// </summary>
	public void StopFxSounds()
	{
		for(int i = 0; i < fxSources.Count; i++) {
			fxSources[i].Stop();
			fxSources[i].loop = false;
		}
	}

	/// <summary>
	/// Stops every special sound. Their sources are kept, so the SpecialSounds holding them do not
	/// break, and are handed out again by the next AddSpecialSound.
	/// </summary>
	public void StopSpecialSounds()
	{
		for(int i = 0; i < specialSources.Count; i++) {
			specialSources[i].Stop();
			freeSpecialSources.Add(specialSources[i]);
		}
		specialSources.Clear();
	}

	/// <summary>
	/// Unscaled time, so a fade also runs while the game is paused.
	/// </summary>
	void Update()
	{
		if(!fading || loopSource == null) {
			return;
		}
		loopSource.volume = Mathf.MoveTowards(loopSource.volume, fadeTarget, Time.unscaledDeltaTime / fadeTime);
		if(Mathf.Approximately(loopSource.volume, fadeTarget)) {
			loopSource.volume = fadeTarget;
			fading = false;
			if(fadeTarget == 0) {
				loopSource.Stop();
			}
		}
	}

	bool IsMusic(SoundNames sound)
	{
		return sound == SoundNames.MenuMusic || sound == SoundNames.InGameMusic;
	}

	bool IsOn(SoundNames sound)
	{
		return IsMusic(sound) ? musicStatus : fxStatus;
	}

	void UpdateMute()
	{
		for(int i = 0; i < fxSources.Count; i++) {
			SoundNames sound;
			if(fxSourceSounds.TryGetValue(fxSources[i], out sound)) {
				fxSources[i].mute = !IsOn(sound);
			}
		}
		for(int i = 0; i < specialSources.Count; i++) {
			specialSources[i].mute = !fxStatus;
		}
		if(loopSource != null) {
			loopSource.mute = !IsOn(loopSound);
		}
	}

	/// <summary>
	/// A source that is not playing, or a new one.
	/// </summary>
	AudioSource GetFxSource()
	{
		for(int i = 0; i < fxSources.Count; i++) {
			if(!fxSources[i].isPlaying) {
				return fxSources[i];
			}
		}
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.playOnAwake = false;
		fxSources.Add(source);
		return source;
	}

	/// <summary>
	/// Clip "Sounds/" + the name AllSounds gives for sound.
	/// </summary>
	AudioClip GetClip(SoundNames sound)
	{
		return Resources.Load<AudioClip>("Sounds/" + GameManager.Instance.AllGameSounds.GetSoundName(sound));
	}
}
