/*
 * Drags a row of panels sideways with the first touch, and on a fast release moves the target one
 * panel left or right. Between touches the row eases toward posicionFinal. The current panel lives
 * in UIManagerSelScript.ventana (1 to 5) and is restored at start from PlayerPrefs. Panel n sits
 * at x = -(n-1)*distPaneles.
 */
using UnityEngine;
using UnityEngine.UI;
public class SwipeHandler1: MonoBehaviour {

	public enum FlickType
	{
		Inertia,
		MoveOne,
	}
	public Transform paneles;
	public Transform panel1, panel2;
	public Vector3 posicionInicial;
	public Vector3 posicionFinal;
	
	/// <summary>
	/// True while a finger or button is down; the easing toward posicionFinal runs only when it is
	/// false.
	/// </summary>
	public bool hayClick = false;
	public float smoothSpeed;
	public float distPaneles;
	
	public float ventanita;
	

	public bool handleSwipes = true;
	public bool handleFlicks = true;
	public float requiredForceForFlick = 7f;
	public FlickType flickType = FlickType.MoveOne;
	public bool lockToClosest = true;

	public float maxForce = 15f;

	private Vector3 finalPosition;

	#region private
	private Vector3 startpos;
	private Vector3 endpos;
	private Vector3 oldpos;
	public float length;
	public float startTime;
	public float mouseMove;
	public float force;

	/// <summary>
	/// Set once the touch has moved; cleared when it goes stationary or is cancelled, so a release
	/// after a pause is not a flick.
	/// </summary>
	private bool SW = false;
	private int panel;



	/// <summary>
	/// Stays true after release while length is nonzero; length resets only when a new touch
	/// begins.
	/// </summary>
	public bool isSwiping
	{
		get { return SW || (length != 0f); }
	}

	#endregion

	// Use this for initialization
	void Start () {
		// Panel spacing must be known before InicioPaneles, because every target position is a
		// multiple of it.
		distPaneles = panel2.transform.position.x - panel1.transform.position.x;
	   
		InicioPaneles ();

	}
	
	// Update is called once per frame
	void Update () {
		HandleMobileSwipe ();
	}


	void HandleMobileSwipe(){
		if (Input.touchCount!=0) {
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				startTime = Time.time;
				finalPosition = Vector3.zero;
				length = 0f;
				SW = false;

				Vector2 pos = Input.GetTouch (0).position;
				// Screen y goes into z, so x alone carries the horizontal drag.
				startpos = new Vector3 (pos.x, 0, pos.y);


				oldpos = startpos;
				posicionInicial = paneles.position;
				hayClick = true;
			}
			if (Input.GetTouch (0).phase == TouchPhase.Moved) {
				SW = true;
				Vector2 movedpos = Input.GetTouch (0).position;
				Vector3 currentPos = new Vector3 (movedpos.x, 0, movedpos.y);
				if (handleSwipes && currentPos.x != oldpos.x) {
					Vector3 deltaPos = currentPos - oldpos;
					
					// A leftward drag gives a positive value, which lowers paneles x so the row
					// follows the finger. The net scale is 0.08: a 100 px move at deltaTime 0.016
					// shifts it 0.128 units.
					float currentmmove = -(deltaPos.x * Time.deltaTime);
					
					currentmmove *= 0.2f;
					float autxt = currentmmove * .4f;
					paneles.position = new Vector3(paneles.position.x - autxt,paneles.position.y,paneles.position.z);

				}
				oldpos = currentPos;
			}
			if(Input.GetTouch (0).phase == TouchPhase.Canceled)
			{
				SW = false;
				hayClick = false;
			}
			if(Input.GetTouch (0).phase == TouchPhase.Stationary)
			{
				SW = false;
			}
			if(Input.GetTouch (0).phase == TouchPhase.Ended)
			{
				hayClick = false;
				if(SW && handleFlicks)
				{
					Vector2 end = Input.GetTouch (0).position;
					endpos = new Vector3 (end.x, 0, end.y);
					
					finalPosition = endpos - startpos;
					// Example: a 300 px leftward swipe over 0.2 s at deltaTime 0.016 gives -4.8,
					// then -1.68 after scaling, and a force of -8.4. That beats 7, and the
					// negative length calls MoverIzquierda.
					length = finalPosition.x < 0 ? -(finalPosition.magnitude * Time.deltaTime) : finalPosition.magnitude * Time.deltaTime;
					length*=0.35f;
					float force  = length/(Time.time-startTime);
					force = Mathf.Clamp (force, -maxForce, maxForce);
					if(handleFlicks && Mathf.Abs(force)>requiredForceForFlick)
					{
						if (flickType==FlickType.Inertia)
						{
							
						}
						else if (length<0)
						{
							MoverIzquierda();
						} 
						else 
						{
							MoverDerecha();
						}
					}
				}
				
			}

		}

