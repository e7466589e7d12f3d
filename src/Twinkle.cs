/*
 * The Update method has an empty body, so the component changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Twinkle : MonoBehaviour
{
    public void Update()
    {
    }
}
