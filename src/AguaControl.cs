using UnityEngine;

/// <summary>
/// The water control of a piece, made by ControlPieza.Awake from prefabAguaControl, which then sets
/// the fields below. Its children are the water inlets (FuenteTest3 or FuenteTest1), one for each
/// origen. Start hands the piece's settings on to them: an inlet whose side the piece has not open
/// (ori1 to ori6 by origen) is switched off, so it takes no water; dirCentro1 to dirCentro4 are the
/// centre strip directions of the inlets with origen 1 to 4.
/// </summary>
public class AguaControl : MonoBehaviour
{
	public bool ori1;
	public bool ori2;
	public bool ori3;
	public bool ori4;
	public bool ori5;
	public bool ori6;
	public int dirCentro1;
	public int dirCentro2;
	public int dirCentro3;
	public int dirCentro4;
	public bool activarFuente;
	public bool excepcionMap1;

	// Start, not Awake: ControlPieza sets the fields after Instantiate has run Awake.
	void Start()
	{
		foreach (Transform entrada in transform)
		{
			FuenteTest3 fuente3 = entrada.GetComponent<FuenteTest3>();
			if (fuente3 != null)
			{
				fuente3.activarFuente = activarFuente;
				fuente3.dirPlanoCentro = dirCentro(fuente3.origen, fuente3.dirPlanoCentro);
				entrada.gameObject.SetActive(abierto(fuente3.origen));
			}
			FuenteTest1 fuente1 = entrada.GetComponent<FuenteTest1>();
			if (fuente1 != null)
			{
				fuente1.activarFuente = activarFuente;
				fuente1.dirPlanoCentro = dirCentro(fuente1.origen, fuente1.dirPlanoCentro);
				entrada.gameObject.SetActive(abierto(fuente1.origen));
			}
		}
	}

	bool abierto(int origen)
	{
		if (origen == 1) { return ori1; }
		if (origen == 2) { return ori2; }
		if (origen == 3) { return ori3; }
		if (origen == 4) { return ori4; }
		if (origen == 5) { return ori5; }
		if (origen == 6) { return ori6; }
		return false;
	}

	// Inlets with origen 5 and 6 have no centre strip and keep their own value.
	int dirCentro(int origen, int propio)
	{
		if (origen == 1) { return dirCentro1; }
		if (origen == 2) { return dirCentro2; }
		if (origen == 3) { return dirCentro3; }
		if (origen == 4) { return dirCentro4; }
		return propio;
	}
}
