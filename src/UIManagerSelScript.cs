using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The level select screen (SelLevel1), and its state kept across scenes: designer mode, whether the
/// solution is loaded instead of the level, and the panel of levels in view (ventana, 1 to 5).
/// </summary>
public class UIManagerSelScript : MonoBehaviour
{
	public static int var_design;

	public static int var_solucion;

	public static int ventana = 1;

	AudioManager0 audioManager;

	string click = "Click";

	void Start()
	{
		audioManager = AudioManager0.instance;
	}

	/// <summary>
	/// A level's button: nivel is its number in the pack (1 to 50). The pack's levels follow each
	/// other, so pack 2 level 3 is level 53; the panel in view is kept for the way back.
	/// </summary>
	public void botonLevelDown(int nivel)
	{
		audioManager.PlaySound(click);
		int parte = UIManagerSelScript0.parte;
		ControladorJuego.nivelActual = 50 * (parte - 1) + nivel;
		var_solucion = 0;
		PlayerPrefs.SetInt("panelP" + parte, ventana);
		// The board the pack's levels are made on, as UIManagerScriptDesign.botonNextDown picks it.
		SceneManager.LoadScene(parte == 6 || parte == 7 || parte == 11 ? "Levely5_6x6" : parte == 8 ? "Levely5_7x7" : parte == 9 || parte == 10 ? "Levely5_basic" : "Levely5");
	}
}
