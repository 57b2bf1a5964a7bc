/*
 * Runs the settings screen. On start it hides the Store and Rate objects, translates the text and
 * shows the banner object only while the "RemoveAds" preference is 0. It then loads the saved
 * music and sound volumes into the two sliders. The slider callbacks save each new value to
 * PlayerPrefs and raise AudioManager0.changedVolume, and the buttons play a click before going to
 * the title or store scene or opening the rating page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManagerOptScript : MonoBehaviour
{
	AudioManager0 audioManager;

	public Slider volumen1;
	public Slider volumen2;
	public float valor1;
	public float valor2;
	private int indicadorAds;
	public GameObject BannerManager;

	string click = "Click";

    // Start is called before the first frame update
    void Start()
    {
		GameObject.Find("Canvas/Panel/PanelButtons2/Window/Store").SetActive(false);
		GameObject.Find("Canvas/Panel/PanelButtons2/Window/Rate").SetActive(false);
		Tools.TranslateText();

		// Every button handler plays its click through this reference, so it must be set here
		// before any of them can run.
		audioManager = AudioManager0.instance;

		//*********** Anuncios
		indicadorAds = PlayerPrefs.GetInt("RemoveAds",0);

		if (indicadorAds == 0)
		{
			BannerManager.SetActive(true);
		}
		else
		{
			BannerManager.SetActive(false);
		}

		// PlayerPrefs.GetFloat with no default returns 0 for a missing key, so on a first run both
		// sliders start at zero.
		valor1 = PlayerPrefs.GetFloat("Conf_music");
		volumen1.value = valor1;
		valor2 = PlayerPrefs.GetFloat("Conf_sound");
		volumen2.value = valor2;

	}

	public void botonBackDown()
	{
		audioManager.PlaySound(click);
		PlayerPrefs.SetInt("fromSelLev",1);
		SceneManager.LoadScene("Portada");
	}

	public void volumenMusicChanged()
	{
		valor1 = volumen1.value;
		PlayerPrefs.SetFloat("Conf_music",valor1);
		// This handler only sets the shared static flag and never clears it.
		AudioManager0.changedVolume = true;
	}

	public void volumenSoundChanged()
	{
		valor2 = volumen2.value;
		PlayerPrefs.SetFloat("Conf_sound",valor2);
		AudioManager0.changedVolume = true;
	}

	public void botonStoreDown()
	{
		audioManager.PlaySound(click);
		// callingScene 0 tells the store screen to use AudioManager0 and to return to "Settings"
		// on back.
		UIManagerSelScript0.callingScene = 0;
		SceneManager.LoadScene("Store");
	}

	public void botonRateDown()
	{
		audioManager.PlaySound(click);
		PlayerPrefs.SetInt("RateDone",1);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.Zaltarix.waterfountain");
	}
}
