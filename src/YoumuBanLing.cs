/*
 * Declares a Patrol subclass that adds no members of its own.
 */
using Spine;
using Spine.Unity;
using UnityEngine;


public class YoumuBanLing : Patrol
    {

    }
