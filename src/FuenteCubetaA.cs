/*
 * Runs a colour-matched bucket trigger. When an object on the Objeto layer enters with a tag
 * matching colorCubeta, it spawns water and a fountain under this transform. After espera seconds
 * it lights the spheres and cascades picked by esf1..esf4. AguasControl.hayOrigen acts as one
 * shared claim: doInstanciarAgua writes this bucket's origen into it, and a bucket entering while
 * it is non-zero sets activarDiferido so Update can finish the entry once it is back to 0.
 * Leaving, or the tracked object going inactive, destroys the spawned water, hides the spheres and
 * cascades and clears the claim unless the entry was deferred.
 */
using UnityEngine;


public class FuenteCubetaA : MonoBehaviour {

	/// <summary>
	/// Set by any colour-matching collider on any layer and cleared on its exit; doActivarEsfera
	/// only calls doActivarCascada while it is true.
	/// </summary>
	public bool activar = true;
	public bool activarFuente = true;
	/// <summary>
	/// Selects one of the placements in doInstanciarAgua (4 and 5 give the same one). It is also
	/// the value written to AguasControl.hayOrigen while this bucket holds the water.
	/// </summary>
	public int origen;
	/// <summary>
	/// Compared with 1, 2 or 3, derived from the entering object's tag color1, color2 or color3.
	/// </summary>
	public int colorCubeta;
	private int colorCubeta1;
	private string checkColor;

	public GameObject Cascada1;
	public GameObject Cascada2;
	public GameObject Cascada3;
	public GameObject Cascada4;
	public GameObject esfera1;
	public GameObject esfera2;
	public GameObject esfera3;
	public GameObject esfera4;
	public GameObject esferaCascada1;
	public GameObject esferaCascada2;
	public GameObject esferaCascada3;
	public GameObject esferaCascada4;
	/// <summary>
	/// Delay in seconds between a filling entry and doActivarEsfera.
	/// </summary>
	public float espera;

	/// <summary>
	/// Instances created by doInstanciarAgua, the water and the fountain, destroyed again on exit
	/// when activarFuente is set.
	/// </summary>
	private GameObject Agua1;
	private GameObject Agua2;
	public GameObject Aguas;
	public GameObject prefabAgua1;
	public GameObject prefabAgua2;
	public GameObject prefabAgua3;
	public GameObject prefabFuente1;
	public GameObject prefabFuente2;
	public GameObject prefabFuente3;
	private GameObject prefabAgua;
	private GameObject prefabFuente;


	public bool ontrigger0;
	public bool ontrigger;
	public bool esf1=false;
	public bool esf2=false;
	public bool esf3=false;
	public bool esf4=false;
	public bool esf1Activada;
	public bool esf2Activada;
	public bool esf3Activada;
	public bool esf4Activada;
	public string tagName;
	private int color;
	public Material materialAmarillo;
	public Material materialRojo;
	public Material materialAzul;
	/// <summary>
	/// True when a matching object entered while another bucket held hayOrigen; the entry is then
	/// completed by Update rather than by OnTriggerEnter.
	/// </summary>
	public bool activarDiferido;
	private AguasControl agscr;

	public bool triggered;
	public GameObject otherObject;

	void Start () {
		// Every later method reads or writes agscr, so the Aguas object must carry an
		// AguasControl.
		agscr = Aguas.GetComponent<AguasControl>();
		activarDiferido = false;
	}


	void Update () {
		// An object disabled while inside the trigger fires no OnTriggerExit, so Update runs the
		// same teardown through doExit() once the tracked object goes inactive.
		if (triggered && !otherObject.activeSelf)
		{
			doExit();
			triggered=false;
		}

		// Deferred path: on the first frame the shared origin is free, it does what the immediate
		// path in OnTriggerEnter would have done, using the prefabs chosen at entry time.
		if ((activarDiferido) && (agscr.hayOrigen==0))
		{doInstanciarAgua();
			CancelInvoke("doDesactivarEsfera");
			Invoke("doActivarEsfera",espera);
			activarDiferido=false;
		}
	}

