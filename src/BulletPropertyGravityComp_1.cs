/*
 * Conditional gravity. Once the text condition opens the component, OnEnable halts the bullet's
 * own movement and physics and starts AddForce. That coroutine waits data.Delay seconds, turns on
 * data.Gravity, and, unless OnlyGravity is set, turns the bullet's current speed into a force
 * along transform.up before zeroing bullet.Velocity. While SetDir is on, OnUpdate keeps the bullet
 * facing its velocity.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Spine;
using UnityEngine;

public class BulletPropertyGravityComp_1 : BaseBulletPropertyComp
{
	[UsedImplicitly] public BulletPropertyGravityData_1 data;
    private Rigidbody2D _compRigidbody;

    bool startAdjustDir = false;
    /// <summary>
    /// Handle of the running AddForce coroutine, kept so OnDisable can stop it before it applies
    /// gravity to a disabled component.
    /// </summary>
    private Coroutine _addForceRoutine;

    public override void OnInit()
    {
        data = (BulletPropertyGravityData_1)compData;
        bullet = (Bullet)parent;
        _compRigidbody = bullet.Rigidbody2D;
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
        bullet.isMovable = false;
        _compRigidbody.velocity = Vector2.zero;
        _compRigidbody.gravityScale = 0;
        startAdjustDir = false;
        _addForceRoutine = bullet.StartCoroutine(AddForce());
    }

    public override void OnDisable()
    {
        base.OnDisable();
        if (_addForceRoutine != null)
        {
            bullet.StopCoroutine(_addForceRoutine);
            _addForceRoutine = null;
        }
        startAdjustDir = false;
        bullet.isMovable = true;
        _compRigidbody.gravityScale = 0;
    }

    public override void OnUpdate()
    {
        CheckCondition(typeof(BulletPropertyGravityComp_1), 0);
        base.OnUpdate();
        if (!Enable || !Usable || bullet.isDestoryed)
            return;
        
        if (startAdjustDir && data.SetDir)
        {
            bullet.transform.eulerAngles = new Vector3(0, 0,  Vector2.SignedAngle(Vector2.right, _compRigidbody.velocity) - 90);
        }
        
    }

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
        yield return new WaitForSeconds(data.Delay);
        _compRigidbody.gravityScale = data.Gravity;

        startAdjustDir = true;

        // The force is 50 times the current Velocity, so Velocity 4 gives 200 along transform.up.
        // Velocity is zeroed in both cases.
        if (!data.OnlyGravity)
            _compRigidbody.AddForce(
                bullet.transform.up * (50f * bullet.Velocity), ForceMode2D.Force);
        bullet.Velocity = 0;
    }
}
