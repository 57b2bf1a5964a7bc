using UnityEngine;

public class Fader : MonoBehaviour
{
	public bool start;

	public float fadeDamp;

	public string fadeScene;

	public Color fadeColor;
}
