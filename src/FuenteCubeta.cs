/*
 * Runs a basin that starts a water flow when an object on the "Objeto" layer enters its trigger.
 * The object's tag picks the water and fountain prefabs and a colour index. The basin then claims
 * the shared AguasControl by writing its origen into hayOrigen, or waits in Update while another
 * source holds it. After espera seconds the enabled spheres move out, take the object's tag and a
 * matching material, and their cascades switch on. Leaving the trigger destroys the water, moves
 * the spheres back, hides the cascades, releases the controller and hides the spheres one second
 * later.
 */
using UnityEngine;

public class FuenteCubeta : MonoBehaviour {

	public bool activar = true;
	public bool activarFuente = true;

	public int origen;
	public GameObject Cascada1;
	public GameObject Cascada2;
	public GameObject Cascada3;
	public GameObject Cascada4;

	public GameObject esfera1;
	public GameObject esfera2;
	public GameObject esfera3;
	public GameObject esfera4;

	public float espera;

	private GameObject Agua1;
	private GameObject Agua2;
	public GameObject Aguas;
	public GameObject prefabAgua1;
	public GameObject prefabAgua2;
	public GameObject prefabFuente1;
	public GameObject prefabFuente2;
	private GameObject prefabAgua;
	private GameObject prefabFuente;

	public bool ontrigger0;
	public bool ontrigger;
	public bool  esf1;
	public bool esf2;
	public bool esf3;
	public bool esf4;
	public bool esf1Activada;
	public bool esf2Activada;
	public bool esf3Activada;
	public bool esf4Activada;

	public string tagName;
	/// <summary>
	/// Colour index passed to each CascadaTest: 1 for a "color1" object, 2 for any other tag.
	/// </summary>
	int color;
	public Material materialAmarillo;
	public Material materialRojo;

	/// <summary>
	/// Set when an object arrives while another source holds the controller; Update then starts the
	/// flow once hayOrigen drops back to 0.
	/// </summary>
	public bool activarDiferido;

	AguasControl agscr;




	void Start () {
		// Aguas must carry an AguasControl, because every trigger and Update reads agscr.
		agscr = Aguas.GetComponent<AguasControl>();
		activarDiferido = false;
	}

	void Update () {
		// Polled every frame, so a waiting basin starts on the first frame after the running
		// source releases hayOrigen; clearing the flag afterwards keeps it from starting again on
		// later frames.
		if (activarDiferido && agscr.hayOrigen==0)
		{
			doInstanciarAgua();
			CancelInvoke("doDesactivarEsfera");
			Invoke("doActivarEsfera",espera);
			activarDiferido = false;
		}
	}
		
