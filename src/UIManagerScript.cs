using UnityEngine;

/// <summary>
/// Level screen flags: the turn requests that RotateCamera and RotateCamera3 act on and clear, and
/// whether the fountain sound plays (1).
/// </summary>
public class UIManagerScript : MonoBehaviour
{
	public static bool giroDerecha;

	public static bool giroIzda;

	public static int sonidoFuen = 1;

	public void RotacionDerecha()
	{
		giroDerecha = true;
	}

	public void RotacionIzquierda()
	{
		giroIzda = true;
	}
}
