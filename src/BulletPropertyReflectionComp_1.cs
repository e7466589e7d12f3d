/*
 * Bounces a bullet off walls tagged ReflectionWallH, ReflectionWallV or Ground, or off the main
 * camera's viewport edges when CanReflectionViewEdge is set, and spends one ReflectCount per
 * bounce. OnInit resets the data and hands its condition and removal settings to the base class.
 * Each OnUpdate runs CheckCondition first, then the base update. It checks the viewport edges only
 * if the component is still enabled and usable and the bullet is not destroyed. Wall hits arrive
 * through OnHit with a collision tag. They play a sound and an effect, try to spawn SubObjAsset,
 * and then either mirror the transform angle or flip the rigidbody's velocity.
 */
using JetBrains.Annotations;
using UnityEngine;

public class BulletPropertyReflectionComp_1: BaseBulletPropertyComp, ICanBeHit
{
    [UsedImplicitly] public BulletPropertyReflectionData_1 data;
    
    
    /// <summary>
    /// Effect child found under Facade/Reflect. OnInit throws if that path is missing, because Find
    /// returns null and .gameObject is then read on it.
    /// </summary>
    private GameObject _objReflect;
    
    /// <summary>
    /// Last viewport edge that caused a bounce. That edge cannot bounce again until the bullet is
    /// back inside the 0.05–0.95 band on both axes.
    /// </summary>
    public Dir
    CurDir;//某些反射的逻辑 当子弹正好画在摄像机右下角 就会出现一直反射的情况
    
    public override void OnInit()
    {
        data = (BulletPropertyReflectionData_1)compData;

        bullet = (Bullet)parent;
        
        _objReflect = bullet.transform.Find("Facade/Reflect").gameObject;
        
        // Reset runs before the condition and removal fields are copied, so the base class
        // receives the reset values, and base.OnInit runs only after they are set.
        data.Reset();
        _condition = data.Condition;
        _removes = data.Removes;
        _removeNormalAll = data.RemoveNormalAll;
        _removeAll = data.RemoveAll;
        
        base.OnInit();
    }
    
    public override void OnEnable()
    {
        base.OnEnable();
        
        _objReflect.SetActive(false);
    }
    
    public bool IsValid() => data.ReflectCount > 0 && IsActive();
    

    public override void OnUpdate()
    {
        // The condition check runs before the base update and before the guard below, so it still
        // runs on frames where the edge check is skipped.
        CheckCondition(typeof(BulletPropertyReflectionComp_1), 0);
        
        base.OnUpdate();

        // Stops the edge check once the component is disabled or unusable, or once the bullet is
        // destroyed.
        if (!Enable || !Usable || bullet.isDestoryed) return;
        
        ReflectionViewEdge();
    }
    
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
        // when it is still showing.
        _objReflect.SetActive(false);
        _objReflect.SetActive(true);

        AudioMgr.PlaySoundGP(data.ClipId);

        // Every accepted wall or ground hit tries to spawn the sub-object.
        TryGenerateSubObj(data.SubObjAsset);

        // Only ReflectionWallV counts as horizontal here; ReflectionWallH and Ground take the
        // other branch.
        var isHorizon = 
            collisionTag.Equals("ReflectionWallV");
            

        // Below a speed of 0.1 the transform angle is mirrored. With z = 30, ReflectionWallV gives
        // -30, while ReflectionWallH and Ground give 150.
        if (bullet.Rigidbody2D.velocity.magnitude < 0.1f)
        {
            bullet.Velocity *= data.ReflectFactor;
            bullet.transform.eulerAngles = new Vector3(0f, 0f, isHorizon ? -bullet.transform.eulerAngles.z : 180f - bullet.transform.eulerAngles.z);
        }
        else
        {
            // Each axis uses its own GravityReflectFactor component. A vertical wall negates x,
            // while the ground and horizontal walls negate y.
            var vel = bullet.Rigidbody2D.velocity;
            var horizonSign = isHorizon ? -1 : 1;
            var verticalSign = isHorizon ? 1 : -1;
            // For velocity (5, 2) hitting ReflectionWallV with GravityReflectFactor (0.9, 1), the
            // result is (-4.5, 2).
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
