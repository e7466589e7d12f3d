/*
 * Places helper prefabs under holder transforms named after each entry's Type, and removes them
 * again. Normal entries share one holder per Type, and a new holder with a configured Track is
 * created when none exists. Special entries go only under holders that already exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class AuxItemMgr : MonoBehaviour
{
    public Transform Normal;
    public Transform Special;
    public void Add(AuxItemData data)
    {
        if (data.IsNormal)
        {
            // The prefab goes under the first holder whose name matches, and the method returns,
            // so at most one copy is added.
            foreach (Transform item in Normal)
            {
                if (item.name == data.Type.ToString())
                {
                    Instantiate(data.Prefab, item);
                    return;
                }
            }

            // No holder was found, so a new one named after the Type is made at the Normal root.
            // Its Track takes the rotation settings from this entry.
            var go = new GameObject(data.Type.ToString());
            go.transform.SetParent(Normal);
            go.transform.LocalIdentity();
            var track = go.AddComponent<Track>();
            track.IsRotate = data.SelfRotate;
            track.RotateSpeed = data.ParentRotaetSpeed;
            Instantiate(data.Prefab, go.transform);
        }
        else
        {
            // This loop does not return, so the prefab is added under every matching Special
            // holder. If no holder matches, nothing is added.
            foreach (Transform item in Special)
            {
                if (item.name == data.Type.ToString())
                {
                    Instantiate(data.Prefab, item);
                }
            }
        }
    }
    public void Remove(AuxItemData data)
    {
        if (data.IsNormal)
        {
            var delList = new List<Transform>();
            foreach (Transform item in Normal)
            {
                if (item.name == data.Type.ToString())
                {
                    // Each call removes one instance, the first child of each matching holder.
                    Destroy(item.GetChild(0).gameObject);
                    // Destroy runs at the end of the frame, so childCount still includes the child
                    // just removed. A count of 1 means the holder is about to become empty.
                    if (item.childCount == 1)
                    {
                        delList.Add(item);
                    }
                }
            }
            // Empty holders are collected first and destroyed after the loop over Normal has
            // finished.
            delList.ForEach(a => Destroy(a.gameObject));
        }
        else
        {
            foreach (Transform item in Special)
            {
                if (item.name == data.Type.ToString())
                {
                    Destroy(item.GetChild(0).gameObject);
                }
            }
        }
    }
}
