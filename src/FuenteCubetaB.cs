/*
 * Runs a colour-matched bucket like FuenteCubetaA, but coordinates through AguasControlB, knows
 * four colours, shows a warning plane for wrong colours and treats origen 5 specially. A matching
 * object on the Objeto layer starts filling through doProcessEnter only when the shared hayOrigen
 * is 0. Otherwise the public doReceivefromAguas can start it later from tagReceived. Filling
 * claims hayOrigen and hayColor, spawns water and, unless tipoFuente is 3, a fountain that raises
 * the ControladorJuego counters and may play SonidoFuente; doActivarEsfera later marks
 * llenadoTerminado. doExit undoes this only while hayOrigen equals this origen, then sets the
 * shared origin to 9 and reports this bucket's colour.
 */
using UnityEngine;


public class FuenteCubetaB : MonoBehaviour {

	public bool activateDebug = false;  
	public string nombreObjeto;
	public string proceso;
	public bool activar = true;
	public bool activarFuente = true;
	public int origen;
	public int colorCubeta;
	private int colorCubeta1;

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
	public float espera;

	private GameObject Agua1;
	private GameObject Agua2;
	public GameObject Aguas;
	public GameObject prefabAgua1;
	public GameObject prefabAgua2;
	public GameObject prefabAgua3;
	public GameObject prefabAgua4;
	public GameObject prefabFuente1;
	public GameObject prefabFuente2;
	public GameObject prefabFuente3;
	public GameObject prefabFuente4;
	public int tipoFuente;
	private GameObject prefabAgua;
	private GameObject prefabFuente;

	/// <summary>
	/// Shown in the intruder's colour when an Objeto-layer object of another colour enters, never
	/// at origen 5.
	/// </summary>
	public GameObject planoNoEntra;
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
	public Material materialColor1;
	public Material materialColor2;
	public Material materialColor3;
	public Material materialColor4;
	private AguasControlB agscr;

	public bool triggered;
	public GameObject otherObject;
    /// <summary>
    /// Layers counted by doCheckCollision5 around the bucket's position.
    /// </summary>
    public LayerMask mascaraObjeto;
	public string tagReceived;
	public string tagcolor;
	private int contador;
	private Vector3 vector2;
	private string colorAChequear;
	private float sphereRadius=0.4f;
	private bool checkCollision5;


    /// <summary>
    /// Origin 5 occupancy: 1 once one matching object is tracked, 2 when a second is also present.
    /// </summary>
    public int numOrigen5;
    
	private AudioManager audioManager;
	private string SonidoFuente ="SonidoFuente";

    /// <summary>
    /// Fetched in Awake, which Unity runs before any Start, so agscr is already set before any
    /// component's Start method runs.
    /// </summary>
    void Awake () {
        agscr = Aguas.GetComponent<AguasControlB>();
    }
	void Start () {
		audioManager = AudioManager.instance;
		numOrigen5 = 0;

		contador=0;

	}

	void Update(){

		if (triggered) {
			// Unlike the A variant, otherObject may be null here, because the origen 5 exit and
			// doReceivefromAguas clear it.
			if (otherObject != null) {
				if (!otherObject.activeSelf) {
					doExit ();
					triggered=false;
					otherObject=null;
				}
			}

			// Example trace: contador climbs from 0 to 101 over 101 frames, and on the next frame
			// it resets and checks, so the overlap test runs every 102nd frame. If no second
			// collider is found, the fountain is destroyed while Agua1 stays, and numOrigen5 drops
			// to 1, which stops further checks.
			if ((agscr.hayOrigen==5 ) && (origen==5) && (numOrigen5==2)) {
				
				if (contador>100) {
					contador=0;
					doCheckCollision5();
					if (!checkCollision5) {
						Destroy (Agua2);
						numOrigen5=1;
					}
				} else {contador++;}
			}
		}
	}


