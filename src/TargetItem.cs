/*
 * Marker type with no members of its own; TortabexPointMarkBase supplies everything.
 */
using UnityEngine;

public class TargetItem : TortabexPointMarkBase
{
}