	void OnTriggerEnter(Collider other) {
		checkColor = other.gameObject.tag;

		// colorCubeta1 is cleared first, so an object whose tag is none of these never passes the
		// match below, whatever the last object was.
		colorCubeta1=0;
		if (checkColor== "color1") {colorCubeta1=1;}
		if (checkColor== "color2") {colorCubeta1=2;}
		if (checkColor== "color3") {colorCubeta1=3;}

		if (colorCubeta == colorCubeta1) {
			
			activar=true;
			ontrigger0=true;

			// Only Objeto-layer colliders are tracked and fill the bucket; matching colliders on
			// other layers still set activar and ontrigger0.
			if (other.gameObject.layer == LayerMask.NameToLayer ("Objeto")) {
				triggered=true;
				otherObject=other.gameObject;
				ontrigger=true;

                if (activarFuente){
					// Example: tag color2 selects prefabAgua2 and prefabFuente2 and sets color to
					// 2, which doActivarCascada later hands to each CascadaTest.
					if (other.gameObject.tag=="color1") {prefabAgua=prefabAgua1;
						prefabFuente=prefabFuente1;
						color=1;
					}
					if (other.gameObject.tag=="color2") {prefabAgua=prefabAgua2;
						prefabFuente=prefabFuente2;
						color=2;
					}
					if (other.gameObject.tag=="color3") {prefabAgua=prefabAgua3;
						prefabFuente=prefabFuente3;
						color=3;
					}

					// Origin free: claim it now by spawning; otherwise mark the entry as deferred
					// so no sphere timer is started.
					if (agscr.hayOrigen==0){
						doInstanciarAgua();
						activarDiferido=false;
					}else{activarDiferido=true;}
				}
		
			tagName=other.gameObject.tag;
			if (!activarDiferido){
				// A hide still pending from a leave less than a second ago would switch off what
				// this entry lights.
				CancelInvoke("doDesactivarEsfera");
				Invoke("doActivarEsfera",espera);
			}}
}
	}

	void OnTriggerExit(Collider other) {
		checkColor = other.gameObject.tag;

		colorCubeta1=0;
		if (checkColor== "color1") {colorCubeta1=1;}
		if (checkColor== "color2") {colorCubeta1=2;}
		if (checkColor== "color3") {colorCubeta1=3;}

		if (colorCubeta == colorCubeta1) {
			activar=false;
			ontrigger0=false;

			if (other.gameObject.layer == LayerMask.NameToLayer ("Objeto")) {
				triggered=false;
				if (activarFuente){
					Destroy (Agua1);
					Destroy (Agua2);}
				
		ontrigger=false;
		if (esf1) { esfera1.SetActive(false);}
		if (esf2) {	esfera2.SetActive(false);}
		if (esf3) {	esfera3.SetActive(false);}
		if (esf4) {	esfera4.SetActive(false);}

		if (esf1) {esferaCascada1.SetActive (false);
			Cascada1.SetActive(false);}
		if (esf2) { esferaCascada2.SetActive (false);
			Cascada2.SetActive(false);}
		if (esf3) { esferaCascada3.SetActive (false);
			Cascada3.SetActive(false);}
		if (esf4) { esferaCascada4.SetActive (false);
			Cascada4.SetActive(false);}
				// The shared origin is released only if this bucket actually filled; a deferred
				// bucket, or one without activarFuente, never claimed it.
				if (activarFuente && !activarDiferido){agscr.hayOrigen=0;}
				activarDiferido=false;
				// The block above hides the spheres at once but leaves esfNActivada set; this
				// delayed call clears those flags a second later.
				Invoke("doDesactivarEsfera",1f);
}}
	}

