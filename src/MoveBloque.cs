/*
 * Lets the player pick up a block with the mouse, carry it above the board and drop it onto a
 * marked cell. Update sends each frame's input through HandleMouseSwipe. A press runs doProcess1,
 * which picks a free block and lifts it out of raycasts. Holding runs doProcessMove, which reads
 * the board under the cursor, picks a cell and floats the block toward it. A release runs doEnd,
 * which fixes the drop point, and doFijarPieza then eases the block down over the following frames
 * until it snaps. MoviendoBloque, objetoCambiado and parada are static, so every instance shares
 * them, and ControladorJuego.piezasMovibles gates all input.
 */
using UnityEngine;

public class MoveBloque : MonoBehaviour
{
    /// <summary>
    /// Set to true on every release that had a picked block; this class never sets it back to
    /// false.
    /// </summary>
    public static bool objetoCambiado;
    [SerializeField]
    public static bool MoviendoBloque = false;
    public bool MoviendoBloqueTest;

    public bool cambiado = false;
    /// <summary>
    /// Lerp rates per second. smoothSpeed drives the settling in doFijarPieza and smoothSpeed1
    /// drives the drag. Each frame closes speed*deltaTime of the remaining gap, e.g. 10.5 at 60 fps
    /// closes about 17.5%.
    /// </summary>
    public float smoothSpeed = 10.5f;
    public float smoothSpeed1 = 2.4f;
    /// <summary>
    /// The clicked child object; the block that actually moves is its parent transform. Each press
    /// replaces it, and it becomes null when the press finds no free block.
    /// </summary>
    public GameObject getTarget;


    public GameObject esferaCentro;


    public LayerMask mask = -1;

    public GameObject target1;

    /// <summary>
    /// esferaGuia follows the board hit point. planoGuia marks the accepted cell, and its position
    /// plus 4.2 becomes the drop point. planoGuia1 receives cells that are rejected, so planoGuia
    /// keeps the last accepted one.
    /// </summary>
    public GameObject esferaGuia;
    public GameObject planoGuia;
    public GameObject planoGuia1;

    public bool isMouseDragging;


    private Vector3 offsetValue;
    private Vector3 positionOfScreen;
    private Vector3 hitPosition = Vector3.zero;
    private Vector3 hitPosition1 = Vector3.zero;
    private Vector3 hitPosition2 = Vector3.zero;
    private Vector3 hitPosition3 = Vector3.zero;
    private Vector3 hitPosition2Old = Vector3.zero;
    private Vector3 desiredPosition1;

    public bool cogeObjeto = false;


    public bool test1;
    public bool test2;
    private int giroOld;
    public float distancia;
    public LayerMask mascara;
    public LayerMask mascaraSuelo;
    public LayerMask mascaraSuelo1;
    public LayerMask mascaraSubsuelo;
    public LayerMask mascaraBloque;
    Vector3 vector;
    public Vector3 vector1;
    public bool checkCollision;
    public bool checkCollisionSubsuelo;
    public bool checkCollisionTarget1;
    public bool checkCollisionTarget4;
    public bool check1;
    public bool check2;
    public bool check3;
    public bool check4;
    public bool check5;
    public bool check6;
    public bool check7;
    public GameObject esferita;
    /// <summary>
    /// Shared radius for every overlap probe in this class.
    /// </summary>
    public float sphereRadius = 1f;
    /// <summary>
    /// True from a pick until the first drag frame that hits the board; that frame records the grab
    /// offset.
    /// </summary>
    private bool faseA = false;
    /// <summary>
    /// Offset from the board hit point to the guide cell plus 35 in height, fixed on that first
    /// board-hit frame.
    /// </summary>
    private float orix;
    private float oriy;
    private float oriz;
    private float variablex;
    private float variablez;
    /// <summary>
    /// Pixel offset added to the cursor for the drag raycast, so the board is probed (-20, +20)
    /// pixels away from the pointer by default.
    /// </summary>
    public float varx = -20f;
    public float vary = 20f;
    public float desfase;
    private float desfase_old;
    /// <summary>
    /// Lower clamps for the raw hit point; minX2 and minZ2 clamp the cell position instead.
    /// </summary>
    public float minX = -20f;
    public float minZ = -20f;
    public float bajaRayo;
    public float subeRayo;
    public float ratonx;
    public float ratonY;
    public float posicionlimiteY;
    public float posicionlimitex1;
    public float posicionlimitex2;
    public float hitx;
    public float hity;
    public float hitz;
    public float hitx2;
    public float hity2;
    public float hitz2;
    public float variax;
    public float variay;
    public float variaz;
    public float posiX;
    public float posiY;
    public float posiZ;
    /// <summary>
    /// Height added by doCheckTarget1 for each occupied level found above a cell.
    /// </summary>
    public float arribay;
    /// <summary>
    /// True while the drag ray hits nothing; posiX/Y/Z hold the cell saved on the first missed
    /// frame and restored on the next board hit.
    /// </summary>
    public bool salida;

