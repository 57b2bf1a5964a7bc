using UnityEngine;

public class ControladorJuego : MonoBehaviour
{
	public static int nivelActual;

	public static bool stopLevel;

	public static bool chequearFuentes;

	public static int numFuentes;

	public static int numFuentesSon;

	public static int requiredFuentes;

	public static bool piezasMovibles;
}
