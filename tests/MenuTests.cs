/*
 * Tests the menu-side scripts of a Unity game under xUnit. Each test builds a scene's objects by
 * hand, steps frames through Host, then checks PlayerPrefs, static fields, the loaded scene name
 * and Host.errors. The builder helpers create what the Inspector would have wired (sliders, buy
 * buttons, level grids, panels, audio managers), usually on an inactive object that is switched on
 * once its fields are set. Many of these scripts keep state in static fields and PlayerPrefs, so
 * tests call Escena.Nueva and reset helpers such as ReiniciarTienda or AnunciosAdColony before
 * building. Host.sceneLoaded callbacks fill a scene at the moment a script loads it, which lets
 * store, level and settings transitions be followed end to end.
 */
using System;
using System.Reflection;
using GreenPepperFreedom.ADSDK;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>The menu scenes: settings, store, purchases, level select, music, ads, scene changes, small UI scripts.</summary>
public class MenuTests
{
    // ---------- builders: what the menu scenes hold ----------

    /// <summary>A component on an object that stays inactive until the Inspector's fields are set (then Awake runs).</summary>
    static T Apagado<T>(string nombre, out GameObject go) where T : Component
    {
        go = new GameObject(nombre);
        // Deactivating before AddComponent keeps Awake from running while the component's fields
        // are still null; the caller assigns them and then activates the object.
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    static T Nuevo<T>(string nombre = null) where T : Component
    {
        // A null name falls back to the component type's name, so Nuevo<Slider>() makes an object
        // called "Slider".
        return new GameObject(nombre ?? typeof(T).Name).AddComponent<T>();
    }

    static GameObject Boton(string nombre = "boton")
    {
        GameObject go = new GameObject(nombre);
        go.AddComponent<Button>();
        return go;
    }

    /// <summary>
    /// This reads interactable only. A buy button can stay active yet unclickable, which is how the
    /// store marks items already owned.
    /// </summary>
    static bool Pulsable(GameObject boton) => boton.GetComponent<Button>().interactable;

    /// <summary>An object at a path of the hierarchy, made with its parents.</summary>
    static GameObject EnRuta(string ruta)
    {
        Transform padre = null;
        GameObject go = null;
        // The path is walked one segment at a time, reusing an existing object and creating only
        // the missing ones. Ajustes calls it twice with a shared prefix and still gets a single
        // Window holding both Store and Rate.
        foreach (string parte in ruta.Split('/'))
        {
            Transform hijo = padre?.Find(parte);
            // GameObject.Find is used only for the root segment, when there is no parent yet.
            // Deeper segments search just the current parent's children, so a same-named object
            // elsewhere in the scene is never reused.
            go = hijo != null ? hijo.gameObject : (padre == null ? GameObject.Find(parte) : null);
            if (go == null)
            {
                go = new GameObject(parte);
                // For the root segment padre is still null, which leaves the new object at the top
                // of the hierarchy.
                go.transform.parent = padre;
            }
            padre = go.transform;
        }
        return go;
    }

    /// <summary>The menu music manager as the menus hold it: Click (effect), Chill and Musica (music).</summary>
    static AudioManager0 Musica0()
    {
        AudioManager0 audio = Apagado<AudioManager0>("AudioManager0", out GameObject go);
        // Tests later find the audio sources by names that pair the array index with the sound
        // name (Sound_0_Click, Sound_1_Chill, Sound_2_Musica). Reordering this array breaks those
        // lookups.
        audio.sounds = new[] { new Sound { name = "Click" }, new Sound { name = "Chill", loop = true }, new Sound { name = "Musica", loop = true } };
        go.SetActive(true);
        return audio;
    }

    static AudioManager Sonidos()
    {
        AudioManager audio = Apagado<AudioManager>("AudioManager", out GameObject go);
        // The same index naming applies here: Sound_0_Chill, Sound_1_Click and
        // Sound_2_SonidoCompleted are the names the sound tests look up.
        audio.sounds = new[] { new Sound2 { name2 = "Chill", loop2 = true }, new Sound2 { name2 = "Click" }, new Sound2 { name2 = "SonidoCompleted" } };
        go.SetActive(true);
        return audio;
    }

    /// <summary>
    /// If no object has that name, GameObject.Find returns null and the GetComponent call throws. A
    /// missing source therefore fails the test outright.
    /// </summary>
    static AudioSource Fuente(string objeto) => GameObject.Find(objeto).GetComponent<AudioSource>();

    static UIManagerOptScript Ajustes()
    {
        // The Store and Rate buttons exist before the settings script is added. The first settings
        // test expects both of them hidden after one frame.
        EnRuta("Canvas/Panel/PanelButtons2/Window/Store");
        EnRuta("Canvas/Panel/PanelButtons2/Window/Rate");
        UIManagerOptScript ajustes = Nuevo<UIManagerOptScript>("UIManager");
        ajustes.volumen1 = Nuevo<Slider>("Music");
        ajustes.volumen2 = Nuevo<Slider>("Sound");
        // The banner object starts inactive. One test expects it switched on after a frame; the
        // no-ads test expects it switched off.
        ajustes.BannerManager = new GameObject("BannerManager");
        ajustes.BannerManager.SetActive(false);
        return ajustes;
    }

    static UIManagerStoreScript Tienda()
    {
        UIManagerStoreScript tienda = Nuevo<UIManagerStoreScript>("UIManager");
        tienda.cajaError = new GameObject("cajaError");
        tienda.cajaError.SetActive(false);
        // Seven real and seven test buy buttons, each on its own object, so a test can tell
        // exactly which ones the store locks.
        tienda.botonbuy1 = Boton(); tienda.botonbuy2 = Boton(); tienda.botonbuy3 = Boton(); tienda.botonbuy4 = Boton();
        tienda.botonbuy5 = Boton(); tienda.botonbuy6 = Boton(); tienda.botonbuy7 = Boton();
        tienda.botonTestbuy1 = Boton(); tienda.botonTestbuy2 = Boton(); tienda.botonTestbuy3 = Boton(); tienda.botonTestbuy4 = Boton();
        tienda.botonTestbuy5 = Boton(); tienda.botonTestbuy6 = Boton(); tienda.botonTestbuy7 = Boton();
        tienda.botonDesign = Boton("design");
        tienda.productoPools6 = new GameObject("productoPools6");
        return tienda;
    }

    /// <summary>The purchaser of the store scene; it shares the buy buttons and the error box with the store screen.</summary>
    static Purchaser Comprador(UIManagerStoreScript tienda)
    {
        Purchaser compras = Nuevo<Purchaser>("Purchaser");
        // Every public field of type Text gets its own Text object named after the field. This
        // covers the priceText and errorText fields the tests read without listing them; fields of
        // other types are wired below.
        foreach (FieldInfo campo in typeof(Purchaser).GetFields())
        {
            if (campo.FieldType == typeof(Text))
            {
                campo.SetValue(compras, Nuevo<Text>(campo.Name));
            }
        }
        // Buy buttons 1 to 7 and the error box are the same objects the store screen holds, so a
        // lock or error set by either script is seen by both.
        compras.botonbuy1 = tienda.botonbuy1; compras.botonbuy2 = tienda.botonbuy2; compras.botonbuy3 = tienda.botonbuy3;
        compras.botonbuy4 = tienda.botonbuy4; compras.botonbuy5 = tienda.botonbuy5; compras.botonbuy6 = tienda.botonbuy6;
        // Button 8 and the restore button belong only to the purchaser.
        compras.botonbuy7 = tienda.botonbuy7; compras.botonbuy8 = Boton(); compras.botonRestore = Boton();
        compras.cajaErrorIAP = tienda.cajaError;
        return compras;
    }

    static void ReiniciarTienda()
    {
        // This clears static state that outlives a scene, so one test's calling scene, design flag
        // or volume flag can't leak into the next.
        UIManagerStoreScript.changed = false;
        UIManagerSelScript0.callingScene = 0;
        UIManagerSelScript0.var_design = 0;
        AudioManager0.changedVolume = false;
        // The store controller and extension provider are private statics, reached by reflection.
        // Nulling them puts the purchaser back in its not-yet-initialized state, which the
        // error-box test relies on.
        typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(Purchaser).GetField("m_StoreExtensionProvider", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // The prices are emptied and billing is switched back on, undoing what the price test and
        // the billing-off test set.
        UnityPurchasing.prices.Clear();
        UnityPurchasing.billingAvailable = true;
    }

    /// <summary>A paid product, as only a test may hand to ProcessPurchase.</summary>
    static PurchaseEventArgs Pagado(string producto)
    {
        // Only the consumable product ID is typed Consumable; every other ID is treated as
        // NonConsumable.
        ProductType tipo = producto == Purchaser.kProductIDConsumable1 ? ProductType.Consumable : ProductType.NonConsumable;
        return new PurchaseEventArgs(new Product(new ProductDefinition(producto, tipo), "1"));
    }

    // ---------- settings ----------

    [Fact]
    public void Ajustes_CarganLosVolumenesYUnCambioLoGuardaYLoAplicaLaMusica()
    {
        Escena.Nueva();
        AudioManager0.changedVolume = false;
        // Setting primeraVez to 1 keeps the first-run defaults from replacing the stored volumes.
        // Musica0_LaPrimeraVezPoneLosVolumenesA03 leaves it unset and gets 0.3 instead.
        PlayerPrefs.SetInt("primeraVez", 1);
        PlayerPrefs.SetFloat("Conf_music", 0.4f);
        PlayerPrefs.SetFloat("Conf_sound", 0.6f);
        Musica0();
        UIManagerOptScript ajustes = Ajustes();
        GameObject tienda = GameObject.Find("Canvas/Panel/PanelButtons2/Window/Store");
        GameObject valorar = GameObject.Find("Canvas/Panel/PanelButtons2/Window/Rate");
        // The asserts after this frame expect both stored volumes loaded into the sliders, the
        // Store and Rate buttons hidden, and the banner shown.
        Host.Frame();

        Assert.False(tienda.activeSelf);
        Assert.False(valorar.activeSelf);
        Assert.True(ajustes.BannerManager.activeSelf);
        Assert.Equal(0.4f, ajustes.volumen1.value);
        Assert.Equal(0.6f, ajustes.volumen2.value);

        // The slider's handler is called by hand after setting the value. The test expects 0.9
        // saved to Conf_music and applied to the looping Chill source, while the Click effect
        // keeps the sound volume of 0.6.
        ajustes.volumen1.value = 0.9f;
        ajustes.volumenMusicChanged();
        Host.Frame();
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("Conf_music"));
        Assert.Equal(0.9f, Fuente("Sound_1_Chill").volume);
        Assert.Equal(0.6f, Fuente("Sound_0_Click").volume);
        // The false means no volume-changed flag is left pending once the frame has run.
        Assert.False(AudioManager0.changedVolume);

        // botonRateDown is expected to open a store web page, which Host records; botonBackDown is
        // expected to load Portada.
        ajustes.botonRateDown();
        Assert.Contains("play.google.com", Host.openedUrl);
        ajustes.botonBackDown();
        Assert.Equal("Portada", Application.loadedLevelName);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Ajustes_SinAnunciosEscondenElBanner()
    {
        Escena.Nueva();
        // With RemoveAds set, the banner is expected to be off after a frame even though it is
        // switched on just before.
        PlayerPrefs.SetInt("RemoveAds", 1);
        Musica0();
        UIManagerOptScript ajustes = Ajustes();
        ajustes.BannerManager.SetActive(true);
        Host.Frame();
        // activeSelf is checked rather than activeInHierarchy, so the script itself must have
        // deactivated the object.
        Assert.False(ajustes.BannerManager.activeSelf);
        Assert.Empty(Host.errors);
    }

    // ---------- store, purchases ----------

    [Fact]
    public void Tienda_DesdeAjustesBloqueaLoCompradoYVuelveAAjustes()
    {
        Escena.Nueva();
        ReiniciarTienda();
        PlayerPrefs.SetInt("primeraVez", 1);
        // Owning Master and Pools6 with modoPools6 at 2 should lock buy buttons 3 and 7, hide the
        // design button and show the Pools6 product, while buttons 1 and 4 stay buyable.
        PlayerPrefs.SetInt("Master", 1);
        PlayerPrefs.SetInt("modoPools6", 2);
        PlayerPrefs.SetInt("Pools6", 1);
        UIManagerStoreScript tienda = null;
        // The store screen is built only when the Store scene is loaded, the way that scene would
        // hold it.
        Host.sceneLoaded = escena => { if (escena == "Store") { tienda = Tienda(); } };
        Musica0();
        UIManagerOptScript ajustes = Ajustes();
        Host.Frame();

        ajustes.botonStoreDown();
        Host.Frame();
        // A callingScene of 0 marks the settings screen as the opener, and the back button later
        // returns to Settings because of it.
        Assert.Equal(0, UIManagerSelScript0.callingScene);
        Assert.NotNull(tienda);
        Assert.False(tienda.botonDesign.activeSelf);
        Assert.True(tienda.productoPools6.activeSelf);
        Assert.False(tienda.botonTestbuy1.activeSelf);
        Assert.False(Pulsable(tienda.botonbuy3));
        Assert.False(Pulsable(tienda.botonTestbuy3));
        Assert.False(Pulsable(tienda.botonbuy7));
        Assert.True(Pulsable(tienda.botonbuy1));
        Assert.True(Pulsable(tienda.botonbuy4));

        // Owning Genius plus raising changed makes the store re-check its locks on the next frame.
        // The test expects button 4 locked and the flag lowered again.
        PlayerPrefs.SetInt("Genius", 1);
        UIManagerStoreScript.changed = true;
        Host.Frame();
        Assert.False(Pulsable(tienda.botonbuy4));
        Assert.False(UIManagerStoreScript.changed);

        // The error box is opened by hand only to check that its close button hides it.
        tienda.cajaError.SetActive(true);
        tienda.botonCloseCajaDown();
        Assert.False(tienda.cajaError.activeSelf);
        tienda.botonBackDown();
        Assert.Equal("Settings", Application.loadedLevelName);
        Assert.Empty(Host.errors);
    }

    /// <summary>The level screen's store button: the store's back button returns to the level scene it was pressed in.</summary>
    [Theory]
    [InlineData("Levely5", 2)]
    [InlineData("Levely5_6x6", 3)]
    [InlineData("Levely5_7x7", 4)]
    [InlineData("Levely5_basic", 5)]
    public void Tienda_DesdeUnNivelVuelveASuEscena(string escena, int numero)
    {
        Escena.Nueva();
        ReiniciarTienda();
        UIManagerStoreScript tienda = null;
        Host.sceneLoaded = cargada => { if (cargada == "Store") { tienda = Tienda(); } };
        // The level scene is made current before the level screen and its sound manager are built.
        SceneManager.LoadScene(escena);
        Sonidos();
        UIManagerScript nivel = Nuevo<UIManagerScript>("UIManager");
        Host.Frame();

        nivel.botonStoreDown();
        Host.Frame();
        // Each level scene gets its own callingScene code, from 2 for Levely5 to 5 for
        // Levely5_basic. The store's back button maps that code back to a scene name.
        Assert.Equal(numero, UIManagerSelScript0.callingScene);
        tienda.botonBackDown();
        Assert.Equal(escena, Application.loadedLevelName);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Tienda_ConGrandeYEstanques6BloqueaTambienElSeptimoYMuestraDisenoYVuelveAlNivel()
    {
        Escena.Nueva();
        ReiniciarTienda();
        // A callingScene of 4 is the Levely5_7x7 code from the theory above, so back goes there.
        // var_design 1 is expected to show the design button.
        UIManagerSelScript0.callingScene = 4;
        UIManagerSelScript0.var_design = 1;
        // Owning Big with modoPools6 at 2 is expected to lock buttons 2 and 7.
        PlayerPrefs.SetInt("Big", 1);
        PlayerPrefs.SetInt("modoPools6", 2);
        Sonidos();
        UIManagerStoreScript tienda = Tienda();
        Host.Frame();
        Assert.True(tienda.botonDesign.activeSelf);
        Assert.False(Pulsable(tienda.botonbuy2));
        Assert.False(Pulsable(tienda.botonbuy7));
        tienda.botonBackDown();
        Assert.Equal("Levely5_7x7", Application.loadedLevelName);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Compras_EscribenLosPreciosYUnaCompraSinPagoNoCambiaNada()
    {
        Escena.Nueva();
        ReiniciarTienda();
        // priceText1..8 show these products, in this order, each at the price the store gives.
        string[] productos = { Purchaser.kProductIDNonConsumable1, Purchaser.kProductIDNonConsumable2, Purchaser.kProductIDNonConsumable3,
            Purchaser.kProductIDNonConsumable4, Purchaser.kProductIDNonConsumable5, Purchaser.kProductIDConsumable1,
            Purchaser.kProductIDNonConsumable6, Purchaser.kProductIDNonConsumable7 };
        // The price at index i is "i,99", so each price text can be matched to its product. For
        // example, priceText6 must show 5,99, the consumable's price.
        for (int i = 0; i < 8; i++)
        {
            UnityPurchasing.prices[productos[i]] = i + ",99";
        }
        Musica0();
        UIManagerStoreScript tienda = Tienda();
        Purchaser compras = Comprador(tienda);
        // The prices are checked only after two frames.
        Host.Frames(2);
        Assert.Equal(new[] { "0,99", "1,99", "2,99", "3,99", "4,99", "5,99", "6,99", "7,99" },
            new[] { compras.priceText1.text, compras.priceText2.text, compras.priceText3.text, compras.priceText4.text,
                compras.priceText5.text, compras.priceText6.text, compras.priceText7.text, compras.priceText8.text });

        // A buy made through the button alone grants nothing: Master and RemoveAds stay unset,
        // button 3 stays buyable and no error box opens.
        compras.BuyNonConsumable3();
        Host.Frames(2);
        Assert.Equal(0, PlayerPrefs.GetInt("Master", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds", 0));
        Assert.True(Pulsable(tienda.botonbuy3));
        Assert.False(tienda.cajaError.activeSelf);

        // Only a paid product, handed over here by the test, grants the part; the store then locks it.
        compras.ProcessPurchase(Pagado(Purchaser.kProductIDNonConsumable3));
        // After one frame the store has relocked its buttons. Master is expected to lock button 1
        // as well as button 3.
        Host.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("Master", 0));
        Assert.False(Pulsable(tienda.botonbuy3));
        Assert.False(Pulsable(tienda.botonbuy1));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Compras_AntesDeInicializarMuestranLaCajaDeErrorYCerrarlaDevuelveLosBotones()
    {
        Escena.Nueva();
        ReiniciarTienda();
        Musica0();
        UIManagerStoreScript tienda = Tienda();
        Purchaser compras = Comprador(tienda);
        Host.Frame();

        // A buy before initialization is expected to open the error box, put the connection
        // message in errorText1 and errorText9, and disable buy buttons, including the
        // purchaser-only button 8.
        compras.BuyNonConsumable1();
        Assert.True(tienda.cajaError.activeSelf);
        Assert.Equal("No products available for purchase! Check your internet connection", compras.errorText1.text);
        Assert.Equal(compras.errorText1.text, compras.errorText9.text);
        Assert.False(Pulsable(tienda.botonbuy1));
        Assert.False(Pulsable(compras.botonbuy8));

        // Closing the box through the store screen is expected to make the shared buttons buyable
        // again.
        tienda.botonCloseCajaDown();
        Assert.False(tienda.cajaError.activeSelf);
        Assert.True(Pulsable(tienda.botonbuy1));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Compras_ConElCobroApagadoAvisanYUnaCompraPideRevisarElCobro()
    {
        Escena.Nueva();
        ReiniciarTienda();
        // With billing off, the error box is expected to open by itself within two frames, showing
        // the billing-disabled message.
        UnityPurchasing.billingAvailable = false;
        Musica0();
        UIManagerStoreScript tienda = Tienda();
        Purchaser compras = Comprador(tienda);
        Host.Frames(2);
        Assert.True(tienda.cajaError.activeSelf);
        Assert.Equal("Billing disabled!", compras.errorText1.text);

        // A later buy switches the message to the billing one. NumSoluciones still reads back its
        // fallback of 3, so no solutions were granted.
        compras.BuyConsumable1();
        Assert.Equal("No products available for purchase! Check billing in device settings", compras.errorText1.text);
        Assert.Equal(3, PlayerPrefs.GetInt("NumSoluciones", 3));
        Assert.Empty(Host.errors);
    }

    [Theory]
    [InlineData("com.zaltarix.waterfountain.extrasolutions", "NumSoluciones", 18, false)]
    [InlineData("com.zaltarix.waterfountain.removeads", "RemoveAds", 1, true)]
    [InlineData("com.zaltarix.waterfountain.allparts", "Big", 1, true)]
    [InlineData("com.zaltarix.waterfountain.geniuspart", "Genius", 1, true)]
    [InlineData("com.zaltarix.waterfountain.maniacpart", "Maniac", 1, true)]
    [InlineData("com.zaltarix.waterfountain.pools6part", "Pools6", 1, true)]
    [InlineData("com.zaltarix.waterfountain.mixpart", "Mix", 1, true)]
    public void Compras_UnProductoPagadoDaSuClave(string producto, string clave, int valor, bool avisaALaTienda)
    {
        Escena.Nueva();
        ReiniciarTienda();
        Musica0();
        Purchaser compras = Comprador(Tienda());
        Host.Frames(2);

        // Each paid product must return Complete and set its key. The extra-solutions key ends at
        // 18, read with a fallback of 3; the others become 1.
        PurchaseProcessingResult resultado = compras.ProcessPurchase(Pagado(producto));
        Assert.Equal(PurchaseProcessingResult.Complete, resultado);
        // Per the data rows, only the consumable leaves changed false. Every non-consumable raises
        // it so the store relocks its buttons.
        Assert.Equal(valor, PlayerPrefs.GetInt(clave, 3));
        Assert.Equal(avisaALaTienda, UIManagerStoreScript.changed);
        Assert.Empty(Host.errors);
    }

    // ---------- level select and its panels ----------

    static SelectLevel1 Seleccion()
    {
        SelectLevel1 seleccion = Nuevo<SelectLevel1>("SelectLevel");
        // Fifty slots each for level frames, locks and check marks, one per level in a pack,
        // indexed from 0.
        seleccion.cuadroActivo = new GameObject[50];
        seleccion.candados = new GameObject[50];
        seleccion.checkOk = new GameObject[50];
        for (int i = 0; i < 50; i++)
        {
            seleccion.cuadroActivo[i] = new GameObject("cuadro" + i);
            seleccion.candados[i] = new GameObject("candado" + i);
            seleccion.checkOk[i] = new GameObject("check" + i);
        }
        seleccion.texto1 = Nuevo<Text>("texto1");
        seleccion.managerRewarded = new GameObject("managerRewarded");
        seleccion.flecha = new GameObject("flecha");
        return seleccion;
    }

    [Fact]
    public void Seleccion_AbreLosCandadosHastaElNivelMaximoDelPaqueteYOfreceElPremio()
    {
        Escena.Nueva();
        UIManagerSelScript0.parte = 2;
        // Pack p starts after 50*(p-1) levels. So levelMaxP2 = 53 maps to index 53 - 50 = 3:
        // indexes 0 to 3 are open, 0 to 2 are checked and 4 to 49 are locked, as the loop below
        // asserts.
        PlayerPrefs.SetInt("levelMaxP2", 53);
        PlayerPrefs.SetInt("modoHard", 1);
        SelectLevel1 seleccion = Seleccion();
        Host.Frame();

        for (int i = 0; i < 50; i++)
        {
            // A level is unlocked up to and including the max index, and checked only below it.
            Assert.Equal(i > 3, seleccion.candados[i].activeSelf);
            Assert.Equal(i < 3, seleccion.checkOk[i].activeSelf);
            Assert.Equal(i <= 3, seleccion.cuadroActivo[i].activeSelf);
        }
        // Without RemoveAds, the rewarded-ad offer is expected to be shown. The next test sets
        // RemoveAds and expects it hidden.
        Assert.True(seleccion.managerRewarded.activeSelf);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Seleccion_ElPaquete1EscribeSuNivelMaximoYSinAnunciosNoOfreceElPremio()
    {
        Escena.Nueva();
        UIManagerSelScript0.parte = 1;
        PlayerPrefs.SetInt("levelMaxP1", 7);
        PlayerPrefs.SetInt("modoEasy", 1);
        PlayerPrefs.SetInt("RemoveAds", 1);
        SelectLevel1 seleccion = Seleccion();
        Host.Frame();
        // Pack 1 has no offset, so levelMaxP1 = 7 is written as "7" and opens index 7 while index
        // 8 stays locked.
        Assert.Equal("7", seleccion.texto1.text);
        Assert.False(seleccion.candados[7].activeSelf);
        Assert.True(seleccion.candados[8].activeSelf);
        Assert.False(seleccion.managerRewarded.activeSelf);
        Assert.Empty(Host.errors);
    }

    static SwipeHandler1 Paneles()
    {
        SwipeHandler1 swipe = Nuevo<SwipeHandler1>("Swipe");
        // Two panels 400 units apart under one parent. Showing panel n moves the parent to x =
        // -400*(n-1): panel 2 is at -400, panel 3 at -800, panel 4 at -1200.
        swipe.paneles = new GameObject("Paneles").transform;
        swipe.panel1 = new GameObject("Panel1").transform;
        swipe.panel2 = new GameObject("Panel2").transform;
        swipe.panel1.parent = swipe.paneles;
        swipe.panel2.parent = swipe.paneles;
        swipe.panel2.position = new Vector3(400, 0, 0);
        // smoothSpeed sets how quickly the parent glides to its target. The tests give it 100
        // frames and compare to one decimal.
        swipe.smoothSpeed = 10f;
        return swipe;
    }

    static void Toque(TouchPhase fase, float x)
    {
        // Any earlier touch is replaced, so exactly one finger is down with the given phase at
        // height 300. A frame then runs so the swipe handler sees it.
        Host.touches.Clear();
        Host.touches.Add(new Touch { fingerId = 0, phase = fase, position = new Vector2(x, 300) });
        Host.Frame();
    }

    [Fact]
    public void Paneles_EmpiezanEnElPanelGuardadoYUnGolpeRapidoPasaAlSiguiente()
    {
        Escena.Nueva();
        UIManagerSelScript0.parte = 3;
        // ventana is preset to 1 so the assert after the first frame shows it was read from
        // panelP3 (3, at x = -800).
        UIManagerSelScript.ventana = 1;
        PlayerPrefs.SetInt("panelP3", 3);
        SwipeHandler1 swipe = Paneles();
        Host.Frame();
        Assert.Equal(3, UIManagerSelScript.ventana);
        Assert.Equal(-800f, swipe.paneles.position.x);

        // A 300-unit drag to the left over a few frames counts as a fast swipe. The panels follow
        // the finger past -800, and on release they move on to panel 4.
        Toque(TouchPhase.Began, 700);
        Toque(TouchPhase.Moved, 400);
        Assert.True(swipe.paneles.position.x < -800f);
        Toque(TouchPhase.Ended, 400);
        // With no touch left, 100 frames let the smoothing settle, which is why -1200 is compared
        // to one decimal.
        Host.touches.Clear();
        Host.Frames(100);
        Assert.Equal(4, UIManagerSelScript.ventana);
        Assert.Equal(-1200f, swipe.paneles.position.x, 1);
        Assert.Empty(Host.errors);
    }

    /// <summary>
    /// A level's button: the level's global number, its pack's scene (where a missing level file
    /// loads nothing), and the panel in view back on return.
    /// </summary>
    [Theory]
    [InlineData(2, 3, 53, "Levely5")]
    [InlineData(6, 1, 251, "Levely5_6x6")]
    [InlineData(8, 50, 400, "Levely5_7x7")]
    [InlineData(10, 2, 452, "Levely5_basic")]
    public void Seleccion_ElBotonDeUnNivelLoCargaEnLaEscenaDeSuPaqueteYGuardaElPanel(int parte, int nivel, int global, string escena)
    {
        Escena.Nueva();
        UIManagerSelScript0.parte = parte;
        UIManagerSelScript.ventana = 4;
        UIManagerSelScript.var_solucion = 1;
        // Both statics are set to nonzero so the test can see the level button reset them to 0.
        ControladorJuego.requiredFuentes = 7;
        // Every scene but SelLevel1 gets a SaveLoadManagerDesign with no piece prefabs, so the
        // level scene loads with nothing to place.
        Host.sceneLoaded = cargada => { if (cargada != "SelLevel1") Nuevo<SaveLoadManagerDesign>("SaveLoadManager").prefabPiezas = new GameObject[0]; };
        Musica0();
        UIManagerSelScript seleccion = Nuevo<UIManagerSelScript>("UIManager");
        Host.Frame();

        // The global number is 50*(parte-1) + nivel; for example parte 8 with nivel 50 gives 350 +
        // 50 = 400. Parts 2, 6, 8 and 10 map to Levely5, Levely5_6x6, Levely5_7x7 and
        // Levely5_basic.
        seleccion.botonLevelDown(nivel);
        Host.Frame();
        Assert.Equal(escena, Application.loadedLevelName);
        Assert.Equal(global, ControladorJuego.nivelActual);
        Assert.Equal(0, UIManagerSelScript.var_solucion);
        Assert.Equal(0, ControladorJuego.requiredFuentes);

        // ventana is cleared to 1 before returning to SelLevel1. The panel handler is expected to
        // bring back panel 4 (x = -1200) from what the level button saved.
        UIManagerSelScript.ventana = 1;
        SceneManager.LoadScene("SelLevel1");
        SwipeHandler1 swipe = Paneles();
        Host.Frame();
        Assert.Equal(4, UIManagerSelScript.ventana);
        Assert.Equal(-1200f, swipe.paneles.position.x);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Paneles_UnArrastreLentoVuelveAlPanelDeSalida()
    {
        Escena.Nueva();
        UIManagerSelScript0.parte = 1;
        PlayerPrefs.SetInt("panelP1", 2);
        SwipeHandler1 swipe = Paneles();
        Host.Frame();
        Toque(TouchPhase.Began, 700);
        // The finger moves only 20 units over about 32 frames. That slow drag should not change
        // panel, so the view springs back to panel 2 at -400.
        Toque(TouchPhase.Moved, 690);
        Host.Frames(30);
        Toque(TouchPhase.Moved, 680);
        Toque(TouchPhase.Ended, 680);
        Host.touches.Clear();
        Host.Frames(100);
        Assert.Equal(2, UIManagerSelScript.ventana);
        Assert.Equal(-400f, swipe.paneles.position.x, 1);
        Assert.Empty(Host.errors);
    }

    [Theory]
    [InlineData(TouchPhase.Ended)]
    [InlineData(TouchPhase.Canceled)]
    public void Paneles_TrasUnaPausaOUnToqueCanceladoVuelvenAlPanelDeSalida(TouchPhase fin)
    {
        Escena.Nueva();
        UIManagerSelScript0.parte = 1;
        PlayerPrefs.SetInt("panelP1", 2);
        SwipeHandler1 swipe = Paneles();
        Host.Frame();
        Toque(TouchPhase.Began, 700);
        Toque(TouchPhase.Moved, 400);
        // A Stationary phase between the drag and the release stands for a pause. Whether the
        // touch then ends or is cancelled, the 300-unit drag does not change panel.
        Toque(TouchPhase.Stationary, 400);
        Toque(fin, 400);
        Host.touches.Clear();
        Host.Frames(100);
        Assert.Equal(2, UIManagerSelScript.ventana);
        Assert.Equal(-400f, swipe.paneles.position.x, 1);
    }

    // ---------- music and sounds ----------

    [Fact]
    public void Musica0_UnaSolaEntreEscenasConSusVolumenesYSeVaEnUnNivel()
    {
        Escena.Nueva();
        PlayerPrefs.SetInt("primeraVez", 1);
        PlayerPrefs.SetFloat("Conf_music", 0.5f);
        PlayerPrefs.SetFloat("Conf_sound", 0.2f);
        AudioManager0 segunda = null;
        // If the Settings scene builds a second manager, the first keeps the instance and the
        // second is expected to destroy itself. segunda == null uses Unity's overloaded equality,
        // which is true for a destroyed component.
        Host.sceneLoaded = escena => { if (escena == "Settings") { segunda = Musica0(); } };
        AudioManager0 primera = Musica0();
        Host.Frame();
        Assert.True(Fuente("Sound_1_Chill").isPlaying);
        Assert.Equal(0.5f, Fuente("Sound_2_Musica").volume);

        SceneManager.LoadScene("Settings");
        Host.Frame();
        Assert.Same(primera, AudioManager0.instance);
        // Assert.Null would not do here: a destroyed component is still a live C# reference, and
        // only Unity's == reports it as null.
        Assert.True(segunda == null);
        primera.PlaySound("Click");
        Assert.True(Fuente("Sound_0_Click").isPlaying);
        Assert.Equal(0.2f, Fuente("Sound_0_Click").volume);

        // Loading a level scene is expected to destroy the menu music manager along with its sound
        // sources.
        SceneManager.LoadScene("Levely5_basic");
        Host.Frame();
        Assert.True(primera == null);
        Assert.Null(GameObject.Find("Sound_1_Chill"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Musica0_LaPrimeraVezPoneLosVolumenesA03()
    {
        Escena.Nueva();
        // With primeraVez unset, the manager is expected to store 0.3 as the music volume and play
        // Chill at it.
        Musica0();
        Host.Frame();
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Conf_music"));
        Assert.Equal(0.3f, Fuente("Sound_1_Chill").volume);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void Sonidos_SuenanYCallanPorNombreUnaSolaVezYSeVanEnSelLevel1()
    {
        Escena.Nueva();
        PlayerPrefs.SetFloat("Conf_music", 0.5f);
        PlayerPrefs.SetFloat("Conf_sound", 0.3f);
        AudioManager segundo = null;
        Host.sceneLoaded = escena => { if (escena == "Levely5") { segundo = Sonidos(); } };
        AudioManager primero = Sonidos();
        Host.Frame();
        Assert.True(Fuente("Sound_0_Chill").isPlaying);
        // Chill, the looping track, plays at the music volume of 0.5 rather than the sound volume
        // of 0.3.
        Assert.Equal(0.5f, Fuente("Sound_0_Chill").volume);

        SceneManager.LoadScene("Levely5");
        Host.Frame();
        Assert.Same(primero, AudioManager.instance);
        Assert.True(segundo == null);
        AudioManager.instance.PlaySound("SonidoCompleted");
        // The test expects SonidoCompleted at 0.5, within three decimals.
        Assert.Equal(0.5f, Fuente("Sound_2_SonidoCompleted").volume, 3);
        AudioManager.instance.StopSound("Chill");
        Assert.False(Fuente("Sound_0_Chill").isPlaying);
        // Stopping an unknown name must not log an error; the final check on Host.errors covers
        // it.
        AudioManager.instance.StopSound("Nada");

        // This level-side manager is expected to be destroyed on reaching SelLevel1, taking its
        // sources with it.
        SceneManager.LoadScene("SelLevel1");
        Host.Frame();
        Assert.True(primero == null);
        Assert.Null(GameObject.Find("Sound_1_Click"));
        Assert.Empty(Host.errors);
    }

    // ---------- ads ----------

    /// <summary>The ad service's callbacks hooked by earlier tests' scenes are dropped, and the cached ads with them.</summary>
    static InicializarInterstitialAdcolony AnunciosAdColony(int red, int redPremio)
    {
        // The AdColony event fields are private statics. Nulling them drops every handler that
        // earlier tests' scripts attached, so only the new script's handlers run.
        foreach (string evento in new[] { "OnRequestInterstitial", "OnRequestInterstitialFailedWithZone", "OnExpiring", "OnOpened", "OnClosed", "OnRewardGranted" })
        {
            typeof(AdColony.Ads).GetField(evento, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        // No zone is unfilled, and all cached ads, availability flags and state codes are cleared
        // before the script starts.
        AdColony.Ads.unfilled = new string[0];
        InicializarInterstitialAdcolony._ad = null;
        InicializarInterstitialAdcolony._ad1 = null;
        InicializarInterstitialAdcolony.IsAdAvailable = false;
        InicializarInterstitialAdcolony.IsAdAvailable0 = false;
        InicializarInterstitialAdcolony.estadoInterstitial = 0;
        InicializarInterstitialAdcolony.estadoRewarded = 0;
        // network and rewnetwork choose which ads the script requests. With 5 and 0 in the expiry
        // test, no rewarded ad is requested and _ad1 stays null.
        PlayerPrefs.SetInt("network", red);
        PlayerPrefs.SetInt("rewnetwork", redPremio);
        InicializarInterstitialAdcolony anuncios = Nuevo<InicializarInterstitialAdcolony>("Ads");
        anuncios.label1 = Nuevo<Text>("label");
        return anuncios;
    }

    [Fact]
    public void AnunciosAdColony_CarganAmbosMuestranYRecuerdanElPremio()
    {
        Escena.Nueva();
        InicializarInterstitialAdcolony anuncios = AnunciosAdColony(3, 4);
        // After three frames both ads are expected cached: state 1 for each, both availability
        // flags set, and the label showing 1.
        Host.Frames(3);
        Assert.Equal(1, InicializarInterstitialAdcolony.estadoInterstitial);
        Assert.Equal(1, InicializarInterstitialAdcolony.estadoRewarded);
        Assert.True(InicializarInterstitialAdcolony.IsAdAvailable);
        Assert.True(InicializarInterstitialAdcolony.IsAdAvailable0);
        Assert.Equal("1", anuncios.label1.text);

        // Showing the interstitial is expected to clear IsAdAvailable at once, move to state 2
        // after a frame, and return to 1 two frames later with a new ad.
        InicializarInterstitialAdcolony.PlayAdInt();
        Assert.False(InicializarInterstitialAdcolony.IsAdAvailable);
        Host.Frame();
        Assert.Equal(2, InicializarInterstitialAdcolony.estadoInterstitial);
        Host.Frames(2);
        Assert.Equal(1, InicializarInterstitialAdcolony.estadoInterstitial);

        // Showing the rewarded ad is expected to leave its state at 4 after a frame, while the
        // cached interstitial stays available.
        InicializarInterstitialAdcolony.PlayAdRew();
        Host.Frame();
        Assert.Equal(4, InicializarInterstitialAdcolony.estadoRewarded);
        Assert.True(InicializarInterstitialAdcolony.IsAdAvailable);
        Assert.Equal(1, InicializarInterstitialAdcolony.estadoInterstitial);
        Host.Frames(2);
        Assert.Equal(1, InicializarInterstitialAdcolony.estadoRewarded);

        // The interstitial expires after the rewarded request: its own flags clear and its
        // replacement is cached as an interstitial.
        AdColony.Ads.Expire(InicializarInterstitialAdcolony._ad);
        Assert.Equal(3, InicializarInterstitialAdcolony.estadoInterstitial);
        Assert.True(InicializarInterstitialAdcolony.IsAdAvailable0);
        Host.Frame();
        Assert.True(InicializarInterstitialAdcolony.IsAdAvailable);

        // The rewarded ad is shown while the next interstitial is still being requested.
        InicializarInterstitialAdcolony.PlayAdInt();
        Host.Frame();
        InicializarInterstitialAdcolony.PlayAdRew();
        Host.Frame();
        Assert.True(InicializarInterstitialAdcolony.IsAdAvailable);
        // _ad must hold an ad from zoneId1, the interstitial zone, not one from the rewarded zone.
        Assert.Equal(anuncios.zoneId1, InicializarInterstitialAdcolony._ad.ZoneId);
        Assert.Equal(4, InicializarInterstitialAdcolony.estadoRewarded);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AnunciosAdColony_SiElInterstitialNoLlegaSePideElPremio()
    {
        Escena.Nueva();
        InicializarInterstitialAdcolony anuncios = AnunciosAdColony(3, 4);
        // Marking zoneId1 unfilled makes the interstitial request fail. The rewarded ad is still
        // requested and cached.
        AdColony.Ads.unfilled = new[] { anuncios.zoneId1 };
        Host.Frames(3);
        Assert.False(InicializarInterstitialAdcolony.IsAdAvailable);
        Assert.True(InicializarInterstitialAdcolony.IsAdAvailable0);
        Assert.Equal(1, InicializarInterstitialAdcolony.estadoRewarded);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AnunciosAdColony_UnAnuncioQueCaducaSeVuelveAPedir()
    {
        Escena.Nueva();
        AnunciosAdColony(5, 0);
        Host.Frames(3);
        Assert.Equal(1, InicializarInterstitialAdcolony.estadoInterstitial);
        Assert.Null(InicializarInterstitialAdcolony._ad1);
        // The cached ad is kept so the test can check that the re-request brings a different
        // object.
        AdColony.InterstitialAd caducado = InicializarInterstitialAdcolony._ad;

        AdColony.Ads.Expire(caducado);
        Assert.Equal(3, InicializarInterstitialAdcolony.estadoInterstitial);
        Assert.False(InicializarInterstitialAdcolony.IsAdAvailable);
        Host.Frame();
        Assert.Equal(1, InicializarInterstitialAdcolony.estadoInterstitial);
        Assert.NotSame(caducado, InicializarInterstitialAdcolony._ad);
        Assert.True(InicializarInterstitialAdcolony.IsAdAvailable);

        // The scene is loaded again: the old scene's handlers are gone, so an expiring ad is
        // asked for once.
        SceneManager.LoadScene("Menu");
        // The new scene's script attaches its own handlers, while the earlier scene's script was
        // destroyed by the load.
        Nuevo<InicializarInterstitialAdcolony>("Ads").label1 = Nuevo<Text>("label");
        Host.Frames(2);
        int pedidos = 0;
        // Requests are counted from here on; exactly one after the expiry means no handler from
        // the old scene asked as well.
        AdColony.Ads.OnRequestInterstitial += delegate { pedidos++; };
        AdColony.Ads.Expire(InicializarInterstitialAdcolony._ad);
        Host.Frame();
        Assert.Equal(1, pedidos);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void AnunciosAdMobAppLovinEIntervalo_ArrancanCarganYGuardan()
    {
        Escena.Nueva();
        // AppLovin's key and load flags and the AdMob state are reset, so this test sees them set
        // only by the scripts it creates.
        AppLovin.sdkKey = null;
        AppLovin.initialized = AppLovin.interstitialLoaded = AppLovin.rewardedLoaded = false;
        InicializarInterstitial.estadoInterstitialAdmob = 0;
        Nuevo<InicializarInterstitial>("AdMob");
        Nuevo<InicializarInterstAppLovin>("AppLovin");
        ObjectRemoteS remoto = Nuevo<ObjectRemoteS>("Remote");
        remoto.textInterval = Nuevo<Text>("t");
        remoto.textInterval1 = Nuevo<Text>("t1");
        Host.Frame();
        Assert.True(AppLovin.interstitialLoaded);
        Assert.True(AppLovin.rewardedLoaded);
        // ObjectRemoteS is expected to store intervalRewarded as 1 and write both intervals with a
        // leading space.
        Assert.Equal(1, PlayerPrefs.GetInt("intervalRewarded"));
        Assert.Equal(" 1", remoto.textInterval.text);
        Assert.Equal(" 0", remoto.textInterval1.text);
        // The AdMob interstitial is expected to load one frame later than the AppLovin ads.
        Assert.False(InicializarInterstitial.InterstitialLoaded);

        Host.Frame();
        Assert.True(InicializarInterstitial.InterstitialLoaded);
        Assert.Equal(1, InicializarInterstitial.estadoInterstitialAdmob);
        // Showing the AdMob interstitial is expected to move its state to 2 and clear its loaded
        // flag.
        EasyGoogleMobileAds.GetInterstitialManager().GetInterstitial().Show();
        Assert.Equal(2, InicializarInterstitial.estadoInterstitialAdmob);
        Assert.False(InicializarInterstitial.InterstitialLoaded);
        Assert.Empty(Host.errors);
    }

    // ---------- scene changes ----------

    [Fact]
    public void CambioDeEscena_ElBotonStartFundeCargaLaEscenaYElFundidoSeVa()
    {
        Escena.Nueva();
        DemoScript demo = Nuevo<DemoScript>("Demo");
        demo.scene = "Portada";
        demo.loadToColor = new Color(1, 0, 0);
        // Clicking the Start GUI button is expected to create a Fader object aimed at the demo's
        // scene.
        Host.ClickGui("Start");
        Host.Frame();
        Fader fader = GameObject.Find("Fader").GetComponent<Fader>();
        Assert.Equal("Portada", fader.fadeScene);
        // After 60 frames the fade is past half opacity and drawn as one full-screen rectangle in
        // the chosen red at the current alpha. The scene has not changed yet.
        Host.Frames(60);
        Assert.True(fader.alpha > 0.5f);
        Assert.Equal((new Rect(0, 0, Screen.width, Screen.height), new Color(1, 0, 0, fader.alpha)), Assert.Single(Host.guiDrawn));
        Assert.NotEqual("Portada", Application.loadedLevelName);
        // By frame 110 the scene has loaded and the fader has survived the load. After 110 more
        // frames it has destroyed itself and draws nothing.
        Host.Frames(50);
        Assert.Equal("Portada", Application.loadedLevelName);
        Assert.True(fader != null);
        Host.Frames(110);
        Assert.True(fader == null);
        Assert.Empty(Host.guiDrawn);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void CambioDeEscena_SoltarReturnCargaLaEscena()
    {
        Escena.Nueva();
        Nuevo<DemoSceneSwitcher>("Switcher").sceneToLoad = "Store";
        // The scene is expected to load when Return is released, not while it is held.
        Host.SetKey("return", true);
        Host.Frame();
        Assert.NotEqual("Store", Application.loadedLevelName);
        Host.SetKey("return", false);
        Host.Frame();
        Assert.Equal("Store", Application.loadedLevelName);
        Assert.Empty(Host.errors);
    }

    // ---------- small UI scripts ----------

    [Fact]
    public void ScriptsDeUI_EscribenSusTextosYMuestranLosBotones()
    {
        Escena.Nueva();
        ExampleCharacterSelector selector = Nuevo<ExampleCharacterSelector>("Selector");
        selector.text = Nuevo<Text>("nombre");
        // ShowSliderValue sits on the same object as a Text, which it writes into.
        ShowSliderValue valor = Nuevo<Text>("Valor").gameObject.AddComponent<ShowSliderValue>();
        CajaSolution caja = Nuevo<CajaSolution>("Caja");
        caja.buttonCancel = Boton("Cancel");
        caja.buttonOk = Boton("Ok");
        caja.buttonCancel.SetActive(false);
        caja.buttonOk.SetActive(false);
        Host.Frame();

        selector.Select("Knight");
        // 0.456 is expected to be shown as a whole percent, 46%.
        valor.UpdateLabel(0.456f);
        Assert.Equal("Knight selected", selector.text.text);
        Assert.Equal("46%", valor.GetComponent<Text>().text);
        Assert.True(caja.buttonCancel.activeSelf);
        Assert.True(caja.buttonOk.activeSelf);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ScriptsQueMueven_AvanzanSiguenLaBolaYSeInclinanHaciaElPuntero()
    {
        Escena.Nueva();
        script movil = Nuevo<script>("Movil");
        // The test expects x = 2 after 50 frames at speed 2.
        movil.speed = 2f;
        GameObject bola = new GameObject("Bola");
        bola.AddComponent<SphereCollider>().radius = 0.5f;
        sigueBola sigue = Nuevo<sigueBola>("Sigue");
        sigue.bola = bola;
        sigue.bolaTransform = bola.transform;
        // The follower carries a trigger sphere, and the ball has a solid one. The test expects
        // the follower to move onto the ball at (3, 4, 5) and test1 to read 1.
        SphereCollider zona = sigue.gameObject.AddComponent<SphereCollider>();
        zona.isTrigger = true;
        sigue.transform.position = new Vector3(10, 0, 0);
        TiltWindow ventana = Nuevo<TiltWindow>("Ventana");
        // The pointer is at the top-right corner of the screen, where the window is expected to
        // tilt to Euler(-3, 5, 0).
        Host.mousePosition = new Vector3(Host.screenWidth, Host.screenHeight, 0);
        bola.transform.position = new Vector3(3, 4, 5);

        Host.Frames(50);
        Assert.Equal(2f, movil.transform.position.x, 3);
        Assert.Equal(new Vector3(3, 4, 5), sigue.transform.position);
        Assert.Equal(1f, sigue.test1);
        Quaternion esperada = Quaternion.Euler(-3f, 5f, 0f);
        Quaternion giro = ventana.transform.localRotation;
        // Only the x, y and z components are compared, each within 0.001; w is left unchecked.
        Assert.True(Math.Abs(giro.x - esperada.x) < 1e-3 && Math.Abs(giro.y - esperada.y) < 1e-3 && Math.Abs(giro.z - esperada.z) < 1e-3);
        Assert.Empty(Host.errors);
    }
}
