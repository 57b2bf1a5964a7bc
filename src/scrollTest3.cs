/*
 * Scrolls the main texture by time like scrollTest1. Once the X offset has moved more than one
 * full unit past its first recorded value, it swaps the renderer's material for materialSiguiente
 * a single time.
 */
using UnityEngine;

public class scrollTest3 : MonoBehaviour {
	public float scrollSpeed_X;
	public float scrollSpeed_Y;
	public int tipoOffset;
	public Renderer rend;

	public float offsetX;
	public float offsetY;
	public float offsetInicialX = 0f;
	public float offsetInicialY = 0f;

	public float offsetTest = 0f;
	public float offsetTest1 = 0f;

	public Material materialSiguiente;

	private bool NoCambiada = true;	// para que renderer solo se ejecute una vez


	void Awake()
	{
		offsetTest = 0f;
		offsetTest1 = 0f;
		NoCambiada = true;

	}

	// Use this for initialization
	void Start () {
		if(tipoOffset == 1)
		{
			offsetInicialY = 0f;
		}
		if(tipoOffset == 2)
		{
			offsetInicialY = 0.5f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		offsetX = offsetInicialX + Time.time * scrollSpeed_X;
		if(offsetTest == 0)
		{
			// The first nonzero X offset becomes the reference; while offsetX is still exactly 0
			// this capture repeats on the next frame.
			offsetTest = offsetX;
		}
		offsetTest1 = offsetX;

		offsetY = offsetInicialY + Time.time * scrollSpeed_Y;
		rend.material.mainTextureOffset = new Vector2(offsetX, offsetY);

		// para que el material cambie una sola vez
		if (NoCambiada)
		{
			// For example, with a reference of 0.02 and an X speed of 0.1 per second, the swap
			// happens once offsetX passes 1.02, about 10 seconds later. A zero or negative X speed
			// never crosses this line.
			if (offsetTest1 > offsetTest+1)
			{
				rend.GetComponent<Renderer>().material = materialSiguiente;
				NoCambiada = false;
			}
		}

	}
}
