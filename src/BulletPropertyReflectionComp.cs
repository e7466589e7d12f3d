/*
 * Bounces a bullet off walls tagged ReflectionWallH, ReflectionWallV or Ground, or off the main
 * camera's viewport edges when CanReflectionViewEdge is set, and spends one ReflectCount per
 * bounce. OnHit receives a collision tag and handles walls only when edge mode is off. OnUpdate
 * calls ReflectionViewEdge, which handles edges only when edge mode is on. A bounce either scales
 * Velocity and mirrors the z angle, or flips the rigidbody's velocity, and it may spawn
 * SubObjAsset at the bullet. OnInit must run first, because it casts the data, sets bullet and
 * finds the Facade/Reflect effect object that the other methods use.
 */
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// 反弹属性组件
/// </summary>
public class BulletPropertyReflectionComp : BaseBulletPropertyComp, ICanBeHit
{
    [UsedImplicitly]
    public BulletPropertyReflectionData data;
    /// <summary>
    /// Effect child found under Facade/Reflect. OnInit throws if that path is missing, because Find
    /// returns null and .gameObject is then read on it.
    /// </summary>
    private GameObject _objReflect;
    /// <summary>
    /// Last viewport edge that caused a bounce. That edge cannot bounce again until the bullet is
    /// back inside the 0.05–0.95 band on both axes, which resets this to None.
    /// </summary>
    public Dir
        CurDir; //某些反射的逻辑 当子弹正好画在摄像机右下角 就会出现一直反射的情况

    public override void OnInit()
    {
        data = (BulletPropertyReflectionData)compData;

        bullet = (Bullet)parent;

        _objReflect = bullet.transform.Find("Facade/Reflect").gameObject;

        base.OnInit();
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Hidden on enable so the bounce effect shows only after a wall hit.
        _objReflect.SetActive(false);
    }

    public bool IsValid() => data.ReflectCount > 0 && IsActive();

    public bool CanHitReflectionWall() => data.CanReflectionWall;

    public void OnHit(ref Vector2 hitPoint, string collisionTag)
    {
        if (bullet.JuanRu) return;
        if (!IsActive()) return;
        // In viewport-edge mode walls are ignored, so only one of the two bounce modes spends
        // ReflectCount at a time.
        if (data.CanReflectionViewEdge) return;

        if (!collisionTag.Equals("ReflectionWallH") &&
            !collisionTag.Equals("ReflectionWallV") &&
            !collisionTag.Equals("Ground")) return;

        data.ReflectCount--;

        // Turning the effect off first makes SetActive(true) enable it again, so it restarts even
        // when it is still showing from the previous bounce.
        _objReflect.SetActive(false);
        _objReflect.SetActive(true);

        AudioMgr.PlaySoundGP(data.ClipId);

        // Walls spawn the sub-object only when CreateToRefWall is set; Ground always tries to.
        if (collisionTag.Equals("ReflectionWallH") ||
            collisionTag.Equals("ReflectionWallV"))
        {
            if (data.CreateToRefWall)
                TryGenerateSubObj(data.SubObjAsset);
        }
        else
        {
            TryGenerateSubObj(data.SubObjAsset);
        }

        // True for ReflectionWallV and Ground, false only for ReflectionWallH.
        var isHorizon =
            collisionTag.Equals("ReflectionWallV") ||
            collisionTag.Equals("Ground");


        // When the rigidbody is nearly still (speed under 0.1), the bounce mirrors the transform
        // angle. With z = 30, the horizontal cases give -30 and ReflectionWallH gives 150.
        if (bullet.Rigidbody2D.velocity.magnitude < 0.1f)
        {
            bullet.Velocity *= data.ReflectFactor;
            bullet.transform.eulerAngles = new Vector3(0f, 0f, isHorizon ? -bullet.transform.eulerAngles.z : 180f - bullet.transform.eulerAngles.z);
        }
        else
        {
            // A moving rigidbody keeps its velocity, flipped per axis and scaled by
            // GravityReflectFactor; the horizontal cases negate y and keep x, as the angle branch
            // does, and ReflectionWallH negates x and keeps y.
            var vel = bullet.Rigidbody2D.velocity;
            var horizonSign = isHorizon ? 1 : -1;
            var verticalSign = isHorizon ? -1 : 1;
            // For velocity (4, -3) hitting Ground with GravityReflectFactor (0.8, 0.5), the result
            // is (3.2, 1.5).
            bullet.Rigidbody2D.velocity = new Vector2(horizonSign * vel.x * data.GravityReflectFactor.x,
                verticalSign * vel.y * data.GravityReflectFactor.y);
        }
    }

