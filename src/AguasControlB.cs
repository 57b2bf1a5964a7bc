using UnityEngine;

public class AguasControlB : MonoBehaviour
{
	public int hayOrigen;

	public string hayColor;

	public string colorCubeta;

	public bool llenadoTerminado;
}
