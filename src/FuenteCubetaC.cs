/*
 * Runs a coloured basin: when an object of its own colour enters its trigger, it spawns water and
 * fountain prefabs, then spheres and cascades after a delay, and removes them when the object
 * leaves. A tag of color1, color2 or color3 becomes a number that is compared with colorCubeta;
 * except at origen 5, an object of the wrong colour shows planoNoEntra tinted in that object's
 * colour. State shared with other basins lives on the AguasControlB of Aguas. There, hayOrigen
 * holds which source has the water: 0 for none, this basin's origen while it runs, and 9 after it
 * leaves. Entry, doProcessEnter and doInstanciarAgua run in that order, then doActivarEsfera runs
 * after espera seconds, and doExit undoes them. Origen 5 tracks up to two objects and uses a
 * physics overlap test to tell when the second one has gone.
 */
using UnityEngine;

public class FuenteCubetaC : MonoBehaviour
{
    public bool activateDebug;
    public string nombreObjeto;
    public string proceso;
    public int origen;
    public int colorCubeta;
    /// <summary>
    /// Colour number of the object or received tag being handled now: 1 to 3, or 0 for any other
    /// tag on trigger events. It is recomputed on each event and read by doProcessEnter to pick the
    /// prefab pair.
    /// </summary>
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
    public GameObject prefabFuente1;
    public GameObject prefabFuente2;
    public GameObject prefabFuente3;
    public int tipoFuente;
    /// <summary>
    /// Prefab pair picked by colour in doProcessEnter and spawned by doInstanciarAgua. Both keep
    /// their last value when colorCubeta1 matches none of the three colours.
    /// </summary>
    private GameObject prefabAgua, prefabFuente;
    public GameObject planoNoEntra;
    public bool ontrigger;

    /// <summary>
    /// Each esfN flag enables slot N. Its sphere, sphere cascade and cascade are only touched when
    /// the flag is set, so a slot with a false flag may be left unassigned.
    /// </summary>
    public bool esf1, esf2, esf3, esf4;
    public bool esf1Activada, esf2Activada, esf3Activada, esf4Activada;
    /// <summary>
    /// Set true on a matching entry and false on a matching exit. doActivarEsfera checks it, so the
    /// cascades are not lit if a matching object left during the delay.
    /// </summary>
    public bool activar = true;
    public bool activarFuente = true;
    public string tagName;
    private int color;
    public Material materialAmarillo, materialRojo, materialAzul;
    public Material materialColor1, materialColor2, materialColor3 ;
    /// <summary>
    /// Resolved in Awake, so it is ready before this object's Start and before its trigger
    /// callbacks use it.
    /// </summary>
    private AguasControlB agscr;
    public bool triggered;
    public GameObject otherObject;
    public LayerMask mascaraObjeto; // capa de objetos
    /// <summary>
    /// Radius of the overlap sphere in doCheckCollision5, which is centred on this basin's
    /// position.
    /// </summary>
    private float sphereRadius=0.4f;
    public string tagReceived, tagcolor;
    /// <summary>
    /// Frame counter for the origen 5 poll in Update. It is separate from the local contador in
    /// doActivarEsfera.
    /// </summary>
    private int contador;
    private Vector3 vector2;
    private string colorAChequear;
    private bool checkCollision5;
    /// <summary>
    /// Meaning at origen 5: 0 before any object, 1 with one tracked object, 2 once a second object
    /// has entered. Update only polls at 2.
    /// </summary>
    public int numOrigen5;
    private AudioManager audioManager;
    private string SonidoFuente = "SonidoFuente";

    void Awake()
    {
        agscr = Aguas.GetComponent<AguasControlB>();
    }
    void Start()
    {
        audioManager = AudioManager.instance;
        numOrigen5 = 0;
        contador = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (triggered)
        {
            // A tracked object that is deactivated while inside is handled as if it had left:
            // doExit runs and tracking is cleared.
            if (otherObject!=null && otherObject.activeSelf == false)
            {
                doExit();
                triggered = false;
                otherObject = null;
            }
            // When two objects at origen 5 hold the water, the overlap test runs once every 102
            // frames. contador climbs from 0 to 101 over 101 frames, and the next frame resets it
            // and checks. If fewer than two colliders are found, only the fountain Agua2 is
            // destroyed and the count drops back to 1.
            if (agscr.hayOrigen == 5 && origen == 5 && numOrigen5==2)
            {
                if (contador > 100)
                {
                    contador = 0;
                    doCheckCollision5();
                    if (!checkCollision5)
                    {
                        Destroy(Agua2);
                        numOrigen5 = 1;
                    }
                }
                else
                {
                    contador++;
                }
            }
        }
    }
    /// <summary>
    /// The tag is mapped to colour 1 to 3. For an untagged or unknown tag, colorCubeta1 is 0 and
    /// matches no coloured basin.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        tagcolor = other.gameObject.tag;
        colorCubeta1 = 0;
        if (tagcolor == "color1") colorCubeta1 = 1;
        if (tagcolor == "color2") colorCubeta1 = 2;
        if (tagcolor == "color3") colorCubeta1 = 3;

