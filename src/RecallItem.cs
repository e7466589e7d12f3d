/*
 * Carries the recall config id that RecallPanel1 assigns to each button it instantiates.
 */
using UnityEngine;

public class RecallItem : MonoBehaviour
{
    public int ItemID;
}
