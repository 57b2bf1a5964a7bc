/*
 * Exercises piece inlets and colour basins against a scene built in code: each test builds a piece
 * holding an Aguas controller, the shared planes, spheres and cascades, and trigger-box inlets
 * whose public fields are wired by reflection, then moves tagged objects in and out of the
 * triggers and steps frames. NuevaPieza creates the inactive piece, Entrada adds inlets and fills
 * their fields from the piece's parts, and only then is the root activated. The assertions then
 * read the controller's hayOrigen and hayColor, cloned prefabs under the inlets, sphere tags,
 * cascade colours, and the static fountain counters and fountain sound. The counters are static,
 * so Contadores resets them at the start of each test that checks them.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// Piece inlets (FuenteTest1 + AguasControl, FuenteTest3 + AguasControl3) and colour basins
/// (FuenteCubetaB, FuenteCubetaC + AguasControlB): a piece holds its Aguas controller, the inlets with
/// their triggers and the shared planes, spheres and cascades; coloured objects are moved in and out.
/// </summary>
public class WaterInletTests
{
    /// <summary>
    /// Each inlet's "espera" field gets this value, and Esperar turns the same value into a frame
    /// count, so the fill delay and the test's wait stay in step.
    /// </summary>
    const float Espera = 0.5f;

    /// <summary>What a piece holds, by the inspector names the inlet scripts use.</summary>
    class Pieza
    {
        public GameObject raiz;
        /// <summary>
        /// Keys are the inspector field names the inlet scripts use: Rellenar assigns a script's
        /// GameObject field only when its name is a key here.
        /// </summary>
        public Dictionary<string, GameObject> partes = new Dictionary<string, GameObject>();
        /// <summary>
        /// The Dictionary indexer throws KeyNotFoundException for a name the piece never
        /// registered.
        /// </summary>
        public GameObject this[string nombre] => partes[nombre];
    }

    static GameObject Hijo(GameObject padre, string nombre, bool activo = true)
    {
        GameObject hijo = new GameObject(nombre);
        // The parent is set before SetActive, so a part created with activo false under the
        // inactive root stays switched off itself even once the root is activated.
        hijo.transform.parent = padre.transform;
        hijo.SetActive(activo);
        return hijo;
    }

    /// <summary>Every prefab field gets a blank prefab named after it, every material a blank one,
    /// every other object field the part of the same name.</summary>
    static void Rellenar(MonoBehaviour script, Dictionary<string, GameObject> partes)
    {
        // Type.GetFields() with no flags returns only public fields. Fields of any other type, and
        // GameObject fields with no matching key, are left as they were.
        foreach (FieldInfo campo in script.GetType().GetFields())
        {
            // Checked first, so every Material field gets its own new Material named after the
            // field, whatever the dictionary holds.
            if (campo.FieldType == typeof(Material))
            {
                campo.SetValue(script, new Material { name = campo.Name });
            }
            else if (campo.FieldType == typeof(GameObject) && campo.Name.StartsWith("prefab"))
            {
                // The "prefab" check comes before the dictionary lookup, so a field such as
                // prefabAgua2 always gets a fresh object named after it; Agua later looks for that
                // name plus "(Clone)" under the inlet.
                campo.SetValue(script, new GameObject(campo.Name));
            }
            else if (campo.FieldType == typeof(GameObject) && partes.TryGetValue(campo.Name, out GameObject parte))
            {
                campo.SetValue(script, parte);
            }
        }
    }

    /// <summary>A piece (inactive until Activar) with its Aguas controller (on a child, or on the root
    /// itself) and shared parts: planes with scrolling water, spheres, and a cascade with CascadaTest on each side.</summary>
    static Pieza NuevaPieza<TControl>(bool aguasEnLaRaiz = false) where TControl : MonoBehaviour
    {
        // The root stays inactive while parts and inlets are added; each test sets the inlet
        // fields it needs and activates the root only afterwards.
        Pieza pieza = new Pieza { raiz = new GameObject("Pieza") };
        pieza.raiz.SetActive(false);
        // With aguasEnLaRaiz the key "Aguas" maps to the root itself, so pieza["Aguas"] finds the
        // controller either way.
        GameObject aguas = aguasEnLaRaiz ? pieza.raiz : Hijo(pieza.raiz, "Aguas");
        aguas.AddComponent<TControl>();
        pieza.partes["Aguas"] = aguas;
        foreach (string nombre in new[] { "plano1", "plano2", "plano3", "plano4", "planoCentro", "planoCentro1", "planoNoEntra" })
        {
            GameObject plano = Hijo(pieza.raiz, nombre, false);
            // The scroller's rend is the plane's own Renderer, which is why the tests read
            // material from that Renderer to see the colour an inlet chose.
            plano.AddComponent<scrollTest1>().rend = plano.AddComponent<Renderer>();
            pieza.partes[nombre] = plano;
        }
        // All six sides get an esfera, but the continue after side 4 means planoCas, esferaCascada
        // and Cascada exist only for sides 1 to 4.
        for (int lado = 1; lado <= 6; lado++)
        {
            pieza.partes["esfera" + lado] = Hijo(pieza.raiz, "esfera" + lado, false);
            if (lado > 4)
            {
                continue;
            }
            pieza.partes["planoCas" + lado] = Hijo(pieza.raiz, "planoCas" + lado, false);
            pieza.partes["esferaCascada" + lado] = Hijo(pieza.raiz, "esferaCascada" + lado, false);
            GameObject cascada = Hijo(pieza.raiz, "Cascada" + lado, false);
            CascadaTest script = cascada.AddComponent<CascadaTest>();
            // The cascade is filled from its own children rather than the piece's parts, so its
            // field named plano binds to its child, not to a piece plane.
            Dictionary<string, GameObject> suyas = new Dictionary<string, GameObject>();
            foreach (string nombre in new[] { "esferaSalida", "esferaFiltrante", "plano", "planoCurvo", "planoFin" })
            {
                suyas[nombre] = Hijo(cascada, nombre, false);
                suyas[nombre].AddComponent<Renderer>();
            }
            Rellenar(script, suyas);
            // Only the flag for this cascade's own side is set, so for example Cascada3 has
            // cascada3 true and the other side flags keep their defaults.
            typeof(CascadaTest).GetField("cascada" + lado).SetValue(script, true);
            pieza.partes["Cascada" + lado] = cascada;
        }
        return pieza;
    }

    /// <summary>An inlet on side x of the piece: a trigger box with the script, its fields filled.</summary>
    static T Entrada<T>(Pieza pieza, int origen, float x) where T : MonoBehaviour
    {
        // The 4×4×4 trigger spans ±2 on each axis around local (x,0,0). An object placed at the
        // same x therefore lies inside it, and inlets at −10 and 10 cannot overlap.
        GameObject entrada = Hijo(pieza.raiz, "Entrada" + origen);
        entrada.transform.localPosition = new Vector3(x, 0, 0);
        BoxCollider caja = entrada.AddComponent<BoxCollider>();
        caja.isTrigger = true;
        caja.size = new Vector3(4, 4, 4);
        T script = entrada.AddComponent<T>();
        // The parts are filled first, and origen, espera and espera1 are then written over
        // whatever the fields held.
        Rellenar(script, pieza.partes);
        Poner(script, "origen", origen);
        Poner(script, "espera", Espera);
        Poner(script, "espera1", 0.2f);
        return script;
    }

    static void Poner(object script, string campo, object valor)
    {
        // The null-conditional skips a field the script lacks, so one helper serves every inlet
        // type; a field of another type makes SetValue throw.
        script.GetType().GetField(campo)?.SetValue(script, valor);
    }

    /// <summary>A coloured object, as a neighbour's outlet sphere or a fountain is: layer Objeto,
    /// tag color1..color4, a collider.</summary>
    static GameObject Objeto(string tag, Vector3 posicion)
    {
        GameObject objeto = new GameObject("Objeto " + tag);
        // Tests tell colours apart by the tags color1 to color4, all on the layer named Objeto.
        objeto.layer = LayerMask.NameToLayer("Objeto");
        objeto.tag = tag;
        objeto.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
        objeto.transform.position = posicion;
        return objeto;
    }

    static void Fuera(GameObject objeto)
    {
        // y = 500 lies far outside any 4-unit trigger used here, and the single frame after the
        // move lets the exit be seen. Some tests then step another frame before asserting.
        objeto.transform.position = new Vector3(0, 500, 0);
        Host.Frame();
    }

    static GameObject Sonido()
    {
        GameObject gestor = new GameObject("AudioManager");
        // The manager is inactive while its sounds array is assigned and is activated only
        // afterwards, so the array is already set when it becomes active.
        gestor.SetActive(false);
        gestor.AddComponent<AudioManager>().sounds = new[] { new Sound2 { name2 = "SonidoFuente", loop2 = true } };
        gestor.SetActive(true);
        return gestor;
    }

    static bool SuenaFuente()
    {
        // GameObject.Find returns null when no object has that name, so this throws rather than
        // returning false.
        return GameObject.Find("Sound_0_SonidoFuente").GetComponent<AudioSource>().isPlaying;
    }

    static bool Agua(MonoBehaviour entrada, string prefab)
    {
        // Transform.Find with a plain name searches direct children only, and "(Clone)" is the
        // suffix Unity gives an instantiated copy.
        return entrada.transform.Find(prefab + "(Clone)") != null;
    }

    static void Contadores()
    {
        // Static state outlives a test, so each test that checks counts or sound starts from zero
        // fountains and sonidoFuen 1.
        ControladorJuego.chequearFuentes = true;
        ControladorJuego.numFuentes = 0;
        ControladorJuego.numFuentesSon = 0;
        UIManagerScript.sonidoFuen = 1;
    }

    static void Esperar()
    {
        // With Espera 0.5: (int)(0.5 / 0.02) = 25, plus 5 gives 30 frames.
        Host.Frames((int)(Espera / 0.02f) + 5);
    }

    [Fact]
    public void FuenteTest1_TomaElAgua_LaUneConOtroColor_YLaEntregaAlSalir()
    {
        Escena.Nueva();
        Pieza pieza = NuevaPieza<AguasControl>();
        FuenteTest1 entrada1 = Entrada<FuenteTest1>(pieza, 1, -10);
        // Each inlet's outlet flag names the opposite side: the water entering at 1 is expected at
        // esfera3 and Cascada3, and water entering at 3 at esfera1 and Cascada1.
        entrada1.esf3 = true;
        FuenteTest1 entrada3 = Entrada<FuenteTest1>(pieza, 3, 10);
        entrada3.esf1 = true;
        pieza.raiz.SetActive(true);
        AguasControl aguas = pieza["Aguas"].GetComponent<AguasControl>();
        Host.Frame();

        GameObject verde = Objeto("color2", new Vector3(-10, 0, 0));
        Host.Frame();
        Assert.Equal(1, aguas.hayOrigen);
        Assert.Equal("color2", aguas.hayColor);
        Assert.True(Agua(entrada1, "prefabAgua2"));
        Assert.Same(entrada1.materialColor2_1, pieza["plano1"].GetComponent<Renderer>().material);
        // The outlet sphere is still off right after entry and on only after Esperar, so the fill
        // runs over the espera delay and not in the same frame.
        Assert.False(pieza["esfera3"].activeSelf);

        Esperar();
        Assert.True(aguas.llenadoTerminado);
        Assert.True(pieza["plano3"].activeSelf);
        Assert.True(pieza["esfera3"].activeSelf);
        Assert.Equal("color2", pieza["esfera3"].tag);
        Assert.True(pieza["Cascada3"].activeSelf);
        Assert.Equal(2, pieza["Cascada3"].GetComponent<CascadaTest>().color);
        Assert.Equal("color2", pieza["esferaCascada3"].tag);

        // Another colour at the second inlet only draws the joining stream, in the water's colour.
        GameObject rojo = Objeto("color4", new Vector3(10, 0, 0));
        Host.Frame();
        Assert.Equal(1, aguas.hayOrigen);
        Assert.True(Agua(entrada3, "prefabUnion2"));

        // The source leaves: its water goes, and the inlet still holding an object takes over.
        Fuera(verde);
        // A single frame after the source leaves, its outlet is cleared and the other inlet
        // already holds the origin with its own colour.
        Assert.False(pieza["plano3"].activeSelf);
        Assert.False(pieza["esfera3"].activeSelf);
        Assert.Equal(3, aguas.hayOrigen);
        Assert.Equal("color4", aguas.hayColor);
        Assert.False(Agua(entrada3, "prefabUnion2"));
        Assert.True(Agua(entrada3, "prefabAgua4"));
        Esperar();
        Assert.True(pieza["esfera1"].activeSelf);
        Assert.Equal("color4", pieza["esfera1"].tag);
        Assert.Equal(4, pieza["Cascada1"].GetComponent<CascadaTest>().color);

        // The last one leaves: nothing waits, the water is free.
        Fuera(rojo);
        Assert.Equal(0, aguas.hayOrigen);
        Assert.False(pieza["esfera1"].activeSelf);
    }

    [Fact]
    public void FuenteTest1_LevantadaConElObjetoDentro_EntregaAOtraEntradaYNuncaASiMisma()
    {
        Escena.Nueva();
        Pieza pieza = NuevaPieza<AguasControl>();
        FuenteTest1 entrada1 = Entrada<FuenteTest1>(pieza, 1, -10);
        FuenteTest1 entrada3 = Entrada<FuenteTest1>(pieza, 3, 10);
        pieza.raiz.SetActive(true);
        AguasControl aguas = pieza["Aguas"].GetComponent<AguasControl>();
        Host.Frame();
        Objeto("color1", new Vector3(-10, 0, 0));
        Host.Frame();
        Objeto("color1", new Vector3(10, 0, 0));
        Host.Frame();
        Assert.Equal(1, aguas.hayOrigen);

        // Lifted a little, the object still inside: the inlet leaves from its Update while it is still
        // triggered, so the water must go to the other inlet, not back to it.
        entrada1.transform.position += new Vector3(0, 0.5f, 0);
        Host.Frame();
        Assert.Equal(3, aguas.hayOrigen);
        Assert.False(entrada1.triggered);
        Assert.True(Agua(entrada3, "prefabAgua1"));

        // Lifted again with nothing else waiting: freed, not kept by the leaving inlet.
        entrada3.transform.position += new Vector3(0, 0.5f, 0);
        Host.Frame();
        Assert.Equal(0, aguas.hayOrigen);
        Assert.False(Agua(entrada3, "prefabAgua1"));
    }

    [Fact]
    public void FuenteTest3_CuentaLaFuenteConSonido_YEntregaElAgua()
    {
        Escena.Nueva();
        Contadores();
        Sonido();
        Pieza pieza = NuevaPieza<AguasControl3>();
        FuenteTest3 entrada1 = Entrada<FuenteTest3>(pieza, 1, -10);
        FuenteTest3 entrada3 = Entrada<FuenteTest3>(pieza, 3, 10);
        // With tipoPieza 3, entry is expected to raise both numFuentes and numFuentesSon and start
        // the looping fountain sound.
        entrada1.tipoPieza = entrada3.tipoPieza = 3;
        entrada1.esf3 = entrada3.esf1 = true;
        pieza.raiz.SetActive(true);
        AguasControl3 aguas = pieza["Aguas"].GetComponent<AguasControl3>();
        Host.Frame();

        GameObject azul = Objeto("color1", new Vector3(-10, 0, 0));
        Host.Frame();
        Assert.Equal(1, aguas.hayOrigen);
        Assert.Equal("color1", aguas.hayColor);
        Assert.True(Agua(entrada1, "prefabAgua1"));
        Assert.True(Agua(entrada1, "prefabChorroAzul"));
        Assert.Equal(1, ControladorJuego.numFuentes);
        Assert.Equal(1, ControladorJuego.numFuentesSon);
        Assert.True(SuenaFuente());
        Esperar();
        Assert.True(pieza["esfera3"].activeSelf);
        Assert.Equal("color1", pieza["esfera3"].tag);
        Assert.Equal(1, pieza["Cascada3"].GetComponent<CascadaTest>().color);

        // A second object of the same colour waits; when the source leaves it takes the water.
        GameObject otro = Objeto("color1", new Vector3(10, 0, 0));
        Host.Frame();
        Assert.Equal(1, aguas.hayOrigen);
        Fuera(azul);
        // Hand-over between two same-coloured objects keeps numFuentes at 1 and the sound playing;
        // only the last exit drops both counters to 0.
        Assert.Equal(3, aguas.hayOrigen);
        Assert.True(Agua(entrada3, "prefabChorroAzul"));
        Assert.False(Agua(entrada1, "prefabChorroAzul"));
        Assert.Equal(1, ControladorJuego.numFuentes);
        Assert.True(SuenaFuente());

        Fuera(otro);
        Assert.Equal(0, aguas.hayOrigen);
        Assert.Equal(0, ControladorJuego.numFuentes);
        Assert.Equal(0, ControladorJuego.numFuentesSon);
        Assert.False(SuenaFuente());
    }

    [Fact]
    public void FuenteTest3_DeTipo2oMas_SoloDejaEntrarSuColor()
    {
        Escena.Nueva();
        Contadores();
        Sonido();
        Pieza pieza = NuevaPieza<AguasControl3>();
        FuenteTest3 entrada = Entrada<FuenteTest3>(pieza, 1, 0);
        // With tipoPieza 2 and colorCubeta 3, color4 is refused and color3 accepted. Unlike the
        // tipoPieza 3 case, numFuentesSon stays 0.
        entrada.tipoPieza = 2;
        entrada.colorCubeta = 3;
        pieza.raiz.SetActive(true);
        AguasControl3 aguas = pieza["Aguas"].GetComponent<AguasControl3>();
        Host.Frame();

        GameObject rojo = Objeto("color4", Vector3.zero);
        Host.Frame();
        Assert.Equal(0, aguas.hayOrigen);
        Assert.False(entrada.triggered);
        Fuera(rojo);

        GameObject azul = Objeto("color3", Vector3.zero);
        Host.Frame();
        Assert.Equal(1, aguas.hayOrigen);
        Assert.Equal("color3", aguas.hayColor);
        Assert.Equal(1, ControladorJuego.numFuentes);
        Assert.Equal(0, ControladorJuego.numFuentesSon);

        // A wrong colour comes in beside it: the accepted object leaving still ends the water.
        Objeto("color4", Vector3.zero);
        Host.Frame();
        Fuera(azul);
        Assert.Equal(0, aguas.hayOrigen);
        Assert.False(entrada.triggered);
        Assert.Equal(0, ControladorJuego.numFuentes);
    }

    [Theory]
    [InlineData(typeof(FuenteTest3), typeof(AguasControl3))]
    [InlineData(typeof(FuenteTest1), typeof(AguasControl))]
    [InlineData(typeof(FuenteCubetaB), typeof(AguasControlB))]
    [InlineData(typeof(FuenteCubetaC), typeof(AguasControlB))]
    public void Origen5_UnObjetoQueLlegaTrasSalirElPrimero_ApagaElAguaAlSalir(System.Type tipo, System.Type control)
    {
        Escena.Nueva();
        Contadores();
        Sonido();
        // The helpers are private static generics, so they are found with NonPublic | Static and
        // closed over the InlineData types. Invoke needs the optional aguasEnLaRaiz passed
        // explicitly.
        BindingFlags suyos = BindingFlags.NonPublic | BindingFlags.Static;
        Pieza pieza = (Pieza)typeof(WaterInletTests).GetMethod("NuevaPieza", suyos).MakeGenericMethod(control).Invoke(null, new object[] { false });
        MonoBehaviour entrada = (MonoBehaviour)typeof(WaterInletTests).GetMethod("Entrada", suyos).MakeGenericMethod(tipo).Invoke(null, new object[] { pieza, 5, 0f });
        // colorCubeta 1 matches the color1 objects; inlet types without that field leave it unset
        // through Poner.
        Poner(entrada, "colorCubeta", 1);
        pieza.raiz.SetActive(true);
        Component aguas = pieza["Aguas"].GetComponent(control);
        Host.Frame();
        GameObject primero = Objeto("color1", Vector3.zero);
        Host.Frame();
        Fuera(primero);
        // The extra frame lets the first object's exit settle fully before the second object
        // arrives on origin 5.
        Host.Frame();

        GameObject nuevo = Objeto("color1", Vector3.zero);
        Host.Frame();
        Assert.Equal(5, control.GetField("hayOrigen").GetValue(aguas));
        Fuera(nuevo);
        Host.Frame();
        Assert.Equal(0, control.GetField("hayOrigen").GetValue(aguas));
        Assert.False((bool)tipo.GetField("triggered").GetValue(entrada));
        Assert.Equal(0, ControladorJuego.numFuentes);
        Assert.False(SuenaFuente());
    }

    [Fact]
    public void CubetasDeColor_LlenanCuentanYPasanElAguaPorAguasControlB()
    {
        Escena.Nueva();
        Contadores();
        Sonido();
        // The control on the piece's root object, as the example builds its basin.
        Pieza pieza = NuevaPieza<AguasControlB>(true);
        FuenteCubetaB cubetaB = Entrada<FuenteCubetaB>(pieza, 1, -10);
        FuenteCubetaC cubetaC = Entrada<FuenteCubetaC>(pieza, 3, 10);
        // Both basins accept only color2, so color4 at basin 1 must show planoNoEntra and leave
        // hayOrigen at 0.
        cubetaB.colorCubeta = cubetaC.colorCubeta = 2;
        cubetaB.esf3 = cubetaC.esf1 = true;
        pieza.raiz.SetActive(true);
        AguasControlB aguas = pieza["Aguas"].GetComponent<AguasControlB>();
        Host.Frame();

        // The wrong colour does not fill; it shows the warning plane.
        GameObject rojo = Objeto("color4", new Vector3(-10, 0, 0));
        Host.Frame();
        Assert.Equal(0, aguas.hayOrigen);
        Assert.True(pieza["planoNoEntra"].activeSelf);
        Fuera(rojo);

        GameObject verde = Objeto("color2", new Vector3(-10, 0, 0));
        Host.Frame();
        Assert.Equal(1, aguas.hayOrigen);
        Assert.Equal("color2", aguas.hayColor);
        Assert.True(Agua(cubetaB, "prefabAgua2"));
        Assert.True(Agua(cubetaB, "prefabFuente2"));
        Assert.Equal(1, ControladorJuego.numFuentes);
        Assert.True(SuenaFuente());
        Esperar();
        Assert.True(aguas.llenadoTerminado);
        Assert.Equal("color2", pieza["esfera3"].tag);
        Assert.Equal(2, pieza["Cascada3"].GetComponent<CascadaTest>().color);

        GameObject otro = Objeto("color2", new Vector3(10, 0, 0));
        Host.Frame();
        Assert.Equal(1, aguas.hayOrigen);
        // While the first basin holds the water, the second basin's object waits without its own
        // fountain prefab.
        Assert.False(Agua(cubetaC, "prefabFuente2"));

        // The source basin sets 9 and calls nothing: AguasControlB hands the water on in its Update.
        Fuera(verde);
        Assert.Equal(3, aguas.hayOrigen);
        // The controller keeps the basin colour as a tag string, here "color2".
        Assert.Equal("color2", aguas.colorCubeta);
        Assert.True(Agua(cubetaC, "prefabFuente2"));
        Assert.False(Agua(cubetaB, "prefabFuente2"));
        Assert.Equal(1, ControladorJuego.numFuentes);
        Esperar();
        Assert.True(pieza["esfera1"].activeSelf);
        Assert.Equal("color2", pieza["esfera1"].tag);

        Fuera(otro);
        // The extra frame comes before the final check that the counters, the sound and
        // Host.errors are all clear.
        Host.Frame();
        Assert.Equal(0, aguas.hayOrigen);
        Assert.Equal(0, ControladorJuego.numFuentes);
        Assert.Equal(0, ControladorJuego.numFuentesSon);
        Assert.False(SuenaFuente());
        Assert.Empty(Host.errors);
    }

    /// <summary>
    /// Asserts the count is already 0 before the exit as well as after it, so neither entry nor
    /// exit may have changed it.
    /// </summary>
    static void SaleSinCambiarLaCuenta(GameObject objeto)
    {
        Assert.Equal(0, ControladorJuego.numFuentes);
        Fuera(objeto);
        Host.Frame();
        Assert.Equal(0, ControladorJuego.numFuentes);
        Assert.Equal(0, ControladorJuego.numFuentesSon);
    }

    [Fact]
    public void SinFuenteQueCuente_EntrarYSalirDejaLaCuentaComoEstaba()
    {
        Escena.Nueva();
        Contadores();
        Sonido();
        // A FuenteTest3 below tipoPieza 2 and a FuenteCubetaB of tipoFuente 3 add no fountain.
        Pieza pieza = NuevaPieza<AguasControl3>();
        Entrada<FuenteTest3>(pieza, 1, 0).tipoPieza = 1;
        pieza.raiz.SetActive(true);
        Pieza cubeta = NuevaPieza<AguasControlB>();
        // Entrada places the basin's inlet at local x 0, which under this root is world x 100, far
        // from the first piece's inlet at 0. Each object therefore enters only one of them.
        cubeta.raiz.transform.position = new Vector3(100, 0, 0);
        FuenteCubetaB cubetaB = Entrada<FuenteCubetaB>(cubeta, 1, 0);
        cubetaB.colorCubeta = 1;
        cubetaB.tipoFuente = 3;
        cubeta.raiz.SetActive(true);
        Host.Frame();

        GameObject azul = Objeto("color1", Vector3.zero);
        Host.Frame();
        // The water still takes its origin here even though no fountain is counted.
        Assert.Equal(1, pieza["Aguas"].GetComponent<AguasControl3>().hayOrigen);
        SaleSinCambiarLaCuenta(azul);

        azul = Objeto("color1", new Vector3(100, 0, 0));
        Host.Frame();
        Assert.Equal(1, cubeta["Aguas"].GetComponent<AguasControlB>().hayOrigen);
        SaleSinCambiarLaCuenta(azul);
    }
}
