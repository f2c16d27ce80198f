/*
 * Chooses music for AudioManager: at Start it plays the AudioSource on this object, and
 * PlayMusicByIndex plays one from m_audioSource. Without an AudioManager instance nothing plays.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public AudioSource[] m_audioSource;
    public bool m_bNeedLoop = true;

    public static MusicController m_pIns = null;

    void Start()
    {
        PlayOriginalMusic();
    }
    void Awake()
    {
        m_pIns = this;
    }
    public void PlayMusicByIndex(int MusicIndex)
    {
        // The index is one-based: 1 selects m_audioSource[0].
        if (m_audioSource[MusicIndex - 1] != null && AudioManager.m_pIns != null)
        {
            AudioManager.m_pIns.SetSourceAndPlay(m_audioSource[MusicIndex - 1], m_bNeedLoop);
        }
    }

    public void PlayOriginalMusic()
    {
        AudioSource s = (AudioSource)this.gameObject.GetComponent(typeof(AudioSource));
        if (s != null && AudioManager.m_pIns != null)
        {
            AudioManager.m_pIns.SetSourceAndPlay(s, m_bNeedLoop);
        }
    }
}
