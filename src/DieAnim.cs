/*
 * Each enable spawns Prefab as a child of this transform and destroys that copy 5 seconds later.
 */
using UnityEngine;

public class DieAnim : MonoBehaviour
{
    public GameObject Prefab;
    void OnEnable()
    {
        var obj = GameObject.Instantiate(Prefab, transform);
        GameObject.Destroy(obj,5);
    }
}
