/*
 * Sends a bullet along the same gravity arc as the delayed variant, but launches it the moment the
 * component is enabled. OnEnable takes movement from the bullet, sets data.Gravity and fires it
 * along its facing at bullet.Velocity. OnInit resets the data and copies its condition and removal
 * settings into the base fields before base.OnInit. Each OnUpdate runs CheckCondition for this
 * type before base.OnUpdate.
 */
using UnityEngine;

public class BulletPropertyGravityMidwayComp_1 : BaseBulletPropertyComp
{
    [JetBrains.Annotations.UsedImplicitlyAttribute]
    public BulletPropertyGravityMidwayData_1 data;
    private Rigidbody2D _compRigidbody;
    private bool startAdjustDir = false;
    public override void OnInit()
    {
        data = (BulletPropertyGravityMidwayData_1)compData;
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
        startAdjustDir = true;
        bullet.isMovable = false;
        _compRigidbody.velocity = Vector2.zero;
        _compRigidbody.gravityScale = data.Gravity;
        Vector3 localEulerAngles = bullet.transform.eulerAngles;
        var v = new Vector3(
            Mathf.Cos((localEulerAngles.z + 90f) * Mathf.PI / 180f),
            Mathf.Sin((localEulerAngles.z + 90f) * Mathf.PI / 180f)
        ).normalized * bullet.Velocity;
        // Rotation 0 gives (cos 90°, sin 90°) = (0,1), the bullet's up axis, scaled to
        // bullet.Velocity.
        _compRigidbody.velocity = v;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        bullet.isMovable = true;
        startAdjustDir = false;
        _compRigidbody.gravityScale = 0;
    }

    public override void OnUpdate()
    {
        CheckCondition(typeof(BulletPropertyGravityMidwayComp_1));
        base.OnUpdate();
        if (!Enable || !Usable || bullet.isDestoryed) {return;}
        if (startAdjustDir && data.SetDir)
        {
            // Velocity (1,0) gives 0 − 90 = −90°, which turns the bullet's up axis toward its
            // direction of travel.
            bullet.transform.eulerAngles= new Vector3(0, 0, Vector2.SignedAngle(Vector2.right, _compRigidbody.velocity) - 90f);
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
    
}
