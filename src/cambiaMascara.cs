using UnityEngine;

/// <summary>
/// Designer lateral brick: holds the fixed and texture marks the designer sets and saves; it
/// dresses nothing.
/// </summary>
public class cambiaMascara : MonoBehaviour
{
	public bool esPiezaFija;
	public bool esTextura2;
	public bool esTextura3;
	public bool esTextura4;
	public bool esTextura5;
	public bool esTextura6;
	public bool esTextura7;
}
