/*
 * Stores an integer item id on a GameObject and has no behaviour.
 */
using UnityEngine;

public class GuoChangItem : MonoBehaviour
{
    public int ItemId;
}