	void OnTriggerEnter(Collider other) {
		tagcolor = other.gameObject.tag;

		colorCubeta1=0;
		if (tagcolor== "color1") {colorCubeta1=1;}
		if (tagcolor== "color2") {colorCubeta1=2;}
		if (tagcolor== "color3") {colorCubeta1=3;}
		if (tagcolor== "color4") {colorCubeta1=4;}

		if (colorCubeta == colorCubeta1) {
			activar=true;
			if (other.gameObject.layer == LayerMask.NameToLayer ("Objeto")) {
				triggered=true;


				// Origin 5 keeps the first object as otherObject; a later matching object only
				// raises numOrigen5 to 2.
				if (origen==5) {
					if (otherObject==null) {
						otherObject=other.gameObject;
						nombreObjeto=other.gameObject.name;
						numOrigen5=1;
					} else {numOrigen5=2;}

				} else {	otherObject=other.gameObject;
					nombreObjeto=other.gameObject.name;
				}

				// With the origin taken, the entry leaves triggered set but spawns nothing;
				// filling can still start through doReceivefromAguas.
				if (agscr.hayOrigen==0){
					agscr.llenadoTerminado=false;
					doProcessEnter();
				}
		}}

		else if ((other.gameObject.layer == LayerMask.NameToLayer ("Objeto")) && (origen!=5) ){
		
			if (colorCubeta1==1) {planoNoEntra.GetComponent<Renderer>().material=materialColor1;}
			if (colorCubeta1==2) {planoNoEntra.GetComponent<Renderer>().material=materialColor2;}
			if (colorCubeta1==3) {planoNoEntra.GetComponent<Renderer>().material=materialColor3;}
			if (colorCubeta1==4) {planoNoEntra.GetComponent<Renderer>().material=materialColor4;}

			planoNoEntra.SetActive(true);
		}

	}

	void OnTriggerExit(Collider other) {
		tagcolor = other.gameObject.tag;

		colorCubeta1=0;
		if (tagcolor== "color1") {colorCubeta1=1;}
		if (tagcolor== "color2") {colorCubeta1=2;}
		if (tagcolor== "color3") {colorCubeta1=3;}
		if (tagcolor== "color4") {colorCubeta1=4;}

		if (colorCubeta == colorCubeta1) {
			activar=false;

			if (other.gameObject.layer == LayerMask.NameToLayer ("Objeto")) {
				nombreObjeto=other.gameObject.name;
				// At origen 5 only the tracked object's exit tears down; another object leaving
				// just clears activar.
				if (origen==5) {
					if (otherObject==other.gameObject) {
						triggered = false;
						
						doExit();
						otherObject=null;
					}


				} else {
					triggered = false;
				
					doExit();
				}
				}

		}
		else if (origen !=5) {planoNoEntra.SetActive(false);}
	}


	/// <summary>
	/// tagReceived must be set before this is called. Unlike the trigger methods, colorCubeta1 is
	/// not cleared first, so a tag outside the four keeps its previous value. A match re-measures
	/// origin 5 occupancy and starts filling; a mismatch drops the tracked object.
	/// </summary>
	public void doReceivefromAguas () {
		tagcolor=tagReceived;
		proceso="Enter Aguas";

		if (tagcolor == "color1") {
			colorCubeta1 = 1;
		}
		if (tagcolor == "color2") {
			colorCubeta1 = 2;
		}
		if (tagcolor == "color3") {
			colorCubeta1 = 3;
		}
		if (tagcolor == "color4") {
			colorCubeta1 = 4;
		}

		if (colorCubeta == colorCubeta1) {
			if (origen == 5) {
				doCheckCollision5 ();
				if (checkCollision5) {
					numOrigen5 = 2;
				} else {
					numOrigen5 = 1;
				}
			}
			doProcessEnter ();
		}
		else {
			
			otherObject=null;

		}

	}

	/// <summary>
	/// Expects tagcolor and colorCubeta1 to be set already by OnTriggerEnter or doReceivefromAguas;
	/// after a match both give the same colour index.
	/// </summary>
	public void doProcessEnter(){

		agscr.hayOrigen=origen;
		agscr.hayColor=tagcolor;
				triggered=true;
				ontrigger=true;

			 if (tagcolor=="color1") {color=1;}
				if (tagcolor=="color2") {color=2;}
				if (tagcolor=="color3") {color=3;}
				if (tagcolor=="color4") {color=4;}

				ontrigger=true;


				if (activarFuente){
					if (colorCubeta1==1) {prefabAgua=prefabAgua1;
						prefabFuente=prefabFuente1;
						color=1;
					}
					if (colorCubeta1==2) {prefabAgua=prefabAgua2;
						prefabFuente=prefabFuente2;
						color=2;
					}
					if (colorCubeta1==3) {prefabAgua=prefabAgua3;
						prefabFuente=prefabFuente3;
						color=3;
					}
					if (colorCubeta1==4) {prefabAgua=prefabAgua4;
						prefabFuente=prefabFuente4;
						color=4;
					}


					doInstanciarAgua();
				
				}

				tagName=tagcolor;

				Invoke("doActivarEsfera",espera);
		
	}


