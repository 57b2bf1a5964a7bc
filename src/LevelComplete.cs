/*
 * When a level-complete object starts, the current level is saved as the pack's highest if it
 * beats the stored value, and play is then flagged to stop.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour {

	public string cadena = string.Empty;
	int levelMaxAnterior;
	public string valor;
	public string cadena0;
	public string cadena1;
	public string cadenaresult;
	public string strlevelMax;
	public string cadenaP;
	int indStart;
	int indEnd;

	void Start () {

		// Pack 3 uses the key levelMaxP3; a missing key reads as 0.
		string prefsName = "levelMaxP"+UIManagerSelScript0.parte;
		
		levelMaxAnterior = PlayerPrefs.GetInt(prefsName);
		if(levelMaxAnterior<ControladorJuego.nivelActual){
			PlayerPrefs.SetInt(prefsName, ControladorJuego.nivelActual);
		}
		ControladorJuego.stopLevel = true;
	}

}
