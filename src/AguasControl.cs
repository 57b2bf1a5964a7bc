using UnityEngine;

public class AguasControl : MonoBehaviour
{
	public int hayOrigen;

	public string hayColor;

	public bool llenadoTerminado;

	public void doBuscarOrigen()
	{
	}
}
