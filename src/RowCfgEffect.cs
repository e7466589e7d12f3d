/*
 * Holds one effect row: an id, annotate text, enumName and a path string.
 */
using System.Dynamic;
using UnityEngine;

public class RowCfgEffect
{
    public int id;
    public string annotate;
    public string enumName;
    public string path;
}
