/*
 * Saves and loads level layouts as binary-serialized Save objects that hold parallel lists of
 * piece names, positions and fixed flags. Start loads either the level layout or its solution,
 * depending on UIManagerSelScript.var_solucion, then passes the number of Cub pieces to
 * ControladorJuego.requiredFuentes. Loading reads a TextAsset from Resources and instantiates
 * every prefab whose name occurs in each saved name. Saving writes into Assets/Resources, the
 * folder the loaders read from.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SaveLoadManagerDesign : MonoBehaviour
{
    public bool checkSalvar;

    public bool checkCargar;

    public GameObject[] prefabPiezas;

    private GameObject prefabPieza1;

    private string nombre;

    public GameObject[] respawns;

    public int contadorFuentes;

    private void Start()
    {
        contadorFuentes = 0;
        if (UIManagerSelScript.var_solucion == 0)
        {
            doCargarEscena();
        }
        else
        {
            doCargarEscenaSolucion();
            // A solution is shown once: the next level loaded is played.
            UIManagerSelScript.var_solucion = 0;
        }
        // This runs after loading so the count includes every loaded Cub piece.
        ControladorJuego.requiredFuentes = contadorFuentes;
    }

    public void salvarEscena()
    {
        checkSalvar = true;
        Save save = CreateSaveGameObject();
        // A relative path, so it resolves against the working directory, which in the Unity editor
        // is the project folder.
        string path = "Assets/Resources/";
        BinaryFormatter bf = new BinaryFormatter();
        // For example, level 7 writes gamesave7.bytes, which Resources.Load later finds as
        // gamesave7 because the .bytes extension imports it as a TextAsset.
        string fileName = "gamesave" + ControladorJuego.nivelActual + ".bytes";
        if (File.Exists(path + fileName))
        {
            File.Delete(path + fileName);
        }
        FileStream file = File.Create(path + fileName);
        bf.Serialize(file, save);
        file.Close();
    }

    public void salvarEscenaSolucion()
    {
        checkSalvar = true;
        Save save = CreateSaveGameObject();
        string path = "Assets/Resources/";
        BinaryFormatter bf = new BinaryFormatter();
        string fileName = "solu" + ControladorJuego.nivelActual + ".bytes";
        if (File.Exists(path + fileName))
        {
            File.Delete(path + fileName);
        }
        FileStream file = File.Create(path + fileName);
        bf.Serialize(file, save);
        file.Close();
    }

    public void doCargarEscena()
    {
        checkCargar = true;
        string levelname;
        // Level 0 falls back to the first level's file.
        if (ControladorJuego.nivelActual != 0)
        {
            levelname = "gamesave" + ControladorJuego.nivelActual;
        }
        else
        {
            levelname = "gamesave1";
        }
        TextAsset data = Resources.Load<TextAsset>(levelname);
        // When no file exists for the level, nothing is spawned and the Cub count stays 0.
        if (data != null)
        {
            Stream stream = new MemoryStream(data.bytes);
            BinaryFormatter formatter = new BinaryFormatter();
            Save save = (Save)formatter.Deserialize(stream);
            for (int j = 0; j < save.pieza.Count; j++)
            {
                string prefabPieza = save.pieza[j];
                float posX = save.positionx[j];
                float posY = save.positiony[j];
                float posZ = save.positionz[j];
                string esPiezaFija;
                // A fijo list shorter than pieza throws on indexing, and the catch treats that
                // entry as not fixed.
                try
                {
                    esPiezaFija = save.fijo[j];
                }
                catch
                {
                    esPiezaFija = "N";
                }
                // Counting uses the saved name alone, so a Cub entry counts even if no prefab
                // matches it.
                if (prefabPieza.Contains("Cub"))
                {
                    contadorFuentes++;
                }
                int i = 0;
                foreach (GameObject item in prefabPiezas)
                {
                    // Saved names are scene object names such as a prefab name followed by
                    // (Clone), so Contains finds the prefab; every prefab whose name is a
                    // substring also matches and spawns its own copy, and i always equals item's
                    // index.
                    if (prefabPieza.Contains(prefabPiezas[i].name))
                    {
                        prefabPieza1 = item;
                        GameObject piezaNueva = Object.Instantiate(prefabPieza1, new Vector3(posX, posY, posZ), Quaternion.identity);
                        if (esPiezaFija == "Y")
                        {
                            doFijarPieza(piezaNueva);
                        }
                    }
                    i++;
                }
            }
        }
    }

    public void doCargarEscenaSolucion()
    {
        checkCargar = true;
        string levelname;
        if (ControladorJuego.nivelActual != 0)
        {
            levelname = "solu" + ControladorJuego.nivelActual;
        }
        else
        {
            levelname = "solu1";
        }
        TextAsset data = Resources.Load<TextAsset>(levelname);
        if (data != null)
        {
            Stream stream = new MemoryStream(data.bytes);
            BinaryFormatter formatter = new BinaryFormatter();
            Save save = (Save)formatter.Deserialize(stream);
            for (int j = 0; j < save.pieza.Count; j++)
            {
                string prefabPieza = save.pieza[j];
                float posX = save.positionx[j];
                float posY = save.positiony[j];
                float posZ = save.positionz[j];
                string esPiezaFija;
                try
                {
                    esPiezaFija = save.fijo[j];
                }
                catch
                {
                    esPiezaFija = "N";
                }
                if (prefabPieza.Contains("Cub"))
                {
                    contadorFuentes++;
                }
                int i = 0;
                foreach (GameObject item in prefabPiezas)
                {
                    if (prefabPieza.Contains(prefabPiezas[i].name))
                    {
                        prefabPieza1 = item;
                        GameObject piezaNueva = Object.Instantiate(prefabPieza1, new Vector3(posX, posY, posZ), Quaternion.identity);
                        if (esPiezaFija == "Y")
                        {
                            doFijarPieza(piezaNueva);
                        }
                    }
                    i++;
                }
            }
        }
    }

    private void doFijarPieza(GameObject pieza)
    {
        // GetComponent returns null when the component is absent, so the property access throws
        // and the code falls back to ControlFijo; a piece with neither stays unfixed.
        try
        {
            ControlPieza controlPieza = pieza.GetComponent<ControlPieza>();
            controlPieza.esPiezaFija = true;
        }
        catch
        {
            try
            {
                ControlFijo controlFijo = pieza.GetComponent<ControlFijo>();
                controlFijo.esPiezaFija = true;
            }
            catch
            {
            }
        }
    }

    private Save CreateSaveGameObject()
    {
        // Collects every object tagged Pieza, and all five lists get exactly one entry per object
        // so their indexes stay aligned.
        respawns = GameObject.FindGameObjectsWithTag("Pieza");
        Save save = new Save();
        int i = 0;
        foreach (GameObject pieza in respawns)
        {
            save.pieza.Add(pieza.transform.name);
            save.positionx.Add(pieza.transform.position.x);
            save.positiony.Add(pieza.transform.position.y);
            save.positionz.Add(pieza.transform.position.z);
            string pieceIsFixed = "N";
            // ControlPieza is read, then ControlFijo, as the loaders set them; objects with neither
            // are saved as N.
            try
            {
                ControlPieza controlPieza = pieza.GetComponent<ControlPieza>();
                if (controlPieza.esPiezaFija)
                {
                    pieceIsFixed = "Y";
                }
            }
            catch
            {
                try
                {
                    ControlFijo controlFijo = pieza.GetComponent<ControlFijo>();
                    if (controlFijo.esPiezaFija)
                    {
                        pieceIsFixed = "Y";
                    }
                }
                catch
                {
                }
            }
            save.fijo.Add(pieceIsFixed);
            i++;
        }
        save.level = ControladorJuego.nivelActual;
        return save;
    }
}
