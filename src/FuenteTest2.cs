/*
 * Runs a fountain trigger zone. When an object on the Objeto layer enters, it spawns a water
 * prefab chosen by the object's color tag. After espera seconds it lights the selected spheres and
 * cascades in that color, and leaving undoes all of it. Ownership of the water outlet is held in
 * hayOrigen on the AguasControl found on Aguas, so an entry that finds the outlet taken sets
 * activarDiferido, and Update spawns the water once hayOrigen returns to 0. OnTriggerExit and
 * doExit run the same teardown, and the Invoke timers for doActivarEsfera and doDesactivarEsfera
 * are cancelled and rescheduled so a quick leave and return do not undo each other.
 */
using UnityEngine;

public class FuenteTest2 : MonoBehaviour {

    /// <summary>
    /// Picks one of the fixed placements in doInstanciarAgua and is also the value written into
    /// hayOrigen as this fountain's claim; a value of 0 would look to every fountain like a free
    /// outlet.
    /// </summary>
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
    /// <summary>
    /// Delay in seconds between an accepted entry and doActivarEsfera lighting spheres and
    /// cascades.
    /// </summary>
    public float espera;
    /// <summary>
    /// Water instance spawned by doInstanciarAgua; destroyed on exit when activarFuente is set.
    /// </summary>
    GameObject Agua1;
    public GameObject Aguas;
    public GameObject prefabAgua1;
    public GameObject prefabAgua2;
    public GameObject prefabAgua3;
    GameObject prefabAgua;
    /// <summary>
    /// ontrigger0 follows any collider and ontrigger only Objeto-layer objects; within this class
    /// both are only written.
    /// </summary>
    public bool ontrigger0;
    public bool ontrigger;
    /// <summary>
    /// esf1 to esf4 choose which of the four sphere and cascade sets this fountain drives; the
    /// Activada flags record whether doActivarEsfera last turned each one on.
    /// </summary>
    public bool esf1;
    public bool esf2;
    public bool esf3;
    public bool esf4;
    public bool esf1Activada;
    public bool esf2Activada;
    public bool esf3Activada;
    public bool esf4Activada;
    public string tagName;
    /// <summary>
    /// 1, 2 or 3 from the entering object's tag; starts at 0 and keeps its last value when a tag
    /// matches none of the three.
    /// </summary>
    private int color;
    public Material materialAmarillo;
    public Material materialRojo;
    public Material materialAzul;
    /// <summary>
    /// True while an entry waits for another fountain to free the outlet.
    /// </summary>
    public bool activarDiferido;
    public bool activar = true;
    public bool activarFuente = true;
    private AguasControl agscr;
    /// <summary>
    /// Remember the object currently inside so Update can notice it being switched off.
    /// </summary>
    public bool triggered;
    public GameObject otherObject;

    void Awake()
    {
        // Looked up in Awake so it exists before any trigger callback or Update uses it; Aguas
        // must carry an AguasControl.
        agscr = Aguas.GetComponent<AguasControl>();
    }

    // Use this for initialization
    void Start () {
        activarDiferido = false;
    }
	
