/*
 * Adds one serializable float, bulletGenerateOffset, to EmitterBulletData.
 */
using System;
using UnityEngine;

[Serializable]
public class EmitterBulletData1 : EmitterBulletData
{
    [FieldName("子弹离发射器距离")]
    public float bulletGenerateOffset;
}
