/*
 * PrintEvent does nothing, so calling it has no effect.
 */
using UnityEngine;

public class ExampleClass : MonoBehaviour
{
    public void PrintEvent(string s)
    {
    }
}