	/// <summary>
	/// Same teardown as the Objeto branch of OnTriggerExit, reached from Update when the tracked
	/// object is disabled; Update clears triggered afterwards, and activar and ontrigger0 keep
	/// their values.
	/// </summary>
	void doExit() {
		if (activarFuente){
			Destroy (Agua1);
			Destroy (Agua2);}
			
		ontrigger=false;
		if (esf1) { esfera1.SetActive(false);}
		if (esf2) {	esfera2.SetActive(false);}
		if (esf3) {	esfera3.SetActive(false);}
		if (esf4) {	esfera4.SetActive(false);}

		if (esf1) {esferaCascada1.SetActive (false);
			Cascada1.SetActive(false);}
		if (esf2) { esferaCascada2.SetActive (false);
			Cascada2.SetActive(false);}
		if (esf3) { esferaCascada3.SetActive (false);
			Cascada3.SetActive(false);}
		if (esf4) { esferaCascada4.SetActive (false);
			Cascada4.SetActive(false);}
		if (activarFuente && !activarDiferido){agscr.hayOrigen=0;}
		activarDiferido=false;
		Invoke("doDesactivarEsfera",1f);

	}

	void doActivarEsfera() {

		// triggered is false if the object left or was disabled during the espera delay, so a
		// stale timer lights nothing.
		if (triggered) {
		int contador=0;
		if (esf1) { esfera1.gameObject.tag=tagName;
			esfera1.SetActive(true);
			// Sphere material follows the tag: color1 gets materialAmarillo, color2 materialRojo
			// and color3 materialAzul.
			if (tagName=="color1") {
				esfera1.GetComponent<Renderer>().material=materialAmarillo;
			}
			if (tagName=="color2") {
				esfera1.GetComponent<Renderer>().material=materialRojo;
			}
			if (tagName=="color3") {
				esfera1.GetComponent<Renderer>().material=materialAzul;
			}
			esf1Activada=true;				
			contador++;
		}
		if (esf2) { esfera2.gameObject.tag=tagName;
			esfera2.SetActive(true);
			if (tagName=="color1") {
				esfera2.GetComponent<Renderer>().material=materialAmarillo;
			}
			if (tagName=="color2") {
				esfera2.GetComponent<Renderer>().material=materialRojo;
            }
			if (tagName=="color3") {
				esfera2.GetComponent<Renderer>().material=materialAzul;
			}
			esf2Activada=true;
			contador++;
		}
		if (esf3) {	esfera3.gameObject.tag=tagName;
			esfera3.SetActive(true);
			if (tagName=="color1") {
				esfera3.GetComponent<Renderer>().material=materialAmarillo;
			}
			if (tagName=="color2") {
				esfera3.GetComponent<Renderer>().material=materialRojo;
			}
			if (tagName=="color3") {
				esfera3.GetComponent<Renderer>().material=materialAzul;
			}
			esf3Activada=true;
			contador++;
		}
		if (esf4) {	esfera4.gameObject.tag=tagName;
			esfera4.SetActive(true);
			if (tagName=="color1") {
				esfera4.GetComponent<Renderer>().material=materialAmarillo;
			}
			if (tagName=="color2") {
				esfera4.GetComponent<Renderer>().material=materialRojo;
			}
			if (tagName=="color3") {
				esfera4.GetComponent<Renderer>().material=materialAzul;
			}
			esf4Activada=true;
			contador++;
		}

		if (activar) {doActivarCascada();}}
	}

	/// <summary>
	/// Hides only the enabled spheres and clears their flags; cascades were already hidden by the
	/// exit path.
	/// </summary>
	void doDesactivarEsfera() {

		if (esf1) { esfera1.SetActive(false);
			esf1Activada=false;
		}
		if (esf2) { esfera2.SetActive(false);
			esf2Activada=false;  
		}
		if (esf3) {	esfera3.SetActive(false);
			esf3Activada=false;
		}
		if (esf4) {	esfera4.SetActive(false);
			esf4Activada=false;
		}

	}



