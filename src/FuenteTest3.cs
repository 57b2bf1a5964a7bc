/*
 * Drives the water effects of one board piece. When an object on the "Objeto" layer whose tag
 * colour passes the piece's filter enters its trigger, the piece records itself as the water
 * source in a shared AguasControl3 and spawns colour-specific water prefabs as children. Timed
 * Invoke calls then tint and scroll the flow planes, light the outlet spheres and start the
 * cascades. A second colour reaching an already filled network adds a union prefab instead.
 * Leaving the trigger, or the tracked object being switched off, tears the spawned pieces down,
 * updates the static fountain counters in ControladorJuego and hands the source role back to
 * AguasControl3.
 */
using System;
using UnityEngine;

public class FuenteTest3 : MonoBehaviour
{
    public bool activateDebug;
    /// <summary>
    /// Name of the last accepted object, written on enter and exit.
    /// </summary>
    public string nombreObjeto;
    public string proceso;

    public bool activeObject;
    /// <summary>
    /// Colour filter for pieces with tipoPieza of 2 or more: 0 lets every colour through, and 1 to
    /// 4 let in only objects whose tag decodes to that number.
    /// </summary>
    public int colorCubeta;
    /// <summary>
    /// Number decoded from the tag of the object being checked. Tags other than color1 to color4
    /// leave the previous value in place, so the filter then reuses the last decoded colour.
    /// </summary>
    private int colorCubeta1;
    /// <summary>
    /// Side the water comes from. Values 1 to 4 select rotations of 0, 90, 180 and -90 degrees
    /// around Y and the matching plane. Values 5 and 6 use a separate offset and scale, and 5 also
    /// tracks up to two objects at once.
    /// </summary>
    public int origen;
    public int direccion;

    /// <summary>
    /// Cascade objects, one per outlet 1 to 4. doActivarCascada switches them on and doExit
    /// switches them off when the matching esfN flag is set.
    /// </summary>
    public GameObject  Cascada1;
    public GameObject  Cascada2;
    public GameObject  Cascada3;
    public GameObject  Cascada4;

    /// <summary>
    /// Outlet spheres. esfera6 has no cascade and is lit whatever the origen.
    /// </summary>
    public GameObject esfera1;
    public GameObject esfera2;
    public GameObject esfera3;
    public GameObject esfera4;
    public GameObject esfera6;

    public GameObject esferaCascada1;
    public GameObject esferaCascada2;
    public GameObject esferaCascada3;
    public GameObject esferaCascada4;


    public float espera0;
    /// <summary>
    /// espera delays doActivarEsfera after an enter. espera1 delays doInstanciarAgua1 for origins 1
    /// to 4, and espera2 delays it for origin 5.
    /// </summary>
    public float espera;
    public float espera1;
    public float espera2;


  /// <summary>
  /// Set true on every enter and false on every exit, so the cascades start only if no exit
  /// happened between the enter and the delayed doActivarEsfera.
  /// </summary>
  public bool activar = true;
    /// <summary>
    /// When false, no water prefabs are spawned or destroyed, though spheres and shared state are
    /// still handled.
    /// </summary>
    public bool activarFuente = true;
    public GameObject plano1;
    public GameObject plano2;
    public GameObject plano3;
    public GameObject plano4;
    public GameObject planoCentro;
    public GameObject planoCentro1;
    /// <summary>
    /// Flow direction codes for the side planes. Planes 1 and 3 read 1 or 5, and planes 2 and 4
    /// read 3 or 7. A 0 on a plane next to the origin side makes doInstanciarAgua add an extra side
    /// piece. dirPlanoCentro 1 to 8 picks the centre plane and its rotation: odd values use
    /// planoCentro and even values use planoCentro1.
    /// </summary>
    public int dirPlano1;
    public int dirPlano2;
    public int dirPlano3;
    public int dirPlano4;
    public int dirPlanoCentro;
    /// <summary>
    /// While a planoCas object is active, doTratarDirecciones leaves the matching side plane
    /// switched off.
    /// </summary>
    public GameObject planoCas1;
    public GameObject planoCas2;
    public GameObject planoCas3;
    public GameObject planoCas4;
    
    /// <summary>
    /// Spawned instances owned by this piece: Agua1 the inflow, Agua2 a union, Agua3 an end plane,
    /// Agua4 the downstream drop, Agua5 and Agua6 side pieces, Agua7 the small fountain and Agua8
    /// the big fountain. Assigning a new instance drops the reference to the old one, which this
    /// class then no longer destroys.
    /// </summary>
    GameObject Agua1;
    GameObject Agua2;
    GameObject Agua3;
    GameObject Agua4;
    GameObject Agua5;
    GameObject Agua6;
    GameObject Agua7;
    GameObject Agua8;
    /// <summary>
    /// Object carrying the shared AguasControl3. It must be assigned before Awake runs.
    /// </summary>
    public GameObject Aguas;
    /// <summary>
    /// Colour variants for colour codes 1 to 4. doProcessEnter copies one set into the private
    /// prefab slots below.
    /// </summary>
    public GameObject prefabAgua1;
    public GameObject prefabAgua2;
    public GameObject prefabAgua3;
    public GameObject prefabAgua4;
    public GameObject prefabAguaB1;
    public GameObject prefabAguaB2;
    public GameObject prefabAguaB3;
    public GameObject prefabAguaB4;
    public GameObject prefabAguaCAzul;
    public GameObject prefabAguaCVerde;
    public GameObject prefabAguaCZ;
    public GameObject prefabAguaCRo;
    public GameObject prefabAguaDAzul;
    public GameObject prefabAguaDVerde;
    public GameObject prefabAguaDZ;
    public GameObject prefabAguaDRo;
    public GameObject prefabChorroAzul;
    public GameObject prefabChorroVerde;
    public GameObject prefabChorroZ;
    public GameObject prefabChorroRo;
    public GameObject prefabBigAzul;
    public GameObject prefabBigVerde;
    public GameObject prefabBigZ;
    public GameObject prefabBigRo;
    

    /// <summary>
    /// Union prefabs are chosen by the colour already in the network. prefabUnionEsfera is the
    /// single sphere union used for origin 5.
    /// </summary>
    public GameObject prefabUnion1;
    public GameObject prefabUnion2;
    public GameObject prefabUnion3;
    public GameObject prefabUnion4;
    public GameObject prefabUnionEsfera;

