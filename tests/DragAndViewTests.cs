using System;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// Level play: drag a block (MoveBloque) and turn the board view (UIManagerScript's turn buttons,
/// RotateCamera, RotateCamera1, RotateCamera3, RotateCamera5, SwipeHandler2, SwipeHandler3).
/// </summary>
public class DragAndViewTests
{
    // The board of a level: 5 x 5 cells 20 wide tagged "Map" at y 0, seen from a camera 150 above its middle.
    const float AlturaCamara = 150f;
    /// <summary>
    /// The cell centres run from 0 to 80 in steps of 20 on x and z, so the middle cell sits at (40,
    /// 0, 40).
    /// </summary>
    static readonly Vector3 CentroTablero = new Vector3(40f, 0f, 40f);

    /// <summary>
    /// These statics outlive Escena.Nueva, so a flag left set by one test would change the next.
    /// AudioManager.instance is cleared too, so no manager from an earlier scene is left behind.
    /// </summary>
    static void ReiniciarEstaticos()
    {
        ControladorJuego.piezasMovibles = false;
        MoveBloque.MoviendoBloque = false;
        MoveBloque.objetoCambiado = false;
        MoveBloque.parada = false;
        UIManagerScript.giroDerecha = false;
        UIManagerScript.giroIzda = false;
        AudioManager.instance = null;
    }

    /// <summary>
    /// Gives a named object a BoxCollider of the given size on the given layer, optionally
    /// parented. Callers set the tag on the object it returns.
    /// </summary>
    static GameObject Caja(string nombre, Vector3 posicion, Vector3 tamano, int capa, Transform padre = null)
    {
        GameObject objeto = new GameObject(nombre);
        objeto.transform.position = posicion;
        if (padre != null)
        {
            objeto.transform.parent = padre;
        }
        objeto.layer = capa;
        objeto.AddComponent<BoxCollider>().size = tamano;
        return objeto;
    }

    /// <summary>
    /// Pitch 90 points the camera straight down at the board, with +x to the right of the screen
    /// and +z toward the top. The MainCamera tag is what Camera.main looks up.
    /// </summary>
    static GameObject Camara(Vector3 posicion, Transform padre = null)
    {
        GameObject camara = new GameObject("Main Camera");
        camara.tag = "MainCamera";
        camara.transform.position = posicion;
        camara.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        if (padre != null)
        {
            camara.transform.parent = padre;
        }
        camara.AddComponent<Camera>();
        return camara;
    }

    /// <summary>Where a point of the board (or just above it) shows on the screen of the camera above the middle.</summary>
    static Vector3 Pantalla(Vector3 punto)
    {
        // Half the screen height spans (depth × tan 30°) world units, which is a 60° vertical
        // field of view. For a point at y 0.5 the depth is 149.5, so half the screen covers about
        // 86.3 units. The pixel offset from the screen centre is then the point's offset from
        // CentroTablero times this factor.
        float pixelesPorUnidad = (Host.screenHeight / 2f) / ((AlturaCamara - punto.y) * (float)Math.Tan(Math.PI / 6));
        return new Vector3(Host.screenWidth / 2f + (punto.x - CentroTablero.x) * pixelesPorUnidad,
            Host.screenHeight / 2f + (punto.z - CentroTablero.z) * pixelesPorUnidad, 0f);
    }

