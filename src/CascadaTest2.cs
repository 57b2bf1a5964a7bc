/*
 * Builds a waterfall off one side of this object whose prefab, offset and scale depend on how far
 * the ground drops on that side and on a colour index. Start fixes the side from the four edge
 * flags. Every frame doControlAltura probes 20 units out, at steps of 7.92 downward, and turns the
 * first hit into a height level. When that level changes, Update destroys the old waterfall, hides
 * both marker spheres and, for a non-zero level, calls doControlCascada. That method fills the
 * shared position and scale fields through doAsignarValores, instantiates the prefab and places
 * the exit sphere. CheckCollision leaves its last probe point in vector2, and doCheckSuelo reuses
 * that point to decide whether the filter sphere is shown.
 */
using UnityEngine;

public class CascadaTest2 : MonoBehaviour
{
    /// <summary>
    /// Exit marker: doControlCascada retags it with the colour and doActivarEsferaSalida gives it a
    /// local position under the waterfall; Update hides it when a waterfall is torn down.
    /// </summary>
    public GameObject esferaSalida;
    /// <summary>
    /// Prefab grid: the first digit is the colour index (1 to 4) and the suffix is the height band,
    /// with _1 for level 1, _2 for levels 2 and 3, and _3 for anything higher.
    /// </summary>
    public GameObject prefabCas1_1;
    public GameObject prefabCas2_1;
    public GameObject prefabCas3_1;
    public GameObject prefabCas4_1;

    public GameObject prefabCas1_2;
    public GameObject prefabCas2_2;
    public GameObject prefabCas3_2;
    public GameObject prefabCas4_2;

    public GameObject prefabCas1_3;
    public GameObject prefabCas2_3;
    public GameObject prefabCas3_3;
    public GameObject prefabCas4_3;

    /// <summary>
    /// Shown only when a collider tagged Map1 overlaps the point where the height probe stopped;
    /// doActivarEsferaFiltrante positions it.
    /// </summary>
    public GameObject esferaFiltrante;

    public GameObject prefabEsfera;

    /// <summary>
    /// Colour index 1 to 4 that selects the prefab row and the exit sphere tag. It is read only
    /// when a waterfall is built, so changing it alone does not trigger a rebuild.
    /// </summary>
    public int color = 1;

    /// <summary>
    /// Edge flags choosing the side the waterfall faces. Start and doAsignarValores test them in
    /// order 1 to 4, so when several are set the last one wins. With none set, the probe stays at
    /// the (+20, +20) default.
    /// </summary>
    public bool cascada1;
    public bool cascada2;
    public bool cascada3;
    public bool cascada4;
    /// <summary>
    /// Level found this frame: 1 to 5 is the index of the first probe depth that hit, and 0 means
    /// either the probe at depth 0 hit or no probe hit.
    /// </summary>
    public int altura;
    /// <summary>
    /// Level at the last rebuild; Update compares against it so a waterfall is rebuilt only when
    /// the level changes.
    /// </summary>
    public int altura_old;

    /// <summary>
    /// Waterfall currently instantiated as a child of this object.
    /// </summary>
    private GameObject cascada;
    /// <summary>
    /// Set just before doControlCascada is called and cleared at the end of it, so a build happens
    /// once per request.
    /// </summary>
    private bool instanciar;

    public bool checkSuelo;
    public float distan_y;
    /// <summary>
    /// Horizontal offset from this object to the ground probe, chosen by the edge flag in Start.
    /// </summary>
    private float distancia_x = 20f;
    private float distancia_z = 20f;
    private float sphereRadius = 2f;

    /// <summary>
    /// Local position, yaw in degrees and scale of the waterfall. Start seeds x, z and yaw, and
    /// doAsignarValores rewrites x, y, z and scale before each build.
    /// </summary>
    private float var_x;
    private float var_y;
    private float var_z;
    private float var_rota;
    private float varScalex;
    private float varScaley;
    private float varScalez;
    private float variablex;
    private float variablez;

    /// <summary>
    /// Centre of the most recent probe sphere, written by CheckCollision. After doControlAltura it
    /// is the first depth that hit, or the deepest one tried when none did.
    /// </summary>
    private Vector3 vector2;
    private Vector3 vector5;

    public LayerMask mascaraSuelo;
    /// <summary>
    /// Local position of the exit sphere: x and z come from the edge flag, y from the level.
    /// </summary>
    private float varx_esfera;
    private float vary_esfera;
    private float varz_esfera;
    public int contador;
    public int control = 3;
    public float tanteoY = 0.76f;
    public bool hacerProceso;

