/*
 * Holds no settings; Awake only stores this instance in a static field.
 */
using UnityEngine;

public class ReimuConfig : MonoBehaviour
{
    public static ReimuConfig Instance;

    private void Awake()
    {
        Instance = this;
    }
}
