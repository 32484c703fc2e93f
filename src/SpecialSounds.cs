/*
 * Wraps one AudioSource tagged with a SoundNames value, so a sound can be created before its
 * source exists and given one later through SetAudiosource. isInitialized reports whether a source
 * is attached; the other methods use the source directly, so call them only once isInitialized is
 * true.
 */
using UnityEngine;

public class SpecialSounds
{
    public SoundNames name;
    private AudioSource audioSource;

    public SpecialSounds( SoundNames _name, AudioSource _audioSource = null )
    {
        name = _name;
        audioSource = _audioSource;
    }

    public bool isInitialized
    {
        get
        {
            if (audioSource != null)
                return true;

            return false;
        }
    }

    public void SetAudiosource( AudioSource _audioSource )
    {
        audioSource = _audioSource;
    }

    /// <summary>
    /// Replaces the clip and starts playing at once, so no separate PlaySound call is needed.
    /// </summary>
    public void SetClip( AudioClip audioClip, bool loop )
    {
        audioSource.clip = audioClip;
        audioSource.loop = loop;
        audioSource.playOnAwake = true;
        audioSource.Play();
    }

    public void SetPitch( float pitch )
    {
        audioSource.pitch = pitch;
    }

    public void SetVolume( float volume )
    {
        audioSource.volume = volume;
    }

    public bool IsPlaying()
    {
        return audioSource.isPlaying;
    }

    public void PlaySound()
    {
        audioSource.Play();
    }

    public void StopSound()
    {
        audioSource.Stop();
    }
}
