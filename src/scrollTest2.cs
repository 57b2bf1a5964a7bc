/*
 * Scrolls the main texture like scrollTest1, except that X always starts at 0 and the Y start
 * depends only on tipoOffset.
 */
using UnityEngine;

public class scrollTest2 : MonoBehaviour {
	public float scrollSpeed_X;
	public float scrollSpeed_Y;
	public int tipoOffset;
	public Renderer rend;

	private float offsetX;
	private float offsetY;
	private float offsetInicial = 0f;


	// Use this for initialization
	void Start () {
		// The reset to 0 comes first, so any tipoOffset other than 2 starts at 0; only a value of
		// 2 starts at 0.5.
		offsetInicial = 0f;
		if(tipoOffset == 1)
		{
			offsetInicial = 0f;
		}
		if(tipoOffset == 2)
		{
			offsetInicial = 0.5f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		offsetX = Time.time * scrollSpeed_X;
		offsetY = offsetInicial + Time.time * scrollSpeed_Y;
		rend.material.mainTextureOffset = new Vector2(offsetX, offsetY);
	}
}
