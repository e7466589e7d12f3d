/*
 * Holds a list of Materials; this class has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class Materials : MonoBehaviour
{
    public List<Material> MaterialList;
}
