/*
 * Holds an authored rotation direction and speed. Reset copies them into Dir and RotateVelocity.
 */
using UnityEngine;

[System.Serializable]
public class BulletPropertySelfRotationShowData : BaseBulletPropertyData
{
    [FieldName("旋转方向")]
    [SerializeField] private int dir;
    [FieldName("旋转速度")]
    [SerializeField] private float rotateVelocity;

    public int Dir { get; set; }
    public float RotateVelocity { get; set; }

    public override void Reset()
    {
        Dir = dir;
        RotateVelocity = rotateVelocity;
    }
}
