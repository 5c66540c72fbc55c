/*
 * Plays background music, flat UI sounds and positional sounds from one persistent object. Awake
 * keeps only the first copy and adds the 2D source, and Start then pools one AudioSource per
 * child. Update moves busy pooled sources with the transform they follow. Once the current track
 * has run its length, Update draws a new random track for the last requested state.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager _instance;
    /// <summary>
    /// Found by a scene search on first access. It stays null when no AudioManager exists, which is
    /// why callers check it before use.
    /// </summary>
    public static AudioManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AudioManager>();
            }

            return _instance;
        }
    }

    [SerializeField] private AudioClip[] menuMusic;
    [SerializeField] private AudioClip[] gameMusic;

    [SerializeField] private AudioClip clickClip;
    [SerializeField] private AudioClip applyClip;
    [SerializeField] private AudioClip deniedClip;

    private AudioSource musicSource;
    private AudioSource source2d;

    /// <summary>
    /// Holds a pooled child source and the transform it follows; a null sourceTransform marks the
    /// slot as free.
    /// </summary>
    private class Source
    {
        public AudioSource source;
        public Transform sourceTransform;
    }
    private Source[] sources;
    /// <summary>
    /// Starts at 0, so the first Update already calls PlayMusic(0) and starts menu music.
    /// </summary>
    private float nextMusicChangeTime;
    private int currentState = 0;

    private void Awake()
    {
        AudioManager[] ams = FindObjectsOfType<AudioManager>();

        if (ams != null)
        {
            // A newer copy removes itself at once, so the existing instance keeps its sources and
            // its music.
            if (ams.Length > 1)
            {
                DestroyImmediate(gameObject);
                return;
            }
        }

        DontDestroyOnLoad(gameObject);

        musicSource = GetComponent<AudioSource>();
        source2d = gameObject.AddComponent<AudioSource>();
        source2d.playOnAwake = false;
        source2d.spatialBlend = 0;
        source2d.maxDistance = 3000;
        source2d.minDistance = 2000;
        source2d.rolloffMode = AudioRolloffMode.Linear;
        source2d.volume = 1f;
    }

    private void Start()
    {
        sources = new Source[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            sources[i] = new Source();
            sources[i].source = transform.GetChild(i).GetComponent<AudioSource>();
            sources[i].sourceTransform = null;
        }
    }

    private void Update()
    {
        foreach (Source s in sources)
        {
            // A slot keeps its target only while it is playing; once it is silent, the target is
            // cleared so the slot can be reused.
            if (s.source.isPlaying && s.sourceTransform != null)
            {
                s.source.transform.position = s.sourceTransform.position;
            }
            else
            {
                s.sourceTransform = null;
            }
        }

        if (nextMusicChangeTime < Time.time)
        {
            PlayMusic(currentState);
        }
    }

    public void PlayMusic(int state)
    {
        if (musicSource != null)
        {
            AudioClip clip = state == 0 ? menuMusic[Random.Range(0, menuMusic.Length)] : gameMusic[Random.Range(0, gameMusic.Length)];
            // When the drawn clip is already playing, nothing changes, so a repeated call does not
            // restart the track.
            if (!musicSource.isPlaying || musicSource.clip != clip)
            {
                musicSource.clip = clip;
                musicSource.Play();
                // Update picks the next track once this clip's length has passed.
                nextMusicChangeTime = Time.time + musicSource.clip.length;
                currentState = state;
            }
        }
    }

    public void StopMusic()
    {
        if (musicSource != null)
        {
            musicSource.Stop();
        }
    }

    public void PlaySound(AudioClip clip, Transform sourceTransform, float volume = 1f)
    {
        if (clip != null && sourceTransform != null)
        {
            foreach (Source s in sources)
            {
                // The first free or silent slot wins; when every slot is busy, the sound is
                // dropped.
                if (s.sourceTransform == null || !s.source.isPlaying)
                {
                    s.sourceTransform = sourceTransform;
                    s.source.transform.position = sourceTransform.position;
                    s.source.volume = volume;
                    s.source.PlayOneShot(clip);
                    return;
                }
            }
        }
    }

    public void PlaySound(AudioClip clip, float volume = 1f)
    {
        source2d.PlayOneShot(clip, volume);
    }

    public void ClickSound()
    {
        PlaySound(clickClip, 0.5f);
    }

    public void ApplySound()
    {
        PlaySound(applyClip);
    }

    public void DeniedSound()
    {
        PlaySound(deniedClip);
    }
}