	void OnTriggerEnter(Collider other)
	{
		// The delayed doActivarEsfera reads activar, so cascades only appear if no exit has
		// happened in the meantime.
		activar = true;
		ontrigger0 = true;
		if (other.gameObject.layer == LayerMask.NameToLayer("Objeto"))
		{
			ontrigger = true;
			if (activarFuente)
			{
				// Any tag other than "color1", including an untagged object, selects the second
				// prefab set.
				if (other.gameObject.tag == "color1")
				{
					prefabAgua = prefabAgua1;
					prefabFuente = prefabFuente1;
					color = 1;
				}
				else
				{
					prefabAgua = prefabAgua2;
					prefabFuente = prefabFuente2;
					color = 2;
				}

				// hayOrigen 0 means no source currently holds the shared controller.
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
			// When deferred, Update schedules the sphere activation instead, after the water has
			// been created.
			if(!activarDiferido)
			{
				// A hide still pending from a leave less than a second ago would switch off what
				// this entry lights.
				CancelInvoke("doDesactivarEsfera");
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
			
			if (activarFuente)
			{
				Destroy(Agua1);
				Destroy(Agua2);
			}

			ontrigger = false;

			if (esf1)
			{
				// Rest positions sit three units to the side of the active positions set in
				// doActivarEsfera, e.g. sphere 1 moves from (-12,0,0) back to (-12,0,3).
				esfera1.transform.localPosition = new Vector3(-12f,0f,3f);
			}
			if (esf2)
			{
				esfera2.transform.localPosition = new Vector3(3f,0f,12f);
			}
			if (esf3)
			{
				esfera3.transform.localPosition = new Vector3(12f,0f,-3f);
			}
			if (esf4)
			{
				esfera4.transform.localPosition = new Vector3(-3f,0f,-12f);
			}

			if (esf1)
			{
				Cascada1.SetActive(false);
			}
			if (esf2)
			{
				Cascada2.SetActive(false);
			}
			if (esf3)
			{
				Cascada3.SetActive(false);
			}
			if (esf4)
			{
				Cascada4.SetActive(false);
			}
			// A deferred basin, or one without activarFuente, never wrote its origen into hayOrigen,
			// so it must not clear the value held by the running source.
			if(activarFuente && !activarDiferido)
			{
				agscr.hayOrigen = 0;
			}

			activarDiferido = false;

			// The spheres stay visible at their rest positions for one second before they are
			// hidden.
			Invoke("doDesactivarEsfera",1);
		}
	}


	void doActivarEsfera()
	{
		int contador = 0;
		if (esf1)
		{
			esfera1.gameObject.tag = tagName;
			esfera1.transform.localPosition = new Vector3(-12f,0f,0f);
			// Materials follow the same split as OnTriggerEnter: yellow for "color1", red for
			// anything else.
			if (tagName == "color1")
			{
				esfera1.GetComponent<Renderer>().material = materialAmarillo;
			}
			else
			{
				esfera1.GetComponent<Renderer>().material = materialRojo;
			}
			esf1Activada = true;
			contador++;
		}
		if (esf2)
		{
			esfera2.gameObject.tag = tagName;
			esfera2.transform.localPosition = new Vector3(0f,0f,12f);
			if (tagName == "color1")
			{
				esfera2.GetComponent<Renderer>().material = materialAmarillo;
			}
			else
			{
				esfera2.GetComponent<Renderer>().material = materialRojo;
			}
			esf2Activada = true;
			contador++;
		}
		if (esf3)
		{
			esfera3.gameObject.tag = tagName;
			esfera3.transform.localPosition = new Vector3(12f,0f,0f);
			if (tagName == "color1")
			{
				esfera3.GetComponent<Renderer>().material = materialAmarillo;
			}
			else
			{
				esfera3.GetComponent<Renderer>().material = materialRojo;
			}
			esf3Activada = true;
			contador++;
		}
		if (esf4)
		{
			esfera4.gameObject.tag = tagName;
			esfera4.transform.localPosition = new Vector3(0f,0f,-12f);
			if (tagName == "color1")
			{
				esfera4.GetComponent<Renderer>().material = materialAmarillo;
			}
			else
			{
				esfera4.GetComponent<Renderer>().material = materialRojo;
			}
			esf4Activada = true;
			contador++;
		}
		// activar is false if the object left during the espera delay; the spheres are then moved
		// and recoloured, but their cascades stay off.
		if (activar)
		{
			doActivarCascada();
		}
	}
		
	void doDesactivarEsfera()
	{
		if (esf1)
		{
			esfera1.SetActive(false);
			esf1Activada = false;
		}
		if (esf2)
		{
			esfera2.SetActive(false);
			esf2Activada = false;
		}
		if (esf3)
		{
			esfera3.SetActive(false);
			esf3Activada = false;
		}
		if (esf4)
		{
			esfera4.SetActive(false);
			esf4Activada = false;
		}
	}

	void doInstanciarAgua()
	{
		// origen picks one of four sides, and each water prefab is turned to face its side, 90
		// degrees apart around Y. Any other value creates no Agua1, but the fountain is still made
		// and hayOrigen is still set.
		if(origen==1)
		{
			Agua1 = Instantiate(prefabAgua, new Vector3(-13.1f, -3.7f, 0f), Quaternion.Euler(0f,-90f,0f));
			// After parenting, localPosition is set to the same numbers, so the final position is
			// relative to this basin rather than to the world.
			Agua1.transform.parent = transform;
			Agua1.transform.localPosition = new Vector3(-13.1f, -3.7f, 0f);
		}
		if(origen==2)
		{
			Agua1 = Instantiate(prefabAgua, new Vector3(-0.2f, -3.7f, 11.9f), Quaternion.Euler(0f,0f,0f));
			Agua1.transform.parent = transform;
			Agua1.transform.localPosition = new Vector3(-0.2f, -3.7f, 11.9f);
		}
		if(origen==3)
		{
			Agua1 = Instantiate(prefabAgua, new Vector3(12.4f, -3.7f, 0.8f), Quaternion.Euler(0f,90f,0f));
			Agua1.transform.parent = transform;
			Agua1.transform.localPosition = new Vector3(12.4f, -3.7f, 0.8f);
		}
		if(origen==4)
		{
			Agua1 = Instantiate(prefabAgua, new Vector3(0f, -3.7f, -12.5f), Quaternion.Euler(0f,180f,0f));
			Agua1.transform.parent = transform;
			Agua1.transform.localPosition = new Vector3(0f, -3.7f, -12.5f);
		}
		Agua2 = Instantiate(prefabFuente, new Vector3(0.11f, 23.12f, -0.16f), Quaternion.Euler(0f,0f,0f));
		Agua2.transform.parent = transform;
		Agua2.transform.localPosition = new Vector3(0.11f, 23.12f, -0.16f);
		// Writing origen marks the controller as held; OnTriggerExit sets it back to 0.
		agscr.hayOrigen = origen;
	}

	/// <summary>
	/// Shows each enabled sphere together with its cascade and hands the colour index to the
	/// cascade's CascadaTest.
	/// </summary>
	void doActivarCascada()
	{
		if (esf1)
		{
			esfera1.SetActive(true);
			Cascada1.SetActive(true);
			CascadaTest cas = Cascada1.GetComponent<CascadaTest>();
			cas.color = color;
		}
		if (esf2)
		{
			esfera2.SetActive(true);
			Cascada2.SetActive(true);
			CascadaTest cas = Cascada2.GetComponent<CascadaTest>();
			cas.color = color;
		}
		if (esf3)
		{
			esfera3.SetActive(true);
			Cascada3.SetActive(true);
			CascadaTest cas = Cascada3.GetComponent<CascadaTest>();
			cas.color = color;
		}
		if (esf4)
		{
			esfera4.SetActive(true);
			Cascada4.SetActive(true);
			CascadaTest cas = Cascada4.GetComponent<CascadaTest>();
			cas.color = color;
		}
	}

}