    // Use this for initialization
    void Start()
    {

        contador = 0;
        altura_old = 0;

        // Each flag places the probe 20 units out along one axis, the waterfall 1.7 out along the
        // same axis, a yaw facing that side and the exit sphere 2 out.
        if (cascada1)
        {
            distancia_x = -20f;
            distancia_z = 0f;
            var_x = -1.7f;
            var_z = 0f;
            var_rota = 90f;
            varx_esfera = -2f;
            varz_esfera = 0f;
        }
        if (cascada2)
        {
            distancia_x = 0f;
            distancia_z = 20f;
            var_x = 0f;
            var_z = 1.7f;
            var_rota = 180f;
            varx_esfera = 0f;
            varz_esfera = 2f;
        }
        if (cascada3)
        {
            distancia_x = 20f;
            distancia_z = 0f;
            var_x = 1.7f;
            var_z = 0f;
            var_rota = -90f;
            varx_esfera = 2f;
            varz_esfera = 0f;
        }

        if (cascada4)
        {
            distancia_x = 0f;
            distancia_z = -20f;
            var_x = 0f;
            var_z = -1.7f;
            var_rota = 0f;
            varx_esfera = 0f;
            varz_esfera = -2f;

        }

    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame and costs up to six sphere checks, so a level change is picked up on
        // the frame the ground moves.
        doControlAltura();

        if (altura_old != altura)
        {
            // Tearing down also hides both marker spheres, so dropping to level 0 leaves nothing
            // visible.
            if (cascada != null)
            {
                Destroy(cascada);
                esferaSalida.SetActive(false);
                esferaFiltrante.SetActive(false);
            }

            if (altura != 0)
            {
                instanciar = true;
                doControlCascada();
            }

            // Stored even for level 0, so returning to 0 is not handled again on the next frame.
            altura_old = altura;
        }
    }

    /// <summary>
    /// Probes at depths 0, 7.92, 15.84, 23.76, 31.68 and 39.6 and stops at the first hit. Example:
    /// misses at 0 and 7.92 and a hit at 15.84 give level 2. A hit at depth 0, or no hit at all,
    /// leaves level 0.
    /// </summary>
    private void doControlAltura()
    {
        altura = 0;
        checkSuelo = false;
        distan_y = 0f;
        checkSuelo = CheckCollision(distan_y);
        if (!checkSuelo)
        {
            distan_y = 7.92f;
            checkSuelo = CheckCollision(distan_y);
            if (!checkSuelo)
            {
                distan_y = 15.84f;
                checkSuelo = CheckCollision(distan_y);
                if (!checkSuelo)
                {
                    distan_y = 23.76f;
                    checkSuelo = CheckCollision(distan_y);
                    if (!checkSuelo)
                    {
                        distan_y = 31.68f;
                        checkSuelo = CheckCollision(distan_y);
                        if (!checkSuelo)
                        {
                            distan_y = 39.6f;
                            checkSuelo = CheckCollision(distan_y);
                            if (checkSuelo)
                            {
                                altura = 5;
                            }
                        }
                        else {
                            altura = 4;
                        }

                    }
                    else {
                        altura = 3;
                    }

                }
                else {
                    altura = 2;
                }
            }
            else {
                altura = 1;
            }
        }
        else {
            altura = 0;
        }
    }