		// After a release without a flick, posicionFinal is unchanged, so the row eases back to
		// the panel it started on.
		if (!hayClick) {
			paneles.position = Vector3.Lerp (paneles.position,posicionFinal,smoothSpeed*Time.deltaTime);
			
			
		}
	}

	/// <summary>
	/// Mouse version of the touch handling. The sign of length is reversed here, so a positive
	/// value moves left. While the button is held, the row follows Helper.GetMouseAxis(MouseAxis.x)
	/// scaled by 0.8.
	/// </summary>
	void HandleMouseSwipe()
	{
		#region MOUSE EVENTS
		if (Input.GetMouseButtonDown(0))
		{
			startTime = Time.time;
			finalPosition = Vector3.zero;
			length=0f;
			Vector2 pos = Input.mousePosition;
			startpos = new Vector3(pos.x, 0, pos.y);
			posicionInicial = paneles.position;
			hayClick = true;
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			Vector2 pos = Input.mousePosition;
			endpos = new Vector3(pos.x, 0, pos.y);
			
			finalPosition = endpos-startpos;
			length = finalPosition.x<0? finalPosition.magnitude * Time.deltaTime : -(finalPosition.magnitude* Time.deltaTime);
			length*=0.5f;
			force = length/(Time.time-startTime);
			force = Mathf.Clamp (force, -maxForce, maxForce);
			hayClick = false;
			if(handleFlicks && Mathf.Abs(force)>requiredForceForFlick)
			{
				if (flickType==FlickType.Inertia)
				{
					
				}
				else if (length>0)
				{
					MoverIzquierda();
				} 
				else 
				{
					MoverDerecha();
					
				}
			} 
			
			
		}
		
		if (!hayClick) {
			
			paneles.position = Vector3.Lerp (paneles.position,posicionFinal,smoothSpeed*Time.deltaTime);
			
			
		}
		else 
		{
			mouseMove = Helper.GetMouseAxis(MouseAxis.x);
			if (handleSwipes && Input.GetMouseButton(0) && mouseMove != 0f)
			{
				float auxde = -(mouseMove*0.8f);
				paneles.position = new Vector3(paneles.position.x - auxde,paneles.position.y,paneles.position.z);
			}
		}
		
		#endregion
	}


	/// <summary>
	/// Steps ventana down one; at 1 nothing matches and the target becomes x 0. The tests run in
	/// ascending order, so a lowered value never matches a later test.
	/// </summary>
	public void MoverDerecha()
	{
		float distpaj = 0;
		if(UIManagerSelScript.ventana==2)
		{
			distpaj = 0;
			UIManagerSelScript.ventana=1;
		}
		if(UIManagerSelScript.ventana==3)
		{
			distpaj = -distPaneles;
			UIManagerSelScript.ventana = 2;
		}
		if(UIManagerSelScript.ventana==4)
		{
			distpaj = -distPaneles*2;
			UIManagerSelScript.ventana = 3;
		}
		if(UIManagerSelScript.ventana==5)
		{
			distpaj = -distPaneles*3;
			UIManagerSelScript.ventana = 4;
		}
		
		// Target y and z come from the paneles position saved when the touch began.
		posicionFinal = new Vector3 (distpaj, posicionInicial.y, posicionInicial.z);
	}
	/// <summary>
	/// Steps ventana up one; at 5 the default keeps the target at the last panel. The tests run in
	/// descending order, so a raised value is not advanced twice.
	/// </summary>
	public void MoverIzquierda()
	{
		float distpaj = -270f;
		distpaj = -distPaneles*4;
		if(UIManagerSelScript.ventana==4)
		{
			distpaj = -distPaneles*4;
			UIManagerSelScript.ventana = 5;
		}
		if(UIManagerSelScript.ventana==3)
		{
			distpaj = -distPaneles*3;
			UIManagerSelScript.ventana = 4;
		}
		if(UIManagerSelScript.ventana==2)
		{
			distpaj = -distPaneles*2;
			UIManagerSelScript.ventana = 3;
		}
		if(UIManagerSelScript.ventana==1)
		{
			distpaj = -distPaneles;
			UIManagerSelScript.ventana = 2;
		}
		posicionFinal = new Vector3 (distpaj,posicionInicial.y,posicionInicial.z);
	}

	/// <summary>
	/// Jumps straight to the saved panel so the easing starts settled; for ventana 3 with spacing
	/// 400 the row goes to x -800.
	/// </summary>
	public void InicioPaneles()
	{
		doPosicionPaneles ();
		float distpaj = 0;
		if(UIManagerSelScript.ventana==2)
		{
			distpaj = -distPaneles;
		}
		if(UIManagerSelScript.ventana==3)
		{
			distpaj = -distPaneles*2;
		}
		if(UIManagerSelScript.ventana==4)
		{
			distpaj = -distPaneles*3;
		}
		if(UIManagerSelScript.ventana==5)
		{
			distpaj = -distPaneles*4;
		}
		posicionFinal = new Vector3 (distpaj,paneles.position.y,paneles.position.z);
		paneles.position = posicionFinal;
	}

	/// <summary>
	/// A missing key reads as 0 and is treated as panel 1; stored values outside 1 to 5 leave
	/// ventana unchanged.
	/// </summary>
	public void doPosicionPaneles()
	{
		string lugarpanel = "panelP" + UIManagerSelScript0.parte;
		panel = PlayerPrefs.GetInt (lugarpanel);
		if (panel == 0)
			panel = 1;
		if(panel==1)
		{
			UIManagerSelScript.ventana = 1;
		}
		if (panel == 2)
		{
			UIManagerSelScript.ventana = 2;
		}
		if (panel == 3)
		{
			UIManagerSelScript.ventana = 3;
		}
		if (panel == 4)
		{
			UIManagerSelScript.ventana = 4;
		}
		if (panel == 5)
		{
			UIManagerSelScript.ventana = 5;
		}
	}
}
