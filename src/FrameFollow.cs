/*
 * Pins this RectTransform to Target's position plus Offset.
 */
using UnityEngine;

public class FrameFollow : MonoBehaviour
{
    public RectTransform Target;
    private RectTransform m_Self;
    public Vector3 Offset;
    public bool Follow;
    void Start()
    {
        m_Self= GetComponent<RectTransform>();
        // Target must already be assigned when Start runs.
        m_Self.position = Target.position + Offset;
        Follow = true;
    }

    /// <summary>
    /// LateUpdate runs after Update, so the target's movement for the frame is already applied.
    /// Following pauses while DialogueMgr.Instance.m_Shaking is true or Follow is cleared.
    /// </summary>
    private void LateUpdate()
    {
        if (Follow && !DialogueMgr.Instance.m_Shaking)
        {
            m_Self.position = Target.position + Offset;
        }
    }
}
