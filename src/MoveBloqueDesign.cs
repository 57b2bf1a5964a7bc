/*
 * Lets the player drag blocks across the board, with every step set directly inside Update and no
 * easing. A press picks a free block through ReturnClickedObject. Holding moves the block each
 * frame to the board point under the offset cursor plus the grab offset. A release puts the block
 * straight onto the guide plane, which always follows the hovered tile within fixed board limits.
 * objetoCambiado is static and shared by every instance.
 */
using UnityEngine;


public class MoveBloqueDesign : MonoBehaviour
{
    /// <summary>
    /// Set to true on every release that had a picked block and never cleared here.
    /// </summary>
    public static bool objetoCambiado;
    public bool cambiado = false;
    public float smoothSpeed = 2.5f;

    private GameObject getTarget;




    public LayerMask mask = -1;

    public GameObject target1;

    public GameObject esferaGuia;
    /// <summary>
    /// Always moved to the hovered cell; at release the block lands 4.2 above it.
    /// </summary>
    public GameObject planoGuia;

    private bool isMouseDragging;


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
    public LayerMask mascaraSubsuelo;
    Vector3 vector;
    public bool checkCollision;
    public bool checkCollisionSubsuelo;
    public bool checkCollisionTarget1;
    /// <summary>
    /// Record which raises doCheckTarget1 applied this frame.
    /// </summary>
    public bool check1;
    public bool check2;
    public bool check3;
    public GameObject esferita;
    public float sphereRadius = 1f;
    /// <summary>
    /// True from a pick until the first board-hit frame, which records the grab offset.
    /// </summary>
    private bool faseA = false;
    private float orix;
    private float oriy;
    private float oriz;
    private float variablex;
    private float variablez;
    public float varx = -20f;
    public float vary = 20f;
    public float desfase;
    private float desfase_old;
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
    public float variax;
    public float variay;
    public float variaz;
    public float posiX;
    public float posiY;
    public float posiZ;
    public float arribay;
    /// <summary>
    /// True while the drag ray hits nothing; posiX/Y/Z keep the cell from before the miss.
    /// </summary>
    public bool salida;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Cleared every frame, so they show only this frame's raises.
        check1 = false;
        check2 = false;
        check3 = false;
        if (Input.GetMouseButtonDown(0))
        {
          
            RaycastHit hitClic;
            getTarget = ReturnClickedObject(out hitClic);
            // A press that finds no free block starts no drag.
            if (getTarget != null)
            {
                faseA = true;
                cogeObjeto = true;

                isMouseDragging = true;


                RaycastHit hit;
                Vector2 posi = new Vector2(Input.mousePosition.x + varx, Input.mousePosition.y + vary);
                Ray ray = Camera.main.ScreenPointToRay(posi);
                // Places the block at (-10, +16, -10) from the hit point. In the same frame the
                // drag step casts the same ray and, with faseA set, moves the block 35 above the
                // guide, replacing this position.
                if (Physics.Raycast(ray, out hit) && hit.collider.gameObject.tag=="Map")
                {
                    hitPosition = hit.point;
                    esferaGuia.transform.position =hit.point;
                    hitPosition1 = new Vector3(hit.point.x-10f, hit.point.y+16f, hit.point.z-10f);
                    hitPosition2 = new Vector3(hit.point.x, hit.point.y + 16f, hit.point.z);
                    getTarget.transform.parent.position = hitPosition1;
                }
               

               
                
            }

        }

        if (Input.GetMouseButtonUp(0))
        {
            isMouseDragging = false;
            faseA = false;

            if (getTarget != null)
            {
                // Restores the bloque layer so the block can be picked again. The guide is not
                // reset on a press, so releasing without hovering a tile uses whatever cell it
                // marked last.
                getTarget.layer = LayerMask.NameToLayer("bloque");
                getTarget.transform.parent.position = new Vector3(planoGuia.transform.position.x, planoGuia.transform.position.y + 4.2f, planoGuia.transform.position.z);
                objetoCambiado = true;
                cambiado = objetoCambiado;
            }

        }

