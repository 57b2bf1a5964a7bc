/*
 * Moves its object along world X at speed units per second and keeps the total elapsed time in
 * tiempo.
 */
using UnityEngine;

public class scrollTest : MonoBehaviour {
	public Renderer rend;
	public float tiempo = 0.0f;

	public float speed = 0.03f;

	// Use this for initialization
	void Start () {
		rend = GetComponent<Renderer>();

	}

	void Update ()
	{
		tiempo += Time.deltaTime;
		
		// Scaling by deltaTime ties the movement to time rather than frames, so at 0.03 the object
		// moves 0.03 units per second.
		transform.position = new Vector3(transform.position.x + (Time.deltaTime * speed), transform.position.y, transform.position.z);
	}
}
