/*
 * Turns a camera rig around its vertical axis from one-finger drags that begin on a collider in
 * the "entrada" layer. Each frame, unless MoveBloque.MoviendoBloque is set, Update runs the touch
 * handler. A touch whose Began frame finds such a collider under Input.mousePosition makes the rig
 * follow horizontal finger movement. On release, a fast enough drag moves the target yaw
 * rotationFinal by 90 degrees through GirarDerecha or GirarIzquierda. Whenever no drag is held,
 * the rig eases toward that target, so a slow drag springs back. The mouse handler and the second
 * touch handler take the same press, drag and release steps from mouse input.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class SwipeHandler2 : MonoBehaviour
{

    /// <summary>
    /// Rig whose yaw is driven here; every write sets its x and z Euler angles to 0, so any pitch
    /// or roll it had is cleared at the first drag or easing step.
    /// </summary>
    public Transform EsferaCamera;
    public Vector3 posicionInicial, posicionFinal;
    /// <summary>
    /// True from a press that starts on the area until its release or cancel; while true the rig
    /// follows the pointer, while false it eases to rotationFinal.
    /// </summary>
    public bool hayClick;
    /// <summary>
    /// Easing rate per second: with 5 and a 0.016 s frame, each frame covers 8% of the remaining
    /// angle.
    /// </summary>
    public float smoothSpeed;
    public float degree;
    /// <summary>
    /// Scales drag distance into degrees; see the worked example in HandleMobileSwipe.
    /// </summary>
    public float multiplicador;
    /// <summary>
    /// rotationFinal.y is the target yaw; it moves in 90-degree steps without wrapping (0, -90,
    /// -180 and so on), which LerpAngle still treats as angles.
    /// </summary>
    public Vector3 rotationInicial, rotationFinal;
    public GameObject getAreaRotation;
    public bool areaCorrecta;
    /// <summary>
    /// Mask for the "entrada" layer, built in Start, so ReturnClickedObject1 needs Start to have
    /// run.
    /// </summary>
    private int layer_mask;
    private bool inicio;
    private float diferenciaInicial, diferencia;
    public float porcentajeDiferencia;
    private bool permitirClick;
    private float nextFire;
    /// <summary>
    /// Static, so it is shared by every instance; here it is only ever set to true, on each quarter
    /// turn.
    /// </summary>
    public static bool girado;


    #region "swipeCode"

    /// <summary>
    /// With Inertia a qualifying flick does nothing; any other value turns the rig one quarter.
    /// </summary>
    public enum FlickType
    {
        Inertia,
        MoveOne
    }

    public FlickType flickType;
    /// <summary>
    /// SW stays true after a touch ends from a Moved frame, and length is set only by the flick
    /// calculation; both are reset when the next touch starts on the area.
    /// </summary>
    public bool isSwiping1
    {
        get { return SW || length != 0; }
    }
    public bool handleSwipes = true;
    public bool handleFlicks = true;
    /// <summary>
    /// Compared with |force| after it is clamped to ±maxForce, so a value at or above maxForce
    /// turns flicks off entirely.
    /// </summary>
    public float requiredForceForFlick = 7.0f;
    public bool lockToClosest = true;
    public float maxForce = 15.0f;

    /// <summary>
    /// Screen positions stored as (x, 0, y): the screen's vertical coordinate lives in z, so
    /// magnitudes include vertical movement while signs come from x alone.
    /// </summary>
    private Vector3 finalPosition, startpos, endpos, oldpos;
    private float length;
    private float startTime;
    private float mouseMove1, force;
    private bool SW, finished = true;

    #endregion

    // Use this for initialization
    void Start()
    {
        finished = true;
        inicio = true;
        permitirClick = true;
        rotationInicial = EsferaCamera.transform.eulerAngles;
        // The target starts at 0 rather than at the rig's yaw, so the first easing turns the rig
        // to yaw 0 whatever its scene rotation.
        rotationFinal = new Vector3(0, 0, 0);
        degree = 0;
        layer_mask = LayerMask.GetMask("entrada");



    }
    void Update()
    {
        // While MoveBloque.MoviendoBloque is true, neither dragging nor easing runs, so the rig
        // holds its yaw.
        if (!MoveBloque.MoviendoBloque)
        {
            HandleMobileSwipe();
        }

    }

    private void HandleMobileSwipe()
    {

        if (permitirClick)
        {

            // Only exactly one touch is handled; with none or several, hayClick keeps its last
            // value, so a second finger mid-drag also halts the easing.
            if (Input.touchCount == 1)
            {

                Touch t = Input.GetTouch(0);

                if (t.phase == TouchPhase.Began)
                {

                    RaycastHit hit;
                    // The ray is cast from Input.mousePosition, not from the touch's own position;
                    // a miss clears areaCorrecta so the rest of this touch is ignored.
                    getAreaRotation = ReturnClickedObject1(out hit);
                    if (getAreaRotation != null)
                    {
                        areaCorrecta = true;
                        finished = false;
                        startTime = Time.time;
                        finalPosition = Vector3.zero;
                        // length and SW are cleared so the flick test of this touch starts fresh.
                        length = 0f;

                        SW = false;
                        inicio = true;
                        startpos = new Vector3(Input.GetTouch(0).position.x, 0, Input.GetTouch(0).position.y);
                        oldpos = startpos;
                        rotationInicial = EsferaCamera.transform.eulerAngles;
                        hayClick = true;

                    }
                    else
                    {
                        areaCorrecta = false;
                    }
                }



                // Set only on Began, so the phases of a touch that started off the area are
                // dropped.
                if (areaCorrecta)
                {

                    if (t.phase == TouchPhase.Moved)
                    {

                        SW = true;
                        Vector3 currentPos = new Vector3(Input.GetTouch(0).position.x, 0, Input.GetTouch(0).position.y);

                        // A purely vertical move skips rotation but still updates oldpos below.
                        if (handleSwipes && currentPos.x != oldpos.x)
                        {
                            Vector3 nextpos = currentPos - oldpos;//se le resta la posicion actual menos la anterior y nos dará la longitud recorrida por el swipe
                            float swipedistance = nextpos.x < 0 ? (nextpos.magnitude * Time.deltaTime) : -(nextpos.magnitude * Time.deltaTime);//si el resultado del swipe es -1 sera 1 y se le restara o sumara dependiendo del resultado
                            // Example: a 30 px leftward move at 0.016 s per frame gives 0.48, then
                            // × 0.2 × 0.4 = 0.0384, and with multiplicador 100 the yaw changes by
                            // -3.84°; the same move rightward gives +3.84°.
                            swipedistance *= 0.2f;
                            float swipedistance1 = swipedistance * 0.4f;
                            degree = -(swipedistance1 * multiplicador);
                            EsferaCamera.eulerAngles = new Vector3(0, EsferaCamera.eulerAngles.y + degree, 0);

                        }
                        // Updated after the rotation so the next Moved frame measures only its own
                        // step.
                        oldpos = currentPos;

                    }
                    if (t.phase == TouchPhase.Stationary)
                    {
                        // A pause clears SW, so an Ended right after it skips the flick test
                        // unless another Moved frame comes first.
                        SW = false;
                        finished = true;
                    }

                    if (t.phase == TouchPhase.Canceled)
                    {
                        SW = false;
                        finished = true;
                        // Cancel clears hayClick without a flick, so the rig eases back to the
                        // unchanged target.
                        hayClick = false;
                    }

                    if (t.phase == TouchPhase.Ended)
                    {
                        // Cleared first so the easing below already runs on this frame.
                        hayClick = false;
                        if (SW && handleFlicks)
                        {


                            endpos = new Vector3(Input.GetTouch(0).position.x, 0, Input.GetTouch(0).position.y);
                            finalPosition = endpos - startpos;
                            // Example: a release 300 px left and 40 px up from the start has
                            // magnitude ≈ 302.7; × 0.016 s = 4.84, signed -4.84 by the leftward x,
                            // × 0.35 = -1.69.
                            length = finalPosition.x < 0 ? -(finalPosition.magnitude * Time.deltaTime) : finalPosition.magnitude * Time.deltaTime;
                            length *= 0.35f;

                            // Divided by the whole touch time: after 0.2 s the example gives
                            // -8.47, inside ±15 and beyond 7, so GirarIzquierda runs.
                            float force = length / (Time.time - startTime);
                            force = Mathf.Clamp(force, -maxForce, maxForce);

                            if (handleFlicks && Mathf.Abs(force) > requiredForceForFlick)
                            {
                                switch (flickType)
                                {
                                    case FlickType.Inertia:
                                        break;
                                    default:
                                        // A leftward release lowers the target yaw by 90 degrees,
                                        // a rightward one raises it.
                                        if (length < 0)
                                        {//de derecha a izquierda
                                            GirarIzquierda();
                                        }
                                        else
                                        {
                                            GirarDerecha();
                                        }
                                        break;
                                }

                            }
                        }
                        finished = true;
                    }

                }

            }

        }

        // Once the finger is lifted or the touch cancelled, the rig eases toward rotationFinal,
        // also after a pause (a Stationary phase) that ruled out a flick.
        if (!hayClick)
        {
            // LerpAngle takes the short way across 0/360: from yaw 350 toward a target of -90
            // (that is, 270) it turns down by 80 degrees.
            EsferaCamera.eulerAngles = new Vector3(0, Mathf.LerpAngle(EsferaCamera.eulerAngles.y, rotationFinal.y, smoothSpeed * Time.deltaTime), 0);

        }
    }

    /// <summary>
    /// Mouse form of the same steps: a press tests the area, holding drags by the horizontal mouse
    /// axis, and release tests for a flick.
    /// </summary>
    private void HandleMouseSwipe()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            getAreaRotation = ReturnClickedObject1(out hit);
            if (getAreaRotation != null)
            {
                areaCorrecta = true;
                startTime = Time.time;
                finalPosition = Vector3.zero;
                length = 0f;
                startpos = new Vector3(Input.mousePosition.x, 0, Input.mousePosition.y);
                rotationInicial = EsferaCamera.transform.eulerAngles;
                hayClick = true;
            }
            else
            {
                areaCorrecta = false;
            }
        }
        // Here the easing sits inside the area check, so after a press off the area the rig stops
        // easing until the next press on it.
        if (areaCorrecta)
        {
            if (Input.GetMouseButtonUp(0))
            {

                endpos = new Vector3(Input.mousePosition.x, 0, Input.mousePosition.y);
                finalPosition = endpos - startpos;
                // Signs are flipped relative to the touch path, and so is the test below (length >
                // 0 turns left), so a leftward release still lowers the target; the factor is 0.5
                // here.
                length = finalPosition.x < 0 ? finalPosition.magnitude * Time.deltaTime : -(finalPosition.magnitude * Time.deltaTime);
                length *= 0.5f;

                force = length / (Time.time - startTime);
                force = Mathf.Clamp(force, -maxForce, maxForce);

                // Cleared before the flick test so this frame already eases instead of dragging.
                hayClick = false;
                if (handleFlicks && Mathf.Abs(force) > requiredForceForFlick)
                {
                    switch (flickType)
                    {
                        case FlickType.Inertia:
                            break;
                        default:
                            if (length > 0)
                            {//de derecha a izquierda
                                GirarIzquierda();
                            }
                            else
                            {
                                GirarDerecha();
                            }
                            break;
                    }

                }
            }

            if (!hayClick)
            {
                EsferaCamera.eulerAngles = new Vector3(0, Mathf.LerpAngle(EsferaCamera.eulerAngles.y, rotationFinal.y, smoothSpeed * Time.deltaTime), 0);

            }
            else
            {
                // The two negations below cancel, so degree is this axis value times
                // multiplicador.
                mouseMove1 = Helper.GetMouseAxis(MouseAxis.x);
                if (handleSwipes && Input.GetMouseButton(0) && mouseMove1 != 0)
                {
                    float swipedistance = -(mouseMove1 * 1f);
                    degree = -(swipedistance * multiplicador);
                    EsferaCamera.eulerAngles = new Vector3(0, EsferaCamera.eulerAngles.y + degree, 0);

                }
            }

        }

    }

    /// <summary>
    /// Only moves the target; the rig reaches it through the easing step once hayClick is false.
    /// </summary>
    public void GirarDerecha()
    {
        rotationFinal.y = rotationFinal.y + 90.0f;
        girado = true;
    }

    public void GirarIzquierda()
    {
        rotationFinal.y = rotationFinal.y - 90.0f;
        girado = true;
    }


    /// <summary>
    /// Returns the GameObject of the first "entrada" collider within 1000 units along the ray, or
    /// null; the layer comparison repeats the mask's filter, and callers here ignore the out hit.
    /// </summary>
    GameObject ReturnClickedObject1(out RaycastHit hit)
    {
        GameObject target = null;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray.origin, ray.direction * 10, out hit, 1000, layer_mask))
        {
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("entrada"))
            {
                target = hit.collider.gameObject;
            }
        }
        return target;
    }

    /// <summary>
    /// Touch phases decide press and release, while positions, the drag amount and the held-button
    /// test come from mouse input as in HandleMouseSwipe.
    /// </summary>
    void HandleMobileSwipe2()
    {
        Touch t = Input.GetTouch(0);


        if (t.phase == TouchPhase.Began)
        {
            RaycastHit hit;
            getAreaRotation = ReturnClickedObject1(out hit);
            if (getAreaRotation != null)
            {
                areaCorrecta = true;
                startTime = Time.time;
                finalPosition = Vector3.zero;
                length = 0f;
                startpos = new Vector3(Input.mousePosition.x, 0, Input.mousePosition.y);
                rotationInicial = EsferaCamera.transform.eulerAngles;
                hayClick = true;
            }
            else
            {
                areaCorrecta = false;
            }
        }

        if (areaCorrecta)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {

                endpos = new Vector3(Input.mousePosition.x, 0, Input.mousePosition.y);
                finalPosition = endpos - startpos;
                length = finalPosition.x < 0 ? finalPosition.magnitude * Time.deltaTime : -(finalPosition.magnitude * Time.deltaTime);
                length *= 0.5f;

                force = length / (Time.time - startTime);
                force = Mathf.Clamp(force, -maxForce, maxForce);

                hayClick = false;
                if (handleFlicks && Mathf.Abs(force) > requiredForceForFlick)
                {
                    switch (flickType)
                    {
                        case FlickType.Inertia:
                            break;
                        default:
                            if (length > 0)
                            {//de derecha a izquierda
                                GirarIzquierda();
                            }
                            else
                            {
                                GirarDerecha();
                            }
                            break;
                    }

                }
            }

            if (!hayClick)
            {
                EsferaCamera.eulerAngles = new Vector3(0, Mathf.LerpAngle(EsferaCamera.eulerAngles.y, rotationFinal.y, smoothSpeed * Time.deltaTime), 0);

            }
            else
            {
                mouseMove1 = Helper.GetMouseAxis(MouseAxis.x);
                if (handleSwipes && Input.GetMouseButton(0) && mouseMove1 != 0)
                {
                    float swipedistance = -(mouseMove1 * 1f);
                    degree = -(swipedistance * multiplicador);
                    EsferaCamera.eulerAngles = new Vector3(0, EsferaCamera.eulerAngles.y + degree, 0);

                }
            }

        }

    }
}
