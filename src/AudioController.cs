using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays music and sounds from Audio/, each on an audio source named for its use.
/// </summary>
public class AudioController : MonoSingleton<AudioController>
{
    private Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();

    public void BGMPlay(string bgmName)
    {
        AudioSource source = GetSource("BGM");
        source.clip = LoadClip(bgmName);
        source.loop = true;
        source.Play();
    }

    /// <summary>
    /// A request is ignored while the named source still plays, so callers may ask every step.
    /// </summary>
    public void AudioPlay(string sourceName, string clipName)
    {
        AudioSource source = GetSource(sourceName);
        if (!source.isPlaying)
        {
            source.clip = LoadClip(clipName);
            source.Play();
        }
    }

    public void KeyPlay(string keyName)
    {
        AudioSource source = GetSource("Key");
        source.clip = LoadClip(keyName);
        source.Play();
    }

    private AudioSource GetSource(string sourceName)
    {
        if (!sources.ContainsKey(sourceName))
        {
            sources.Add(sourceName, gameObject.AddComponent<AudioSource>());
        }
        return sources[sourceName];
    }

    private AudioClip LoadClip(string clipName)
    {
        return (AudioClip)Resources.Load("Audio/" + clipName, typeof(AudioClip));
    }
}