    /// <summary>
    /// Does nothing unless instanciar is set. Example: colour 3 at level 2 picks prefabCas3_2, and
    /// level 5 picks prefabCas3_3.
    /// </summary>
    private void doControlCascada()
    {
        if (instanciar)
        {
            doAsignarValores();
            if (color == 1)
            {
                esferaSalida.gameObject.tag = "color1";
                if (altura == 1)
                {
                    cascada = Instantiate(prefabCas1_1, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                }
                else if (altura == 2 || altura == 3) {
                    cascada = Instantiate(prefabCas1_2, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                }
                else {
                    cascada = Instantiate(prefabCas1_3, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                }

            }
            if (color == 2)
            {
                esferaSalida.gameObject.tag = "color2";
                if (altura == 1)
                {
                    cascada = Instantiate(prefabCas2_1, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                }
                else if (altura == 2 || altura == 3) {
                    cascada = Instantiate(prefabCas2_2, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                }
                else
                {
                    cascada = Instantiate(prefabCas2_3, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                }

            }
            if (color == 3)
            {
                esferaSalida.gameObject.tag = "color3";
                if (altura == 1)
                {
                    cascada = Instantiate(prefabCas3_1, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                }
                else if (altura == 2 || altura == 3) {
                    cascada = Instantiate(prefabCas3_2, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                }
                else {
                    cascada = Instantiate(prefabCas3_3, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                }

            }
            if (color == 4)
            {
                esferaSalida.gameObject.tag = "color4";
                if (altura == 1) {
                    cascada = Instantiate(prefabCas4_1, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                }
                else if (altura == 2 || altura == 3) {
                    cascada = Instantiate(prefabCas4_2, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                }
                else
                {
                    cascada = Instantiate(prefabCas4_3, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                }

            }

            // Assigning parent keeps the world rotation given to Instantiate. The position and
            // scale are then reset in local space, replacing the Instantiate position.
            cascada.transform.parent = transform;
            cascada.transform.localPosition = new Vector3(var_x, var_y, var_z);
            cascada.transform.localScale = new Vector3(varScalex, varScaley, varScalez);
            // Must come after the build because it relies on vector2 from doControlAltura and the
            // level used by doAsignarValores.
            doActivarEsferaSalida();
            instanciar = false;
        }
    }

    private void doActivarEsferaSalida() {
        // Runs before the exit sphere is shown, so the filter sphere's state matches the new
        // level.
        doCheckSuelo();

        esferaSalida.SetActive(true);
        esferaSalida.transform.localPosition = new Vector3(varx_esfera, vary_esfera, varz_esfera);

    }

    /// <summary>
    /// Fills the waterfall's local y and scale for levels 1 to 5 and its horizontal offset on the
    /// edge side. Example: level 1 with cascada3 gives var_x 1.811, var_z 0, var_y -0.289 and scale
    /// (0.42, 0.2, 0.5).
    /// </summary>
    private void doAsignarValores()
    {
        // The horizontal offset is 1.7 except at level 1, where it becomes 1.811.
        variablex = 1.7f;
        variablez = 0f;

        if (altura == 1)
        {

            variablex = 1.811f;
            var_y = -0.289f;
            varScalex = 0.42f;
            varScaley = 0.2f;
            varScalez = 0.5f;
        }
        if (altura == 2)
        {

            var_y = -0.506f;
            varScalex = 0.5f;
            varScaley = 0.42f;
            varScalez = 0.45f;
        }
        if (altura == 3)
        {

            var_y = -0.726f;
            varScalex = 0.5f;
            varScaley = 0.7f;
            varScalez = 0.45f;
        }
        if (altura == 4)
        {

            var_y = -0.64f;
            varScalex = 0.5f;
            varScaley = 0.57f;
            varScalez = 0.38f;
        }
        if (altura == 5)
        {
            var_y = -0.712f;
            varScalex = 0.5f;
            varScaley = 0.65f;
            varScalez = 0.38f;
        }


        // Maps the offset onto the side: cascada1 to -x, cascada2 to +z, cascada3 to +x, cascada4
        // to -z. With no flag set, var_x and var_z keep their zero defaults.
        if (cascada1)
        {

            var_z = variablez;
            var_x = -variablex;


        }
        if (cascada2)
        {

            var_x = variablez;
            var_z = variablex;
        }
        if (cascada3)
        {

            var_z = variablez;
            var_x = variablex;
        }
        if (cascada4)
        {

            var_x = variablez;
            var_z = -variablex;
        }

        // The exit sphere drops 0.8 per level: level 3 gives -0.8 - 1.6 = -2.4.
        vary_esfera = -0.8f - 0.8f * (altura - 1);


    }

    /// <summary>
    /// Collects the ground-mask colliders overlapping vector2, which is the ground that set the
    /// level, and checks whether any of them is tagged Map1.
    /// </summary>
    private void doCheckSuelo()
    {
        Collider[] colliders = Physics.OverlapSphere(vector2, sphereRadius, mascaraSuelo);
        bool esMap1 = false;
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].tag == "Map1")
            {
                esMap1 = true;
            }
        }

        if (esMap1)
        {
            doActivarEsferaFiltrante();

        }
        else {
            esferaFiltrante.SetActive(false);
        }
    }

    /// <summary>
    /// Places the filter sphere beside the waterfall on the same side. Its height follows 0.35 -
    /// 0.76 per level, so level 2 gives 0.35 - 1.52 = -1.17. Levels 4 and 5 use the fixed values
    /// -2.71 and -3.47 instead.
    /// </summary>
    private void doActivarEsferaFiltrante()
    {
        float varx = 0;

        float vary = 0.35f - altura * (0.76f);
        if (altura == 1)
        {
            varx = 1.8f;
        }
        if (altura == 2)
        {
            varx = 1.88f;
        }
        if (altura == 3)
        {
            varx = 1.9f;
        }
        if (altura == 4)
        {
            varx = 1.95f;
            vary = -2.71f;
        }
        if (altura == 5)
        {
            varx = 1.95f;
            vary = -3.47f;
        }



        // Same side mapping as doAsignarValores; with several flags set, the last assignment wins.
        if (cascada1)
        {
            esferaFiltrante.transform.localPosition = new Vector3(-varx, vary, 0);
        }
        if (cascada2)
        {
            esferaFiltrante.transform.localPosition = new Vector3(0, vary, varx);
        }
        if (cascada3)
        {

            esferaFiltrante.transform.localPosition = new Vector3(varx, vary, 0);
        }
        if (cascada4)
        {

            esferaFiltrante.transform.localPosition = new Vector3(0, vary, -varx);
        }

        esferaFiltrante.SetActive(true);

    }



    /// <summary>
    /// Tests a sphere of radius 2 against mascaraSuelo at the side offset, lowered by distan_y. As
    /// a side effect it stores the point in vector2 for doCheckSuelo.
    /// </summary>
    public bool CheckCollision(float distan_y)
    {
        vector2 = new Vector3(transform.position.x + distancia_x, transform.position.y - distan_y, transform.position.z + distancia_z);
        bool collisionCatch = Physics.CheckSphere(vector2, sphereRadius, mascaraSuelo);
        return collisionCatch;
    }

}
