/*
 * Builds a waterfall off one side of this object in one of three colours, sized by how far the
 * ground drops there, and shows an end plane instead when no ground is found. Each frame
 * doControlAltura probes 20 units out at depths 0, 7.92, 16, 24, 30 and 34 and sets a level from 0
 * to 5, or -1 when nothing hits. Update rebuilds through doControlCascada whenever the level or
 * the colour index changes. For level -1, doControlCascada recolours and shows planoFin. Otherwise
 * it fills the shared position and scale fields via doAsignarValores, instantiates the prefab, and
 * places and tags the exit sphere.
 */
using UnityEngine;

public class CascadaTestB : MonoBehaviour
{
    public GameObject esferaSalida;
    /// <summary>
    /// The first digit is the colour (1 to 3); _1 is used for levels 1 to 3 and _2 for levels 4 and
    /// 5.
    /// </summary>
    public GameObject prefabCas1_1;
    public GameObject prefabCas2_1;
    public GameObject prefabCas3_1;

    public GameObject prefabCas1_2;
    public GameObject prefabCas2_2;
    public GameObject prefabCas3_2;

    public GameObject prefabEsfera;

    public bool cascada1;
    public bool cascada2;
    public bool cascada3;
    public bool cascada4;

    /// <summary>
    /// Optional; every access is null-checked, so without it level -1 shows nothing.
    /// </summary>
    public GameObject planoFin;

    /// <summary>
    /// Applied to planoFin's renderer by colour index 1 to 3.
    /// </summary>
    public Material materialColor1;
    public Material materialColor2;
    public Material materialColor3;

    /// <summary>
    /// Level from doControlAltura: 0 for a hit at depth 0, 1 to 5 for the later depths, and -1 when
    /// nothing hits.
    /// </summary>
    public int altura;
    /// <summary>
    /// Values at the last rebuild. Update compares both of them, so a change to either one triggers
    /// a rebuild.
    /// </summary>
    public int altura_old;
    public int color_old;

    private GameObject cascada;
    private bool instanciar;

    public int color = 1;
    public bool checkSuelo;
    public float distan_y;
    /// <summary>
    /// Probe offset; it defaults to (+20, +20) when no edge flag is set.
    /// </summary>
    private float distancia_x = 20f;
    private float distancia_z = 20f;
    private float sphereRadius = 2f;

    /// <summary>
    /// Shared build state. Start seeds var_x, var_z and yaw per side, and doAsignarValores rewrites
    /// position and scale for the current level before each build.
    /// </summary>
    private float var_x;
    private float var_y;
    private float var_z;
    private float var_rota;
    private float varScalex;
    private float varScaley;
    private float varScalez;

    private Vector3 vector2;

    public LayerMask mascaraSuelo;

    private float varx_esfera;
    private float vary_esfera;
    private float varz_esfera;
    public int contadorUpdate;

    public int control = 3;
    public float tanteoY = 0.76f;

    // Use this for initialization
    void Start()
    {

        contadorUpdate = 0;
        altura_old = 0;
        // color_old starts at 1, so a different colour set in the inspector rebuilds on the first
        // frame. Likewise, a first-frame level of -1 differs from altura_old 0 and shows the end
        // plane at once.
        color_old = 1;

        // Flags are tested in order, so with several set the last one wins. The var_x and var_z
        // set here are replaced by doAsignarValores before every waterfall is built.
        if (cascada1)
        {
            distancia_x = -20f;
            distancia_z = 0f;
            var_x = -1.99f;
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
            var_z = 1.699f;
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
            var_z = -1.699f;
            var_rota = 0f;
            varx_esfera = 0f;
            varz_esfera = -2f;

        }
    }

