using UnityEngine;

public class AguasControl3 : MonoBehaviour
{
	public int hayOrigen;

	public string hayColor;

	public bool llenadoTerminado;

	/// <summary>
	/// Called by the source inlet as it leaves, after it set hayOrigen 9: the water goes to another
	/// inlet of the piece (a FuenteTest3 under this object's parent whose Aguas is this object) that
	/// still holds an object and lets its colour in, or is freed (0) when none takes it.
	/// </summary>
	public void doBuscarOrigen()
	{
		if (!doEntregarAgua(transform.parent))
		{
			hayOrigen = 0;
		}
	}

	bool doEntregarAgua(Transform padre)
	{
		foreach (Transform hijo in padre)
		{
			FuenteTest3 fuente = hijo.GetComponent<FuenteTest3>();
			// An inlet leaving from its Update (its object deactivated) is still triggered here.
			if (fuente != null && fuente.Aguas == gameObject && fuente.triggered && fuente.otherObject != null && fuente.otherObject.activeSelf)
			{
				fuente.tagReceived = fuente.otherObject.tag;
				fuente.doReceivefromAguas();
			}
			if (hayOrigen != 9 || doEntregarAgua(hijo))
			{
				return true;
			}
		}
		return false;
	}
}
