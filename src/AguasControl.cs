using UnityEngine;

public class AguasControl : MonoBehaviour
{
	public int hayOrigen;

	public string hayColor;

	public bool llenadoTerminado;

	/// <summary>
	/// Called by the source inlet as it leaves, after it set hayOrigen 9: the water goes to another
	/// inlet of the piece (a FuenteTest1 under this object's parent whose Aguas is this object) that
	/// still holds an object, or is freed (0) when none takes it.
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
			FuenteTest1 fuente = hijo.GetComponent<FuenteTest1>();
			// An inlet leaving from its Update (lifted, or its object deactivated) is still triggered
			// here, so the same tests it makes there rule it out.
			if (fuente != null && fuente.Aguas == gameObject && fuente.triggered && fuente.otherObject != null && fuente.otherObject.activeSelf && fuente.transform.position.y <= fuente.transformOld)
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
