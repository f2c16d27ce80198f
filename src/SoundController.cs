/*
 * Plays named sound-effect clips over the AudioSources on this object, which are cached at Start,
 * so Start must run before PlaySoundByName. Each play copies AudioManager's sound volume onto the
 * chosen source, so later volume changes reach only sounds started afterwards.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public AudioClip[] m_SoundArray;
    private AudioSource[] m_SoundSources;
    /// <summary>
    /// Stays -1 until the first play, so at first no source is excluded from reuse.
    /// </summary>
    private int m_LastSoundUsePlayerIndex = -1;

    public static SoundController m_pIns = null;

    void Start()
    {
        m_SoundSources = this.gameObject.GetComponents<AudioSource>();
    }

    void Awake()
    {
        m_pIns = this;
    }

    void Update()
    {
    }

    public void PlaySoundByName(string SoundName)
    {
        AudioClip currentClip = null;
        // There is no break, so with duplicate names the last matching clip is used.
        for (int i = 0; i < m_SoundArray.Length; i++)
        {
            if (m_SoundArray[i].name == SoundName)
            {
                currentClip = m_SoundArray[i];
            }
        }
        if (null == currentClip)
        {
            return;
        }
        // A source already playing this clip is restarted instead of layering a second copy.
        for (int i = 0; i < m_SoundSources.Length; i++)
        {
            if (m_SoundSources[i].isPlaying && m_SoundSources[i].clip.name == SoundName)
            {
                if (null != AudioManager.m_pIns)
                {
                    m_SoundSources[i].volume = AudioManager.m_pIns.m_SoundVolume;
                }
                m_SoundSources[i].clip = currentClip;
                m_SoundSources[i].Play();
                m_LastSoundUsePlayerIndex = i;
                return;
            }
        }

        int PlayIndex = 0;
        for (; PlayIndex < m_SoundSources.Length; PlayIndex++)
        {
            if (m_SoundSources[PlayIndex].isPlaying)
            {
                continue;
            }

            if (null != AudioManager.m_pIns)
            {
                m_SoundSources[PlayIndex].volume = AudioManager.m_pIns.m_SoundVolume;
            }
            m_SoundSources[PlayIndex].clip = currentClip;
            m_SoundSources[PlayIndex].Play();
            m_LastSoundUsePlayerIndex = PlayIndex;
            return;
        }
        if (PlayIndex == m_SoundSources.Length)
        {
            // All sources are busy, so the first one other than the last used is interrupted. With
            // three sources and last used 0, source 1 restarts; with a single source that was last
            // used, nothing plays.
            for (int i = 0; i < m_SoundSources.Length; i++)
            {
                if (i != m_LastSoundUsePlayerIndex)
                {
                    if (null != AudioManager.m_pIns)
                    {
                        m_SoundSources[i].volume = AudioManager.m_pIns.m_SoundVolume;
                    }
                    m_SoundSources[i].clip = currentClip;
                    m_SoundSources[i].Play();
                    m_LastSoundUsePlayerIndex = i;
                    return;
                }
            }
        }
    }
}
