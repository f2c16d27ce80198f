/*
 * Keeps one current music AudioSource, along with the music and sound volume settings, in a
 * singleton that survives scene loads. Other components pass it a source through SetSourceAndPlay,
 * which stops the previous one. Volume, mute and pause calls then act on that source, and sound
 * effects read m_SoundVolume when they start.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private AudioSource m_MusicSource;
    public float m_MusicVolume = 1f;
    public float m_SoundVolume = 1f;
    public bool m_bEnablePlay = true;

    /// <summary>
    /// Set by the latest Awake; the callers shown check it for null before use.
    /// </summary>
    public static AudioManager m_pIns = null;

    void Awake()
    {
        m_pIns = this;

        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    void Start()
    {

    }

    public void UpdateMusicVolume(float volume)
    {
        // Changes smaller than 0.01 are ignored: from 1, a call with 0.995 leaves the volume at 1.
        if (Mathf.Abs(m_MusicVolume - volume) < 0.01f)
        {
            return;
        }
        // Stored even when there is no source yet, so the next SetSourceAndPlay applies it.
        m_MusicVolume = volume;
        if (null == m_MusicSource)
        {
            return;
        }
        m_MusicSource.volume = m_MusicVolume;
        // Raising the volume above 0.1 restarts a stopped track; a playing one goes on, and one
        // paused by SetPause stays paused.
        if (volume > 0.1f && m_bEnablePlay && !m_MusicSource.isPlaying)
        {
            m_MusicSource.Play();
        }
    }

    public void UpdateSoundVolume(float volume)
    {
        m_SoundVolume = volume;
    }

    public void SetSourceAndPlay(AudioSource audioSource, bool IsLoop)
    {
        if (audioSource != null)
        {
            if (m_MusicSource != null)
            {
                m_MusicSource.Stop();
            }
            m_MusicSource = audioSource;
            audioSource.loop = IsLoop;
            audioSource.volume = m_MusicVolume;
            audioSource.Play();
        }
        else
        {
            Debug.LogError("audioSource at SetSource in AudioManager");
        }
    }
    public void SetMute(bool able)
    {
        if (null == m_MusicSource)
        {
            return;
        }
        m_MusicSource.mute = able;
    }

    public void SetPause(bool able)
    {
        // True resumes and false pauses. Repeating the current state, or having no source, leaves
        // m_bEnablePlay unchanged.
        if (m_bEnablePlay == able)
        {
            return;
        }

        if (m_MusicSource == null)
        {
            return;
        }
        if (able)
        {
            m_MusicSource.Play();
        }
        else
        {
            m_MusicSource.Pause();
        }
        m_bEnablePlay = able;
    }
    // Update is called once per frame
    void Update()
    {

    }
}
