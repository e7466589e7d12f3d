/*
 * Whenever its child count differs from the tracks it holds, re-collects every Track below it and
 * spaces their distances evenly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TrackMgr : MonoBehaviour
{
    [FieldName("距离上下限")]
    public Vector2 DistanceRange;

    List<Track> m_Tracks = new List<Track>();
    private void Update()
    {
        if (m_Tracks.Count != transform.childCount)
        {           
            m_Tracks = GetComponentsInChildren<Track>().ToList();
            // Example: range (2, 8) with 3 tracks gives spacing 2, so distances 2, 4, 6.
            float spacing = Mathf.Abs(DistanceRange.x - DistanceRange.y) / m_Tracks.Count;
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                m_Tracks[i].Distance = spacing * i + Mathf.Min(DistanceRange.x, DistanceRange.y);
            }
        }
    }
}
