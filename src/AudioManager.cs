/*
 * Keeps one set of named sounds alive across scenes. Awake claims the static instance and sets
 * each sound's volume2 from saved preferences. Start then creates one AudioSource object per sound
 * and may start the Chill track. Other scripts call PlaySound or StopSound by name through
 * instance, which works only after Start has bound the sources. Entering the SelLevel1 scene
 * destroys the manager and the source objects it tracks.
 */
using UnityEngine;
using System;
[System.Serializable]
public class Sound2
{
    public string name2;

    public AudioClip clip2;

    [Range(0f, 1f)]
    public float volume2 = 0.7f;
    [Range(0.5f, 1.5f)]
    public float pitch2 = 1f;

    public bool loop2;

    private AudioSource source2;

    /// <summary>
    /// Copies clip and loop onto the source once; volume and pitch are applied at each Play.
    /// </summary>
    public void SetSource(AudioSource _source2)
    {
        source2 = _source2;
        source2.clip = clip2;
        source2.loop = loop2;
    }

    /// <summary>
    /// Sets the source from volume2 and pitch2; calling this before SetSource leaves source2 null
    /// and throws.
    /// </summary>
    public void Play(float volume)
    {
        source2.volume = volume2;
        source2.pitch = pitch2;
        source2.Play();
    }

    public void Stop()
    {
        // Skips sounds that were never bound or are already silent, so stopping an idle sound does
        // nothing.
        if (source2 != null && source2.isPlaying)
        {
            try
            {
                source2.Stop();
            }
            catch
            {


            }
        }
    }
}
public class AudioManager : MonoBehaviour
{

    public static AudioManager instance;

    [SerializeField]
    public Sound2[] sounds;

    private int music;
    private int sound;
    private GameObject gameObject1;
    private GameObject gameObject2;
    private GameObject gameObject3;
    private GameObject gameObject4;
    private GameObject gameObject5;
    private GameObject gameObject6;
    private float volumenMusic;
    private float volumenSound;

    void Awake()
    {
        // A second manager loaded with a later scene destroys itself and returns before touching
        // volumes, so the first one stays in charge.
        if(instance != null)
        {
            if(instance != this)
            {
                Destroy(this.gameObject);
                return;
            }
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        for (int i = 0; i < sounds.Length; i++)
        {
            // Every sound starts at Conf_sound, the three music names are overwritten with
            // Conf_music, and SonidoCompleted gets 0.2 extra: Conf_sound 0.5 gives it 0.7. Missing
            // keys read as 0.
            sounds[i].volume2 = PlayerPrefs.GetFloat("Conf_sound");
            if(sounds[i].name2=="Chill"  || sounds[i].name2 == "SonidoFuente" || sounds[i].name2 == "MusicaLevel")
            {
                sounds[i].volume2 = PlayerPrefs.GetFloat("Conf_music");
            }

            if (sounds[i].name2 == "SonidoCompleted")
            {
                float valor = PlayerPrefs.GetFloat("Conf_sound");
                sounds[i].volume2 = valor+0.2f;
            }
        }
    }

    void Start()
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            // Each source lives on its own object marked DontDestroyOnLoad, so sounds keep playing
            // through scene changes; the first six objects are kept in fields for
            // OnLevelWasLoaded.
            GameObject _go = new GameObject("Sound_" + i + "_" + sounds[i].name2);
            sounds[i].SetSource(_go.AddComponent<AudioSource>());
            if(i == 0)
            {
                gameObject1 = _go;
            }
            if(i == 1)
            {
                gameObject2 = _go;
            }
            if (i == 2)
            {
                gameObject3 = _go;
            }
            if (i == 3)
            {
                gameObject4 = _go;
            }
            if (i == 4)
            {
                gameObject5 = _go;
            }
            if (i == 5)
            {
                gameObject6 = _go;
            }

            DontDestroyOnLoad(_go);
        }

        // With no saved Soundlevel the default 1 applies, so Chill starts on first launch.
        int soundlevel = PlayerPrefs.GetInt("Soundlevel", 1);

        if (soundlevel == 1)
        {
            PlaySound("Chill");
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PlaySound(string _name)
    {
        volumenMusic = PlayerPrefs.GetFloat("Conf_music");
        volumenSound = PlayerPrefs.GetFloat("Conf_sound");
        // Only the first sound whose name matches is played; an unknown name does nothing.
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].name2 == _name)
            {
                if (_name == "Chill" || _name == "SonidoFuente")
                {
                    sounds[i].Play(volumenMusic);
                }
                else if(_name == "MusicaLevel")
                {
                    float valorMusica= volumenMusic - 0.5f;
                    sounds[i].Play(valorMusica);
                }
                else
                {
                    sounds[i].Play(volumenSound);
                }
                
                return;
            }
        }
    }

    public void StopSound(string _name)
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].name2 == _name)
            {
                try
                {
                    sounds[i].Stop();
                }
                catch
                {


                }

  
                return;
            }
        }
    }


    /// <summary>
    /// Unity's null check treats the destroyed instance as null, so a manager in a later scene can
    /// claim it again.
    /// </summary>
    private void OnLevelWasLoaded(int lvlNum)
    {
        if(Application.loadedLevelName == "SelLevel1")
        {
            Destroy(this.gameObject);
            Destroy(gameObject1);
            Destroy(gameObject2);
            Destroy(gameObject3);
            Destroy(gameObject4);
            Destroy(gameObject5);
            Destroy(gameObject6);
        }
    }


}
