/*
 * Keeps a fountain prefab on top of this object while nothing in mascaraSuelo is found distan_y
 * above it. While activa is 1, Update probes every frame. A clear space with no fountain yet
 * builds one through doCrearFuente. A blocked space destroys the existing fountain and clears
 * creada, so the fountain is rebuilt once the space frees up.
 */
using UnityEngine;

public class CascadaTest3 : MonoBehaviour
{

    public GameObject esferaSalida;
    private GameObject prefabFuente;
    public GameObject prefabFuente1;
    public GameObject prefabFuente2;
    public GameObject prefabFuente3;
    public GameObject prefabFuente4;
    public GameObject prefabEsfera;
    public GameObject fuente;
    public GameObject esferita;
    private bool instanciar;
    public int color = 1;

    public bool ObjetoArriba;
    public bool checkObjetoArriba;
    public float distan_y;
    private float var_rota;
    private Vector3 vector2;

    float sphereRadius = 2f;

    public LayerMask mascaraSuelo;

    /// <summary>
    /// Only the value 1 enables the per-frame check; Start sets it to 1.
    /// </summary>
    public int activa;

    /// <summary>
    /// True once a fountain has been built, so it is not instantiated again on every clear frame.
    /// </summary>
    public bool creada;

    // Use this for initialization
    void Start()
    {
        activa = 1;
        creada = false;
        // The tag is the colour index appended to "color"; for example, colour 2 gives color2.
        esferaSalida.gameObject.tag = "color" + color;

    }

    // Update is called once per frame
    void Update()
    {
        if (activa == 1)
        {
            doControlObjetoArriba();

            if (ObjetoArriba == false)
            {
                if (creada == false)
                {
                    instanciar = true;
                    doCrearFuente();
                    creada = true;
                }
            }
            else if (fuente != null)
            {
                Destroy(fuente);

                creada = false;
            }

        }

    }

    private void doControlObjetoArriba()
    {
        ObjetoArriba = false;
        checkObjetoArriba = false;
        checkObjetoArriba = CheckCollision(distan_y);

        if (checkObjetoArriba)
        {
            ObjetoArriba = true;
        }
    }

    /// <summary>
    /// Colour 1 to 4 picks the prefab. The position passed to Instantiate is replaced by a local
    /// one once the fountain is parented.
    /// </summary>
    private void doCrearFuente()
    {
        if (instanciar)
        {
            if (color == 1)
            {
                prefabFuente = prefabFuente1;


            }
            if (color == 2)
            {
                prefabFuente = prefabFuente2;
            }
            if (color == 3)
            {
                prefabFuente = prefabFuente3;
            }
            if (color == 4)
            {
                prefabFuente = prefabFuente4;
            }

            fuente = Instantiate(prefabFuente, new Vector3(0, 1.2f, 0), Quaternion.Euler(0, 0, 0));

            fuente.transform.parent = transform;
            fuente.transform.localPosition = new Vector3(0, 1.2f, 0);

            esferaSalida.SetActive(true);

            esferaSalida.gameObject.tag = "color" + color;

            instanciar = false;
        }
    }

    /// <summary>
    /// The probe sphere of radius 2 sits distan_y above this object, and esferita is moved there as
    /// a visible marker of it.
    /// </summary>
    public bool CheckCollision(float distan_y)
    {
        vector2 = new Vector3(transform.position.x, transform.position.y + distan_y, transform.position.z);
        esferita.transform.position = vector2;
        bool collisionCatch = Physics.CheckSphere(vector2, sphereRadius, mascaraSuelo);
        return collisionCatch;
    }

}
