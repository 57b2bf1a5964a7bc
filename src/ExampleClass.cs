/*
 * Neither the empty constructor nor PrintEvent does anything, so calling PrintEvent has no effect.
 */
using UnityEngine;

public class ExampleClass : MonoBehaviour
{
    public ExampleClass()
    {

    }

    public void PrintEvent(string s)
    {
    }
}
