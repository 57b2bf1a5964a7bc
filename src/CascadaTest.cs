/*
 * Drives a colour-coded waterfall off one side of this object, depending on how far below that
 * side the floor lies. Each frame doControlAltura probes downward at fixed depths to get altura:
 * -1 means no floor, 0 means floor at the same level, and 1 to 5 mean drops. When altura or color
 * changes, doProcess tears down the current waterfall and connector and rebuilds them. A drop
 * spawns a scaled prefab chosen by color and height, swaps plano for planoCurvo, and after a delay
 * places the exit sphere and possibly a filter sphere. Altura 0 or -1 goes to doCaminoBloqueado,
 * which handles planoFin and may spawn a flat connector.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CascadaTest : MonoBehaviour {
    public bool activateDebug;
	public GameObject esferaSalida;
	public GameObject prefabCas1_1=null;
	public GameObject prefabCas2_1=null;
	public GameObject prefabCas3_1=null;	
	public GameObject prefabCas4_1=null;
	public GameObject prefabCas1_2=null;
	public GameObject prefabCas2_2=null;
	public GameObject prefabCas3_2=null;	
	public GameObject prefabCas4_2=null;
    public GameObject esferaFiltrante=null;
    GameObject prefabUnion;
    public GameObject prefabUnion1 = null;
    public GameObject prefabUnion2 = null;
    public GameObject prefabUnion3 = null;
    public GameObject prefabUnion4 = null;
	public GameObject prefabEsfera=null;
	public bool cascada1;
    public bool cascada2;
    public bool cascada3;
    public bool cascada4;
	public GameObject plano=null;
	public GameObject planoCurvo=null;
	public GameObject planoFin=null;
    public Material materialColor1 = null;
    public Material materialColor2 = null;
    public Material materialColor3 = null;
    public Material materialColor4 = null;
    public int altura;
	public int altura_old;
	/// <summary>
	/// Values 1 to 4 select the waterfall prefab, the planoFin material, the connector prefab and
	/// the exit sphere tag.
	/// </summary>
	public int color = 1;
	public int color_old;
	public int control=3;
	public float tanteoY = 0.76f;
	GameObject cascada;
	bool instanciar;
	public bool checkSuelo;
	public bool checkCamino;
	public float distan_y;
	float distancia_x=20f;
	float distancia_z=20f;
	float var_x;
	float var_y;
    float var_z;
    float var_rota;
	float var_x1;
	float var_y1;
    float var_z1;
    float var_rota1;
    float varScalex;
	float varScaley;
	float varScalez;
	float distancia_x1;
	float distancia_z1;
	float sphereRadius = 2.0f;
	float sphereRadius1 = 2.0f;
	Vector3 vector2;
	Vector3 vector3;
	public LayerMask mascaraSuelo;
    public LayerMask mascaraDefault;
    float varx_esfera;
	float vary_esfera;
	float varz_esfera;
	public int contadorUpdate;
	public bool tipoChorro;
	private GameObject Agua2=null;
	/// <summary>
	/// Gate for the delayed doDesactivarPlanoFin. A teardown or altura 0 sets it true, while a
	/// missing floor sets it false, so a pending hide then leaves planoFin shown.
	/// </summary>
	bool desactivar;
	float time0;
	float time1;
	/// <summary>
	/// doControlAltura never returns -2, so resetting altura_old to -2 forces the next Update to
	/// rebuild after the object is re-enabled.
	/// </summary>
	private void OnEnable()
	{
        esferaFiltrante.SetActive(false);
		altura_old=-2;
	}
	void Start() 
	{
		contadorUpdate=0;
		altura_old=-2;
		color_old = 1;
		esferaFiltrante.SetActive(false);
		// These are separate ifs, so when several flags are set, the last one checked decides the
		// side.
		if (cascada1)
		{
			distancia_x=-20f; distancia_z=0f; 
			var_x=-1.99f; var_z=0f; var_rota=90; 
			varx_esfera=-2.00f; varz_esfera=0f;	
		}
		if (cascada2)
		{
			distancia_x=0f; distancia_z=20f;
			var_x=0f; var_z=1.699f; var_rota=180; 
			varx_esfera=0f;	varz_esfera=2.00f;
		}
		if (cascada3)
		{
			distancia_x=20f; distancia_z=0f;
			var_x = 1.7f; var_z=0f; var_rota=-90;
			varx_esfera=2.00f;	varz_esfera=0f;
		}
		if (cascada4)
		{
			distancia_x=0f;	distancia_z=-20f; var_x=0f;
			var_z=-1.699f; var_rota=0; varx_esfera=0f; varz_esfera=-2.00f;
		}
	}
	void Update() 
	{
		// Probing runs every frame, but a rebuild happens only on a change, so a steady floor
		// keeps the same waterfall.
		doControlAltura();
		if ((altura_old!=altura) || (color_old != color))
		{
			doProcess();
			altura_old=altura;
			color_old = color;

		}
	}
	void doProcess()
    {
        time1 = Time.unscaledTime;
        // The old waterfall and connector are removed before anything new is built, so each state
        // has at most one of each.
        if (cascada != null)
		{
            doDestroyCascada();
		}
		if (Agua2!=null)
        {
            UnityEngine.Object.Destroy(Agua2);
		}
        
        if (altura>0)
		{

            instanciar = true;
            doControlCascada();
		}
		else
		{
            doCaminoBloqueado();
        }
    }
	void doDestroyCascada()
    {
        // This lets the delayed call below hide planoFin unless doCaminoBloqueado clears the flag
        // before the call fires.
        desactivar = true;
        UnityEngine.Object.Destroy(cascada);
        esferaFiltrante.SetActive(false);
        plano.SetActive(true);
		planoCurvo.SetActive(false);
		esferaSalida.SetActive(false);
        // planoFin briefly shows the current colour after a waterfall is removed, then hides after
        // three seconds.
        if (planoFin!=null)
        {
            if (color == 1) planoFin.GetComponent<Renderer>().material = materialColor1;
            if (color == 2) planoFin.GetComponent<Renderer>().material = materialColor2;
            if (color == 3) planoFin.GetComponent<Renderer>().material = materialColor3;
            if (color == 4) planoFin.GetComponent<Renderer>().material = materialColor4;
            planoFin.SetActive(true);
        }      
        // Invoke finds the method by name, so renaming doDesactivarPlanoFin breaks this call.
        Invoke("doDesactivarPlanoFin", 3.0f);
    }
    void doDesactivarPlanoFin()
    {
        // desactivar is read when the call fires, not when it was scheduled.
        if (desactivar) planoFin.SetActive(false);
    }
	void doControlAltura()
	{
		// altura stays -1 only when all six probes miss. The depths 0, 7.92, 16, 24, 32 and 38 map
		// to levels 0 to 5. For example, floor first found at 24 gives altura 3.
		altura=-1;
		checkSuelo=false;
		distan_y=0;
		checkSuelo = CheckCollision(distan_y);
		if (!checkSuelo)
		{
			distan_y=7.92f;
			checkSuelo = CheckCollision(distan_y);
			if (!checkSuelo)
			{
				distan_y=16f;
				checkSuelo = CheckCollision(distan_y);
				if (!checkSuelo)
				{
					distan_y=24f;
					checkSuelo = CheckCollision(distan_y);
					if (!checkSuelo)
					{
						distan_y=32f;
						checkSuelo = CheckCollision(distan_y);
						if (!checkSuelo)
						{
							distan_y=38;
							checkSuelo = CheckCollision(distan_y);
							if (checkSuelo) altura=5;
						}
						else altura=4;
					}
					else altura=3;
				}
				else altura=2;
			}
			else altura=1;
		}
		else altura=0;
	}
	void doControlCascada()
	{
        if (instanciar)
        {
            // doProcess sends only heights above 0 here, so this branch is not reached;
            // doCaminoBloqueado handles altura 0 and -1.
            if (altura < 1)
            {
                if (planoFin != null)
                {
                    if (color == 1) planoFin.GetComponent<Renderer>().material = materialColor1;
                    if (color == 2) planoFin.GetComponent<Renderer>().material = materialColor2;
                    if (color == 3) planoFin.GetComponent<Renderer>().material = materialColor3;
                    if (color == 4) planoFin.GetComponent<Renderer>().material = materialColor4;
                    planoFin.SetActive(true);
                }
            }
            else
            {
                if (planoFin != null) planoFin.SetActive(false);
                // This has to run before Instantiate because it sets the position and scale used
                // just below.
                doAsignarValores();
                if (color == 1)
				{
                    // Heights 1 to 3 use the _1 prefab of each colour, and heights 4 and 5 use the
                    // _2 prefab.
                    if (altura < 4)
                    {
                        cascada = Instantiate(prefabCas1_1, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                    }
                    else
                    {
                        cascada = Instantiate(prefabCas1_2, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                    }
                }
				if (color == 2) 
				{
                    if (altura < 4)
                    {
                        cascada = Instantiate(prefabCas2_1, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                    }
                    else
                    {
                        cascada = Instantiate(prefabCas2_2, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                    }
                }
				if (color == 3) 
				{
                    if (altura < 4)
                    {
                        cascada = Instantiate(prefabCas3_1, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                    }
                    else
                    {
                        cascada = Instantiate(prefabCas3_2, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                    }
                }
				if (color == 4) 
				{
                    if (altura < 4)
                    {
                        cascada = Instantiate(prefabCas4_1, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                    }
                    else
                    {
                        cascada = Instantiate(prefabCas4_2, new Vector3(var_x, var_y, var_z), Quaternion.Euler(0, var_rota, 0));
                    }
                }
				cascada.transform.parent = transform;
				// Parenting keeps the world position, so the local position is set again to sit
				// relative to this object.
				cascada.transform.localPosition = new Vector3(var_x, var_y, var_z);
				cascada.transform.localScale=new Vector3(varScalex, varScaley, varScalez);
				plano.SetActive(false);
				planoCurvo.SetActive(true);
				// The exit sphere waits 1.0 s for altura 1 to 3, 1.1 s for 4 and 1.2 s for 5.
				float periodo=0f;
				if (altura==1) periodo=1.00f; 
                if (altura == 2) periodo = 1.00f;
                if (altura == 3) periodo = 1.00f;
                if (altura == 4) periodo = 1.10f;
                if (altura == 5) periodo = 1.20f;
                Invoke("doActivarEsferaSalida", periodo);
            }
        }
        instanciar = false;
    }
    void doActivarEsferaSalida()
    {
		// altura is read when the delayed call fires. If the floor has since become level or
		// missing, the sphere stays hidden.
		if (altura > 0)
		{
            // vector2 holds the centre of the last probe doControlAltura made. When that probe
            // found floor, it is the hit point, so doCheckSuelo tests the same floor.
            doCheckSuelo();
            esferaSalida.SetActive(true);
			esferaSalida.transform.localPosition = new Vector3(varx_esfera, vary_esfera, varz_esfera);
            // Unity rejects tags that are not defined in the project, so color1 to color4 must
            // exist in the tag list.
            if (color == 1) esferaSalida.gameObject.tag = "color1";
            if (color == 2) esferaSalida.gameObject.tag = "color2";
            if (color == 3) esferaSalida.gameObject.tag = "color3";
            if (color == 4) esferaSalida.gameObject.tag = "color4";

        }
    }
	void doAsignarValores()
	{
        // Each height has its own vertical offset and scale for the waterfall prefab. tipoChorro
        // changes the offset only for altura 1 and 2.
        if (altura==1)
        {
            var_y = -0.159f;
            if (tipoChorro) var_y = -0.25f;
            varScalex = 0.48f; varScaley = 0.2f; varScalez = 0.405f;
        }
		if (altura==2)
		{
			var_y=-0.298f;
            if (tipoChorro) var_y = -0.377f;
            varScalex = 0.5f; varScaley = 0.3f; varScalez = 0.41f;
        }
        if (altura==3)
        {
            var_y = -0.595f;
            varScalex = 0.5f; varScaley = 0.51f; varScalez = 0.4f;
        }
        if (altura==4)
        {
            var_y = -0.446f;
            varScalex = 0.5f; varScaley = 0.4f; varScalez = 0.38f;
        }		
        if (altura==5)
        {
            var_y = -0.54f;
            varScalex = 0.5f; varScaley = 0.47f; varScalez = 0.4f;
        }
        // The side decides which axis gets the height-dependent offset and its sign. The other
        // axis is zeroed.
        if (cascada1)
        {
            var_z = 0;
            if (altura == 1) var_x = -1.714f;
            if (altura == 2) var_x = -1.730f;
            if (altura == 3) var_x = -1.699f;
            if (altura == 4) var_x = -1.635f;
            if (altura == 5) var_x = -1.700f;
        }
        if (cascada2)
        {
            var_x = 0;
            if (altura == 1) var_z = 1.714f;
            if (altura == 2) var_z = 1.730f;
            if (altura == 3) var_z = 1.699f;
            if (altura == 4) var_z = 1.635f;
            if (altura == 5) var_z = 1.700f;
        }
        if (cascada3)
        {
            var_z = 0;
            if (altura == 1) var_x = 1.714f;
            if (altura == 2) var_x = 1.730f;
            if (altura == 3) var_x = 1.699f;
            if (altura == 4) var_x = 1.635f;
            if (altura == 5) var_x = 1.700f;
        }
        if (cascada4)
        {
            var_x = 0;
            if (altura == 1) var_z = -1.714f;
            if (altura == 2) var_z = -1.730f;
            if (altura == 3) var_z = -1.699f;
            if (altura == 4) var_z = -1.635f;
            if (altura == 5) var_z = -1.700f;
        }
        // Same 0.8-per-level drop as the waterfall depth: altura 3 gives -0.8 - 1.6 = -2.4.
        vary_esfera =-0.8f-0.8f*(altura-1.0f);
	}
	void doCheckSuelo()
    {
        // The overlap uses the same centre, radius and mask as the probe that found the floor.
        Collider[] colliders = Physics.OverlapSphere(vector2, sphereRadius, mascaraSuelo);
        bool esMap1 = false;
        int i = 0;
        for (i = 0; i < colliders.Length; i++)
        {
            {
                // Any collider tagged Map1 is enough to show the filter sphere, and without one
                // the filter sphere is hidden.
                if (colliders[i].tag == "Map1") esMap1 = true;
            }
        }
        if (esMap1) doActivarEsferaFiltrante();
        else esferaFiltrante.SetActive(false);
    }
    void doActivarEsferaFiltrante()
    {
        float varXEsfera = 0.0f;
        // For heights 1 to 3 the drop is 0.35 - 0.76 per level, giving -0.41, -1.17 and -1.93.
        // Heights 4 and 5 use fixed values instead.
        float var_desplaz = (0.35f-altura*0.76f);
        if (altura == 1) varXEsfera = 1.8f;
        if (altura == 2) varXEsfera = 1.88f;
        if (altura == 3) varXEsfera = 1.9f;
        if (altura == 4)
        {
            varXEsfera = 1.972f;
            var_desplaz = -2.706f;
        }
        if (altura == 5)
        {
            varXEsfera = 2.063f;
            var_desplaz = -3.473f;
        }
        // The side decides the axis and sign of the horizontal offset, and the vertical offset is
        // the same for all sides.
        if (cascada1)
        {
            esferaFiltrante.transform.localPosition = new Vector3(-varXEsfera, var_desplaz, 0);
        }
        if (cascada2)
        {
            esferaFiltrante.transform.localPosition = new Vector3(0, var_desplaz, varXEsfera);
        }
        
        if (cascada3)
        {
            esferaFiltrante.transform.localPosition = new Vector3(varXEsfera, var_desplaz, 0);
        }
        if (cascada4)
        {
            esferaFiltrante.transform.localPosition = new Vector3(0, var_desplaz, -varXEsfera);
        }
        esferaFiltrante.SetActive(true);
    }
    void doCaminoBloqueado()
    {
        // Only a missing floor shows the end plane and keeps it; at altura 0 it goes after the
        // same delay as after a teardown.
        if (altura == -1)
        {
            if (color == 1) planoFin.GetComponent<Renderer>().material = materialColor1;
            if (color == 2) planoFin.GetComponent<Renderer>().material = materialColor2;
            if (color == 3) planoFin.GetComponent<Renderer>().material = materialColor3;
            if (color == 4) planoFin.GetComponent<Renderer>().material = materialColor4;
            planoFin.SetActive(true);
            // Clearing the flag makes any pending doDesactivarPlanoFin leave planoFin visible.
            desactivar = false;
        }
        else
        {
            desactivar = true;
            Invoke("doDesactivarPlanoFin", 3.0f);
        }
        // The connector probe looks 12 units out, which is closer than the 20-unit floor probe.
        if (cascada1)
        {
            distancia_x1 = -12f; distancia_z1 = 0f;
        }
        if (cascada2)
        {
            distancia_x1 = 0f; distancia_z1 = 12f;
        }
        if (cascada3)
        {
            distancia_x1 = 12f; distancia_z1 = 0f;
        }
        if (cascada4)
        {
            distancia_x1 = 0f; distancia_z1 = -12f;
        }
        // CheckCollision1 tests one unit above this object on the mascaraDefault layers. A
        // connector is spawned only when that spot is empty.
        checkCamino = true;
        checkCamino = CheckCollision1(distancia_x1, distancia_z1);
        if (!checkCamino)
        {
            // For a color outside 1 to 4, prefabUnion keeps whatever was chosen on an earlier
            // call.
            if (color == 1) prefabUnion = prefabUnion1;
            if (color == 2) prefabUnion = prefabUnion2;
            if (color == 3) prefabUnion = prefabUnion3;
            if (color == 4) prefabUnion = prefabUnion4;
            doAsignarValores1();
            // Agua2 is kept so that the next doProcess can destroy it before rebuilding.
            Agua2 = Instantiate(prefabUnion, new Vector3(var_x1, -0.14f, var_z1), Quaternion.Euler(0, var_rota1, 0));
            Agua2.transform.parent = transform;
            Agua2.transform.localPosition = new Vector3(var_x1, -0.14f, var_z1);
        }
    }
    void doAsignarValores1()
    {
        // Reset to defaults first. cascada4 keeps rotation 0 and sets only its position.
        var_rota1 = 0;
        var_x1 = 0;
        var_z1 = 0;
        if (cascada1)
        {
            var_rota1 = 90; var_x1 = -1.207f; var_z1 = 0f;
        }
        if (cascada2)
        {
            var_rota1 = 180; var_x1 = 0f; var_z1 = 1.207f;
        }

        if (cascada3)
        {
            var_rota1 = -90; var_x1 = 1.207f; var_z1 = 0f;
        }
        if (cascada4)
        {
            var_x1 = 0f; var_z1 = -1.207f;
        }
    }
    public bool CheckCollision(float distan_y)
    {
        // vector2 is kept in a field because doCheckSuelo later reuses it as the overlap centre.
        vector2 = new Vector3(transform.position.x + distancia_x, transform.position.y - distan_y, transform.position.z + distancia_z);
        bool checkSuel = Physics.CheckSphere(vector2, sphereRadius, mascaraSuelo);
        return checkSuel;
    }
    public bool CheckCollision1(float distancia_x1, float distancia_z1)
    {
        vector3 = new Vector3(transform.position.x + distancia_x1, transform.position.y+1f, transform.position.z + distancia_z1);
        bool checkCam = Physics.CheckSphere(vector3, sphereRadius1, mascaraDefault);
        return checkCam;
    }
}
