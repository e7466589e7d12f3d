/*
 * Holds an authored tracking delay, strength and offset. Reset copies each into its runtime
 * property, so runtime changes can be undone.
 */
using UnityEngine;

[System.Serializable]
public class BulletPropertyTrackingData : BaseBulletPropertyData
{
    [FieldName("启用延时")]
    [SerializeField] private float delay;
    [FieldName("追踪强度")]
    [SerializeField] private float trackLevel;
    [FieldName("追踪偏移")]
    [SerializeField] private Vector3 trackOffset;

    public float Delay { get; set; }
    public float TrackLevel { get; set; }
    public Vector3 TrackOffset { get; set; }

    public override void Reset()
    {
        Delay = delay;
        TrackLevel = trackLevel;
        TrackOffset = trackOffset;
    }
}