	private void doExit() {

		agscr.llenadoTerminado=false;
		// Teardown only when this bucket owns the shared origin; otherwise the else branch at the
		// end destroys just the fountain.
		if (agscr.hayOrigen==origen){
		if (activarFuente){
			Destroy (Agua1);
			Destroy (Agua2);
			// Uses the same conditions as the increment in doInstanciarAgua, so counts stay
			// balanced while chequearFuentes is unchanged.
			if (ControladorJuego.chequearFuentes && tipoFuente!=3) {
				ControladorJuego.numFuentes--;
				ControladorJuego.numFuentesSon--;
			}
			// SonidoFuente stops once no counted fountain remains.
			if (ControladorJuego.numFuentesSon <=0) {

				audioManager.StopSound (SonidoFuente);
			}
		}




		ontrigger=false;
		if (esf1) { esfera1.SetActive(false);
			esferaCascada1.SetActive (false);
			Cascada1.SetActive(false);
		}
		if (esf2) {	esfera2.SetActive(false);
			esferaCascada2.SetActive (false);
			Cascada2.SetActive(false);
		}
		if (esf3) {	esfera3.SetActive(false);
			esferaCascada3.SetActive (false);
			Cascada3.SetActive(false);
		}
		if (esf4) {	esfera4.SetActive(false);
			esferaCascada4.SetActive (false);
			Cascada4.SetActive(false);
		}

		if (colorCubeta == 1) {
			agscr.colorCubeta = "color1";
		}
		if (colorCubeta == 2) {
			agscr.colorCubeta = "color2";
		}
		if (colorCubeta == 3) {
			agscr.colorCubeta = "color3";
		}
		if (colorCubeta == 4) {
			agscr.colorCubeta = "color4";
		}
		
		// Set to 9 rather than 0, so any FuenteCubetaB reading this AguasControlB skips
		// doProcessEnter on entry until hayOrigen returns to 0.
		agscr.hayOrigen=9;
	}

		else {if (activarFuente){Destroy (Agua2);}}
}


