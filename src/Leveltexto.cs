/*
 * Labels the current level by pack. parte picks one of eight packs of 50 levels, and nivelActual
 * is a global index, so the shown number is nivelActual minus 50 times (parte minus 1). texto
 * carries the pack name and goes to the five fields textoFront to textoSombra; textoB carries only
 * the number and goes to texto1 to texto11.
 */
using UnityEngine;
using UnityEngine.UI;

public class Leveltexto : MonoBehaviour {

	public Text textoFront; 
	public Text textoPerfil1; 
	public Text textoPerfil2; 
	public Text textoPerfil3; 
	public Text textoSombra; 
	public Text texto1;
	public Text texto2;
	public Text texto3;
	public Text texto4;
	public Text texto5;
	public Text texto6;
	public Text texto7;
	public Text texto8;
	public Text texto9;
	public Text texto10;
	public Text texto11;
	string texto;
	string textoB;

	
	/// <summary>
	/// Example: parte 4 with nivelActual 163 gives "LEVEL 13" and "GENIUS  LEVEL 13". Packs 6 and 7
	/// both use the MIX name.
	/// </summary>
	void Start () {
		
		if(UIManagerSelScript0.parte == 1){
			textoB = "LEVEL " + ControladorJuego.nivelActual;
			texto = "EASY 1  LEVEL " + ControladorJuego.nivelActual;
		}
		
		if(UIManagerSelScript0.parte == 2){
			textoB = "LEVEL " + (ControladorJuego.nivelActual-50);
			texto = "EASY 2  LEVEL " + (ControladorJuego.nivelActual-50);
		}
		
		if(UIManagerSelScript0.parte == 3){
			textoB = "LEVEL " + (ControladorJuego.nivelActual-100);
			texto = "MASTER  LEVEL " + (ControladorJuego.nivelActual-100);
		}
		
		if(UIManagerSelScript0.parte == 4){
			textoB = "LEVEL " + (ControladorJuego.nivelActual-150);
			texto = "GENIUS  LEVEL " + (ControladorJuego.nivelActual-150);
		}
		
		if(UIManagerSelScript0.parte == 5){
			textoB = "LEVEL " + (ControladorJuego.nivelActual-200);
			texto = "NUEVOS  LEVEL " + (ControladorJuego.nivelActual-200);
		}
		
		if(UIManagerSelScript0.parte == 6){
			textoB = "LEVEL " + (ControladorJuego.nivelActual-250);
			texto = "MIX  LEVEL " + (ControladorJuego.nivelActual-250);
		}
		
		if(UIManagerSelScript0.parte == 7){
			textoB = "LEVEL " + (ControladorJuego.nivelActual-300);
			texto = "MIX  LEVEL " + (ControladorJuego.nivelActual-300);
		}
		
		if(UIManagerSelScript0.parte == 8){
			textoB = "LEVEL " + (ControladorJuego.nivelActual-350);
			texto = "MANIAC  LEVEL " + (ControladorJuego.nivelActual-350);
		}
		// If parte is outside 1 to 8, both strings stay null; every Text field must be assigned,
		// or these assignments throw.
		textoFront.text = texto;
		textoPerfil1.text = texto; 
		textoPerfil2.text = texto; 
		textoPerfil3.text = texto; 
		textoSombra.text = texto; 
		texto1.text = textoB;
		texto2.text = textoB;
		texto3.text = textoB;
		texto4.text = textoB;
		texto5.text = textoB;
		texto6.text = textoB;
		texto7.text = textoB;
		texto8.text = textoB;
		texto9.text  = textoB;
		texto10.text = textoB;
		texto11.text = textoB;
		
	}

	
}
