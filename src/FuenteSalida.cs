/*
 * Shows a fountain while an Objeto-layer object is inside the trigger, and after a delay shows
 * spheres and cascades as well. Entry turns Fuente on and schedules doActivarEsfera after espera
 * seconds. Exit turns Fuente and the cascades off, shifts the spheres sideways and schedules
 * doDesactivarEsfera one second later. The contador fields only count Update calls and trigger
 * events.
 */
using UnityEngine;

public class FuenteSalida : MonoBehaviour
{
    public GameObject Fuente;
    public GameObject Cascada1;
    public GameObject Cascada2;
    public GameObject Cascada3;
    public GameObject Cascada4;
    public GameObject esfera1;
    public GameObject esfera2;
    public GameObject esfera3;
    public GameObject esfera4;
    public float espera;

    public bool ontrigger0;
    public bool ontrigger;
    /// <summary>
    /// esfN enables slot N; sphere and cascade N are only touched when it is set.
    /// </summary>
    public bool esf1, esf2, esf3, esf4;
    public bool activar = true;
    public bool activarFuente = true;
    public int contadorStay;
    public int contadorUpdate;
    public int contadorEnter;
    public int contadorExit;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        contadorUpdate++;
    }
    void OnTriggerEnter(Collider other)
    {
        contadorEnter++;
        // activar follows every collider, not just Objeto-layer ones, so any later entry or exit
        // changes whether the delayed step lights the cascades.
        activar = true;
        ontrigger0 = true;
        if (other.gameObject.layer == LayerMask.NameToLayer("Objeto"))
        {
            ontrigger = true;
            if (activarFuente)
            {
                Fuente.SetActive(true);
            }
            // A hide still pending from a leave less than a second ago would switch off what
            // this entry lights.
            CancelInvoke("doDesactivarEsfera");
            Invoke("doActivarEsfera", espera);
        }
    }
    private void OnTriggerStay(Collider other)
    {
        contadorStay++;
    }
    private void OnTriggerExit(Collider other)
    {
        contadorExit++;
        activar = false;
        ontrigger0 = false;
        if (other.gameObject.layer == LayerMask.NameToLayer("Objeto"))
        {
            if (activarFuente)
            {
                Fuente.SetActive(false);
            }
            ontrigger = false;
            // Each sphere moves 3 units sideways from its lit position before it is hidden a
            // second later; for example, slot 1 goes from (-12,0,0) to (-12,0,3).
            if (esf1) esfera1.transform.localPosition = new Vector3(-12, 0, 3);
            if (esf2) esfera2.transform.localPosition = new Vector3(3, 0, 12);
            if (esf3) esfera3.transform.localPosition = new Vector3(12, 0, -3);
            if (esf4) esfera4.transform.localPosition = new Vector3(-3, 0, -12);

            if (esf1) Cascada1.SetActive(false);
            if (esf2) Cascada2.SetActive(false);
            if (esf3) Cascada3.SetActive(false);
            if (esf4) Cascada4.SetActive(false);
            Invoke("doDesactivarEsfera", 1.0f);
        }
    }

    /// <summary>
    /// Returns each enabled sphere to its lit position 12 units out on its axis. It then shows
    /// spheres and cascades only if activar is still true, meaning the last trigger event was an
    /// entry.
    /// </summary>
    void doActivarEsfera()
    {
        int contador = 0;

        if (esf1) { esfera1.transform.localPosition = new Vector3(-12, 0, 0); contador++; };
        if (esf2) { esfera2.transform.localPosition = new Vector3(0, 0, 12); contador++; };
        if (esf3) { esfera3.transform.localPosition = new Vector3(12, 0, 0); contador++; };
        if (esf4) { esfera4.transform.localPosition = new Vector3(0, 0, -12); contador++; };

        if (activar)
        {

            if (esf1)
            {
                esfera1.SetActive(true);
                Cascada1.SetActive(true);
            }
            if (esf2)
            {
                esfera2.SetActive(true);
                Cascada2.SetActive(true);
            }
            if (esf3)
            {
                esfera3.SetActive(true);
                Cascada3.SetActive(true);
            }
            if (esf4)
            {
                esfera4.SetActive(true);
                Cascada4.SetActive(true);
            }

        }
    }
    void doDesactivarEsfera()
    {
        if (esf1) esfera1.SetActive(false);
        if (esf2) esfera2.SetActive(false);
        if (esf3) esfera3.SetActive(false);
        if (esf4) esfera4.SetActive(false);
    }
}
