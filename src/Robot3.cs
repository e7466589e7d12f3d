/*
 * Adds no members; it behaves exactly as the Robot base class.
 */
using Spine.Unity;
using UnityEngine;

public class Robot3 : Robot
{
}