    private void TryGenerateSubObj(GameObject prefab)
    {
        // A null prefab spawns nothing; the bounce itself still happens.
        if (prefab == null) return;

        // The instance is not parented to the bullet, so it does not follow the bullet after it
        // spawns.
        GameObject subObj = GameObject.Instantiate(prefab);
        subObj.transform.position =
            bullet.transform.position + data.Offset;
        // Either copies the bullet's rotation or reassigns the instance's own, which keeps the
        // prefab's rotation.
        subObj.transform.eulerAngles =
            data.IsFollowParentRotate ? bullet.transform.eulerAngles : subObj.transform.eulerAngles;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // Runs on every update after the base update; its own checks decide whether it does
        // anything.
        ReflectionViewEdge();
    }

    public void ReflectionViewEdge()
    {
        if (bullet.JuanRu) return;
        if (data.CanReflectionViewEdge)
        {
            // Viewport coordinates run from 0 to 1 across the main camera's view, so 0.05 and 0.95
            // mark a 5% margin at each edge.
            var pos = Camera.main.WorldToViewportPoint(bullet.transform.position);

            // The branches are tried left, right, top, bottom, so at most one bounce happens per
            // frame.
            if (pos.x <= 0.05f && CurDir != Dir.Left)
            {
                data.ReflectCount--;
                CurDir = Dir.Left;
                bullet.Velocity *= data.ReflectFactor;
                // Left and right edges negate the angle, so 30 becomes -30. Top and bottom use 180
                // minus the angle, so 30 becomes 150.
                bullet.transform.eulerAngles =
                    new Vector3(0f, 0f, -bullet.transform.eulerAngles.z);
            }
            else if (pos.x >= 0.95f && CurDir != Dir.Right)
            {
                data.ReflectCount--;
                CurDir = Dir.Right;
                bullet.Velocity *= data.ReflectFactor;
                bullet.transform.eulerAngles =
                    new Vector3(0f, 0f, -bullet.transform.eulerAngles.z);
            }
            else if (pos.y >= 0.95 && CurDir != Dir.Up)
            {
                data.ReflectCount--;
                CurDir = Dir.Up;
                bullet.Velocity *= data.ReflectFactor;
                bullet.transform.eulerAngles =
                    new Vector3(0f, 0f, 180f - bullet.transform.eulerAngles.z);
            }
            else if (pos.y <= 0.05 && CurDir != Dir.Down)
            {
                data.ReflectCount--;
                CurDir = Dir.Down;
                bullet.Velocity *= data.ReflectFactor;
                bullet.transform.eulerAngles =
                    new Vector3(0f, 0f, 180f - bullet.transform.eulerAngles.z);
            }
            else if (pos.x > 0.05 && pos.x < 0.95 && pos.y > 0.05 && pos.y < 0.95)
            {
                CurDir = Dir.None;
            }

            // Checked every frame in edge mode. Once the bounces run out, the bullet's OnHit is
            // called with its destroy effect and clip ids.
            if (data.ReflectCount <= 0)
            {
                bullet.OnHit(bullet.transform.position, bullet.destoryEffectId, bullet.destoryClipId);
            }
        }
    }
}
