/*
 * Spawns a water prefab and lights spheres and cascades while an Objeto-layer object is inside the
 * trigger. It shares one water slot with other sources through hayOrigen on the AguasControl of
 * Aguas. Objects tagged color1 get the first prefab and yellow spheres; every other tag gets the
 * second prefab and red spheres. If another source holds the slot on entry, the spawn is deferred
 * and Update polls each frame until hayOrigen returns to 0. Exit destroys the water, hides the
 * cascades, releases the slot if this source claimed it, and hides the spheres one second later.
 */
using UnityEngine;

public class FuenteTest : MonoBehaviour
{
    public int origen;
    public GameObject Cascada1;
    public GameObject Cascada2;
    public GameObject Cascada3;
    public GameObject Cascada4;
    public GameObject esfera1;
    public GameObject esfera2;
    public GameObject esfera3;
    public GameObject esfera4;
    public GameObject esferaCascada1;
    public GameObject esferaCascada2;
    public GameObject esferaCascada3;
    public GameObject esferaCascada4;
    public float espera;
    private GameObject Agua1;
    public GameObject Aguas;
    public GameObject prefabAgua1;
    public GameObject prefabAgua2;
    private GameObject prefabAgua;

    public bool ontrigger0;
    public bool ontrigger;
    public bool esf1, esf2, esf3, esf4;
    public bool esf1Activada, esf2Activada, esf3Activada, esf4Activada;
    public bool activar = true;
    public bool activarFuente = true;
    public string tagName;
    private int color;
    public Material materialAmarillo, materialRojo;
    /// <summary>
    /// Set when an entry finds the slot taken, and cleared when Update finally spawns or on exit.
    /// If the object leaves first, the deferred entry is dropped.
    /// </summary>
    public bool activarDiferido;
    private AguasControl agscr;
    void Start()
    {
        agscr = Aguas.GetComponent<AguasControl>();
        activarDiferido = false;
    }
    // Update is called once per frame
    void Update()
    {
        // A deferred entry takes the slot on the first frame it is free. The object is not checked
        // again here, but exit clears the flag, so a deferred spawn cannot happen after its object
        // has left.
        if(activarDiferido && agscr.hayOrigen == 0)
        {
            doInstanciarAgua();
            CancelInvoke("doDesactivarEsfera");
            Invoke("doActivarEsfera", espera);
            activarDiferido = false;
        }
    }
    void OnTriggerEnter(Collider other)
    {
        activar = true;
        ontrigger0 = true;

        if (other.gameObject.layer == LayerMask.NameToLayer("Objeto"))
        {
            ontrigger = true;
            if (activarFuente)
            {
                // Any tag other than color1, untagged included, takes the second prefab and colour
                // 2.
                if (other.gameObject.tag == "color1")
                {
                    prefabAgua = prefabAgua1;
                    color = 1;
                }
                else
                {
                    prefabAgua = prefabAgua2;
                    color = 2;
                }
                if(agscr.hayOrigen==0)
                {
                    doInstanciarAgua();
                    activarDiferido = false;
                }
                else
                {
                    activarDiferido = true;
                }
            }
            // tagName is recorded even with activarFuente off, so the spheres still get the tag
            // and material.
            tagName = other.gameObject.tag;
            if (!activarDiferido)
            {
                // A hide still pending from a leave less than a second ago would switch off what
                // this entry lights.
                CancelInvoke("doDesactivarEsfera");
                Invoke("doActivarEsfera", espera);
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        activar = false;
        ontrigger0 = false;
        if (other.gameObject.layer == LayerMask.NameToLayer("Objeto"))
        {
            if (activarFuente)
            {
                Destroy(Agua1);
            }
            ontrigger = false;
            // Spheres shift 3 units sideways from their lit positions; only slot 1 also moves its
            // sphere cascade.
            if (esf1) esfera1.transform.localPosition = new Vector3(-12, 0, 3);
            if (esf2) esfera2.transform.localPosition = new Vector3(3, 0, 12);
            if (esf3) esfera3.transform.localPosition = new Vector3(12, 0, -3);
            if (esf4) esfera4.transform.localPosition = new Vector3(-3, 0, -12);

            if (esf1)
            {
                Cascada1.SetActive(false);
                esferaCascada1.transform.localPosition = new Vector3(-12, 0, 3);
            }
            if (esf2) Cascada2.SetActive(false);
            if (esf3) Cascada3.SetActive(false);
            if (esf4) Cascada4.SetActive(false);
            // Only a bucket that actually spawned water resets the shared state. A deferred entry
            // that never ran, or one without activarFuente, must not clear another source's claim.
            if (activarFuente && !activarDiferido)
            {
                agscr.hayOrigen = 0;
            }
            activarDiferido = false;
            // The hide runs one second later. A re-entry within that second cancels it, and so
            // does Update when it performs a deferred spawn.
            Invoke("doDesactivarEsfera", 1.0f);
        }
    }
    /// <summary>
    /// Tags, places and colours each enabled sphere: tag color1 gives the yellow material, and any
    /// other tag gives red. The cascades are lit only if activar is still true, meaning no collider
    /// has left since the last entry.
    /// </summary>
    void doActivarEsfera()
    {
        int contador = 0;

        if (esf1) { esfera1.gameObject.tag = tagName; esfera1.transform.localPosition = new Vector3(-12, 0, 0); 
            if (tagName == "color1") esfera1.GetComponent<Renderer>().material = materialAmarillo;
            else esfera1.GetComponent<Renderer>().material = materialRojo;
            esf1Activada = true;
            contador++;
        };
        if (esf2) { esfera2.gameObject.tag = tagName; esfera2.transform.localPosition = new Vector3(0, 0, 12);
            if (tagName == "color1") esfera2.GetComponent<Renderer>().material = materialAmarillo;
            else esfera2.GetComponent<Renderer>().material = materialRojo;
            esf2Activada = true;
            contador++;
        };
        if (esf3) { esfera3.gameObject.tag = tagName; esfera3.transform.localPosition = new Vector3(12, 0, 0);
            if (tagName == "color1") esfera3.GetComponent<Renderer>().material = materialAmarillo;
            else esfera3.GetComponent<Renderer>().material = materialRojo;
            esf3Activada = true;
            contador++;
        };
        if (esf4) { esfera4.gameObject.tag = tagName; esfera4.transform.localPosition = new Vector3(0, 0, -12);
            if (tagName == "color1") esfera4.GetComponent<Renderer>().material = materialAmarillo;
            else esfera4.GetComponent<Renderer>().material = materialRojo;
            esf4Activada = true;
            contador++;
        };
        if (activar)
        {
            doActivarCascada();
        }
    }
    void doDesactivarEsfera()
    {
        if (esf1)
        {
            esfera1.SetActive(false);
            esf1Activada = false;

        }
        if (esf2)
        {
            esfera2.SetActive(false);
            esf2Activada = false;

        }
        if (esf3)
        {
            esfera3.SetActive(false);
            esf3Activada = false;

        }
        if (esf4)
        {
            esfera4.SetActive(false);
            esf4Activada = false;

        }
    }
    /// <summary>
    /// Places the water 12 to 13 units out on the axis chosen by origen 1 to 4, reapplying the
    /// position as localPosition after parenting. Any other origen spawns nothing but still writes
    /// that origen to hayOrigen.
    /// </summary>
    private void doInstanciarAgua()
    {
        if (origen == 1)
        {
            Agua1 = Instantiate(prefabAgua, new Vector3(-13.1f, -3.7f, 0f), Quaternion.Euler(0, -90, 0));
            Agua1.transform.parent = transform;
            Agua1.transform.localPosition = new Vector3(-13.1f, -3.7f, 0f);
        }
        if (origen == 2)
        {
            Agua1 = Instantiate(prefabAgua, new Vector3(-0.2f, -3.7f, 11.9f), Quaternion.Euler(0, 0, 0));
            Agua1.transform.parent = transform;
            Agua1.transform.localPosition = new Vector3(-0.2f, -3.7f, 11.9f);
        }
        if (origen == 3)
        {
            Agua1 = Instantiate(prefabAgua, new Vector3(12.4f, -3.7f, .8f), Quaternion.Euler(0, 90, 0));
            Agua1.transform.parent = transform;
            Agua1.transform.localPosition = new Vector3(12.4f, -3.7f, .8f);
        }
        if (origen == 4)
        {
            Agua1 = Instantiate(prefabAgua, new Vector3(0f, -3.7f, -12.5f), Quaternion.Euler(0, 180, 0));
            Agua1.transform.parent = transform;
            Agua1.transform.localPosition = new Vector3(0f, -3.7f, -12.5f);
        }

        agscr.hayOrigen = origen;
    }
    /// <summary>
    /// Passes the colour number chosen on entry to the CascadaTest of each enabled cascade.
    /// </summary>
    private void doActivarCascada()
    {
        if (esf1)
        {
            esfera1.SetActive(true);
            Cascada1.SetActive(true);
            CascadaTest script1 = Cascada1.GetComponent<CascadaTest>();
            script1.color = color;
        }
        if (esf2)
        {
            esfera2.SetActive(true);
            Cascada2.SetActive(true);
            CascadaTest script1 = Cascada2.GetComponent<CascadaTest>();
            script1.color = color;
        }
        if (esf3)
        {
            esfera3.SetActive(true);
            Cascada3.SetActive(true);
            CascadaTest script1 = Cascada3.GetComponent<CascadaTest>();
            script1.color = color;
        }
        if (esf4)
        {
            esfera4.SetActive(true);
            Cascada4.SetActive(true);
            CascadaTest script1 = Cascada4.GetComponent<CascadaTest>();
            script1.color = color;
        }
    }
}
