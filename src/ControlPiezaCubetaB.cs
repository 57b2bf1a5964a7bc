using UnityEngine;

/// <summary>
/// Designer basin piece: holds the fixed mark the designer sets and saves; the basin handles its
/// own water.
/// </summary>
public class ControlPiezaCubetaB : MonoBehaviour
{
	public bool esPiezaFija;
}
