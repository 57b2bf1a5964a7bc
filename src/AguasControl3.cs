using UnityEngine;

public class AguasControl3 : MonoBehaviour
{
	public int hayOrigen;

	public string hayColor;

	public bool llenadoTerminado;

	public void doBuscarOrigen()
	{
	}
}
