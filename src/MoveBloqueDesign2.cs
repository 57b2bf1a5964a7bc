/*
 * Lets the player drag a block piece across the design board with the mouse and settle it onto a
 * guide plane. A press picks a block only when nothing sits on top of it, hides its esferas
 * children and moves the guide plane beneath it. While the button is held, each frame casts a ray
 * from an offset mouse point, clamps the hit to the board limits, raises the target above occupied
 * levels and eases the piece toward the hit plus an offset taken on the first frame. On release
 * the piece glides to the guide plane for about 30 frames and the static objetoCambiado flag is
 * raised.
 */
using UnityEngine;

public class MoveBloqueDesign2 : MonoBehaviour
{
    /// <summary>
    /// Cleared on every frame while a piece is settling; this class never sets it.
    /// </summary>
    public static bool parada;

    public float smoothSpeed = 10.5f;

    public float smoothSpeed1 = 2.4f;

    public LayerMask mask = -1;

    public GameObject getTarget;

    public GameObject esferaCentro;

    public GameObject target1;

    public GameObject esferaGuia;

    public GameObject planoGuia;

    public GameObject planoGuia1;

    /// <summary>
    /// Lower limits for the raw hit point (minX, minZ) and for the target cell position (minX2,
    /// minZ2); the upper limits are fixed at 120 for hit z and 100 for target x and z.
    /// </summary>
    public static float minX = -40f;

    public static float minX2 = -20f;

    public static float minZ = -40f;

    public static float minZ2 = -20f;

    private bool isMouseDragging;

    private Vector3 offsetValue;

    private Vector3 positionOfScreen;

    private Vector3 hitPosition;

    private Vector3 hitPosition1;

    private Vector3 hitPosition2;

    private Vector3 hitPosition3;

    private Vector3 hitPosition2Old;

    private Vector3 desiredPosition1;

    public bool cogeObjeto;

    public bool test1;

    public bool test2;

    private int giroOld;

    public float distancia;

    public LayerMask mascara;

    public LayerMask mascaraSuelo;

    public LayerMask mascaraSuelo1;

    public LayerMask mascaraSubsuelo;

    private Vector3 vector;

    public bool checkCollision;

    public bool checkCollisionSubsuelo;

    public bool checkCollisionTarget1;

    public bool check1;

    public bool check2;

    public bool check3;

    public GameObject esferita;

    /// <summary>
    /// True only between a press and the first drag frame, which records the offset between the
    /// guide plane and the cursor hit.
    /// </summary>
    private bool faseA;

    /// <summary>
    /// Offset from the cursor hit to the guide plane raised by 35, so the piece keeps its place
    /// relative to the cursor instead of jumping onto it.
    /// </summary>
    private float orix;

    private float oriy;

    private float oriz;

    /// <summary>
    /// Pixel offset added to the mouse position before the drag ray is cast; by default it moves
    /// the aim point 20 pixels left and 20 up.
    /// </summary>
    public float varx = -20f;

    public float vary = 20f;

    private float variablex;

    private float variablez;

    public float desfase;

    private float desfase_old;

    public float bajaRayo;

    public float subeRayo;

    public float sphereRadius = 1f;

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

    public float arribay;

    /// <summary>
    /// Set while the drag ray hits nothing; posiX, posiY and posiZ then hold the last target, which
    /// is copied back on the next Map hit.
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

    /// <summary>
    /// While true, presses and releases are ignored until the piece has finished settling.
    /// </summary>
    public bool fijarPieza;

    public static bool objetoCambiado;

    public bool cambiado;

    private Vector3 puntoFinal;

    public int contadorFijar;

    private void Start()
    {
        checkSuelo1 = false;
        contadorDown = 0;
        contadorUp = 0;
        contadorDragging = 0;
    }

