/*
 * Holds no settings; Awake only stores this instance in a static field.
 */
using UnityEngine;

public class DoremyConfig : MonoBehaviour
{
    public static DoremyConfig Instance;

    private void Awake()
    {
        Instance = this;
    }
}
