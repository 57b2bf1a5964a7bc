using System;
using System.Reflection;
using UnityEngine;
using UnityStandIn;

/// <summary>
/// The start: plays Unity's part for level 1. It builds the level select screen and, when the level
/// is chosen there, the level scene with the game's own classes and blank placeholder art; the level
/// file places the pieces. It drags the movable block with the mouse so that the fountain's water
/// runs through it into the basin, and prints what the scripts did.
/// </summary>
public static class Program
{
    static ControladorJuego controlador;

    public static void Main()
    {
        // Run from the repository's folder: Resources.Load reads its Assets/Resources.
        Host.Reset();
        Host.sceneLoaded = escena => { if (escena == "Levely5") EscenaNivel(); };

        // The level select screen (SelLevel1): its menu music manager and manager; level 1 of pack 1 is chosen.
        GameObject musica = new GameObject("AudioManager0");
        musica.SetActive(false);
        musica.AddComponent<AudioManager0>().sounds = new[] { new Sound { name = "Click" } };
        musica.SetActive(true);
        UIManagerSelScript seleccion = new GameObject("UIManager").AddComponent<UIManagerSelScript>();
        Host.Frame();
        seleccion.botonLevelDown(1);

        Host.Frames(2);
        Console.WriteLine("Level " + ControladorJuego.nivelActual + " loaded in " + Application.loadedLevelName + ", basins to fill: " + ControladorJuego.requiredFuentes);
        foreach (GameObject pieza in GameObject.FindGameObjectsWithTag("Pieza"))
            Console.WriteLine("  " + pieza.name + " at " + pieza.transform.position + Fija(pieza));

        // Drag the movable block from its cell to the cell (20, 40), between the fountain and the basin, and let go.
        Transform bloque = Buscar("Bloque8");
        Host.mousePosition = Pantalla(bloque.position);
        Host.SetMouseButton(0, true);
        Host.Frame();
        Console.WriteLine("Pressed on " + bloque.name + ": moving " + MoveBloque.MoviendoBloque);
        Host.mousePosition = Pantalla(new Vector3(20f, 0f, 40f));
        Host.Frames(150);
        Console.WriteLine("Dragged: block at " + bloque.position);
        Host.SetMouseButton(0, false);
        Host.Frames(60);
        Console.WriteLine("Released: block at " + bloque.position + ", moving " + MoveBloque.MoviendoBloque
            + ", SoundBlock playing " + GameObject.Find("Sound_0_SoundBlock").GetComponent<AudioSource>().isPlaying);
        Console.WriteLine("Fountains filled " + ControladorJuego.numFuentes + " of " + ControladorJuego.requiredFuentes
            + ", level complete shown " + controlador.levelComplete.activeSelf + ", levelMaxP1 " + PlayerPrefs.GetInt("levelMaxP1"));
        Console.WriteLine("Script errors: " + Host.errors.Count);
    }

    /// <summary>The level scene (Levely5): the board, the camera, the level's audio manager, its controller and the level loader.</summary>
    static void EscenaNivel()
    {
        // The board: 5 x 5 cells 20 wide tagged Map; a block lands 4.2 above a cell, at the pieces' 3.95.
        for (int x = 0; x <= 80; x += 20)
            for (int z = 0; z <= 80; z += 20)
                Caja("Celda", new Vector3(x, -0.25f, z), new Vector3(20f, 1f, 20f), 0).tag = "Map";
        GameObject camara = new GameObject("Main Camera");
        camara.tag = "MainCamera";
        camara.transform.position = new Vector3(40f, 150f, 40f);
        camara.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        camara.AddComponent<Camera>();

        GameObject audio = new GameObject("AudioManager");
        audio.SetActive(false);
        audio.AddComponent<AudioManager>().sounds = new[] { new Sound2 { name2 = "SoundBlock" }, new Sound2 { name2 = "SonidoFuente" } };
        audio.SetActive(true);

        controlador = new GameObject("ControladorJuego").AddComponent<ControladorJuego>();
        controlador.levelComplete = new GameObject("LevelComplete");
        controlador.levelComplete.SetActive(false);
        controlador.levelComplete.AddComponent<LevelComplete>();

        // The level's pieces as the level scene's prefabs hold them (prefab assets, out of the scene).
        SaveLoadManagerDesign cargador = new GameObject("SaveLoadManager").AddComponent<SaveLoadManagerDesign>();
        cargador.prefabPiezas = new[] { Bloque1(), Bloque8(), CubFuenteGB1() };
    }

