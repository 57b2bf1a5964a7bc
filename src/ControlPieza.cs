/*
 * Sets up a piece in two steps. In Awake it spawns a water-control child and passes it the piece's
 * origin, direction, fountain and map flags. In Start it picks the piece's material and can ring
 * it with plant prefabs. Fixed pieces get the base material, optional texture overrides, optional
 * plants and possibly layer 0; other pieces only take texture 2 or 3. Plant placement depends on
 * the origen flags and on whether objeto's parent has "Bloque" in its name, so objeto must have a
 * parent when plants are requested.
 */
using UnityEngine;

public class ControlPieza : MonoBehaviour
{
	public GameObject objeto;
	public GameObject objeto1;
	public bool esPiezaFija;
	public bool esTextura2;
	public bool esTextura3;
	public bool esTextura4;
	public bool esTextura5;
	public bool esTextura6;
	public bool esTextura7;
	public bool activarFuente=true;
	public Material materialFijo;
	public Material materialTextura2;
	public Material materialTextura3;
	public Material materialTextura4;
	public Material materialTextura5;
	public Material materialTextura6;
	public GameObject prefabAguaControl;
	GameObject Agua;
	public bool origen1;
	public bool origen2;
	public bool origen3;
	public bool origen4;
	public bool origen5;
	public bool origen6;
	bool orig1;
	bool orig2;
	bool orig3;
	bool orig4;
	bool orig5;
	bool orig6;
	public int dirCentro1;
	public int dirCentro2;
	public int dirCentro3;
	public int dirCentro4;
	public bool excepcionMap1;
	public GameObject plantasPrefab3;
	public GameObject plantasPrefab4;
	public GameObject plantasPrefab5;

	public float posx;
	public float posy;
	public float posz;
	public float varScalex;
	public float varScaley;
	public float varScalez;
	public float var_rota;

