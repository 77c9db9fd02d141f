using UnityEngine;

/// <summary>
/// Background music and sound effects, each switched on (1) or off (0) by the options and kept in
/// PlayerPrefs for the next start; clips load from Resources under "Sound/".
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance = null;

    public int m_musicOnOff = 1;
    public int m_soundOnOff = 1;

    public AudioSource _musicSource;
    public AudioSource _soundSource;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    AudioClip LoadClip(string clipName)
    {
        return ResourceManager.Instance.RetrieveObject<AudioClip>("Sound/" + clipName);
    }

    /// <summary>Loops the clip as music; music that is off only remembers it for later.</summary>
    public void PlayMusic(string clipName)
    {
        if (string.IsNullOrEmpty(clipName))
            return;

        if (_musicSource.clip == null || _musicSource.clip.name != clipName)
        {
            _musicSource.clip = LoadClip(clipName);
            if (_musicSource.clip != null)
                _musicSource.clip.name = clipName;
        }
        _musicSource.loop = true;

        if (m_musicOnOff == 1)
            _musicSource.Play();
    }

    public void PlaySound(string clipName)
    {
        if (m_soundOnOff == 0 || string.IsNullOrEmpty(clipName))
            return;

        AudioClip clip = LoadClip(clipName);
        if (clip != null)
            _soundSource.PlayOneShot(clip);
    }

    public void SetMusicOnOff(int onOff)
    {
        m_musicOnOff = onOff;
        PlayerPrefs.SetInt("MusicOnOff", onOff);
        PlayerPrefs.Save();
        if (onOff == 1)
            _musicSource.Play();
        else
            _musicSource.Stop();
        UpdateListener();
    }

    public void SetSoundOnOff(int onOff)
    {
        m_soundOnOff = onOff;
        PlayerPrefs.SetInt("SoundOnOff", onOff);
        PlayerPrefs.Save();
        UpdateListener();
    }

    /// <summary>With both off the listener is muted, as at start-up.</summary>
    void UpdateListener()
    {
        AudioListener.volume = (m_musicOnOff == 0 && m_soundOnOff == 0) ? 0f : 1f;
    }
}
