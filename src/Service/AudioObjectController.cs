/*
 * Plays music, sound effects and voice-over through Unity AudioSources that survive scene loads,
 * routing each request by SoundService.SoundType and checking OptionsModel's music and sound flags
 * before playing. Music uses one looping source. A new track on a playing source is cross-faded by
 * a coroutine whose handle is kept so the next switch can cancel it. Effects go either to a
 * caller-chosen slot in the sfxSources pool or to the first idle slot. Stopping and option changes
 * run short coroutines that step volume by 0.1 per tick.
 */
using Velterel.Model;
using System.Collections;
using UnityEngine;

namespace Velterel.Service
{
public class AudioObjectController : MonoBehaviour
{
    /// <summary>
    /// Effect pool: a sourceIndex of -1 means "first idle source", and any other value addresses a
    /// slot directly.
    /// </summary>
    public AudioSource[] sfxSources;
    public AudioSource musicSource;
    public AudioSource voiceOverSource;

    /// <summary>
    /// Volume used only when music starts on an idle source; a cross-fade uses its own target
    /// instead.
    /// </summary>
    private float _musicVolume = Velterel.Constants.Config.MusicVolume; 

    /// <summary>
    /// Handle to the running music cross-fade, stopped before a new one starts so two coroutines
    /// never change the same source's volume at once.
    /// </summary>
    private IEnumerator musicSwitchEnumerator;

