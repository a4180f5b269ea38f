/*
 * Each sound name maps to one cached AudioSource child, made on first play; StopSound and
 * IsPlaying only look in that cache and never create a source. The background path also records
 * the current track name, so starting a different track stops the old one first, and StopBGSound
 * forgets that name. The instance property finds the component in the scene once and may return
 * null, so callers check it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays effect and background sounds by name. Each name gets its own AudioSource child, whose clip
/// is loaded from Resources/Sound on first use. Effects play only while m_bPlaySoundEffect is set,
/// background tracks only while m_bPlaySoundBG is set; one background track plays at a time.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager s_instance = null;

    public static SoundManager instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get SoundManager Instance");
                }
            }
            return s_instance;
        }
    }

    public bool m_bPlaySoundEffect = true;
    public bool m_bPlaySoundBG = true;

    Dictionary<string, AudioSource> m_SoundList = new Dictionary<string, AudioSource>();
    string m_sPlayBGName = string.Empty;

    AudioSource GetSource(string sName)
    {
        AudioSource source;
        // A destroyed child compares equal to null in Unity, so it is rebuilt and its dictionary
        // entry replaced.
        if (m_SoundList.TryGetValue(sName, out source) && source != null)
            return source;

        GameObject obj = new GameObject(sName);
        obj.transform.parent = transform;
        source = obj.AddComponent<AudioSource>();
        source.playOnAwake = false;
        // A missing asset leaves the clip null, and the cached source keeps that null clip on
        // later calls.
        source.clip = Resources.Load("Sound/" + sName, typeof(AudioClip)) as AudioClip;
        m_SoundList[sName] = source;
        return source;
    }

    public void PlaySound(string sName)
    {
        PlaySound(sName, false);
    }

    public void PlaySound(string sName, bool bLoop)
    {
        if (!m_bPlaySoundEffect)
            return;

        AudioSource source = GetSource(sName);
        source.loop = bLoop;
        source.Play();
    }

    public void StopSound(string sName)
    {
        AudioSource source;
        if (m_SoundList.TryGetValue(sName, out source) && source != null)
            source.Stop();
    }

    public bool IsPlaying(string sName)
    {
        AudioSource source;
        return m_SoundList.TryGetValue(sName, out source) && source != null && source.isPlaying;
    }

    public void PlayBGSound(string sName)
    {
        PlayBGSound(sName, true);
    }

    public void PlayBGSound(string sName, bool bLoop)
    {
        if (!m_bPlaySoundBG)
            return;

        // Example: with "title" playing, PlayBGSound("battle") stops "title"; calling it again for
        // "battle" while it plays returns early and leaves its loop flag unchanged.
        if (m_sPlayBGName != string.Empty && m_sPlayBGName != sName)
            StopSound(m_sPlayBGName);

        m_sPlayBGName = sName;
        AudioSource source = GetSource(sName);
        if (source.isPlaying)
            return;
        source.loop = bLoop;
        source.Play();
    }

    public void StopBGSound(string sName)
    {
        StopSound(sName);
        // The name is cleared only when it is the current track, so stopping another name keeps
        // it.
        if (m_sPlayBGName == sName)
            m_sPlayBGName = string.Empty;
    }
}