    static GameObject Caja(string nombre, Vector3 posicion, Vector3 tamano, int capa)
    {
        GameObject caja = new GameObject(nombre);
        caja.transform.position = posicion;
        caja.layer = capa;
        caja.AddComponent<BoxCollider>().size = tamano;
        return caja;
    }

    static GameObject Prefab(string nombre)
    {
        GameObject prefab = Host.MakePrefab(new GameObject(nombre));
        prefab.tag = "Pieza";
        GameObject cubo = new GameObject("cubo");
        cubo.transform.parent = prefab.transform;
        cubo.AddComponent<Renderer>();
        cubo.AddComponent<BoxCollider>().size = new Vector3(18f, 8f, 18f);
        cubo.layer = LayerMask.NameToLayer("bloque");
        return prefab;
    }

    /// <summary>A fountain block: a fixed block with the water of colour 1 (layer Objeto, tag color1) on its side towards x.</summary>
    static GameObject Bloque1()
    {
        GameObject prefab = Prefab("Bloque1");
        ControlFijo control = prefab.AddComponent<ControlFijo>();
        control.objeto = prefab.transform.Find("cubo").gameObject;
        control.materialFijo = new Material();
        GameObject agua = Parte(prefab, "agua", new Vector3(10f, 0f, 0f));
        agua.tag = "color1";
        agua.layer = LayerMask.NameToLayer("Objeto");
        agua.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        return prefab;
    }

    /// <summary>
    /// A movable straight piece open on sides 1 and 3, with MoveBloque and its water control: the
    /// inlets, and the water's parts (planes, outlet spheres, cascades), as children of the control,
    /// which ControlPieza makes at a tenth of the piece's scale. The water entering on one side leaves
    /// by the sphere of the other, on layer Objeto.
    /// </summary>
    static GameObject Bloque8()
    {
        GameObject agua = Host.MakePrefab(new GameObject("AguaControl"));
        agua.AddComponent<AguasControl3>();
        agua.AddComponent<AguaControl>();
        foreach (string plano in new[] { "plano1", "plano2", "plano3", "plano4", "planoCentro", "planoCentro1" })
        {
            GameObject superficie = Parte(agua, plano, Vector3.zero, false);
            superficie.AddComponent<scrollTest1>().rend = superficie.AddComponent<Renderer>();
        }
        for (int lado = 1; lado <= 4; lado++)
        {
            Parte(agua, "planoCas" + lado, Vector3.zero, false);
            Parte(agua, "esferaCascada" + lado, Vector3.zero, false);
            GameObject cascada = Parte(agua, "Cascada" + lado, Vector3.zero, false);
            foreach (string parte in new[] { "esferaSalida", "esferaFiltrante", "plano", "planoCurvo", "planoFin" })
                Parte(cascada, parte, Vector3.zero, false).AddComponent<Renderer>();
            CascadaTest caida = cascada.AddComponent<CascadaTest>();
            Rellenar(caida, cascada);
            typeof(CascadaTest).GetField("cascada" + lado).SetValue(caida, true);
        }
        Vector3[] lados = { new Vector3(-1f, 0f, 0f), new Vector3(0f, 0f, 1f), new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, -1f) };
        for (int lado = 1; lado <= 4; lado++)
        {
            GameObject esfera = Parte(agua, "esfera" + lado, 130f * lados[lado - 1], false);
            esfera.AddComponent<SphereCollider>().radius = 10f;
            esfera.layer = LayerMask.NameToLayer("Objeto");
        }
        for (int origen = 1; origen <= 4; origen++)
        {
            GameObject entrada = Parte(agua, "Entrada" + origen, 90f * lados[origen - 1]);
            BoxCollider caja = entrada.AddComponent<BoxCollider>();
            caja.size = new Vector3(20f, 20f, 20f);
            caja.isTrigger = true;
            FuenteTest3 fuente = entrada.AddComponent<FuenteTest3>();
            fuente.origen = origen;
            fuente.Aguas = agua;
            Rellenar(fuente, agua);
            typeof(FuenteTest3).GetField("esf" + ((origen + 1) % 4 + 1)).SetValue(fuente, true);
        }