	/// <summary>
	/// Instantiate places the object in world space and parenting keeps that pose, so localPosition
	/// is set again to make the coordinates relative to this bucket. The rotation stays the world
	/// one given here. For example, origen 3 ends at local (12.4, -3.7, 0.8), turned 90 degrees
	/// about Y. With origen outside 1..5, no Agua1 is made, but the fountain still spawns.
	/// </summary>
	void doInstanciarAgua() {
		if (origen==1) {
			Agua1 = Instantiate(prefabAgua, new Vector3(-13.1f, -3.7f, 0f), Quaternion.Euler(0f,-90f,0f));
			Agua1.transform.parent = transform;
			Agua1.transform.localPosition = new Vector3(-13.1f, -3.7f, 0f);
		}

		if (origen==2) {
			Agua1 = Instantiate(prefabAgua, new Vector3(-0.2f, -3.7f, 11.9f), Quaternion.Euler(0f,0,0f));
			Agua1.transform.parent = transform;
			Agua1.transform.localPosition = new Vector3(-0.2f, -3.7f, 11.9f);
		}

		if (origen==3) {
			Agua1 = Instantiate(prefabAgua, new Vector3(12.4f, -3.7f, 0.8f), Quaternion.Euler(0f,90f,0f));
			Agua1.transform.parent = transform;
			Agua1.transform.localPosition = new Vector3(12.4f, -3.7f, 0.8f);
		}

		if (origen==4) {
			Agua1 = Instantiate(prefabAgua, new Vector3(0f, -3.7f, -12.5f), Quaternion.Euler(0f,180f,0f));
			Agua1.transform.parent = transform;
			Agua1.transform.localPosition = new Vector3(0f, -3.7f, -12.5f);
		}

		if (origen==5) {
			Agua1 = Instantiate(prefabAgua, new Vector3(0f, -3.7f, -12.5f), Quaternion.Euler(0f,180f,0f));
			Agua1.transform.parent = transform;
			Agua1.transform.localPosition = new Vector3(0f, -3.7f, -12.5f);
		}

		Agua2 = Instantiate(prefabFuente, new Vector3(0.11f, 23.12f, -0.16f), Quaternion.Euler(0f,0,0f));
		Agua2.transform.parent = transform;
		Agua2.transform.localPosition = new Vector3(0.11f, 23.12f, -0.16f);

		// While this is non-zero, every bucket sharing this AguasControl defers its own filling.
		agscr.hayOrigen=origen;
	}

	/// <summary>
	/// Needs a CascadaTest on each enabled Cascada object; it receives the colour index set at
	/// entry.
	/// </summary>
	void doActivarCascada() {
		

		if (esf1) { esfera1.SetActive(true);
			Cascada1.SetActive(true);
			esferaCascada1.SetActive(true);
			esferaCascada1.gameObject.tag=tagName;
			CascadaTest scriptCascadaA = Cascada1.GetComponent<CascadaTest>();
			scriptCascadaA.color=color;
		}
		if (esf2) { esfera2.SetActive(true);
			Cascada2.SetActive(true);
			esferaCascada2.SetActive(true);
			esferaCascada2.gameObject.tag=tagName;
			CascadaTest scriptCascadaB = Cascada2.GetComponent<CascadaTest>();
			scriptCascadaB.color=color;
		}
		if (esf3) { esfera3.SetActive(true);
			Cascada3.SetActive(true);
			esferaCascada3.SetActive(true);
			esferaCascada3.gameObject.tag=tagName;
			CascadaTest scriptCascadaC = Cascada3.GetComponent<CascadaTest>();
			scriptCascadaC.color=color;
		}
		if (esf4) { esfera4.SetActive(true);
			Cascada4.SetActive(true);
			esferaCascada4.SetActive(true);
			esferaCascada4.gameObject.tag=tagName;
			CascadaTest scriptCascadaD = Cascada4.GetComponent<CascadaTest>();
			scriptCascadaD.color=color;
		}
	}


}
