using UnityEngine;

/// <summary>
/// Designer piece with the fixed and texture 4 marks, which the designer sets and saves; it dresses
/// nothing.
/// </summary>
public class ControlPiezaC : MonoBehaviour
{
	public bool esPiezaFija;
	public bool esTextura4;
}
