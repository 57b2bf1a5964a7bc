using System.IO;
using UnityStandIn;
using Xunit;

// The stand-in's world is one static engine, as Unity's is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What every test starts from: an empty scene, with the repository as the working folder.</summary>
public static class Escena
{
    public static readonly string Raiz = BuscarRaiz();

    public static void Nueva()
    {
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