    /// <summary>
    /// Prefabs selected for the current colour. They keep their previous value when a tag outside
    /// color1 to color4 arrives.
    /// </summary>
    GameObject prefabAgua;
    GameObject prefabAguaB;
    GameObject prefabAguaC;
    GameObject prefabAguaD;
    GameObject prefabFuente;
    GameObject prefabFuenteBig;
    GameObject prefabUnion;
    /// <summary>
    /// Its material is assigned from tagcolor in doProcessPlanosFin just before each copy is made.
    /// </summary>
    public GameObject prefabFin;

    /// <summary>
    /// True from doProcessEnter until doExit runs while this piece is the source.
    /// </summary>
    public bool ontrigger;
    /// <summary>
    /// Which outlets this piece has. They decide which spheres, cascades and planes are switched on
    /// and off.
    /// </summary>
    public bool esf1;
    public bool esf2;
    public bool esf3;
    public bool esf4;
    public bool esf6;


    /// <summary>
    /// Piece kind. Values of 2 and above use the colour filter and call doInstanciarFuente. Values
    /// 3 to 5 add a small fountain and sound, 4 and 6 add a big fountain, and every kind except 2
    /// counts toward numFuentesSon.
    /// </summary>
    public int tipoPieza;
    public bool esf1Activada;
    public bool esf2Activada;
    public bool esf3Activada;
    public bool esf4Activada;
    public bool esf6Activada;
    public string tagName;
    /// <summary>
    /// Colour code 1 to 4 decoded from tagcolor in doProcessEnter. It is 0 until first set, and 0
    /// matches no prefab branch.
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
    /// Shared controller read and written by every piece. hayOrigen holds the origen of the current
    /// source: 0 makes the next accepted enter become the source, and 9 is written on release.
    /// hayColor holds the source's tag, and llenadoTerminado is set once spheres have been lit.
    /// </summary>
    AguasControl3 agscr;
    /// <summary>
    /// Radius of the overlap sphere used by doCheckCollision5.
    /// </summary>
    private float sphereRadius = 0.4f;




    /// <summary>
    /// True while an accepted object is inside. Every delayed step checks it, so an exit before the
    /// delay stops the chain.
    /// </summary>
    public bool triggered;
    /// <summary>
    /// Object currently tracked. For origin 5 only the first of two objects is stored.
    /// </summary>
    public GameObject otherObject;
    public GameObject otherObject1;
    /// <summary>
    /// Layers counted by doCheckCollision5.
    /// </summary>
    public LayerMask mascaraObjeto;

    /// <summary>
    /// The caller must set this before calling doReceivefromAguas.
    /// </summary>
    public string tagReceived;
    public string tagcolor;

    Vector3 vector2;
    String colorAChequear;

    /// <summary>
    /// Result of the last doCheckCollision5.
    /// </summary>
    private bool checkCollision5;
    /// <summary>
    /// Objects counted on an origin-5 piece: 0 none, 1 one, and 2 once a second object has arrived.
    /// </summary>
    public int numOrigen5;
    /// <summary>
    /// Limits doProcessUnionAguas5 to one union sphere until the flag is cleared.
    /// </summary>
    private bool unionAguas5;
   

    /// <summary>
    /// Frame counter for the periodic origin-5 check in Update.
    /// </summary>
    int contador;
    /// <summary>
    /// Set when doInstanciarAgua starts a chain and cleared once doInstanciarAgua1 has spawned
    /// Agua4, so the drop is created once per enter.
    /// </summary>
    public bool creaAgua;
    /// <summary>
    /// Result of the colour filter for the current event.
    /// </summary>
    private bool dejarpasar;
    private AudioManager audioManager;

    /// <summary>
    /// Name passed to AudioManager to play and stop the fountain sound.
    /// </summary>
    private string SonidoFuente = "SonidoFuente";

    private void Awake()
    {
        // Fetching the controller in Awake makes it available before Start and before any trigger
        // callback.
        agscr = Aguas.GetComponent<AguasControl3>();
    }

    void Start()
    {
        // Read in Start rather than Awake, so the Awake methods elsewhere have already run.
        audioManager = AudioManager.instance;

        creaAgua = false;
        numOrigen5 = 0;
        contador = 0;
    }
    void Update()
    {
      
      
        if (triggered)
        {
          
            // Handles the tracked object being switched off while still inside by clearing the
            // piece through doExit.
            if (otherObject != null && !otherObject.activeSelf)
            {
                

                if (triggered)
                {
                   
                    doExit();
                }
                triggered = false;
                otherObject = null;
            }
          

            // Origin 5 with two objects runs an overlap test about once every 102 frames: contador
            // counts from 0 up to 101, and the check fires on the frame after that. If both
            // objects are no longer present, the union sphere is removed and the count drops back
            // to one.
            if (agscr.hayOrigen == 5 && origen == 5 && numOrigen5 == 2)
            {

                if (contador>100)
                {
                    contador = 0;
                    doCheckCollision5();
                    if (!checkCollision5) { Destroy(Agua2); unionAguas5 = false; numOrigen5 = 1; }
                }
                else { contador++; }

            }
        }

        
    }



    /// <summary>
    /// Accepts objects on the "Objeto" layer that pass the colour filter. If no source exists yet
    /// (hayOrigen 0), this piece becomes the source through doProcessEnter. Otherwise only a
    /// different colour triggers a union: immediately if filling is finished, or 1.5 seconds later
    /// through Invoke. Same-colour arrivals change nothing further.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
      
        activar = true;
       
