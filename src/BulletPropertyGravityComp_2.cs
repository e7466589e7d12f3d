/*
 * Gravity variant gated by trigger level. data.Condition goes into _triggerLevel, and each update
 * passes EventParamMgr.GravityEnemy or GravityPlayer, chosen by the bullet's side, as the level.
 * When the component opens, movement and velocity stop. One frame later AddForce sets
 * data.Gravity, launches the bullet with 50 times its Velocity unless OnlyGravity is set, and
 * zeroes Velocity.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Spine;
using UnityEngine;

public class BulletPropertyGravityComp_2 : BaseBulletPropertyComp
{
    [UsedImplicitly] public BulletPropertyGravityData_2 data;
    private Rigidbody2D _compRigidbody;

    bool startAdjustDir = false;

    public override void OnInit()
    {
        data = (BulletPropertyGravityData_2)compData;
        bullet = (Bullet)parent;
        _compRigidbody = bullet.Rigidbody2D;
        data.Reset();
        _triggerLevel = data.Condition;
        _removes = data.Removes;
        _removeNormalAll = data.RemoveNormalAll;
        _removeAll = data.RemoveAll;
        base.OnInit();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        bullet.isMovable = false;
        _compRigidbody.velocity = Vector2.zero;
        _compRigidbody.gravityScale = 0;
        startAdjustDir = false;
        bullet.StartCoroutine(AddForce());
    }

    public override void OnDisable()
    {
        base.OnDisable();
        startAdjustDir = false;
        bullet.isMovable = true;
        _compRigidbody.gravityScale = 0;
    }

    public override void OnUpdate()
    {
        CheckCondition(typeof(BulletPropertyGravityComp_2), bullet.isFromEnemy ? EventParamMgr.GravityEnemy : EventParamMgr.GravityPlayer);
        base.OnUpdate();
        if (!Enable || !Usable || bullet.isDestoryed)
            return;
        

        if (startAdjustDir && data.SetDir)
        {
            bullet.transform.eulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.right, _compRigidbody.velocity) - 90);
        }
    }

    /// <summary>
    /// SetVelocity and GetVelocity give other code direct access to the Rigidbody2D velocity this
    /// component drives.
    /// </summary>
    public void SetVelocity(Vector2 v)
    {
        _compRigidbody.velocity = v;
    }

    public Vector2 GetVelocity()
    {
        return _compRigidbody.velocity;
    }


    IEnumerator AddForce()
    {
        // Gravity and launch come one frame after OnEnable, with no data.Delay wait as in the _1
        // variant.
        yield return null;
        _compRigidbody.gravityScale = data.Gravity;
        startAdjustDir = true;

        if (!data.OnlyGravity)
            _compRigidbody.AddForce(
                bullet.transform.up * (50f * bullet.Velocity), ForceMode2D.Force);
        bullet.Velocity = 0;
    }
}
