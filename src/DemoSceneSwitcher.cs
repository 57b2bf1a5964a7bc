/*
 * Loads sceneToLoad when either the keypad Enter key or the main Return key is released.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class DemoSceneSwitcher : MonoBehaviour
{
	public string sceneToLoad;

	void Update ()
	{
		if(Input.GetKeyUp (KeyCode.KeypadEnter) || Input.GetKeyUp("return"))
		{
			SceneManager.LoadScene(sceneToLoad);
		}
	}
}