    /// <summary>A level scene for dragging: board, camera, AudioManager with SoundBlock, a block at cell (0, 0) and MoveBloque.</summary>
    static MoveBloque EscenaDeArrastre(out Transform bloque, out GameObject esferas)
    {
        // x and z each take 0, 20, 40, 60 and 80, which gives 25 cells 20 wide tagged Map: the 5 ×
        // 5 board the camera is centred on.
        for (int x = 0; x <= 80; x += 20)
        {
            for (int z = 0; z <= 80; z += 20)
            {
                Caja("Celda", new Vector3(x, 0f, z), new Vector3(20f, 1f, 20f), 0).tag = "Map";
            }
        }
        Camara(CentroTablero + Vector3.up * AlturaCamara);

        // The manager is inactive while its sounds array is filled, so it has the array when it
        // wakes on SetActive(true). Its only sound is the one the drag test expects to hear on
        // landing.
        GameObject audio = new GameObject("AudioManager");
        audio.SetActive(false);
        audio.AddComponent<AudioManager>().sounds = new[] { new Sound2 { name2 = "SoundBlock" } };
        audio.SetActive(true);

        bloque = new GameObject("Bloque").transform;
        // The block rests 4.2 above the board. This matches subeRayo and the height the tests
        // expect after a landing.
        bloque.position = new Vector3(0f, 4.2f, 0f);
        // The cube carries the collider on the bloque layer, which is the layer in mascara, so a
        // press over cell (0, 0) can hit it.
        GameObject cubo = Caja("Cubo", bloque.position, new Vector3(18f, 8f, 18f), LayerMask.NameToLayer("bloque"), bloque);
        // esferas hangs under the cube. The drag test expects it hidden while the block is carried
        // and shown again after landing.
        esferas = new GameObject("esferas");
        esferas.transform.parent = cubo.transform;

        MoveBloque mover = new GameObject("MoveBloque").AddComponent<MoveBloque>();
        mover.planoGuia = new GameObject("planoGuia");
        mover.planoGuia.SetActive(false);
        mover.planoGuia1 = new GameObject("planoGuia1");
        mover.esferaGuia = new GameObject("esferaGuia");
        mover.esferita = new GameObject("esferita");
        // Each mask is a single-bit layer mask built from a layer index. Only mascaraSuelo1
        // selects Suelo1; the others select bloque.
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
        mover.minX2 = 0f;
        mover.minZ2 = 0f;
        // One frame lets the components start before any input arrives. After this frame the first
        // test expects piezasMovibles to be true again, although ReiniciarEstaticos cleared it.
        Host.Frame();
        return mover;
    }

    /// <summary>Presses on the block at cell (0, 0), moves the pointer to the middle of another cell and holds it there.</summary>
    static void ArrastrarHasta(Vector3 celda, int fotogramas = 150)
    {
        // The press lands on the screen point of cell (0, 0) at height 0.5, where the block sits.
        // The button is held down for one frame before the pointer moves.
        Host.mousePosition = Pantalla(new Vector3(0f, 0.5f, 0f));
        Host.SetMouseButton(0, true);
        Host.Frame();
        Host.mousePosition = Pantalla(celda + Vector3.up * 0.5f);
        // Holding the pointer still for many frames (150 by default) lets the block and guide
        // planes settle over the target cell before anything is checked.
        Host.Frames(fotogramas);
    }

    static void Soltar()
    {
        // Sixty frames after release leave time for the block to drop onto its cell.
        Host.SetMouseButton(0, false);
        Host.Frames(60);
    }

    static void Cerca(Vector3 esperado, Vector3 real, float margen = 0.5f)
    {
        // Compares two points by the distance between them, so small floating-point drift up to
        // the margin still passes.
        Assert.True((esperado - real).magnitude < margen, $"expected {esperado}, got {real}");
    }

    /// <summary>The yaw between -180 and 180.</summary>
    static float Guinada(Transform objeto)
    {
        // eulerAngles.y lies between 0 and 360. For example, 270 becomes -90 and 359.9 becomes
        // -0.1, so a yaw just under a full turn compares as almost 0.
        float y = objeto.eulerAngles.y;
        return y > 180f ? y - 360f : y;
    }

