using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The level screen's buttons, and its flags: the turn requests that RotateCamera and RotateCamera3
/// act on and clear, and whether the fountain sound plays (1).
/// </summary>
public class UIManagerScript : MonoBehaviour
{
	public static bool giroDerecha;

	public static bool giroIzda;

	public static int sonidoFuen = 1;

	AudioManager audioManager;

	string click = "Click";

	void Start()
	{
		audioManager = AudioManager.instance;
	}

	public void RotacionDerecha()
	{
		giroDerecha = true;
	}

	public void RotacionIzquierda()
	{
		giroIzda = true;
	}

	/// <summary>The store returns to this level scene by the number UIManagerStoreScript.botonBackDown reads.</summary>
	public void botonStoreDown()
	{
		audioManager.PlaySound(click);
		string escena = Application.loadedLevelName;
		UIManagerSelScript0.callingScene = escena == "Levely5_6x6" ? 3 : escena == "Levely5_7x7" ? 4 : escena == "Levely5_basic" ? 5 : 2;
		SceneManager.LoadScene("Store");
	}

	public void botonSonidoDown()
	{
		audioManager.PlaySound(click);
		if (sonidoFuen == 1)
		{
			sonidoFuen = 0;
			audioManager.StopSound("SonidoFuente");
		}
		else
		{
			sonidoFuen = 1;
		}
	}

	/// <summary>
	/// The OK of the solution box: spends one of the player's solutions and loads the level again
	/// as its solution; with none left nothing happens.
	/// </summary>
	public void botonSolucionDown()
	{
		audioManager.PlaySound(click);
		int numSoluciones = PlayerPrefs.GetInt("NumSoluciones", 3);
		if (numSoluciones > 0)
		{
			PlayerPrefs.SetInt("NumSoluciones", numSoluciones - 1);
			UIManagerSelScript.var_solucion = 1;
			SceneManager.LoadScene(Application.loadedLevelName);
		}
	}
}
