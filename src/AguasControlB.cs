using UnityEngine;

public class AguasControlB : MonoBehaviour
{
	public int hayOrigen;

	public string hayColor;

	public string colorCubeta;

	public bool llenadoTerminado;

	/// <summary>
	/// A basin that loses the water sets colorCubeta and hayOrigen 9 and calls nothing, so the water
	/// is handed on here: to another basin of the piece (a FuenteCubetaB or FuenteCubetaC on the
	/// piece's root object or under it, whose Aguas is this object) that still holds an object, in the
	/// colour of colorCubeta, or freed (0) when none takes it. This object may be the root itself.
	/// </summary>
	void Update()
	{
		if (hayOrigen == 9 && !doEntregarAgua(transform.root))
		{
			hayOrigen = 0;
		}
	}

	bool doEntregarAgua(Transform parte)
	{
		FuenteCubetaB cubetaB = parte.GetComponent<FuenteCubetaB>();
		if (cubetaB != null && cubetaB.Aguas == gameObject && cubetaB.triggered && cubetaB.otherObject != null && cubetaB.otherObject.activeSelf)
		{
			cubetaB.tagReceived = colorCubeta;
			cubetaB.doReceivefromAguas();
		}
		FuenteCubetaC cubetaC = parte.GetComponent<FuenteCubetaC>();
		if (hayOrigen == 9 && cubetaC != null && cubetaC.Aguas == gameObject && cubetaC.triggered && cubetaC.otherObject != null && cubetaC.otherObject.activeSelf)
		{
			cubetaC.tagReceived = colorCubeta;
			cubetaC.doReceivefromAguas();
		}
		if (hayOrigen != 9)
		{
			return true;
		}
		foreach (Transform hijo in parte)
		{
			if (doEntregarAgua(hijo))
			{
				return true;
			}
		}
		return false;
	}
}