        if (isMouseDragging)
        {

            RaycastHit hit;
            Vector2 posi = new Vector2(Input.mousePosition.x + varx, Input.mousePosition.y + vary);
            Ray ray = Camera.main.ScreenPointToRay(posi);
            if (Physics.Raycast(ray, out hit))
            {
               
                if (hit.collider.gameObject.tag == "Map")
                {





                    // Restores the cell saved when the ray first missed everything.
                    if (salida == true)
                    {
                        variax = posiX;
                        variay = posiY;
                        variaz = posiZ;
                        salida = false;
                    }
                    target1 = hit.collider.gameObject;
                    hitPosition = hit.point;
                    hity = hit.point.y;
               

                    // An x below -40 becomes -30, e.g. -55 gives -30 while -35 stays. z is held in
                    // [-40, 120].
                    if (hit.point.x < -40f)
                    {
                        hitx = -30f;
                    }
                    else
                    {
                        hitx = hit.point.x;
                    }
                   
                    hitz = hit.point.z;
                    if (hit.point.z < -40f)
                    {
                        hitz = -40f;
                    }
                    if (hit.point.z > 120f)
                    {
                        hitz = 120f;
                    }

                    // The cell is the hit tile's position, clamped to [-20, 100] on both x and z.
                    variax = target1.transform.position.x;
                    if (target1.transform.position.x < -20f)
                    {
                        variax = -20f;
                    }
                    if (target1.transform.position.x > 100f)
                    {
                        variax = 100f;
                    }



                    variay = target1.transform.position.y;
                    variaz = target1.transform.position.z;
                    if (target1.transform.position.z < -20f)
                    {
                        variaz = -20f;
                    }
                    if (target1.transform.position.z > 100f)
                    {
                        variaz = 100f;
                    }

                    doCheckTarget1();
               
      
                // Updated on every board-hit frame, with no check for which layer or height the
                // cell is on.
                planoGuia.transform.position = new Vector3(variax, variay, variaz);
                ratonx = Input.mousePosition.x;
                ratonY = Input.mousePosition.y;



                // First board-hit frame: the block jumps 35 above the guide, and the offset is
                // recorded. E.g. a guide at (20,0,30) and a hit at (23,0,28) give ori (-3,35,2).
                if (faseA == true)
                {
                    hitPosition2 = new Vector3(planoGuia.transform.position.x, planoGuia.transform.position.y + 35f, planoGuia.transform.position.z);
                    getTarget.transform.parent.position = hitPosition2;
                        orix = planoGuia.transform.position.x - hit.point.x;
                        oriy = planoGuia.transform.position.y - hit.point.y + 35f;
                        oriz = planoGuia.transform.position.z - hit.point.z;
                    faseA = false;
                }
                else
                {
                    // The block follows the clamped hit point plus the offset directly, e.g. a hit
                    // at (40,0,50) gives (37,35,52).
                    hitPosition1 = new Vector3(hitx + orix, hity + oriy, hitz + oriz);
                    getTarget.transform.parent.position = hitPosition1;
                }
            }
            else
            {
               // A hit on something not tagged Map reuses the last hit values.
               hitPosition1 = new Vector3(hitx + orix, hity + oriy, hitz + oriz);
                    getTarget.transform.parent.position = hitPosition1;
                        }
               
            }
            else
            {
                // Saved only on the first missed frame; later misses keep the older cell.
                if (salida == false)
                {

                    posiX = variax;
                    posiY = variay;
                    posiZ = variaz;
                }
                salida = true;

         
                hitPosition1 = new Vector3(hitx + orix, hity + oriy, hitz + oriz);
                getTarget.transform.parent.position = hitPosition1;
            }

        }
    }


    /// <summary>
    /// Returns the clicked object only if it is on the bloque layer and a sphere distancia above it
    /// overlaps nothing in mascara. The object goes to layer 2, the Ignore Raycast layer, so drag
    /// rays pass through it.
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
                    target = hit.collider.gameObject;
                    target.layer = 2;
                }
            }

        }
        return target;
    }

    /// <summary>
    /// Probes bajaRayo below the last board hit against mascaraSubsuelo.
    /// </summary>
    public void doCheckSubsuelo()
    {
        vector = new Vector3(hitPosition.x, hitPosition.y - bajaRayo, hitPosition.z);

        checkCollisionSubsuelo = Physics.CheckSphere(vector, sphereRadius, mascaraSubsuelo);
    }
    /// <summary>
    /// Up to three probes against mascara, the same mask the pick check uses. Each hit raises
    /// variay by arribay and sets the matching flag. E.g. arribay 10 with hits on the first two
    /// probes gives +20 with check1 and check2 set.
    /// </summary>
    public void doCheckTarget1()
    {
        vector = new Vector3(variax, variay + subeRayo, variaz);
        checkCollisionTarget1 = Physics.CheckSphere(vector, sphereRadius, mascara);
        if (checkCollisionTarget1)
        {
            variay = variay + arribay;
            check1 = true;
            vector = new Vector3(variax, variay + subeRayo, variaz);
            checkCollisionTarget1 = Physics.CheckSphere(vector, sphereRadius, mascara);
            if (checkCollisionTarget1)
            {
                variay = variay + arribay;
                check2 = true;
                 vector = new Vector3(variax, variay + subeRayo, variaz);
                checkCollisionTarget1 = Physics.CheckSphere(vector, sphereRadius, mascara);
                if (checkCollisionTarget1)
                {
                    variay = variay + arribay;
                    check3 = true;
                }

            }
          
        }

    }



}
