/*
 * Writes the given name followed by " selected" into the assigned Text, so "Knight" shows "Knight
 * selected".
 */
using UnityEngine;
using UnityEngine.UI;

public class ExampleCharacterSelector : MonoBehaviour
{
	public Text text;

	public void Select(string name)
	{
		text.text = name + " selected";
	}
}
