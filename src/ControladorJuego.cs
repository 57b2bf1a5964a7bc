using UnityEngine;

/// <summary>
/// The level scene's controller. It holds the level's statics, has the fountains counted while the
/// level is played and ends the level once the filled fountains reach requiredFuentes.
/// </summary>
public class ControladorJuego : MonoBehaviour
{
	public static int nivelActual;

	public static bool stopLevel;

	public static bool chequearFuentes;

	public static int numFuentes;

	public static int numFuentesSon;

	public static int requiredFuentes;

	public static bool piezasMovibles;

	// Hidden in the scene; shown when the level is complete, its LevelComplete then sets stopLevel.
	public GameObject levelComplete;

	void Start()
	{
		// The statics outlive the scene, so each level starts its counts afresh.
		stopLevel = false;
		numFuentes = 0;
		numFuentesSon = 0;
		chequearFuentes = true;
	}

	void Update()
	{
		// requiredFuentes is the Cub count of the loaded level; a level that loaded no basin is
		// never complete.
		if (!stopLevel && requiredFuentes > 0 && numFuentes >= requiredFuentes)
		{
			piezasMovibles = false;
			levelComplete.SetActive(true);
		}
	}
}