    public int contadorDown;
    public int contadorUp;
    public int contadorDragging;
    public bool checka1;
    public bool checka2;
    public bool checka3;
    public bool checka4;
    public bool checka5;
    public bool checka6;
    public int capa;
    public bool checkSuelo1;

    public bool checkPieza;

    public bool fijarPieza;
    public bool inicioFijacion = true;
    /// <summary>
    /// Drop point, 4.2 above planoGuia, taken at release.
    /// </summary>
    public Vector3 puntoFinal;
    public Vector3 puntoComienzoFijacion;
    /// <summary>
    /// Settling thresholds are these factors times the starting height above the drop point.
    /// </summary>
    public float diferenciaInicial;
    public float diferencia;
    public float porcentajeDiferencia;
    public float porcentajeDiferencia1;
    public float factorDiferencia;
    public float factorDiferencia1;
    public int contadorFijar;
    /// <summary>
    /// Static; doFijarPieza clears it on every settling frame.
    /// </summary>
    public static bool parada=false;

    private int contador2;
    private int contador3;
    /// <summary>
    /// Extra lift that builds up while the block overlaps others during a drag; only a new press
    /// resets it.
    /// </summary>
    private float arriba;
    private float time1;


    public float minX2;
    public float minZ2;

    /// <summary>
    /// Whether this frame's cell went to planoGuia (true) or planoGuia1.
    /// </summary>
    private bool planoG = false;
    private AudioManager audioManager;
    private string SoundBlock = "SoundBlock";

    // Start is called before the first frame update
    void Start()
    {
        // Fetched once; doFijarPieza plays SoundBlock through it.
        audioManager = AudioManager.instance;
        checkSuelo1 = false;
        checkPieza = false;
        contadorDown = 0;
        contadorUp = 0;
        contadorDragging = 0;
        contador2 = 0;
        contador3 = 0;

        inicioFijacion = true;

        fijarPieza = false;
        // Enables input from the start; both handlers do nothing while it is false.
        ControladorJuego.piezasMovibles = true;

    }

    // Update is called once per frame
    void Update()
    {
        HandleMouseSwipe();
    }

