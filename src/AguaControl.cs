using UnityEngine;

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
}