        dejarpasar = false;
        if (tipoPieza >= 2)
        {
            tagcolor = other.gameObject.tag;
            // Example: with colorCubeta 3, tag color3 gives colorCubeta1 3 and lets the object in,
            // while tag color1 blocks it.
            if (tagcolor == "color1") { colorCubeta1 = 1; }
            if (tagcolor == "color2") { colorCubeta1 = 2; }
            if (tagcolor == "color3") { colorCubeta1 = 3; }
            if (tagcolor == "color4") { colorCubeta1 = 4; }

            if (colorCubeta == colorCubeta1 || colorCubeta == 0)
            {
                dejarpasar = true;

            }
        }
        else { dejarpasar = true; }
        // NameToLayer looks the layer up by name on each call. If no layer is called "Objeto", it
        // returns -1, which no object's layer equals.
        if (dejarpasar && other.gameObject.layer == LayerMask.NameToLayer ("Objeto"))
        {
           
            triggered = true;
            if (origen == 5)
            {
                // The first object becomes the tracked one. A second raises numOrigen5 to 2 and
                // leaves otherObject alone, which enables the check in Update.
                if (otherObject == null) { otherObject = other.gameObject; nombreObjeto = other.gameObject.name; numOrigen5 = 1; }
                else { numOrigen5 = 2; }

            }
            else
            {
                // Other origins always track the newest accepted object.
                otherObject = other.gameObject;
                nombreObjeto = other.gameObject.name;
            }
         
            tagcolor = other.gameObject.tag;
            // llenadoTerminado is reset before processing, so a union request arriving before
            // doActivarEsfera runs is delayed.
            if (agscr.hayOrigen == 0) { agscr.llenadoTerminado = false; doProcessEnter(); }
          
            else
            {
                if (agscr.hayColor != tagcolor)
                {

                    if (agscr.llenadoTerminado)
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
                        if (origen == 5)
                        {
                            // Invoke names the method as a string, so renaming
                            // doProcessUnionAguas5 or doProcessUnionAguas requires updating these
                            // strings.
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
    }



    /// <summary>
    /// The colour filter of OnTriggerEnter is run again for the leaving object, so an exit only
    /// cleans up after an object that was allowed in, whatever entered last.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        // Cleared for every exit, even of a rejected object. A pending doActivarEsfera then still
        // lights spheres but skips the cascades.
        activar = false;
        
        dejarpasar = true;
        if (tipoPieza >= 2)
        {
            if (other.gameObject.tag == "color1") { colorCubeta1 = 1; }
            if (other.gameObject.tag == "color2") { colorCubeta1 = 2; }
            if (other.gameObject.tag == "color3") { colorCubeta1 = 3; }
            if (other.gameObject.tag == "color4") { colorCubeta1 = 4; }
            // Unlike the enter path this starts as true, so for pieces below tipoPieza 2 every
            // object on the layer counts.
            dejarpasar = colorCubeta == colorCubeta1 || colorCubeta == 0;
        }
        if (dejarpasar && other.gameObject.layer == LayerMask.NameToLayer("Objeto"))
        {
            nombreObjeto = other.gameObject.name;
            if (origen == 5)
            {
                // For origin 5 only the tracked first object ends the state. The second object
                // leaving changes nothing here and is caught by the periodic check in Update.
                if (otherObject == other.gameObject)
                {
                    triggered = false;

                    doExit();
                    otherObject = null;
                }

            }
            else
            {
                // Any accepted object leaving clears the piece, whichever object was tracked.
                triggered = false;
                doExit();
            }
        }

    }



    /// <summary>
    /// Feeds this piece from tagReceived instead of from a trigger. It applies the same colour
    /// filter and, if that passes, runs doProcessEnter to make this piece the source. For origin 5
    /// it first uses the overlap test to decide whether two objects are present, then adds or
    /// removes the union sphere. A rejected colour only forgets otherObject.
    /// </summary>
    public void doReceivefromAguas()
    {
        tagcolor = tagReceived;
        proceso = "Enter Aguas";
        dejarpasar = false;
        if (tipoPieza >= 2)
        {
            if (tagcolor == "color1") { colorCubeta1 = 1; }
            if (tagcolor == "color2") { colorCubeta1 = 2; }
            if (tagcolor == "color3") { colorCubeta1 = 3; }
            if (tagcolor == "color4") { colorCubeta1 = 4; }

            if (colorCubeta == colorCubeta1 || colorCubeta == 0)
            {
                dejarpasar = true;

            }
        }
        else { dejarpasar = true; }
        if (dejarpasar)
        {
            if (origen == 5)
            {
                doCheckCollision5();
                if (checkCollision5)
                {
                    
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

            doProcessEnter();
        }
        else
        {
            // With otherObject cleared, Update no longer watches for that object being switched
            // off.
            otherObject = null;

        }
    }
    /// <summary>
    /// Makes this piece the source in the shared controller, selects the prefab set for the colour
    /// and starts the timed chain. doInstanciarAgua spawns the inflow and schedules
    /// doInstanciarAgua1, doInstanciarFuente adds fountains for tipoPieza 2 and up, and
    /// doActivarEsfera follows after espera seconds.
    /// </summary>
    public void doProcessEnter()
    {

        creaAgua = false;
        agscr.hayOrigen = origen;
        agscr.hayColor = tagcolor;
        triggered = true;
        // Origin 5 keeps its union sphere in Agua2, while other origins drop any previous union
        // here.
        if (origen != 5) { if (Agua2 != null) { Destroy(Agua2); } }
        ontrigger = true;

        if (tagcolor == "color1") { color = 1; }
        if (tagcolor == "color2") { color = 2; }
        if (tagcolor == "color3") { color = 3; }
        if (tagcolor == "color4") { color = 4; }
        if (activarFuente)
        {
            // Example: tag color2 gives color 2, which selects prefabAgua2, prefabAguaB2,
            // prefabAguaCVerde and prefabAguaDVerde, plus prefabChorroVerde when tipoPieza is 3 or
            // more.
            if (color == 1) { prefabAgua = prefabAgua1; prefabAguaB = prefabAguaB1; prefabAguaC = prefabAguaCAzul; prefabAguaD = prefabAguaDAzul; if (tipoPieza >= 3) { prefabFuente = prefabChorroAzul; } }
            if (color == 2) { prefabAgua = prefabAgua2; prefabAguaB = prefabAguaB2; prefabAguaC = prefabAguaCVerde; prefabAguaD = prefabAguaDVerde; if (tipoPieza >= 3) { prefabFuente = prefabChorroVerde; } }
            if (color == 3) { prefabAgua = prefabAgua3; prefabAguaB = prefabAguaB3; prefabAguaC = prefabAguaCZ; prefabAguaD = prefabAguaDZ; if (tipoPieza >= 3) { prefabFuente = prefabChorroZ; } }
            if (color == 4) { prefabAgua = prefabAgua4; prefabAguaB = prefabAguaB4; prefabAguaC = prefabAguaCRo; prefabAguaD = prefabAguaDRo; if (tipoPieza >= 3) { prefabFuente = prefabChorroRo; } }

            doInstanciarAgua();

            if (tipoPieza >= 2) { doInstanciarFuente(); }
            
        }


        // doActivarEsfera and doActivarCascada copy tagName onto the spheres.
        tagName = tagcolor;

        Invoke("doActivarEsfera", espera);
    }

    /// <summary>
    /// If this piece is the current source, removes all spawned water except Agua3, hides planes,
    /// spheres and cascades, and lowers the fountain counters. It stops the sound when no sounding
    /// fountains remain and releases the source. Otherwise only the union, drop, side pieces and
    /// fountains are destroyed, leaving the inflow and planes.
    /// </summary>
    void doExit()
    {
       
        creaAgua = false;
        // Cleared in both branches, so later union requests are delayed until spheres are lit
        // again.
        agscr.llenadoTerminado = false;
        if (agscr.hayOrigen == origen)
        {
            if (activarFuente)
            {
                Destroy(Agua1);

                Destroy(Agua2);

                
                Destroy(Agua4);
                Destroy(Agua5);
                Destroy(Agua6);
                Destroy(Agua7);
                Destroy(Agua8);
                
                unionAguas5 = false;
                plano1.SetActive(false);
                plano2.SetActive(false);
                plano3.SetActive(false);
                plano4.SetActive(false);
                planoCentro.SetActive(false);
                planoCentro1.SetActive(false);

             
                // Mirrors the increments in doInstanciarFuente: numFuentes changes for every
                // tipoPieza of 2 or more, and numFuentesSon for all kinds but 2.
                if (ControladorJuego.chequearFuentes && tipoPieza >= 2)
                {

                    if (tipoPieza != 2) { ControladorJuego.numFuentesSon--; }
                    ControladorJuego.numFuentes--;

                }

                // Checked outside the chequearFuentes branch, so the sound stops whenever the
                // count is at or below 0.
                if (ControladorJuego.numFuentesSon<=0)
                {
                    audioManager.StopSound(SonidoFuente);
                }
         


            }
            ontrigger = false;
            if (esf1)
            {
                esfera1.SetActive(false); esferaCascada1.SetActive(false); Cascada1.SetActive(false); planoCas1.SetActive(false);

            }
            if (esf2)
            {
                esfera2.SetActive(false); esferaCascada2.SetActive(false); Cascada2.SetActive(false); planoCas2.SetActive(false);
            }
            if (esf3)
            {
                esfera3.SetActive(false); esferaCascada3.SetActive(false); Cascada3.SetActive(false); planoCas3.SetActive(false);

            }
            if (esf4)
            {
                esfera4.SetActive(false); esferaCascada4.SetActive(false); Cascada4.SetActive(false); planoCas4.SetActive(false);
            }
            if (esf6) { esfera6.SetActive(false); }


            // hayOrigen is set to 9 before doBuscarOrigen runs in AguasControl3.
            agscr.hayOrigen = 9; agscr.doBuscarOrigen();


        }
        else
        {
            if (activarFuente)
            {
                Destroy(Agua2);
                Destroy(Agua4);
                Destroy(Agua5);
                Destroy(Agua6);
                Destroy(Agua7);
                Destroy(Agua8);
                unionAguas5 = false;

            }
        }


    }

    /// <summary>
    /// Runs espera seconds after doProcessEnter, but only while the object is still inside. It
    /// marks filling as finished and lights esfera6 plus the outlet spheres on the origen's axis: 1
    /// and 3 for origins 1, 3 and 5, or 2 and 4 for origins 2 and 4. Each sphere is tagged with the
    /// colour. The other pair follows 0.1 seconds later, and cascades start only if no exit came
    /// since the enter.
    /// </summary>
    void doActivarEsfera()
    {
        if(triggered)
        {
            
                agscr.llenadoTerminado = true;
                // This local counts the spheres lit in this call and hides the field of the same
                // name.
                int contador = 0;
                if (origen == 1 || origen == 3 || origen == 5)
                {
                    if (esf1) { esfera1.gameObject.tag = tagName; esfera1.SetActive(true); esf1Activada = true; contador++; }
                    if (esf3) { esfera3.gameObject.tag = tagName; esfera3.SetActive(true); esf3Activada = true; contador++; }
                }
                if (origen == 2 || origen == 4)
                {
                    if (esf2) { esfera2.gameObject.tag = tagName; esfera2.SetActive(true); esf2Activada = true; contador++; }
                    if (esf4) { esfera4.gameObject.tag = tagName; esfera4.SetActive(true); esf4Activada = true; contador++; }
                }
                if (esf6) { esfera6.gameObject.tag = tagName; esfera6.SetActive(true); esf6Activada = true; contador++; }

                
                
                    Invoke("doActivarEsfera0", 0.1f);
                
                if (activar)
                {
                    doActivarCascada();
                }
            
           
        }
    }
    /// <summary>
    /// Lights the perpendicular pair of spheres 0.1 seconds after doActivarEsfera. The increments
    /// here change the field contador, which Update also uses as its origin-5 frame counter.
    /// </summary>
    void doActivarEsfera0()
    {
        if (triggered) { 
        if (origen == 1 || origen == 3 || origen == 5)
            {
                if (esf2) { esfera2.gameObject.tag = tagName;  esfera2.SetActive(true); esf2Activada = true; contador++; }
                if (esf4) { esfera4.gameObject.tag = tagName;  esfera4.SetActive(true); esf4Activada = true; contador++; }
            }
        if (origen == 2 || origen == 4)
            {
                if (esf1) { esfera1.gameObject.tag = tagName;  esfera1.SetActive(true); esf1Activada = true; contador++; }
                if (esf3) { esfera3.gameObject.tag = tagName;  esfera3.SetActive(true); esf3Activada = true; contador++; }
            }
        }
    }
    /// <summary>
    /// Spawns the inflow Agua1 as a child placed 1.22 up and turned toward the origin side, then
    /// schedules doInstanciarAgua1. Side pieces Agua5 and Agua6 are added where the two
    /// neighbouring planes have direction 0: planes 2 and 4 for origin 1, 3 and 1 for origin 2, 4
    /// and 2 for origin 3, and 1 and 3 for origin 4.
    /// </summary>
    void doInstanciarAgua()
    {
        if (origen == 1)
        {

         
          
           
            // localPosition replaces the world position given to Instantiate once the object is
            // parented. The rotation passed in is a world rotation, which parenting keeps.
            Agua1 = Instantiate(prefabAgua, new Vector3(0f, 1.22f, 0f), Quaternion.Euler(0f, 0f, 0f));
            Agua1.transform.parent = gameObject.transform;
            Agua1.transform.localPosition = new Vector3(0, 1.22f, 0);
            if (dirPlano2 == 0)
            {
                Agua5 = Instantiate(prefabAguaC, new Vector3(0f, 1.22f, 0f), Quaternion.Euler(0f, 0f, 0f));
                Agua5.transform.parent = gameObject.transform;
                Agua5.transform.localPosition = new Vector3(0, 1.22f, 0);
            }
            if (dirPlano4 == 0)
            {
                Agua6 = Instantiate(prefabAguaD, new Vector3(0f, 1.22f, 0f), Quaternion.Euler(0f, 0f, 0f));
                Agua6.transform.parent = gameObject.transform;
                Agua6.transform.localPosition = new Vector3(0, 1.22f, 0);
            }

            creaAgua = true;
            Invoke("doInstanciarAgua1", espera1);
        }

        if (origen == 2)
        {
           
            Agua1 = Instantiate(prefabAgua, new Vector3(0f, 1.22f, 0f), Quaternion.Euler(0f, 90f, 0f));
            Agua1.transform.parent = gameObject.transform;
            Agua1.transform.localPosition = new Vector3(0, 1.22f, 0);

            if (dirPlano3 == 0)
            {
                Agua5 = Instantiate(prefabAguaC, new Vector3(0f, 1.22f, 0f), Quaternion.Euler(0f, 90f, 0f));
                Agua5.transform.parent = gameObject.transform;
                Agua5.transform.localPosition = new Vector3(0, 1.22f, 0);
            }
            if (dirPlano1 == 0)
            {
                Agua6 = Instantiate(prefabAguaD, new Vector3(0f, 1.22f, 0f), Quaternion.Euler(0f, 90f, 0f));
                Agua6.transform.parent = gameObject.transform;
                Agua6.transform.localPosition = new Vector3(0, 1.22f, 0);
            }

            creaAgua = true;
            Invoke("doInstanciarAgua1", espera1);
        }
        if (origen == 3)
        {

            
            Agua1 = Instantiate(prefabAgua, new Vector3(0f, 1.22f, 0f), Quaternion.Euler(0f, 180f, 0f));
            Agua1.transform.parent = gameObject.transform;
            Agua1.transform.localPosition = new Vector3(0, 1.22f, 0);

            if (dirPlano4 == 0)
            {
                Agua5 = Instantiate(prefabAguaC, new Vector3(0f, 1.22f, 0f), Quaternion.Euler(0f, 180f, 0f));
                Agua5.transform.parent = gameObject.transform;
                Agua5.transform.localPosition = new Vector3(0, 1.22f, 0);
            }
            if (dirPlano2 == 0)
            {
                Agua6 = Instantiate(prefabAguaD, new Vector3(0f, 1.22f, 0f), Quaternion.Euler(0f, 180f, 0f));
                Agua6.transform.parent = gameObject.transform;
                Agua6.transform.localPosition = new Vector3(0, 1.22f, 0);
            }
            creaAgua = true;
            Invoke("doInstanciarAgua1", espera1);
        }
        if (origen == 4)
        {

           
            Agua1 = Instantiate(prefabAgua, new Vector3(0f, 1.22f, 0f), Quaternion.Euler(0f, -90f, 0f));
            Agua1.transform.parent = gameObject.transform;
            Agua1.transform.localPosition = new Vector3(0, 1.22f, 0);

            if (dirPlano1 == 0)
            {
                Agua5 = Instantiate(prefabAguaC, new Vector3(0f, 1.22f, 0f), Quaternion.Euler(0f, -90f, 0f));
                Agua5.transform.parent = gameObject.transform;
                Agua5.transform.localPosition = new Vector3(0, 1.22f, 0);
            }
            if (dirPlano3 == 0)
            {
                Agua6 = Instantiate(prefabAguaD, new Vector3(0f, 1.22f, 0f), Quaternion.Euler(0f, -90f, 0f));
                Agua6.transform.parent = gameObject.transform;
                Agua6.transform.localPosition = new Vector3(0, 1.22f, 0);
            }

            creaAgua = true;
            Invoke("doInstanciarAgua1", espera1);
        }
        if (origen == 5)
        {
            // Origin 5 uses its own offset and scale and waits espera2 instead of espera1.
            Agua1 = Instantiate(prefabAgua, new Vector3(8.64f, -1.35f, 0f), Quaternion.Euler(0f, -90f, 0f));
            Agua1.transform.parent = gameObject.transform;
            Agua1.transform.localPosition = new Vector3(8.64f, -1.35f, 0);
            Agua1.transform.localScale = new Vector3(2.31f, 2.1f, 1.5f);
            creaAgua = true;
            Invoke("doInstanciarAgua1", espera2);
        }
        if (origen == 6)
        {
            // Origin 6 spawns only the inflow, without setting creaAgua and without a follow-up
            // call.
            Agua1 = Instantiate(prefabAgua, new Vector3(8.64f, -1.35f, 0f), Quaternion.Euler(0f, -90f, 0f));
            Agua1.transform.parent = gameObject.transform;
            Agua1.transform.localPosition = new Vector3(8.64f, -1.35f, 0);
            Agua1.transform.localScale = new Vector3(2.31f, 2.1f, 1.5f);
            

        }

    }

    /// <summary>
    /// For tipoPieza 3 to 5, places the small fountain in one of four corners picked from dirPlano1
    /// and dirPlano2. tipoPieza 4 adds a big fountain at (10, -2, -10), and 6 adds one at the
    /// centre, 2 below. It plays the fountain sound for 3 to 5 when UIManagerScript.sonidoFuen is 1
    /// and raises the counters that doExit lowers.
    /// </summary>
    void doInstanciarFuente()
    {
        if (tipoPieza <= 5 && tipoPieza >= 3)
        {
            float alto = 1.06f; float rotar = 0f; float posX = 0f, posZ = 0f;

            // Example: dirPlano1 1 and dirPlano2 1 give (-4, 1.06, 4) turned 111 degrees.
            // dirPlano1 1 with any other dirPlano2 gives (-4, 1.06, -4) at 15 degrees, and any
            // other dirPlano1 moves the fountain to the +4 X side.
            if (dirPlano1 == 1)
            {
                if (dirPlano2 == 1) { posX = -4f; posZ = 4f; rotar = 111f; }
                else { posX = -4f; posZ = -4f; rotar = 15f; }
            }
            else
            {
                if (dirPlano2 == 1) { posX = 4f; posZ = 4f; rotar = -160; }
                else
                {

                    posX = 4f; posZ = -4f; rotar = -68f;

                }

            }


            Agua7 = Instantiate(prefabFuente, new Vector3(posX, alto, posZ), Quaternion.Euler(0f, rotar, 0f));
            Agua7.transform.parent = gameObject.transform;
            Agua7.transform.localPosition = new Vector3(posX, alto, posZ);


        }
        if (tipoPieza == 4)
        {
            float altoFuente1 = -2f, rotarFuente1 = 0f, posXFuente1 = 10f, posZFuente1 = -10f;
            // A color of 0 matches no branch and leaves prefabFuenteBig as it was.
            if (color == 1) { prefabFuenteBig = prefabBigAzul; }
            if (color == 2) { prefabFuenteBig = prefabBigVerde; }
            if (color == 3) { prefabFuenteBig = prefabBigZ; }
            if (color == 4) { prefabFuenteBig = prefabBigRo; }

            Agua8 = Instantiate(prefabFuenteBig, new Vector3(posXFuente1, altoFuente1, posZFuente1), Quaternion.Euler(0f, rotarFuente1, 0f));
            Agua8.transform.parent = gameObject.transform;
            Agua8.transform.localPosition = new Vector3(posXFuente1, altoFuente1, posZFuente1);
        }
        if (tipoPieza == 6)
        {
            float alto1 = -2f, rotar1 = 0f, posX1 = 0f, posZ1 = 0f;

            if (color == 1) { prefabFuenteBig = prefabBigAzul; }
            if (color == 2) { prefabFuenteBig = prefabBigVerde; }
            if (color == 3) { prefabFuenteBig = prefabBigZ; }
            if (color == 4) { prefabFuenteBig = prefabBigRo; }
            Agua8 = Instantiate(prefabFuenteBig, new Vector3(posX1, alto1, posZ1), Quaternion.Euler(0f, rotar1, 0f));
            Agua8.transform.parent = gameObject.transform;
            Agua8.transform.localPosition = new Vector3(posX1, alto1, posZ1);

        }
        if (tipoPieza <= 5 && tipoPieza > 2)
        {
            if (UIManagerScript.sonidoFuen == 1)
            {
                audioManager.PlaySound(SonidoFuente);
            }

            
        }
        if (ControladorJuego.chequearFuentes)
        {



            if (tipoPieza != 2) { ControladorJuego.numFuentesSon++; }
            ControladorJuego.numFuentes++;

        }
       
    }

    /// <summary>
    /// Paints all four side planes with the colour's _1 material. For origins other than 5 and 6 it
    /// also paints, with the _C material, the centre plane that doTratarDirecciones will show:
    /// planoCentro for odd dirPlanoCentro values and planoCentro1 for all others.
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
            if (dirPlanoCentro == 1 || dirPlanoCentro == 3 || dirPlanoCentro == 5 || dirPlanoCentro == 7)
            {
                if (color == 1) { planoCentro.GetComponent<Renderer>().material = materialColor1_C; }

                if (color == 2) { planoCentro.GetComponent<Renderer>().material = materialColor2_C; }

                if (color == 3) { planoCentro.GetComponent<Renderer>().material = materialColor3_C; }

                if (color == 4) { planoCentro.GetComponent<Renderer>().material = materialColor4_C; }
            }
            else
            {
                if (color == 1) { planoCentro1.GetComponent<Renderer>().material = materialColor1_C; }

                if (color == 2) { planoCentro1.GetComponent<Renderer>().material = materialColor2_C; }

                if (color == 3) { planoCentro1.GetComponent<Renderer>().material = materialColor3_C; }

                if (color == 4) { planoCentro1.GetComponent<Renderer>().material = materialColor4_C; }
            }
        }
    }

    /// <summary>
    /// Sets up scrolling on each plane the water passes, but only while the object is still inside.
    /// A side plane is configured when its outlet exists or it is the origin side, and is shown
    /// unless its planoCas is active. For origins 1 to 4 the centre plane chosen by dirPlanoCentro
    /// is then rotated and shown, and the inflow Agua1 is destroyed.
    /// </summary>
    void doTratarDirecciones()
    {
        if (triggered)
        {
            float scrollSpeed = 0.8f;
            // Example: origin 1 with dirPlano1 5 gives offset 0.5 and a 180 degree world rotation
            // on plane 1. Codes other than the two tested leave the offset and rotation as they
            // were.
            if (esf1 | origen == 1)
            {
                scrollTest1 scrlt1 = plano1.GetComponent<scrollTest1>();
                scrlt1.scrollSpeed_X = scrollSpeed;
                scrlt1.scrollSpeed_Y = 0.0f;
                if (dirPlano1 == 1)
                {
                    scrlt1.offsetInicialX = 0.0f;
                    scrlt1.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                }
                if (dirPlano1 == 5)
                {
                    scrlt1.offsetInicialX = 0.5f;
                    scrlt1.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                }
                if (planoCas1.activeSelf != true) { plano1.SetActive(true); }
            }
            if (esf2 | origen == 2)
            {
                scrollTest1 scrlt2 = plano2.GetComponent<scrollTest1>();
                scrlt2.scrollSpeed_X = scrollSpeed;
                scrlt2.scrollSpeed_Y = 0.0f;
                if (dirPlano2 == 3)
                {
                    scrlt2.offsetInicialX = 0.0f;
                    scrlt2.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
                }
                if (dirPlano2 == 7)
                {
                    scrlt2.offsetInicialX = 0.5f;
                    scrlt2.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
                }
                if (planoCas2.activeSelf != true) { plano2.SetActive(true); }
            }
            if (esf3 | origen == 3)
            {
                scrollTest1 scrlt3 = plano3.GetComponent<scrollTest1>();

                scrlt3.scrollSpeed_X = scrollSpeed;
                scrlt3.scrollSpeed_Y = 0.0f;
                if (dirPlano3 == 1)
                {
                    scrlt3.offsetInicialX = 0.5f;
                    scrlt3.transform.rotation = Quaternion.Euler(0f, 00f, 0f);
                }
                if (dirPlano3 == 5)
                {
                    scrlt3.offsetInicialX = 0.0f;
                    scrlt3.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                }
                if (planoCas3.activeSelf != true) { plano3.SetActive(true); }
            }
            if (esf4 | origen == 4)
            {
                scrollTest1 scrlt4 = plano4.GetComponent<scrollTest1>();
                scrlt4.scrollSpeed_X = scrollSpeed;
                scrlt4.scrollSpeed_Y = 0.0f;
                if (dirPlano4 == 3)
                {
                    scrlt4.offsetInicialX = 0.5f;
                    scrlt4.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
                }
                if (dirPlano4 == 7)
                {
                    scrlt4.offsetInicialX = 0.0f;
                    scrlt4.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
                }
                if (planoCas4.activeSelf != true) { plano4.SetActive(true); }
            }
            if (origen != 5 && origen != 6)
            {
                // Odd codes 1, 3, 5 and 7 turn planoCentro to 0, 90, 180 and -90 degrees. Even
                // codes use planoCentro1 and flip its scroll sign depending on the origin side.
                if (dirPlanoCentro == 1)
                {
                    scrollTest1 scrltC = planoCentro.GetComponent<scrollTest1>();
                    scrltC.scrollSpeed_X = scrollSpeed;
                    scrltC.scrollSpeed_Y = 0.0f;
                    planoCentro.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                    planoCentro.SetActive(true);
                }
                if (dirPlanoCentro == 2)
                {
                    scrollTest1 scrltC = planoCentro1.GetComponent<scrollTest1>();
                    scrltC.scrollSpeed_Y = 0.0f;
                    // Example for code 2: origin 1 scrolls at +0.8 with rotation (-90, 0, 0), and
                    // any other origin scrolls at -0.8 with (-90, 0, 180).
                    if (origen == 1) { scrltC.scrollSpeed_X = scrollSpeed; planoCentro1.transform.rotation = Quaternion.Euler(-90f, 0f, 0f); };
                    if (origen != 1) { scrltC.scrollSpeed_X = -scrollSpeed; planoCentro1.transform.rotation = Quaternion.Euler(-90f, 0f, 180f); };

                    planoCentro1.SetActive(true);
                }
                if (dirPlanoCentro == 3)
                {
                    scrollTest1 scrltC = planoCentro.GetComponent<scrollTest1>();
                    scrltC.scrollSpeed_X = scrollSpeed;
                    scrltC.scrollSpeed_Y = 0.0f;
                    planoCentro.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
                    planoCentro.SetActive(true);
                }
                if (dirPlanoCentro == 4)
                {
                    scrollTest1 scrltC = planoCentro1.GetComponent<scrollTest1>();
                    scrltC.scrollSpeed_Y = 0.0f;
                    if (origen == 2) { scrltC.scrollSpeed_X = scrollSpeed; planoCentro1.transform.rotation = Quaternion.Euler(-90f, 0f, 90f); };
                    if (origen != 2) { scrltC.scrollSpeed_X = -scrollSpeed; planoCentro1.transform.rotation = Quaternion.Euler(-90f, 180f, 90f); };
                    planoCentro1.SetActive(true);
                }
                if (dirPlanoCentro == 5)
                {
                    scrollTest1 scrltC = planoCentro.GetComponent<scrollTest1>();
                    scrltC.scrollSpeed_X = scrollSpeed;
                    scrltC.scrollSpeed_Y = 0.0f;
                    planoCentro.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
                    planoCentro.SetActive(true);
                }
                if (dirPlanoCentro == 6)
                {
                    scrollTest1 scrltC = planoCentro1.GetComponent<scrollTest1>();
                    scrltC.scrollSpeed_Y = 0.0f;
                    if (origen == 3) { scrltC.scrollSpeed_X = scrollSpeed; planoCentro1.transform.rotation = Quaternion.Euler(-90f, 0f, 180f); };
                    if (origen != 3) { scrltC.scrollSpeed_X = -scrollSpeed; planoCentro1.transform.rotation = Quaternion.Euler(-90f, 0f, 0f); };
                    planoCentro1.SetActive(true);
                }
                if (dirPlanoCentro == 7)
                {
                    scrollTest1 scrltC = planoCentro.GetComponent<scrollTest1>();
                    scrltC.scrollSpeed_X = scrollSpeed;
                    scrltC.scrollSpeed_Y = 0.0f;
                    planoCentro.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
                    planoCentro.SetActive(true);
                }
                if (dirPlanoCentro == 8)
                {
                    scrollTest1 scrltC = planoCentro1.GetComponent<scrollTest1>();
                    scrltC.scrollSpeed_Y = 0.0f;
                    if (origen == 1) { scrltC.scrollSpeed_X = -scrollSpeed; planoCentro1.transform.rotation = Quaternion.Euler(-90f, 180f, -90f); };
                    if (origen != 1) { scrltC.scrollSpeed_X = scrollSpeed; planoCentro1.transform.rotation = Quaternion.Euler(-90f, 0f, -90f); };
                    planoCentro1.SetActive(true);
                }


                // Agua1 goes here for origins 1 to 4. doDestroyAgua, scheduled afterwards, also
                // covers Agua5 and Agua6.
                Destroy(Agua1);
            }
        }
    }

    /// <summary>
    /// Runs after espera1, or espera2 for origin 5, if the object is still inside. It applies
    /// colours and plane directions and spawns the downstream drop Agua4 once per chain. For
    /// origins other than 5 it then schedules doDestroyAgua in 2 seconds.
    /// </summary>
    void doInstanciarAgua1()//agua abajo
    {
        if (triggered)
        {
            doTratarColores(); doTratarDirecciones();
            if (creaAgua)
            {
                // The drop sits 14.8 units out on the origin side and 3.28 down, tilted 2 degrees.
                // For example, origin 3 gives local (14.8, -3.28, 0) turned 90 degrees, and origin
                // 5 reuses the origin 1 placement.
                float posY = 3.28f; float scaleZ = 2.8f; float scaleX = 3.09f; float rotar = 2f; float pos = 14.8f; float scaleY = 3f;
                if (origen == 1)
                {
                    Agua4 = Instantiate(prefabAguaB, new Vector3(-pos, -posY, 0f), Quaternion.Euler(rotar, -90f, 0f));
                    Agua4.transform.parent = gameObject.transform;
                    Agua4.transform.localPosition = new Vector3(-pos, -posY, 0);
                    Agua4.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                }
                if (origen == 2)
                {
                    Agua4 = Instantiate(prefabAguaB, new Vector3(-0f, -posY, pos), Quaternion.Euler(rotar, 0f, 0f));
                    Agua4.transform.parent = gameObject.transform;
                    Agua4.transform.localPosition = new Vector3(0, -posY, pos);
                    Agua4.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                }
                if (origen == 3)
                {
                    Agua4 = Instantiate(prefabAguaB, new Vector3(pos, -posY, 0f), Quaternion.Euler(rotar, 90f, 0f));
                    Agua4.transform.parent = gameObject.transform;
                    Agua4.transform.localPosition = new Vector3(pos, -posY, 0);
                    Agua4.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                }
                if (origen == 4)
                {
                    Agua4 = Instantiate(prefabAguaB, new Vector3(0f, -posY, -pos), Quaternion.Euler(rotar, 180f, 0f));
                    Agua4.transform.parent = gameObject.transform;
                    Agua4.transform.localPosition = new Vector3(0, -posY, -pos);
                    Agua4.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                }
                if (origen == 5)
                {
                    Agua4 = Instantiate(prefabAguaB, new Vector3(-pos, -posY, 0f), Quaternion.Euler(rotar, -90f, 0f));
                    Agua4.transform.parent = gameObject.transform;
                    Agua4.transform.localPosition = new Vector3(-pos, -posY, 0);
                    Agua4.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
                }

                creaAgua = false;
            }
            // Origin 5 keeps its inflow, because doDestroyAgua is not scheduled for it.
            if (origen != 5) { Invoke("doDestroyAgua", 2.0f); }
        }

    }

    /// <summary>
    /// Removes the inflow and side pieces. Agua4 and the fountains stay until doExit.
    /// </summary>
    void doDestroyAgua()
    {
        Destroy(Agua1);
      
        Destroy(Agua5); Destroy(Agua6);
        

    }
    /// <summary>
    /// For each existing outlet, switches on the cascade, tags its sphere with the colour and
    /// passes the colour code to the cascade's CascadaTest component, which must be present.
    /// </summary>
    void doActivarCascada()
    {
        if (esf1)
        {
            Cascada1.SetActive(true);
            esferaCascada1.gameObject.tag = this.tagName;
            CascadaTest cascadaCr = Cascada1.GetComponent<CascadaTest>();
            cascadaCr.color = color;
        }
        if (esf2)
        {
            Cascada2.SetActive(true);
            esferaCascada2.gameObject.tag = this.tagName;
            CascadaTest cascadaCr = Cascada2.GetComponent<CascadaTest>();
            cascadaCr.color = color;
        }
        if (esf3)
        {
            Cascada3.SetActive(true);
            esferaCascada3.gameObject.tag = this.tagName;
            CascadaTest cascadaCr = Cascada3.GetComponent<CascadaTest>();
            cascadaCr.color = color;
        }
        if (esf4)
        {
            Cascada4.SetActive(true);
            esferaCascada4.gameObject.tag = this.tagName;
            CascadaTest cascadaCr = Cascada4.GetComponent<CascadaTest>();
            cascadaCr.color = color;
        }
    }
    /// <summary>
    /// Adds the junction where a second colour meets the network. The prefab follows the colour
    /// already recorded in the controller, not the arriving one, and is placed 12.07 units out on
    /// the origin side, 1.4 down. triggered is set, and any end plane in Agua3 is removed. For
    /// origins 5 and 6 nothing is placed, and an unrecognised hayColor reuses the previous
    /// prefabUnion.
    /// </summary>
    void doProcessUnionAguas()
    {
        triggered = true;
        if (agscr.hayColor == "color1") { prefabUnion = prefabUnion1; }
        if (agscr.hayColor == "color2") { prefabUnion = prefabUnion2; }
        if (agscr.hayColor == "color3") { prefabUnion = prefabUnion3; }
        if (agscr.hayColor == "color4") { prefabUnion = prefabUnion4; }

        if (origen == 1)
        {
            Agua2 = Instantiate(prefabUnion, new Vector3(-12.07f, -1.4f, 0f), Quaternion.Euler(0f, 90f, 0f));
            Agua2.transform.parent = gameObject.transform;
            Agua2.transform.localPosition = new Vector3(-12.07f, -1.4f, 0);
        }
        if (origen == 2)
        {
            Agua2 = Instantiate(prefabUnion, new Vector3(0f, -1.4f, 12.07f), Quaternion.Euler(0f, 180f, 0f));
            Agua2.transform.parent = gameObject.transform;
            Agua2.transform.localPosition = new Vector3(0f, -1.4f, 12.07f);
        }
        if (origen == 3)
        {
            Agua2 = Instantiate(prefabUnion, new Vector3(12.07f, -1.4f, 0f), Quaternion.Euler(0f, -90f, 0f));
            Agua2.transform.parent = gameObject.transform;
            Agua2.transform.localPosition = new Vector3(12.07f, -1.4f, 0);
        }
        if (origen == 4)
        {
            Agua2 = Instantiate(prefabUnion, new Vector3(0f, -1.4f, -12.07f), Quaternion.Euler(0f, 0f, 0f));
            Agua2.transform.parent = gameObject.transform;
            Agua2.transform.localPosition = new Vector3(0, -1.4f, -12.07f);
        }

        Destroy(Agua3);
    }

    /// <summary>
    /// Places a single union sphere 2.4 below the centre of an origin-5 piece. Further calls do
    /// nothing until doExit, Update or doReceivefromAguas clears unionAguas5.
    /// </summary>
    void doProcessUnionAguas5()
    {
        if (unionAguas5 != true)
        {
            Agua2 = Instantiate(prefabUnionEsfera, new Vector3(0f, -2.4f, 0f), Quaternion.Euler(0f, 0f, 0f));
            Agua2.transform.parent = gameObject.transform;
            Agua2.transform.localPosition = new Vector3(0, -2.4f, 0);
            unionAguas5 = true;
        }
    }

    /// <summary>
    /// Places an end plane in Agua3, 10 units out on the origin side and 0.75 down, coloured from
    /// tagcolor. Any tag other than color1 to color3 falls through to the colour 4 material.
    /// doProcessUnionAguas removes the plane.
    /// </summary>
    void doProcessPlanosFin()
    {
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
        if (origen == 1)
        {
            Agua3 = Instantiate(prefabFin, new Vector3(-10f, -0.75f, 0f), Quaternion.Euler(0f, 0f, -90f));
            Agua3.transform.parent = gameObject.transform;
            Agua3.transform.localPosition = new Vector3(-10f, -0.75f, 0);
        }
        if (origen == 2)
        {
            Agua3 = Instantiate(prefabFin, new Vector3(0f, -0.75f, 10f), Quaternion.Euler(0f, -90f, -90f));
            Agua3.transform.parent = gameObject.transform;
            Agua3.transform.localPosition = new Vector3(0, -0.75f, 10f);
        }
        if (origen == 3)
        {
            Agua3 = Instantiate(prefabFin, new Vector3(10f, -0.75f, 0f), Quaternion.Euler(0f, 180f, -90f));
            Agua3.transform.parent = gameObject.transform;
            Agua3.transform.localPosition = new Vector3(10f, -0.75f, 0);
        }
        if (origen == 4)
        {
            Agua3 = Instantiate(prefabFin, new Vector3(0f, -0.75f, -10f), Quaternion.Euler(0f, 90f, -90f));
            Agua3.transform.parent = gameObject.transform;
            Agua3.transform.localPosition = new Vector3(0, -0.75f, -10f);

        }

    }

    /// <summary>
    /// Counts colliders on mascaraObjeto layers within sphereRadius of the piece's position and
    /// stores the result in checkCollision5 for the caller. More than one collider means two
    /// objects are present; a single object gives length 1 and false.
    /// </summary>
    void doCheckCollision5()
    {
        checkCollision5 = false;
        vector2 = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        Collider[] cubetas = Physics.OverlapSphere(vector2, sphereRadius, mascaraObjeto);
        if (cubetas.Length > 1)
        { checkCollision5 = true; }



    }
}
