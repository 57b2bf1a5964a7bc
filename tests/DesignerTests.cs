/*
 * Exercises the level designer with xUnit tests: its screen component UIManagerScriptDesign, the
 * piece components, the design files it saves, the two drag scripts and the playground preview.
 * Builder helpers assemble each scene in code. Con gives a component its Inspector values before
 * Awake, Pieza builds pieces shaped like the designer's prefabs, and Disenador wires every Button
 * and GameObject field of the screen. Static game state outlives a test, so each test starts with
 * ReiniciarEstado. It then drives the pointer and frames through Host and checks positions,
 * colours, loaded scene names and the files read back by Leer. File tests run inside EnPlataforma,
 * which gives them a temporary folder and restores the host settings afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>The level designer: its screen, its piece components, saving a design, its drags and the placement preview.</summary>
public class DesignerTests
{
    // ---------------------------------------------------------------- builders

    /// <summary>Adds T to go with its Inspector values set before Awake, as a scene file has them.</summary>
    static T Con<T>(GameObject go, Action<T> inspector = null) where T : Component
    {
        // Remembers whether go was active so it ends in the same state; an object that was
        // inactive stays inactive and its Awake waits until something activates it.
        bool activo = go.activeSelf;
        // Adding a component to an inactive object holds back its Awake, so the inspector callback
        // below runs first, as values loaded from a scene would.
        go.SetActive(false);
        T c = go.AddComponent<T>();
        inspector?.Invoke(c);
        // Restoring the saved state is what lets Awake run, and by then it sees the fields that
        // inspector set.
        go.SetActive(activo);
        return c;
    }

    /// <summary>Sets the named Inspector field when the component has it.</summary>
    static void Poner(object c, string campo, object valor) => c.GetType().GetField(campo)?.SetValue(c, valor);

    /// <summary>
    /// Builds a box-collider object used as a cell, block, cover or backdrop; the collider size is
    /// the full extent, so a size of 20 around x 40 covers x 30 to 50.
    /// </summary>
    static GameObject Caja(string nombre, Vector3 pos, Vector3 tamano, string tag = "Untagged", string capa = "Default")
    {
        var go = new GameObject(nombre) { tag = tag, layer = LayerMask.NameToLayer(capa) };
        go.transform.position = pos;
        go.AddComponent<BoxCollider>().size = tamano;
        return go;
    }

    /// <summary>A piece as the designer's prefabs hold it: a root tagged Pieza with its component T, and the block child
    /// (objeto: renderer, collider on layer bloque). Each Material field holds a material named as the field.</summary>
    static T Pieza<T>(string nombre, Vector3 pos, Action<T> marcas = null) where T : MonoBehaviour
    {
        // The root has no collider, so pointer hits land on the block child; the Pieza tag is how
        // the tests find pieces and, as CodigosDeMarcaDeCadaComponente expects, how a save picks
        // them up.
        var raiz = new GameObject(nombre) { tag = "Pieza" };
        raiz.transform.position = pos;
        // At 18 wide the block fits inside a 20-wide cell, and a pointer within 9 of the piece's
        // centre hits it; the drag masks set in Arrastre look for its bloque layer.
        GameObject bloque = Caja("bloque", pos, new Vector3(18, 8, 18), capa: "bloque");
        bloque.AddComponent<Renderer>();
        // Both objects were placed at pos before parenting, so the block stays centred on the
        // root.
        bloque.transform.parent = raiz.transform;
        // All the wiring runs inside the inspector callback, so the component's Awake already sees
        // objeto, its materials, the plant prefabs and the water prefab.
        return Con<T>(raiz, c =>
        {
            // Every public Material field is filled, whatever their number, so each piece type
            // gets its materials without naming them here.
            foreach (FieldInfo f in typeof(T).GetFields())
                if (f.FieldType == typeof(Material)) f.SetValue(c, new Material { name = f.Name });
            Poner(c, "objeto", bloque);
            // Poner skips fields the component lacks, so the same list serves every piece type.
            foreach (string planta in new[] { "plantasPrefab3", "plantasPrefab4", "plantasPrefab5" })
                Poner(c, planta, Host.MakePrefab(new GameObject(planta)));
            var agua = new GameObject("AguaControl");
            agua.AddComponent<AguaControl>();
            Poner(c, "prefabAguaControl", Host.MakePrefab(agua));
            // Runs last so a test's marks override anything set above.
            marcas?.Invoke(c);
        });
    }

    /// <summary>
    /// Feeds the designer's prefabPiezas; clones made from it are found by the tests as the prefab
    /// name plus (Clone).
    /// </summary>
    static GameObject Prefab<T>(string nombre) where T : MonoBehaviour => Host.MakePrefab(Pieza<T>(nombre, Vector3.zero).gameObject);

    /// <summary>The designer scene: the audio manager, the screen with its buttons (each with an Image), panels and floors.</summary>
    static UIManagerScriptDesign Disenador(params GameObject[] prefabs)
    {
        // The screen is built with an AudioManager present, given an empty sound list before its
        // Awake.
        Con<AudioManager>(new GameObject("AudioManager"), a => a.sounds = new Sound2[0]);
        UIManagerScriptDesign ui = Con<UIManagerScriptDesign>(new GameObject("Canvas"), d =>
        {
            // Every public Button field gets a fresh object that also carries an Image, which is
            // where ColorDe reads the highlight; every public GameObject field (panels, floors)
            // gets a fresh active object named after the field.
            foreach (FieldInfo f in typeof(UIManagerScriptDesign).GetFields())
            {
                if (f.FieldType == typeof(Button))
                {
                    var boton = new GameObject(f.Name);
                    boton.AddComponent<Image>();
                    f.SetValue(d, boton.AddComponent<Button>());
                }
                if (f.FieldType == typeof(GameObject)) f.SetValue(d, new GameObject(f.Name));
            }
            // prefabPiezas is a GameObject[] field, which the GameObject check above does not
            // match, so it is set here.
            d.prefabPiezas = prefabs;
        });
        // One frame passes before the screen is handed back, so every test starts from the state
        // after that frame.
        Host.Frame();
        return ui;
    }

    /// <summary>
    /// The tests expect blue for the selected button and white for the others.
    /// </summary>
    static Color ColorDe(Button boton) => boton.GetComponent<Image>().color;

    /// <summary>
    /// Static fields of the game classes outlive a test, so every test calls this first; parte and
    /// nivel are the package and level the test needs, 1 by default.
    /// </summary>
    static void ReiniciarEstado(int parte = 1, int nivel = 1)
    {
        Escena.Nueva();
        UIManagerSelScript0.parte = parte;
        UIManagerSelScript.var_design = 1;
        ControladorJuego.nivelActual = nivel;
        // The drag limits go back to -40 and -20, so
        // CadaTableroPoneSusLimitesAlArrastreDeMoveBloqueDesign2 sees only what the board buttons
        // set.
        MoveBloqueDesign2.minX = MoveBloqueDesign2.minZ = -40;
        MoveBloqueDesign2.minX2 = MoveBloqueDesign2.minZ2 = -20;
        // These flags are left set by drags and turns, and the tests assert on them as results.
        MoveBloqueDesign.objetoCambiado = MoveBloqueDesign2.objetoCambiado = false;
        UIManagerScriptDesign.giroDerecha = UIManagerScriptDesign.giroIzda = false;
    }

    /// <summary>Reads a saved design back as name -> (position, mark code).</summary>
    static Dictionary<string, (Vector3 pos, string codigo)> Leer(string ruta, int nivel)
    {
        Save save;
        // A save file holds one BinaryFormatter object of type Save; a level other than nivel
        // fails the test at once.
        using (FileStream f = File.OpenRead(ruta)) save = (Save)new BinaryFormatter().Deserialize(f);
        Assert.Equal(nivel, save.level);
        var piezas = new Dictionary<string, (Vector3, string)>();
        // Save keeps parallel lists indexed alike: name, x, y, z and the mark code in fijo, and
        // entry i becomes one pair.
        for (int i = 0; i < save.pieza.Count; i++)
            piezas.Add(save.pieza[i], (new Vector3(save.positionx[i], save.positiony[i], save.positionz[i]), save.fijo[i]));
        return piezas;
    }

    /// <summary>Runs prueba on the given platform with a persistentDataPath of its own, then puts the host's settings back.</summary>
    static void EnPlataforma(RuntimePlatform plataforma, Action<string> prueba)
    {
        string antes = Host.persistentDataPath;
        RuntimePlatform plataformaAntes = Host.platform;
        // A fresh temporary folder per call, so files written for one platform or test are never
        // read by another.
        string carpeta = Directory.CreateTempSubdirectory("disenador").FullName;
        Host.persistentDataPath = carpeta;
        Host.platform = plataforma;
        // The body gets the folder so it can build expected file paths such as gm4.bytes inside
        // it.
        try { prueba(carpeta); }
        finally
        {
            // These run even when an assertion throws, so later tests see the old path and
            // platform; the folder is deleted together with its files.
            Host.persistentDataPath = antes;
            Host.platform = plataformaAntes;
            Directory.Delete(carpeta, true);
        }
    }

    /// <summary>The screen point over a world point for a camera of orthographic size tamano centred on it:
    /// derecha and arriba are the world offsets along the camera's right and up.</summary>
    static Vector3 Pantalla(float derecha, float arriba, float tamano)
        => new Vector3((derecha / (tamano * Host.screenWidth / Host.screenHeight) + 1) / 2 * Host.screenWidth, (arriba / tamano + 1) / 2 * Host.screenHeight, 0);

    /// <summary>
    /// An orthographic camera maps world offsets to screen points linearly, which is what Pantalla
    /// computes.
    /// </summary>
    static GameObject Camara(Vector3 pos, Quaternion giro, float tamano)
    {
        var go = new GameObject("Main Camera") { tag = "MainCamera" };
        go.transform.position = pos;
        go.transform.rotation = giro;
        Camera camara = go.AddComponent<Camera>();
        camara.orthographic = true;
        camara.orthographicSize = tamano;
        return go;
    }

    /// <summary>
    /// Compares points by the distance between them, allowing 0.01 for positions that come from
    /// float arithmetic; the message shows both vectors.
    /// </summary>
    static void Cerca(Vector3 esperado, Vector3 real) => Assert.True((esperado - real).magnitude < 0.01f, esperado + " != " + real);

    // ---------------------------------------------------------------- the designer screen

    [Fact]
    public void PantallaDelDisenador_PanelesColoresMarcasSuelosYMenu()
    {
        ReiniciarEstado();
        // On a fresh screen the test expects the 5x5 floor alone, the blue piece button
        // highlighted and nombrePieza1 set to Azul.
        UIManagerScriptDesign ui = Disenador();
        Assert.True(ui.suelo5x5.activeSelf);
        Assert.False(ui.suelo6x6.activeSelf || ui.suelo7x7.activeSelf);
        Assert.Equal(Color.blue, ColorDe(ui.botonPAzul));
        Assert.Equal("Azul", ui.nombrePieza1);

        // After two panel buttons in a row, only PanelCubetasB2 may be active among all fields
        // whose name starts with Panel, so opening a panel must hide the one opened before.
        ui.Hierbas();
        ui.CubetasB2();
        foreach (FieldInfo f in typeof(UIManagerScriptDesign).GetFields())
            if (f.Name.StartsWith("Panel")) Assert.Equal(f.Name == "PanelCubetasB2", ((GameObject)f.GetValue(ui)).activeSelf);

        // Colour 4 selects the red piece: the name becomes Ro, its button turns blue and the blue
        // button goes back to white; colour 0 leaves the name empty.
        ui.PiezaColor(4);
        Assert.Equal("Ro", ui.nombrePieza1);
        Assert.Equal(Color.blue, ColorDe(ui.botonPRojo));
        Assert.Equal(Color.white, ColorDe(ui.botonPAzul));
        ui.PiezaColor(0);
        Assert.Equal("", ui.nombrePieza1);

        // PiezaFija and each doTextura button toggle their mark, so a second doTextura6 clears it
        // and whitens its button.
        ui.PiezaFija();
        ui.doTextura6();
        Assert.True(ui.piezaFija && ui.textura6);
        Assert.Equal(Color.blue, ColorDe(ui.botonPFija));
        Assert.Equal(Color.blue, ColorDe(ui.botonPTextura6));
        ui.doTextura6();
        Assert.False(ui.textura6);
        Assert.Equal(Color.white, ColorDe(ui.botonPTextura6));

        // Choosing a board shows only its floor and stores its size in board.
        ui.board6x6();
        Assert.True(ui.suelo6x6.activeSelf);
        Assert.False(ui.suelo5x5.activeSelf || ui.suelo7x7.activeSelf);
        Assert.Equal(6, ui.board);

        var escenas = new List<string>();
        // Scene loads are recorded in order, so the test can check the menu button's target.
        Host.sceneLoaded = escenas.Add;
        ui.botonMenuDown();
        Assert.Equal(new[] { "SelLevel1" }, escenas);
        // Host.errors collects logged errors, and none are expected.
        Assert.Empty(Host.errors);
    }

    [Theory]
    [InlineData(1, "Levely5")]
    [InlineData(6, "Levely5_6x6")]
    [InlineData(8, "Levely5_7x7")]
    [InlineData(10, "Levely5_basic")]
    public void SiguienteSubeElNivelYCargaLaEscenaDelPaquete_InicioVuelveASelLevel1(int parte, string escena)
    {
        // Starting at level 7, Next must leave nivelActual at 8 and load the scene of the package:
        // parte 1 gives Levely5, 6 the 6x6 scene, 8 the 7x7 one and 10 the basic one.
        ReiniciarEstado(parte, 7);
        var escenas = new List<string>();
        Host.sceneLoaded = escenas.Add;
        // Each button is pressed on a newly built screen, and both loads land in the same list in
        // order.
        Disenador().botonNextDown();
        Assert.Equal(8, ControladorJuego.nivelActual);
        Disenador().botonHomeDown();
        Assert.Equal(new[] { escena, "SelLevel1" }, escenas);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void LosBotonesDeGiroVuelvenLaVistaConRotateCamera4()
    {
        ReiniciarEstado();
        UIManagerScriptDesign ui = Disenador();
        // The frame after adding the pivot lets it start before any turn is asked for.
        RotateCamera4 vista = Con<RotateCamera4>(new GameObject("Pivote"), r => r.speed = 50f);
        Host.Frame();
        // After a right turn and two frames, the test expects a target angle of 90 and the pivot's
        // forward (0,0,1) turned to (1,0,0), a quarter turn about y, with giroDerecha already
        // cleared.
        ui.RotacionDerecha();
        Host.Frames(2);
        Assert.Equal(90f, vista.wantedRotationAngle);
        Cerca(new Vector3(1, 0, 0), vista.transform.rotation * new Vector3(0, 0, 1));
        Assert.False(UIManagerScriptDesign.giroDerecha);
        // A left turn brings the target and the forward back to 0 and (0,0,1).
        ui.RotacionIzquierda();
        Host.Frames(2);
        Assert.Equal(0f, vista.wantedRotationAngle);
        Cerca(new Vector3(0, 0, 1), vista.transform.rotation * new Vector3(0, 0, 1));
        Assert.False(UIManagerScriptDesign.giroIzda);

        // Slower: a left turn asked for while a right turn is under way follows it.
        vista.speed = 5f;
        // At speed 5 the right turn is still running after 5 frames; 200 frames after the left
        // turn is asked for, the target must be back at 0 with both flags clear.
        ui.RotacionDerecha();
        Host.Frames(5);
        ui.RotacionIzquierda();
        Host.Frames(200);
        Assert.Equal(0f, vista.wantedRotationAngle);
        Assert.False(UIManagerScriptDesign.giroDerecha || UIManagerScriptDesign.giroIzda);
    }

    [Theory]
    [InlineData(1, 5, -20f)]
    [InlineData(11, 6, -40f)]
    [InlineData(8, 7, -60f)]
    public void IncluirPiezaPoneLaPiezaMarcadaEnLaCasillaDelPaquete_BorrarPiezaLaQuitaSegunElTablero(int parte, int tablero, float casilla)
    {
        // parte decides the cell where new pieces appear, and the row gives the board to switch
        // to: parte 1 gives -20 on 5x5, 11 gives -40 on 6x6, 8 gives -60 on 7x7.
        ReiniciarEstado(parte);
        UIManagerScriptDesign ui = Disenador(Prefab<ControlFijo>("BloqueFijo"), Prefab<ControlFijo>("BloquePilars"));
        // The fixed mark and textures 3 and 4 are on before the first piece; a new piece takes the
        // marks selected when it is included.
        ui.PiezaFija();
        ui.doTextura3();
        ui.doTextura4();
        ui.IncluirPieza("BloqueFijo");
        // The fixed mark is toggled off while the textures stay on, so the second piece is
        // expected loose but still with texture 3.
        ui.PiezaFija();
        ui.IncluirPieza("BloquePilars");
        GameObject[] piezas = GameObject.FindGameObjectsWithTag("Pieza");
        Assert.Equal(2, piezas.Length);
        ControlFijo fija = GameObject.Find("BloqueFijo(Clone)").GetComponent<ControlFijo>();
        ControlFijo suelta = GameObject.Find("BloquePilars(Clone)").GetComponent<ControlFijo>();
        // Pieces appear at y 3.95 on the package's cell, e.g. (-20, 3.95, -20) for parte 1.
        Assert.Equal(new Vector3(casilla, 3.95f, casilla), fija.transform.position);
        Assert.True(fija.esPiezaFija && fija.esTextura3 && fija.esTextura4 && !fija.esTextura2);
        Assert.True(!suelta.esPiezaFija && suelta.esTextura3);

        // Moving the loose piece 20 along x takes it off that cell, so BorrarPieza must remove
        // only the piece still standing there.
        suelta.transform.position += new Vector3(20, 0, 0);
        if (tablero == 6) ui.board6x6();
        if (tablero == 7) ui.board7x7();
        ui.BorrarPieza();
        // Destroy takes effect at the end of a frame, so a frame passes before counting.
        Host.Frame();
        Assert.Equal(new[] { suelta.gameObject }, GameObject.FindGameObjectsWithTag("Pieza"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void IncluirPiezaColorEligeElPrefabDelColor_IncluirPiezaColor2LoRenombra_BorrarPieza6x6y7x7TienenSuCasilla()
    {
        ReiniciarEstado(7);
        UIManagerScriptDesign ui = Disenador(Prefab<ControlPiezaCubetaB>("CubFuenteGB1"), Prefab<ControlPiezaC>("CubFuenteGC1"),
                                             Prefab<ControlPiezaCubetaB>("CuFuenteX"));
        // With the starting colour this call is expected to clone the CubFuenteGB1 prefab; after
        // PiezaColor(2) the same call clones CubFuenteGC1, so the selected colour decides the
        // prefab.
        ui.IncluirPiezaColor("CubFuenteGC1");
        ui.PiezaColor(2);
        ui.IncluirPiezaColor("CubFuenteGC1");
        // IncluirPiezaColor2 names its clone as the prefab name plus Col2 instead of (Clone).
        ui.IncluirPiezaColor2("CuFuenteX");
        var nombres = new List<string>();
        foreach (GameObject p in GameObject.FindGameObjectsWithTag("Pieza")) nombres.Add(p.name);
        Assert.Equal(new[] { "CubFuenteGB1(Clone)", "CubFuenteGC1(Clone)", "CuFuenteXCol2" }, nombres);

        // On package 7, BorrarPieza7x7 is expected to leave all three pieces, while BorrarPieza6x6
        // then removes them all.
        ui.BorrarPieza7x7();
        Host.Frame();
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Pieza").Length);
        ui.BorrarPieza6x6();
        Host.Frame();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Pieza"));
    }

    // ---------------------------------------------------------------- designer-only piece components

    /// <summary>Each mark lands on the piece's own component when its chain tries it: textures 5 to 7 only on
    /// ControlPiezaFuente of the five, texture 3 not on the basin, and the fixed mark not on ControlPiezaC.</summary>
    [Fact]
    public void LasPiezasDelDisenadorGuardanLasMarcasDeSuPropioComponente()
    {
        ReiniciarEstado(nivel: 4);
        UIManagerScriptDesign ui = Disenador(Prefab<ControlPiezaFuente>("Bloque1"), Prefab<ControlPiezaPfuente>("PiedraFuente5"),
            Prefab<cambiaMascara>("LadrilloLat"), Prefab<ControlPiezaCubetaB>("CubFuenteGB1"), Prefab<ControlPiezaC>("CubFuenteGC1"));
        // Each texture is switched on, the piece included, then the texture switched off, so a
        // piece carries only its own texture plus the fixed mark set once before.
        void Incluir(string nombre, Action textura) { textura(); ui.IncluirPieza(nombre); textura(); }
        ui.PiezaFija();
        Incluir("Bloque1", ui.doTextura7);
        Incluir("PiedraFuente5", ui.doTextura6);
        Incluir("LadrilloLat", ui.doTextura5);
        Incluir("CubFuenteGB1", ui.doTextura3);
        Incluir("CubFuenteGC1", ui.doTextura4);
        EnPlataforma(RuntimePlatform.Android, carpeta =>
        {
            ui.salvarEscena();
            // The file name is gm plus the level, 4 here, and cloned pieces are keyed by their
            // name plus (Clone).
            var piezas = Leer(Path.Combine(carpeta, "gm4.bytes"), 4);
            Assert.Equal(new[] { "C", "Y", "Y", "Y", "4" },
                new[] { "Bloque1", "PiedraFuente5", "LadrilloLat", "CubFuenteGB1", "CubFuenteGC1" }.Select(n => piezas[n + "(Clone)"].codigo));
        });
        Assert.Empty(Host.errors);
    }

    // ---------------------------------------------------------------- saving a design

    [Fact]
    public void SalvarEscenaYSolucionEnElDispositivoSeLeenIgual()
    {
        ReiniciarEstado(nivel: 12);
        UIManagerScriptDesign ui = Disenador();
        // These pieces are built directly rather than cloned, so the file keys are their plain
        // names.
        Pieza<ControlFijo>("BloqueFijo", new Vector3(0, 4.2f, 20), c => { c.esPiezaFija = true; c.esTextura3 = true; });
        Pieza<ControlPiezaFuente>("Bloque2", new Vector3(40, 4.2f, 60), c => c.esPiezaFija = true);
        // A Map-tagged box is not a piece, so the files must hold only the two pieces.
        Caja("Suelo", Vector3.zero, new Vector3(1, 1, 1), "Map");
        foreach (RuntimePlatform plataforma in new[] { RuntimePlatform.Android, RuntimePlatform.IPhonePlayer })
        {
            EnPlataforma(plataforma, carpeta =>
            {
                ui.salvarEscena();
                ui.salvarSolucion();
                // The scene file and the solution file are expected to hold the same names,
                // positions and codes.
                foreach (string archivo in new[] { "gm12.bytes", "so12.bytes" })
                {
                    var piezas = Leer(Path.Combine(carpeta, archivo), 12);
                    Assert.Equal(2, piezas.Count);
                    Assert.Equal((new Vector3(0, 4.2f, 20), "3"), piezas["BloqueFijo"]);
                    Assert.Equal((new Vector3(40, 4.2f, 60), "Y"), piezas["Bloque2"]);
                }
            });
        }
    }

    [Fact]
    public void SalvarEscenaEnElEscritorioEscribeEnLaCarpetaDelDisenador()
    {
        // Elsewhere "C:" is only a relative folder name, so GetFullPath puts this tree under the
        // current directory.
        if (OperatingSystem.IsWindows()) return;   // there the folder is the real C: drive's
        ReiniciarEstado(nivel: 3);
        string carpeta = Path.GetFullPath("C:/GM/Unity/waterfall/NUEVOS/niveles/");
        // Created beforehand because the save is expected to write into it.
        Directory.CreateDirectory(carpeta);
        RuntimePlatform antes = Host.platform;
        try
        {
            // On WindowsPlayer the save is expected to use this folder rather than
            // persistentDataPath.
            Host.platform = RuntimePlatform.WindowsPlayer;
            Pieza<ControlFijo>("BloquePilars", new Vector3(20, 4.2f, 0));
            Disenador().salvarEscena();
            Assert.Equal((new Vector3(20, 4.2f, 0), "N"), Leer(Path.Combine(carpeta, "gm3.bytes"), 3)["BloquePilars"]);
        }
        finally
        {
            Host.platform = antes;
            // Removes the relative C: tree under the current directory, files included.
            Directory.Delete(Path.GetFullPath("C:"), true);
        }
    }

    [Fact]
    public void CodigosDeMarcaDeCadaComponente()
    {
        ReiniciarEstado(nivel: 2);
        var esperado = new Dictionary<string, string>();
        // The name is the type name plus the count so far, so names never repeat, and x steps by
        // 20 so no two pieces share a spot.
        void Pon<T>(string codigo, Action<T> marcas) where T : MonoBehaviour
        {
            string nombre = typeof(T).Name + esperado.Count;
            Pieza(nombre, new Vector3(esperado.Count * 20, 4.2f, 0), marcas);
            esperado.Add(nombre, codigo);
        }
        // Each line pairs a component and its marks with the code the save must write; the same
        // marks can give different codes on different components, as the texture 2 lines for
        // ControlPieza and ControlPiezaPfuente show.
        Pon<ControlPieza>("N", c => { });
        Pon<ControlPieza>("A", c => c.esTextura2 = true);
        Pon<ControlPieza>("B", c => c.esTextura3 = true);
        Pon<ControlPieza>("Y", c => c.esPiezaFija = true);
        Pon<ControlPieza>("4", c => c.esPiezaFija = c.esTextura2 = c.esTextura4 = true);
        Pon<ControlPieza>("7", c => c.esPiezaFija = c.esTextura5 = c.esTextura4 = true);
        Pon<ControlPieza>("9", c => c.esPiezaFija = c.esTextura6 = c.esTextura4 = true);
        Pon<ControlPieza>("C", c => c.esPiezaFija = c.esTextura2 = c.esTextura7 = true);
        Pon<ControlFijo>("2", c => c.esTextura2 = true);
        Pon<ControlFijo>("D", c => c.esPiezaFija = c.esTextura7 = c.esTextura4 = true);
        Pon<ControlPiezaFuente>("3", c => c.esTextura3 = true);
        Pon<ControlPiezaPfuente>("N", c => c.esTextura2 = true);
        Pon<ControlPiezaPfuente>("8", c => c.esPiezaFija = c.esTextura6 = true);
        Pon<cambiaMascara>("5", c => c.esPiezaFija = c.esTextura3 = c.esTextura4 = true);
        Pon<ControlPiezaCubetaB>("Y", c => c.esPiezaFija = true);
        // A Pieza-tagged object with no piece component is still saved, with code N.
        new GameObject("SinControl") { tag = "Pieza" };
        esperado.Add("SinControl", "N");
        EnPlataforma(RuntimePlatform.Android, carpeta =>
        {
            Disenador().salvarEscena();
            var piezas = Leer(Path.Combine(carpeta, "gm2.bytes"), 2);
            Assert.Equal(esperado.Count, piezas.Count);
            // The tuples carry the name, so a failure shows which piece is wrong.
            foreach (var par in esperado) Assert.Equal((par.Key, par.Value), (par.Key, piezas[par.Key].codigo));
        });
    }

    [Fact]
    public void MarcarTodasCambiaCadaClaseDePiezaSegunSuRegla()
    {
        ReiniciarEstado(nivel: 5);
        string[] nombres = { "Bloque1", "BloqueFijo", "BloquePilars", "Bloque8", "PiedraFuente5", "LadrilloLat" };
        Pieza<ControlPiezaFuente>(nombres[0], Vector3.zero);
        Pieza<ControlFijo>(nombres[1], Vector3.zero);
        Pieza<ControlFijo>(nombres[2], Vector3.zero);
        Pieza<ControlPieza>(nombres[3], Vector3.zero, c => c.esPiezaFija = true);
        Pieza<ControlPiezaPfuente>(nombres[4], Vector3.zero, c => c.esPiezaFija = true);
        Pieza<cambiaMascara>(nombres[5], Vector3.zero);
        UIManagerScriptDesign ui = Disenador();
        EnPlataforma(RuntimePlatform.Android, carpeta =>
        {
            // Saves and reads afresh on each call; ToArray fixes the codes, in nombres order, at
            // that moment.
            IEnumerable<string> Codigos()
            {
                ui.salvarEscena();
                var piezas = Leer(Path.Combine(carpeta, "gm5.bytes"), 5);
                return nombres.Select(n => piezas[n].codigo).ToArray();
            }
            // After t3All and t4All, BloqueFijo stays N while BloquePilars, built the same way
            // with ControlFijo, gets 5, so the result depends on more than the component type.
            ui.t3All();
            ui.t4All();
            Assert.Equal(new[] { "5", "N", "5", "5", "3", "5" }, Codigos());
            // t2All afterwards gives 2 to every piece except BloqueFijo.
            ui.t2All();
            Assert.Equal(new[] { "2", "N", "2", "2", "2", "2" }, Codigos());
        });
    }

    // ---------------------------------------------------------------- drags in the designer

    /// <summary>The board seen from above (camera 200 up, looking down), with Map cells along x at z 0; Pantalla(x, z, 100) aims at (x, z).</summary>
    static void Tablero(params float[] casillas)
    {
        // Euler 90 about x points the camera straight down, with its right along +x and its up
        // along +z.
        Camara(new Vector3(0, 200, 0), Quaternion.Euler(90, 0, 0), 100);
        // Cells are 20 wide at z 0, so a cell at 40 covers x 30 to 50 and z -10 to 10.
        foreach (float x in casillas) Caja("Casilla", new Vector3(x, 0, 0), new Vector3(20, 1, 20), "Map");
    }

    /// <summary>A drag script with its guides, a sphere of 1, probes 10 above a block and 5 above a cell, lifts of 10, masks on the
    /// bloque layer (Suelo1 for the upper floor) and the pointer offset set to none.</summary>
    static T Arrastre<T>() where T : MonoBehaviour => Con<T>(new GameObject("Arrastre"), m =>
    {
        foreach (string guia in new[] { "planoGuia", "planoGuia1", "esferaGuia", "esferita" }) Poner(m, guia, new GameObject(guia));
        // Kept as a LayerMask so the boxed value matches the field type; FieldInfo.SetValue
        // rejects a boxed int for a LayerMask field, hence the cast on mascaraSuelo1.
        LayerMask bloque = 1 << LayerMask.NameToLayer("bloque");
        Poner(m, "mascara", bloque);
        Poner(m, "mascaraSuelo", bloque);
        Poner(m, "mascaraSuelo1", (LayerMask)(1 << LayerMask.NameToLayer("Suelo1")));
        // Float literals, because SetValue needs a boxed float for a float field.
        Poner(m, "distancia", 10f);
        Poner(m, "subeRayo", 5f);
        Poner(m, "arribay", 10f);
        Poner(m, "varx", 0f);
        Poner(m, "vary", 0f);
    });

    static void Pulsar(Vector3 pantalla, bool pulsado)
    {
        // One press or release step: pointer position, state of button 0, then one frame.
        Host.mousePosition = pantalla;
        Host.SetMouseButton(0, pulsado);
        Host.Frame();
    }

    [Fact]
    public void MoveBloqueDesign2CogeElBloqueLibreLoSubeSobreLoOcupadoYLoAsientaEnElPlanoGuia()
    {
        ReiniciarEstado();
        Tablero(0, 20, 40);
        ControlFijo pieza = Pieza<ControlFijo>("BloqueFijo", new Vector3(0, 4.2f, 0));
        // The occupant sits on the bloque layer inside cell 40, 4 wide and 8 tall, so that cell
        // counts as taken.
        Caja("Ocupante", new Vector3(40, 4.2f, 0), new Vector3(4, 8, 4), capa: "bloque");
        MoveBloqueDesign2 arrastre = Arrastre<MoveBloqueDesign2>();
        // Pressing on the piece's centre picks it up; its block is expected on layer 2 while held.
        Pulsar(Pantalla(0, 0, 100), true);
        Assert.Equal(2, pieza.objeto.layer);

        // Pantalla(48, 8, 100) lies inside cell 40; its height is (8/100 + 1)/2 = 0.54 of the
        // screen. The guide is expected at the cell centre (40, 10, 0) and the piece above 14.2.
        Host.mousePosition = Pantalla(48, 8, 100);
        Host.Frames(20);
        Cerca(new Vector3(40, 10, 0), arrastre.planoGuia.transform.position);
        Assert.True(pieza.transform.position.y > 14.2f);
        // Release must set both the static objetoCambiado and the script's own cambiado.
        Pulsar(Pantalla(48, 8, 100), false);
        Assert.True(MoveBloqueDesign2.objetoCambiado && arrastre.cambiado);
        // After 31 frames the piece is expected at 14.2, its start height 4.2 plus 10, and its
        // block back on the bloque layer.
        Host.Frames(31);
        Cerca(new Vector3(40, 14.2f, 0), pieza.transform.position);
        Assert.Equal(LayerMask.NameToLayer("bloque"), pieza.objeto.layer);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void MoveBloqueDesignNoCogeUnBloqueTapado_ElLibreSigueAlPunteroYCaeEnElPlanoGuia()
    {
        ReiniciarEstado();
        Tablero(0, 20, 40);
        ControlFijo pieza = Pieza<ControlFijo>("BloqueFijo", new Vector3(0, 4.2f, 0));
        // The cover is 4 wide above the piece's centre; a pointer at (6, 6) hits the block, which
        // reaches out to 9, but not the cover, which reaches out to 2.
        GameObject tapa = Caja("Tapa", new Vector3(0, 14.2f, 0), new Vector3(4, 4, 4), capa: "bloque");
        MoveBloqueDesign arrastre = Arrastre<MoveBloqueDesign>();
        // While covered, the piece is not picked up: its layer stays bloque and the release leaves
        // it where it started.
        Pulsar(Pantalla(6, 6, 100), true);
        Assert.Equal(LayerMask.NameToLayer("bloque"), pieza.objeto.layer);
        Pulsar(Pantalla(6, 6, 100), false);
        Cerca(new Vector3(0, 4.2f, 0), pieza.transform.position);

        // Once the cover is destroyed, the same press picks the piece up.
        UnityEngine.Object.Destroy(tapa);
        Pulsar(Pantalla(6, 6, 100), true);
        Assert.Equal(2, pieza.objeto.layer);
        // After one frame over cell 40 the held piece is expected at (40, 35, 0), and on release
        // it drops to 4.2 on that cell.
        Host.mousePosition = Pantalla(46, 6, 100);
        Host.Frame();
        Cerca(new Vector3(40, 35, 0), pieza.transform.position);
        Pulsar(Pantalla(46, 6, 100), false);
        Cerca(new Vector3(40, 4.2f, 0), pieza.transform.position);
        Assert.True(MoveBloqueDesign.objetoCambiado && arrastre.cambiado);
        Assert.Equal(LayerMask.NameToLayer("bloque"), pieza.objeto.layer);
    }

    [Theory]
    [InlineData(5, -20f)]
    [InlineData(6, -40f)]
    [InlineData(7, -60f)]
    public void CadaTableroPoneSusLimitesAlArrastreDeMoveBloqueDesign2(int tablero, float limite)
    {
        ReiniciarEstado();
        UIManagerScriptDesign ui = Disenador();
        // 7x7 comes first, so the 5x5 and 6x6 rows check that those buttons set their own limits.
        ui.board7x7();
        if (tablero == 5) ui.board5x5();
        if (tablero == 6) ui.board6x6();
        // Cells reach x -100 so the pointer always finds one; the guide must stop at the board's
        // limit, -20 on 5x5, -40 on 6x6 and -60 on 7x7.
        Tablero(-100, -80, -60, -40, -20, 0);
        Pieza<ControlFijo>("BloqueFijo", new Vector3(0, 4.2f, 0));
        MoveBloqueDesign2 arrastre = Arrastre<MoveBloqueDesign2>();
        Pulsar(Pantalla(0, 0, 100), true);
        Host.mousePosition = Pantalla(-100, 0, 100);
        Host.Frame();
        Cerca(new Vector3(limite, 0, 0), arrastre.planoGuia.transform.position);
    }

    // ---------------------------------------------------------------- placement preview

    [Fact]
    public void PlaygroundSigueAlPunteroSeTineSegunElSueloYSeFijaOSeQuita()
    {
        ReiniciarEstado();
        // The camera sits at z -10 looking along +z with size 10, so Pantalla(x, y, 10) aims at
        // (x, y).
        Camara(new Vector3(0, 0, -10), Quaternion.identity, 10);
        // A large backdrop at z 5 catches the pointer ray everywhere.
        Caja("Fondo", new Vector3(0, 0, 5), new Vector3(100, 100, 1));
        // Mapa, tagged Map, spans x -20 to 0 and Roca, untagged, spans 0 to 20; the preview is
        // expected green on the Mapa side and red on the Roca side.
        Caja("Mapa", new Vector3(-10, -8, 0.6f), new Vector3(20, 1, 2), "Map");
        Caja("Roca", new Vector3(10, -8, 0.6f), new Vector3(20, 1, 2));
        Color bien = new Color(0, 1, 0), mal = new Color(1, 0, 0);
        playground Previa()
        {
            var go = new GameObject("Previa");
            go.AddComponent<Renderer>();
            return Con<playground>(go, p => { p.okColor = bien; p.noColor = mal; });
        }
        Color Tinte(Component c) => c.GetComponent<Renderer>().material.color;

        playground previa = Previa();
        // Holding button 0 at x 5 moves the preview to (5, 0, 0.6) and tints it red; releasing
        // there leaves it unplaced.
        Pulsar(Pantalla(5, 0, 10), true);
        Cerca(new Vector3(5, 0, 0.6f), previa.transform.position);
        Assert.Equal(mal, Tinte(previa));
        Pulsar(Pantalla(5, 0, 10), false);
        Assert.False(previa.placed);

        // At x -5 it turns green, and releasing places it, whitens it and removes its playground
        // component.
        Pulsar(Pantalla(-5, 0, 10), true);
        Assert.Equal(bien, Tinte(previa));
        Pulsar(Pantalla(-5, 0, 10), false);
        Assert.True(previa.placed);
        Assert.Equal(Color.white, Tinte(previa));
        Assert.Null(previa.GetComponent<playground>());
        // Once placed, the preview no longer follows the pointer and is expected to stay at (-5,
        // 0, 0.6).
        Host.mousePosition = Pantalla(-8, 2, 10);
        Host.Frame();
        Cerca(new Vector3(-5, 0, 0.6f), previa.transform.position);

        playground otra = Previa();
        Host.mousePosition = Pantalla(-5, 0, 10);
        // Pressing and then releasing the right button over a second preview is expected to
        // destroy its object.
        Host.SetMouseButton(1, true);
        Host.Frame();
        Host.SetMouseButton(1, false);
        Host.Frame();
        Assert.True(otra.gameObject == null);
        Assert.Empty(Host.errors);
    }
}
