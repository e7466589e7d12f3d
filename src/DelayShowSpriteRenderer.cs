/*
 * Keeps this object's SpriteRenderer hidden for 500 ms of real time after each enable. An object
 * without a SpriteRenderer is left untouched.
 */
using System.Threading.Tasks;

using UnityEngine;

public class DelayShowSpriteRenderer : MonoBehaviour
{
    async void OnEnable()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.enabled = false;
            await Task.Delay(500);
            sr.enabled = true;
        }
    }
}
