/*
 * Prefab, offset and optional rotation-following flag for one spawned child object.
 */
using System;
using UnityEngine;

[Serializable]
public struct ChildSetting
{
    public GameObject subObjAsset;
    
    public Vector3 subOffset;
    public NullableBool isFollowParentRotate;//是否跟随父物体旋转
}
