/*
 * Runs the store screen. Start chooses an audio manager from UIManagerSelScript0.callingScene and
 * shows the design button only when var_design is 1. It shows the sixth-pools product only when
 * "modoPools6" is 2, hides every test-buy button, and then locks the buttons of products whose
 * PlayerPrefs flag is 1. Setting the static changed flag makes Update repeat that locking pass on
 * the next frame, and the back button returns to the scene that callingScene names.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManagerStoreScript : MonoBehaviour
{
	AudioManager0 audioManager0;
	AudioManager audioManager;

	public GameObject cajaError;
	public GameObject botonbuy1;
	public GameObject botonbuy2;
	public GameObject botonbuy3;
	public GameObject botonbuy4;
	public GameObject botonbuy5;
	public GameObject botonbuy6;
	public GameObject botonbuy7;
	public GameObject botonDesign;
	public GameObject botonTestbuy1;
	public GameObject botonTestbuy2;
	public GameObject botonTestbuy3;
	public GameObject botonTestbuy4;
	public GameObject botonTestbuy5;
	public GameObject botonTestbuy6;
	public GameObject botonTestbuy7;
	/// <summary>
	/// Because the flag is public and static, any code can request a refresh without a reference to
	/// this component; Start clears it so a leftover true does not cause an extra pass.
	/// </summary>
	public static bool changed = false;
	public GameObject productoPools6;
	public int modoPools6;

	string click = "Click";

    // Start is called before the first frame update
    void Start()
    {
		// Values 0 and 1 (Settings and SelLevel0, per botonBackDown) use AudioManager0, and higher
		// values use AudioManager. Only one of the two fields is ever set, so every click call
		// repeats this same test.
		if (UIManagerSelScript0.callingScene <= 1)
		{
			audioManager0 = AudioManager0.instance;
		}
		else
		{
			audioManager = AudioManager.instance;
		}

		if (UIManagerSelScript0.var_design == 1)
		{
			botonDesign.SetActive(true);
		}
		else
		{
			botonDesign.SetActive(false);
		}

		changed = false;
		// modoPools6 must be read before doRecYaComprado runs, because that method uses it to
		// decide whether botonbuy7 can be locked.
		modoPools6 = PlayerPrefs.GetInt("modoPools6", 0);
		if (modoPools6 == 2)
		{
			productoPools6.SetActive(true);
		}
		else
		{
			productoPools6.SetActive(false);
		}

		// The test-buy buttons start hidden and only botonDesignDown shows them. The lock pass
		// below still disables them, so once revealed they already match what has been bought.
		botonTestbuy1.SetActive(false);
		botonTestbuy2.SetActive(false);
		botonTestbuy3.SetActive(false);
		botonTestbuy4.SetActive(false);
		botonTestbuy5.SetActive(false);
		botonTestbuy6.SetActive(false);
		botonTestbuy7.SetActive(false);
		doRecYaComprado();
	}

	private void Update()
	{
		if (changed)
		{
			doRecYaComprado();
			changed = false;
		}
	}

	public void botonBackDown()
	{
		if (UIManagerSelScript0.callingScene <= 1)
		{
			audioManager0.PlaySound(click);
		}
		else
		{
			audioManager.PlaySound(click);
		}

		// Any callingScene other than 0, 1, 3, 4 or 5, including 2, falls through to "Levely5".
		if (UIManagerSelScript0.callingScene == 0)
		{
			SceneManager.LoadScene("Settings");
		}
		else if (UIManagerSelScript0.callingScene == 1)
		{
			SceneManager.LoadScene("SelLevel0");
		}
		else if (UIManagerSelScript0.callingScene == 3)
		{
			SceneManager.LoadScene("Levely5_6x6");
		}
		else if (UIManagerSelScript0.callingScene == 4)
		{
			SceneManager.LoadScene("Levely5_7x7");
		}
		else if (UIManagerSelScript0.callingScene == 5)
		{
			SceneManager.LoadScene("Levely5_basic");
		}
		else
		{
			SceneManager.LoadScene("Levely5");
		}
	}

	public void botonCloseCajaDown()
	{
		if (UIManagerSelScript0.callingScene <= 1)
		{
			audioManager0.PlaySound(click);
		}
		else
		{
			audioManager.PlaySound(click);
		}

		// This re-enables all seven buy buttons, owned ones included. The locks come back only
		// when doRecYaComprado runs again, for example after changed is set.
		botonbuy1.GetComponent<Button>().interactable = true;
		botonbuy2.GetComponent<Button>().interactable = true;
		botonbuy3.GetComponent<Button>().interactable = true;
		botonbuy4.GetComponent<Button>().interactable = true;
		botonbuy5.GetComponent<Button>().interactable = true;
		botonbuy6.GetComponent<Button>().interactable = true;
		botonbuy7.GetComponent<Button>().interactable = true;

		cajaError.SetActive(false);
	}

	/// <summary>
	/// The method only disables buttons and never enables them. A product counts as bought only
	/// when its flag is exactly 1, and the default of 0 covers keys that were never written.
	/// </summary>
	public void doRecYaComprado()
	{
		int adsquitados = PlayerPrefs.GetInt("RemoveAds", 0);
		int masterado = PlayerPrefs.GetInt("Master", 0);
		int geniado = PlayerPrefs.GetInt("Genius", 0);
		int maniado = PlayerPrefs.GetInt("Maniac", 0);
		int hardado = PlayerPrefs.GetInt("Hard", 0);
		int mixado = PlayerPrefs.GetInt("Mix", 0);
		int estanqui6ado = PlayerPrefs.GetInt("Pools6", 0);
		int grandeado = PlayerPrefs.GetInt("Big", 0);

		if (adsquitados == 1)
		{
			botonbuy1.GetComponent<Button>().interactable = false;
			botonTestbuy1.GetComponent<Button>().interactable = false;
		}

		// Owning "Big" also locks product 7 while the sixth-pools product is shown, so either
		// "Big" or "Pools6" can lock it. For example, with modoPools6 = 2, Big = 1 and Pools6 = 0,
		// botonbuy7 is disabled.
		if (grandeado == 1)
		{
			botonbuy2.GetComponent<Button>().interactable = false;
			botonTestbuy2.GetComponent<Button>().interactable = false;

			if (modoPools6 == 2)
			{
				botonbuy7.GetComponent<Button>().interactable = false;
				botonTestbuy7.GetComponent<Button>().interactable = false;
			}
		}

		if (masterado == 1)
		{
			botonbuy3.GetComponent<Button>().interactable = false;
			botonTestbuy3.GetComponent<Button>().interactable = false;
		}

		if (geniado == 1)
		{
			botonbuy4.GetComponent<Button>().interactable = false;
			botonTestbuy4.GetComponent<Button>().interactable = false;
		}

		if (maniado == 1)
		{
			botonbuy5.GetComponent<Button>().interactable = false;
			botonTestbuy5.GetComponent<Button>().interactable = false;
		}

		if (modoPools6 == 2)
		{
			if (estanqui6ado == 1)
			{
				botonbuy7.GetComponent<Button>().interactable = false;
				botonTestbuy7.GetComponent<Button>().interactable = false;
			}
		}
	}

	/// <summary>
	/// This only reveals the test buttons; their interactable state was already set by
	/// doRecYaComprado.
	/// </summary>
	public void botonDesignDown()
	{
		botonTestbuy1.SetActive(true);
		botonTestbuy2.SetActive(true);
		botonTestbuy3.SetActive(true);
		botonTestbuy4.SetActive(true);
		botonTestbuy5.SetActive(true);
		botonTestbuy6.SetActive(true);
		botonTestbuy7.SetActive(true);
	}

}
