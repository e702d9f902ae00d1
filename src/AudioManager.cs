using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Background music on one source and sound effects on sources that are removed once they end.
/// Volumes start from the saved settings (Define.systemValue, percentages) and follow the settings
/// sliders afterwards.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    /// <summary>The source of the background music playing now, or null.</summary>
    public AudioSource currentSource;

    private float musicValue;
    private float soundValue;

    private GameObject musicObj;
    private GameObject soundObj;
    private List<AudioSource> soundList = new List<AudioSource>();

    private Tween musicTween;
    private IEnumerator musicCoroutine;
    private System.Random random = new System.Random();

    public AudioManager()
    {
        musicValue = Define.systemValue.musicNum / 100f;
        soundValue = Define.systemValue.soundNum / 100f;
        Singleton<MonoManager>.Instance().AddUpdateListener(Update);
    }

    /// <summary>Removes the sound effects that have finished.</summary>
    private void Update()
    {
        for (int i = soundList.Count - 1; i >= 0; i--)
        {
            if (soundList[i] == null)
            {
                soundList.RemoveAt(i);
            }
            else if (!soundList[i].isPlaying)
            {
                Object.Destroy(soundList[i]);
                soundList.RemoveAt(i);
            }
        }
    }

    #region 背景音乐
    /// <summary>
    /// Plays the track at path, looping. Nothing changes when that track already plays. The track
    /// playing before fades out over fadeTime (at once when 0). With loopPath, path is an intro
    /// played once and loopPath then loops. delay holds the new track back by that many seconds.
    /// </summary>
    public void PlayBackgroundMusic(string path, float fadeTime = 0, string loopPath = null, float delay = 0)
    {
        if (currentSource != null && currentSource.clip != null && currentSource.isPlaying
            && currentSource.clip.name == FilePath.GetNameWithPath(path))
        {
            return;
        }
        if (fadeTime > 0)
        {
            FadeOut(currentSource, fadeTime);
        }
        else
        {
            StopMusic(currentSource);
        }
        currentSource = CreateMusicSource(path, loopPath == null);
        musicCoroutine = PlayMusic(currentSource, delay, loopPath);
        Singleton<MonoManager>.Instance().StartCoroutine(musicCoroutine);
    }

    /// <summary>Plays one of the tracks, chosen at random, looping.</summary>
    public void PlayBackgroundMusics(string[] paths)
    {
        PlayBackgroundMusic(paths[random.Next(paths.Length)]);
    }

    /// <summary>Cuts the current track and starts path at once, with loopPath as for PlayBackgroundMusic.</summary>
    public void PlayBackgroundMusicImmediately(string path, string loopPath)
    {
        StopMusic(currentSource);
        currentSource = null;
        PlayBackgroundMusic(path, 0, loopPath);
    }

    /// <summary>Fades the current track out; no track plays afterwards.</summary>
    public void FadeCurrentBackgroundMusic()
    {
        FadeOut(currentSource, 1f);
        currentSource = null;
    }

    /// <summary>Sets the music volume (0 to 1), as the settings slider does.</summary>
    public void ChangeBackgroundMusicValue(float value)
    {
        musicValue = value;
        musicTween?.Kill();
        if (currentSource != null)
        {
            currentSource.volume = musicValue;
        }
    }

    /// <summary>
    /// Moves the current track's volume to value over time, after delay, without changing the
    /// music setting (a warp turns the music down and back up to GetMusicVolume()).
    /// </summary>
    public void ChangeBackgroundMusicValueTemp(float value, float time, float delay = 0)
    {
        musicTween?.Kill();
        if (currentSource == null)
        {
            return;
        }
        AudioSource source = currentSource;
        musicTween = DOTween.To(() => source.volume, (v) => source.volume = v, value, time).SetDelay(delay);
    }

    public float GetMusicVolume()
    {
        return musicValue;
    }

    private AudioSource CreateMusicSource(string path, bool loop)
    {
        if (musicObj == null)
        {
            musicObj = new GameObject("BackgroundMusic");
            Object.DontDestroyOnLoad(musicObj);
        }
        AudioSource source = musicObj.AddComponent<AudioSource>();
        source.clip = Singleton<ResourcesManager>.Instance().Load<AudioClip>(path);
        source.loop = loop;
        source.volume = musicValue;
        return source;
    }

    private IEnumerator PlayMusic(AudioSource source, float delay, string loopPath)
    {
        if (delay > 0)
        {
            yield return StaticTool.WaitForSeconds(delay, false);
        }
        if (source == null)
        {
            yield break;
        }
        source.Play();
        if (loopPath == null)
        {
            yield break;
        }
        // The intro plays once; the loop part follows on the same source.
        while (source != null && source.isPlaying)
        {
            yield return null;
        }
        if (source == null || source != currentSource)
        {
            yield break;
        }
        source.clip = Singleton<ResourcesManager>.Instance().Load<AudioClip>(loopPath);
        source.loop = true;
        source.Play();
    }

    private void StopMusic(AudioSource source)
    {
        if (musicCoroutine != null && source == currentSource)
        {
            Singleton<MonoManager>.Instance().StopCoroutine(musicCoroutine);
            musicCoroutine = null;
        }
        musicTween?.Kill();
        if (source != null)
        {
            source.Stop();
            Object.Destroy(source);
        }
    }

    private void FadeOut(AudioSource source, float time)
    {
        if (source == null)
        {
            return;
        }
        if (source == currentSource)
        {
            musicTween?.Kill();
        }
        DOTween.To(() => source.volume, (v) => source.volume = v, 0f, time).OnComplete(() =>
        {
            if (source != null)
            {
                source.Stop();
                Object.Destroy(source);
            }
        });
    }
    #endregion

    #region 音效
    /// <summary>
    /// Plays the clip at path at the sound volume; callback gets the source to adjust it (pitch).
    /// The source is removed when the clip ends, or by ClearSound for a looping one. The clip is
    /// loaded at once either way (isSync).
    /// </summary>
    public void PlaySound(string path, bool isLoop = false, UnityAction<AudioSource> callback = null, bool isSync = false)
    {
        if (soundObj == null)
        {
            soundObj = new GameObject("Sound");
            Object.DontDestroyOnLoad(soundObj);
        }
        AudioSource source = soundObj.AddComponent<AudioSource>();
        source.clip = Singleton<ResourcesManager>.Instance().Load<AudioClip>(path);
        source.loop = isLoop;
        source.volume = soundValue;
        source.Play();
        soundList.Add(source);
        callback?.Invoke(source);
    }

    /// <summary>
    /// A stopped source of the clip at path on obj (on the sound object without one) for the
    /// caller to play itself; ClearSound removes it.
    /// </summary>
    public AudioSource LoadSound(string path, GameObject obj = null, bool isLoop = false)
    {
        if (obj == null)
        {
            if (soundObj == null)
            {
                soundObj = new GameObject("Sound");
                Object.DontDestroyOnLoad(soundObj);
            }
            obj = soundObj;
        }
        AudioSource source = obj.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.clip = Singleton<ResourcesManager>.Instance().Load<AudioClip>(path);
        source.loop = isLoop;
        source.volume = soundValue;
        return source;
    }

    public void ClearSound(AudioSource source)
    {
        if (source == null)
        {
            return;
        }
        soundList.Remove(source);
        source.Stop();
        Object.Destroy(source);
    }

    /// <summary>Turns the source down to silence over time, then stops it.</summary>
    public void StopSoundFadeOut(AudioSource source, float time)
    {
        if (source == null)
        {
            return;
        }
        DOTween.To(() => source.volume, (v) => source.volume = v, 0f, time).OnComplete(() =>
        {
            if (source != null)
            {
                source.Stop();
            }
        });
    }

    /// <summary>Sets the sound volume (0 to 1) for the sounds playing and the ones to come.</summary>
    public void ChangeSoundValue(float value)
    {
        soundValue = value;
        foreach (AudioSource source in soundList)
        {
            if (source != null)
            {
                source.volume = soundValue;
            }
        }
    }

    public float GetSoundVolume()
    {
        return soundValue;
    }
    #endregion
}
