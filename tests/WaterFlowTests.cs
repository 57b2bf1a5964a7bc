using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// The older basins, the cascades and fountain tops, the tap and the water surfaces, run as a scene
/// holds them: a trigger with its script, a shared Aguas object, spheres, Cascada objects, blank
/// prefabs and materials, and a coloured object moved in and out.
/// </summary>
public class WaterFlowTests
{
	/// <summary>
	/// Parking spot for balls: 500 units along z is far outside every 4-unit trigger box placed
	/// near the origin or at x = 100, so moving a ball here counts as leaving.
	/// </summary>
	static readonly Vector3 Lejos = new Vector3(0f, 0f, 500f);
	/// <summary>
	/// Wait time written into each basin's espera field and the tap's espera field; the tests
	/// expect spheres to light only after this wait, not on entry.
	/// </summary>
	const float Espera = 0.5f;

	// ---- builders: what the Inspector holds ----

	static GameObject Hijo(string nombre, Transform padre, bool activo)
	{
		// Every child gets a Renderer, so tests can read the material a script assigns to it.
		GameObject go = new GameObject(nombre);
		go.AddComponent<Renderer>();
		go.transform.parent = padre;
		go.transform.localPosition = Vector3.zero;
		// Callers pass false for Inspector children and Cascada objects, so they start hidden
		// until a script or the test shows them.
		go.SetActive(activo);
		return go;
	}

