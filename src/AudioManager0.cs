/*
 * Keeps one audio manager alive across scenes, gives each configured Sound its own AudioSource on
 * a new GameObject, and plays or stops sounds by name. Awake keeps the first instance and seeds
 * Sound volumes, and Start creates the sources, so Sound.Play and Stop need Start to have run
 * first. Other code sets the static changedVolume flag, and Update then reapplies the saved
 * "Conf_music" and "Conf_sound" volumes.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Sound
{
    /// <summary>
    /// clase que permite ordenar los distintos sonidos incluidos en el videojuego.
    /// Además permite cambiar valor volumen y pitch desde la interface de Unity.
    /// </summary>
    public string name;
    public AudioClip clip;
    public bool loop;
    private AudioSource source;
    public float volume = 0.7f;
    public float pitch = 1f;

    /// <summary>
    /// Binds the clip and loop flag to the given source once; volume and pitch are applied at each
    /// Play instead.
    /// </summary>
    public void SetSource(AudioSource _source)
    {
        source = _source;
        source.clip = clip;
        source.loop = loop;

    }

    /// <summary>
    /// Takes the volume from the argument, which shadows the field of the same name; pitch comes
    /// from the field.
    /// </summary>
    public void Play(float volume)
    {
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }

    public void Stop()
    {
        source.Stop();
    }
    public void Volume(float volume)
    {
        source.volume = volume;
    }
}

public class AudioManager0 : MonoBehaviour
{
    public static AudioManager0 instance;

    [SerializeField]
    public Sound[] sounds;
    int music;
    int sound;
    GameObject gameObject1;
    GameObject gameObject2;
    GameObject gameObject3;
    private int contador;
    /// <summary>
    /// Set by any code to make the next Update reapply the saved volumes; Update clears it after
    /// one pass.
    /// </summary>
    public static bool changedVolume = false; //Variable estática
    float volumenMusic;
    float volumenSound;
    int primeraVez;

    //-----------------------------------------------------------------------------------

    void Awake()
    {
        //Patrón de singleton.Quiero que solo haya una instancia en toda la ejecución del Juego.
        if (instance != null && instance != this)
        {
            //He encontrado una instancia de AudioManager , la destruyo!
            Destroy(this.gameObject);
            return;
        }
        //esta es la primera instancia y la guardo.
        instance = this;
        DontDestroyOnLoad(this.gameObject); //Evitar que se destruya el objeto.

        for (int i = 0; i < sounds.Length; i++)
        {
            // Every sound gets the effects volume, then the tracks named Chill and Musica get the
            // music volume; a missing key reads as 0.
            sounds[i].volume = PlayerPrefs.GetFloat("Conf_sound");
            if (sounds[i].name == "Chill") { sounds[i].volume = PlayerPrefs.GetFloat("Conf_music"); }
            if (sounds[i].name == "Musica") { sounds[i].volume = PlayerPrefs.GetFloat("Conf_music"); }
        }


    }
    //-----------------------------------------------------------------------------------

    void Start()
    {

        for (int i = 0; i < sounds.Length; i++)
        {
            GameObject _go = new GameObject("Sound_" + i + "_" + sounds[i].name);
            sounds[i].SetSource(_go.AddComponent<AudioSource>());
            // Only the first three source objects are remembered for OnLevelWasLoaded; any later
            // ones are kept by DontDestroyOnLoad but not tracked here.
            if (i == 0) { gameObject1 = _go; }//indica donde guardar la variable en el objeto que creamos
            if (i == 1) { gameObject2 = _go; }
            if (i == 2) { gameObject3 = _go; }
            DontDestroyOnLoad(_go); //Evitar que se destruya el objeto.
        }
        PlaySound("Chill");
        PlaySound("Musica");

    }
    //-----------------------------------------------------------------------------------

    void Update()
    {

        if (changedVolume)
        {
            ChangeVolume();
            changedVolume = false;
        }
    }
    //-----------------------------------------------------------------------------------

    //llamada a funcion que reproduce un sonido
    public void PlaySound(string _name)
    {
        // The first call ever writes the flag and default volumes of 0.3, so the reads below
        // return 0.3 on a fresh install.
        primeraVez = PlayerPrefs.GetInt("primeraVez", 0);
        if (primeraVez == 0)
        {
            PlayerPrefs.SetInt("primeraVez", 1);
            PlayerPrefs.SetFloat("Conf_sound", 0.3f);
            PlayerPrefs.SetFloat("Conf_music", 0.3f);
        }
        volumenMusic = PlayerPrefs.GetFloat("Conf_music");
        volumenSound = PlayerPrefs.GetFloat("Conf_sound");
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].name == _name)
            {
                // Only Click uses the effects volume; every other name uses the music volume, and
                // only the first matching Sound plays.
                if (_name == "Click") { sounds[i].Play(volumenSound); }
                else { sounds[i].Play(volumenMusic); }
                return;
            }
        }
    }
    //-----------------------------------------------------------------------------------

    //llamada a funcion que para de reproducir un sonido
    public void StopSound(string _name)
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].name == _name)
            {
                sounds[i].Stop();
                return;
            }
        }
    }
    //-----------------------------------------------------------------------------------

    public void ChangeVolume()
    {
        volumenMusic = PlayerPrefs.GetFloat("Conf_music");
        volumenSound = PlayerPrefs.GetFloat("Conf_sound");
        // Positions are fixed: element 0 takes the effects volume and elements 1 and 2 the music
        // volume, so inspector order matters and the array needs at least three entries.
        sounds[0].Volume(volumenSound);
        sounds[1].Volume(volumenMusic);
        sounds[2].Volume(volumenMusic);
    }

    //-----------------------------------------------------------------------------------

    private void OnLevelWasLoaded(int lvlNum)
    {
        // In these four scenes the music stops and the manager and its three tracked objects are
        // destroyed; Unity treats the destroyed instance as null, so a manager in a later scene
        // can take over in Awake.
        if (Application.loadedLevelName == "Levely5" || Application.loadedLevelName == "Levely5_basic" || Application.loadedLevelName == "Levely5_6x6" || Application.loadedLevelName == "Levely5_7x7")
        {
            StopSound("Chill");
            Destroy(this.gameObject);
            Destroy(gameObject1);
            Destroy(gameObject2);
            Destroy(gameObject3);
        }


    }

    //-----------------------------------------------------------------------------------

}
