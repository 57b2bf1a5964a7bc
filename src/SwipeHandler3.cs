/*
 * Turns a camera rig around its vertical axis from drags that begin on a collider in the "entrada"
 * layer, with a screen-quadrant filter on drag direction. A press that finds such a collider makes
 * the rig follow horizontal pointer movement. On release, a fast enough drag shifts the target yaw
 * rotationFinal by 90 degrees, and the rig eases toward it whenever no drag is held. Start stores
 * the screen center; doComprobarGiro judges the whole press-to-release offset and doComprobarGiro1
 * each frame's move, both by the quadrant where the press began. In the touch handler a flick
 * needs both checks to pass, and in the mouse handler the per-frame check also gates the drag.
 * Update runs only the touch handler, and only while MoveBloque.MoviendoBloque is false.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class SwipeHandler3 : MonoBehaviour
{
    /// <summary>
    /// Rig whose yaw is driven here; each write zeroes its x and z Euler angles.
    /// </summary>
    public Transform EsferaCamera;

    public bool hayClick;
    public float smoothSpeed;
    public float degree;
    public float multiplicador;
    /// <summary>
    /// rotationFinal.y is the target yaw, moved only in 90-degree steps and never wrapped, which
    /// LerpAngle still handles as an angle.
    /// </summary>
    public Vector3 rotationInicial, rotationFinal;
    public GameObject getAreaRotation;
    public bool areaCorrecta;
    private int layer_mask;
    private bool inicio;
    private float diferenciaInicial, diferencia;
    public float porcentajeDiferencia;
    private bool permitirClick;
    private float nextFire;
    /// <summary>
    /// Static and shared by every instance; here it is only ever set to true.
    /// </summary>
    public static bool girado;

    #region "swipeCode"

    public enum FlickType
    {
        Inertia,
        MoveOne
    }

    /// <summary>
    /// Inertia makes a qualifying flick do nothing; any other value turns one quarter.
    /// </summary>
    public SwipeHandler3.FlickType flickType;
    public bool isSwiping1
    {
        // True from the first Moved frame; SW is not cleared on Ended, and length is set only by a
        // flick calculation, so it can stay true until the next press on the area.
        get { return SW || length != 0; }
    }
    public bool handleSwipes = true;
    public bool handleFlicks = true;
    /// <summary>
    /// Compared with the clamped force, so a value at or above maxForce turns flicks off.
    /// </summary>
    public float requiredForceForFlick = 7.0f;
    public bool lockToClosest = true;
    public float maxForce = 15.0f;

    /// <summary>
    /// Positions are stored as (x, 0, y), with the screen's vertical coordinate in z; the quadrant
    /// checks compare these z values with heightCenter.
    /// </summary>
    public Vector3 finalPosition, startpos, endpos, oldpos;
    public float length;
    public float startTime;
    /// <summary>
    /// mouseMove1 and mouseMove2 hold the latest horizontal and vertical pointer steps read by
    /// doComprobarGiro1.
    /// </summary>
    public float mouseMove1, mouseMove2, force;
    private bool SW,finished = true;

    /// <summary>
    /// Screen center in pixels, e.g. (640, 360) on a 1280×720 screen.
    /// </summary>
    public float widthCenter, heightCenter;

    /// <summary>
    /// permitidoGiro is the press-to-release verdict and permitidoGiro1 the latest per-frame one;
    /// true means the direction is allowed.
    /// </summary>
    public bool permitidoGiro,permitidoGiro1;

    #endregion

    // Use this for initialization
    void Start()
    {
        finished = true;
        inicio = true;
        permitirClick = true;
        rotationInicial = EsferaCamera.transform.eulerAngles;
        // The target starts at 0, so the first easing turns the rig to yaw 0 whatever its scene
        // rotation.
        rotationFinal = new Vector3(0, 0, 0);
        degree = 0;

        layer_mask = LayerMask.GetMask("entrada");

        // Taken once, so a later change of Screen.width or Screen.height does not move the
        // quadrant boundaries.
        widthCenter = Screen.width / 2f;
        heightCenter = Screen.height / 2f;

    }
    void Update()
    {
        // While MoveBloque.MoviendoBloque is true neither dragging nor easing runs.
        if (!MoveBloque.MoviendoBloque)
        {
            HandleMobileSwipe();
        }
    }

    private void HandleMobileSwipe()
    {

        if (permitirClick)
        {
            // Only exactly one touch is handled; otherwise hayClick keeps its last value and
            // easing stays paused if a drag was under way.
            if (Input.touchCount == 1)
            {

                Touch t = Input.GetTouch(0);

                if (t.phase == TouchPhase.Began)
                {

                    RaycastHit hit;
                    // The ray comes from Input.mousePosition; a miss clears areaCorrecta so this
                    // touch's later phases are dropped.
                    getAreaRotation = ReturnClickedObject1(out hit);
                    if (getAreaRotation != null)
                    {
                        areaCorrecta = true;
                        finished = false;
                        startTime = Time.time;
                        finalPosition = Vector3.zero;
                        length = 0f;

                        SW=false;
                        inicio = true;
                        // Also the reference point whose quadrant doComprobarGiro and
                        // doComprobarGiro1 use.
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



                // Set only on Began, so a touch that started off the area neither drags nor
                // flicks.
                if (areaCorrecta)
                {

                    if (t.phase == TouchPhase.Moved)
                    {

                        SW = true;
                        Vector3 currentPos = new Vector3(Input.GetTouch(0).position.x, 0, Input.GetTouch(0).position.y);

                        if (handleSwipes && currentPos.x != oldpos.x)
                        {
                            Vector3 nextpos = currentPos - oldpos;//se le resta la posicion actual menos la anterior y nos dará la longitud recorrida por el swipe
                            float swipedistance = nextpos.x < 0 ? (nextpos.magnitude * Time.deltaTime) : -(nextpos.magnitude * Time.deltaTime);//si el resultado del swipe es -1 sera 1 y se le restara o sumara dependiendo del resultado
                            // Example: a 50 px rightward move at 0.02 s gives 1, negated to -1,
                            // then × 0.2 × 0.4 = -0.08; with multiplicador 50 the yaw rises by 4°.
                            swipedistance *= 0.2f;

                            float swipedistance1=swipedistance*0.4f;
                            degree = -(swipedistance1 * multiplicador);
                            // The drag rotation itself is not filtered by quadrant on touch; only
                            // the flick is.
                            EsferaCamera.eulerAngles = new Vector3(0, EsferaCamera.eulerAngles.y + degree, 0);

                        }
                        // As the mouse path does with the axis deltas, the quadrant check for the
                        // flick uses this frame's move.
                        mouseMove1 = currentPos.x - oldpos.x;
                        // z is used because the screen's vertical coordinate is stored there.
                        mouseMove2 = currentPos.z - oldpos.z;
                        // Recomputed each Moved frame, so permitidoGiro1 at release reflects only
                        // the last step.
                        doComprobarGiro1();
                        // Must come after the deltas and the check, or both deltas would be zero.
                        oldpos = currentPos;

                    }
                    if (t.phase == TouchPhase.Stationary)
                    {
                        // A pause clears SW, so a release right after it skips the flick and the
                        // rig eases back.
                        SW = false;
                        finished = true;
                    }

                    if (t.phase == TouchPhase.Canceled)
                    {
                        SW = false;
                        finished = true;
                        // Cancel ends the drag with no flick test.
                        hayClick = false;
                    }

                    if (t.phase == TouchPhase.Ended)
                    {
                        // Cleared before the checks, so this frame eases whatever the checks
                        // decide.
                        hayClick = false;
                        if (SW && handleFlicks)
                        {

                            endpos = new Vector3(Input.GetTouch(0).position.x, 0, Input.GetTouch(0).position.y);
                            // Uses this frame's endpos and the press's startpos.
                            doComprobarGiro();
                            // permitidoGiro1 holds the check of the last Moved frame.
                            if (permitidoGiro && permitidoGiro1)
                            {
                                finalPosition = endpos - startpos;
                            
                                // Example: a release 200 px right of the start at 0.02 s gives 4,
                                // × 0.35 = 1.4; after 0.15 s, force = 9.33, beyond 7, so
                                // GirarDerecha runs.
                                length = finalPosition.x < 0 ? -(finalPosition.magnitude * Time.deltaTime) : finalPosition.magnitude * Time.deltaTime;
                                length *= 0.35f;//restricción para que toque +/- este valor

                                //hasta aqui se hace la operación y el resultado final es un valor negativo o positivo que debe asociarse a izquierda o derecha
                                float force = length / (Time.time - startTime);
                                // Clamped to ±maxForce; the clamp only matters for the threshold
                                // test when requiredForceForFlick is at least maxForce.
                                force = Mathf.Clamp(force, -maxForce, maxForce);
                            
                                if (handleFlicks && Mathf.Abs(force) > requiredForceForFlick)
                                {
                                    switch (flickType)
                                    {
                                        case FlickType.Inertia:
                                            break;
                                        default:
                                            // Negative length means a leftward release, which
                                            // lowers the target by 90 degrees.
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
                        }
                        finished = true;
                    }


                }

            }

        }
        //da el giro
        if (!hayClick)
        {
            // Easing: with smoothSpeed 5 and 0.016 s frames, each frame closes 8% of the remaining
            // angle, taking the short way across 0/360.
            EsferaCamera.eulerAngles = new Vector3(0, Mathf.LerpAngle(EsferaCamera.eulerAngles.y, rotationFinal.y, smoothSpeed * Time.deltaTime), 0);

        }
    }

    /// <summary>
    /// Mouse form: press tests the area, holding drags by the mouse axes, release checks quadrants
    /// and then force.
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
        // The easing below sits inside this check, so after a press off the area the rig stops
        // easing until a press on it.
        if (areaCorrecta)
        {
            if (Input.GetMouseButtonUp(0))
            {

                endpos = new Vector3(Input.mousePosition.x, 0, Input.mousePosition.y);
                doComprobarGiro();
                // Both the whole-drag check and the last frame's check must pass before the flick
                // is measured.
                if(permitidoGiro && permitidoGiro1)
                {    finalPosition = endpos - startpos;
                    // Signs are flipped relative to the touch path, and so is the test below
                    // (length > 0 turns left), so a leftward release still lowers the target; the
                    // factor here is 0.5.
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
            }

            if (!hayClick)
            {
                EsferaCamera.eulerAngles = new Vector3(0, Mathf.LerpAngle(EsferaCamera.eulerAngles.y, rotationFinal.y, smoothSpeed * Time.deltaTime), 0);

            }
            else
            {
                // Helper.GetMouseAxis values are used as this frame's horizontal and vertical
                // steps.
                mouseMove1 = Helper.GetMouseAxis(MouseAxis.x);
                mouseMove2 = Helper.GetMouseAxis(MouseAxis.y);
                // Recomputed every held frame, so the drag pauses on frames whose move the
                // quadrant rule rejects and resumes when it does not.
                doComprobarGiro1();
                if (permitidoGiro1 && handleSwipes && Input.GetMouseButton(0) && mouseMove1 != 0)
                {
                    float swipedistance = -(mouseMove1 * 1f);
                    degree = -(swipedistance * multiplicador);
                    // The two negations cancel, so the yaw changes by mouseMove1 times
                    // multiplicador.
                    EsferaCamera.eulerAngles = new Vector3(0, EsferaCamera.eulerAngles.y + degree, 0);

                }
            }

        }

    }

    /// <summary>
    /// Starts at true and clears it when the press-to-release offset has both components nonzero
    /// with the signs the press's quadrant rejects: from the lower right, right-down or left-up;
    /// from the upper right, right-up or left-down; from the lower left, right-up or left-down.
    /// These are the diagonals running toward or away from the screen center. Example: 1280×720,
    /// center (640, 360), press at (800, 200), release at (500, 260) is lower right, left and up,
    /// so permitidoGiro becomes false.
    /// </summary>
    public void doComprobarGiro()
    {
         permitidoGiro = true;
                 // A press exactly on the vertical center line counts as the left half, and one
                 // exactly on the horizontal line as the upper half.
                 if(startpos.x > widthCenter)
                 {
                    if(startpos.z < heightCenter)
                    {
                        if(endpos.x > startpos.x && endpos.z < startpos.z)
                        {
                            permitidoGiro = false;
                        }
                        if (endpos.x < startpos.x && endpos.z > startpos.z)
                        {
                            permitidoGiro = false;
                        }
                    }
                    else
                    {
                        if (endpos.x > startpos.x && endpos.z > startpos.z)
                        {
                            permitidoGiro = false;
                        }
                        if (endpos.x < startpos.x && endpos.z < startpos.z)
                        {
                            permitidoGiro = false;
                        }
                    }
                 }
                 else
                 {
                    // The upper-left quadrant has no branch, so any release from a press there
                    // passes.
                    if (startpos.z < heightCenter)
                    {
                        if (endpos.x > startpos.x && endpos.z > startpos.z)
                        {
                            permitidoGiro = false;
                        }
                        if (endpos.x < startpos.x && endpos.z < startpos.z)
                        {
                            permitidoGiro = false;
                        }
                    }
                 }
       
    }
    /// <summary>
    /// Same quadrant rules as doComprobarGiro, using this frame's pointer move (mouse axis deltas,
    /// or a touch's move) in place of the end-minus-start offset; a zero on either axis never blocks.
    /// </summary>
    public void doComprobarGiro1()
    {
         // Reset each call, so one allowed frame after a rejected one restores the drag.
         permitidoGiro1 = true;

        if (startpos.x > widthCenter)
        {
            if (startpos.z < heightCenter)
            {
                // Lower right: a step right and down, or left and up, is rejected.
                if (mouseMove1>0 && mouseMove2<0)
                {
                    permitidoGiro1 = false;
                }
                if (mouseMove1 < 0 && mouseMove2 > 0)
                {
                    permitidoGiro1 = false;
                }
            }
            else
            {
                // Upper right: a step right and up, or left and down, is rejected.
                if (mouseMove1 > 0 && mouseMove2 > 0)
                {
                    permitidoGiro1 = false;
                }
                if (mouseMove1 < 0 && mouseMove2 < 0)
                {
                    permitidoGiro1 = false;
                }
            }
        }
        else
        {
            // From the left half only the lower quadrant has rules; a press in the upper left
            // never blocks a step.
            if (startpos.z < heightCenter)
            {
                if (mouseMove1 < 0 && mouseMove2 < 0)
                {
                    permitidoGiro1 = false;
                }
                if (mouseMove1 > 0 && mouseMove2 > 0)
                {
                    permitidoGiro1 = false;
                }
            }
        }
       
    }

    /// <summary>
    /// Only moves the target; the rig reaches it by easing once hayClick is false.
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
    /// Returns the GameObject of the first "entrada" collider within 1000 units along the ray from
    /// the pointer, or null; the layer comparison repeats the mask's filter.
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
    /// Touch phases mark press and release, while positions and drag come from mouse input; this
    /// handler applies no quadrant checks.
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