    /// <summary>
    /// Touch counterpart of HandleMouseSwipe with the same structure, using the first touch's Began
    /// and Ended phases for press and release.
    /// </summary>
    private void HandleMobileSwipe()
    {
        if (ControladorJuego.piezasMovibles)
        {
            // While a block is settling, presses and releases are ignored, so no new pick can
            // start until doFijarPieza finishes.
            if (!fijarPieza)
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);

                    if (touch.phase == TouchPhase.Began)
                    {
                        doProcess1();
                    }


                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        doEnd();
                    }
                }
            }

            if (fijarPieza)
            {
                doFijarPieza();

            }


            if (isMouseDragging)
            {
                contador2++;
                contadorDragging++;
                doProcessMove();

            }
        }
    }

    /// <summary>
    /// The order matters. A release sets fijarPieza, so settling starts in that same frame, and it
    /// clears isMouseDragging, so no drag step follows. A press sets isMouseDragging, so the first
    /// drag step runs in the press frame.
    /// </summary>
    private void HandleMouseSwipe()
    {
        if (ControladorJuego.piezasMovibles)
        {
            if (!fijarPieza)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    doProcess1();
                }


                if (Input.GetMouseButtonUp(0))
                {
                    doEnd();
                }
            }

            if (fijarPieza)
            {
                doFijarPieza();

            }


            // isMouseDragging is only set after a block was picked, which is why doProcessMove can
            // use getTarget without a null check.
            if (isMouseDragging)
            {
                contador2++;
                contadorDragging++;
                doProcessMove();

            }
        }
    }




    // para el down del input
    public void doProcess1()
    {
        // Clears the lift left over from the previous drag.
        arriba = 0f;
        contadorFijar = 0;


        RaycastHit hitClic;

        // ReturnClickedObject also moves the block to layer 2, Unity's built-in Ignore Raycast
        // layer, so the default-mask drag rays pass through it to the board.
        getTarget = ReturnClickedObject(out hitClic);
        if (getTarget != null)
        {
            // The guide starts 4.2 below the block's own position, and doEnd adds the 4.2 back. A
            // release before any cell is accepted therefore settles the block back where it
            // started.
            planoGuia.transform.position =  new Vector3(getTarget.transform.parent.position.x, getTarget.transform.parent.position.y-4.2f, getTarget.transform.parent.position.z);
            planoGuia.SetActive(true);
            MoviendoBloque = true;
            MoviendoBloqueTest = true;
            contadorDown++;

            faseA = true;
            cogeObjeto = true;

            isMouseDragging = true;

            // Hides the esferas objects under the whole block while it is carried.
            doBloquearCascadasTarget();

        }

    }
    // para el up del input
    public void doEnd()
    {
        // These run even when no block was picked.
        isMouseDragging = false;
        faseA = false;
        contadorUp++;

        if (getTarget != null)
        {

            // Back on the bloque layer, the block can be picked again and is seen by the drag
            // rays.
            getTarget.layer = LayerMask.NameToLayer("bloque");
            puntoFinal = new Vector3(planoGuia.transform.position.x, planoGuia.transform.position.y+4.2f, planoGuia.transform.position.z);

            fijarPieza = true;
            objetoCambiado = true;
            cambiado = objetoCambiado;
        }

    }


    /// <summary>
    /// Runs every frame while fijarPieza holds. It eases the parent toward puntoFinal and ends in
    /// two stages, measured as the remaining height compared with the height at the start.
    /// </summary>
    public void doFijarPieza()
    {
        if (getTarget != null)
        {

            if (inicioFijacion)
            {
                // Only on the first settling frame, so the thresholds stay relative to the
                // starting height.
                puntoComienzoFijacion = getTarget.transform.parent.position;
                diferenciaInicial = puntoComienzoFijacion.y - puntoFinal.y;
                inicioFijacion = false;
            }

            // Exponential easing never lands exactly on puntoFinal, so the second threshold snaps
            // it.
            getTarget.transform.parent.position = Vector3.Lerp(getTarget.transform.parent.position, puntoFinal, smoothSpeed *  Time.deltaTime);

            contadorFijar++;
            if (parada==true)
            {
                parada = false;
            }


            diferencia = getTarget.transform.parent.position.y - puntoFinal.y;
            // Example: the block starts 35 above the drop point, with factors 0.2 and 0.05, giving
            // thresholds 7 and 1.75. Below 7, the esferas come back and the sound plays on every
            // frame until the snap at 1.75. If the start height equals the drop height, both
            // thresholds are 0 and the block snaps in the first frame.
            porcentajeDiferencia = diferenciaInicial * factorDiferencia;
            porcentajeDiferencia1 = diferenciaInicial * factorDiferencia1;
            if (diferencia <= porcentajeDiferencia)
            {
                doDesbloquearCascadasTarget();

                audioManager.PlaySound(SoundBlock);

            }
            if (diferencia <= porcentajeDiferencia1)
            {
                getTarget.transform.parent.position = puntoFinal;
                fijarPieza = false;
                MoviendoBloque = false;
                MoviendoBloqueTest = false;
                planoGuia.SetActive(false);
                // Lets the next settle measure its own starting height.
                inicioFijacion = true;

            }
        }

    }

    /// <summary>
    /// One drag step. It casts a ray from the offset cursor; on a board hit it derives a clamped
    /// hit point and a target cell, lifts the cell above occupied levels, chooses which guide
    /// receives it, and moves the block. On a total miss it reuses the last values.
    /// </summary>
    public void doProcessMove()
    {



        RaycastHit hit;
        Vector2 posi = new Vector2(Input.mousePosition.x + varx, Input.mousePosition.y + vary);
        Ray ray = Camera.main.ScreenPointToRay(posi);
        if (Physics.Raycast(ray, out hit))
        {
            checka6 = false;
            // A hit on anything not tagged Map leaves the block in place for this frame.
            if (hit.collider.gameObject.tag == "Map")
            {
               

                checka5 = false;
                esferaGuia.transform.position = hit.point;


                // Returning from a miss restores the cell saved when the ray first left
                // everything.
                if (salida == true)
                {
                    variax = posiX;
                    variay = posiY;
                    variaz = posiZ;
                    salida = false;
                }

                target1 = hit.collider.gameObject;
                hitPosition = hit.point;

                hitx2 = hit.point.x;
                hity2 = hit.point.y;
                hitz2 = hit.point.z;

                hity = hit.point.y;

                // The hit point's x has only a lower clamp, while z is held in [minZ, 100]; e.g.
                // minZ -20 and z 130 give 100.
                if (hit.point.x < minX)
                {
                    hitx = minX;
                }
                else
                {
                    hitx = hit.point.x;
                }


                hitz = hit.point.z;
                if (hit.point.z < minZ)
                {
                    hitz = minZ;
                }

                if (hit.point.z > 100f)
                {
                    hitz = 100f;
                }

                // The cell uses the hit tile's own position, not the hit point, so the guide snaps
                // to tiles. x and z are clamped to [minX2, 80] and [minZ2, 80].
                variax = target1.transform.position.x;
                if (target1.transform.position.x < minX2)
                {
                    variax = minX2;
                }
                if (target1.transform.position.x > 80f)
                {
                    variax = 80f;
                }




                variay = target1.transform.position.y;
                variaz = target1.transform.position.z;
                if (target1.transform.position.z < minZ2)
                {
                    variaz = minZ2;
                }
                if (target1.transform.position.z > 80f)
                {
                    variaz = 80f;
                }




                doCheckTarget1();

                // Reset first because doCheckTarget3 only ever sets it to true; it probes at the
                // height already raised by doCheckTarget1.
                checkSuelo1 = false;
                doCheckTarget3();

                capa = (hit.collider.gameObject.layer);

                // planoGuia takes the cell only when the tile is not on Suelo1, nothing on
                // mascaraSuelo1 sits at the raised height, and that height is under 53. Otherwise
                // planoGuia1 takes it, and planoGuia keeps the last accepted cell that doEnd uses.
                if (capa != LayerMask.NameToLayer("Suelo1"))
                {

                    checka1 = true;
                    if (checkSuelo1 == false)
                    {
                        checka2 = false;
                        if (variay < 53f)
                        {
                            planoG = true;
                            planoGuia.transform.position = new Vector3(variax, variay, variaz);
                        }
                        else
                        {
                            checka2 = true;
                            planoG = false;
                            planoGuia1.transform.position = new Vector3(variax, variay, variaz);
                        }
                    }
                    else
                    {

                        checka2 = true;
                        planoG = false;
                        planoGuia1.transform.position = new Vector3(variax, variay, variaz);
                    }
                }
                else
                {
                    checka1 = false;
                    checka2 = false;
                    planoG = false;
                    planoGuia1.transform.position = new Vector3(variax, variay, variaz);

                }



                // On the first board hit, the block rises toward 35 above the chosen guide, and
                // the offset is recorded so it keeps its grab position. E.g. a guide at (20,0,30)
                // and a hit at (23,0,28) give ori (-3,35,2).
                if (faseA)
                {
                    checka4 = true;
                    hitPosition2 = new Vector3(planoGuia.transform.position.x, planoGuia.transform.position.y + 35f, planoGuia.transform.position.z);
                    getTarget.transform.parent.position = Vector3.Lerp(getTarget.transform.parent.position, hitPosition2, smoothSpeed1 * Time.deltaTime);
                    if (planoG)
                    {
                        checka3 = true;
                        orix = planoGuia.transform.position.x - hit.point.x;
                        oriy = planoGuia.transform.position.y - hit.point.y + 35f;
                        oriz = planoGuia.transform.position.z - hit.point.z;
                    }
                    else
                    {
                        checka3 = false;
                        orix = planoGuia1.transform.position.x - hit.point.x;
                        oriy = planoGuia1.transform.position.y - hit.point.y + 35f;
                        oriz = planoGuia1.transform.position.z - hit.point.z;
                    }
                    faseA = false;
                }
                else
                {
                    checka4 = false;
                    checkPieza = false;
                    // Each frame that any corner probe touches a block adds 10 to arriba, so the
                    // block climbs until clear and stays raised for the rest of the drag.
                    doCheckCollisionPieza();
                    if (checkPieza)
                    {
                        arriba = arriba + 10f;
                    }

                    // With ori (-3,35,2), a hit at (40,0,50) and arriba 0, the target is
                    // (37,35,52).
                    hitPosition1 = new Vector3(hitx + orix, hity + oriy + arriba, hitz + oriz);
                    getTarget.transform.parent.position = Vector3.Lerp(getTarget.transform.parent.position, hitPosition1, smoothSpeed1 * Time.deltaTime);
                }

            }
            else
            {
                checka5 = true;
            }

        }
        else
        {
            checka6 = true;
            // Saved only on the first missed frame, so later misses keep the cell from before the
            // ray left the board.
            if (salida == false)
            {

                posiX = variax;
                posiY = variay;
                posiZ = variaz;
            }
            salida = true;

            ratonx = Input.mousePosition.x;
            ratonY = Input.mousePosition.y;

            // Without a hit, the block is placed directly at the last known target, without arriba
            // and without smoothing; before this drag's first board hit there is none, so it stays.
            hitPosition1 = new Vector3(hitx + orix, hity + oriy, hitz + oriz);
            if (faseA == false)
            {
                getTarget.transform.parent.position = hitPosition1;
            }
        }

        ratonx = Input.mousePosition.x;
        ratonY = Input.mousePosition.y;

    }




    /// <summary>
    /// Probes bajaRayo below the last board hit against mascaraSubsuelo and stores the result in
    /// checkCollisionSubsuelo.
    /// </summary>
    public void doCheckSubsuelo()
    {
        vector = new Vector3(hitPosition.x, hitPosition.y - bajaRayo, hitPosition.z);

        checkCollisionSubsuelo = Physics.CheckSphere(vector, sphereRadius, mascaraSubsuelo);
    }
    /// <summary>
    /// Runs up to seven probes at variay+subeRayo against mascaraSuelo. Each hit raises variay by
    /// arribay before the next probe, so the first miss stops the climb. E.g. arribay 10 with the
    /// first two probes hitting gives +20. The seventh hit still adds its raise.
    /// </summary>
    public void doCheckTarget1()
    {
        vector = new Vector3(variax, variay + subeRayo, variaz);
        checkCollisionTarget1 = Physics.CheckSphere(vector, sphereRadius, mascaraSuelo);
        if (checkCollisionTarget1)
        {
            variay = variay + arribay;
            vector = new Vector3(variax, variay + subeRayo, variaz);
            checkCollisionTarget1 = Physics.CheckSphere(vector, sphereRadius, mascaraSuelo);
            if (checkCollisionTarget1)
            {
                variay = variay + arribay;
                vector = new Vector3(variax, variay + subeRayo, variaz);
                checkCollisionTarget1 = Physics.CheckSphere(vector, sphereRadius, mascaraSuelo);
                if (checkCollisionTarget1)
                {
                    variay = variay + arribay;
                    vector = new Vector3(variax, variay + subeRayo, variaz);
                    checkCollisionTarget1 = Physics.CheckSphere(vector, sphereRadius, mascaraSuelo);
                    if (checkCollisionTarget1)
                    {
                        variay = variay + arribay;
                        vector = new Vector3(variax, variay + subeRayo, variaz);
                        checkCollisionTarget1 = Physics.CheckSphere(vector, sphereRadius, mascaraSuelo);
                        if (checkCollisionTarget1)
                        {
                            variay = variay + arribay;
                            vector = new Vector3(variax, variay + subeRayo, variaz);
                            checkCollisionTarget1 = Physics.CheckSphere(vector, sphereRadius, mascaraSuelo);
                            if (checkCollisionTarget1)
                            {
                                variay = variay + arribay;
                                vector = new Vector3(variax, variay + subeRayo, variaz);
                                checkCollisionTarget1 = Physics.CheckSphere(vector, sphereRadius, mascaraSuelo);
                                if (checkCollisionTarget1)
                                {
                                    variay = variay + arribay;
                                }
                            }

                        }
                    }
                }
            }


        }

    }
    /// <summary>
    /// Only sets checkSuelo1 to true, and it overwrites checkCollisionTarget1 from doCheckTarget1.
    /// </summary>
    public void doCheckTarget3()
    {
        vector = new Vector3(variax, variay + subeRayo, variaz);
        checkCollisionTarget1 = Physics.CheckSphere(vector, sphereRadius, mascaraSuelo1);
        if (checkCollisionTarget1)
        {
            checkSuelo1 = true;
            
        }

    }

    /// <summary>
    /// Probes the four corners (±10, ±10) around the block's next position and stops at the first
    /// corner that overlaps.
    /// </summary>
    public void doCheckCollisionPieza()
    {
        float vax = -10f;
        float vaz = 10f;
        doCheckColl(vax, vaz);
        if (checkCollisionTarget4)
        {
            checkPieza = true;
        }
        else
        {
            vax = 10f;
            vaz = 10f;
            doCheckColl(vax, vaz);
            if (checkCollisionTarget4)
            {
                checkPieza = true;
            }
            else
            {
                vax = -10f;
                vaz = -10f;
                doCheckColl(vax, vaz);
                if (checkCollisionTarget4)
                {
                    checkPieza = true;
                }
                else
                {
                    vax = 10f;
                    vaz = -10f;
                    doCheckColl(vax, vaz);
                    if (checkCollisionTarget4)
                    {
                        checkPieza = true;
                    }

                }
            }
        }

    }


    /// <summary>
    /// Probes where the block would go this frame, including arriba, and moves esferita there as a
    /// visible marker.
    /// </summary>
    public void doCheckColl(float vax, float vaz)
    {
        vector1 = new Vector3(hitx + orix + vax, hity + oriy + arriba, hitz + oriz + vaz);
        esferita.transform.position = vector1;
        checkCollisionTarget4 = Physics.CheckSphere(vector1, sphereRadius, mascaraBloque);

    }


    /// <summary>
    /// Returns the hit object only if it is on the bloque layer and a sphere distancia above it
    /// overlaps nothing in mascara; otherwise it returns null.
    /// </summary>
    GameObject ReturnClickedObject(out RaycastHit hit)
    {
        GameObject target = null;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray.origin, ray.direction * 10, out hit))
        {
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("bloque"))
            {

                vector = new Vector3(hit.collider.gameObject.transform.position.x, hit.collider.gameObject.transform.position.y + distancia, hit.collider.gameObject.transform.position.z);

                esferita.transform.position = vector;
                checkCollision = Physics.CheckSphere(vector, sphereRadius, mascara);
                if (checkCollision == false)
                {
                    contador3 =contador3 + 1;
                    target = hit.collider.gameObject;
                    target.layer = 2;
                }
            }

        }
        return target;
    }

    /// <summary>
    /// Transform.Find returns null for a child without an esferas object, and the empty catch then
    /// skips that child. esferaCentro ends up holding the last one found.
    /// </summary>
    public void doBloquearCascadasTarget()
    {

        foreach (Transform child in getTarget.transform.parent)
        {
            try
            {
                esferaCentro = child.transform.Find("esferas").gameObject;
                esferaCentro.SetActive(false);

            }
            catch { }
        }


    }

    /// <summary>
    /// Reverse of doBloquearCascadasTarget, run while the block settles.
    /// </summary>
    public void doDesbloquearCascadasTarget()
    {

        foreach (Transform child in getTarget.transform.parent)
        {
            try
            {
                esferaCentro = child.transform.Find("esferas").gameObject;
                esferaCentro.SetActive(true);

            }
            catch { }
        }

    }


}
