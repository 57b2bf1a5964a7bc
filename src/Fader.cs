using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Made by Initiate.Fade: once start is set it fades to fadeColor at fadeDamp per second, loads
/// fadeScene, fades back in at the same pace and removes itself. alpha is the amount of colour
/// over the screen, from 0 (clear) to 1 (covered).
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
}
