/*
 * Builds a single-prefab waterfall off one side of this object, stretched to match how far the
 * ground drops there. Each frame doControlAltura probes 20 units out at depths 0, 7.92, 16, 24 and
 * 30 and turns the first hit into a level. When the level changes, the old waterfall is destroyed.
 * For a non-zero level, doControlCascada then instantiates a new one with a height and scale
 * derived from the level and moves the exit sphere below it.
 */
using UnityEngine;

public class CascadaTest4 : MonoBehaviour
{
    public GameObject esferaSalida;
    public GameObject prefabCascada;
    public GameObject prefabEsfera;
    public GameObject esferita;

    public bool cascada1;
    public bool cascada2;
    public bool cascada3;
    public bool cascada4;

    /// <summary>
    /// Index 1 to 4 of the first depth that hit; 0 when the probe at depth 0 hits or nothing hits.
    /// </summary>
    public int altura;
    public int altura_old;

    private GameObject cascada;
    private bool instanciar;

    public int control = 4;
    public bool checkSuelo;
    public float distan_y;

    private float var_x;
    private float var_z;
    private float var_rota;
    /// <summary>
    /// Probe offset. Only cascada1 and cascada3 set the x part, and cascada4 keeps the -20 z
    /// default.
    /// </summary>
    private float distancia_x;
    private float distancia_z = -20f;

    private Vector3 vector2;

    float sphereRadius = 2f;

    public LayerMask mascaraSuelo;

    private float varx_esfera;
    private float vary_esfera;
    private float varz_esfera;

    // Use this for initialization
    void Start()
    {

        // Flags are tested in order, so with several set the last one's values win. var_x and
        // var_z place the waterfall 3.13 out on that side.
        if (cascada1)
        {

            distancia_x = -20f;
            distancia_z = 0f;
            var_x = -3.13f;
            var_z = 0f;
            var_rota = 90f;
            varx_esfera = -2f;
            varz_esfera = 0f;
        }
        if (cascada2)
        {

            distancia_z = 20f;
            var_x = 0f;
            var_z = 3.13f;
            var_rota = 180f;
            varx_esfera = 0f;
            varz_esfera = 2f;
        }
        if (cascada3)
        {
            distancia_x = 20f;
            distancia_z = 0f;
            var_x = 3.13f;
            var_z = 0f;
            var_rota = 270f;
            varx_esfera = 2f;
            varz_esfera = 0f;
        }

        if (cascada4)
        {

            var_x = 0f;
            var_z = -3.13f;
            var_rota = 0f;
            varx_esfera = 0f;
            varz_esfera = -2f;
        }

    }
    // Update is called once per frame
    void Update()
    {
        doControlAltura();
        // On a change the old waterfall is destroyed, but esferaSalida is not hidden here, so at
        // level 0 it stays where the last build put it.
        if (altura_old != altura)
        {
            if (cascada != null)
            {
                Destroy(cascada);
            }
            if (altura != 0)
            {
                instanciar = true;
                doControlCascada();
            }
            altura_old = altura;
        }
    }

    void OnTriggerEnter(Collider other)
    {

    }
    void OnTriggerExit(Collider other)
    {

    }

    /// <summary>
    /// Example: misses at 0 and 7.92 and a hit at 16 give level 2. If only the deepest probe (30)
    /// hits, the level is 4.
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
                        if (checkSuelo)
                        {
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
            float var_y = 0;
            float varScaley = 0;

            // Y drops 1 per level from -0.57: level 3 gives -2.57.
            var_y = -0.57f - (altura - 1);

            // The height scale grows 0.15 per level from 0.07: level 3 gives 0.07 + 0.30 = 0.37.
            varScaley = 0.07f + (altura - 1) * (0.15f);

            // The exit sphere drops 0.8 per level: level 3 gives -0.8 - 1.6 = -2.4.
            vary_esfera = -0.8f - 0.8f * (altura - 1);

            // The Instantiate position is overwritten by the local one once the waterfall is
            // parented; the yaw is kept as world rotation.
            cascada = Instantiate(prefabCascada, new Vector3(var_x, -1.5f, var_z), Quaternion.Euler(0, var_rota, 0));
            cascada.transform.parent = transform;
            cascada.transform.localPosition = new Vector3(var_x, var_y, var_z);
            cascada.transform.localScale = new Vector3(0.3f, varScaley, 0.2f);

            esferaSalida.SetActive(true);
            esferaSalida.transform.localPosition = new Vector3(varx_esfera, vary_esfera, varz_esfera);
            instanciar = false;
        }
    }

    public bool CheckCollision(float distan_y)
    {
        // The probe is 20 units out on the side chosen by the edge flags (-z when none is set).
        vector2 = new Vector3(transform.position.x + distancia_x, transform.position.y - distan_y, transform.position.z + distancia_z);
        // esferita is moved to each probe point, so after the frame it marks the last depth tried.
        esferita.transform.position = vector2;
        bool collisionCatch = Physics.CheckSphere(vector2, sphereRadius, mascaraSuelo);
        return collisionCatch;
    }
}
