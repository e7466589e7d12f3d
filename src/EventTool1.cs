/*
 * Defines a MonoBehaviour whose Start and Update methods do nothing.
 */
using UnityEngine;

public class EventTool1 : MonoBehaviour
{
    
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
