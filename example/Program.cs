using System;
using UnityEngine;
using UnityStandIn;

/// <summary>
/// The start: plays Unity's part for level 1. It builds the level scene with the game's own classes
/// and blank placeholder art, loads the shipped level, drags the movable block with the mouse and
/// prints what the scripts did.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Run from the repository's folder: Resources.Load reads its Assets/Resources.
        Host.Reset();
        ControladorJuego.nivelActual = 1;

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

        ControladorJuego controlador = new GameObject("ControladorJuego").AddComponent<ControladorJuego>();
        controlador.levelComplete = new GameObject("LevelComplete");
        controlador.levelComplete.SetActive(false);
        controlador.levelComplete.AddComponent<LevelComplete>();

        // The level's pieces as the designer's prefabs hold them (prefab assets, out of the scene).
        SaveLoadManagerDesign cargador = new GameObject("SaveLoadManager").AddComponent<SaveLoadManagerDesign>();
        cargador.prefabPiezas = new[] { BloqueFijo(), Bloque8(), CubFuenteGB1() };

        Host.Frames(2);
        Console.WriteLine("Level " + ControladorJuego.nivelActual + " loaded, basins to fill: " + ControladorJuego.requiredFuentes);
        foreach (GameObject pieza in GameObject.FindGameObjectsWithTag("Pieza"))
            Console.WriteLine("  " + pieza.name + " at " + pieza.transform.position + Fija(pieza));

        // Drag the movable block from its cell to the cell (20, 40) and let go.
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
        Console.WriteLine("Fountains counted " + ControladorJuego.chequearFuentes + ": " + ControladorJuego.numFuentes + " of " + ControladorJuego.requiredFuentes
            + ", level complete shown " + controlador.levelComplete.activeSelf);
        Console.WriteLine("Script errors: " + Host.errors.Count);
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

    static GameObject BloqueFijo()
    {
        GameObject prefab = Prefab("BloqueFijo");
        ControlFijo control = prefab.AddComponent<ControlFijo>();
        control.objeto = prefab.transform.Find("cubo").gameObject;
        control.materialFijo = new Material();
        return prefab;
    }

    /// <summary>A movable straight piece open on sides 1 and 3, with its water control and MoveBloque.</summary>
    static GameObject Bloque8()
    {
        GameObject agua = Host.MakePrefab(new GameObject("AguaControl"));
        agua.AddComponent<AguasControl3>();
        agua.AddComponent<AguaControl>();
        for (int origen = 1; origen <= 4; origen++)
        {
            GameObject entrada = new GameObject("Entrada" + origen);
            entrada.transform.parent = agua.transform;
            FuenteTest3 fuente = entrada.AddComponent<FuenteTest3>();
            fuente.origen = origen;
            fuente.Aguas = agua;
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

    /// <summary>The basin of colour 1 (FuenteCubetaB with its AguasControlB).</summary>
    static GameObject CubFuenteGB1()
    {
        GameObject prefab = Prefab("CubFuenteGB1");
        prefab.AddComponent<AguasControlB>();
        FuenteCubetaB cubeta = prefab.AddComponent<FuenteCubetaB>();
        cubeta.Aguas = prefab;
        cubeta.colorCubeta = 1;
        return prefab;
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
