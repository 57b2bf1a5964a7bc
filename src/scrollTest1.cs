/*
 * Scrolls the renderer's main texture by constant X and Y speeds from adjustable starting offsets.
 * A tipoOffset of 1 or 2 overrides the starting Y offset with 0 or 0.5.
 */
using UnityEngine;

public class scrollTest1: MonoBehaviour {
	public float scrollSpeed_X;
	public float scrollSpeed_Y;
	public int tipoOffset;
	public Renderer rend;

	private float offsetX;
	private float offsetY;
	public float offsetInicialX = 0f;
	public float offsetInicialY = 0f;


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
		// The offset is computed from Time.time rather than built up each frame; for example, a
		// speed of 0.1 at 3 seconds gives 0.3 plus the starting offset.
		offsetX = offsetInicialX + Time.time * scrollSpeed_X;
		offsetY = offsetInicialY + Time.time * scrollSpeed_Y;
		rend.material.mainTextureOffset = new Vector2(offsetX, offsetY);
	}
}
