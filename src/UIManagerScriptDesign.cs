/*
 * Runs a level-editing screen. Button handlers choose which piece palette panel is shown, set the
 * colour, fixed and texture options, spawn matching prefabs on a corner cell of the board, delete
 * what sits on that cell, and write every object tagged "Pieza" to a binary level file. The option
 * fields are read at spawn time, so a choice only affects pieces spawned after it. The board field
 * sets the visible floor, BorrarPieza's target cell and the static bounds on MoveBloqueDesign2,
 * but the spawn position follows UIManagerSelScript0.parte instead. The t2All to t7All handlers
 * rewrite texture flags on pieces already placed, and CreateSaveGameObject folds those flags into
 * one character per piece.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using Firebase;

/// <summary>
/// Start and the handlers use the button, panel and floor fields without null checks, so each of
/// them must be assigned before the scene runs.
/// </summary>
public class UIManagerScriptDesign : MonoBehaviour
{
    public TextAsset asset;
    
    /// <summary>
    /// Fixed-piece toggle button. Its Image is tinted blue while piezaFija is on and white while it
    /// is off.
    /// </summary>
    public Button botonPFija;
    /// <summary>
    /// The nine colour buttons, botonPAzul through botonPNoColor, form one radio group in
    /// PiezaColor: all nine are reset to white and then only the selected one is tinted blue.
    /// </summary>
    public Button botonPAzul;
    public Button botonPVerde;
    public Button botonPZ;
    public Button botonPRojo;
    public Button botonPAmarillo;
    public Button botonPNaranja;
    public Button botonPRosa;
    public Button botonPMarino;
    public Button botonPNoColor;
    /// <summary>
    /// Texture toggle buttons, one for each flag textura2 to textura7. Each is tinted blue while
    /// its flag is on, the same way as botonPFija.
    /// </summary>
    public Button botonPTextura2;
    public Button botonPTextura3;
    public Button botonPTextura4;
    public Button botonPTextura5;
    public Button botonPTextura6;
    public Button botonPTextura7;

    /// <summary>
    /// Palette panels. Every panel handler below hides the whole set through doDesactivaPaneles and
    /// then shows a single panel, so a new panel must also be added to that method.
    /// </summary>
    public GameObject PanelLaterales;
    public GameObject PanelLateralesFuente;
    public GameObject PanelNormales;
    public GameObject PanelFuentesH;
    public GameObject PanelFuentesP;
    public GameObject PanelFuentesT;
    public GameObject PanelHierbas;
    public GameObject PanelPiedras;
    public GameObject PanelTierras;
    public GameObject PanelPFuentes;
    public GameObject PanelPEleva;
    public GameObject PanelPEleva1;

    public GameObject PanelCubetasA;
    public GameObject PanelCubetasB;
    public GameObject PanelCubetasB1;
    public GameObject PanelCubetasB2;
    public GameObject PanelCubetasB3;
    public GameObject PanelCubetasC;
    public GameObject PanelCubetasD;
    public GameObject PanelCubetasE;
    public GameObject PanelCubetasF;
    public GameObject PanelCubetasG;
    public GameObject PanelCubetasH;


    /// <summary>
    /// Last value passed to PiezaColor. 0 means no colour and 1 to 8 select a button; any other
    /// value changes only this field.
    /// </summary>
    public int colorPieza;
    /// <summary>
    /// Colour suffix. IncluirPiezaColor appends it to piece names, and IncluirPiezaColor2 maps it
    /// to numCol. Start sets it to "Azul" to match the blue button it highlights, and colour 0
    /// empties it.
    /// </summary>
    public string nombrePieza1;
    public Text texto;
    /// <summary>
    /// piezaFija and the textura flags below are copied onto each piece that IncluirPieza spawns
    /// while they are on. Turning a flag off later leaves pieces already placed unchanged.
    /// </summary>
    public bool piezaFija;
    public bool textura2;
    public bool textura3;
    public bool textura4;
    public bool textura5;
    public bool textura6;
    public bool textura7;

    /// <summary>
    /// Sound name passed to AudioManager.PlaySound by the next and home handlers.
    /// </summary>
    private string click="Click";
    /// <summary>
    /// Holds the last name passed to IncluirPieza.
    /// </summary>
    public string nombrePieza;
    /// <summary>
    /// Prefabs searched by name in IncluirPieza. A prefab is spawned when its name occurs anywhere
    /// inside the requested name.
    /// </summary>
    public GameObject[] prefabPiezas;
    private GameObject prefabPieza1;
    /// <summary>
    /// Scratch array. Each scan (delete, save and the texture passes) refills it with every
    /// "Pieza"-tagged object, and no method depends on what an earlier scan left in it.
    /// </summary>
    public GameObject[] respawns;

    /// <summary>
    /// Static rotation flags set by the rotation buttons. Nothing in this class resets them.
    /// </summary>
    public static bool giroDerecha;
    public static bool giroIzda;
    private AudioManager audioManager;

    /// <summary>
    /// Both save methods set checkSalvar to true, and nothing in this class clears it.
    /// </summary>
    public bool checkSalvar;
    public bool checkCargar;

    /// <summary>
    /// Floor objects for the three board sizes. Start and the board5x5, board6x6 and board7x7
    /// handlers leave exactly one of them active.
    /// </summary>
    public GameObject suelo5x5;
    public GameObject suelo6x6;
    public GameObject suelo7x7;

    /// <summary>
    /// Board width in cells: 5, 6 or 7. BorrarPieza derives the coordinate it deletes at from this
    /// value.
    /// </summary>
    public int board;

    /// <summary>
    /// nombreCol ("Col0" to "Col4") and numCol are prepared by IncluirPiezaColor2. IncluirPieza
    /// reads them when renaming pieces whose prefab name has "Cub" or "CuF".
    /// </summary>
    public string nombreCol;
    public int numCol;

    /// <summary>
    /// Per-piece flag in the t2All to t7All loops. Once an earlier name group has handled a piece,
    /// it stops the later groups from handling it again.
    /// </summary>
    private bool encontrado;

    public GameObject mainCamera;     

    /// <summary>
    /// Sets the starting editor state: the blue colour is selected with the "Azul" suffix, and the
    /// 5x5 board and floor are active. Unlike board5x5, Start does not write the MoveBloqueDesign2
    /// bounds, so those keep whatever values they already hold.
    /// </summary>
    void Start()
    {

        Debug.Log(" UIManagerScriptDesign  " + name + "  index = " + SceneManager.GetActiveScene().buildIndex);

        // Cached once here. botonNextDown and botonHomeDown call PlaySound on it, so
        // AudioManager.instance has to exist by the time this Start runs.
        audioManager = AudioManager.instance;   


        // Highlights the default colour directly instead of calling PiezaColor, so colorPieza is
        // not updated here even though the blue button and the "Azul" suffix are active.
        botonPAzul.GetComponent<Image>().color = Color.blue;

        nombrePieza1 = "Azul";

        board = 5;
        suelo5x5.SetActive(true);
        suelo6x6.SetActive(false);
        suelo7x7.SetActive(false);

    }



    /// <summary>
    /// Only raises the static flag; this class performs no rotation itself.
    /// </summary>
    public void RotacionDerecha()
    {
        giroDerecha = true;
    }

    public void RotacionIzquierda()
    {
        giroIzda = true;
    }




    /// <summary>
    /// Loads the same level selection scene as botonHomeDown, but without playing the click sound.
    /// </summary>
    public void botonMenuDown()
    {
         SceneManager.LoadScene("SelLevel1");
    }

    /// <summary>
    /// Advances the shared level counter before loading, so the next scene starts on the following
    /// level. Which scene loads depends only on UIManagerSelScript0.parte. For example, parte 8
    /// loads the 7x7 scene, parte 10 the basic scene and parte 3 the default scene.
    /// </summary>
    public void botonNextDown()
    {
        audioManager.PlaySound(click);

        ControladorJuego.nivelActual++;

        // The checks run in order: 6, 7 or 11 first, then 8, then 9 or 10. Any other value,
        // including values not listed here, falls through to the default scene.
        if (UIManagerSelScript0.parte == 6 || UIManagerSelScript0.parte == 7 || UIManagerSelScript0.parte == 11)
        {
                SceneManager.LoadScene("Levely5_6x6");
        }
        else
        {
            if (UIManagerSelScript0.parte == 8) 
            {
                SceneManager.LoadScene("Levely5_7x7");
            }
            else
            {
                if (UIManagerSelScript0.parte == 9 || UIManagerSelScript0.parte == 10) 
                {
                    SceneManager.LoadScene("Levely5_basic");
                }
                else
                {
                    SceneManager.LoadScene("Levely5");
                }

            }
                

        }
        
    }

    /// <summary>
    /// Plays the click sound first, then returns to the same scene as botonMenuDown.
    /// </summary>
    public void botonHomeDown()
    {
        audioManager.PlaySound(click);
        SceneManager.LoadScene("SelLevel1");
    }



    /// <summary>
    /// Each palette handler hides every panel through doDesactivaPaneles before showing its own, so
    /// at most one palette is visible after any click.
    /// </summary>
    public void Laterales() 
    {
        doDesactivaPaneles();
        PanelLaterales.SetActive(true);
    }

    public void LateralesFuente()
    {
        doDesactivaPaneles();
        PanelLateralesFuente.SetActive(true);
    }

    public void Normales()
    {
        doDesactivaPaneles();
        PanelNormales.SetActive(true);
    }

    public void FuentesH()
    {
        doDesactivaPaneles();
        PanelFuentesH.SetActive(true);
    }

    public void FuentesP()
    {
        doDesactivaPaneles();
        PanelFuentesP.SetActive(true );
    }

    public void FuentesT()
    {
        doDesactivaPaneles();
        PanelFuentesT.SetActive(true);
    }

    public void Hierbas() 
    {
        doDesactivaPaneles();
        PanelHierbas.SetActive(true);
    }

    public void Piedras() 
    { 
        doDesactivaPaneles();
        PanelPiedras.SetActive(true); 
    }

    public void Tierras() 
    {
        doDesactivaPaneles();
        PanelTierras.SetActive(true);
    }

    public void PFuentes()
    {
        doDesactivaPaneles();
        PanelPFuentes.SetActive(true);
    }

    public void PEleva()
    {
        doDesactivaPaneles();
        PanelPEleva.SetActive(true);
    }
    public void PEleva1() 
    {
        doDesactivaPaneles();
        PanelPEleva1.SetActive(true);
    }

    public void CubetasA()
    {
        doDesactivaPaneles();
        PanelCubetasA.SetActive(true);
    }

    public void CubetasB()
    {
        doDesactivaPaneles();
        PanelCubetasB.SetActive(true);
    }

    public void CubetasB1()
    {
        doDesactivaPaneles();
        PanelCubetasB1.SetActive(true);
    }

    public void CubetasB2()
    {
        doDesactivaPaneles();
        PanelCubetasB2.SetActive(true);
    }

    public void CubetasB3()
    {
        doDesactivaPaneles();
        PanelCubetasB3.SetActive(true);
    }

    public void CubetasC()
    {
        doDesactivaPaneles();
        PanelCubetasC.SetActive(true);
    }

    public void CubetasD()
    {
        doDesactivaPaneles();
        PanelCubetasD.SetActive(true);
    }

    public void CubetasE()
    {
        doDesactivaPaneles();
        PanelCubetasE.SetActive(true);
    }

    public void CubetasF()
    {
        doDesactivaPaneles();
        PanelCubetasF.SetActive(true);
    }

    public void CubetasG()
    {
        doDesactivaPaneles();
        PanelCubetasG.SetActive(true);
    }

    public void CubetasH()
    {
        doDesactivaPaneles();
        PanelCubetasH.SetActive(true);
    }


    /// <summary>
    /// Toggles the fixed flag and shows its state on the button colour. The new value applies only
    /// to pieces spawned afterwards.
    /// </summary>
    public void PiezaFija()
    {
        if (piezaFija)
        {
            piezaFija = false;
            botonPFija.GetComponent<Image>().color = Color.white;
        }
        else
        {
            piezaFija = true;
            botonPFija.GetComponent<Image>().color = Color.blue;
        }
    }

    /// <summary>
    /// doTextura2 through doTextura7 follow this same pattern, each for its own flag. Several can
    /// be on at once, and IncluirPieza applies every flag that is on.
    /// </summary>
    public void doTextura2()
    {
        if (textura2)
        {
            textura2 = false;
            botonPTextura2.GetComponent<Image>().color = Color.white;
        }
        else
        {
            textura2 = true;
            botonPTextura2.GetComponent<Image>().color = Color.blue;
        }
    }

    public void doTextura3()
    {
        if (textura3)
        {
            textura3 = false;
            botonPTextura3.GetComponent<Image>().color = Color.white;
        }
        else
        {
            textura3 = true;
            botonPTextura3.GetComponent<Image>().color = Color.blue;
        }
    }

    public void doTextura4()
    {
        if (textura4)
        {
            textura4 = false;
            botonPTextura4.GetComponent<Image>().color = Color.white;
        }
        else
        {
            textura4 = true;
            botonPTextura4.GetComponent<Image>().color = Color.blue;
        }
    }

    public void doTextura5()
    {
        if (textura5)
        {
            textura5 = false;
            botonPTextura5.GetComponent<Image>().color = Color.white;
        }
        else
        {
            textura5 = true;
            botonPTextura5.GetComponent<Image>().color = Color.blue;
        }
    }

    public void doTextura6()
    {
        if (textura6)
        {
            textura6 = false;
            botonPTextura6.GetComponent<Image>().color = Color.white;
        }
        else
        {
            textura6 = true;
            botonPTextura6.GetComponent<Image>().color = Color.blue;
        }
    }

    public void doTextura7()
    {
        if (textura7)
        {
            textura7 = false;
            botonPTextura7.GetComponent<Image>().color = Color.white;
        }
        else
        {
            textura7 = true;
            botonPTextura7.GetComponent<Image>().color = Color.blue;
        }
    }

    /// <summary>
    /// Radio-style colour selection: every colour button is whitened, then the button matching
    /// color is highlighted and the name suffix is set. For example, PiezaColor(4) tints botonPRojo
    /// blue and sets nombrePieza1 to "Ro". For a value outside 0 to 8, all buttons end up white and
    /// nombrePieza1 keeps its previous suffix.
    /// </summary>
    public void PiezaColor(int color)
    {

        colorPieza = color;

        // The reset must come before the checks below so that only one button stays highlighted
        // afterwards.
        botonPAzul.GetComponent<Image>().color = Color.white;
        botonPVerde.GetComponent<Image>().color = Color.white;
        botonPZ.GetComponent<Image>().color = Color.white;
        botonPRojo.GetComponent<Image>().color = Color.white;
        botonPAmarillo.GetComponent<Image>().color = Color.white;
        botonPNaranja.GetComponent<Image>().color = Color.white;
        botonPRosa.GetComponent<Image>().color = Color.white;
        botonPMarino.GetComponent<Image>().color = Color.white;
        botonPNoColor.GetComponent<Image>().color = Color.white;

        // These are separate ifs rather than else-ifs, but at most one can match because each
        // tests a different value.
        if (colorPieza == 0)
        {
            botonPNoColor.GetComponent<Image>().color = Color.blue;
            nombrePieza1 = string.Empty;
        }
        if (colorPieza == 1)
        {
            botonPAzul.GetComponent<Image>().color = Color.blue;
            nombrePieza1 = "Azul";
        }
        if (colorPieza == 2)
        {
            botonPVerde.GetComponent<Image>().color = Color.blue;
            nombrePieza1 = "Verde";
        }
        if (colorPieza == 3)
        {
            botonPZ.GetComponent<Image>().color = Color.blue;
            nombrePieza1 = "Z";
        }
        if (colorPieza == 4)
        {
            botonPRojo.GetComponent<Image>().color = Color.blue;
            nombrePieza1 = "Ro";
        }
        if (colorPieza == 5)
        {
            botonPAmarillo.GetComponent<Image>().color = Color.blue;
            nombrePieza1 = "Ama";
        }
        if (colorPieza == 6)
        {
            botonPNaranja.GetComponent<Image>().color = Color.blue;
            nombrePieza1 = "Nar";
        }
        if (colorPieza == 7)
        {
            botonPRosa.GetComponent<Image>().color = Color.blue;
            nombrePieza1 = "RR";
        }
        if (colorPieza == 8)
        {
            botonPMarino.GetComponent<Image>().color = Color.blue;
            nombrePieza1 = "Ma";
        }
     
    }

    /// <summary>
    /// Builds the prefab name by appending the colour suffix: "Bloque1" with the suffix "Verde"
    /// asks IncluirPieza for "Bloque1Verde". With colour 0 the suffix is empty, so the base name is
    /// used unchanged. numCol is not set here.
    /// </summary>
    public void IncluirPiezaColor(string nombrePieza)
    {
        string nombreFinal = nombrePieza + nombrePieza1;
        // Blue is a special case for exactly CubFuenteGC1 to CubFuenteGC4: the name becomes the
        // matching CubFuenteGB name with no colour suffix. Any other name containing CubFuenteGC,
        // or these names with another colour, keeps the plain concatenation; for example,
        // CubFuenteGC2 with "Ro" gives "CubFuenteGC2Ro".
        if (nombrePieza.Contains("CubFuenteGC") && nombrePieza1=="Azul")
        {
            if (nombrePieza == "CubFuenteGC1")
            {
                nombreFinal = "CubFuenteGB1";
            }
            if (nombrePieza == "CubFuenteGC2")
            {
                nombreFinal = "CubFuenteGB2";
            }
            if (nombrePieza == "CubFuenteGC3")
            {
                nombreFinal = "CubFuenteGB3";
            }
            if (nombrePieza == "CubFuenteGC4")
            {
                nombreFinal = "CubFuenteGB4";
            }
        }

        IncluirPieza(nombreFinal);
    }

    /// <summary>
    /// Leaves the requested name unchanged and instead encodes the colour as a suffix that
    /// IncluirPieza applies after spawning. Only the first four colours map to 1 to 4. No colour
    /// and colours 5 to 8 give numCol 0 and nombreCol "Col0", and IncluirPieza then skips the
    /// rename. For example, the suffix "Z" gives numCol 3 and nombreCol "Col3".
    /// </summary>
    public void IncluirPiezaColor2(string nombrePieza)
    {
        numCol = 0;
        if (nombrePieza1 == "Azul") { numCol = 1; }
        if (nombrePieza1 == "Verde") { numCol = 2; }
        if (nombrePieza1 == "Z") { numCol = 3; }
        if (nombrePieza1 == "Ro") { numCol = 4; }
        

        nombreCol = "Col"+numCol;
        
        IncluirPieza(nombrePieza);
    }

    /// <summary>
    /// Spawns every prefab whose name occurs inside the requested name, not only the first match,
    /// and copies the current option flags onto each new object. For example, a request for
    /// "Bloque1Azul" instantiates both a "Bloque1" prefab and a "Bloque1Azul" prefab if both are in
    /// prefabPiezas. An empty array or a name with no match spawns nothing.
    /// </summary>
    public void IncluirPieza(string pieza)
    {

        nombrePieza = pieza;
        int i = 0;
        foreach (GameObject pieza1 in prefabPiezas)
        {

            // prefabPiezas[i] is the same element as pieza1, since i advances once per
            // iteration.
            if (nombrePieza.Contains(prefabPiezas[i].name))
            {
                // The spawn cell follows UIManagerSelScript0.parte, not board. parte 7 or 11 uses
                // -40, parte 8 uses -60, and any other value uses -20, on both x and z and always
                // at height 3.95. These are the coordinates that BorrarPieza, BorrarPieza6x6 and
                // BorrarPieza7x7 delete at.
                prefabPieza1 = pieza1;
                GameObject objetoNuevo;
                if (UIManagerSelScript0.parte == 7 || UIManagerSelScript0.parte == 11)
                {
                    
                    objetoNuevo = Instantiate(prefabPieza1, new Vector3(-40, 3.95f, -40), Quaternion.identity);
                                      
                }
                else
                {
                    if (UIManagerSelScript0.parte == 8)
                    {
                        
                        objetoNuevo = Instantiate(prefabPieza1, new Vector3(-60, 3.95f, -60), Quaternion.identity);
                        
                    }
                    else
                    {
                        
                        objetoNuevo = Instantiate(prefabPieza1, new Vector3(-20, 3.95f, -20), Quaternion.identity);
                        
                    }
                } 
                

                // Only pieces whose prefab name has "Cub" or "CuF" are renamed with the colour
                // suffix. numCol is reset after use, and after every placement, so a later,
                // uncoloured placement does not inherit the suffix.
                if (prefabPieza1.name.Contains("Cub") || (prefabPieza1.name.Contains("CuF")))
                {
                    // numCol is cleared on the first rename. So when several Cub or CuF prefabs
                    // match one request, only the first one spawned gets the Col suffix, and the
                    // rest keep the name Instantiate gave them.
                    if (numCol != 0)
                    {
                        numCol = 0;
                        // CreateSaveGameObject stores transform.name, so this renamed form is what
                        // ends up in the level file.
                        objetoNuevo.name = prefabPieza1.name + nombreCol;
                        
                    }
                    
                }


                // Each try writes the flag through one component type. If that write throws, the
                // catch moves on to the next type, so the first type that succeeds gets the flag
                // and later types are not touched. A throw from the last type is swallowed, and
                // the piece is left without the flag.
                if (piezaFija)
                {
                    try
                    {
                        objetoNuevo.GetComponent<ControlPieza>().esPiezaFija = true;
                    }
                    catch
                    {

                        try
                        {
                            objetoNuevo.GetComponent<ControlPiezaPfuente>().esPiezaFija = true;
                        }
                        catch
                        {
                            try
                            {
                                objetoNuevo.GetComponent<ControlFijo>().esPiezaFija = true;
                            }
                            catch
                            {
                                try
                                {
                                    objetoNuevo.GetComponent<ControlPiezaCubetaB>().esPiezaFija = true;
                                }
                                catch
                                {
                                    try
                                    {
                                        objetoNuevo.GetComponent<cambiaMascara>().esPiezaFija = true;
                                    }
                                    catch
                                    {
                                        try
                                        {
                                            objetoNuevo.GetComponent<ControlPiezaFuente>().esPiezaFija = true;
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The texture chains try a different set and order of types than the fixed chain:
                // ControlPiezaCubetaB is not tried, and ControlPiezaPfuente comes last instead of
                // second.
                if (textura2)
                {
                    try
                    {
                        objetoNuevo.GetComponent<ControlPieza>().esTextura2 = true;
                    }
                    catch
                    {
                        try
                        {
                            objetoNuevo.GetComponent<ControlFijo>().esTextura2 = true;
                        }
                        catch
                        {
                            try
                            {
                                objetoNuevo.GetComponent<cambiaMascara>().esTextura2 = true;
                            }
                            catch
                            {
                                try
                                {
                                    objetoNuevo.GetComponent<ControlPiezaFuente>().esTextura2 = true;
                                }
                                catch
                                {
                                    try
                                    {
                                        objetoNuevo.GetComponent<ControlPiezaPfuente>().esTextura2 = true;
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                    }
                }

                if (textura3)
                {
                    try
                    {
                        objetoNuevo.GetComponent<ControlPieza>().esTextura3 = true;
                    }
                    catch
                    {
                        try
                        {
                            objetoNuevo.GetComponent<ControlFijo>().esTextura3 = true;
                        }
                        catch
                        {
                            try
                            {
                                objetoNuevo.GetComponent<cambiaMascara>().esTextura3 = true;
                            }
                            catch
                            {
                                try
                                {
                                    objetoNuevo.GetComponent<ControlPiezaFuente>().esTextura3 = true;
                                }
                                catch
                                {
                                    try
                                    {
                                        objetoNuevo.GetComponent<ControlPiezaPfuente>().esTextura3 = true;
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                    }
                }

                // For texture 4, the last fallback is ControlPiezaC instead of
                // ControlPiezaPfuente.
                if (textura4)
                {
                    try
                    {
                        objetoNuevo.GetComponent<ControlPieza>().esTextura4 = true;
                    }
                    catch
                    {
                        try
                        {
                            objetoNuevo.GetComponent<ControlFijo>().esTextura4 = true;
                        }
                        catch
                        {
                            try
                            {
                                objetoNuevo.GetComponent<cambiaMascara>().esTextura4 = true;
                            }
                            catch
                            {
                                try
                                {
                                    objetoNuevo.GetComponent<ControlPiezaFuente>().esTextura4 = true;
                                }
                                catch
                                {
                                    try
                                    {
                                        objetoNuevo.GetComponent<ControlPiezaC>().esTextura4 = true;
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                    }
                }

                // Textures 5, 6 and 7 try only ControlPieza, ControlFijo and ControlPiezaFuente. A
                // piece whose component is of another type gets none of these three flags from
                // this method.
                if (textura5)
                {
                    try
                    {
                        objetoNuevo.GetComponent<ControlPieza>().esTextura5 = true;
                    }
                    catch
                    {
                        try
                        {
                            objetoNuevo.GetComponent<ControlFijo>().esTextura5 = true;
                        }
                        catch
                        {
                            try
                            {
                                objetoNuevo.GetComponent<ControlPiezaFuente>().esTextura5 = true;
                            }
                            catch
                            {

                            }
                        }
                    }
                }

                if (textura6)
                {
                    try
                    {
                        objetoNuevo.GetComponent<ControlPieza>().esTextura6 = true;
                    }
                    catch
                    {
                        try
                        {
                            objetoNuevo.GetComponent<ControlFijo>().esTextura6 = true;
                        }
                        catch
                        {
                            try
                            {
                                objetoNuevo.GetComponent<ControlPiezaFuente>().esTextura6 = true;
                            }
                            catch
                            {

                            }
                        }
                    }
                }

                if (textura7)
                {
                    try
                    {
                        objetoNuevo.GetComponent<ControlPieza>().esTextura7 = true;
                    }
                    catch
                    {
                        try
                        {
                            objetoNuevo.GetComponent<ControlFijo>().esTextura7 = true;
                        }
                        catch
                        {
                            try
                            {
                                objetoNuevo.GetComponent<ControlPiezaFuente>().esTextura7 = true;
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }

            i++;
        }
        numCol = 0;

    }

    /// <summary>
    /// Destroys every tagged piece on the spawn cell for the current board: -20 for board 5, -40
    /// for board 6 and -60 for board 7, on both x and z. Any other board value leaves pos at 0, so
    /// the origin is targeted instead.
    /// </summary>
    public void BorrarPieza() 
    {

        // Scans again on every call, so pieces spawned since the last scan are included.
        respawns = GameObject.FindGameObjectsWithTag("Pieza");
        float pos = 0;
        if (board == 5) { pos = -20; }
        if (board == 6) { pos = -40; }
        if (board == 7) { pos = -60; }
        int index = 0;
        foreach (GameObject Obstaculo in respawns)
        {

            // x and z are compared exactly, so a piece moved even slightly off the cell is kept. y
            // is ignored, so every piece stacked on that cell is removed.
            if (Obstaculo.transform.position.x == pos && Obstaculo.transform.position.z == pos)
            {
                Destroy(Obstaculo);
                index++;
            }
        }


    }

    /// <summary>
    /// Works like BorrarPieza but always targets the 6x6 spawn cell at -40, whatever board holds.
    /// </summary>
    public void BorrarPieza6x6()
    {

        respawns = GameObject.FindGameObjectsWithTag("Pieza");
        int index = 0;
        foreach (GameObject Obstaculo in respawns)
        {

            if (Obstaculo.transform.position.x == -40 && Obstaculo.transform.position.z == -40)
            {
                Destroy(Obstaculo);
                index++;
            }
        }


    }

    /// <summary>
    /// Always targets the 7x7 spawn cell at -60, whatever board holds.
    /// </summary>
    public void BorrarPieza7x7()
    {

        respawns = GameObject.FindGameObjectsWithTag("Pieza");

        int index = 0;
        foreach (GameObject Obstaculo in respawns)
        {

            if (Obstaculo.transform.position.x == -60 && Obstaculo.transform.position.z == -60)
            {
                Destroy(Obstaculo);
                index++;
            }
        }


    }

    /// <summary>
    /// Hides all 23 palette panels. Every panel handler calls this before showing its own panel.
    /// </summary>
    public void doDesactivaPaneles()
    {
        PanelLaterales.SetActive(false);
        PanelLateralesFuente.SetActive(false);
        PanelNormales.SetActive(false);
        PanelFuentesH.SetActive(false);
        PanelFuentesP.SetActive(false);
        PanelFuentesT.SetActive(false);
        PanelHierbas.SetActive(false);
        PanelPiedras.SetActive(false);
        PanelTierras.SetActive(false);
        PanelPFuentes.SetActive(false);
        PanelPEleva.SetActive(false);
        PanelPEleva1.SetActive(false);
        PanelCubetasA.SetActive(false);
        PanelCubetasB.SetActive(false);
        PanelCubetasB1.SetActive(false);
        PanelCubetasB2.SetActive(false);
        PanelCubetasB3.SetActive(false);
        PanelCubetasC.SetActive(false);
        PanelCubetasD.SetActive(false);
        PanelCubetasE.SetActive(false);
        PanelCubetasF.SetActive(false);
        PanelCubetasG.SetActive(false);
        PanelCubetasH.SetActive(false);
    }

    /// <summary>
    /// Writes the current layout to gm&lt;level&gt;.bytes, where level is
    /// ControladorJuego.nivelActual; for example, level 12 gives gm12.bytes. The payload is the
    /// Save built by CreateSaveGameObject, written with BinaryFormatter, so Save must be marked
    /// serializable, and a loader must deserialize the same type.
    /// </summary>
    public void salvarEscena() 
    {
        checkSalvar= true;
        Save save = CreateSaveGameObject();// Calls save
        BinaryFormatter bf = new BinaryFormatter();//this is a binary formatter that will write the binary file
        string pathName;
        FileStream file;

        // Mobile builds write under Application.persistentDataPath, adding a leading slash to the
        // file name. The macOS editor and all other platforms use fixed absolute folders that
        // already end in a slash, so only the file name is appended.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) //si estoy en android o iphone
        {
            string pi="/"+"gm"+ControladorJuego.nivelActual+".bytes";
            pathName = Application.persistentDataPath + pi;

        }
        else if (Application.platform == RuntimePlatform.OSXEditor)
        {
            string pi= "/users/designer/Desktop/Nuevos/niveles/";
            string pie = "gm" + ControladorJuego.nivelActual + ".bytes";
            pathName = pi+ pie;

        }
        else
        {
            string pi = "C:/GM/Unity/waterfall/NUEVOS/niveles/";
            string pie = "gm" + ControladorJuego.nivelActual + ".bytes";
            pathName = pi + pie;
           
        }
            



        // An existing file with the same name is deleted first. If the target folder does not
        // exist, File.Create throws and nothing is written.
        if (File.Exists(pathName))
        {
           
            File.Delete(pathName);
        }

        file = File.Create(pathName);

        bf.Serialize(file, save);
        // Closing flushes the serialized bytes and releases the file, so the next save can delete
        // and recreate it.
        file.Close();
    }

    /// <summary>
    /// Same as salvarEscena except for the "so" prefix.
    /// </summary>
    public void salvarSolucion()
    {
        // Example: at level 12 this writes so12.bytes to the same folder as gm12.bytes.
        checkSalvar = true;
        Save save = CreateSaveGameObject();// Calls save
        BinaryFormatter bf = new BinaryFormatter();//this is a binary formatter that will write the binary file
        string pathName;
        FileStream file;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) //si estoy en android o iphone
        {
            string pi = "/" + "so" + ControladorJuego.nivelActual + ".bytes";
            pathName = Application.persistentDataPath + pi;

        }
        else if (Application.platform == RuntimePlatform.OSXEditor)
        {
            string pi = "/users/designer/Desktop/Nuevos/niveles/";
            string pie = "so" + ControladorJuego.nivelActual + ".bytes";
            pathName = pi + pie;

        }
        else
        {
            string pi = "C:/GM/Unity/waterfall/NUEVOS/niveles/";
            string pie = "so" + ControladorJuego.nivelActual + ".bytes";
            pathName = pi + pie;

        }




        if (File.Exists(pathName))
        {

            File.Delete(pathName);
        }

        file = File.Create(pathName);

        bf.Serialize(file, save);
        file.Close();
    }



    /// <summary>
    /// Takes a snapshot of the tagged pieces into a Save. Each piece appends exactly one entry to
    /// pieza, positionx, positiony, positionz and fijo, so index k in all five lists describes the
    /// same piece. Rotation and scale are not stored. A scene with no pieces produces empty lists,
    /// with only level set.
    /// </summary>
    private Save CreateSaveGameObject()
    {


        // FindGameObjectsWithTag returns only active objects, so a hidden piece is not saved.
        respawns = GameObject.FindGameObjectsWithTag("Pieza");


        Save save = new Save();

        int index = 0;
        foreach (GameObject Obstaculo in respawns)
        {

            // The name is stored as it stands, including any Col suffix or the name Instantiate
            // assigned.
            save.pieza.Add(Obstaculo.transform.name);

            save.positionx.Add(Obstaculo.transform.position.x);
            save.positiony.Add(Obstaculo.transform.position.y);
            save.positionz.Add(Obstaculo.transform.position.z);
            


            // textura stays "N" when the piece is neither fixed nor textured, or when every
            // component lookup below throws.
            string textura="N";
            // Component types are tried in order, and the first block that completes decides the
            // code. A block that throws before assigning leaves textura at "N" for the next type
            // to try.
            try
            {
                ControlPieza C= Obstaculo.GetComponent<ControlPieza>();

                // For a fixed ControlPieza piece, the texture checks run in the order 2, 3, 5, 6,
                // 7, and each later match overwrites the earlier one; esTextura4 switches each of
                // them to its paired code. For example, esTextura3 plus esTextura6 plus esTextura4
                // ends as "9", esTextura2 alone gives "2", and no texture gives "Y".
                if (C.esPiezaFija)
                {
                    textura = "Y";
                    if (C.esTextura2) 
                    {
                        textura = "2";
                        if (C.esTextura4) { textura = "4"; }
                    }

                    if (C.esTextura3)
                    {
                        textura = "3";
                        if (C.esTextura4) { textura = "5"; }
                    }

                    if (C.esTextura5)
                    {
                        textura = "6";
                        if (C.esTextura4) { textura = "7"; }
                    }
                    if (C.esTextura6)
                    {
                        textura = "8";
                        if (C.esTextura4) { textura = "9"; }
                    }


                    if (C.esTextura7)
                    {
                        textura = "C";
                        if (C.esTextura4) { textura = "D"; }
                    }
                    

                }
                else
                {
                    // A non-fixed ControlPieza piece records only texture 2 ("A") and texture 3
                    // ("B"), and 3 wins when both are on. Textures 4 to 7 are not recorded for it.
                    if (C.esTextura2) 
                    {
                        textura = "A";
                    }
                    if(C.esTextura3)
                    {
                        textura = "B";
                    }
                }
            }
            catch
            {
                try
                {
                    ControlPiezaPfuente C = Obstaculo.GetComponent<ControlPiezaPfuente>();

                    // ControlPiezaPfuente pieces get a code only when fixed, and it has no
                    // texture-4 variants. The last true flag among 2, 3, 5, 6 and 7 wins.
                    if (C.esPiezaFija) 
                    { 
                        textura="Y" ;
                        if (C.esTextura2){textura = "2";}
                        if (C.esTextura3) { textura = "3"; }
                        if (C.esTextura5) { textura = "6"; }
                        if (C.esTextura6) { textura = "8"; }
                        if (C.esTextura7) { textura = "C"; }
                    }
                    
                }
                catch
                {
                    try
                    {
                        ControlFijo C = Obstaculo.GetComponent<ControlFijo>();
                        // For ControlFijo, cambiaMascara and ControlPiezaFuente, the texture
                        // checks sit outside the fixed check. A non-fixed piece with esTextura3
                        // therefore still saves "3".
                        if (C.esPiezaFija) 
                        { 
                                textura="Y" ; 
                        }
                        if (C.esTextura2)
                        {
                            textura = "2";
                            if (C.esTextura4) { textura = "4"; }
                        }

                        if (C.esTextura3)
                        {
                            textura = "3";
                            if (C.esTextura4) { textura = "5"; }
                        }

                        if (C.esTextura5)
                        {
                            textura = "6";
                            if (C.esTextura4) { textura = "7"; }
                        }
                        if (C.esTextura6)
                        {
                            textura = "8";
                            if (C.esTextura4) { textura = "9"; }
                        }

                        if (C.esTextura7)
                        {
                            textura = "C";
                            if (C.esTextura4) { textura = "D"; }
                        }
                    }
                    catch
                    {

                        try
                        {
                            ControlPiezaCubetaB C= Obstaculo.GetComponent<ControlPiezaCubetaB>();
                            // Only the fixed flag is recorded for this type.
                            if (C.esPiezaFija) 
                            { 
                                textura="Y";
                            }
                        }
                        catch
                        {

                            try
                            {
                                cambiaMascara C = Obstaculo.GetComponent<cambiaMascara>();
                                if (C.esPiezaFija) 
                                { 
                                    textura="Y" ; 
                                }
                                if (C.esTextura2)
                                {
                                    textura = "2";
                                    if (C.esTextura4) { textura = "4"; }
                                }

                                if (C.esTextura3)
                                {
                                    textura = "3";
                                    if (C.esTextura4) { textura = "5"; }
                                }

                                if (C.esTextura5)
                                {
                                    textura = "6";
                                    if (C.esTextura4) { textura = "7"; }
                                }
                                if (C.esTextura6)
                                {
                                    textura = "8";
                                    if (C.esTextura4) { textura = "9"; }
                                }

                                if (C.esTextura7)
                                {
                                    textura = "C";
                                    if (C.esTextura4) { textura = "D"; }
                                }
                            }
                            catch 
                            {

                                try
                                {
                                    ControlPiezaFuente C = Obstaculo.GetComponent<ControlPiezaFuente>();
                                    if (C.esPiezaFija) 
                                    { 
                                        textura="Y" ; 
                                    }
                                    if (C.esTextura2)
                                    {
                                        textura = "2";
                                        if (C.esTextura4) { textura = "4"; }
                                    }

                                    if (C.esTextura3)
                                    {
                                        textura = "3";
                                        if (C.esTextura4) { textura = "5"; }
                                    }

                                    if (C.esTextura5)
                                    {
                                        textura = "6";
                                        if (C.esTextura4) { textura = "7"; }
                                    }
                                    if (C.esTextura6)
                                    {
                                        textura = "8";
                                        if (C.esTextura4) { textura = "9"; }
                                    }

                                    if (C.esTextura7)
                                    {
                                        textura = "C";
                                        if (C.esTextura4) { textura = "D"; }
                                    }
                                }
                                catch
                                {
                                    try
                                    {
                                        // A fixed piece gives "Y", and esTextura4 turns the code
                                        // into "4" whether or not the piece is fixed.
                                        ControlPiezaC C = Obstaculo.GetComponent<ControlPiezaC>();
                                        if (C.esPiezaFija)
                                        {
                                            textura = "Y";
                                        }
                                        if (C.esTextura4)
                                        {
                                            textura = "4";
                                        }

                                    }
                                    catch
                                    {

                                    }

                                }

                            }
                        }
                    }
                }
            }

            // Added exactly once per piece, after the whole chain, so fijo stays aligned with the
            // name and position lists.
            save.fijo.Add(textura);
            index++;
        }
        // Records the level counter, the same value used to build the file name.
        save.level = ControladorJuego.nivelActual;


        return save;
    }


    /// <summary>
    /// Applies texture 2 to placed pieces, choosing the component type from name substrings in a
    /// fixed priority order. Pieces named Bloque1 to Bloque4 or LadrilloFuente, BloquePilars and
    /// LadrilloLat are forced fixed and switched to texture 2 alone. BloqueFijo pieces, Bloque7_,
    /// Bloque8, BloqueP and BloqueCurva pieces, and PiedraFuente5 pieces change only if they are
    /// already fixed. Names that match no group are left as they are.
    /// </summary>
    public void t2All() 
    {
        respawns = GameObject.FindGameObjectsWithTag("Pieza");

        int index = 0;
        foreach (GameObject Obstaculo in respawns)
        {
            string nn= Obstaculo.transform.name;

            encontrado = false;

            // The first matching group wins: a name matched here is skipped by all later groups.
            if (nn.Contains("Bloque1") || nn.Contains("Bloque2") || nn.Contains("Bloque3") || nn.Contains("Bloque4") || nn.Contains("LadrilloFuente"))
            {
                encontrado = true;
                ControlPiezaFuente cs1 = Obstaculo.GetComponent<ControlPiezaFuente>();

                cs1.esPiezaFija = true;
                cs1.esTextura3 = false;
                cs1.esTextura2 = true;
                cs1.esTextura4 = false;
                cs1.esTextura5 = false;
                cs1.esTextura6 = false;
                cs1.esTextura7 = false;


            }
            
            // "BloquePilars" also contains "BloqueP", so this group must be checked before the
            // ControlPieza group for the piece to reach ControlFijo. Within this group the two
            // substrings are tested independently.
            if (!encontrado)
            {
                if (nn.Contains("BloquePilars"))
                {
                    encontrado = true;
                    ControlFijo cs2 = Obstaculo.GetComponent<ControlFijo>();

                    cs2.esPiezaFija = true;
                    cs2.esTextura3 = false;
                    cs2.esTextura2 = true;
                    cs2.esTextura4 = false;
                    cs2.esTextura5 = false;
                    cs2.esTextura6 = false;
                    cs2.esTextura7 = false;
                }
                    
                // BloqueFijo pieces are retextured only if already fixed, unlike BloquePilars
                // pieces, which are forced fixed.
                if (nn.Contains("BloqueFijo"))
                {
                    encontrado = true;
                    ControlFijo cs = Obstaculo.GetComponent<ControlFijo>();

                    if (cs.esPiezaFija)
                    {
                        cs.esTextura3 = false;
                        cs.esTextura2 = true;
                        cs.esTextura4 = false;
                        cs.esTextura5 = false;
                        cs.esTextura6 = false;
                        cs.esTextura7 = false;
                    }
                }

            }

            if (!encontrado) 
            {
                if (nn.Contains("LadrilloLat"))
                {
                    encontrado = true;
                    cambiaMascara cs = Obstaculo.GetComponent<cambiaMascara>();

                    cs.esPiezaFija = true;
                    cs.esTextura3 = false;
                    cs.esTextura2 = true;
                    cs.esTextura4 = false;
                    cs.esTextura5 = false;
                    cs.esTextura6 = false;
                    cs.esTextura7 = false;
                }

            }
            

            if (!encontrado)
            {
                // Pieces in this group change only when already fixed, so this pass never turns a
                // movable ControlPieza piece into a textured one.
                if (nn.Contains("Bloque7_") || nn.Contains("Bloque8") || nn.Contains("BloqueP") || nn.Contains("BloqueCurva"))
                {
                    encontrado = true;
                    ControlPieza cs1 = Obstaculo.GetComponent<ControlPieza>();


                    if (cs1.esPiezaFija)
                    {
                        cs1.esTextura3 = false;
                        cs1.esTextura2 = true;
                        cs1.esTextura4 = false;
                        cs1.esTextura5 = false;
                        cs1.esTextura6 = false;
                        cs1.esTextura7 = false;
                    }

                }
            }

            if (!encontrado)
            {
                if (nn.Contains("PiedraFuente5"))
                {
                    encontrado = true;
                    ControlPiezaPfuente cs1 = Obstaculo.GetComponent<ControlPiezaPfuente>();


                    // Only textures 3 and 5 are cleared for this type; 6 and 7 keep their values.
                    // When saved through ControlPiezaPfuente, the last true flag wins, so a piece
                    // that already had esTextura6 still saves "8" after this pass.
                    if (cs1.esPiezaFija)
                    {
                        cs1.esTextura3 = false;
                        cs1.esTextura2 = true;
                        cs1.esTextura5 = false;
                        

                    }

                }
            }


            index++;

        }






    }


    /// <summary>
    /// Uses the same name groups as t2All, but sets texture 3 and clears only 2, 4 and 5, so
    /// textures 6 and 7 stay on if already set. For example, a fixed ControlPieza piece with
    /// esTextura7 still saves "C" afterwards, because texture 7 is checked after texture 3 when the
    /// code is built.
    /// </summary>
    public void t3All()
    {

        respawns = GameObject.FindGameObjectsWithTag("Pieza");
        int index = 0;
        foreach (GameObject Obstaculo in respawns)
        {
            string nn = Obstaculo.transform.name;

            encontrado = false;
            if (nn.Contains("Bloque1") || nn.Contains("Bloque2") || nn.Contains("Bloque3") || nn.Contains("Bloque4") || nn.Contains("LadrilloFuente"))
            {
                encontrado = true;
                ControlPiezaFuente cs1 = Obstaculo.GetComponent<ControlPiezaFuente>();
               


                cs1.esPiezaFija = true;
                cs1.esTextura3 = true;
                cs1.esTextura2 = false;
                cs1.esTextura4 = false;
                cs1.esTextura5 = false;


            }

            if (!encontrado)
            {
                if (nn.Contains("BloquePilars"))
                {
                    encontrado = true;
                    ControlFijo cs2 = Obstaculo.GetComponent<ControlFijo>();

                    cs2.esPiezaFija = true;
                    cs2.esTextura3 = true;
                    cs2.esTextura2 = false;
                    cs2.esTextura4 = false;
                    cs2.esTextura5 = false;
                }
                    

                if (nn.Contains("BloqueFijo"))
                {
                    encontrado = true;
                    ControlFijo cs = Obstaculo.GetComponent<ControlFijo>();

                    if (cs.esPiezaFija)
                    {
                        cs.esTextura3 = true;
                        cs.esTextura2 = false;
                        cs.esTextura4 = false;
                        cs.esTextura5 = false;
                    }
                }

            }

            if (!encontrado)
            {
                if (nn.Contains("LadrilloLat"))
                {
                    encontrado = true;
                    cambiaMascara cs = Obstaculo.GetComponent<cambiaMascara>();

                    cs.esPiezaFija = true;
                    cs.esTextura3 = true;
                    cs.esTextura2 = false;
                    cs.esTextura4 = false;
                    cs.esTextura5 = false;
                }

            }


            if (!encontrado)
            {
                if (nn.Contains("Bloque7_") || nn.Contains("Bloque8") || nn.Contains("BloqueP") || nn.Contains("BloqueCurva"))
                {
                    encontrado = true;
                    ControlPieza cs1 = Obstaculo.GetComponent<ControlPieza>();


                    if (cs1.esPiezaFija)
                    {
                        cs1.esTextura3 = true;
                        cs1.esTextura2 = false;
                        cs1.esTextura4 = false;
                        cs1.esTextura5 = false;
                    }

                }
            }

            if (!encontrado)
            {
                if (nn.Contains("PiedraFuente5"))
                {
                    encontrado = true;
                    ControlPiezaPfuente cs1 = Obstaculo.GetComponent<ControlPiezaPfuente>();


                    if (cs1.esPiezaFija)
                    {
                        cs1.esTextura3 = true;
                        cs1.esTextura2 = false;
                        cs1.esTextura5 = false;

                    }

                }
            }



            index++;

        }






    }

    /// <summary>
    /// Adds texture 4 on top of any texture already set, without clearing the others, which shifts
    /// the saved code to its paired value. For example, a fixed LadrilloLat piece on texture 2,
    /// saved through cambiaMascara, goes from "2" to "4". PiedraFuente5 pieces have no branch here.
    /// </summary>
    public void t4All()
    {
        respawns = GameObject.FindGameObjectsWithTag("Pieza");
        int index = 0;
        foreach (GameObject Obstaculo in respawns)
        {
            string nn = Obstaculo.transform.name;

            encontrado = false;

            // Only the texture-4 flag is set. A piece in this group with no other texture, saved
            // through ControlPiezaFuente, therefore still saves a plain "Y", because texture 4
            // alone has no code there.
            if (nn.Contains("Bloque1") || nn.Contains("Bloque2") || nn.Contains("Bloque3") || nn.Contains("Bloque4") || nn.Contains("LadrilloFuente"))
            {
                encontrado = true;
                ControlPiezaFuente cs1 = Obstaculo.GetComponent<ControlPiezaFuente>();

                cs1.esPiezaFija = true;
                cs1.esTextura4 = true;


            }
            if (!encontrado)
            {
                if (nn.Contains("BloquePilars")) 
                {
                    encontrado = true;
                    ControlFijo cs2 = Obstaculo.GetComponent<ControlFijo>();

                    cs2.esPiezaFija = true;
                    cs2.esTextura4 = true;
                }
                    

                if (nn.Contains("BloqueFijo"))
                {
                    encontrado = true;
                    ControlFijo cs = Obstaculo.GetComponent<ControlFijo>();

                    if (cs.esPiezaFija) { cs.esTextura4 = true; }
                    
                }

            }

            if (!encontrado) 
            {
                if (nn.Contains("LadrilloLat"))
                {
                    encontrado = true;
                    cambiaMascara cs = Obstaculo.GetComponent<cambiaMascara>();

                    cs.esPiezaFija = true;
                    cs.esTextura4 = true;
                }

            }

            if (!encontrado)
            {
                if (nn.Contains("Bloque7_") || nn.Contains("Bloque8") || nn.Contains("BloqueP") || nn.Contains("BloqueCurva"))
                {
                    encontrado = true;
                    ControlPieza cs1 = Obstaculo.GetComponent<ControlPieza>();


                    if (cs1.esPiezaFija) { cs1.esTextura4 = true; }

                }
            }

            

            index++;

        }

    }


    /// <summary>
    /// Turns texture 5 on without clearing other textures. Texture 5 is checked after 2 and 3 when
    /// saving, so it overrides them: a fixed BloqueCurva piece on texture 2 saves "6" afterwards,
    /// or "7" if texture 4 is also on.
    /// </summary>
    public void t5All()
    {
        respawns = GameObject.FindGameObjectsWithTag("Pieza");
        int index = 0;
        foreach (GameObject Obstaculo in respawns)
        {
            string nn = Obstaculo.transform.name;

            encontrado = false;
            if (nn.Contains("Bloque1") || nn.Contains("Bloque2") || nn.Contains("Bloque3") || nn.Contains("Bloque4") || nn.Contains("LadrilloFuente"))
            {
                encontrado = true;
                ControlPiezaFuente cs1 = Obstaculo.GetComponent<ControlPiezaFuente>();

                cs1.esPiezaFija = true;
                cs1.esTextura5 = true;
               
            }

            if (!encontrado)
            {
                if (nn.Contains("BloquePilars")) 
                {
                    encontrado = true;
                    ControlFijo cs2 = Obstaculo.GetComponent<ControlFijo>();

                    cs2.esPiezaFija = true;
                    cs2.esTextura5 = true;
                }
                    

                if (nn.Contains("BloqueFijo"))
                {
                    encontrado = true;
                    ControlFijo cs = Obstaculo.GetComponent<ControlFijo>();

                    if (cs.esPiezaFija) { cs.esTextura5 = true; }
                }
            }

            if (!encontrado)
            {
                if (nn.Contains("LadrilloLat"))
                {
                    encontrado = true;
                    cambiaMascara cs = Obstaculo.GetComponent<cambiaMascara>();

                    cs.esPiezaFija = true;
                    cs.esTextura5 = true;
                }

            }


            if (!encontrado)
            {
                if (nn.Contains("Bloque7_") || nn.Contains("Bloque8") || nn.Contains("BloqueP") || nn.Contains("BloqueCurva"))
                {
                    encontrado = true;
                    ControlPieza cs1 = Obstaculo.GetComponent<ControlPieza>();


                    if (cs1.esPiezaFija) { cs1.esTextura5 = true; }
                }
            }

            if (!encontrado)
            {
                if (nn.Contains("PiedraFuente5"))
                {
                    encontrado = true;
                    ControlPiezaPfuente cs1 = Obstaculo.GetComponent<ControlPiezaPfuente>();


                    if (cs1.esPiezaFija) { cs1.esTextura5 = true; }
                }
            }



            index++;

        }






    }

    /// <summary>
    /// Follows the same pattern for texture 6. In the saved code it overrides textures 2, 3 and 5,
    /// and is itself overridden by texture 7.
    /// </summary>
    public void t6All()
    {
        respawns = GameObject.FindGameObjectsWithTag("Pieza");
        int index = 0;
        foreach (GameObject Obstaculo in respawns)
        {
            string nn = Obstaculo.transform.name;

            encontrado = false;

            if (nn.Contains("Bloque1") || nn.Contains("Bloque2") || nn.Contains("Bloque3") || nn.Contains("Bloque4") || nn.Contains("LadrilloFuente"))
            {
                encontrado = true;
                ControlPiezaFuente cs1 = Obstaculo.GetComponent<ControlPiezaFuente>();

                cs1.esPiezaFija = true;
                cs1.esTextura6 = true;

            }
            

            if (!encontrado)
            {
                if (nn.Contains("BloquePilars")) 
                {
                    encontrado = true;
                    ControlFijo cs2 = Obstaculo.GetComponent<ControlFijo>();

                    cs2.esPiezaFija = true;
                    cs2.esTextura6 = true;
                }
                    

                if (nn.Contains("BloqueFijo"))
                {
                    encontrado = true;
                    ControlFijo cs = Obstaculo.GetComponent<ControlFijo>();

                    if (cs.esPiezaFija) { cs.esTextura6 = true; }
                }
            }

            if (!encontrado)
            {
                if (nn.Contains("LadrilloLat"))
                {
                    encontrado = true;
                    cambiaMascara cs = Obstaculo.GetComponent<cambiaMascara>();

                    cs.esPiezaFija = true;
                    cs.esTextura6 = true;
                }

            }


            if (!encontrado)
            {
                if (nn.Contains("Bloque7_") || nn.Contains("Bloque8") || nn.Contains("BloqueP") || nn.Contains("BloqueCurva"))
                {
                    encontrado = true;
                    ControlPieza cs1 = Obstaculo.GetComponent<ControlPieza>();


                    if (cs1.esPiezaFija) { cs1.esTextura6 = true; }
                }
            }

            if (!encontrado)
            {
                if (nn.Contains("PiedraFuente5"))
                {
                    encontrado = true;
                    ControlPiezaPfuente cs1 = Obstaculo.GetComponent<ControlPiezaPfuente>();


                    if (cs1.esPiezaFija) { cs1.esTextura6 = true; }
                }
            }


            index++;

        }






    }

    /// <summary>
    /// Follows the same pattern for texture 7, the last texture checked when saving, so it decides
    /// the code whenever it is on: "C", or "D" with texture 4 for the types that have that variant.
    /// </summary>
    public void t7All()
    {
        respawns = GameObject.FindGameObjectsWithTag("Pieza");
        int index = 0;
        foreach (GameObject Obstaculo in respawns)
        {
            string nn = Obstaculo.transform.name;

            encontrado = false;

            if (nn.Contains("Bloque1") || nn.Contains("Bloque2") || nn.Contains("Bloque3") || nn.Contains("Bloque4") || nn.Contains("LadrilloFuente"))
            {
                encontrado = true;
                ControlPiezaFuente cs1 = Obstaculo.GetComponent<ControlPiezaFuente>();

                cs1.esPiezaFija = true;
                cs1.esTextura7 = true;

            }


            if (!encontrado)
            {
                if (nn.Contains("BloquePilars")) 
                {
                    encontrado = true;
                    ControlFijo cs2 = Obstaculo.GetComponent<ControlFijo>();

                    cs2.esPiezaFija = true;
                    cs2.esTextura7 = true;
                }
                    
                if (nn.Contains("BloqueFijo"))
                {
                    encontrado = true;
                    ControlFijo cs = Obstaculo.GetComponent<ControlFijo>();

                    if (cs.esPiezaFija) { cs.esTextura7 = true; }
                }
            }

            if (!encontrado)
            {
                if (nn.Contains("LadrilloLat"))
                {
                    encontrado = true;
                    cambiaMascara cs = Obstaculo.GetComponent<cambiaMascara>();

                    cs.esPiezaFija = true;
                    cs.esTextura7 = true;
                }

            }

            if (!encontrado)
            {
                if (nn.Contains("Bloque7_") || nn.Contains("Bloque8") || nn.Contains("BloqueP") || nn.Contains("BloqueCurva"))
                {
                    encontrado = true;
                    ControlPieza cs1 = Obstaculo.GetComponent<ControlPieza>();


                    if (cs1.esPiezaFija) { cs1.esTextura7 = true; }
                }
            }

            if (!encontrado)
            {
                if (nn.Contains("PiedraFuente5"))
                {
                    encontrado = true;
                    ControlPiezaPfuente cs1 = Obstaculo.GetComponent<ControlPiezaPfuente>();


                    if (cs1.esPiezaFija) { cs1.esTextura7 = true; }
                }
            }


            index++;

        }

    }

    /// <summary>
    /// Switches to a 5x5 board: sets board for BorrarPieza, shows only the matching floor and
    /// writes the static bounds on MoveBloqueDesign2. minX2 and minZ2 equal the board's spawn
    /// coordinate, -20, and minX and minZ lie 20 units beyond it. The 6x6 and 7x7 handlers shift
    /// both pairs by a further 20 per size step.
    /// </summary>
    public void board5x5()
    {
        board = 5;
        suelo5x5.SetActive(true);
        suelo6x6.SetActive(false);
        suelo7x7.SetActive(false);

        MoveBloqueDesign2.minX = -40;
        MoveBloqueDesign2.minX2 = -20;
        MoveBloqueDesign2.minZ = -40;
        MoveBloqueDesign2.minZ2 = -20;

    }

    /// <summary>
    /// Here the bounds are -60 and -40, and -40 is also the cell BorrarPieza deletes at when board
    /// is 6.
    /// </summary>
    public void board6x6()
    {
        board = 6;
        suelo5x5.SetActive(false);
        suelo6x6.SetActive(true);
        suelo7x7.SetActive(false);

        MoveBloqueDesign2.minX = -60;
        MoveBloqueDesign2.minX2 = -40;
        MoveBloqueDesign2.minZ = -60;
        MoveBloqueDesign2.minZ2 = -40;


    }

    /// <summary>
    /// Here the bounds are -80 and -60, and -60 matches the cell BorrarPieza and BorrarPieza7x7
    /// delete at.
    /// </summary>
    public void board7x7()
    {
        board = 7;
        suelo5x5.SetActive(false);
        suelo6x6.SetActive(false);
        suelo7x7.SetActive(true);

        MoveBloqueDesign2.minX = -80;
        MoveBloqueDesign2.minX2 = -60;
        MoveBloqueDesign2.minZ = -80;
        MoveBloqueDesign2.minZ2 = -60;

    }
}
