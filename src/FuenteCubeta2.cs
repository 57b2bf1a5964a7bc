/*
 * Single-sphere version of the basin. An object on the "Objeto" layer tagged "color1", "color2" or
 * "color3" picks a colour index from 1 to 3. It then claims the shared AguasControl, or waits for
 * it in Update. After espera seconds it shows esferaFuente1 and switches the fountain's
 * CascadaTest1 on. Removing the object, or deactivating it while it is inside, switches the
 * fountain off and releases the controller.
 */
using UnityEngine;

public class FuenteCubeta2 : MonoBehaviour {

	public bool activar = true;
	public bool activarFuente = true;

	public int origen;
	public GameObject esferaFuente1;
	public GameObject Fuente1;
	public float espera;

	private GameObject Agua1;
	public GameObject Aguas;
	public GameObject prefabAgua1;
	public GameObject prefabAgua2;
	public GameObject prefabAgua3;
	private GameObject prefabAgua;
	private GameObject prefabFuente;

	public bool ontrigger0;
	public bool ontrigger;
	public bool  esf5;
	public bool esf5Activada;

	public string tagName;
	/// <summary>
	/// Any other tag leaves color and prefabAgua as the previous object set them.
	/// </summary>
	int color;
	public Material materialAmarillo;
	public Material materialRojo;
	public Material materialAzul;

	public bool activarDiferido;

	AguasControl agscr;

	public bool triggered;
	public GameObject otherObject;


	void Start () {
		agscr = Aguas.GetComponent<AguasControl>();
		activarDiferido = false;
		triggered = false;
	}

	void Update () {
		// Deactivating an object inside the trigger fires no OnTriggerExit, so this check stops
		// the flow in that case.
		if (triggered && !otherObject.activeSelf)
		{
			doDesactivar();
			triggered = false;
		}
		if (activarDiferido && agscr.hayOrigen==0)
		{
			doInstanciarAgua();
			Invoke("doActivarEsfera",espera);
			activarDiferido = false;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		activar = true;
		ontrigger0 = true;
		if (other.gameObject.layer == LayerMask.NameToLayer("Objeto"))
		{
			triggered = true;
			otherObject = other.gameObject;

			ontrigger = true;
			if (activarFuente)
			{
				if (other.gameObject.tag == "color1")
				{
					prefabAgua = prefabAgua1;
					color = 1;
				}
				if (other.gameObject.tag == "color2")
				{
					prefabAgua = prefabAgua2;
					color = 2;
				}
				if (other.gameObject.tag == "color3")
				{
					prefabAgua = prefabAgua3;
					color = 3;
				}

				if (agscr.hayOrigen == 0)
				{
					doInstanciarAgua();
					activarDiferido = false;
				}
				else
				{
					activarDiferido = true;
				}
			}


			tagName = other.gameObject.tag;
			if(!activarDiferido)
			{
				Invoke("doActivarEsfera",espera);
			}

		}
	}


	void OnTriggerExit(Collider other)
	{		

		activar = false;
		ontrigger0 = false;
		if (other.gameObject.layer == LayerMask.NameToLayer("Objeto"))
		{
			triggered = false;
			doDesactivar();
		}
	}


	void doDesactivar()
	{

		if (activarFuente)
		{
			Destroy(Agua1);
		}

		ontrigger = false;

		if (esf5)
		{
			esferaFuente1.SetActive(false);
			CascadaTest1 cas = Fuente1.GetComponent<CascadaTest1>();
			cas.color = color;
			cas.activa = 0;
		}

		// Only a basin that actually claimed hayOrigen clears it.
		if(activarFuente && !activarDiferido)
		{
			agscr.hayOrigen = 0;
		}

		activarDiferido = false;
	}

	void doActivarEsfera()
	{
		// triggered is false if the object left during the espera delay, so nothing is switched on
		// then.
		if (triggered && esf5)
		{
			esferaFuente1.SetActive(true);
			esferaFuente1.gameObject.tag = tagName;

			CascadaTest1 cas = Fuente1.GetComponent<CascadaTest1>();
			cas.color = color;
			cas.activa = 1;
		}
	}
		
	/// <summary>
	/// Only claims the controller; no water object is instantiated here.
	/// </summary>
	void doInstanciarAgua()
	{
		agscr.hayOrigen = origen;
	}

}