        GameObject prefab = Prefab("Bloque8");
        ControlPieza control = prefab.AddComponent<ControlPieza>();
        control.objeto = prefab.transform.Find("cubo").gameObject;
        control.prefabAguaControl = agua;
        control.origen1 = true;
        control.origen3 = true;
        control.dirCentro1 = 1;
        control.dirCentro3 = 5;
        control.materialFijo = new Material();

        MoveBloque mover = prefab.AddComponent<MoveBloque>();
        mover.planoGuia = new GameObject("planoGuia");
        mover.planoGuia.SetActive(false);
        mover.planoGuia1 = new GameObject("planoGuia1");
        mover.esferaGuia = new GameObject("esferaGuia");
        mover.esferita = new GameObject("esferita");
        mover.mascara = 1 << LayerMask.NameToLayer("bloque");
        mover.mascaraSuelo = 1 << LayerMask.NameToLayer("bloque");
        mover.mascaraSuelo1 = 1 << LayerMask.NameToLayer("Suelo1");
        mover.mascaraBloque = 1 << LayerMask.NameToLayer("bloque");
        mover.distancia = 8f;
        mover.subeRayo = 4.2f;
        mover.arribay = 8f;
        mover.sphereRadius = 2f;
        mover.factorDiferencia = 0.3f;
        mover.factorDiferencia1 = 0.05f;
        return prefab;
    }

    /// <summary>The basin of colour 1 (FuenteCubetaB with its AguasControlB): its trigger takes the water.</summary>
    static GameObject CubFuenteGB1()
    {
        GameObject prefab = Prefab("CubFuenteGB1");
        BoxCollider caja = prefab.AddComponent<BoxCollider>();
        caja.size = new Vector3(18f, 8f, 18f);
        caja.isTrigger = true;
        prefab.AddComponent<AguasControlB>();
        FuenteCubetaB cubeta = prefab.AddComponent<FuenteCubetaB>();
        cubeta.Aguas = prefab;
        cubeta.colorCubeta = 1;
        Rellenar(cubeta, prefab);
        return prefab;
    }

    static GameObject Parte(GameObject padre, string nombre, Vector3 local, bool activa = true)
    {
        GameObject parte = new GameObject(nombre);
        parte.transform.parent = padre.transform;
        parte.transform.localPosition = local;
        parte.SetActive(activa);
        return parte;
    }

    /// <summary>As the Inspector holds them: each prefab field a blank prefab, each other object field the part of its name.</summary>
    static void Rellenar(MonoBehaviour script, GameObject partes)
    {
        foreach (FieldInfo campo in script.GetType().GetFields())
            if (campo.FieldType == typeof(GameObject) && campo.GetValue(script) == null)
                campo.SetValue(script, campo.Name.StartsWith("prefab") ? Host.MakePrefab(new GameObject(campo.Name)) : partes.transform.Find(campo.Name)?.gameObject);
    }

    static string Fija(GameObject pieza)
    {
        ControlFijo fijo = pieza.GetComponent<ControlFijo>();
        ControlPieza movil = pieza.GetComponent<ControlPieza>();
        if ((fijo != null && fijo.esPiezaFija) || (movil != null && movil.esPiezaFija)) return ", fixed";
        return "";
    }

    static Transform Buscar(string nombre)
    {
        foreach (GameObject pieza in GameObject.FindGameObjectsWithTag("Pieza"))
            if (pieza.name.Contains(nombre)) return pieza.transform;
        return null;
    }

    /// <summary>Where a board point shows on the screen of the camera 150 above the board's middle.</summary>
    static Vector3 Pantalla(Vector3 punto)
    {
        float pixelesPorUnidad = (Host.screenHeight / 2f) / ((150f - punto.y) * (float)Math.Tan(Math.PI / 6));
        return new Vector3(Host.screenWidth / 2f + (punto.x - 40f) * pixelesPorUnidad, Host.screenHeight / 2f + (punto.z - 40f) * pixelesPorUnidad, 0f);
    }
}