        // A matching colour sets activar even for objects that are not on the Objeto layer, but
        // only Objeto-layer objects go on to start anything.
        if (colorCubeta == colorCubeta1)
        {
            activar = true;
            if (other.gameObject.layer == LayerMask.NameToLayer("Objeto"))
            {
                triggered = true;
                // Origen 5 keeps the first object as otherObject and only counts a second one, so
                // the first object alone decides the exit. Other origins replace otherObject with
                // the newest entrant.
                if (origen==5)
                {
                    if (otherObject == null)
                    {
                        otherObject = other.gameObject;
                        nombreObjeto = other.gameObject.name;
                        numOrigen5 = 1;
                    }
                    else
                    {
                        numOrigen5 = 2;
                    }
                }
                else
                {
                    otherObject = other.gameObject;
                    nombreObjeto = other.gameObject.name;
                }

                // Water starts only when no source holds it. This class never writes 0 back, so
                // once doExit has set 9, an entry here only records the object until hayOrigen is
                // cleared elsewhere.
                if (agscr.hayOrigen == 0) // sin agua
                {
                    agscr.llenadoTerminado = false;
                    doProcessEnter();
                }
             }
        }
        else
        {
            // A mismatched Objeto-layer object shows the barrier plane in that object's colour.
            // For an unknown tag (0) the plane is shown with whatever material it already has.
            if ((other.gameObject.layer == LayerMask.NameToLayer("Objeto")) && origen != 5)
            {
                if (colorCubeta1 == 1)
                {
                    planoNoEntra.GetComponent<Renderer>().material = materialColor1;
                }
                if (colorCubeta1 == 2)
                {
                    planoNoEntra.GetComponent<Renderer>().material = materialColor2;
                }
                if (colorCubeta1 == 3)
                {
                    planoNoEntra.GetComponent<Renderer>().material = materialColor3;
                }
                
                planoNoEntra.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Mirrors entry: a matching Objeto-layer object ends the session through doExit. At origen 5
    /// only the tracked first object does this, so a second object leaving only clears activar and
    /// is otherwise left to the Update poll. Any mismatched collider, on any layer, hides the
    /// barrier plane.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        tagcolor = other.gameObject.tag;
        colorCubeta1 = 0;
        if (tagcolor == "color1") colorCubeta1 = 1;
        if (tagcolor == "color2") colorCubeta1 = 2;
        if (tagcolor == "color3") colorCubeta1 = 3;
        if (colorCubeta == colorCubeta1)
        {
            activar = false;
            if (other.gameObject.layer == LayerMask.NameToLayer("Objeto"))
            {
                nombreObjeto = other.gameObject.name; ;
                if (origen == 5)
                {
                    if (otherObject == other.gameObject)
                    {
                        triggered = false;
                        doExit();
                        otherObject = null;
                    }
                }
                else
                {
                    triggered = false;
                    doExit();
                }
            }
        }
        else
        {
            if(origen != 5)  planoNoEntra.SetActive(false);
        }
    }
    /// <summary>
    /// Public entry point that reads tagReceived, which must be set before the call, and skips the
    /// hayOrigen == 0 check that OnTriggerEnter applies. colorCubeta1 is not reset first, so a tag
    /// other than color1 to color3 leaves the previous number in place. At origen 5 the overlap
    /// test decides whether the count is one or two.
    /// </summary>
    public void doReceivefromAguas()
    {
        tagcolor = tagReceived;
        proceso = "Enter Aguas";

        if (tagcolor == "color1") colorCubeta1 = 1;
        if (tagcolor == "color2") colorCubeta1 = 2;
        if (tagcolor == "color3") colorCubeta1 = 3;
        if (colorCubeta == colorCubeta1)
        {
            if (origen == 5)
            {
                doCheckCollision5();
                if (checkCollision5)
                {
                    numOrigen5 = 2;
                }
                else
                {
                    numOrigen5 = 1;
                }
            }
            doProcessEnter();
        }
        else
        {
            // On a mismatch only the tracked object is dropped; triggered and any spawned water
            // stay as they are.
            otherObject = null;
        }
    }
    /// <summary>
    /// Claims the shared state for this basin, spawns water when activarFuente is set, and
    /// schedules doActivarEsfera. color is first taken from tagcolor and then overwritten from
    /// colorCubeta1. On both callers' paths colorCubeta1 equals colorCubeta, so the prefab pair
    /// always follows this basin's colour.
    /// </summary>
    public void doProcessEnter()
    {
        agscr.hayOrigen = origen;
        agscr.hayColor = tagcolor;
        triggered = true;
        ontrigger = true;
        if (tagcolor == "color1") color = 1;
        if (tagcolor == "color2") color = 2;
        if (tagcolor == "color3") color = 3;

        ontrigger = true;
        if (activarFuente)
        {
            if (colorCubeta1 == 1)
            {
                prefabAgua = prefabAgua1;
                prefabFuente = prefabFuente1;
                color = 1;
            }
            if (colorCubeta1 == 2)
            {
                prefabAgua = prefabAgua2;
                prefabFuente = prefabFuente2;
                color = 2;
            }
            if (colorCubeta1 == 3)
            {
                prefabAgua = prefabAgua3;
                prefabFuente = prefabFuente3;
                color = 3;
            }

            doInstanciarAgua();
        }
        tagName = tagcolor;
        // Invoke calls the method by name, so renaming doActivarEsfera breaks this without a
        // compile error. A leave during the wait is handled by the triggered check inside
        // doActivarEsfera.
        Invoke("doActivarEsfera", espera);
    }

    /// <summary>
    /// Undoes an entry. Only the basin whose origen matches hayOrigen tears everything down: water
    /// and fountain, fountain counters and sound, and the enabled slots. It then publishes its
    /// colour string and sets hayOrigen to 9. Any other basin only removes its own fountain Agua2.
    /// </summary>
    private void doExit()
    {
        agscr.llenadoTerminado = false;
        if (agscr.hayOrigen == origen)
        {
            if (activarFuente)
            {
                Destroy(Agua1);
                Destroy(Agua2);
                // These decrements mirror the increments in doInstanciarAgua under the same flag,
                // so the counts stay paired as long as the flag does not change between spawn and
                // exit.
                if (ControladorJuego.chequearFuentes)
                {
                    ControladorJuego.numFuentes--;
                    ControladorJuego.numFuentesSon--;
                }
                // Example: with two counted fountains, one leaving drops the count to 1 and the
                // sound continues. When the last one leaves, the count reaches 0 and the sound
                // stops.
                if (ControladorJuego.numFuentesSon <= 0)
                {

                    audioManager.StopSound(SonidoFuente);
                }
            }
            ontrigger = false;
            if (esf1)
            {
                esfera1.SetActive(false);
                esferaCascada1.SetActive(false);
                Cascada1.SetActive(false);
            }
            if (esf2)
            {
                esfera2.SetActive(false);
                esferaCascada2.SetActive(false);
                Cascada2.SetActive(false);
            }
            if (esf3)
            {
                esfera3.SetActive(false);
                esferaCascada3.SetActive(false);
                Cascada3.SetActive(false);
            }
            if (esf4)
            {
                esfera4.SetActive(false);
                esferaCascada4.SetActive(false);
                Cascada4.SetActive(false);
            }
            if (colorCubeta == 1) agscr.colorCubeta = "color1";
            if (colorCubeta == 2) agscr.colorCubeta = "color2";
            if (colorCubeta == 3) agscr.colorCubeta = "color3";
            // 9 is not 0, so OnTriggerEnter here will not start water again until something else
            // resets hayOrigen.
            agscr.hayOrigen = 9;
        }
        else 
        {
            if (activarFuente)
            {
                Destroy(Agua2);
            }
        }
    }
    /// <summary>
    /// Runs after the espera delay. If the object is still inside, it marks filling as finished on
    /// the shared state, tags and shows each enabled sphere with the entry's colour tag, and lights
    /// the cascades only if activar is still true.
    /// </summary>
    void doActivarEsfera()
    {
        if (triggered)
        {
            agscr.llenadoTerminado = true;
            int contador = 0;

            if (esf1)
            {
                esfera1.gameObject.tag = tagName;
                esfera1.SetActive(true);
                esf1Activada = true;
                contador++;
            }
            if (esf2)
            {
                esfera2.gameObject.tag = tagName;
                esfera2.SetActive(true);
                esf2Activada = true;
                contador++;
            }
            if (esf3)
            {
                esfera3.gameObject.tag = tagName;
                esfera3.SetActive(true);
                esf3Activada = true;
                contador++;
            }
            if (esf4)
            {
                esfera4.gameObject.tag = tagName;
                esfera4.SetActive(true);
                esf4Activada = true;
                contador++;
            }
            if (activar)
            {
                doActivarCascada();
            }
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
    /// <summary>
    /// Spawns the water at a spot chosen by origen and the fountain above the basin, then registers
    /// the spawn. For origen 1 to 4 the water sits 14.32 units out along -x, +z, +x or -z and is
    /// turned -90, 0, 90 or 180 degrees about y; origen 5 uses a nearer, flatter placement. After
    /// parenting, each position is reapplied as localPosition, so placement is relative to this
    /// basin. An origen outside 1 to 5 spawns no Agua1.
    /// </summary>
    private void doInstanciarAgua()
    {
        if (origen == 1)
        {
            Agua1 = Instantiate(prefabAgua, new Vector3(-14.32f, -3.9f, 0f), Quaternion.Euler(0, -90, 0));
            Agua1.transform.parent = transform;
            Agua1.transform.localPosition = new Vector3(-14.32f, -3.9f, 0f);
            Agua1.transform.localScale = new Vector3(2.9f, 4f, 2.7f);
        }
        if (origen == 2)
        {
            Agua1 = Instantiate(prefabAgua, new Vector3(-0f, -3.9f, 14.32f), Quaternion.Euler(0, 0, 0));
            Agua1.transform.parent = transform;
            Agua1.transform.localPosition = new Vector3(-0f, -3.9f, 14.32f);
            Agua1.transform.localScale = new Vector3(2.9f, 4f, 2.7f);
        }
        if (origen == 3)
        {
            Agua1 = Instantiate(prefabAgua, new Vector3(14.32f, -3.9f, 0f), Quaternion.Euler(0, 90, 0));
            Agua1.transform.parent = transform;
            Agua1.transform.localPosition = new Vector3(14.32f, -3.9f, 0f);
            Agua1.transform.localScale = new Vector3(2.9f, 4f, 2.7f);
        }
        if (origen == 4)
        {
            Agua1 = Instantiate(prefabAgua, new Vector3(0f, -3.9f, -14.32f), Quaternion.Euler(0, 180, 0));
            Agua1.transform.parent = transform;
            Agua1.transform.localPosition = new Vector3(0f, -3.9f, -14.32f);
            Agua1.transform.localScale = new Vector3(2.9f, 4f, 2.7f);
        }
        if (origen == 5)
        {
            Agua1 = Instantiate(prefabAgua, new Vector3(0f, -1.5f, 11.6f), Quaternion.Euler(0, 180, 0));
            Agua1.transform.parent = transform;
            Agua1.transform.localPosition = new Vector3(0f, -1.5f, 11.6f);
            Agua1.transform.localScale = new Vector3(2.9f, 2f, 2f);
        }
        float altura = 23.12f;
        if (tipoFuente == 2) altura = 15.5f;
        Agua2 = Instantiate(prefabFuente, new Vector3(0.11f, altura, -0.16f), Quaternion.Euler(0, 0, 0));
        Agua2.transform.parent = transform;
        Agua2.transform.localPosition = new Vector3(0.11f, altura, -0.16f);
        // The sound depends on the UI setting sonidoFuen, but the counters below are kept either
        // way, so doExit can always pair its decrements.
        if(UIManagerScript.sonidoFuen==1) audioManager.PlaySound(SonidoFuente);
        if (ControladorJuego.chequearFuentes)
        {
            ControladorJuego.numFuentes++;
            ControladorJuego.numFuentesSon++;
        }
        agscr.hayOrigen = origen;
    }

    /// <summary>
    /// For each enabled slot, shows the sphere and its cascade, tags the sphere cascade with the
    /// entry's colour tag, and hands the colour number to the cascade's CascadaTest. That component
    /// must exist on every enabled cascade, or GetComponent returns null.
    /// </summary>
    private void doActivarCascada()
    {
        if (esf1)
        {
            esfera1.SetActive(true);
            Cascada1.SetActive(true);
            esferaCascada1.gameObject.tag = tagName;
            CascadaTest script1 = Cascada1.GetComponent<CascadaTest>();
            script1.color = color;
        }
        if (esf2)
        {
            esfera2.SetActive(true);
            Cascada2.SetActive(true);
            esferaCascada2.gameObject.tag = tagName;
            CascadaTest script1 = Cascada2.GetComponent<CascadaTest>();
            script1.color = color;
        }
        if (esf3)
        {
            esfera3.SetActive(true);
            Cascada3.SetActive(true);
            esferaCascada3.gameObject.tag = tagName;
            CascadaTest script1 = Cascada3.GetComponent<CascadaTest>();
            script1.color = color;
        }
        if (esf4)
        {
            esfera4.SetActive(true);
            Cascada4.SetActive(true);
            esferaCascada4.gameObject.tag = tagName;
            CascadaTest script1 = Cascada4.GetComponent<CascadaTest>();
            script1.color = color;
        }
    }

    /// <summary>
    /// Sets checkCollision5 when the sphere of radius 0.4 at this basin's position overlaps two or
    /// more colliders on mascaraObjeto. With one collider or none, it stays false.
    /// </summary>
    private void doCheckCollision5()
    {
        checkCollision5 = false;
        vector2 = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        Collider[] colliders = Physics.OverlapSphere(vector2, sphereRadius, mascaraObjeto);
        if (colliders.Length > 1)
        {
            checkCollision5 = true;
        }
    }
}
