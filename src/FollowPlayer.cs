/*
 * Moves this object toward the player's heart plus an offset each late frame while an event for
 * its Part has switched following on, and tweens it back to its starting local position when that
 * event switches following off.
 */
using DG.Tweening;
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    [EnumName("部位")] public Part Part;
    private Vector3 m_Offset;
    private float m_Smooth;
    private bool m_Follow;
    private Vector3 m_InitPos;
    // Start is called before the first frame update
    void Start()
    {
        m_InitPos = transform.localPosition;
        EventMgr.RegisterEvent(Part.ToString() + "跟随", Follow);
    }
    private void OnDestroy()
    {
        EventMgr.UnRegisterEvent(Part.ToString() + "跟随", Follow);
    }
    /// <summary>
    /// Expects arg[0] as a bool; only when it is true are arg[1] (smoothing time) and arg[2] (world
    /// offset) read.
    /// </summary>
    private object Follow(object[] arg)
    {
        m_Follow = (bool)arg[0];
        if (!m_Follow)
        {
            transform.DOLocalMove(m_InitPos, 0.5f);
        }
        else
        {
            m_Smooth = (float)arg[1];
            m_Offset = (Vector3)arg[2];
        }
        return null;
    }
    private void LateUpdate()
    {
        //延迟跟随
        if (m_Follow)
        {            
            // The lerp factor is deltaTime / m_Smooth, so with m_Smooth 0.5 at 60 fps each frame
            // closes about 3.3% of the remaining gap.
            transform.position = Vector3.Lerp(transform.position, Player.Heart.transform.position + m_Offset, Time.deltaTime * 1 / m_Smooth);
        }
    }
}
