/*
 * Puts a waterfall prefab under this object on one of four sides and shows an exit sphere below
 * it. Start reads the side's probe offset, waterfall position, rotation and sphere offset from
 * whichever cascada flag is set. If several flags are set, the last one checked wins. Update
 * rebuilds the waterfall through doControlCascada whenever altura differs from altura_old, and
 * destroys the previous instance first. CheckCollision tests for floor with a sphere at the side
 * offset and a given depth, and doControlAltura turns the first depth that hits into a level from
 * 0 to 4.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CascadaSalida : MonoBehaviour {
    public GameObject esferaSalida;
	public GameObject prefabCascada;
	public GameObject prefabEsfera;
	public bool cascada1;
    public bool cascada2;
    public bool cascada3;
    public bool cascada4;
	public int altura;
	public int altura_old;
	public int control=3;
	GameObject cascada;
	bool instanciar;
	public bool checkSuelo;
	public float distan_y;
	/// <summary>
	/// Horizontal offset from this object to the floor probe. Start overwrites both values per
	/// side, and they stay at 20 when no flag is set.
	/// </summary>
	float distancia_x=20f;
	float distancia_z=20f;
	float var_z;
	float var_rota;
	Vector3 vector2;
	public LayerMask mascaraSuelo;
	float sphereRadius = 2.0f;
	float varx_esfera;
	float vary_esfera;
	float varz_esfera;
	void Start() 
	{
		if (cascada1)
		{
			distancia_x=-20f; distancia_z=0f; 
			var_z=0f;
			var_rota=90; 
			varx_esfera=-2.00f; 
			varz_esfera=0f;			
		}
		if (cascada2)
		{
			distancia_x=0f; 
			distancia_z=20f;
			var_z=3.13f; 
			var_rota=180; 
			varx_esfera=0f;
			varz_esfera=2.00f;			
		}
		if (cascada3)
		{
			distancia_x=20f; 
			distancia_z=0f; 
			var_z=0f; 
			var_rota=270;
			varx_esfera=2.00f;
			varz_esfera=0f;			
		}
		if (cascada4)
		{
			distancia_x=0f;
			distancia_z=-20f;
			var_z=-3.13f;
			var_rota=0;
			varx_esfera=0f;
			varz_esfera=-2.00f;			
		}
	}
	void Update() 
	{
        // altura is pinned to 2 every frame, and altura_old starts at 0, so the block below runs
        // on the first frame and only again if altura_old is changed from outside.
        altura = 2;
        if (altura_old!=altura)
		{
			// The old instance is destroyed first so that only one waterfall child exists at a
			// time.
			if (cascada != null)
			{
				UnityEngine.Object.Destroy(cascada);
			}
			if (altura!=0)
			{
				instanciar=true;                
                doControlCascada();
			}
			altura_old=altura;
		}
	}
	void OnTriggerEnter(Collider other) 
	{
	}
	void OnTriggerExit(Collider other) 
	{
	}

	void doControlAltura()
	{
		// The probes go down at 0, 7.92, 16, 24 and 30, and the first hit sets the level. For
		// example, floor found only at 16 gives altura 2, and no hit at all leaves altura 0.
		altura=0;checkSuelo=false;distan_y=0;
		checkSuelo = CheckCollision(distan_y);
		if (!checkSuelo)
		{
			distan_y=7.92f;
			checkSuelo = CheckCollision(distan_y);
			if (!checkSuelo)
			{
				distan_y=16;
				checkSuelo = CheckCollision(distan_y);
				if (!checkSuelo)
				{
					distan_y=24;
					checkSuelo = CheckCollision(distan_y);
					if (!checkSuelo)
					{
						distan_y=30;
						checkSuelo = CheckCollision(distan_y);
						if (checkSuelo) altura=4;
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
			float var_y=-1.76f;
			// Each level lowers the exit sphere by 0.8: altura 1 gives -0.8 and altura 2 gives
			// -1.6.
			vary_esfera=-0.8f-0.8f*(altura-1.0f);
			cascada = Instantiate(prefabCascada, new Vector3(2.19f, var_y, var_z), Quaternion.Euler(0,var_rota,0));
			cascada.transform.parent=transform;
			// Setting the parent keeps the world position passed to Instantiate, so the local
			// position is set again here to place the waterfall relative to this object.
			cascada.transform.localPosition=new Vector3(2.19f,var_y,var_z);
			cascada.transform.localScale = new Vector3 (0.25f, 0.24f, 0.17f);
			esferaSalida.SetActive(true);
			esferaSalida.transform.localPosition=new Vector3(varx_esfera,vary_esfera,varz_esfera);
            instanciar = false;
		}
	}	
		
	public bool CheckCollision(float distan_y)
    {
        // The probe centre is shifted sideways by the side offset and down by distan_y.
        vector2 = new Vector3(transform.position.x + distancia_x, transform.position.y - distan_y, transform.position.z + distancia_z);
        bool checkSuel = Physics.CheckSphere(vector2, sphereRadius, mascaraSuelo);
        return checkSuel;
    }


}
