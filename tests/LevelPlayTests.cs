/*
 * Runs level loading, saving, completion, piece dressing and level labels against placeholder
 * prefabs. The prefabs are built in code with the real piece components but no art.
 * SaveLoadManagerDesign loads levels from the working folder. Designs are saved into scratch
 * folders and read back with BinaryFormatter. A basin or inlet is filled by placing a color1
 * trigger on it. ControladorJuego and the UI managers keep static counters across scenes, so
 * Estado sets them all before each scene is built.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>Level play: load a level, finish it, dress the pieces, the level labels.</summary>
public class LevelPlayTests
{
    // ---- placeholder prefabs of a level scene (blank art, the real piece components) ----

    /// <summary>A prefab asset, out of the scene: it neither runs nor counts as a Pieza.</summary>
    static GameObject Prefab(string nombre)
    {
        // The tag is set on the prefab itself, so its clones carry Pieza. The clones are named
        // with "(Clone)", which is why Pieza matches by Contains.
        GameObject prefab = Host.MakePrefab(new GameObject(nombre));
        prefab.tag = "Pieza";
        return prefab;
    }

    static GameObject Hijo(GameObject padre, string nombre, Vector3 local)
    {
        GameObject hijo = new GameObject(nombre);
        hijo.transform.parent = padre.transform;
        hijo.transform.localPosition = local;
        return hijo;
    }

    /// <summary>The visible block of a piece: a renderer and a collider on the bloque layer.</summary>
    static GameObject Cubo(GameObject pieza)
    {
        // An 8-unit cube on the bloque layer with a renderer. The dressing tests read its material
        // and layer.
        GameObject cubo = Hijo(pieza, "cubo", Vector3.zero);
        cubo.AddComponent<Renderer>();
        cubo.AddComponent<BoxCollider>().size = new Vector3(8f, 8f, 8f);
        cubo.layer = LayerMask.NameToLayer("bloque");
        return cubo;
    }

    /// <summary>The water control prefab: AguaControl and the shared AguasControl3, one FuenteTest3 inlet per side.</summary>
    static GameObject PrefabAguaControl()
    {
        GameObject agua = Host.MakePrefab(new GameObject("AguaControl"));
        agua.AddComponent<AguasControl3>();
        agua.AddComponent<AguaControl>();
        // Inlet n sits 40 units from the centre on side n: 1 at -x, 2 at +z, 3 at +x, 4 at -z. A
        // later test shows a piece open on sides 1 and 3 leaves only Entrada1 and Entrada3 active.
        Vector3[] lados = { new Vector3(-40f, 0f, 0f), new Vector3(0f, 0f, 40f), new Vector3(40f, 0f, 0f), new Vector3(0f, 0f, -40f) };
        for (int origen = 1; origen <= 4; origen++)
        {
            // Each inlet is a trigger collider with a FuenteTest3 that knows its side number and
            // points back to the root, which holds AguasControl3.
            GameObject entrada = Hijo(agua, "Entrada" + origen, lados[origen - 1]);
            entrada.AddComponent<BoxCollider>().isTrigger = true;
            FuenteTest3 fuente = entrada.AddComponent<FuenteTest3>();
            fuente.origen = origen;
            fuente.Aguas = agua;
        }
        return agua;
    }

    /// <summary>A movable piece open on sides 1 and 3 (ControlPieza), as Bloque8.</summary>
    static GameObject PrefabBloque8(GameObject aguaControl)
    {
        GameObject pieza = Prefab("Bloque8");
        ControlPieza control = pieza.AddComponent<ControlPieza>();
        control.objeto = Cubo(pieza);
        control.prefabAguaControl = aguaControl;
        // The piece is open on sides 1 and 3. A later test shows their centre directions, 1 and 5,
        // turn up as dirPlanoCentro on Entrada1 and Entrada3.
        control.origen1 = true;
        control.origen3 = true;
        control.dirCentro1 = 1;
        control.dirCentro3 = 5;
        control.materialFijo = new Material();
        control.materialTextura2 = new Material();
        return pieza;
    }

    static GameObject PrefabFijo(string nombre)
    {
        GameObject pieza = Prefab(nombre);
        ControlFijo control = pieza.AddComponent<ControlFijo>();
        control.objeto = Cubo(pieza);
        control.materialFijo = new Material();
        control.plantasPrefab4 = Host.MakePrefab(new GameObject("Plantas4"));
        control.plantasPrefab5 = Host.MakePrefab(new GameObject("Plantas5"));
        // Only BloquePilars gets four pillar children, each with a renderer. This lets the load
        // test check that the fixed material reaches pilar1.
        if (nombre == "BloquePilars")
        {
            control.pilar1 = Hijo(pieza, "pilar1", Vector3.zero);
            control.pilar2 = Hijo(pieza, "pilar2", Vector3.zero);
            control.pilar3 = Hijo(pieza, "pilar3", Vector3.zero);
            control.pilar4 = Hijo(pieza, "pilar4", Vector3.zero);
            foreach (GameObject pilar in new[] { control.pilar1, control.pilar2, control.pilar3, control.pilar4 }) pilar.AddComponent<Renderer>();
        }
        return pieza;
    }

    /// <summary>The Cub basin of colour 1 (FuenteCubetaB with its AguasControlB).</summary>
    static GameObject PrefabCubeta()
    {
        // The basin is one root object: a trigger collider, FuenteCubetaB with Aguas pointing at
        // itself, and AguasControlB. The water leaving test depends on AguasControlB sitting on
        // that root.
        GameObject pieza = Prefab("CubFuenteGB1");
        pieza.AddComponent<BoxCollider>().isTrigger = true;
        FuenteCubetaB cubeta = pieza.AddComponent<FuenteCubetaB>();
        cubeta.Aguas = pieza;
        pieza.AddComponent<AguasControlB>();
        cubeta.colorCubeta = 1;
        cubeta.origen = 1;
        cubeta.prefabAgua1 = Host.MakePrefab(new GameObject("Agua1"));
        cubeta.prefabFuente1 = Host.MakePrefab(new GameObject("Fuente1"));
        cubeta.planoNoEntra = Hijo(pieza, "planoNoEntra", Vector3.zero);
        return pieza;
    }

    /// <summary>The level scene's audio manager, with the click and the fountain sound.</summary>
    static void Sonidos()
    {
        GameObject audio = new GameObject("AudioManager");
        // The manager is filled while inactive. SonidoFuente is sound 0, which is why the sound
        // button test finds Sound_0_SonidoFuente.
        audio.SetActive(false);
        audio.AddComponent<AudioManager>().sounds = new[] { new Sound2 { name2 = "SonidoFuente" }, new Sound2 { name2 = "Click" } };
        audio.SetActive(true);
    }

    static SaveLoadManagerDesign Cargador(params GameObject[] prefabs)
    {
        SaveLoadManagerDesign cargador = new GameObject("SaveLoadManager").AddComponent<SaveLoadManagerDesign>();
        // The loader picks prefabs from this list by the piece names in the level file. An empty
        // list is enough when it is only used to save.
        cargador.prefabPiezas = prefabs;
        return cargador;
    }

    static GameObject Pieza(string nombre)
    {
        // Returns the first object tagged Pieza whose name contains nombre, or null when none
        // does.
        foreach (GameObject pieza in GameObject.FindGameObjectsWithTag("Pieza"))
        {
            if (pieza.name.Contains(nombre)) return pieza;
        }
        return null;
    }

    /// <summary>Water of colour 1 reaching a point: the trigger that the inlets and basins take.</summary>
    static GameObject Agua(Vector3 donde)
    {
        GameObject agua = new GameObject("agua");
        // Tag color1 and layer Objeto mark water of colour 1. A trigger box placed on an inlet or
        // a basin is read as water arriving there.
        agua.tag = "color1";
        agua.layer = LayerMask.NameToLayer("Objeto");
        agua.transform.position = donde;
        agua.AddComponent<BoxCollider>().isTrigger = true;
        return agua;
    }

    /// <summary>
    /// Resets every static that loading and finishing read. piezasMovibles starts true, so a test
    /// can see it turned off when a level completes.
    /// </summary>
    static void Estado(int nivel)
    {
        ControladorJuego.nivelActual = nivel;
        ControladorJuego.requiredFuentes = 0;
        ControladorJuego.numFuentes = 0;
        ControladorJuego.numFuentesSon = 0;
        ControladorJuego.chequearFuentes = false;
        ControladorJuego.stopLevel = false;
        ControladorJuego.piezasMovibles = true;
        UIManagerSelScript.var_solucion = 0;
        UIManagerSelScript.var_design = 0;
        UIManagerSelScript0.parte = 1;
        UIManagerScript.sonidoFuen = 0;
    }

    /// <summary>Runs the project's saves of the level and its solution with the working directory (where they write) in a
    /// scratch folder.</summary>
    static string GuardarEn(string carpeta, SaveLoadManagerDesign cargador)
    {
        // Both saves write relative to the current directory, so they are run from inside carpeta.
        // The finally block restores the directory even if a save throws. For level 7 the returned
        // path ends in Assets/Resources/gamesave7.bytes.
        Directory.CreateDirectory(Path.Combine(carpeta, "Assets", "Resources"));
        string antes = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(carpeta);
        try { cargador.salvarEscena(); cargador.salvarEscenaSolucion(); }
        finally { Directory.SetCurrentDirectory(antes); }
        return Path.Combine(carpeta, "Assets", "Resources", "gamesave" + ControladorJuego.nivelActual + ".bytes");
    }

    static Save Leer(string fichero)
    {
        using (FileStream flujo = File.OpenRead(fichero))
        {
            return (Save)new BinaryFormatter().Deserialize(flujo);
        }
    }

    // ---- load a level or its solution ----

    [Theory]
    [InlineData(1, 0, 0f)]    // level 1
    [InlineData(0, 0, 0f)]    // level 0 falls back to level 1's file
    [InlineData(1, 1, 40f)]   // the solution of level 1: Bloque8 between the fountain block and the basin
    public void CargaElNivelUnoOSuSolucion(int nivel, int solucion, float bloqueZ)
    {
        Escena.Nueva();
        Estado(nivel);
        UIManagerSelScript.var_solucion = solucion;
        Cargador(PrefabFijo("Bloque1"), PrefabBloque8(PrefabAguaControl()), PrefabCubeta());

        // One frame is enough to load. The test expects three pieces and one required fountain,
        // with Bloque8 at z 0 for the level and z 40 for its solution.
        Host.Frame();

        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Pieza").Length);
        Assert.Equal(1, ControladorJuego.requiredFuentes);
        Assert.Equal(0, UIManagerSelScript.var_solucion);   // a solution is shown once
        Assert.Equal(new Vector3(0f, 3.95f, 40f), Pieza("Bloque1").transform.position);
        Assert.True(Pieza("Bloque1").GetComponent<ControlFijo>().esPiezaFija);
        Assert.False(Pieza("Bloque8").GetComponent<ControlPieza>().esPiezaFija);
        Assert.Equal(new Vector3(20f, 3.95f, bloqueZ), Pieza("Bloque8").transform.position);
        Assert.Equal(new Vector3(40f, 3.95f, 40f), Pieza("CubFuenteGB1").transform.position);
        Assert.Empty(Host.errors);
    }

    /// <summary>
    /// A loaded piece keeps its saved name: ControlFijo picks the pillars by it and a later save writes
    /// it back, so the level loads again.
    /// </summary>
    [Fact]
    public void UnaPiezaCargadaSeVisteYSeGuardaPorSuNombre()
    {
        // A fresh GUID folder keeps this test's level file apart from the repository's own files.
        string carpeta = Path.Combine(Path.GetTempPath(), "nivel-" + System.Guid.NewGuid().ToString("N"));
        Escena.Nueva();
        Estado(7);
        // A fixed BloquePilars is placed by hand and saved as level 7 with no prefabs given to the
        // loader.
        GameObject pilares = Object.Instantiate(PrefabFijo("BloquePilars"), new Vector3(20f, 3.95f, 0f), Quaternion.identity);
        pilares.GetComponent<ControlFijo>().esPiezaFija = true;
        GuardarEn(carpeta, Cargador());

        Escena.Nueva();
        Estado(7);
        // With the working folder pointing at carpeta, level 7 is loaded from the file just
        // written.
        Host.workingFolder = carpeta;
        GameObject prefab = PrefabFijo("BloquePilars");
        SaveLoadManagerDesign cargador = Cargador(prefab);
        Host.Frames(2);

        ControlFijo cargado = Pieza("BloquePilars").GetComponent<ControlFijo>();
        Assert.True(cargado.esPiezaFija);
        Assert.Same(cargado.materialFijo, cargado.pilar1.GetComponent<Renderer>().material);
        Save guardado = Leer(GuardarEn(carpeta, cargador));
        // The saved name keeps "(Clone)", and the fixed flag is stored as "Y". Saving the loaded
        // scene gives the same record back.
        Assert.Equal(new[] { "BloquePilars(Clone)" }, guardado.pieza);
        Assert.Equal(new[] { "Y" }, guardado.fijo);
        Directory.Delete(carpeta, true);
    }

    /// <summary>A design saved with a fixed movable piece (ControlPieza), a fixed block and a basin loads back the same as
    /// the level and as its solution.</summary>
    [Fact]
    public void UnDisenoConPiezasFijasSeCargaIgualComoNivelYComoSolucion()
    {
        string carpeta = Path.Combine(Path.GetTempPath(), "nivel-" + System.Guid.NewGuid().ToString("N"));
        Escena.Nueva();
        Estado(8);
        Object.Instantiate(PrefabFijo("BloqueFijo"), new Vector3(0f, 3.95f, 0f), Quaternion.identity).GetComponent<ControlFijo>().esPiezaFija = true;
        // Even the movable Bloque8 is marked fixed, to check that the flag survives both load
        // paths.
        Object.Instantiate(PrefabBloque8(PrefabAguaControl()), new Vector3(20f, 3.95f, 0f), Quaternion.identity).GetComponent<ControlPieza>().esPiezaFija = true;
        Object.Instantiate(PrefabCubeta(), new Vector3(40f, 3.95f, 40f), Quaternion.identity);
        GuardarEn(carpeta, Cargador());

        // Pass 0 loads the design as the level and pass 1 loads it as its solution. Both must give
        // the same fixed flags, positions and fountain count.
        for (int solucion = 0; solucion < 2; solucion++)
        {
            Escena.Nueva();
            Estado(8);
            UIManagerSelScript.var_solucion = solucion;
            Host.workingFolder = carpeta;
            Cargador(PrefabFijo("BloqueFijo"), PrefabBloque8(PrefabAguaControl()), PrefabCubeta());
            Host.Frame();

            Assert.True(Pieza("BloqueFijo").GetComponent<ControlFijo>().esPiezaFija);
            Assert.True(Pieza("Bloque8").GetComponent<ControlPieza>().esPiezaFija);
            Assert.Equal(new Vector3(20f, 3.95f, 0f), Pieza("Bloque8").transform.position);
            Assert.Equal(new Vector3(40f, 3.95f, 40f), Pieza("CubFuenteGB1").transform.position);
            Assert.Equal(1, ControladorJuego.requiredFuentes);
            Assert.Empty(Host.errors);
        }
        Directory.Delete(carpeta, true);
    }

    /// <summary>A level without its file loads nothing, and so is never complete.</summary>
    [Fact]
    public void SinFicheroDeNivelNoSeCargaNadaNiSeCompleta()
    {
        Escena.Nueva();
        Estado(9999);
        // The controller and an inactive LevelComplete object are in place. The test checks that a
        // level with no file does not count as complete and leaves the pieces movable.
        ControladorJuego controlador = new GameObject("ControladorJuego").AddComponent<ControladorJuego>();
        controlador.levelComplete = new GameObject("LevelComplete");
        controlador.levelComplete.SetActive(false);
        Cargador(PrefabFijo("BloqueFijo"));
        Host.Frames(2);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Pieza"));
        Assert.Equal(0, ControladorJuego.requiredFuentes);
        Assert.False(controlador.levelComplete.activeSelf);
        Assert.True(ControladorJuego.piezasMovibles);
    }

    // ---- finish a level ----

    static GameObject NivelConCubeta(int nivel, int requeridas, out GameObject completo)
    {
        // Estado sets requiredFuentes to 0, so the required count is written after it. The basin
        // is cloned into the scene at (40, 3.95, 40).
        Estado(nivel);
        Sonidos();
        ControladorJuego controlador = new GameObject("ControladorJuego").AddComponent<ControladorJuego>();
        completo = new GameObject("LevelComplete");
        completo.SetActive(false);
        completo.AddComponent<LevelComplete>();
        controlador.levelComplete = completo;
        ControladorJuego.requiredFuentes = requeridas;
        GameObject cubeta = Object.Instantiate(PrefabCubeta(), new Vector3(40f, 3.95f, 40f), Quaternion.identity);
        return cubeta;
    }

    [Fact]
    public void LlenarLaCubetaTerminaElNivel()
    {
        Escena.Nueva();
        // With pack 1 from Estado and a stored best of 2, finishing level 3 should raise
        // levelMaxP1 to 3.
        PlayerPrefs.SetInt("levelMaxP1", 2);
        GameObject cubeta = NivelConCubeta(3, 1, out GameObject completo);
        Host.Frames(2);
        // Two frames after setup the controller is checking fountains, and LevelComplete is still
        // hidden.
        Assert.True(ControladorJuego.chequearFuentes);
        Assert.False(completo.activeSelf);

        // Water on a basin when one fountain is required fills the only needed fountain. This
        // shows LevelComplete, freezes the pieces and stops the level.
        Agua(cubeta.transform.position);
        Host.Frames(3);

        Assert.Equal(1, ControladorJuego.numFuentes);
        Assert.True(completo.activeSelf);
        Assert.False(ControladorJuego.piezasMovibles);
        Assert.True(ControladorJuego.stopLevel);
        Assert.Equal(3, PlayerPrefs.GetInt("levelMaxP1"));
        Assert.Empty(Host.errors);
    }

    /// <summary>
    /// The statics outlive the scene: a new level starts its counts afresh, and it ends only when the
    /// filled fountains reach the level's count.
    /// </summary>
    [Fact]
    public void UnNivelNuevoCuentaDeCeroYPideTodasSusFuentes()
    {
        Escena.Nueva();
        GameObject cubeta = NivelConCubeta(3, 2, out GameObject completo);
        // Stale values left over from a finished level. The controller's first frames must put
        // them back to 0 and false.
        ControladorJuego.numFuentes = 5;
        ControladorJuego.stopLevel = true;
        Host.Frames(2);
        Assert.Equal(0, ControladorJuego.numFuentes);
        Assert.False(ControladorJuego.stopLevel);

        GameObject agua = Agua(cubeta.transform.position);
        Host.Frames(3);

        Assert.Equal(1, ControladorJuego.numFuentes);
        Assert.False(completo.activeSelf);
        Assert.True(ControladorJuego.piezasMovibles);

        // The basin's AguasControlB sits on the piece's root: losing the water frees it without errors.
        agua.transform.position = new Vector3(0f, 500f, 0f);
        Host.Frames(3);
        Assert.Equal(0, ControladorJuego.numFuentes);
        Assert.Equal(0, cubeta.GetComponent<AguasControlB>().hayOrigen);
        Assert.Empty(Host.errors);
    }

    // ---- the level screen's buttons, and the start ----

    [Fact]
    public void ElBotonDeSonidoCallaLaFuenteYLaSiguienteCubetaQueSeLlena()
    {
        Escena.Nueva();
        GameObject cubeta = NivelConCubeta(3, 2, out _);
        // sonidoFuen 1 means the fountain sound is on, so filling the basin starts
        // Sound_0_SonidoFuente.
        UIManagerScript.sonidoFuen = 1;
        UIManagerScript nivel = new GameObject("UIManager").AddComponent<UIManagerScript>();
        Host.Frame();
        AudioSource fuente = GameObject.Find("Sound_0_SonidoFuente").GetComponent<AudioSource>();
        GameObject agua = Agua(cubeta.transform.position);
        Host.Frames(3);
        Assert.True(fuente.isPlaying);

        // The first press switches the sound off and stops it. The water then leaves and refills
        // the basin, which counts the fountain again but plays nothing. A second press sets
        // sonidoFuen back to 1.
        nivel.botonSonidoDown();
        Assert.Equal(0, UIManagerScript.sonidoFuen);
        Assert.False(fuente.isPlaying);
        agua.transform.position = new Vector3(0f, 500f, 0f);
        Host.Frames(3);
        agua.transform.position = cubeta.transform.position;
        Host.Frames(3);
        Assert.Equal(1, ControladorJuego.numFuentes);
        Assert.False(fuente.isPlaying);

        nivel.botonSonidoDown();
        Assert.Equal(1, UIManagerScript.sonidoFuen);
        Assert.Empty(Host.errors);
    }

    /// <summary>The solution box's OK spends one of the player's three solutions and loads the level again as its solution; with none left nothing loads.</summary>
    [Fact]
    public void LaSolucionGastaUnaDeLasTresYCargaLaSolucion()
    {
        Escena.Nueva();
        Estado(1);
        UIManagerScript nivel = null;
        // Each scene load runs this callback, which rebuilds the level's objects. nivel therefore
        // points at a new UIManagerScript after every reload.
        Host.sceneLoaded = escena =>
        {
            Sonidos();
            Cargador(PrefabFijo("Bloque1"), PrefabBloque8(PrefabAguaControl()), PrefabCubeta());
            nivel = new GameObject("UIManager").AddComponent<UIManagerScript>();
        };
        SceneManager.LoadScene("Levely5");
        Host.Frame();
        Assert.Equal(0f, Pieza("Bloque8").transform.position.z);

        // Each press reloads the level as its solution, with Bloque8 at z 40, and lowers
        // NumSoluciones: 2, then 1, then 0.
        for (int quedan = 2; quedan >= 0; quedan--)
        {
            nivel.botonSolucionDown();
            Host.Frame();
            Assert.Equal(40f, Pieza("Bloque8").transform.position.z);
            Assert.Equal(quedan, PlayerPrefs.GetInt("NumSoluciones"));
        }
        // With none left, the fourth press loads nothing. nivel stays the same object and
        // var_solucion stays 0.
        UIManagerScript ultimo = nivel;
        nivel.botonSolucionDown();
        Host.Frame();
        Assert.Same(ultimo, nivel);
        Assert.Equal(0, UIManagerSelScript.var_solucion);
        Assert.Empty(Host.errors);
    }

    /// <summary>The start: level 1 chosen on the level select screen, its block dragged between the fountain and the basin.</summary>
    [Fact]
    public void ElEjemploTerminaElNivelUno()
    {
        Escena.Nueva();
        Estado(0);
        // Program.Main plays the example from the level select screen to the filled basin.
        // Afterwards level 1 is complete, with its best level stored in pack 1.
        Program.Main();
        Assert.Equal(1, ControladorJuego.nivelActual);
        Assert.Equal(1, ControladorJuego.numFuentes);
        Assert.True(ControladorJuego.stopLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("levelMaxP1"));
        Assert.Empty(Host.errors);
    }

    // ---- dress the pieces ----

    [Fact]
    public void UnaPiezaFijaSeVisteYSoloSusLadosAbiertosTomanAgua()
    {
        Escena.Nueva();
        Estado(1);
        GameObject prefab = PrefabBloque8(PrefabAguaControl());
        // activarFuente is cleared on the prefab, and the clone's inlet on side 1 is expected to
        // read false.
        prefab.GetComponent<ControlPieza>().activarFuente = false;
        GameObject pieza = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        pieza.GetComponent<ControlPieza>().esPiezaFija = true;
        ControlPieza control = pieza.GetComponent<ControlPieza>();
        Host.Frame();

        Assert.Same(control.materialFijo, control.objeto.GetComponent<Renderer>().material);
        // Outside the designer a fixed piece moves to layer 0, off the bloque layer, so it can no
        // longer be picked.
        Assert.Equal(0, control.objeto.layer);
        Transform agua = pieza.transform.Find("AguaControl(Clone)");
        FuenteTest3 lado1 = agua.Find("Entrada1").GetComponent<FuenteTest3>();
        FuenteTest3 lado3 = agua.Find("Entrada3").GetComponent<FuenteTest3>();
        Assert.True(lado1.gameObject.activeSelf);
        Assert.True(lado3.gameObject.activeSelf);
        Assert.False(agua.Find("Entrada2").gameObject.activeSelf);
        Assert.False(agua.Find("Entrada4").gameObject.activeSelf);
        Assert.Equal(1, lado1.dirPlanoCentro);
        Assert.Equal(5, lado3.dirPlanoCentro);
        Assert.False(lado1.activarFuente);

        // Water at the inactive Entrada2 leaves hayOrigen at 0. Water at the active Entrada1
        // triggers it and sets hayOrigen to 1.
        Agua(agua.Find("Entrada2").position);
        Host.Frames(2);
        Assert.Equal(0, agua.GetComponent<AguasControl3>().hayOrigen);
        Agua(lado1.transform.position);
        Host.Frames(2);
        Assert.True(lado1.triggered);
        Assert.Equal(1, agua.GetComponent<AguasControl3>().hayOrigen);
        Assert.Empty(Host.errors);
    }

    /// <summary>A movable piece takes its texture and stays clickable; in the designer a fixed piece keeps its layer too.</summary>
    [Fact]
    public void UnaPiezaMovilOEnElDisenadorConservaSuCapa()
    {
        Escena.Nueva();
        Estado(1);
        GameObject prefab = PrefabBloque8(PrefabAguaControl());
        GameObject movil = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        movil.GetComponent<ControlPieza>().esTextura2 = true;
        Host.Frame();
        ControlPieza control = movil.GetComponent<ControlPieza>();
        Assert.Same(control.materialTextura2, control.objeto.GetComponent<Renderer>().material);
        Assert.Equal(LayerMask.NameToLayer("bloque"), control.objeto.layer);

        // var_design 1 stands for the designer. There, a fixed piece keeps the bloque layer
        // instead of moving to layer 0.
        UIManagerSelScript.var_design = 1;
        GameObject fija = Object.Instantiate(prefab, new Vector3(20f, 0f, 0f), Quaternion.identity);
        fija.GetComponent<ControlPieza>().esPiezaFija = true;
        Host.Frame();
        Assert.Equal(LayerMask.NameToLayer("bloque"), fija.GetComponent<ControlPieza>().objeto.layer);
    }

    [Fact]
    public void UnBloqueFijoConPlantasLasLlevaEnSusCuatroLados()
    {
        Escena.Nueva();
        Estado(1);
        GameObject bloque = Object.Instantiate(PrefabFijo("BloqueFijo"), new Vector3(0f, 3.95f, 0f), Quaternion.identity);
        ControlFijo control = bloque.GetComponent<ControlFijo>();
        control.esPiezaFija = true;
        // esTextura4 on a fixed block is expected to add four Plantas4 children, one per side, and
        // one Plantas5 child.
        control.esTextura4 = true;
        Host.Frame();

        Assert.Same(control.materialFijo, control.objeto.GetComponent<Renderer>().material);
        Assert.Equal(0, control.objeto.layer);
        int lados = 0, arriba = 0;
        foreach (Transform hijo in bloque.transform)
        {
            if (hijo.name.StartsWith("Plantas4")) lados++;
            if (hijo.name.StartsWith("Plantas5")) arriba++;
        }
        Assert.Equal(4, lados);
        Assert.Equal(1, arriba);
        Assert.Empty(Host.errors);
    }

    // ---- level labels ----

    [Fact]
    public void LasEtiquetasDicenElPaqueteYElNivelDentroDeEl()
    {
        Escena.Nueva();
        // nivelActual 163 in pack 4 is expected to read as level 13, both in the labels and in the
        // pack name.
        Estado(163);
        UIManagerSelScript0.parte = 4;
        GameObject lienzo = new GameObject("Canvas");
        Leveltexto nivel = lienzo.AddComponent<Leveltexto>();
        labelParte etiqueta = lienzo.AddComponent<labelParte>();
        Text[] textos = new Text[22];
        // 22 Text children: five for the front, profiles and shadow, eleven numbered level texts,
        // and six pack labels.
        for (int i = 0; i < textos.Length; i++) textos[i] = Hijo(lienzo, "Texto" + i, Vector3.zero).AddComponent<Text>();
        nivel.textoFront = textos[0]; nivel.textoPerfil1 = textos[1]; nivel.textoPerfil2 = textos[2];
        nivel.textoPerfil3 = textos[3]; nivel.textoSombra = textos[4];
        nivel.texto1 = textos[5]; nivel.texto2 = textos[6]; nivel.texto3 = textos[7]; nivel.texto4 = textos[8];
        nivel.texto5 = textos[9]; nivel.texto6 = textos[10]; nivel.texto7 = textos[11]; nivel.texto8 = textos[12];
        nivel.texto9 = textos[13]; nivel.texto10 = textos[14]; nivel.texto11 = textos[15];
        etiqueta.label1 = textos[16]; etiqueta.label2 = textos[17]; etiqueta.label3 = textos[18];
        etiqueta.label4 = textos[19]; etiqueta.label5 = textos[20]; etiqueta.label6 = textos[21];

        Host.Frame();

        // The first five texts carry the pack name with the level. The eleven numbered texts carry
        // only the level. The six labels carry only the pack name.
        for (int i = 0; i < 5; i++) Assert.Equal("GENIUS  LEVEL 13", textos[i].text);
        for (int i = 5; i < 16; i++) Assert.Equal("LEVEL 13", textos[i].text);
        for (int i = 16; i < 22; i++) Assert.Equal("天才", textos[i].text);
    }
}
