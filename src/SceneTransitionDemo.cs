/*
 * Draws a Start button that begins a fade to scene in loadToColor with a damp of 0.5.
 * Initiate.Fade builds a new "Fader" object and hands it the scene, colour and damp.
 */
using UnityEngine;

public class DemoScript : MonoBehaviour
{
	public string scene;
	public Color loadToColor = Color.white;

	void OnGUI ()
	{
		if(GUI.Button(new Rect(0, 0, 100, 30), "Start"))
		{
			Initiate.Fade(scene, loadToColor, 0.5f);
		}
	}
}

public static class Initiate
{
	public static void Fade(string scene, Color col, float damp)
	{
		// Each call creates another Fader object, so every click of the button adds a new one.
		GameObject init = new GameObject ();
		init.name = "Fader";
		init.AddComponent<Fader> ();
		Fader fader = init.GetComponent<Fader> ();
		fader.fadeDamp = damp;
		fader.fadeScene = scene;
		fader.fadeColor = col;
		// start is set only after the scene, colour and damp are in place.
		fader.start = true;
	}
}
