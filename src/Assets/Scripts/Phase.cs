/*
 * Serializable pair of a phase title and its multi-line instruction text.
 */
using UnityEngine;

[System.Serializable]
public class Phase
{
    public string title;
    [TextArea]
    public string instruction;
}
