/*
 * Serializable holder for a level number plus lists of piece strings, x/y/z positions and fijo
 * strings.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class Save
{
    public int level;
    public List<string> pieza = new List<string>();
    public List<float> positionx = new List<float>();
    public List<float> positiony = new List<float>();
    public List<float> positionz = new List<float>();
    public List<string> fijo = new List<string>();
}
