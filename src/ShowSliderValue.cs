/*
 * Writes a slider value as a rounded percentage into the Text on the same object, so 0.456 shows
 * as "46%".
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Text))]
public class ShowSliderValue : MonoBehaviour {

	public void UpdateLabel(float value)
	{
		Text labelText = GetComponent<Text>();
		if(labelText != null)
			labelText.text = Mathf.RoundToInt(value * 100).ToString() + "%";
	}


}
