/*
 * Declares one parameterless ItemInit method for UI item types to implement.
 */
using UnityEngine;

public interface UIItemInit
{
    void ItemInit();
}
