/*
 * Until placed, each frame casts a ray from the main camera through the pointer and, on a hit,
 * moves the object to that point's x and y at a fixed z of 0.6. Releasing the left button while
 * placeable fixes it and removes this script; releasing the right button destroys the whole
 * object. A separate 50-unit downward ray sets placeable by whether the object below is tagged
 * "Map", and tints the renderer okColor or noColor.
 */
using UnityEngine;

public class playground : MonoBehaviour {

	public Color okColor, noColor;
	public bool placeable;
	
	public GameObject mCamera;
	public bool placed;
	
	// Use this for initialization
	void Start () {
		mCamera = GameObject.Find ("Main Camera");
	}

	// Update is called once per frame
	void Update () {
		RaycastHit hit; 
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		if (!placed) {
			if (Physics.Raycast (ray, out hit)) {

				float distance = hit.distance;
				Vector3 mousePosition = Input.mousePosition;
				// Using the hit distance as screen z makes ScreenToWorldPoint return a point at
				// the depth of the surface under the pointer.
				mousePosition = new Vector3 (mousePosition.x, mousePosition.y, distance);
				Vector3 objectPosition = mCamera.GetComponent<Camera>().ScreenToWorldPoint (mousePosition);
				transform.position = new Vector3 (objectPosition.x, objectPosition.y, 0.6f);

				if (Input.GetMouseButtonUp (0) && placeable) {
					placed = true;
					GetComponent<Renderer>().material.color = Color.white;
					transform.position = new Vector3 (objectPosition.x, objectPosition.y, 0.6f);
					// Only this component is destroyed, so the object stays where it was dropped
					// and stops following the pointer.
					Destroy (this);
					return;
				}
				if (Input.GetMouseButtonUp (1)) {
					Destroy (this.gameObject);
				}
			}
		}

		RaycastHit hitt;
		// If the downward ray hits nothing, placeable and the tint keep their previous values.
		if (Physics.Raycast (transform.position, new Vector3 (0, -1f, 0), out hitt, 50f)) {
			if (hitt.transform.tag == "Map") {
				placeable = true;
				GetComponent<Renderer> ().material.color = okColor;
			} else {
				placeable = false;
				GetComponent<Renderer> ().material.color = noColor;
			}
		}
	}
}
