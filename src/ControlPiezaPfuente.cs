using UnityEngine;

/// <summary>
/// Designer fountain stone: holds the fixed and texture marks the designer sets and saves (no
/// texture 4); it dresses nothing.
/// </summary>
public class ControlPiezaPfuente : MonoBehaviour
{
	public bool esPiezaFija;
	public bool esTextura2;
	public bool esTextura3;
	public bool esTextura5;
	public bool esTextura6;
	public bool esTextura7;
}
