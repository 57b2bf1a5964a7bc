/*
 * Sets up a level-select screen for the part chosen in UIManagerSelScript0.parte, where each part
 * covers 50 consecutive levels. ConfigureScene reads the highest reached level for that part from
 * preferences and, for each of the 50 slots, hides the lock on reached levels, shows a check on
 * passed ones and hides the active frame on locked ones. Start then hides the rewarded-ad object
 * and, when the "RemoveAds" preference is 0, lets ConfigureRewarded show it again for five parts
 * whose mode preference equals 1. doPosicionPaneles maps the saved panel number for the part onto
 * UIManagerSelScript.ventana.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLevel1 : MonoBehaviour
{
    /// <summary>
    /// ConfigureScene indexes cuadroActivo, candados and checkOk by slot 0 to 49, so each needs at
    /// least 50 entries.
    /// </summary>
    public GameObject[] cuadroActivo;
    public GameObject[] cuadroNoActivo;
    public Text[] objNum;
    public Text[] objNum2;
    public GameObject[] candados;
    public GameObject[] checkOk;
    public Text texto1;
    public GameObject managerRewarded;
    int marc1;
    public int indice;
    public bool test1;
    public Animator animatorPaneles;
    public GameObject flecha;
    public Color ObjectColor;
    Material materialColored;
    Color currentColor;
    int levelMax;
    GameObject obj;
    GameObject obj1;
    int panel;
    int indicadorAds;
    public int numMarco;
    public string var1;
    public static int cambiadoConfigure = 0;

    // Use this for initialization
    void Start()
    {
        ConfigureScene();
        // desactivar objeto Rewarded. Será activado en la funcion ConfigureRewarded
        managerRewarded.SetActive(false);
        indicadorAds = PlayerPrefs.GetInt("RemoveAds", 0);
        if (indicadorAds == 0) { ConfigureRewarded(); }


    }

    void ConfigureScene()
    {
        // Each part's key defaults to its first level, (part - 1) * 50, so an unplayed part opens
        // its first slot; only part 1 writes the value to texto1.
        if (UIManagerSelScript0.parte == 1)
        {
            levelMax = PlayerPrefs.GetInt("levelMaxP1", 0);
            texto1.text = "" + levelMax;
        }
        if (UIManagerSelScript0.parte == 2) { levelMax = PlayerPrefs.GetInt("levelMaxP2", 50); }
        if (UIManagerSelScript0.parte == 3) { levelMax = PlayerPrefs.GetInt("levelMaxP3", 100); }
        if (UIManagerSelScript0.parte == 4) { levelMax = PlayerPrefs.GetInt("levelMaxP4", 150); }
        if (UIManagerSelScript0.parte == 5) { levelMax = PlayerPrefs.GetInt("levelMaxP5", 200); }
        // Parts 6 to 11 also hide flecha.
        if (UIManagerSelScript0.parte == 6)
        {
            levelMax = PlayerPrefs.GetInt("levelMaxP6", 250);
            flecha.SetActive(false);
        }
        if (UIManagerSelScript0.parte == 7)
        {
            levelMax = PlayerPrefs.GetInt("levelMaxP7", 300);
            flecha.SetActive(false);
        }
        if (UIManagerSelScript0.parte == 8)
        {
            levelMax = PlayerPrefs.GetInt("levelMaxP8", 350);
            flecha.SetActive(false);
        }
        if (UIManagerSelScript0.parte == 9)
        {
            levelMax = PlayerPrefs.GetInt("levelMaxP9", 400);
            flecha.SetActive(false);
        }
        if (UIManagerSelScript0.parte == 10)
        {
            levelMax = PlayerPrefs.GetInt("levelMaxP10", 450);
            flecha.SetActive(false);
        }
        if (UIManagerSelScript0.parte == 11)
        {
            levelMax = PlayerPrefs.GetInt("levelMaxP11", 500);
            flecha.SetActive(false);
        }

        // For a parte outside 1 to 11, levelMax keeps its current value and the slots cover levels
        // 0 to 49.
        int i;
        int cont0 = 0;
        int cont1 = 50; //es un numero que debe variar cada vez q desbloqueamos un panel
        int contador = 0;
        if (UIManagerSelScript0.parte == 2) { cont0 = 50; cont1 = 100; }
        if (UIManagerSelScript0.parte == 3) { cont0 = 100; cont1 = 150; }
        if (UIManagerSelScript0.parte == 4) { cont0 = 150; cont1 = 200; }
        if (UIManagerSelScript0.parte == 5) { cont0 = 200; cont1 = 250; }
        if (UIManagerSelScript0.parte == 6) { cont0 = 250; cont1 = 300; }
        if (UIManagerSelScript0.parte == 7) { cont0 = 300; cont1 = 350; }
        if (UIManagerSelScript0.parte == 8) { cont0 = 350; cont1 = 400; }
        if (UIManagerSelScript0.parte == 9) { cont0 = 400; cont1 = 450; }
        if (UIManagerSelScript0.parte == 10) { cont0 = 450; cont1 = 500; }
        if (UIManagerSelScript0.parte == 11) { cont0 = 500; cont1 = 550; }
        for (i = cont0; i < cont1; i++)
        {
            // Worked case: part 2 with levelMax 57 gives levels 50 to 56 in slots 0 to 6 unlocked
            // and checked, level 57 in slot 7 unlocked without a check, and slots 8 to 49 locked.
            contador = i - cont0;
            if (i <= levelMax)
            {
                candados[contador].SetActive(false);
                if (i < levelMax)
                {
                    checkOk[contador].SetActive(true);
                }
                else
                {
                    checkOk[contador].SetActive(false);
                }
            }
            else
            {
                // Locked slots keep the lock as placed in the scene; only the active frame and
                // check are hidden.
                cuadroActivo[contador].SetActive(false);
                checkOk[contador].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Only parts 1, 2, 6, 10 and 11 have a mode key; for other parts the object stays as it was.
    /// </summary>
    public void ConfigureRewarded()
    {
        if (UIManagerSelScript0.parte == 1)
        {
            int valor = PlayerPrefs.GetInt("modoEasy", 0);
            if (valor == 1) { managerRewarded.SetActive(true); } //si es 1 activo el objeto RewardAd
        }
        if (UIManagerSelScript0.parte == 2)
        {
            int valor = PlayerPrefs.GetInt("modoHard", 0);
            if (valor == 1) { managerRewarded.SetActive(true); } //si es 1 activo el objeto RewardAd
        }
        if (UIManagerSelScript0.parte == 6)
        {
            int valor = PlayerPrefs.GetInt("modoMix", 0);
            if (valor == 1) { managerRewarded.SetActive(true); } //si es 1 activo el objeto RewardAd
        }
        if (UIManagerSelScript0.parte == 10)
        {
            int valor = PlayerPrefs.GetInt("modoPools", 0);
            if (valor == 1) { managerRewarded.SetActive(true); } //si es 1 activo el objeto RewardAd
        }
        if (UIManagerSelScript0.parte == 11)
        {
            int valor = PlayerPrefs.GetInt("modoPools6", 0);
            if (valor == 1) { managerRewarded.SetActive(true); } //si es 1 activo el objeto RewardAd
        }
    }
    void doPosicionPaneles()
    {
        // The key is built from the part, e.g. panelP3; a missing key reads 0 and counts as panel
        // 1, and values above 5 or below 0 leave ventana unchanged.
        string panelX = "panelP" + UIManagerSelScript0.parte;
        panel = PlayerPrefs.GetInt(panelX);
        if (panel == 0) { panel = 1; }

        if (panel == 1) { UIManagerSelScript.ventana = 1; }
        if (panel == 2) { UIManagerSelScript.ventana = 2; }
        if (panel == 3) { UIManagerSelScript.ventana = 3; }
        if (panel == 4) { UIManagerSelScript.ventana = 4; }
        if (panel == 5) { UIManagerSelScript.ventana = 5; }
    }





}