	/// <summary>
	/// The copied values reach AguaControl after its own Awake, which runs inside Instantiate, but
	/// before its Start. prefabAguaControl must carry an AguaControl component, or the assignments
	/// below fail on a null reference.
	/// </summary>
	void Awake(){
		Agua=Instantiate(prefabAguaControl,new Vector3(0,0,0),Quaternion.Euler(0,0,0));
		Agua.transform.parent=this.transform;
		Agua.transform.localPosition=new Vector3(0,0,0);
		// The 0.1 scale is local, so the child's final size also depends on this piece's own
		// scale.
		Agua.transform.localScale=new Vector3(0.1f,0.1f,0.1f);
		// orig1 to orig6 end up equal to origen1 to origen6 as those flags stand at Awake.
		orig1=false;
		orig2=false;
		orig3=false;
		orig4=false;
		orig5=false;
		orig6=false;
		if(origen1){
			orig1=true;
		}
		if(origen2){
			orig2=true;
		}
		if(origen3){
			orig3=true;
		}
		if(origen4){
			orig4=true;
		}
		if(origen5){
			orig5=true;
		}
		if(origen6){
			orig6=true;
		}
		AguaControl control=(AguaControl) Agua.GetComponent(typeof(AguaControl));
		control.ori1=orig1;
		control.ori2=orig2;
		control.ori3=orig3;
		control.ori4=orig4;
		control.ori5=orig5;
		control.ori6=orig6;
		control.dirCentro1=dirCentro1;
		control.dirCentro2=dirCentro2;
		control.dirCentro3=dirCentro3;
		control.dirCentro4=dirCentro4;
		control.activarFuente=activarFuente;
		control.excepcionMap1=excepcionMap1;


	}
	void Start()
	{

		// The last set texture flag wins. esTextura5, esTextura6 and esTextura7 apply
		// materialTextura4, 5 and 6, while esTextura4 asks for plants instead of a material.
		if (esPiezaFija) {
			objeto.GetComponent<Renderer> ().material = materialFijo;
			if (esTextura2) {
				objeto.GetComponent<Renderer> ().material = materialTextura2;
			}
			if (esTextura3) {
				objeto.GetComponent<Renderer> ().material = materialTextura3;
			}
			if (esTextura5) {
				objeto.GetComponent<Renderer> ().material = materialTextura4;
			}
			if (esTextura6) {
				objeto.GetComponent<Renderer> ().material = materialTextura5;
			}
			if (esTextura7) {
				objeto.GetComponent<Renderer> ().material = materialTextura6;
			}
			// The sides are handled in turn: origen1 is the -x side, origen2 +z, origen3 +x and
			// origen4 -z. A side marked as an origin gets plantasPrefab3, but only under a
			// "Bloque" parent, and nothing otherwise. An unmarked side always gets plantasPrefab4.
			// origen5 and origen6 play no part in the plants.
			if (esTextura4) {//anyadir plantas
				
				varScalex=1;
				varScaley=2;
				varScalez=1;
				posx=-1.01f;
				// A parent height below 4 gives posy -0.06 and y scale 0.8. Otherwise posy is
				// -0.66 with y scale 2, and that scale carries over to the later sides.
				if(objeto.transform.parent.position.y<4){
					posy=-0.06f;
					varScaley=0.8f;
				}else{
					posy=-0.66f;
					
				}
				
				posz=0;
				var_rota=-90f;
				if(origen1){
					if(objeto.transform.parent.name.Contains("Bloque")){
						objeto1 = Instantiate(plantasPrefab3,new Vector3(posx,posy,posz),Quaternion.Euler(0,var_rota,0));
						// Assigning parent keeps the world position, so the local position set
						// next is what actually places the plant on this piece.
						objeto1.transform.parent=this.transform;
						objeto1.transform.localPosition=new Vector3(posx,posy,posz);
						objeto1.transform.localScale=new Vector3(varScalex,varScaley,varScalez);
					}
				}else{
					objeto1 = Instantiate(plantasPrefab4,new Vector3(posx,posy,posz),Quaternion.Euler(0,var_rota,0));
					objeto1.transform.parent=this.transform;
					objeto1.transform.localPosition=new Vector3(posx,posy,posz);
					objeto1.transform.localScale=new Vector3(varScalex,varScaley,varScalez);
				}
				
				posx=0;
				if(objeto.transform.parent.position.y<4){
					posy=-0.06f;
					varScaley=0.8f;
				}else{
					posy=-0.66f;
					
				}
				posz=1.01f;
				var_rota=0;
				if(origen2){
					if(objeto.transform.parent.name.Contains("Bloque")){
						objeto1 = Instantiate(plantasPrefab3,new Vector3(posx,posy,posz),Quaternion.Euler(0,var_rota,0));
						objeto1.transform.parent=this.transform;
						objeto1.transform.localPosition=new Vector3(posx,posy,posz);
						objeto1.transform.localScale=new Vector3(varScalex,varScaley,varScalez);
					}
				}else{
					objeto1 = Instantiate(plantasPrefab4,new Vector3(posx,posy,posz),Quaternion.Euler(0,var_rota,0));
					objeto1.transform.parent=this.transform;
					objeto1.transform.localPosition=new Vector3(posx,posy,posz);
					objeto1.transform.localScale=new Vector3(varScalex,varScaley,varScalez);	
				}
				posx=1.01f;
				if(objeto.transform.parent.position.y<4){
					posy=-0.06f;
					varScaley=0.8f;
				}else{
					posy=-0.66f;
					
				}
				posz=0;
				var_rota=90;
				if(origen3){
					if(objeto.transform.parent.name.Contains("Bloque")){
						objeto1 = Instantiate(plantasPrefab3,new Vector3(posx,posy,posz),Quaternion.Euler(0,var_rota,0));
						objeto1.transform.parent=this.transform;
						objeto1.transform.localPosition=new Vector3(posx,posy,posz);
						objeto1.transform.localScale=new Vector3(varScalex,varScaley,varScalez);
					}
				}else{
					objeto1 = Instantiate(plantasPrefab4,new Vector3(posx,posy,posz),Quaternion.Euler(0,var_rota,0));
					objeto1.transform.parent=this.transform;
					objeto1.transform.localPosition=new Vector3(posx,posy,posz);
					objeto1.transform.localScale=new Vector3(varScalex,varScaley,varScalez);
				}
				posx=0;
				if(objeto.transform.parent.position.y<4){
					posy=-0.06f;
					varScaley=0.8f;
				}else{
					posy=-0.66f;
					
				}
				posz=-1.01f;
				var_rota=180;
				if(origen4){
					if(objeto.transform.parent.name.Contains("Bloque")){
						objeto1 = Instantiate(plantasPrefab3,new Vector3(posx,posy,posz),Quaternion.Euler(0,var_rota,0));
						objeto1.transform.parent=this.transform;
						objeto1.transform.localPosition=new Vector3(posx,posy,posz);
						objeto1.transform.localScale=new Vector3(varScalex,varScaley,varScalez);
					}
				}else{
					objeto1 = Instantiate(plantasPrefab4,new Vector3(posx,posy,posz),Quaternion.Euler(0,var_rota,0));
					objeto1.transform.parent=this.transform;
					objeto1.transform.localPosition=new Vector3(posx,posy,posz);
					objeto1.transform.localScale=new Vector3(varScalex,varScaley,varScalez);
				}
				// The centre plant, tipped -90 degrees about x and scaled 2 by 2, appears only
				// under a "Bloque" parent, whatever the origen flags say.
				if(objeto.transform.parent.name.Contains("Bloque")){
					posx=0;
					posy=0.3f;
					posz=0;
					var_rota=0;
					varScalex=2;
					varScaley=1;
					varScalez=2;
					objeto1 = Instantiate(plantasPrefab5,new Vector3(posx,posy,posz),Quaternion.Euler(-90,var_rota,0));
					objeto1.transform.parent=this.transform;
					objeto1.transform.localPosition=new Vector3(posx,posy,posz);
					objeto1.transform.localScale=new Vector3(varScalex,varScaley,varScalez);
				}
			}
			// Moves objeto to Unity's Default layer when var_design is 0; non-fixed pieces never
			// change layer.
			if (UIManagerSelScript.var_design == 0) {
				objeto.layer = 0;
			}
		} else {
			// Non-fixed pieces get no base material. If both flags are set, materialTextura3
			// replaces materialTextura2, and with neither set the renderer keeps its current
			// material.
			if (esTextura2) {
				objeto.GetComponent<Renderer> ().material = materialTextura2;
			}
			if (esTextura3) {
				objeto.GetComponent<Renderer> ().material = materialTextura3;
			}
				
		}

	
	}	
	
}
