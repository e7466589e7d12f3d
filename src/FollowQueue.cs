/*
 * Lays out direct children in a row along local X, Interval apart. It does this only on frames
 * when the child count changes.
 */
using UnityEngine;

public class FollowQueue : MonoBehaviour
{
    [FieldName("物体之间的间隔")]
    public float Interval;

    private int m_ChildCount;
    // Update is called once per frame
    void Update()
    {
        // m_ChildCount starts at 0, so an object with no children is never laid out. Reordering
        // children without changing their number does not trigger a new layout either.
        if (m_ChildCount!= transform.childCount)
        {
            m_ChildCount = transform.childCount;

            int index = 0;
            foreach (Transform item in transform)
            {
                // With Interval 2 and three children, they are placed at x = 0, 2 and 4, with y
                // and z set to 0.
                item.localPosition =new Vector3(index* Interval,0,0);
                index++;
            }
        }
    }
}
