/*
 * Turns this object into a fountain that drives water visuals whenever an object on the "Objeto"
 * layer sits in its trigger. It shares state through the AguasControl on Aguas: the first fountain
 * to fire while hayOrigen is 0 becomes the origin, and it writes its origen and the object's
 * colour tag there. doProcessEnter picks a prefab by colour and places it by origen
 * (doInstanciarAgua). After delays it colours and scrolls the flow planes (doTratarDirecciones)
 * and lights the output spheres and cascades (doActivarEsfera). A second colour arriving at an
 * existing origin spawns a union piece in Agua2. Update and OnTriggerExit detect removal, and
 * doExit then tears the visuals down and hands the search for a new origin back to AguasControl.
 */
using UnityEngine;

public class FuenteTest1 : MonoBehaviour
{
    public bool activateDebug;
    public string nombreObjeto;
    public string proceso;
    public bool activeObject;
    public int origen; //1..2..3..4..5(fuente de 4 vias)...6(fuente recta)...
    public int direccion;
    /// <summary>
    /// The index N links esfN, esferaN, esferaCascadaN, CascadaN and planoCasN; doActivarEsfera,
    /// doActivarCascada and doExit switch each group on or off together only when esfN is set.
    /// </summary>
    public GameObject Cascada1;
    public GameObject Cascada2;
    public GameObject Cascada3;
    public GameObject Cascada4;
    public GameObject esfera1;
    public GameObject esfera2;
    public GameObject esfera3;
    public GameObject esfera4;
    public GameObject esfera6;
    public GameObject esferaCascada1;
    public GameObject esferaCascada2;
    public GameObject esferaCascada3;
    public GameObject esferaCascada4;
    /// <summary>
    /// All three are Invoke delays in seconds: espera comes before doActivarEsfera, espera1 before
    /// doTratarDirecciones for origen 1 to 4, and espera2 before it for origen 5 and 6.
    /// </summary>
    public float espera;
    public float espera1;
    public float espera2;
    /// <summary>
    /// The flow planes get their materials in doTratarColores, are rotated, scrolled and shown in
    /// doTratarDirecciones, and are hidden again in doExit when this fountain was the origin.
    /// </summary>
    public GameObject plano1;
    public GameObject plano2;
    public GameObject plano3;
    public GameObject plano4;
    public GameObject planoCentro;
    public GameObject planoCentro1;
    /// <summary>
    /// doTratarDirecciones only reacts to 1 or 5 for planes 1 and 3 and to 3 or 7 for planes 2 and
    /// 4; any other value leaves that plane's offset and rotation as they were. dirPlanoCentro runs
    /// 1 to 8: the odd values drive planoCentro and the even values drive planoCentro1.
    /// </summary>
    public int dirPlano1;
    public int dirPlano2;
    public int dirPlano3;
    public int dirPlano4;
    public int dirPlanoCentro;
    /// <summary>
    /// While planoCasN is active, doTratarDirecciones leaves planoN hidden.
    /// </summary>
    public GameObject planoCas1;
    public GameObject planoCas2;
    public GameObject planoCas3;
    public GameObject planoCas4;
    /// <summary>
    /// Agua1 is the main water instance, Agua2 the union piece for a second colour, and Agua3 the
    /// piece made by doProcessPlanosFin, which doProcessUnionAguas destroys.
    /// </summary>
    private GameObject Agua1;
    private GameObject Agua2;
    private GameObject Agua3;
    public GameObject Aguas;
    /// <summary>
    /// Indexed by colour 1 to 4. The prefabUnion set is chosen by the colour already in
    /// AguasControl.hayColor, not by the colour of the newcomer.
    /// </summary>
    public GameObject prefabAgua1;
    public GameObject prefabAgua2;
    public GameObject prefabAgua3;
    public GameObject prefabAgua4;
    public GameObject prefabUnion1;
    public GameObject prefabUnion2;
    public GameObject prefabUnion3;
    public GameObject prefabUnion4;
    public GameObject prefabUnionEsfera;
    /// <summary>
    /// Keeps its previous value when the tag matches none of color1 to color4.
    /// </summary>
    private GameObject prefabAgua;
    private GameObject prefabUnion;
    /// <summary>
    /// doProcessPlanosFin sets the material on this object itself and only then instantiates it, so
    /// the copy starts with that material.
    /// </summary>
    public GameObject prefabFin;
    /// <summary>
    /// Set true by doProcessEnter and false by doExit when this fountain was the origin.
    /// </summary>
    public bool ontrigger;
    /// <summary>
    /// esfN marks which outputs this fountain has. esfNActivada is only ever set to true, by
    /// doActivarEsfera.
    /// </summary>
    public bool esf1;
    public bool esf2;
    public bool esf3;
    public bool esf4;
    public bool esf6;
    public bool esf1Activada;
    public bool esf2Activada;
    public bool esf3Activada;
    public bool esf4Activada;
    public bool esf6Activada;
    /// <summary>
    /// Set true on every trigger enter and false on every exit, whatever the layer. doActivarEsfera
    /// reads it after its delay to decide whether to start the cascades.
    /// </summary>
    public bool activar = true;
    public string tagName;
    /// <summary>
    /// Stays 0 until a tag of color1 to color4 arrives. An unrecognised tag keeps the previous
    /// number.
    /// </summary>
    int color;
    public Material materialAmarillo;
    public Material materialRojo;
    public Material materialAzul;
    public Material materialColor1_1;
    public Material materialColor1_C;
    public Material materialColor2_1;
    public Material materialColor2_C;
    public Material materialColor3_1;
    public Material materialColor3_C;
    public Material materialColor4_1;
    public Material materialColor4_C;
    /// <summary>
    /// Shared state read and written here: hayOrigen (0 when no origin, otherwise the origen of the
    /// source fountain), hayColor (the source's colour tag) and llenadoTerminado (true once the
    /// source's spheres have been switched on).
    /// </summary>
    private AguasControl agscr;
    /// <summary>
    /// When false, no water prefab is instantiated, and doExit neither destroys the Agua instances
    /// nor hides the planes.
    /// </summary>
    public bool activarFuente = true;
    /// <summary>
    /// True while an "Objeto" object is held. Update and every delayed step check it, so work
    /// scheduled before a removal does nothing.
    /// </summary>
    public bool triggered;
    /// <summary>
    /// For origen 5 this keeps the first object that entered; a second entry does not replace it.
    /// </summary>
    public GameObject otherObject;
    public GameObject otherObject1;
    public LayerMask mascaraObjeto;
    /// <summary>
    /// doReceivefromAguas copies this into tagcolor, so it must be set before that method is
    /// called.
    /// </summary>
    public string tagReceived;
    public string tagcolor;
    /// <summary>
    /// The radius of the overlap sphere in doCheckCollision5, which only counts colliders on the
    /// layers in mascaraObjeto.
    /// </summary>
    private float sphereRadius = 0.4f;
    private Vector3 vector2;
    private string colorAChequear;
    private bool checkCollision5;
    /// <summary>
    /// Used only when origen is 5: 0 means no object, 1 one object, and 2 two objects with a union.
    /// </summary>
    public int numOrigen5;
    private bool unionAguas5;
    /// <summary>
    /// Counts Update frames between union re-checks. It climbs 0 to 101 over 102 frames, and the
    /// check runs on the frame after contador passes 100, so the check repeats every 102 frames.
    /// </summary>
    int contador;
    /// <summary>
    /// The height of this object when it last became the origin. Update treats a rise above it as
    /// the fountain being lifted away.
    /// </summary>
    public float transformOld;

