/*
 * Dresses a fixed block once, in Start, and only when esPiezaFija is set. It picks the material
 * for either four pillar objects or a single object, can surround the block with plant prefabs,
 * and may move objeto to layer 0. The pillar-or-single choice depends on whether this GameObject's
 * name contains "BloquePilars", and plants on whether it contains "BloqueFijo". The public
 * position, scale and rotation fields are scratch values that are overwritten before each spawn,
 * so inspector values for them have no effect here.
 */
using UnityEngine;

public class ControlFijo : MonoBehaviour
{
	public GameObject objeto;
	public GameObject objeto1;
	public GameObject pilar1;
	public GameObject pilar2;
	public GameObject pilar3;
	public GameObject pilar4;
	public bool esPiezaFija;
	public bool esTextura2;
	public bool esTextura3;
	public bool esTextura4;
	public bool esTextura5;
	public bool esTextura6;
	public bool esTextura7;

	public Material materialFijo;
	public Material materialTextura2;
	public Material materialTextura3;
	public Material materialTextura4;
	public Material materialTextura5;
	public Material materialTextura6;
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
	/// Each texture check overwrites the one before it, so when several flags are set the last one
	/// wins. For example, esTextura2 and esTextura6 together leave materialTextura5.
	/// </summary>
	void Start()
	{

		if (esPiezaFija) {
			if (this.name.Contains ("BloquePilars")) {

				pilar1.GetComponent<Renderer> ().material = materialFijo;
				pilar2.GetComponent<Renderer> ().material = materialFijo;
				pilar3.GetComponent<Renderer> ().material = materialFijo;
				pilar4.GetComponent<Renderer> ().material = materialFijo;
			} else {
				objeto.GetComponent<Renderer> ().material = materialFijo;
			}
			if (esTextura2) {
				if (this.name.Contains ("BloquePilars")) {
					pilar1.GetComponent<Renderer> ().material = materialTextura2;
					pilar2.GetComponent<Renderer> ().material = materialTextura2;
					pilar3.GetComponent<Renderer> ().material = materialTextura2;
					pilar4.GetComponent<Renderer> ().material = materialTextura2;
				} else {
					objeto.GetComponent<Renderer> ().material = materialTextura2;
				}
			}
			if (esTextura3) {
				if (this.name.Contains ("BloquePilars")) {
					pilar1.GetComponent<Renderer> ().material = materialTextura3;
					pilar2.GetComponent<Renderer> ().material = materialTextura3;
					pilar3.GetComponent<Renderer> ().material = materialTextura3;
					pilar4.GetComponent<Renderer> ().material = materialTextura3;
				} else {
					objeto.GetComponent<Renderer> ().material = materialTextura3;
				}
			}
			// The flags are offset from the material names: esTextura5 applies materialTextura4,
			// esTextura6 materialTextura5 and esTextura7 materialTextura6. esTextura4 asks for
			// plants rather than a material.
			if (esTextura5) {
				if (this.name.Contains ("BloquePilars")) {
					pilar1.GetComponent<Renderer> ().material = materialTextura4;
					pilar2.GetComponent<Renderer> ().material = materialTextura4;
					pilar3.GetComponent<Renderer> ().material = materialTextura4;
					pilar4.GetComponent<Renderer> ().material = materialTextura4;
				} else {
					objeto.GetComponent<Renderer> ().material = materialTextura4;
				}
			}
			if (esTextura6) {
				if (this.name.Contains ("BloquePilars")) {
					pilar1.GetComponent<Renderer> ().material = materialTextura5;
					pilar2.GetComponent<Renderer> ().material = materialTextura5;
					pilar3.GetComponent<Renderer> ().material = materialTextura5;
					pilar4.GetComponent<Renderer> ().material = materialTextura5;
				} else {
					objeto.GetComponent<Renderer> ().material = materialTextura5;
				}
			}
			if (esTextura7) {
				if (this.name.Contains ("BloquePilars")) {
					pilar1.GetComponent<Renderer> ().material = materialTextura6;
					pilar2.GetComponent<Renderer> ().material = materialTextura6;
					pilar3.GetComponent<Renderer> ().material = materialTextura6;
					pilar4.GetComponent<Renderer> ().material = materialTextura6;
				} else {
					objeto.GetComponent<Renderer> ().material = materialTextura6;
				}
			}
			// Spawns one wall plant per side, at ±1.01 local units on x or z, each turned outward
			// (-90, 0, 90 or 180 degrees about y), and then one centre plant. objeto must have a
			// parent, because the parent's world height sets the plant height.
			if (esTextura4 && this.name.Contains ("BloqueFijo")) {//anyadir plantas

				varScalex=1;
				varScaley=2;
				varScalez=1;
				posx=-1.01f;
				// Below a parent height of 4 the plant sits at -0.06 with y scale 0.8; otherwise
				// it sits at -0.66 and keeps the y scale of 2 set above. The y scale is not reset
				// between sides, but all four read the same parent height, so they end up with the
				// same scale.
				if(objeto.transform.parent.position.y<4){
					posy=-0.06f;
					varScaley=0.8f;
				}else{
					posy=-0.66f;

				}
				posz=0;
				var_rota=-90f;
				objeto1 = Instantiate(plantasPrefab4,new Vector3(posx,posy,posz),Quaternion.Euler(0,var_rota,0));
				// Assigning parent keeps the world position, so the spawn point given to
				// Instantiate is replaced by the local position set next, which places the plant
				// relative to this block.
				objeto1.transform.parent=this.transform;
				objeto1.transform.localPosition=new Vector3(posx,posy,posz);
				objeto1.transform.localScale=new Vector3(varScalex,varScaley,varScalez);

				posx=0;
				if(objeto.transform.parent.position.y<4){
					posy=-0.06f;
					varScaley=0.8f;
				}else{
					posy=-0.66f;

				}
				posz=1.01f;
				var_rota=0;
				objeto1 = Instantiate(plantasPrefab4,new Vector3(posx,posy,posz),Quaternion.Euler(0,var_rota,0));
				objeto1.transform.parent=this.transform;
				objeto1.transform.localPosition=new Vector3(posx,posy,posz);
				objeto1.transform.localScale=new Vector3(varScalex,varScaley,varScalez);

				posx=1.01f;
				if(objeto.transform.parent.position.y<4){
					posy=-0.06f;
					varScaley=0.8f;
				}else{
					posy=-0.66f;

				}
				posz=0;
				var_rota=90;
				objeto1 = Instantiate(plantasPrefab4,new Vector3(posx,posy,posz),Quaternion.Euler(0,var_rota,0));
				objeto1.transform.parent=this.transform;
				objeto1.transform.localPosition=new Vector3(posx,posy,posz);
				objeto1.transform.localScale=new Vector3(varScalex,varScaley,varScalez);

				posx=0;
				if(objeto.transform.parent.position.y<4){
					posy=-0.06f;
					varScaley=0.8f;
				}else{
					posy=-0.66f;

				}
				posz=-1.01f;
				var_rota=180;
				objeto1 = Instantiate(plantasPrefab4,new Vector3(posx,posy,posz),Quaternion.Euler(0,var_rota,0));
				objeto1.transform.parent=this.transform;
				objeto1.transform.localPosition=new Vector3(posx,posy,posz);
				objeto1.transform.localScale=new Vector3(varScalex,varScaley,varScalez);

				posx=0;
				posy=0.3f;
				posz=0;
				var_rota=0;
				varScalex=2;
				varScaley=1;
				varScalez=2;
				// The centre plant is tipped -90 degrees about x, raised to 0.3 and scaled 2 by 2
				// on the ground axes. objeto1 ends up holding this last spawned plant.
				objeto1 = Instantiate(plantasPrefab5,new Vector3(posx,posy,posz),Quaternion.Euler(-90,var_rota,0));
				objeto1.transform.parent=this.transform;
				objeto1.transform.localPosition=new Vector3(posx,posy,posz);
				objeto1.transform.localScale=new Vector3(varScalex,varScaley,varScalez);
			}

			// Layer 0 is Unity's Default layer; the switch happens only for fixed pieces.
			if (UIManagerSelScript.var_design == 0) {
				objeto.layer = 0;
			}
		}
	}	
	
}