    private void Update()
    {
        // These flags record how many levels doCheckTarget1 climbed this frame, so they start
        // false every frame.
        check1 = false;
        check2 = false;
        check3 = false;
        if (!fijarPieza)
        {
            if (Input.GetMouseButtonDown(0))
            {
                contadorFijar = 0;
                RaycastHit hit;
                getTarget = ReturnClickedObject(out hit);
                if (getTarget != null)
                {
                    contadorDown++;
                    faseA = true;
                    cogeObjeto = true;
                    isMouseDragging = true;
                    // The guide plane sits 4.2 below the piece's parent, the same amount the
                    // release adds back to get the resting point.
                    planoGuia.transform.position = new Vector3(getTarget.transform.parent.position.x, getTarget.transform.parent.position.y - 4.2f, getTarget.transform.parent.position.z);
                    doBloquearCascadasTarget();
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                isMouseDragging = false;
                faseA = false;
                contadorUp++;
                if (getTarget != null)
                {
                    // Returns the block from layer 2, Unity's Ignore Raycast layer that was set on
                    // pick so the drag ray passes through it to the board, to the bloque layer so
                    // it can be clicked again.
                    getTarget.layer = LayerMask.NameToLayer("bloque");
                    puntoFinal = new Vector3(planoGuia.transform.position.x, planoGuia.transform.position.y + 4.2f, planoGuia.transform.position.z);
                    fijarPieza = true;
                    objetoCambiado = true;
                    cambiado = objetoCambiado;
                }
            }
        }
        // Settling is counted in frames, not time: each frame eases toward puntoFinal, for example
        // about 17.5 percent of the remaining gap with smoothSpeed 10.5 at 60 frames per second,
        // and frame 31 snaps the parent exactly into place.
        if (fijarPieza && getTarget != null)
        {
            getTarget.transform.parent.position = Vector3.Lerp(getTarget.transform.parent.position, puntoFinal, smoothSpeed * Time.deltaTime);
            contadorFijar++;
            // From the 16th settling frame on, the esferas children are shown again on every
            // frame, and any error is swallowed.
            if (contadorFijar > 15)
            {
                try
                {
                    doDesbloquearCascadasTarget();
                }
                catch
                {
                }
            }
            if (parada)
            {
                parada = false;
            }
            if (contadorFijar > 30)
            {
                getTarget.transform.parent.position = puntoFinal;
                fijarPieza = false;
            }
        }
        if (isMouseDragging)
        {
            contadorDragging++;
            doProcessMove();
        }
    }

    public void doProcessMove()
    {
        RaycastHit hit;
        // The ray uses the offset mouse point, while ReturnClickedObject uses the raw one.
        Vector2 mousePostion = new Vector2(Input.mousePosition.x + varx, Input.mousePosition.y + vary);
        Ray ray = Camera.main.ScreenPointToRay(mousePostion);
        if (Physics.Raycast(ray, out hit))
        {
            checka6 = false;
            // Only objects tagged Map move the guide planes; any other hit keeps the last clamped
            // values.
            if (hit.collider.gameObject.tag == "Map")
            {
                checka5 = false;
                esferaGuia.transform.position = hit.point;
                if (salida)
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
                // Clamps the raw hit point; for example, a hit at x -55 becomes -40, and a hit at
                // z 130 becomes 120.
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
                if (hit.point.z > 120f)
                {
                    hitz = 120f;
                }
                // The target cell's position is clamped separately to the range -20 to 100 in x
                // and z.
                variax = target1.transform.position.x;
                if (target1.transform.position.x < minX2)
                {
                    variax = minX2;
                }
                if (target1.transform.position.x > 100f)
                {
                    variax = 100f;
                }
                variay = target1.transform.position.y;
                variaz = target1.transform.position.z;
                if (target1.transform.position.z < minZ2)
                {
                    variaz = minZ2;
                }
                if (target1.transform.position.z > 100f)
                {
                    variaz = 100f;
                }
                // doCheckTarget1 may raise variay first, then checkSuelo1 is cleared so
                // doCheckTarget3 tests the raised position afresh.
                doCheckTarget1();
                checkSuelo1 = false;
                doCheckTarget3();
                capa = hit.collider.gameObject.layer;
                // A hit on the Suelo1 layer, or a target cell with Suelo1 found above it, moves
                // planoGuia1 instead of planoGuia.
                if (capa != LayerMask.NameToLayer("Suelo1"))
                {
                    checka1 = true;
                    if (!checkSuelo1)
                    {
                        checka2 = false;
                        planoGuia.transform.position = new Vector3(variax, variay, variaz);
                    }
                    else
                    {
                        checka2 = true;
                        planoGuia1.transform.position = new Vector3(variax, variay, variaz);
                    }
                }
                else
                {
                    checka1 = false;
                    checka2 = false;
                    planoGuia1.transform.position = new Vector3(variax, variay, variaz);
                }
                // On the first drag frame the piece aims 35 above the guide plane and stores the
                // offset that later frames add to the hit point.
                if (faseA)
                {
                    checka4 = true;
                    hitPosition2 = new Vector3(planoGuia.transform.position.x, planoGuia.transform.position.y + 35f, planoGuia.transform.position.z);
                    getTarget.transform.parent.position = Vector3.Lerp(getTarget.transform.parent.position, hitPosition2, smoothSpeed1 * Time.deltaTime);
                    if (hit.collider.gameObject.layer != LayerMask.NameToLayer("Suelo1"))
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
                    // For example, a plane at (10, 0, 10) and a first hit at (12, 0, 9) give the
                    // offset (-2, 35, 1); a later hit at (20, 0, 9) then targets (18, 35, 10).
                    hitPosition1 = new Vector3(hitx + orix, hity + oriy, hitz + oriz);
                    getTarget.transform.parent.position = Vector3.Lerp(getTarget.transform.parent.position, hitPosition1, smoothSpeed1 * Time.deltaTime);
                }
            }
            else
            {
                // A hit on anything other than Map places the piece at once, without easing, at
                // the last clamped hit plus the offset.
                checka5 = true;
                hitPosition1 = new Vector3(hitx + orix, hity + oriy, hitz + oriz);
                getTarget.transform.parent.position = hitPosition1;
            }
        }
        else
        {
            // When the ray hits nothing, the last target is saved only once per miss streak, and
            // the piece holds its last hit plus the offset.
            checka6 = true;
            if (!salida)
            {
                posiX = variax;
                posiY = variay;
                posiZ = variaz;
            }
            salida = true;
            ratonx = Input.mousePosition.x;
            ratonY = Input.mousePosition.y;
            hitPosition1 = new Vector3(hitx + orix, hity + oriy, hitz + oriz);
            getTarget.transform.parent.position = hitPosition1;
        }
        ratonx = Input.mousePosition.x;
        ratonY = Input.mousePosition.y;
    }

    public void doCheckSubsuelo()
    {
        vector = new Vector3(hitPosition.x, hitPosition.y - bajaRayo, hitPosition.z);
        checkCollisionSubsuelo = Physics.CheckSphere(vector, sphereRadius, mascaraSubsuelo);
    }

    public void doCheckTarget1()
    {
        // Probes up to three times above the target, raising variay by arribay after each occupied
        // probe; for example, with arribay 10 and two occupied levels the target rises by 20, and
        // check1 and check2 are set.
        vector = new Vector3(variax, variay + subeRayo, variaz);
        checkCollisionTarget1 = Physics.CheckSphere(vector, sphereRadius, mascaraSuelo);
        if (checkCollisionTarget1)
        {
            variay += arribay;
            check1 = true;
            vector = new Vector3(variax, variay + subeRayo, variaz);
            checkCollisionTarget1 = Physics.CheckSphere(vector, sphereRadius, mascaraSuelo);
            if (checkCollisionTarget1)
            {
                variay += arribay;
                check2 = true;
                vector = new Vector3(variax, variay + subeRayo, variaz);
                checkCollisionTarget1 = Physics.CheckSphere(vector, sphereRadius, mascaraSuelo);
                if (checkCollisionTarget1)
                {
                    variay += arribay;
                    check3 = true;
                }
            }
        }
    }

    public void doCheckTarget3()
    {
        vector = new Vector3(variax, variay + subeRayo, variaz);
        // Only ever sets checkSuelo1 to true, so the caller must clear it before each call.
        checkCollisionTarget1 = Physics.CheckSphere(vector, sphereRadius, mascaraSuelo1);
        if (checkCollisionTarget1)
        {
            checkSuelo1 = true;
        }
    }

    private GameObject ReturnClickedObject(out RaycastHit hit)
    {
        GameObject result = null;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // A block can be picked only when the sphere tested at distancia above it finds nothing on
        // mascara, which means nothing rests on it.
        if (Physics.Raycast(ray.origin, ray.direction * 10f, out hit) && hit.collider.gameObject.layer == LayerMask.NameToLayer("bloque"))
        {
            vector = new Vector3(hit.collider.gameObject.transform.position.x, hit.collider.gameObject.transform.position.y + distancia, hit.collider.gameObject.transform.position.z);
            esferita.transform.position = vector;
            checkCollision = Physics.CheckSphere(vector, sphereRadius, mascara);
            if (!checkCollision)
            {
                result = hit.collider.gameObject;
                // Moved to layer 2 so later raycasts ignore it while it is dragged.
                result.layer = 2;
            }
        }
        return result;
    }

    public void doBloquearCascadasTarget()
    {
        // Walks every sibling under the piece's parent; when a sibling has no esferas child, Find
        // returns null, the access throws and the catch skips that sibling.
        foreach (Transform item in getTarget.transform.parent)
        {
            try
            {
                esferaCentro = item.transform.Find("esferas").gameObject;
                esferaCentro.SetActive(false);
            }
            catch
            {
            }
        }
    }

    public void doDesbloquearCascadasTarget()
    {
        foreach (Transform item in getTarget.transform.parent)
        {
            try
            {
                esferaCentro = item.transform.Find("esferas").gameObject;
                esferaCentro.SetActive(true);
            }
            catch
            {
            }
        }
    }
}
