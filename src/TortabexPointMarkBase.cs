/*
 * Tags an object with a PointMarkEnum value so that code holding a root transform can find marked
 * points under it by that value.
 */
using System.Collections.Generic;
using UnityEngine;

public class TortabexPointMarkBase : MonoBehaviour
{
    [EnumName("标记")]
    public PointMarkEnum Mark;

    /// <summary>
    /// Returns the first match in GetComponentsInChildren order, which includes trans itself and
    /// only active objects; returns null when none match.
    /// </summary>
    public static TortabexPointMarkBase GetTargetPoint(PointMarkEnum markEnum, Transform trans)
    {
        var points = trans.GetComponentsInChildren<TortabexPointMarkBase>();
        foreach (var VARIABLE in points)
        {
            if (VARIABLE.Mark == markEnum)
            {
                return VARIABLE;
            }
        }

        return null;
    }     
    /// <summary>
    /// Same search, but collects every match in that order; returns an empty list, not null, when
    /// nothing matches.
    /// </summary>
    public static List<TortabexPointMarkBase> GetTargetPoints(PointMarkEnum markEnum, Transform trans)
    {
        List<TortabexPointMarkBase> items = new List<TortabexPointMarkBase>();
        
        var points = trans.GetComponentsInChildren<TortabexPointMarkBase>();
        foreach (var VARIABLE in points)
        {
            if (VARIABLE.Mark == markEnum)
            {
                items.Add(VARIABLE);
            }
        }

        return items;
    }
}
