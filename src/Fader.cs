using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Made by Initiate.Fade: once start is set it fades to fadeColor at fadeDamp per second, loads
/// fadeScene, fades back in at the same pace and removes itself. alpha is the amount of colour
/// over the screen, from 0 (clear) to 1 (covered); while it fades, OnGUI draws fadeColor at that
/// alpha over the whole screen, above the other GUI.
/// </summary>
public class Fader : MonoBehaviour
{
	public bool start;

	public float fadeDamp;

	public string fadeScene;

	public Color fadeColor;

	public float alpha;

	bool isFadeIn;

	void Start()
	{
		// The fader must outlive the scene it leaves to fade the new one in.
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if (!start)
		{
			return;
		}
		if (!isFadeIn)
		{
			alpha = Mathf.Clamp(alpha + fadeDamp * Time.deltaTime, 0f, 1f);
			if (alpha >= 1f)
			{
				isFadeIn = true;
				SceneManager.LoadScene(fadeScene);
			}
		}
		else
		{
			alpha = Mathf.Clamp(alpha - fadeDamp * Time.deltaTime, 0f, 1f);
			if (alpha <= 0f)
			{
				start = false;
				Destroy(gameObject);
			}
		}
	}

	void OnGUI()
	{
		if (!start)
		{
			return;
		}
		GUI.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, alpha);
		GUI.depth = -1000;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
	}
}