	void doActivarEsfera() {

		if (triggered) {
			// llenadoTerminado is cleared at entry and exit and only becomes true here, once the
			// espera delay passes with the object still inside.
			agscr.llenadoTerminado=true;
		int numEsferas=0;
		if (esf1) { esfera1.gameObject.tag=tagName;
			esfera1.SetActive(true);
			esf1Activada=true;				
			numEsferas++;
		}
		if (esf2) { esfera2.gameObject.tag=tagName;
			esfera2.SetActive(true);
			esf2Activada=true;
			numEsferas++;
		}
		if (esf3) {	esfera3.gameObject.tag=tagName;
			esfera3.SetActive(true);
			esf3Activada=true;
			numEsferas++;
		}
		if (esf4) {	esfera4.gameObject.tag=tagName;
			esfera4.SetActive(true);
			esf4Activada=true;
			numEsferas++;
		}

		if (activar) {doActivarCascada();}}
	}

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
	/// Origens 1 to 4 place the water 14.32 units out along -X, +Z, +X and -Z with Y rotations of
	/// -90, 0, 90 and 180; origen 5 uses a lower, flatter placement. Parenting keeps the world
	/// pose, so localPosition and localScale are then set relative to this bucket.
	/// </summary>
	void doInstanciarAgua() {
		if (origen==1) {
			Agua1 = Instantiate(prefabAgua, new Vector3(-14.32f, -3.9f, 0f), Quaternion.Euler(0f,-90f,0f));
			Agua1.transform.parent = transform;
			Agua1.transform.localPosition = new Vector3(-14.32f, -3.9f, 0f);
            Agua1.transform.localScale=new Vector3(2.9f, 4f, 2.7f);
		}

		if (origen==2) {
			Agua1 = Instantiate(prefabAgua, new Vector3(-0f, -3.9f, 14.32f), Quaternion.Euler(0f,0,0f));
			Agua1.transform.parent = transform;
			Agua1.transform.localPosition = new Vector3(-0f, -3.9f, 14.32f);
            Agua1.transform.localScale = new Vector3(2.9f, 4f, 2.7f);
        }

		if (origen==3) {
			Agua1 = Instantiate(prefabAgua, new Vector3(14.32f, -3.9f, 0f), Quaternion.Euler(0f,90f,0f));
			Agua1.transform.parent = transform;
			Agua1.transform.localPosition = new Vector3(14.32f, -3.9f, 0f);
            Agua1.transform.localScale = new Vector3(2.9f, 4f, 2.7f);
        }

		if (origen==4) {
			Agua1 = Instantiate(prefabAgua, new Vector3(0f, -3.9f, -14.32f), Quaternion.Euler(0f,180f,0f));
			Agua1.transform.parent = transform;
			Agua1.transform.localPosition = new Vector3(0f, -3.9f, -14.32f);
            Agua1.transform.localScale = new Vector3(2.9f, 4f, 2.7f);
        }

		if (origen==5) {
			Agua1 = Instantiate(prefabAgua, new Vector3(0f , -1.5f, 11.6f), Quaternion.Euler(0f,180f,0f));
			Agua1.transform.parent = transform;
			Agua1.transform.localPosition = new Vector3(0f, -1.5f , 11.6f);
            Agua1.transform.localScale = new Vector3(2.9f, 2f, 2f);
        }

		float altura =23.12f;
		// tipoFuente 2 spawns the fountain lower, at 15.5 instead of 23.12.
		if (tipoFuente==2) {
			altura =15.5f;
		}

		// tipoFuente 3 gets water but no fountain, no sound and no counter change.
		if (tipoFuente!=3) {
			Agua2 = Instantiate(prefabFuente, new Vector3(0.11f, altura, -0.16f), Quaternion.Euler(0f, 0, 0f));
			Agua2.transform.parent = transform;
			Agua2.transform.localPosition = new Vector3(0.11f, altura, -0.16f);

			if (UIManagerScript.sonidoFuen==1){audioManager.PlaySound (SonidoFuente);}
			if (ControladorJuego.chequearFuentes) {
				ControladorJuego.numFuentes++;
				ControladorJuego.numFuentesSon++;
			}
		}


		agscr.hayOrigen=origen;
	}

	/// <summary>
	/// Unlike FuenteCubetaA, the esferaCascada objects are tagged here but not switched on.
	/// </summary>
	void doActivarCascada() {

		if (esf1) { esfera1.SetActive(true);
			Cascada1.SetActive(true);
			esferaCascada1.gameObject.tag=tagName;
			CascadaTest scriptCascadaA = Cascada1.GetComponent<CascadaTest>();
			scriptCascadaA.color=color;
		}
		if (esf2) { esfera2.SetActive(true);
			Cascada2.SetActive(true);
			esferaCascada2.gameObject.tag=tagName;
			CascadaTest scriptCascadaB = Cascada2.GetComponent<CascadaTest>();
			scriptCascadaB.color=color;
		}
		if (esf3) { esfera3.SetActive(true);
			Cascada3.SetActive(true);
			esferaCascada3.gameObject.tag=tagName;
			CascadaTest scriptCascadaC = Cascada3.GetComponent<CascadaTest>();
			scriptCascadaC.color=color;
		}
		if (esf4) { esfera4.SetActive(true);
			Cascada4.SetActive(true);
			esferaCascada4.gameObject.tag=tagName;
			CascadaTest scriptCascadaD = Cascada4.GetComponent<CascadaTest>();
			scriptCascadaD.color=color;
		}
	}

	/// <summary>
	/// True when more than one collider on the mascaraObjeto layers lies within 0.4 units of the
	/// bucket's position; at origen 5 that is read as a second object being present.
	/// </summary>
	private void doCheckCollision5 () {
		checkCollision5=false;
		vector2 = new Vector3 (transform.position.x, transform.position.y
			, transform.position.z);
		Collider[] hitColliders =Physics.OverlapSphere(vector2, sphereRadius,mascaraObjeto);
		if (hitColliders.Length > 1) {
			checkCollision5 = true;

		}

	}


}
