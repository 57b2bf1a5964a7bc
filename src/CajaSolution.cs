/*
 * Makes the cancel and OK button objects active when this component starts, so both show from the
 * first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CajaSolution : MonoBehaviour {

	
	public GameObject buttonCancel;
	public GameObject buttonOk;
	
	void Start () {
	
		buttonCancel.SetActive (true);
		buttonOk.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void activarBotones()
	{
	} 
}
