using UnityEngine;

/// <summary>
/// Mouse movement for the swipe handlers.
/// </summary>
public static class Helper
{
	private static Vector3 ultimaPosicion;

	private static float ultimoTiempo = -1f;

	private static Vector3 movimiento;

	/// <summary>
	/// The mouse's movement along the axis since the last frame; 0 on the first frame of a drag.
	/// </summary>
	public static float GetMouseAxis(MouseAxis axis)
	{
		if (Time.time != ultimoTiempo)
		{
			bool seguido = Time.time > ultimoTiempo && Time.time - ultimoTiempo <= Time.deltaTime * 1.5f;
			movimiento = seguido ? Input.mousePosition - ultimaPosicion : Vector3.zero;
			ultimaPosicion = Input.mousePosition;
			ultimoTiempo = Time.time;
		}
		return axis == MouseAxis.x ? movimiento.x : movimiento.y;
	}
}
