using UnityEngine;

public class PosTool : MonoBehaviour
{
    private Vector3 m_OldPos;
    // Update is called once per frame
    void Update()
    {
        // Read before this frame's movement only if other scripts update later, so Pos may lag one
        // frame behind.
        m_OldPos = transform.position;
    }
    public Vector3 Pos()
    {
        return m_OldPos;
    }
}
