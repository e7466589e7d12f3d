/*
 * Moves the bullet under physics. Enabling sets isMovable false, clears velocity and gravity, and
 * starts AddForce, which one frame later launches the bullet along transform.up. OnUpdate counts
 * data.Delay down, then applies data.Gravity, and while SetDir is on it points the bullet along
 * its velocity. Disabling restores isMovable and removes gravity.
 */
using System.Collections;
using JetBrains.Annotations;
using UnityEngine;

public class BulletPropertyGravityComp : BaseBulletPropertyComp
{
	[UsedImplicitly] public BulletPropertyGravityData data;
    private Rigidbody2D _compRigidbody;

    bool startAdjustDir = false;

    public override void OnInit()
    {
        data = (BulletPropertyGravityData)compData;
        bullet = (Bullet)parent;
        _compRigidbody = bullet.Rigidbody2D;
        base.OnInit();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        bullet.isMovable = false;
        _compRigidbody.gravityScale = 0;
        _compRigidbody.velocity = Vector2.zero;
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
        base.OnUpdate();
        
        if (!Enable || !Usable || bullet.isDestoryed)
            return;
        // Gravity is switched on only when the countdown reaches zero. After that, Delay stays
        // negative and this block is skipped, while the orientation update below keeps running.
        if (data.Delay >= 0)
        {
            data.Delay -= Time.deltaTime;
            if (data.Delay <= 0)
            {
                _compRigidbody.gravityScale = data.Gravity;
            }
        }

        if (startAdjustDir && data.SetDir)
        {
            // SignedAngle from right gives the velocity's heading, and subtracting 90 lines
            // transform.up up with it. A velocity of (0,5) gives 90 - 90 = 0.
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
        //停止自转协程
        var t = bullet.TryGetComp<BulletPropertySelfRotationLogicComp>();
        if(t?.coroutineRotate != null) bullet.StopCoroutine(t.coroutineRotate);
        //等待一帧
        yield return null;

        startAdjustDir = true;
        // A nonzero StartV sets the velocity directly. Otherwise StartForce times 50 is applied
        // once with ForceMode2D.Force.
        if (data.StartV != 0)
            _compRigidbody.velocity = bullet.transform.up * data.StartV;
        else
            _compRigidbody.AddForce(
                bullet.transform.up * (50f * data.StartForce), ForceMode2D.Force);
    }
}
