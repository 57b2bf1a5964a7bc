/*
 * Keeps a fountain of the selected colour above this object while activa is 1 and nothing on the
 * mascaraSuelo layers sits distan_y above it. With activa 1, each frame doControlObjetoArriba
 * probes with a sphere and moves esferita to the probe point. A clear probe spawns the fountain
 * once, guarded by creada, and a blocked probe destroys it so it can respawn later. activa 0
 * removes the fountain, and any other value leaves it as it is.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CascadaTest1 : MonoBehaviour {
    public GameObject esferaSalida;
	public GameObject prefabFuente1=null;
	public GameObject prefabFuente2=null;
	public GameObject prefabFuente3=null;	
	public GameObject prefabFuente4=null;	
	public GameObject prefabEsfera=null;
	public GameObject fuente=null;
	public GameObject esferita=null;
	public int color = 1;
	public int color_old;
	bool instanciar;
	public bool ObjetoArriba;
	public bool checkObjetoArriba;
	public float distan_y;
	float var_rota;
	float sphereRadius = 2.0f;
	Vector3 vector2;
	public LayerMask mascaraSuelo;
	public int activa;
	public int activa_old;
	public bool creada;
	void Start() 
	{
		activa_old=0;
		activa=0;
		creada=false;

	}
	void Update() 
	{
		if (activa==1)
		{
			doControlObjetoArriba();
			if (!ObjetoArriba)
			{
				if (!creada)
				{
					instanciar=true;
					doCrearFuente();
					creada=true;
				}
			}
			else
			{
				// creada is cleared only when a fountain existed, which lets the next clear probe
				// create a new one.
				if  (fuente!=null)
				{
					UnityEngine.Object.Destroy(fuente);
					creada=false;
				}
			}
		}
		if (activa==0)
		{
			if  (fuente!=null)
				{
					UnityEngine.Object.Destroy(fuente);
					creada=false;
				}
		}
	}
	void doControlObjetoArriba()
	{
		ObjetoArriba=false;
		checkObjetoArriba=false;
		checkObjetoArriba = CheckCollision(distan_y);
		if (checkObjetoArriba) ObjetoArriba=true;
	}

	void doCrearFuente()
	{
		if (instanciar)			
		{
			// Colours 1 to 3 pick their own prefab, and any other value falls through to
			// prefabFuente4.
			if (color==1) fuente = Instantiate(prefabFuente1, new Vector3(0.00f, 0.7f, 0.0f), Quaternion.Euler(0,0,0));
			else if (color==2) fuente = Instantiate(prefabFuente2, new Vector3(0.00f, 0.7f, 0.0f), Quaternion.Euler(0,0,0));
			else if (color==3) fuente = Instantiate(prefabFuente3, new Vector3(0.00f, 0.7f, 0.0f), Quaternion.Euler(0,0,0));
			else fuente = Instantiate(prefabFuente4, new Vector3(0.00f, 0.7f, 0.0f), Quaternion.Euler(0,0,0));
			fuente.transform.parent=transform;
			// Parenting keeps the world position, so the local position is set again to sit
			// relative to this object.
			fuente.transform.localPosition=new Vector3(0.00f,0.7f,0.0f);
            instanciar = false;
		}
	}	
		
	public bool CheckCollision(float distan_y)
    {
        vector2 = new Vector3(transform.position.x, transform.position.y + distan_y, transform.position.z);
        // esferita is moved to the probe centre each time the check runs, so it marks where the
        // test happens.
        esferita.transform.position = vector2;
        bool checkSuel = Physics.CheckSphere(vector2, sphereRadius, mascaraSuelo);
        return checkSuel;
    }
}
