/*
 * Initialises each active StarNormal in this object's hierarchy on Start.
 */
using System.Linq;
using UnityEngine;

public class InitStar : MonoBehaviour
{
    public void Start()
    {
        GetComponentsInChildren<StarNormal>().ToList().ForEach(a => 
        {
            a.Init();
        });
    }
}