    private void Awake()
    {
        // Aguas must be assigned and carry an AguasControl. Every later step reads agscr, so a
        // missing one throws a NullReferenceException there.
        agscr = Aguas.GetComponent<AguasControl>();
    }

    void Start()
    {
        numOrigen5 = 0;
        contador = 0;
        // Sets the first baseline height; doProcessEnter resets it each time this fountain becomes
        // the origin.
        transformOld = this.transform.position.y;
    }

    void Update()
    {
        if (triggered)
        {
            // A rise above the recorded height counts as removal, even if no trigger exit has
            // fired yet.
            if (this.transform.position.y > transformOld)
            {
                doExit();
                triggered = false;
                otherObject = null;
            }
            else
            {
                if (otherObject != null)
                {
                    // Also counts an object that is deactivated while inside the trigger as gone.
                    if (!otherObject.activeSelf)
                    {
                        doExit();
                        triggered = false;
                        otherObject = null;
                    }
                }
            }
            

            // This only runs while this origen-5 fountain is the shared origin and holds two
            // objects. Every 102 frames it re-checks the overlap and drops back to one object
            // without a union once fewer than two colliders remain.
            if (agscr.hayOrigen == 5 && origen == 5 && numOrigen5==2)
            {
                if (contador > 100)
                {
                    contador = 0;
                    doCheckCollision5();
                    if (!checkCollision5)
                    {
                        Destroy(Agua2);
                        unionAguas5 = false;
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

    private void OnTriggerEnter(Collider other)
    {
        // activar is reset before the layer test, so any collider entering sets it.
        activar = true;
        if (other.gameObject.layer == LayerMask.NameToLayer("Objeto"))
        {
            triggered = true;
            // An origen-5 fountain accepts two objects: the first becomes otherObject, and any
            // later entry only raises numOrigen5 to 2.
            if (origen == 5)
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

            tagcolor = other.gameObject.tag;
            // With no origin yet, this fountain becomes the origin. llenadoTerminado stays false
            // until doActivarEsfera sets it after espera seconds.
            if (agscr.hayOrigen == 0)
            {
                agscr.llenadoTerminado = false;
                doProcessEnter();
            }
            else if (agscr.hayColor != tagcolor)
            {
                if (agscr.llenadoTerminado)//Gestiona la union de aguas de otra fuente de agua con diferente color
                {
                    if (origen == 5)
                    {
                        doProcessUnionAguas5();
                    }
                    else
                    {
                        doProcessUnionAguas();
                    }
                }
                else
                {
                    // While the source is still filling, the union is retried after 1.5 s. Invoke
                    // finds the methods by their string names, so renaming them breaks this
                    // silently. doProcessUnionAguas checks triggered when it runs, but
                    // doProcessUnionAguas5 does not.
                    if (origen == 5)
                    {
                        Invoke("doProcessUnionAguas5", 1.5f);
                    }
                    else
                    {
                        Invoke("doProcessUnionAguas", 1.5f);
                    }
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // activar is cleared for every exiting collider, before the layer test.
        activar = false;
        if (other.gameObject.layer == LayerMask.NameToLayer("Objeto"))
        {
            nombreObjeto = other.gameObject.name;
            if (origen == 5)
            {
                // For origen 5, only the tracked first object leaving tears the fountain down.
                // When the second object leaves, the union is removed later by the overlap check
                // in Update.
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

    /// <summary>
    /// Makes this fountain the origin, with the colour in tagReceived, without any trigger event.
    /// For origen 5 it first decides between one and two objects by the overlap check.
    /// </summary>
    public void doReceivefromAguas()
    {
        tagcolor = tagReceived;        
        proceso = "Enter Aguas";
        if (origen == 5)
        {
            doCheckCollision5();
            if (checkCollision5)
            {
                // The union is spawned before doProcessEnter, and doProcessEnter skips destroying
                // Agua2 for origen 5, so this union survives.
                doProcessUnionAguas5();
                numOrigen5 = 2;
                
            }
            else
            {
                Destroy(Agua2);
                numOrigen5 = 1;
                unionAguas5 = false;
            }
        }
        doProcessEnter();//Proceso de bifurcacion de agua
    }

    /// <summary>
    /// Writes this fountain's origen and colour into AguasControl, re-baselines the lift height and
    /// sets triggered. Then it maps the tag to a colour number, spawns the water and schedules the
    /// spheres.
    /// </summary>
    public void doProcessEnter()
    {        
        agscr.hayOrigen = origen;
        transformOld=this.transform.position.y;
        agscr.hayColor = tagcolor;
        triggered = true;
        // For other origins, any old union piece is removed when this fountain becomes the origin.
        if (origen != 5)
        {
            if (Agua2 != null)
            {
                Destroy(Agua2);
            }
            
        }
        ontrigger = true;
        // Example: tag "color3" gives color 3, which selects prefabAgua3 below and the
        // materialColor3 pair in doTratarColores.
        if (tagcolor == "color1")
        {
            color = 1;
        }
        if (tagcolor == "color2")
        {
            color = 2;
        }
        if (tagcolor == "color3")
        {
            color = 3;
        }
        if (tagcolor == "color4")
        {
            color = 4;
        }
        if (activarFuente)
        {
            if (color == 1)
            {
                prefabAgua = prefabAgua1;
            }
            if (color == 2)
            {
                prefabAgua = prefabAgua2;
            }
            if (color == 3)
            {
                prefabAgua = prefabAgua3;
            }
            if (color == 4)
            {
                prefabAgua = prefabAgua4;
            }
            doInstanciarAgua();//Dibujado de agua
        }
        tagName = tagcolor;

        // This runs espera seconds later. If the object has been removed by then, triggered is
        // false and doActivarEsfera does nothing.
        Invoke("doActivarEsfera", espera);
    }

    void doExit()
    {
        // Cleared at once, so a differently coloured object arriving meanwhile waits on the 1.5 s
        // retry path.
        agscr.llenadoTerminado = false;
        // Existing comment aside: when this fountain is only a union target, just its union piece
        // is dropped and the shared origin is left alone.
        if (agscr.hayOrigen == origen) //Gestiona cuando la fuente origen del agua es eliminada, preparar la maquina para la proxima fuente que colocará
        {
            if (activarFuente)
            {
                Destroy(Agua1);
                Destroy(Agua2);
                unionAguas5 = false;
                plano1.SetActive(false);
                plano2.SetActive(false);
                plano3.SetActive(false);
                plano4.SetActive(false);
                planoCentro.SetActive(false);
                planoCentro1.SetActive(false);
            }

            ontrigger = false;
            if (esf1)
            {
                esfera1.SetActive(false);
                esferaCascada1.SetActive(false);
                Cascada1.SetActive(false);
                planoCas1.SetActive(false);
            }
            if (esf2)
            {
                esfera2.SetActive(false);
                esferaCascada2.SetActive(false);
                Cascada2.SetActive(false);
                planoCas2.SetActive(false);
            }
            if (esf3)
            {
                esfera3.SetActive(false);
                esferaCascada3.SetActive(false);
                Cascada3.SetActive(false);
                planoCas3.SetActive(false);
            }
            if (esf4)
            {
                esfera4.SetActive(false);
                esferaCascada4.SetActive(false);
                Cascada4.SetActive(false);
                planoCas4.SetActive(false);
            }
            if (esf6)
            {
                esfera6.SetActive(false);
            }

            // 9 matches no origen value used here, and it is not the 0 that OnTriggerEnter treats
            // as "no origin", until doBuscarOrigen runs.
            agscr.hayOrigen = 9;
            agscr.doBuscarOrigen();
        }
        else
        {
            if (activarFuente)
            {
                Destroy(Agua2);
                unionAguas5 = false;
            }
        }
    }

    void doActivarEsfera()//Gestiona la fuente que es destino de otra fuente de color distinto y las fuentes o esferas colocadas de salida
    {
        // llenadoTerminado becomes true only if the object is still present after espera seconds;
        // from then on, a second colour gets its union at once.
        if (triggered)
        {
            agscr.llenadoTerminado = true;
            // numEsferas counts the spheres switched on but is not read afterwards.
            int numEsferas = 0;
            if (esf1)
            {
                // Each sphere takes the current colour tag before it is shown, so anything reading
                // its tag sees this fountain's colour.
                esfera1.gameObject.tag = tagName;                
                esfera1.SetActive(true);
                esf1Activada = true;
                numEsferas++;
            }
            if (esf2)
            {
                esfera2.gameObject.tag = tagName;                
                esfera2.SetActive(true);
                esf2Activada = true;
                numEsferas++;
            }
            if (esf3)
            {
                esfera3.gameObject.tag = tagName;                
                esfera3.SetActive(true);
                esf3Activada = true;
                numEsferas++;
            }
            if (esf4)
            {
                esfera4.gameObject.tag = tagName;                
                esfera4.SetActive(true);
                esf4Activada = true;
                numEsferas++;
            }
            if (esf6)
            {
                esfera6.gameObject.tag = tagName;                
                esfera6.SetActive(true);
                esf6Activada = true;
                numEsferas++;
            }
            // The cascades start only if no trigger exit has happened since the last enter.
            if (activar)
            {
                doActivarCascada();
            }
        }
    }

    /// <summary>
    /// Each branch instantiates at world coordinates, parents the copy to this object and then sets
    /// localPosition, so the piece ends up at that offset relative to the fountain. Origins 1 to 4
    /// share the offset (0, 1.22, 0) and differ only in yaw (0, 90, 180, -90). Origins 5 and 6 are
    /// placed and scaled the same way.
    /// </summary>
    void doInstanciarAgua()//Gestiona la bifurcacion del agua, direccion, prefabs, color, etc
    {
        if (triggered)
        {
            if (origen == 1)
            {

                Agua1 = Instantiate(prefabAgua, new Vector3(0f, 1.22f, 0f), Quaternion.Euler(0f, 0f, 0f));
                Agua1.transform.parent = this.transform;
                Agua1.transform.localPosition = new Vector3(0f, 1.22f, 0f);
                // The materials are applied before the delayed doTratarDirecciones shows the
                // planes, so they appear already coloured.
                doTratarColores();
                Invoke("doTratarDirecciones", espera1);
            }
            if (origen == 2)
            {

                Agua1 = Instantiate(prefabAgua, new Vector3(0f, 1.22f, 0f), Quaternion.Euler(0f, 90f, 0f));
                Agua1.transform.parent = this.transform;
                Agua1.transform.localPosition = new Vector3(0f, 1.22f, 0f);
                doTratarColores();
                Invoke("doTratarDirecciones", espera1);
            }
            if (origen == 3)
            {

                Agua1 = Instantiate(prefabAgua, new Vector3(0f, 1.22f, 0f), Quaternion.Euler(0f, 180f, 0f));
                Agua1.transform.parent = this.transform;
                Agua1.transform.localPosition = new Vector3(0f, 1.22f, 0f);
                doTratarColores();
                Invoke("doTratarDirecciones", espera1);
            }
            if (origen == 4)
            {

                Agua1 = Instantiate(prefabAgua, new Vector3(0f, 1.22f, 0f), Quaternion.Euler(0f, -90f, 0f));
                Agua1.transform.parent = this.transform;
                Agua1.transform.localPosition = new Vector3(0f, 1.22f, 0f);
                doTratarColores();
                Invoke("doTratarDirecciones", espera1);
            }
            if (origen == 5)
            {

                Agua1 = Instantiate(prefabAgua, new Vector3(8.64f, -1.35f, 0f), Quaternion.Euler(0f, -90f, 0f));
                Agua1.transform.parent = this.transform;
                Agua1.transform.localPosition = new Vector3(8.64f, -1.35f, 0f);
                Agua1.transform.localScale = new Vector3(2.31f, 2.10f, 1.5f);
                doTratarColores();
                Invoke("doTratarDirecciones", espera2);
            }
            if (origen == 6)
            {
                Agua1 = Instantiate(prefabAgua, new Vector3(8.64f, -1.35f, 0f), Quaternion.Euler(0f, -90f, 0f));
                Agua1.transform.parent = this.transform;
                Agua1.transform.localPosition = new Vector3(8.64f, -1.35f, 0f);
                Agua1.transform.localScale = new Vector3(2.31f, 2.10f, 1.5f);
                doTratarColores();
                Invoke("doTratarDirecciones", espera2);
            }
        }
    }

    /// <summary>
    /// All four side planes get the colourN_1 material. For origins 1 to 4, one centre plane gets
    /// colourN_C. With color 0 nothing changes.
    /// </summary>
    void doTratarColores()
    {
        if (color == 1)
        {
            plano1.GetComponent<Renderer>().material = materialColor1_1;
            plano2.GetComponent<Renderer>().material = materialColor1_1;
            plano3.GetComponent<Renderer>().material = materialColor1_1;
            plano4.GetComponent<Renderer>().material = materialColor1_1;
        }
        if (color == 2)
        {
            plano1.GetComponent<Renderer>().material = materialColor2_1;
            plano2.GetComponent<Renderer>().material = materialColor2_1;
            plano3.GetComponent<Renderer>().material = materialColor2_1;
            plano4.GetComponent<Renderer>().material = materialColor2_1;
        }
        if (color == 3)
        {
            plano1.GetComponent<Renderer>().material = materialColor3_1;
            plano2.GetComponent<Renderer>().material = materialColor3_1;
            plano3.GetComponent<Renderer>().material = materialColor3_1;
            plano4.GetComponent<Renderer>().material = materialColor3_1;
        }
        if (color == 4)
        {
            plano1.GetComponent<Renderer>().material = materialColor4_1;
            plano2.GetComponent<Renderer>().material = materialColor4_1;
            plano3.GetComponent<Renderer>().material = materialColor4_1;
            plano4.GetComponent<Renderer>().material = materialColor4_1;
        }
        if (origen != 5 && origen != 6)
        {
            // Odd directions colour planoCentro and even ones planoCentro1, the same split
            // doTratarDirecciones uses to decide which centre plane to show.
            if (dirPlanoCentro == 1 || dirPlanoCentro == 3 || dirPlanoCentro == 5 || dirPlanoCentro == 7)
            {
                if (color == 1)
                {
                    planoCentro.GetComponent<Renderer>().material = materialColor1_C;
                }
                if (color == 2)
                {
                    planoCentro.GetComponent<Renderer>().material = materialColor2_C;
                }
                if (color == 3)
                {
                    planoCentro.GetComponent<Renderer>().material = materialColor3_C;
                }
                if (color == 4)
                {
                    planoCentro.GetComponent<Renderer>().material = materialColor4_C;
                }
            }
            else
            {
                if (color == 1)
                {
                    planoCentro1.GetComponent<Renderer>().material = materialColor1_C;
                }
                if (color == 2)
                {
                    planoCentro1.GetComponent<Renderer>().material = materialColor2_C;
                }
                if (color == 3)
                {
                    planoCentro1.GetComponent<Renderer>().material = materialColor3_C;
                }
                if (color == 4)
                {
                    planoCentro1.GetComponent<Renderer>().material = materialColor4_C;
                }
            }
        }        
    }

    /// <summary>
    /// A plane N is shown when it is an output (esfN) or this fountain's own origen is N. Every
    /// plane scrolls at 0.8 along X only.
    /// </summary>
    void doTratarDirecciones()
    {
        if (triggered)
        {
            float velocidad = 0.8f;
            if (esf1 || origen == 1)
            {
                scrollTest1 sc1 = plano1.GetComponent<scrollTest1>();
                sc1.scrollSpeed_X = velocidad;
                sc1.scrollSpeed_Y = 0;
                if (dirPlano1 == 1)
                {
                    sc1.offsetInicialX = 0;
                    sc1.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                }
                if (dirPlano1 == 5)
                {
                    // Planes 1 and 3 use opposite start offsets for the same direction: dirPlano1
                    // of 1 gives 0, while dirPlano3 of 1 gives 0.5. Planes 2 and 4 are paired the
                    // same way.
                    sc1.offsetInicialX = 0.5f;
                    sc1.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                }
                if (!planoCas1.activeSelf)
                {
                    plano1.SetActive(true);
                }
            }
            if (esf2 || origen == 2)
            {
                scrollTest1 sc1 = plano2.GetComponent<scrollTest1>();
                sc1.scrollSpeed_X = velocidad;
                sc1.scrollSpeed_Y = 0;
                if (dirPlano2 == 3)
                {
                    sc1.offsetInicialX = 0;
                    sc1.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
                }
                if (dirPlano2 == 7)
                {
                    sc1.offsetInicialX = 0.5f;
                    sc1.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
                }
                if (!planoCas2.activeSelf)
                {
                    plano2.SetActive(true);
                }
            }
            if (esf3 || origen == 3)
            {
                scrollTest1 sc1 = plano3.GetComponent<scrollTest1>();
                sc1.scrollSpeed_X = velocidad;
                sc1.scrollSpeed_Y = 0;
                if (dirPlano3 == 1)
                {
                    sc1.offsetInicialX = 0.5f;
                    sc1.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                }
                if (dirPlano3 == 5)
                {
                    sc1.offsetInicialX = 0;
                    sc1.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                }
                if (!planoCas3.activeSelf)
                {
                    plano3.SetActive(true);
                }
            }
            if (esf4 || origen == 4)
            {
                scrollTest1 sc1 = plano4.GetComponent<scrollTest1>();
                sc1.scrollSpeed_X = velocidad;
                sc1.scrollSpeed_Y = 0;
                if (dirPlano4 == 3)
                {
                    sc1.offsetInicialX = 0.5f;
                    sc1.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
                }
                if (dirPlano4 == 7)
                {
                    sc1.offsetInicialX = 0;
                    sc1.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
                }
                if (!planoCas4.activeSelf)
                {
                    plano4.SetActive(true);
                }
            }
            // For even directions, the sign of the scroll and the rotation depend on the source
            // side. Example: dirPlanoCentro 2 with origen 1 gives +0.8 and (-90, 0, 0); any other
            // origen gives -0.8 and (-90, 0, 180).
            if (origen != 5 && origen != 6)
            {
                if (dirPlanoCentro == 1)
                {
                    scrollTest1 sc1 = planoCentro.GetComponent<scrollTest1>();
                    sc1.scrollSpeed_X = velocidad;
                    sc1.scrollSpeed_Y = 0;
                    planoCentro.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                    planoCentro.SetActive(true);
                }
                if (dirPlanoCentro == 2)
                {
                    scrollTest1 sc1 = planoCentro1.GetComponent<scrollTest1>();
                    sc1.scrollSpeed_Y = 0;
                    if (origen == 1)
                    {
                        sc1.scrollSpeed_X = velocidad;
                        planoCentro1.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
                    }
                    else
                    {
                        sc1.scrollSpeed_X = -velocidad;
                        planoCentro1.transform.rotation = Quaternion.Euler(-90f, 0f, 180f);
                    }

                    planoCentro1.SetActive(true);                    
                }
                if (dirPlanoCentro == 3)
                {
                    scrollTest1 sc1 = planoCentro.GetComponent<scrollTest1>();
                    sc1.scrollSpeed_X = velocidad;
                    sc1.scrollSpeed_Y = 0;
                    planoCentro.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
                    planoCentro.SetActive(true);
                }
                if (dirPlanoCentro == 4)
                {
                    scrollTest1 sc1 = planoCentro1.GetComponent<scrollTest1>();
                    sc1.scrollSpeed_Y = 0;
                    if (origen == 2)
                    {
                        sc1.scrollSpeed_X = velocidad;
                        planoCentro1.transform.rotation = Quaternion.Euler(-90f,0f, 90f);
                    }
                    else
                    {
                        sc1.scrollSpeed_X = -velocidad;
                        planoCentro1.transform.rotation = Quaternion.Euler(-90f, 180f, 90f);
                    }

                    planoCentro1.SetActive(true);
                    
                }
                if (dirPlanoCentro == 5)
                {
                    scrollTest1 sc1 = planoCentro.GetComponent<scrollTest1>();
                    sc1.scrollSpeed_X = velocidad;
                    sc1.scrollSpeed_Y = 0;
                    planoCentro.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                    planoCentro.SetActive(true);
                }
                if (dirPlanoCentro == 6)
                {
                    scrollTest1 sc1 = planoCentro1.GetComponent<scrollTest1>();
                    sc1.scrollSpeed_Y = 0;
                    if (origen == 3)
                    {
                        sc1.scrollSpeed_X = velocidad;
                        planoCentro1.transform.rotation = Quaternion.Euler(-90f, 0f, 180f);
                    }
                    else
                    {
                        sc1.scrollSpeed_X = -velocidad;
                        planoCentro1.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
                    }

                    planoCentro1.SetActive(true);
                }
                if (dirPlanoCentro == 7)
                {
                    scrollTest1 sc1 = planoCentro.GetComponent<scrollTest1>();
                    sc1.scrollSpeed_X = velocidad;
                    sc1.scrollSpeed_Y = 0;
                    planoCentro.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
                    planoCentro.SetActive(true);
                }
                if (dirPlanoCentro == 8)
                {
                    scrollTest1 sc1 = planoCentro1.GetComponent<scrollTest1>();
                    sc1.scrollSpeed_Y = 0;
                    if (origen == 1)
                    {
                        sc1.scrollSpeed_X = -velocidad;
                        planoCentro1.transform.rotation = Quaternion.Euler(-90f, 180f, -90f);
                    }
                    else
                    {
                        sc1.scrollSpeed_X = velocidad;
                        planoCentro1.transform.rotation = Quaternion.Euler(-90f, 0f, -90f);
                    }

                    planoCentro1.SetActive(true);
                }
                // For origins 1 to 4, the instantiated water is removed once the planes take over.
                // For 5 and 6, Agua1 stays until doExit.
                Destroy(Agua1);
            }
        }
    }

    /// <summary>
    /// A variant of doTratarDirecciones that covers planes 1 to 3 only. It shows plane 1 even while
    /// planoCas1 is active, sets no centre plane and does not destroy Agua1.
    /// </summary>
    void doTratarDirecciones1()
    {
        if (triggered)
        {
            float velocidad = 0.8f;
            if (esf1 || origen == 1)
            {
                scrollTest1 sc1 = plano1.GetComponent<scrollTest1>();
                sc1.scrollSpeed_X = velocidad;
                sc1.scrollSpeed_Y = 0;
                if (dirPlano1 == 1)
                {
                    sc1.offsetInicialX = 0;
                    sc1.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                }
                if (dirPlano1 == 5)
                {
                    sc1.offsetInicialX = 0.5f;
                    sc1.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                }
                plano1.SetActive(true);
            }
            if (esf2 || origen == 2)
            {
                scrollTest1 sc1 = plano2.GetComponent<scrollTest1>();
                sc1.scrollSpeed_X = velocidad;
                sc1.scrollSpeed_Y = 0;
                if (dirPlano2 == 3)
                {
                    sc1.offsetInicialX = 0;
                    sc1.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
                }
                if (dirPlano2 == 7)
                {
                    sc1.offsetInicialX = 0.5f;
                    sc1.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
                }
                if (!planoCas2.activeSelf)
                {
                    plano2.SetActive(true);
                }
            }
            if (esf3 || origen == 3)
            {
                scrollTest1 sc1 = plano3.GetComponent<scrollTest1>();
                sc1.scrollSpeed_X = velocidad;
                sc1.scrollSpeed_Y = 0;
                if (dirPlano3 == 1)
                {
                    sc1.offsetInicialX = 0.5f;
                    sc1.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                }
                if (dirPlano3 == 5)
                {
                    sc1.offsetInicialX = 0;
                    sc1.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                }
                if (!planoCas3.activeSelf)
                {
                    plano3.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// For each output it shows the sphere and cascade, tags esferaCascadaN with the colour and
    /// hands the colour number to CascadaTest. esfera6 has no cascade.
    /// </summary>
    void doActivarCascada()
    {
        if (esf1)
        {
            esfera1.SetActive(true);
            Cascada1.SetActive(true);
            esferaCascada1.gameObject.tag = tagName;
            CascadaTest csc1 = Cascada1.GetComponent<CascadaTest>();
            csc1.color = color;
        }
        if (esf2)
        {
            esfera2.SetActive(true);
            Cascada2.SetActive(true);
            esferaCascada2.gameObject.tag = tagName;
            CascadaTest csc1 = Cascada2.GetComponent<CascadaTest>();
            csc1.color = color;
        }
        if (esf3)
        {
            esfera3.SetActive(true);
            Cascada3.SetActive(true);
            esferaCascada3.gameObject.tag = tagName;
            CascadaTest csc1 = Cascada3.GetComponent<CascadaTest>();
            csc1.color = color;
        }
        if (esf4)
        {
            esfera4.SetActive(true);
            Cascada4.SetActive(true);
            esferaCascada4.gameObject.tag = tagName;
            CascadaTest csc1 = Cascada4.GetComponent<CascadaTest>();
            csc1.color = color;
        }
    }

    /// <summary>
    /// The union prefab is chosen by the colour already flowing, not by the new tag. It is placed
    /// 12.07 units out on the source side and turned inward: origen 1 at -X with yaw 90, 2 at +Z
    /// with yaw 180, 3 at +X with yaw -90, 4 at -Z with yaw 0. For origen 6 no branch matches and
    /// only Agua3 is destroyed.
    /// </summary>
    void doProcessUnionAguas()
    {
        if (triggered)
        {
            if (agscr.hayColor == "color1")
            {
                prefabUnion = prefabUnion1;
            }
            if (agscr.hayColor == "color2")
            {
                prefabUnion = prefabUnion2;
            }
            if (agscr.hayColor == "color3")
            {
                prefabUnion = prefabUnion3;
            }
            if (agscr.hayColor == "color4")
            {
                prefabUnion = prefabUnion4;
            }
            if (origen == 1)
            {
                Agua2 = Instantiate(prefabUnion, new Vector3(-12.07f, -1.4f, 0f), Quaternion.Euler(0f, 90f, 0f));
                Agua2.transform.parent = this.transform;
                Agua2.transform.localPosition = new Vector3(-12.07f, -1.4f, 0f);
            }
            if (origen == 2)
            {
                Agua2 = Instantiate(prefabUnion, new Vector3(0f, -1.4f, 12.07f), Quaternion.Euler(0f, 180f, 0f));
                Agua2.transform.parent = this.transform;
                Agua2.transform.localPosition = new Vector3(0f, -1.4f, 12.07f);
            }
            if (origen == 3)
            {
                Agua2 = Instantiate(prefabUnion, new Vector3(12.07f, -1.4f, 0f), Quaternion.Euler(0f, -90f, 0f));
                Agua2.transform.parent = this.transform;
                Agua2.transform.localPosition = new Vector3(12.07f, -1.4f, 0f);
            }
            if (origen == 4)
            {
                Agua2 = Instantiate(prefabUnion, new Vector3(0f, -1.4f, -12.07f), Quaternion.Euler(0f, 0f, 0f));
                Agua2.transform.parent = this.transform;
                Agua2.transform.localPosition = new Vector3(0f, -1.4f, -12.07f);
            }
            Destroy(Agua3);
        }
    }

    /// <summary>
    /// unionAguas5 stops duplicates. Every place that destroys Agua2 clears it, which allows a new
    /// union later.
    /// </summary>
    void doProcessUnionAguas5()
    {
        if (!unionAguas5)
        {
            Agua2 = Instantiate(prefabUnionEsfera, new Vector3(0f, -2.4f, 0f), Quaternion.Euler(0f, 0f, 0f));
            Agua2.transform.parent = this.transform;
            Agua2.transform.localPosition = new Vector3(0f, -2.4f, 0f);
            unionAguas5 = true;
        }
    }

    void doProcessPlanosFin()
    {
        // Any tag other than color1 to color3 falls through to the colour-4 material; an unknown
        // tag instead leaves the colour number unchanged.
        if (tagcolor == "color1")
        {
            prefabFin.GetComponent<Renderer>().material = materialColor1_1;
        }
        else
        {
            if (tagcolor == "color2")
            {
                prefabFin.GetComponent<Renderer>().material = materialColor2_1;
            }
            else
            {
                if (tagcolor == "color3")
                {
                    prefabFin.GetComponent<Renderer>().material = materialColor3_1;
                }
                else
                {
                    prefabFin.GetComponent<Renderer>().material = materialColor4_1;
                }
            }
        }
        // The end piece sits 10 units out on the source side with a roll of -90; its yaw follows
        // the same order as the union pieces.
        if (origen == 1)
        {
            Agua3 = Instantiate(prefabFin, new Vector3(-10f, -0.75f, 0f), Quaternion.Euler(0f, 0f, -90f));
            Agua3.transform.parent = this.transform;
            Agua3.transform.localPosition = new Vector3(-10f, -0.75f, 0f);
        }

        if (origen == 2)
        {
            Agua3 = Instantiate(prefabFin, new Vector3(0f, -0.75f, 10f), Quaternion.Euler(0f, -90f, -90f));
            Agua3.transform.parent = this.transform;
            Agua3.transform.localPosition = new Vector3(0f, -0.75f, 10f);
        }
        if (origen == 3)
        {
            Agua3 = Instantiate(prefabFin, new Vector3(10f, -0.75f, 0f), Quaternion.Euler(0f, 180f, -90f));
            Agua3.transform.parent = this.transform;
            Agua3.transform.localPosition = new Vector3(10f, -0.75f, 0f);
        }
        if (origen == 4)
        {
            Agua3 = Instantiate(prefabFin, new Vector3(0f, -0.75f, -10f), Quaternion.Euler(0f, 90f, -90f));
            Agua3.transform.parent = this.transform;
            Agua3.transform.localPosition = new Vector3(0f, -0.75f, -10f);
        }
    }

    /// <summary>
    /// Sets checkCollision5 true only when the sphere around this position finds two or more
    /// colliders on mascaraObjeto. Example: one object present gives Length 1, so the result is
    /// false.
    /// </summary>
    void doCheckCollision5()
    {
        checkCollision5 = false;
        vector2 = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
        Collider[] hitColliders = Physics.OverlapSphere(vector2, sphereRadius, mascaraObjeto);
        if (hitColliders.Length > 1)
        {
            checkCollision5 = true;           
        }
    }

}