	static void Poner(object script, string campo, object valor)
	{
		// Public and non-public instance fields are both searched. A field the type lacks is
		// skipped silently, which lets one builder serve basin types that lack esf1, cascada0 or
		// activarFuente.
		FieldInfo f = script.GetType().GetField(campo, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		if (f != null) f.SetValue(script, valor);
	}

	static T Campo<T>(object script, string campo)
	{
		// Unlike Poner, a missing field makes GetField return null and the GetValue call throw, so
		// a misspelt name fails the test at once.
		return (T)script.GetType().GetField(campo, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(script);
	}

	/// <summary>Every public GameObject field still empty gets a blank prefab (prefab...) or a hidden child named after it,
	/// every Material field a blank material named after it.</summary>
	static void Inspector(MonoBehaviour script)
	{
		// Only public fields are filled here; private fields stay as Poner or the script set them.
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Fields that are already set are kept, so values wired earlier by a caller survive.
			// Names starting with "otherObject" and the exact name "fuente" are left null.
			if (f.GetValue(script) != null || f.Name.StartsWith("otherObject") || f.Name == "fuente") continue;
			if (f.FieldType == typeof(GameObject))
			{
				// For example, prefabAgua1 becomes a registered prefab built from an active root
				// object, which the scripts later clone as "prefabAgua1(Clone)". A field such as
				// esfera1 becomes a hidden child of the script, so Clones never counts it.
				f.SetValue(script, f.Name.StartsWith("prefab") ? Host.MakePrefab(Hijo(f.Name, null, true)) : Hijo(f.Name, script.transform, false));
			}
			// Each material is a distinct instance carrying the field's name, so Assert.Same can
			// tell materialAmarillo from materialRojo.
			if (f.FieldType == typeof(Material)) f.SetValue(script, new Material { name = f.Name });
		}
	}

	static MonoBehaviour Agregar(GameObject go, Type tipo)
	{
		// AddComponent<T> is invoked through reflection because the type to add is only known at
		// run time, as a Theory parameter.
		return (MonoBehaviour)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(tipo).Invoke(go, null);
	}

	static AguasControl Aguas()
	{
		return new GameObject("Aguas").AddComponent<AguasControl>();
	}

	/// <summary>A basin or inlet: trigger collider and script, built hidden and shown once wired, as a loaded scene.</summary>
	static MonoBehaviour Cubeta(Type tipo, GameObject aguas, Vector3 pos, int origen, Action<MonoBehaviour> piezas)
	{
		// The object stays inactive from here until the last step, so the script becomes active
		// only after every field below is in place.
		GameObject go = new GameObject(tipo.Name);
		go.SetActive(false);
		go.transform.position = pos;
		BoxCollider trigger = go.AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		// A 4 x 4 x 4 trigger reaches 2 units each way from pos, so a ball moved onto pos enters
		// it and one at Lejos is outside it.
		trigger.size = new Vector3(4f, 4f, 4f);
		MonoBehaviour script = Agregar(go, tipo);
		Poner(script, "Aguas", aguas);
		Poner(script, "origen", origen);
		Poner(script, "espera", Espera);
		// Colour 1 is the default; a piezas callback runs afterwards and may overwrite it, as
		// CubetaDeColorSoloSeLlenaConSuColor does with 2.
		Poner(script, "colorCubeta", 1);
		piezas(script);
		Inspector(script);
		go.SetActive(true);
		return script;
	}

	/// <summary>A cascade or fountain-top script on a hidden object; the caller shows it.</summary>
	static MonoBehaviour Cascada(Type tipo, Transform padre, Vector3 pos, int lado)
	{
		GameObject go = Hijo(tipo.Name, padre, false);
		go.transform.position = pos;
		MonoBehaviour script = Agregar(go, tipo);
		// The side number picks the boolean field name: lado 1 sets cascada1. Lado 0 names a field
		// that Poner cannot find, which leaves the side flags untouched.
		Poner(script, "cascada" + lado, true);
		// A LayerMask is a bit set of layer indices, so shifting 1 by the layer's index selects
		// exactly that layer.
		Poner(script, "mascaraSuelo", (LayerMask)(1 << LayerMask.NameToLayer("Suelo1")));
		Poner(script, "mascaraDefault", (LayerMask)(1 << LayerMask.NameToLayer("Default")));
		Inspector(script);
		return script;
	}

	/// <summary>The basin's first side: its sphere and its Cascada object with a CascadaTest.</summary>
	static void ConCascada(MonoBehaviour cubeta)
	{
		Poner(cubeta, "esf1", true);
		// The cascade sits on the basin's own position and is parented to it; it stays hidden
		// until the basin shows it.
		Poner(cubeta, "Cascada1", Cascada(typeof(CascadaTest), cubeta.transform, cubeta.transform.position, 1).gameObject);
	}

	static GameObject Caja(string nombre, string capa, Vector3 pos)
	{
		GameObject go = new GameObject(nombre);
		go.layer = LayerMask.NameToLayer(capa);
		// A flat 4 x 1 x 4 box: its top face lies half a unit above pos.y.
		go.AddComponent<BoxCollider>().size = new Vector3(4f, 1f, 4f);
		go.transform.position = pos;
		return go;
	}

	static GameObject Suelo(Vector3 pos)
	{
		// The Suelo1 layer matches the mascaraSuelo mask given to every cascade.
		return Caja("suelo", "Suelo1", pos);
	}

	static GameObject Bola(string color)
	{
		GameObject go = new GameObject(color);
		go.layer = LayerMask.NameToLayer("Objeto");
		// The tag is the colour name, and the tests expect that tag to be copied to the spheres
		// the water reaches.
		go.tag = color;
		go.AddComponent<BoxCollider>();
		// A new ball starts far away, and the test steps one frame before moving it in, so the
		// entry arrives as a separate frame.
		go.transform.position = Lejos;
		return go;
	}

	static string[] Clones(Component c)
	{
		// Iterating a Transform yields only its direct children; filtering on the "(Clone)" suffix
		// keeps instantiated prefabs and drops the hidden Inspector children.
		return c.transform.Cast<Transform>().Select(t => t.name).Where(n => n.EndsWith("(Clone)")).ToArray();
	}

	static void Igual(Vector3 esperado, Vector3 real)
	{
		// Each axis is compared to 3 decimal places, which absorbs float rounding in the scripts'
		// position arithmetic.
		Assert.Equal(esperado.x, real.x, 3);
		Assert.Equal(esperado.y, real.y, 3);
		Assert.Equal(esperado.z, real.z, 3);
	}

	// ---- the older basins ----

	[Theory]
	[InlineData(typeof(FuenteCubeta))]
	[InlineData(typeof(FuenteTest))]
	[InlineData(typeof(FuenteTest2))]
	[InlineData(typeof(FuenteCubetaA))]
	public void CubetaReclamaElAguaMuestraLaCascadaYLaLiberaAlSalir(Type tipo)
	{
		Escena.Nueva();
		AguasControl control = Aguas();
		// Origin 1 is the value the shared controller should report while this basin holds the
		// water.
		MonoBehaviour cubeta = Cubeta(tipo, control.gameObject, Vector3.zero, 1, ConCascada);
		CascadaTest cascada = Campo<GameObject>(cubeta, "Cascada1").GetComponent<CascadaTest>();
		GameObject esfera = Campo<GameObject>(cubeta, "esfera1");
		Suelo(new Vector3(-20f, -16f, 0f));
		GameObject bola = Bola("color1");
		Host.Frame();

		bola.transform.position = Vector3.zero;
		Host.Frame();
		// On the entry frame, the claim is recorded and the water prefab is cloned at once, while
		// the sphere still waits.
		Assert.Equal(1, control.hayOrigen);
		Assert.Contains("prefabAgua1(Clone)", Clones(cubeta));
		Assert.False(esfera.activeSelf);

		// One hundred frames is used as long enough for the Espera wait to pass, and the sphere,
		// its tag and its material then appear together.
		Host.Frames(100);
		Assert.True(esfera.activeSelf);
		Assert.Equal("color1", esfera.tag);
		Assert.Same(Campo<Material>(cubeta, "materialAmarillo"), esfera.GetComponent<Renderer>().material);
		Assert.True(cascada.gameObject.activeSelf);
		Assert.Equal(new[] { "prefabCas1_1(Clone)" }, Clones(cascada));
		Assert.True(cascada.esferaSalida.activeSelf);
		Assert.Equal("color1", cascada.esferaSalida.tag);

		bola.transform.position = Lejos;
		Host.Frame();
		// Leaving releases the claim, removes the clones and hides the cascade within a single
		// frame. The sphere hides only after more frames have passed.
		Assert.Equal(0, control.hayOrigen);
		Assert.Empty(Clones(cubeta));
		Assert.False(cascada.gameObject.activeSelf);
		Host.Frames(60);
		Assert.False(esfera.activeSelf);

		// Back in less than a second after leaving: the hide left by the leave does not switch off
		// the sphere this entry lights.
		bola.transform.position = Vector3.zero;
		Host.Frames(100);
		bola.transform.position = Lejos;
		Host.Frames(10);
		bola.transform.position = Vector3.zero;
		Host.Frames(60);
		Assert.True(esfera.activeSelf);
		Assert.True(cascada.gameObject.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Theory]
	[InlineData(typeof(FuenteCubeta))]
	[InlineData(typeof(FuenteTest))]
	[InlineData(typeof(FuenteTest2))]
	[InlineData(typeof(FuenteCubetaA))]
	public void CubetaQueSeVaciaAntesDeLaEsperaNoEnciendeNada(Type tipo)
	{
		Escena.Nueva();
		AguasControl control = Aguas();
		MonoBehaviour cubeta = Cubeta(tipo, control.gameObject, Vector3.zero, 1, ConCascada);
		GameObject bola = Bola("color1");
		Host.Frame();
		bola.transform.position = Vector3.zero;
		// Ten frames are used as shorter than the wait, so the ball leaves before anything lights.
		Host.Frames(10);
		bola.transform.position = Lejos;
		Host.Frames(100);

		Assert.Equal(0, control.hayOrigen);
		Assert.Empty(Clones(cubeta));
		Assert.False(Campo<GameObject>(cubeta, "esfera1").activeSelf);
		// Nothing lights later either: a hidden cascade and a hidden sphere after 100 frames mean
		// leaving early cancels the wait.
		Assert.False(Campo<GameObject>(cubeta, "Cascada1").activeSelf);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CubetaDeFuenteEnciendeLaFuenteDeSuLosaYLaApagaAlSalir()
	{
		Escena.Nueva();
		AguasControl control = Aguas();
		CascadaTest1 losa = null;
		// Origin 2 with esf5 and a Fuente1 top; the callback builds the top, a CascadaTest1 with
		// side 0, as a child of the basin.
		MonoBehaviour cubeta = Cubeta(typeof(FuenteCubeta2), control.gameObject, Vector3.zero, 2, m =>
		{
			Poner(m, "esf5", true);
			losa = (CascadaTest1)Cascada(typeof(CascadaTest1), m.transform, Vector3.zero, 0);
			// The top's distan_y is set before it is shown, so its first checks use 10.
			losa.distan_y = 10f;
			losa.gameObject.SetActive(true);
			Poner(m, "Fuente1", losa.gameObject);
		});
		GameObject esfera = Campo<GameObject>(cubeta, "esferaFuente1");
		GameObject bola = Bola("color2");
		Host.Frame();

		bola.transform.position = Vector3.zero;
		Host.Frame();
		Assert.Equal(2, control.hayOrigen);
		Host.Frames(30);
		Assert.True(esfera.activeSelf);
		Assert.Equal("color2", esfera.tag);
		// The fountain prefab's number follows the colour of the ball, here color2, and the clone
		// is placed under the top, not under the basin.
		Assert.Equal(new[] { "prefabFuente2(Clone)" }, Clones(losa));

		bola.transform.position = Lejos;
		Host.Frames(2);
		Assert.Equal(0, control.hayOrigen);
		Assert.False(esfera.activeSelf);
		Assert.Empty(Clones(losa));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void FuenteDeSalidaSeEnciendeConCualquierObjetoYSeApagaAlSalir()
	{
		Escena.Nueva();
		// An exit fountain is given no Aguas object and origin 0, and the test expects it to work
		// without any controller.
		MonoBehaviour salida = Cubeta(typeof(FuenteSalida), null, Vector3.zero, 0, m => Poner(m, "esf1", true));
		GameObject fuente = Campo<GameObject>(salida, "Fuente"), esfera = Campo<GameObject>(salida, "esfera1"), cascada = Campo<GameObject>(salida, "Cascada1");
		GameObject bola = Bola("color3");
		Host.Frame();

		bola.transform.position = Vector3.zero;
		Host.Frame();
		Assert.True(fuente.activeSelf);
		Host.Frames(30);
		Assert.True(esfera.activeSelf);
		Assert.True(cascada.activeSelf);
		// Once lit, the sphere sits 12 units along -x inside its parent; after leaving, the test
		// expects it at z = 3 at the same x.
		Igual(new Vector3(-12f, 0f, 0f), esfera.transform.localPosition);

		bola.transform.position = Lejos;
		Host.Frame();
		Assert.False(fuente.activeSelf);
		Assert.False(cascada.activeSelf);
		Igual(new Vector3(-12f, 0f, 3f), esfera.transform.localPosition);
		Host.Frames(60);
		Assert.False(esfera.activeSelf);

		// Out and back within a second: the sphere lit by the new entry stays on.
		bola.transform.position = Vector3.zero;
		// As in the basin test, a short exit followed by a re-entry must leave the sphere lit
		// after 60 more frames.
		Host.Frames(30);
		bola.transform.position = Lejos;
		Host.Frames(10);
		bola.transform.position = Vector3.zero;
		Host.Frames(60);
		Assert.True(esfera.activeSelf);
	}

	[Fact]
	public void CubetaConElAguaOcupadaEsperaHastaQueQuedeLibre()
	{
		Escena.Nueva();
		AguasControl control = Aguas();
		Vector3 lugar2 = new Vector3(100f, 0f, 0f);
		MonoBehaviour primera = Cubeta(typeof(FuenteCubeta), control.gameObject, Vector3.zero, 1, ConCascada);
		// Two basins of the same type, 100 units apart so their triggers do not overlap, with
		// origins 1 and 3, share one controller.
		MonoBehaviour segunda = Cubeta(typeof(FuenteCubeta), control.gameObject, lugar2, 3, ConCascada);
		GameObject bola1 = Bola("color1"), bola2 = Bola("color2");
		Host.Frame();
		bola1.transform.position = Vector3.zero;
		Host.Frame();
		bola2.transform.position = lugar2;
		Host.Frame();
		Assert.Equal(1, control.hayOrigen);
		// While origin 1 holds the water, the second basin does not claim it and clones nothing.
		Assert.Empty(Clones(segunda));

		// A waiting basin that leaves never held the water, so it frees nothing.
		bola2.transform.position = Lejos;
		Host.Frame();
		// The value stays 1: a basin that only waited frees nothing when its ball leaves.
		Assert.Equal(1, control.hayOrigen);

		bola2.transform.position = lugar2;
		Host.Frame();
		bola1.transform.position = Lejos;
		Host.Frame();
		// Once the first ball leaves, the waiting basin takes the water on the next frame and
		// clones the prefab for the ball's colour, color2.
		Assert.Equal(3, control.hayOrigen);
		Assert.Contains("prefabAgua2(Clone)", Clones(segunda));
		Host.Frames(30);
		Assert.True(Campo<GameObject>(segunda, "esfera1").activeSelf);
		Assert.Empty(Host.errors);
	}

	[Theory]
	[InlineData(typeof(FuenteCubeta))]
	[InlineData(typeof(FuenteCubeta2))]
	[InlineData(typeof(FuenteTest))]
	[InlineData(typeof(FuenteTest2))]
	[InlineData(typeof(FuenteCubetaA))]
	public void CubetaSinFuenteNoLiberaElAguaDeOtra(Type tipo)
	{
		Escena.Nueva();
		AguasControl control = Aguas();
		Vector3 lugar2 = new Vector3(100f, 0f, 0f);
		// The first basin gets no sphere and no cascade; the second has activarFuente set to false
		// wherever the type has that field.
		Cubeta(tipo, control.gameObject, Vector3.zero, 1, m => { });
		Cubeta(tipo, control.gameObject, lugar2, 3, m => Poner(m, "activarFuente", false));
		// Both balls carry color1, so colour cannot be the reason the second basin is not lit.
		GameObject bola1 = Bola("color1"), bola2 = Bola("color1");
		Host.Frame();
		bola1.transform.position = Vector3.zero;
		Host.Frame();
		Assert.Equal(1, control.hayOrigen);

		// A basin without a fountain never claims the water, so leaving it frees nothing.
		bola2.transform.position = lugar2;
		Host.Frame();
		bola2.transform.position = Lejos;
		Host.Frame();
		Assert.Equal(1, control.hayOrigen);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CubetaDeDosColoresPasaElColorDosASuCascadaConOtraEtiqueta()
	{
		Escena.Nueva();
		MonoBehaviour cubeta = Cubeta(typeof(FuenteCubeta), Aguas().gameObject, Vector3.zero, 1, ConCascada);
		CascadaTest cascada = Campo<GameObject>(cubeta, "Cascada1").GetComponent<CascadaTest>();
		Suelo(new Vector3(-20f, -16f, 0f));
		GameObject bola = Bola("color2");
		Host.Frame();

		bola.transform.position = Vector3.zero;
		Host.Frames(100);
		// Sorting makes the check independent of the order in which the two clones were created.
		Assert.Equal(new[] { "prefabAgua2(Clone)", "prefabFuente2(Clone)" }, Clones(cubeta).OrderBy(n => n));
		Assert.Same(Campo<Material>(cubeta, "materialRojo"), Campo<GameObject>(cubeta, "esfera1").GetComponent<Renderer>().material);
		// The basin passes the ball's colour number to its cascade, which then clones prefabCas2_1
		// and tags its exit sphere color2.
		Assert.Equal(2, cascada.color);
		Assert.Equal(new[] { "prefabCas2_1(Clone)" }, Clones(cascada));
		Assert.Equal("color2", cascada.esferaSalida.tag);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CubetaDeColorSoloSeLlenaConSuColor()
	{
		Escena.Nueva();
		AguasControl control = Aguas();
		// The callback raises colorCubeta from the default 1 to 2, so only a color2 ball should
		// fill this basin.
		MonoBehaviour cubeta = Cubeta(typeof(FuenteCubetaA), control.gameObject, Vector3.zero, 4, m => Poner(m, "colorCubeta", 2));
		GameObject amarilla = Bola("color1"), roja = Bola("color2");
		Host.Frame();

		amarilla.transform.position = Vector3.zero;
		Host.Frame();
		Assert.Equal(0, control.hayOrigen);
		Assert.Empty(Clones(cubeta));

		amarilla.transform.position = Lejos;
		// Swapping balls in one frame: the yellow one leaves and the red one enters before the
		// single Frame call.
		roja.transform.position = Vector3.zero;
		Host.Frame();
		Assert.Equal(4, control.hayOrigen);
		Assert.Equal(new[] { "prefabAgua2(Clone)", "prefabFuente2(Clone)" }, Clones(cubeta).OrderBy(n => n));
	}

	// ---- cascades and fountain tops ----

	[Theory]
	[InlineData(typeof(CascadaTest), "prefabCas3_1")]
	[InlineData(typeof(CascadaTestB), "prefabCas3_1")]
	[InlineData(typeof(CascadaTest2), "prefabCas3_2")]
	public void CascadaMideLaCaidaJuntoASuLadoYSeConstruyeDeSuColor(Type tipo, string prefab)
	{
		Escena.Nueva();
		// Side 2, with a floor placed 20 units along +z and its centre 24 units down; the test
		// expects height 3 from it.
		MonoBehaviour cascada = Cascada(tipo, null, Vector3.zero, 2);
		Poner(cascada, "color", 3);
		Suelo(new Vector3(0f, -24f, 20f));
		cascada.gameObject.SetActive(true);
		Host.Frames(80);

		Assert.Equal(3, Campo<int>(cascada, "altura"));
		// In the asserted names, the first number after prefabCas is the colour and the second
		// varies with the type: CascadaTest2 clones the _2 prefab.
		Assert.Equal(new[] { prefab + "(Clone)" }, Clones(cascada));
		GameObject salida = Campo<GameObject>(cascada, "esferaSalida");
		Assert.True(salida.activeSelf);
		Assert.Equal("color3", salida.tag);
		Igual(new Vector3(0f, -2.4f, 2f), salida.transform.localPosition);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CascadaSeRehaceAlCambiarLaCaidaOElColorYSinSueloMuestraElFinYLaUnion()
	{
		Escena.Nueva();
		CascadaTest cascada = (CascadaTest)Cascada(typeof(CascadaTest), null, Vector3.zero, 1);
		GameObject suelo = Suelo(new Vector3(-20f, -16f, 0f));
		// The floor is tagged Map1, and with it the test expects esferaFiltrante lit at the given
		// local position.
		suelo.tag = "Map1";
		cascada.gameObject.SetActive(true);
		Host.Frames(60);
		Assert.Equal(new[] { "prefabCas1_1(Clone)" }, Clones(cascada));
		Assert.True(cascada.esferaFiltrante.activeSelf);
		Igual(new Vector3(-1.88f, -1.17f, 0f), cascada.esferaFiltrante.transform.localPosition);

		suelo.transform.position = new Vector3(-20f, -32f, 0f);
		// Dropping the floor a further 16 units rebuilds the cascade in a few frames: altura
		// becomes 4, prefabCas1_2 replaces the old clone, and esferaFiltrante hides.
		Host.Frames(3);
		Assert.Equal(4, cascada.altura);
		Assert.Equal(new[] { "prefabCas1_2(Clone)" }, Clones(cascada));
		Assert.False(cascada.esferaFiltrante.activeSelf);

		cascada.color = 2;
		// Only the colour changes here, and the clone is replaced by the colour 2 prefab of the
		// same shape.
		Host.Frames(3);
		Assert.Equal(new[] { "prefabCas2_2(Clone)" }, Clones(cascada));

		suelo.SetActive(false);
		Host.Frames(200);
		// With no floor at all, the tests expect altura -1, a union prefab for the current colour
		// and a planoFin showing that colour's material.
		Assert.Equal(-1, cascada.altura);
		Assert.Equal(new[] { "prefabUnion2(Clone)" }, Clones(cascada));
		Assert.True(cascada.planoFin.activeSelf);
		Assert.Same(cascada.materialColor2, cascada.planoFin.GetComponent<Renderer>().material);
		Assert.False(cascada.esferaSalida.activeSelf);
	}

	[Theory]
	[InlineData(typeof(CascadaTest))]
	[InlineData(typeof(CascadaTestB))]
	public void CascadaQueSeQuedaSinSueloApagaSuSalidaYQuitaElFinCuandoLlegaSueloASuAltura(Type tipo)
	{
		Escena.Nueva();
		MonoBehaviour cascada = Cascada(tipo, null, Vector3.zero, 1);
		GameObject fin = Campo<GameObject>(cascada, "planoFin"), salida = Campo<GameObject>(cascada, "esferaSalida");
		GameObject suelo = Suelo(new Vector3(-20f, -16f, 0f));
		cascada.gameObject.SetActive(true);
		Host.Frames(60);
		Assert.True(salida.activeSelf);

		suelo.SetActive(false);
		Host.Frames(200);
		Assert.True(fin.activeSelf);
		Assert.False(salida.activeSelf);

		// The floor returns at the cascade's own level, y = 0, where the expected height is 0, and
		// the end plane is hidden again.
		suelo.transform.position = new Vector3(-20f, 0f, 0f);
		suelo.SetActive(true);
		Host.Frames(200);
		Assert.Equal(0, Campo<int>(cascada, "altura"));
		Assert.False(fin.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void CascadaDeUnPrefabMideJuntoASuPropioLado()
	{
		Escena.Nueva();
		CascadaTest4 cascada = (CascadaTest4)Cascada(typeof(CascadaTest4), null, Vector3.zero, 1);
		Suelo(new Vector3(-20f, -16f, 0f));
		// Two floors at different depths, one along -x and one along -z; the expected height of 2
		// comes from one of them, which the name says is the side the cascade measures.
		Suelo(new Vector3(0f, -8f, -20f));
		cascada.gameObject.SetActive(true);
		Host.Frames(3);

		Assert.Equal(2, cascada.altura);
		Assert.Equal(new[] { "prefabCascada(Clone)" }, Clones(cascada));
		// Both the clone and the exit sphere are placed at fixed local offsets, checked to 3
		// decimal places.
		Igual(new Vector3(-3.13f, -1.57f, 0f), cascada.transform.Find("prefabCascada(Clone)").localPosition);
		Assert.True(cascada.esferaSalida.activeSelf);
		Igual(new Vector3(-2f, -1.6f, 0f), cascada.esferaSalida.transform.localPosition);
	}

	[Fact]
	public void CascadaDeSalidaSeConstruyeUnaVezConSuEsfera()
	{
		Escena.Nueva();
		CascadaSalida cascada = (CascadaSalida)Cascada(typeof(CascadaSalida), null, Vector3.zero, 3);
		cascada.gameObject.SetActive(true);
		// Five frames are stepped, and still exactly one clone is expected, so the exit cascade
		// builds once and does not rebuild each frame.
		Host.Frames(5);

		Assert.Equal(new[] { "prefabCascada(Clone)" }, Clones(cascada));
		Assert.True(cascada.esferaSalida.activeSelf);
		Igual(new Vector3(2f, -1.6f, 0f), cascada.esferaSalida.transform.localPosition);
	}

	[Fact]
	public void FuenteSobreLaLosaMientrasEstaActivaYNadaHayEncima()
	{
		Escena.Nueva();
		CascadaTest1 uno = (CascadaTest1)Cascada(typeof(CascadaTest1), null, Vector3.zero, 0);
		CascadaTest3 tres = (CascadaTest3)Cascada(typeof(CascadaTest3), null, new Vector3(100f, 0f, 0f), 0);
		// Both tops look 8 units up; a floor placed at y = 8 above a top blocks its fountain.
		uno.distan_y = tres.distan_y = 8f;
		uno.color = 2;
		tres.color = 4;
		uno.gameObject.SetActive(true);
		tres.gameObject.SetActive(true);
		Host.Frame();
		// With no activa set, the CascadaTest1 top shows nothing, while the CascadaTest3 top shows
		// its fountain and exit sphere at once.
		Assert.Empty(Clones(uno));
		Assert.Equal(new[] { "prefabFuente4(Clone)" }, Clones(tres));
		Assert.True(tres.esferaSalida.activeSelf);
		Assert.Equal("color4", tres.esferaSalida.tag);

		uno.activa = 1;
		Host.Frame();
		Assert.Equal(new[] { "prefabFuente2(Clone)" }, Clones(uno));

		// A floor above each top removes both fountains in the same frame; hiding the floors
		// brings them back.
		GameObject encima1 = Suelo(new Vector3(0f, 8f, 0f)), encima3 = Suelo(new Vector3(100f, 8f, 0f));
		Host.Frame();
		Assert.Empty(Clones(uno));
		Assert.Empty(Clones(tres));

		encima1.SetActive(false);
		encima3.SetActive(false);
		Host.Frame();
		Assert.Equal(new[] { "prefabFuente2(Clone)" }, Clones(uno));
		Assert.Equal(new[] { "prefabFuente4(Clone)" }, Clones(tres));

		// Setting activa back to 0 removes the CascadaTest1 fountain even with nothing above it.
		uno.activa = 0;
		Host.Frame();
		Assert.Empty(Clones(uno));
	}

	// ---- the tap ----

	[Fact]
	public void GrifoAbreElPrimerLadoConAguaBloqueaLosDemasYSeApagaSinAgua()
	{
		Escena.Nueva();
		GameObject go = new GameObject("Grifo");
		ControlGrifo grifo = go.AddComponent<ControlGrifo>();
		// Sides 1 to 3 are enabled and side 4 is not; the tap probes 12 units out with a sphere of
		// radius 2 against the Water layer.
		grifo.lado1 = grifo.lado2 = grifo.lado3 = true;
		grifo.distancia = 12f;
		grifo.sphereRadius = 2f;
		grifo.espera = Espera;
		grifo.mascara = 1 << LayerMask.NameToLayer("Water");
		// Inspector gives agua1 to agua4 and esfera1 to esfera4 as hidden children, so every
		// activeSelf check below has an object to read.
		Inspector(grifo);
		GameObject agua3 = Caja("agua", "Water", new Vector3(12f, 0f, 0f));
		Host.Frame();
		// Water at +12 on x opens agua3 in the first frame, and esfera1 stays hidden.
		Assert.True(grifo.agua3.activeSelf);
		Assert.False(grifo.esfera1.activeSelf);

		GameObject agua1 = Caja("agua", "Water", new Vector3(-12f, 0f, 0f));
		Host.Frames(40);
		// Water that appears later at -12 does not open agua1, since an open side blocks the
		// others; the test still expects esfera1 and esfera2 lit and esfera3 and esfera4 hidden.
		Assert.False(grifo.agua1.activeSelf);
		Assert.Equal(new[] { true, true, false, false }, new[] { grifo.esfera1, grifo.esfera2, grifo.esfera3, grifo.esfera4 }.Select(e => e.activeSelf));

		agua1.SetActive(false);
		agua3.SetActive(false);
		// Once both waters are gone, every water and sphere object is expected hidden within 40
		// frames.
		Host.Frames(40);
		Assert.All(new[] { grifo.agua1, grifo.agua2, grifo.agua3, grifo.agua4, grifo.esfera1, grifo.esfera2, grifo.esfera3, grifo.esfera4 },
			o => Assert.False(o.activeSelf));
	}

	// ---- water surfaces ----

	static T Superficie<T>() where T : MonoBehaviour
	{
		GameObject go = new GameObject(typeof(T).Name);
		// The Renderer is added first, so the script's rend field can be wired to it.
		Renderer rend = go.AddComponent<Renderer>();
		T script = go.AddComponent<T>();
		Poner(script, "rend", rend);
		return script;
	}

	[Fact]
	public void SuperficiesDeAguaSeDesplazanYCambianDeMaterialTrasUnaVuelta()
	{
		Escena.Nueva();
		scrollTest corriente = Superficie<scrollTest>();
		corriente.speed = 2f;
		scrollTest1 uno = Superficie<scrollTest1>();
		uno.scrollSpeed_X = 0.5f;
		uno.scrollSpeed_Y = 0.25f;
		uno.offsetInicialX = 0.1f;
		uno.tipoOffset = 2;
		scrollTest2 dos = Superficie<scrollTest2>();
		dos.scrollSpeed_X = 0.5f;
		dos.tipoOffset = 2;
		scrollTest3 tres = Superficie<scrollTest3>();
		tres.scrollSpeed_X = 0.5f;
		tres.materialSiguiente = new Material();
		Material primero = tres.rend.material;

		Host.Frames(100);
		// Time.time is read after stepping, so the expected offsets follow the host's clock and
		// not a guessed frame length.
		float t = Time.time;
		Assert.Equal(4f, corriente.transform.position.x, 3);
		// With tipoOffset 2, the X offset starts at offsetInicialX and grows by scrollSpeed_X per
		// second, while Y starts from 0.5.
		Assert.Equal(0.1f + t * 0.5f, uno.rend.material.mainTextureOffset.x, 3);
		Assert.Equal(0.5f + t * 0.25f, uno.rend.material.mainTextureOffset.y, 3);
		Assert.Equal(t * 0.5f, dos.rend.material.mainTextureOffset.x, 3);
		Assert.Equal(0.5f, dos.rend.material.mainTextureOffset.y, 3);
		// After 100 frames the third surface still has its first material; five more frames bring
		// the swap.
		Assert.Same(primero, tres.rend.material);

		Host.Frames(5);
		Assert.Same(tres.materialSiguiente, tres.rend.material);
		Material otro = new Material();
		tres.rend.material = otro;
		Host.Frames(120);
		// A material set by hand is kept for 120 frames, so the swap happens only once.
		Assert.Same(otro, tres.rend.material);
	}

	[Theory]
	[InlineData(typeof(FuenteTest1), typeof(AguasControl))]
	[InlineData(typeof(FuenteTest3), typeof(AguasControl3))]
	public void EntradaDePiezaDaVelocidadAlCanalQueSeDesplaza(Type tipo, Type controlador)
	{
		Escena.Nueva();
		GameObject aguas = new GameObject("Aguas");
		Agregar(aguas, controlador);
		scrollTest1 canal = null;
		MonoBehaviour entrada = Cubeta(tipo, aguas, Vector3.zero, 1, m =>
		{
			GameObject plano = Hijo("plano1", m.transform, false);
			canal = plano.AddComponent<scrollTest1>();
			canal.rend = plano.GetComponent<Renderer>();
			Poner(m, "plano1", plano);
			// dirPlano1 5 and espera1 0.2 are the inputs; the test expects them to give the
			// channel an X speed of 0.8 and a Y speed of 0.
			Poner(m, "dirPlano1", 5);
			Poner(m, "espera1", 0.2f);
		});
		GameObject bola = Bola("color3");
		Host.Frame();

		bola.transform.position = Vector3.zero;
		Host.Frames(30);
		Assert.True(canal.gameObject.activeSelf);
		Assert.Equal(0.8f, canal.scrollSpeed_X);
		Assert.Equal(0f, canal.scrollSpeed_Y);
		Material agua = canal.rend.material;
		Assert.Same(Campo<Material>(entrada, "materialColor3_1"), agua);
		// The channel's material is the entry's own materialColor3_1, for the color3 ball, and its
		// X offset is expected to start at 0.5 and advance at 0.8 per second of Time.time.
		Assert.Equal(0.5f + Time.time * 0.8f, agua.mainTextureOffset.x, 3);
		Assert.Empty(Host.errors);
	}
}
