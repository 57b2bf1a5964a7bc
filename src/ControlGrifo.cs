/*
 * Each frame, checks up to four sides of this object with physics sphere checks. When one side
 * touches something on mascara, it shows that side's water object and, after espera seconds,
 * lights the marker spheres of the other enabled sides. A hit locks checking onto that side by
 * clearing the other check flags. Once no stored side result is true, all water and markers are
 * hidden, every side is unlocked and pending delayed calls are cancelled. A ground check 5 units
 * below is also recorded in checkCollisionSuelo.
 */
using UnityEngine;

public class ControlGrifo : MonoBehaviour {
	
	public GameObject esferita;
	public bool lado1;
	public bool lado2;
	public bool lado3;
	public bool lado4;
	public float sphereRadius;
	public LayerMask mascara;
	public LayerMask mascaraSuelo;
	public float distancia;
	public float distancia1;
	public bool checkCollisionSuelo;
	public bool checkCollision1; 
	public bool checkCollision2; 
	public bool checkCollision3; 
	public bool checkCollision4; 
	public bool checkCollision5; 

	Vector3 vector1;
	Vector3 vector2;

	public GameObject agua1;
	public GameObject agua2;
	public GameObject agua3;
	public GameObject agua4;

	public GameObject esfera1;
	public GameObject esfera2;
	public GameObject esfera3;
	public GameObject esfera4;

	public GameObject bloque;

	bool check1;
	bool check2;
	bool check3;
	bool check4;

	public float espera;





	public bool test2;
	public bool test3;




	/// <summary>
	/// All sides start unlocked; the lado flags then decide which sides are actually checked.
	/// </summary>
	void Start(){
		check1 = true;
		check2 = true;
		check3 = true;
		check4 = true;
	}
	


	void Update(){
		
		vector1=new Vector3(this.transform.position.x,this.transform.position.y-5,this.transform.position.z);
		checkCollisionSuelo=Physics.CheckSphere(vector1,sphereRadius,mascaraSuelo);

		// Side 1 checks distancia along -x, side 2 along +z, side 3 along +x and side 4 along -z.
		// Invoke is queued again on every frame the hit lasts, and the repeated calls only
		// re-activate the same markers.
		if(check1 && lado1){
			vector1 =new Vector3(this.transform.position.x-distancia,this.transform.position.y,this.transform.position.z);
			esferita.transform.position=vector1;
			checkCollision1=Physics.CheckSphere(vector1,sphereRadius,mascara);
			if(checkCollision1){//mirar si hay pieza en sentido izq
				agua1.SetActive(true);
				Invoke("doActivarEsfera1",espera);
				check2=false;
				check3=false;
				check4=false;

			}else{
				esfera1.SetActive(false);
				esfera2.SetActive(false);
				esfera3.SetActive(false);
				esfera4.SetActive(false);
			}
		}
		
		if(check2 && lado2){
		vector1 =new Vector3(this.transform.position.x,this.transform.position.y,this.transform.position.z+distancia);
		checkCollision2=Physics.CheckSphere(vector1,sphereRadius,mascara);
		if(checkCollision2){
				agua2.SetActive(true);
				Invoke("doActivarEsfera2",espera);
				check1=false;
				check3=false;
				check4=false;
			}
		}

		if(check3 && lado3){
		vector1 =new Vector3(this.transform.position.x+distancia,this.transform.position.y,this.transform.position.z);
		checkCollision3=Physics.CheckSphere(vector1,sphereRadius,mascara);
		if(checkCollision3){
				agua3.SetActive(true);
				Invoke("doActivarEsfera3",espera);
				check1=false;
				check2=false;
				check4=false;
			}else{
				esfera1.SetActive(false);
				esfera2.SetActive(false);
				esfera3.SetActive(false);
				esfera4.SetActive(false);
			}
		}

		if(check4 && lado4){
		vector1 =new Vector3(this.transform.position.x,this.transform.position.y,this.transform.position.z-distancia);
		checkCollision4=Physics.CheckSphere(vector1,sphereRadius,mascara);
		if(checkCollision4){
				agua4.SetActive(true);
				Invoke("doActivarEsfera4",espera);
				check1=false;
				check2=false;
				check3=false;
			}
		}
		
		// esferita ends at the last check point computed this frame, or at the ground check point
		// 5 units down if no side was checked.
		esferita.transform.position=vector1;

		// Sides skipped this frame keep their previous checkCollision value, so the reset only
		// fires once every stored result is false.
		if(!checkCollision1 && !checkCollision2 && !checkCollision3 &&!checkCollision4){
			agua1.SetActive(false);
			agua2.SetActive(false);
			agua3.SetActive(false);
			agua4.SetActive(false);
			esfera1.SetActive(false);
			esfera2.SetActive(false);
			esfera3.SetActive(false);
			esfera4.SetActive(false);
			check1=true;
			check2=true;
			check3=true;
			check4=true;
			// Markers still queued from the last hit would light up with no water flowing.
			CancelInvoke();
		}

	}
	/// <summary>
	/// Lights the markers of every other enabled side, not side 1's own. For example, with lado3
	/// and lado4 set, esfera3 and esfera4 turn on.
	/// </summary>
	void doActivarEsfera1(){
		if(lado2){
			esfera2.SetActive(true);
		}
		if(lado3){
			esfera3.SetActive(true);
		}
		if(lado4){
			esfera4.SetActive(true);
		}
	}

	void doActivarEsfera2(){
		if(lado1){
			esfera1.SetActive(true);
		}
		if(lado3){
			esfera3.SetActive(true);
		}
		if(lado4){
			esfera4.SetActive(true);
		}
	}

	void doActivarEsfera3(){
		if(lado1){
			esfera1.SetActive(true);
		}
		if(lado2){
			esfera2.SetActive(true);
		}
		if(lado4){
			esfera4.SetActive(true);
		}
	}

	void doActivarEsfera4(){
		if(lado1){
			esfera1.SetActive(true);
		}
		if(lado2){
			esfera2.SetActive(true);
		}
		if(lado3){
			esfera3.SetActive(true);
		}
	}

}
