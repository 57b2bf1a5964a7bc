using UnityEngine;

public class AguasControlB : MonoBehaviour
{
	public int hayOrigen;

	public string hayColor;

	public string colorCubeta;

	public bool llenadoTerminado;

	/// <summary>
	/// A basin that loses the water sets colorCubeta and hayOrigen 9 and calls nothing, so the water
	/// is handed on here: to another basin of the piece (a FuenteCubetaB or FuenteCubetaC under the
	/// piece's root, which may be this object, whose Aguas is this object) that still holds an
	/// object, in the colour of colorCubeta, or freed (0) when none takes it.
	/// </summary>
	void Update()
	{
		if (hayOrigen == 9 && !doEntregarAgua(transform.root))
		{
			hayOrigen = 0;
		}
	}

	bool doEntregarAgua(Transform padre)
	{
		foreach (Transform hijo in padre)
		{
			FuenteCubetaB cubetaB = hijo.GetComponent<FuenteCubetaB>();
			if (cubetaB != null && cubetaB.Aguas == gameObject && cubetaB.triggered && cubetaB.otherObject != null && cubetaB.otherObject.activeSelf)
			{
				cubetaB.tagReceived = colorCubeta;
				cubetaB.doReceivefromAguas();
			}
			FuenteCubetaC cubetaC = hijo.GetComponent<FuenteCubetaC>();
			if (hayOrigen == 9 && cubetaC != null && cubetaC.Aguas == gameObject && cubetaC.triggered && cubetaC.otherObject != null && cubetaC.otherObject.activeSelf)
			{
				cubetaC.tagReceived = colorCubeta;
				cubetaC.doReceivefromAguas();
			}
			if (hayOrigen != 9 || doEntregarAgua(hijo))
			{
				return true;
			}
		}
		return false;
	}
}