    /// <summary>
    /// Dragging the block to the middle cell lifts it to y 35 over the guide plane at (40, 0, 40).
    /// Letting go sets it at y 4.2 on that cell, restores the layer and spheres, and plays
    /// SoundBlock.
    /// </summary>
    [Fact]
    public void MoveBloque_LevantaArrastraYAsientaElBloqueEnElPlanoGuia()
    {
        Escena.Nueva();
        ReiniciarEstaticos();
        MoveBloque mover = EscenaDeArrastre(out Transform bloque, out GameObject esferas);
        Assert.True(ControladorJuego.piezasMovibles);

        ArrastrarHasta(new Vector3(40f, 0f, 40f));
        Assert.True(MoveBloque.MoviendoBloque);
        Assert.True(mover.planoGuia.activeSelf);
        Cerca(new Vector3(40f, 0f, 40f), mover.planoGuia.transform.position, 0.01f);
        Cerca(new Vector3(40f, 35f, 40f), bloque.position);
        Assert.False(esferas.activeSelf);

        Soltar();
        Assert.Equal(new Vector3(40f, 4.2f, 40f), bloque.position);
        Assert.False(MoveBloque.MoviendoBloque);
        Assert.False(mover.planoGuia.activeSelf);
        Assert.True(esferas.activeSelf);
        Assert.Equal(LayerMask.NameToLayer("bloque"), bloque.Find("Cubo").gameObject.layer);
        Assert.True(GameObject.Find("Sound_0_SoundBlock").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void MoveBloque_NadaSeMueveMientrasPiezasMovibleEsFalso()
    {
        Escena.Nueva();
        ReiniciarEstaticos();
        MoveBloque mover = EscenaDeArrastre(out Transform bloque, out GameObject esferas);
        // The flag is cleared only after the setup frame, which itself had set it to true.
        ControladorJuego.piezasMovibles = false;

        ArrastrarHasta(new Vector3(40f, 0f, 40f));
        Soltar();
        Assert.Equal(new Vector3(0f, 4.2f, 0f), bloque.position);
        Assert.False(MoveBloque.MoviendoBloque);
        Assert.False(mover.planoGuia.activeSelf);
        Assert.True(esferas.activeSelf);
    }

    /// <summary>
    /// The stack's centre is at y 20 and it is 40 high, so its top is at 40. A block carried over
    /// the cell next to it is held at y 45, 5 above the stack, and still lands at 4.2.
    /// </summary>
    [Fact]
    public void MoveBloque_SubeElBloqueAlPasarJuntoAUnaPila()
    {
        Escena.Nueva();
        ReiniciarEstaticos();
        EscenaDeArrastre(out Transform bloque, out _);
        // A stack 40 high on cell (40, 0) beside the landing cell (20, 0).
        Caja("Pila", new Vector3(40f, 20f, 0f), new Vector3(20f, 40f, 20f), LayerMask.NameToLayer("bloque"));

        ArrastrarHasta(new Vector3(20f, 0f, 0f));
        Cerca(new Vector3(20f, 45f, 0f), bloque.position);
        Soltar();
        Assert.Equal(new Vector3(20f, 4.2f, 0f), bloque.position);
    }

    [Fact]
    public void MoveBloque_NoAterrizaEnUnaCeldaSuelo1()
    {
        Escena.Nueva();
        ReiniciarEstaticos();
        MoveBloque mover = EscenaDeArrastre(out Transform bloque, out _);
        // A slightly taller cell on the Suelo1 layer, tagged Map, takes the place of board cell
        // (40, 40).
        Caja("CeldaSuelo1", new Vector3(40f, 0f, 40f), new Vector3(20f, 2f, 20f), LayerMask.NameToLayer("Suelo1")).tag = "Map";

        // The block is first brought to (20, 20), a normal cell. Then the pointer moves over the
        // Suelo1 cell, where planoGuia1 follows it, but letting go leaves the block on (20, 20).
        ArrastrarHasta(new Vector3(20f, 0f, 20f), 60);
        Host.mousePosition = Pantalla(new Vector3(40f, 1f, 40f));
        Host.Frames(60);
        Cerca(new Vector3(40f, 0f, 40f), mover.planoGuia1.transform.position, 0.01f);
        Soltar();
        Assert.Equal(new Vector3(20f, 4.2f, 20f), bloque.position);
    }

    /// <summary>
    /// The camera starts 100 south of the centre at height 100. A right turn brings it to (140,
    /// 100, 40), 100 east, with yaw 270. A left turn brings it back. Each turn clears its own
    /// UIManagerScript flag once it has finished.
    /// </summary>
    [Fact]
    public void RotateCamera_LosBotonesDeGiroGiranLaCamaraNoventaGradosAlrededorDelCentro()
    {
        Escena.Nueva();
        ReiniciarEstaticos();
        UIManagerScript ui = new GameObject("UIManager").AddComponent<UIManagerScript>();
        GameObject centro = new GameObject("Centro");
        centro.transform.position = CentroTablero;
        GameObject camara = new GameObject("Camara");
        camara.transform.position = new Vector3(40f, 100f, -60f);
        camara.AddComponent<RotateCamera>().centro = centro;
        Host.Frame();

        ui.RotacionDerecha();
        Host.Frames(300);
        Assert.False(UIManagerScript.giroDerecha);
        Cerca(new Vector3(140f, 100f, 40f), camara.transform.position);
        Assert.Equal(270f, camara.transform.eulerAngles.y, 0);

        ui.RotacionIzquierda();
        Host.Frames(300);
        Assert.False(UIManagerScript.giroIzda);
        Cerca(new Vector3(40f, 100f, -60f), camara.transform.position);
    }

    /// <summary>
    /// RotateCamera3 turns its own object rather than orbiting a camera. With speed 5, 100 frames
    /// are enough for a 90° turn either way, and the flag is cleared when the turn ends.
    /// </summary>
    [Fact]
    public void RotateCamera3_GiraElTableroNoventaGradosYBajaLaOrden()
    {
        Escena.Nueva();
        ReiniciarEstaticos();
        UIManagerScript ui = new GameObject("UIManager").AddComponent<UIManagerScript>();
        GameObject tablero = new GameObject("Tablero");
        tablero.AddComponent<RotateCamera3>().speed = 5f;
        Host.Frame();

        ui.RotacionDerecha();
        Host.Frames(100);
        Assert.False(UIManagerScript.giroDerecha);
        Assert.Equal(90f, tablero.transform.eulerAngles.y, 1);

        ui.RotacionIzquierda();
        Host.Frames(100);
        Assert.False(UIManagerScript.giroIzda);
        Assert.Equal(0f, Guinada(tablero.transform), 1);

        // A left turn asked for while a right turn is under way follows it.
        ui.RotacionDerecha();
        Host.Frames(5);
        ui.RotacionIzquierda();
        Host.Frames(200);
        Assert.False(UIManagerScript.giroDerecha || UIManagerScript.giroIzda);
        Assert.Equal(0f, Guinada(tablero.transform), 1);
    }

    /// <summary>
    /// No button is pressed: RotateCamera1 makes one 90° orbit by itself within 60 frames. The 30
    /// frames after that show it does not go on turning.
    /// </summary>
    [Fact]
    public void RotateCamera1_DaUnSoloGiroDeNoventaGrados()
    {
        Escena.Nueva();
        GameObject centro = new GameObject("Centro");
        centro.transform.position = CentroTablero;
        GameObject camara = new GameObject("Camara");
        camara.transform.position = new Vector3(40f, 100f, -60f);
        camara.AddComponent<RotateCamera1>().targetObject = centro;

        Host.Frames(60);
        Cerca(new Vector3(140f, 100f, 40f), camara.transform.position, 0.01f);
        Host.Frames(30);
        Cerca(new Vector3(140f, 100f, 40f), camara.transform.position, 0.01f);
        Assert.Equal(270f, camara.transform.eulerAngles.y, 1);
    }

    /// <summary>
    /// The frame settings are changed inside AddComponent, before any frame runs. After ten frames
    /// the component's angles still read 0 and 360 and its rotation has not moved from identity.
    /// </summary>
    [Fact]
    public void RotateCamera5_FijaLosAjustesDeFotogramasYNoGira()
    {
        Escena.Nueva();
        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = 30;
        RotateCamera5 giro = new GameObject("Camara").AddComponent<RotateCamera5>();
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(60, Application.targetFrameRate);

        Host.Frames(10);
        Assert.Equal(0f, giro.currentRotationAngle);
        Assert.Equal(360f, giro.wantedRotationAngle);
        Assert.Equal(Quaternion.identity, giro.transform.rotation);
    }

    /// <summary>A camera rig over the board's middle with the camera in it, and an entrada-layer collider under the board.</summary>
    static Transform SoporteDeCamara(bool tercero)
    {
        // The rig stands at the board's middle with the camera 150 above it as a child, so turning
        // the rig swings the camera around the centre.
        Transform soporte = new GameObject("EsferaCamera").transform;
        soporte.position = CentroTablero;
        Camara(CentroTablero + Vector3.up * AlturaCamara, soporte);
        // This flat 100 × 100 collider on the entrada layer covers the whole board. A test further
        // down expects a swipe at screen height 20, off this collider, to turn nothing.
        Caja("Entrada", CentroTablero, new Vector3(100f, 1f, 100f), LayerMask.NameToLayer("entrada"));
        GameObject giro = new GameObject("Giro");
        // tercero chooses SwipeHandler3 over SwipeHandler2. Both get the same rig, multiplier,
        // smoothing and the MoveOne flick type, so the theories can run against either.
        if (tercero)
        {
            SwipeHandler3 manejador = giro.AddComponent<SwipeHandler3>();
            manejador.EsferaCamera = soporte;
            manejador.multiplicador = 1f;
            manejador.smoothSpeed = 5f;
            manejador.flickType = SwipeHandler3.FlickType.MoveOne;
        }
        else
        {
            SwipeHandler2 manejador = giro.AddComponent<SwipeHandler2>();
            manejador.EsferaCamera = soporte;
            manejador.multiplicador = 1f;
            manejador.smoothSpeed = 5f;
            manejador.flickType = SwipeHandler2.FlickType.MoveOne;
        }
        Host.Frame();
        return soporte;
    }

    /// <summary>One finger: down at inicio, moved halfway, lifted at fin, one frame each, then 200 frames without touches.</summary>
    static void Deslizar(Vector2 inicio, Vector2 fin)
    {
        // The middle point is the average of the two ends. For example, (400, 500) to (700, 500)
        // passes through (550, 500).
        Vector2[] posiciones = { inicio, new Vector2((inicio.x + fin.x) / 2f, (inicio.y + fin.y) / 2f), fin };
        Tocar(new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended }, posiciones);
    }

    /// <summary>One finger through these phases at these positions, one frame each, then 200 frames without touches.</summary>
    static void Tocar(TouchPhase[] fases, Vector2[] posiciones)
    {
        for (int i = 0; i < fases.Length; i++)
        {
            // The list is cleared each frame, so there is exactly one touch (finger 0) per frame.
            // The pointer position is copied from it as well.
            Host.touches.Clear();
            Host.touches.Add(new Touch { fingerId = 0, phase = fases[i], position = posiciones[i] });
            Host.mousePosition = posiciones[i];
            Host.Frame();
        }
        Host.touches.Clear();
        // The 200 touch-free frames let the smoothed turn finish before any assertion.
        Host.Frames(200);
    }

    /// <summary>
    /// A swipe to the right that starts in the upper left of the screen turns the rig by +90°. The
    /// same swipe back to the left returns it to 0, and this holds for both handlers.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SwipeHandlers_UnDedoQueEmpiezaEnEntradaGiraElSoporteNoventaGrados(bool tercero)
    {
        Escena.Nueva();
        ReiniciarEstaticos();
        Transform soporte = SoporteDeCamara(tercero);

        // From the upper left quarter, right: a flick to the right.
        Deslizar(new Vector2(400f, 500f), new Vector2(700f, 500f));
        Assert.Equal(90f, soporte.eulerAngles.y, 1);
        Deslizar(new Vector2(400f, 500f), new Vector2(100f, 500f));
        Assert.Equal(0f, Guinada(soporte), 1);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SwipeHandlers_UnArrastreConPausaAlSoltarVuelveAlGiroDeAntes(bool tercero)
    {
        Escena.Nueva();
        ReiniciarEstaticos();
        Transform soporte = SoporteDeCamara(tercero);

        // The finger moves 400 to the right, stays still for one frame and is then lifted. That
        // ends as a drag rather than a flick, and the rig eases back to its earlier yaw of 0.
        Tocar(new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Moved, TouchPhase.Stationary, TouchPhase.Ended },
              new[] { new Vector2(400f, 500f), new Vector2(600f, 500f), new Vector2(800f, 500f), new Vector2(800f, 500f), new Vector2(800f, 500f) });
        Assert.Equal(0f, Guinada(soporte), 1);
    }

    /// <summary>
    /// The first case starts on the entrada collider but with a block being moved. The second
    /// starts at screen height 20, away from it. In neither case should the rig's yaw leave exactly
    /// 0.
    /// </summary>
    [Theory]
    [InlineData(true, 500f)]
    [InlineData(false, 20f)]
    public void SwipeHandler2_NoGiraMientrasSeMueveUnBloqueNiFueraDeEntrada(bool bloqueMoviendose, float alturaDelDedo)
    {
        Escena.Nueva();
        ReiniciarEstaticos();
        Transform soporte = SoporteDeCamara(false);
        MoveBloque.MoviendoBloque = bloqueMoviendose;

        Deslizar(new Vector2(400f, alturaDelDedo), new Vector2(700f, alturaDelDedo));
        Assert.Equal(0f, soporte.eulerAngles.y);
    }

    /// <summary>
    /// A diagonal swipe to the right and down, starting in the lower right quarter, moves the rig
    /// for a moment, but it settles back to 0.
    /// </summary>
    [Fact]
    public void SwipeHandler3_NoGiraConUnGolpeDiagonalQueSuCuadranteVeta()
    {
        Escena.Nueva();
        ReiniciarEstaticos();
        Transform soporte = SoporteDeCamara(true);

        // From the lower right quarter, right and down: the rig follows the finger, then eases back.
        Deslizar(new Vector2(600f, 300f), new Vector2(900f, 200f));
        Assert.Equal(0f, Guinada(soporte), 1);
    }
}