	// Update is called once per frame
	void Update () {
        // A tracked object deactivated while inside gets the same teardown as a leave; clearing
        // triggered afterwards keeps doExit from running again on later frames.
        if (triggered && otherObject != null && !otherObject.activeSelf)
        {
            doExit();
            triggered = false;
        }
        // Deferred entry: once the outlet is free again, spawn this fountain's water, which claims
        // it, and start the sphere timer that OnTriggerEnter skipped.
        if (activarDiferido == true && agscr.hayOrigen == 0)
        {
            doInstanciarAgua();
            CancelInvoke("doDesactivarEsfera");
            Invoke("doActivarEsfera", espera);
            activarDiferido = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // These two change for any collider, before the layer test, so a non-Objeto collider
        // leaving clears activar and stops a pending doActivarEsfera from lighting cascades.
        activar = true;
        ontrigger0 = true;
        if (other.gameObject.layer == LayerMask.NameToLayer("Objeto"))
        {
            triggered = true;
            otherObject = other.gameObject; 
            ontrigger = true;
            // Tag color1 gives 1, color2 gives 2, color3 gives 3; for any other tag, color and
            // therefore prefabAgua keep their previous values.
            if (other.gameObject.tag == "color1")
            {
                color = 1;
            }
            if (other.gameObject.tag == "color2")
            {
                color = 2;
            }
            if (other.gameObject.tag == "color3")
            {
                color = 3;
            }
            if (activarFuente)
            {
                if (color == 1)
                {
                    prefabAgua = prefabAgua1;
                }
                if (color == 2)
                {
                    prefabAgua = prefabAgua2;
                }
                if (color == 3)
                {
                    prefabAgua = prefabAgua3;
                }
                // hayOrigen 0 means no fountain owns the outlet, so spawn now and claim it;
                // otherwise wait and let Update finish the entry.
                if (agscr.hayOrigen == 0)
                {                   
                    doInstanciarAgua();
                    activarDiferido = false;
                }
                else
                {
                    activarDiferido = true;
                }
            }
            // Kept for doActivarEsfera and doActivarCascada, which copy it onto the spheres.
            tagName = other.gameObject.tag;
            // Deferred entries start this timer from Update instead, so the spheres follow the
            // water.
            if (activarDiferido == false)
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
            triggered = false;
            if (activarFuente)
            {
                Destroy(Agua1);
            }
            
            ontrigger = false;
            // Hides each selected sphere, then its cascade sphere and cascade; unselected sets are
            // left as they are.
            if (esf1)
            {
                esfera1.SetActive(false);
            }
            if (esf2)
            {
                esfera2.SetActive(false);
            }
            if (esf3)
            {
                esfera3.SetActive(false);
            }
            if (esf4)
            {
                esfera4.SetActive(false);
            }
            if (esf1)
            {
                esferaCascada1.SetActive(false);
                Cascada1.SetActive(false);
            }
            if (esf2)
            {
                esferaCascada2.SetActive(false);
                Cascada2.SetActive(false);
            }
            if (esf3)
            {
                esferaCascada3.SetActive(false);
                Cascada3.SetActive(false);
            }
            if (esf4)
            {
                esferaCascada4.SetActive(false);
                Cascada4.SetActive(false);
            }
            // Release the shared outlet only if this fountain had actually claimed it; a deferred
            // fountain, or one without activarFuente, never set hayOrigen, so resetting it here would
            // free another fountain's running outlet.
            if (activarFuente && activarDiferido == false)
            {
                agscr.hayOrigen = 0;
            }
            // Cleared in every case so a deferred wait ends with the leave and Update does not
            // spawn water for an object that is gone.
            activarDiferido = false;
            // Spheres are switched off immediately above and again after one second (unless the
            // object comes back first), which also catches a doActivarEsfera still pending from the
            // Invoke with delay espera.
            Invoke("doDesactivarEsfera", 1);
        }

    }

    /// <summary>
    /// Same teardown as the Objeto-layer branch of OnTriggerExit, used for an object deactivated
    /// while inside; unlike that handler it leaves activar and ontrigger0 unchanged.
    /// </summary>
    void doExit()
    {
        if (activarFuente)
        {
            Destroy(Agua1);
        }
        
        ontrigger = false;
        if (esf1)
        {
            esfera1.SetActive(false);
        }
        if (esf2)
        {
            esfera2.SetActive(false);
        }
        if (esf3)
        {
            esfera3.SetActive(false);
        }
        if (esf4)
        {
            esfera4.SetActive(false);
        }
        if (esf1)
        {
            esferaCascada1.SetActive(false);
            Cascada1.SetActive(false);
        }
        if (esf2)
        {
            esferaCascada2.SetActive(false);
            Cascada2.SetActive(false);
        }
        if (esf3)
        {
            esferaCascada3.SetActive(false);
            Cascada3.SetActive(false);
        }
        if (esf4)
        {
            esferaCascada4.SetActive(false);
            Cascada4.SetActive(false);
        }
        if (activarFuente && activarDiferido == false)
        {
            agscr.hayOrigen = 0;
        }
        activarDiferido = false;
        Invoke("doDesactivarEsfera", 1);
    }

    /// <summary>
    /// Timer target from an entry; does nothing if the object has already left. For each selected
    /// sphere it copies tagName, shows the sphere and sets materialAmarillo, materialRojo or
    /// materialAzul for color1, color2 or color3, while any other tag leaves the current material.
    /// Cascades are lit only if activar is still true.
    /// </summary>
    void doActivarEsfera()
    {
        if (triggered)
        {
            int i = 0;
            if (esf1)
            {
                esfera1.gameObject.tag = tagName;
                esfera1.SetActive(true);
                if (tagName == "color1")
                {
                    esfera1.GetComponent<Renderer>().material = materialAmarillo;
                }
                if (tagName == "color2")
                {
                    esfera1.GetComponent<Renderer>().material = materialRojo;
                }
                if (tagName == "color3")
                {
                    esfera1.GetComponent<Renderer>().material = materialAzul;
                }
                esf1Activada = true;
                i++;
            }
            if (esf2)
            {
                esfera2.gameObject.tag = tagName;
                esfera2.SetActive(true);
                if (tagName == "color1")
                {
                    esfera2.GetComponent<Renderer>().material = materialAmarillo;
                }
                if (tagName == "color2")
                {
                    esfera2.GetComponent<Renderer>().material = materialRojo;
                }
                if (tagName == "color3")
                {
                    esfera2.GetComponent<Renderer>().material = materialAzul;
                }
                esf2Activada = true;
                i++;
            }
            if (esf3)
            {
                esfera3.gameObject.tag = tagName;
                esfera3.SetActive(true);
                if (tagName == "color1")
                {
                    esfera3.GetComponent<Renderer>().material = materialAmarillo;
                }
                if (tagName == "color2")
                {
                    esfera3.GetComponent<Renderer>().material = materialRojo;
                }
                if (tagName == "color3")
                {
                    esfera3.GetComponent<Renderer>().material = materialAzul;
                }
                esf3Activada = true;
                i++;
            }
            if (esf4)
            {
                esfera4.gameObject.tag = tagName;
                esfera4.SetActive(true);
                if (tagName == "color1")
                {
                    esfera4.GetComponent<Renderer>().material = materialAmarillo;
                }
                if (tagName == "color2")
                {
                    esfera4.GetComponent<Renderer>().material = materialRojo;
                }
                if (tagName == "color3")
                {
                    esfera4.GetComponent<Renderer>().material = materialAzul;
                }
                esf4Activada = true;
                i++;
            }
            if (activar)
            {
                doActivarCascada();
            }
        }
        
        
    }

    /// <summary>
    /// Hides the selected spheres and clears their Activada flags; cascades are not touched here.
    /// </summary>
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
    /// Spawns prefabAgua at the placement for origen and records the claim. The prefab is created
    /// at the vector in world space, parented to the fountain, then given the same vector as
    /// localPosition, so it sits at that offset from the fountain, turned about Y by the Euler
    /// angle; for example origen 3 gives offset (12.4, -3.7, 0.8) at 90 degrees. origen 4 and 5
    /// share one placement.
    /// </summary>
    void doInstanciarAgua()
    {
        if (origen == 1)
        {
            Agua1 = Instantiate(prefabAgua, new Vector3(-13.1f, -3.7f, 0.0f), Quaternion.Euler(0, -90, 0));
            Agua1.transform.parent = transform;
            Agua1.transform.localPosition = new Vector3(-13.1f, -3.7f, 0.0f);
        }
        if (origen == 2)
        {
            Agua1 = Instantiate(prefabAgua, new Vector3(-0.2f, -3.7f, 11.9f), Quaternion.Euler(0, 0, 0));
            Agua1.transform.parent = transform;
            Agua1.transform.localPosition = new Vector3(-0.2f, -3.7f, 11.9f);
        }
        if (origen == 3)
        {
            Agua1 = Instantiate(prefabAgua, new Vector3(12.4f, -3.7f, 0.8f), Quaternion.Euler(0, 90, 0));
            Agua1.transform.parent = transform;
            Agua1.transform.localPosition = new Vector3(12.4f, -3.7f, 0.8f);
        }
        if (origen == 4)
        {
            Agua1 = Instantiate(prefabAgua, new Vector3(0.0f, -3.7f, -12.5f), Quaternion.Euler(0, 180, 0));
            Agua1.transform.parent = transform;
            Agua1.transform.localPosition = new Vector3(0.0f, -3.7f, -12.5f);
        }
        if (origen == 5)
        {
            Agua1 = Instantiate(prefabAgua, new Vector3(0.0f, -3.7f, -12.5f), Quaternion.Euler(0, 180, 0));
            Agua1.transform.parent = transform;
            Agua1.transform.localPosition = new Vector3(0.0f, -3.7f, -12.5f);
        }
        // Written even when origen matches none of the placements above and nothing was spawned.
        agscr.hayOrigen = origen; 
    }

    /// <summary>
    /// Shows each selected sphere and its cascade, tags the cascade sphere with tagName and passes
    /// the numeric color to the cascade's CascadaTest; each enabled Cascada object needs that
    /// component, or GetComponent returns null and the assignment throws.
    /// </summary>
    void doActivarCascada()
    {
        if (esf1)
        {
            esfera1.SetActive(true);
            Cascada1.SetActive(true);
            esferaCascada1.gameObject.tag = tagName;
            CascadaTest csc = Cascada1.GetComponent<CascadaTest>();
            csc.color = color;
        }
        if (esf2)
        {
            esfera2.SetActive(true);
            Cascada2.SetActive(true);
            esferaCascada2.gameObject.tag = tagName;
            CascadaTest csc = Cascada2.GetComponent<CascadaTest>();
            csc.color = color;
        }
        if (esf3)
        {
            esfera3.SetActive(true);
            Cascada3.SetActive(true);
            esferaCascada3.gameObject.tag = tagName;
            CascadaTest csc = Cascada3.GetComponent<CascadaTest>();
            csc.color = color;
        }
        if (esf4)
        {
            esfera4.SetActive(true);
            Cascada4.SetActive(true);
            esferaCascada4.gameObject.tag = tagName;
            CascadaTest csc = Cascada4.GetComponent<CascadaTest>();
            csc.color = color;
        }
    }

}
