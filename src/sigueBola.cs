/*
 * Places its object at the world position of bolaTransform every frame, and sets test1 to 1 when a
 * trigger collider enters it; nothing here reads test2 or the fuerza values.
 */
using UnityEngine;

public class sigueBola : MonoBehaviour {
	public GameObject bola;
	public Transform bolaTransform;
	public float test1;
	public float test2;

	public float fuerzax = 1f;
	public float fuerzay = 1f;
	public float fuerzaz = 1f;




	// Use this for initialization
	void Start () {
		this.test1 = 0f;
		this.test2 = 0f;
	}

	// Update is called once per frame
	void Update () {
		// Only the position is copied, so this object's rotation and scale are left unchanged.
		transform.position = new Vector3(bolaTransform.position.x, bolaTransform.position.y, bolaTransform.position.z);
	}

	void OnTriggerEnter(Collider other)
	{
		this.test1 = 1f;
	}

}