    private void Awake()
    {
        // Keeps this object and its sources alive across scene changes, so music is not cut off by
        // a scene load.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Only the VoiceOver type is handled; any other type matches no case and nothing plays.
    /// </summary>
    public void PlayConsecutiveAudioClips(SoundService.SoundType type, AudioClip[] audioClips)
    {
        switch (type)
        {
            case SoundService.SoundType.VoiceOver:
                if (!OptionsModel.SoundEnabled)
                {
                    return;
                }
                
                // The coroutine plays the clips one after another on the single voice-over source,
                // waiting for each to end.
                StartCoroutine(PlayConsecutiveSounds(voiceOverSource, audioClips));
                break;
        }
    }

    public void ChangeVolume(int sourceIndex, float volume)
    {
        // An out-of-range index is ignored without error; with three sources, index 3 changes
        // nothing.
        if(sourceIndex >= 0 && sourceIndex < sfxSources.Length)
        {
            sfxSources[sourceIndex].volume = volume;
        }
    }

    /// <summary>
    /// The volume argument is applied only on the indexed SFX path; pooled effects keep whatever
    /// volume their source already has.
    /// </summary>
    public void PlaySound(AudioClip clip, SoundService.SoundType type, int sourceIndex, bool loop, float volume = 1)
    {

        if (clip == null)
        {
            ProfilerUtils.Log("Error: audioclip is null");
            return;
        }
        ProfilerUtils.Log("PLAY SOUND - " + clip.name, ProfilerUtils.LoggingServices.Sound);

        switch (type)
        {
            case SoundService.SoundType.Music:
                if (!OptionsModel.MusicEnabled)
                {
                    return;
                }
                // A playing track is faded out and replaced rather than cut, and the previous
                // switch is cancelled first.
                if (musicSource.isPlaying)
                {
                    if (musicSwitchEnumerator != null)
                    {
                        StopCoroutine(musicSwitchEnumerator);
                    }

                    // The target volume here comes from Config per language, not from
                    // _musicVolume, so a switched track can end at a different level than a
                    // freshly started one.
                    musicSwitchEnumerator = SwitchSoundWithFading(musicSource, clip, Velterel.Constants.Config.GetSoundVolumeForLanguage());
                    StartCoroutine(musicSwitchEnumerator);
                }
                else
                {
                    musicSource.clip = clip;
                    musicSource.loop = true;
                    musicSource.volume = _musicVolume;
                    musicSource.Play();
                }
                break;

            case SoundService.SoundType.SFX:
                if (!OptionsModel.SoundEnabled)
                {
                    return;
                }

                // Stopping first makes the clip restart from the beginning even if that slot was
                // busy; the volume is set right after Play.
                if (sourceIndex != -1)
                {
                    sfxSources[sourceIndex].Stop();
                    sfxSources[sourceIndex].clip = clip;
                    sfxSources[sourceIndex].loop = loop;
                    sfxSources[sourceIndex].Play();
                    sfxSources[sourceIndex].volume = volume;


                }
                else
                {
                    // Takes the first source that is not playing. If all are busy, the warning
                    // fires on the last pass and the clip is dropped; e.g. with four busy sources,
                    // i reaches 3, logs, and nothing plays.
                    for (int i = 0; i < sfxSources.Length; i++)
                    {
                        if (!sfxSources[i].isPlaying)
                        {
                            sfxSources[i].clip = clip;
                            sfxSources[i].loop = loop;
                            sfxSources[i].Play();
                            break;
                        }
                        else if (i == sfxSources.Length - 1)
                        {
                            Debug.LogWarning("NOT ENOUGH AUDIO SOURCES!!! ADD MORE!!!");
                        }
                    }
                }
                break;

            case SoundService.SoundType.VoiceOver:
                if (!OptionsModel.SoundEnabled)
                {
                    return;
                }

                // Replaces whatever voice-over is playing without a fade.
                voiceOverSource.clip = clip;
                voiceOverSource.Play();
                break;
        }
    }

    public void StopSound(int id, bool stopImmediately)
    {
        // With stopImmediately false only looping is turned off, so the current clip plays to its
        // end and then stops.
        if(id < sfxSources.Length && sfxSources[id].isPlaying)
        {
            if(stopImmediately == true)
            {
                sfxSources[id].Stop();
            }
            else
            {
                sfxSources[id].loop = false;
            }
        }
    }

    public void StopVO()
    {
        voiceOverSource.Stop();
        voiceOverSource.clip = null;
        // Volume goes back to 1 so that a source left lowered by an earlier fade does not make the
        // next voice-over quiet.
        voiceOverSource.volume = 1f;
    }

    public void StopVoAndSFX()
    {
        for (int i = 0; i < sfxSources.Length; i++)
        {
            // Each source gets its own fade coroutine, so all fade in parallel.
            StartCoroutine(FadeAndStopSound(sfxSources[i]));
        }
        StartCoroutine(FadeAndStopSound(voiceOverSource));
    }

    public void StopMusicTheme()
    {
        StartCoroutine(FadeAndStopSound(musicSource));
    }

    /// <summary>
    /// Re-applies the options. Effects and voice are stopped only when sound is off. Music is faded
    /// to 1 or 0 without being stopped, so re-enabling brings it back at its current position.
    /// </summary>
    public void UpdateSounds()
    {
        if (!OptionsModel.SoundEnabled)
        {
            StopVoAndSFX();
        }
        StartCoroutine(FadeSound(musicSource, OptionsModel.MusicEnabled));
    }

    /// <summary>
    /// Same routing as PlaySound but started with PlayDelayed. On the cross-fade path the delay is
    /// not used.
    /// </summary>
    public void PlaySoundWithDelay(AudioClip clip, SoundService.SoundType type, float delay, int sourceIndex, bool loop)
    {
        if (clip == null)
        {
            ProfilerUtils.Log("Error: audioclip is null");
            return;
        }
        ProfilerUtils.Log("PLAY SOUND WITH DELAY - " + clip.name, ProfilerUtils.LoggingServices.Sound);

        switch (type)
        {
            case SoundService.SoundType.Music:
                if (!OptionsModel.MusicEnabled)
                {
                    return;
                }
                if (musicSource.isPlaying)
                {
                    if (musicSwitchEnumerator != null)
                    {
                        StopCoroutine(musicSwitchEnumerator);
                    }

                    // No target volume is passed here, so the track fades back up to the default
                    // of 1.
                    musicSwitchEnumerator = SwitchSoundWithFading(musicSource, clip);
                    StartCoroutine(musicSwitchEnumerator);
                }
                else
                {
                    musicSource.clip = clip;
                    musicSource.loop = true;
                    musicSource.PlayDelayed(delay);
                }
                break;

            case SoundService.SoundType.SFX:
                if (!OptionsModel.SoundEnabled)
                {
                    return;
                }
                if (sourceIndex != -1)
                {
                    sfxSources[sourceIndex].Stop();
                    sfxSources[sourceIndex].clip = clip;
                    sfxSources[sourceIndex].loop = loop;
                    sfxSources[sourceIndex].PlayDelayed(delay);
                }
                else
                {
                    for (int i = 0; i < sfxSources.Length; i++)
                    {
                        if (!sfxSources[i].isPlaying)
                        {
                            sfxSources[i].clip = clip;
                            sfxSources[i].loop = loop;
                            sfxSources[i].PlayDelayed(delay);
                            break;
                        }
                        else if (i == sfxSources.Length - 1)
                        {
                            Debug.LogWarning("NOT ENOUGH AUDIO SOURCES!!! ADD MORE!!!");
                        }
                    }
                }
                break;

            case SoundService.SoundType.VoiceOver:
                if (!OptionsModel.SoundEnabled)
                {
                    return;
                }

                voiceOverSource.clip = clip;
                voiceOverSource.PlayDelayed(delay);
                break;
        }
    }

    /// <summary>
    /// Fades down by 0.1 every 0.1 s until silent, swaps in the new clip, then fades up to the
    /// target. Starting at 0.5, about five steps take roughly half a second before the new clip
    /// starts.
    /// </summary>
    private IEnumerator SwitchSoundWithFading(AudioSource source, AudioClip newClip, float volume = 1f)
    {
        while (source.volume > 0f)
        {
            source.volume -= 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        source.clip = newClip;
        source.Play();

        while (source.volume < volume)
        {
            source.volume += 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator PlayConsecutiveSounds(AudioSource source, AudioClip[] clips)
    {
        // An empty array ends the coroutine at once.
        int i = 0;
        while(i < clips.Length)
        {
            source.clip = clips[i];
            source.Play();

            // Polls every 0.02 s; the next clip starts when the current one ends or when something
            // else stops the source.
            while(source.isPlaying)
            {
                yield return new WaitForSeconds(0.02f);
            }

            i++;
        }
    }

    private IEnumerator FadeAndStopSound(AudioSource source)
    {
        // Steps of 0.1 every 0.03 s take a full-volume source to silence in about ten ticks,
        // roughly 0.3 s.
        while (source.volume > 0f)
        {
            source.volume -= 0.1f;
            yield return new WaitForSeconds(0.03f);
        }
        source.Stop();
        source.clip = null;
        // Clip and volume are reset so the source is ready for its next use at full level.
        source.volume = 1f;

        // Frees assets no longer referenced, such as the clip that was just detached.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Changes only the volume and never stops the source. A muted source keeps playing silently.
    /// </summary>
    private IEnumerator FadeSound(AudioSource source, bool active )
    {
        if (active)
        {
            while (source.volume < 1f)
            {
                source.volume += 0.1f;
                yield return new WaitForSeconds(0.03f);
            }
        }

        else
        {
            while (source.volume > 0f)
            {
                source.volume -= 0.1f;
                yield return new WaitForSeconds(0.03f);
            }
        }
    }
}
}
