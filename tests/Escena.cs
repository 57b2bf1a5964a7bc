using System.IO;
using UnityStandIn;
using Xunit;

// The stand-in's world is one static engine, as Unity's is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What every test starts from: an empty scene, with the repository as the working folder.</summary>
public static class Escena
{
    public static readonly string Raiz = BuscarRaiz();

    private static readonly string Preferencias = Path.Combine(Path.GetTempPath(), "fuentes-tests-" + System.Environment.ProcessId);

    /// <summary>Also starts each test with no PlayerPrefs, in a folder of its own.</summary>
    public static void Nueva()
    {
        if (Directory.Exists(Preferencias))
        {
            Directory.Delete(Preferencias, true);
        }
        Host.persistentDataPath = Preferencias;
        Host.Reset();
        Host.workingFolder = Raiz;
    }

    private static string BuscarRaiz()
    {
        string carpeta = Directory.GetCurrentDirectory();
        while (!File.Exists(Path.Combine(carpeta, "Game.slnx")))
        {
            carpeta = Path.GetDirectoryName(carpeta);
        }
        return carpeta;
    }
}