    // Update is called once per frame
    void Update()
    {
        doControlAltura();
        // A level change tears down the old waterfall and its exit sphere. Level -1 goes through
        // the rebuild like any other non-zero level, while level 0 hides planoFin.
        if (altura_old != altura)
        {
            if (cascada != null)
            {
                Destroy(cascada);
                esferaSalida.SetActive(false);
            }

            if (altura != 0)
            {
                instanciar = true;
                doControlCascada();
            }
            else if (planoFin != null)
            {
                planoFin.SetActive(false);
            }

            altura_old = altura;
        }

        // Checked after the level block, so when both the level and the colour change in one
        // frame, the waterfall is destroyed and built a second time here.
        if (color_old != color)
        {
            if (cascada != null)
            {
                Destroy(cascada);
            }

            // At level 0 only the waterfall is removed; planoFin and the exit sphere are left as
            // they are.
            if (altura != 0)
            {
                instanciar = true;
                doControlCascada();
            }

            color_old = color;
        }
    }

    /// <summary>
    /// Starts at -1 so that a miss at every depth reports -1 rather than 0. Example: misses at 0,
    /// 7.92 and 16 with a hit at 24 give level 3.
    /// </summary>
    private void doControlAltura()
    {
        altura = -1;
        checkSuelo = false;
        distan_y = 0f;
        checkSuelo = CheckCollision(distan_y);
        if (!checkSuelo)
        {
            distan_y = 7.92f;
            checkSuelo = CheckCollision(distan_y);
            if (!checkSuelo)
            {
                distan_y = 16f;
                checkSuelo = CheckCollision(distan_y);
                if (!checkSuelo)
                {
                    distan_y = 24f;
                    checkSuelo = CheckCollision(distan_y);
                    if (!checkSuelo)
                    {
                        distan_y = 30f;
                        checkSuelo = CheckCollision(distan_y);
                        if (!checkSuelo)
                        {
                            distan_y = 34f;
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

    private void doControlCascada()
    {
        if (instanciar)
        {

            // Height -1 shows the end plane in the current colour instead of a waterfall; cascada
            // stays null and the exit marker stays hidden.
            if (altura == -1)
            {

                if (planoFin != null)
                {
                    if (color == 1)
                    {
                        planoFin.GetComponent<Renderer>().material = materialColor1;
                    }
                    if (color == 2)
                    {
                        planoFin.GetComponent<Renderer>().material = materialColor2;
                    }
                    if (color == 3)
                    {
                        planoFin.GetComponent<Renderer>().material = materialColor3;
                    }
                    planoFin.SetActive(true);

                }
            }
            else {
                // Any level from 1 to 5 hides the end plane before the waterfall is built.
                if (planoFin != null)
                {
                    planoFin.SetActive(false);
                }
                doAsignarValores();
                if (color == 1)
                {
                    if (altura < 4)
                    {
                        cascada = Instantiate(prefabCas1_1, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                    }
                    else {
                        cascada = Instantiate(prefabCas1_2, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));

                    }
                }
                if (color == 2)
                {
                    if (altura < 4)
                    {
                        cascada = Instantiate(prefabCas2_1, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                    }
                    else {
                        cascada = Instantiate(prefabCas2_2, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                    }

                }
                if (color == 3)
                {
                    if (altura < 4)
                    {
                        cascada = Instantiate(prefabCas3_1, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                    }
                    else {
                        cascada = Instantiate(prefabCas3_2, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                    }

                }

                // Assigning parent keeps the world yaw from Instantiate; position and scale are
                // then set in local space.
                cascada.transform.parent = transform;
                cascada.transform.localPosition = new Vector3(var_x, var_y, var_z);
                cascada.transform.localScale = new Vector3(varScalex, varScaley, varScalez);

                esferaSalida.SetActive(true);
                esferaSalida.transform.localPosition = new Vector3(varx_esfera, vary_esfera, varz_esfera);

                // The tag is color1 to color3, matching the colour index.
                if (color == 1)
                {

                    esferaSalida.gameObject.tag = "color1";

                }

                if (color == 2)
                {
                    
                    esferaSalida.gameObject.tag = "color2";
                }

                if (color == 3)
                {

                    esferaSalida.gameObject.tag = "color3";
                }
            }

            instanciar = false;
        }
    }

    /// <summary>
    /// Sets the local y and scale for each level, plus the offset along the chosen side, which
    /// varies slightly with level (1.712, 1.730, 1.699, 1.635, 1.700 for levels 1 to 5). Example:
    /// level 2 with cascada4 gives position (0, -0.443, -1.730) and scale (0.5, 0.4, 0.41).
    /// </summary>
    private void doAsignarValores()
    {
        if (altura == 1)
        {

            var_y = -0.157f;
            varScalex = 0.48f;
            varScaley = 0.2f;
            varScalez = 0.405f;
        }
        if (altura == 2)
        {

            var_y = -0.443f;
            varScalex = 0.5f;
            varScaley = 0.4f;
            varScalez = 0.41f;
        }
        if (altura == 3)
        {

            var_y = -0.725f;
            varScalex = 0.5f;
            varScaley = 0.6f;
            varScalez = 0.4f;
        }
        if (altura == 4)
        {

            var_y = -0.64f;
            varScalex = 0.5f;
            varScaley = 0.54f;
            varScalez = 0.38f;
        }
        if (altura == 5)
        {
            var_y = -0.798f;
            varScalex = 0.5f;
            varScaley = 0.65f;
            varScalez = 0.4f;
        }


        // Side mapping: cascada1 to -x, cascada2 to +z, cascada3 to +x, cascada4 to -z, with the
        // other horizontal axis zeroed.
        if (cascada1)
        {
            var_z = 0f;
            if (altura == 1)
            {
                var_x = -1.712f;
            }
            if (altura == 2)
            {
                var_x = -1.730f;

            }
            if (altura == 3)
            {
                var_x = -1.699f;
            }
            if (altura == 4)
            {
                var_x = -1.635f;
            }
            if (altura == 5)
            {
                var_x = -1.700f;
            }

        }
        if (cascada2)
        {

            var_x = 0f;

            if (altura == 1)
            {
                var_z = 1.712f;
            }
            if (altura == 2)
            {
                var_z = 1.730f;

            }
            if (altura == 3)
            {
                var_z = 1.699f;
            }
            if (altura == 4)
            {
                var_z = 1.635f;
            }
            if (altura == 5)
            {
                var_z = 1.700f;
            }
        }
        if (cascada3)
        {

            var_z = 0f;

            if (altura == 1)
            {
                var_x = 1.712f;
            }
            if (altura == 2)
            {
                var_x = 1.730f;

            }
            if (altura == 3)
            {
                var_x = 1.699f;
            }
            if (altura == 4)
            {
                var_x = 1.635f;
            }
            if (altura == 5)
            {
                var_x = 1.700f;
            }
        }
        if (cascada4)
        {

            var_x = 0f;

            if (altura == 1)
            {
                var_z = -1.712f;
            }
            if (altura == 2)
            {
                var_z = -1.730f;

            }
            if (altura == 3)
            {
                var_z = -1.699f;
            }
            if (altura == 4)
            {
                var_z = -1.635f;
            }
            if (altura == 5)
            {
                var_z = -1.700f;
            }
        }

        // The exit sphere drops 0.8 per level: level 5 gives -0.8 - 3.2 = -4.0.
        vary_esfera = -0.8f - 0.8f * (altura - 1);


    }

    /// <summary>
    /// Tests a sphere of radius 2 against mascaraSuelo at the side offset, lowered by distan_y;
    /// vector2 keeps the last point tried.
    /// </summary>
    public bool CheckCollision(float distan_y)
    {
        vector2 = new Vector3(transform.position.x + distancia_x, transform.position.y - distan_y, transform.position.z + distancia_z);
        bool collisionCatch = Physics.CheckSphere(vector2, sphereRadius, mascaraSuelo);
        return collisionCatch;
    }
}
