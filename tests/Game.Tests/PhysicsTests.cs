/*
 * Builds tiny scenes of 2D box colliders by hand to check WallCC on its own: a player body
 * crossing an inner trigger switches a wall's collider on, and an outer trigger switched on late
 * by DelayEnableCollider2Ds switches it off.
 */
using UnityEngine;
using Xunit;

public class PhysicsTests
{
    /// <summary>
    /// The scale gives the box its size, so a box spans x ± w/2 and y ± h/2.
    /// </summary>
    static GameObject Box(string name, float x, float y, float w, float h)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        go.transform.localScale = new Vector3(w, h, 1);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    /// <summary>
    /// The PlayerCore tag and the Rigidbody2D make this box the moving body the triggers react to.
    /// </summary>
    static Rigidbody2D Player(float x, float y)
    {
        GameObject go = Box("player", x, y, 1, 1);
        go.tag = "PlayerCore";
        return go.AddComponent<Rigidbody2D>();
    }

    [Fact]
    public void PlayerWalkingOnTheFloorThroughTheInnerTriggerSwitchesTheWallOnAndStopsAgainstIt()
    {
        FrameLoop.Reset();
        Box("floor", 0, -0.5f, 20, 1);
        var wall = Box("wall", 4, 2, 1, 4).GetComponent<BoxCollider2D>();
        wall.enabled = false;
        GameObject inner = Box("inner", 1, 2, 0.5f, 4);
        inner.GetComponent<BoxCollider2D>().isTrigger = true;
        inner.AddComponent<WallCC>().Target = wall;
        Rigidbody2D player = Player(-2, 0.5f);
        player.velocity = new Vector2(4, 0);

        FrameLoop.Run(2f);
        Assert.True(wall.enabled);
        // The wall's left face is at 4 − 0.5 = 3.5, so the 1-wide player stops with its centre
        // near 3.0; the floor's top is 0, so it rests near y 0.5.
        Assert.InRange(player.transform.position.x, 2.95f, 3.01f);
        Assert.InRange(player.transform.position.y, 0.45f, 0.51f);
        Assert.Equal(0f, player.velocity.x);
    }

    [Fact]
    public void OuterTriggerEnabledLateByDelayEnableCollider2DsStillMeetsThePlayerInsideIt()
    {
        FrameLoop.Reset();
        var wall = Box("wall", 4, 2, 1, 4).GetComponent<BoxCollider2D>();
        GameObject outer = Box("outer", 0, 0, 2, 2);
        // Staying inactive while the components are added lets their fields be set before Unity
        // enables them.
        outer.SetActive(false);
        outer.GetComponent<BoxCollider2D>().isTrigger = true;
        var wc = outer.AddComponent<WallCC>();
        wc.Outer = true;
        wc.Target = wall;
        var delay = outer.AddComponent<DelayEnableCollider2Ds>();
        delay.Collider2Ds.Add(outer.GetComponent<BoxCollider2D>());
        delay.Delay = 0.5f;
        // No gravity, so the player stays inside the outer box, which spans −1 to 1.
        Player(0, 0).gravityScale = 0;
        outer.SetActive(true);

        // At 0.4 s, short of Delay 0.5, the wall is still on; by 0.6 s it is off.
        FrameLoop.Run(0.4f);
        Assert.True(wall.enabled);
        FrameLoop.Run(0.2f);
        Assert.False(wall.enabled);
    }
}
