/*
 * Launches a bullet on a gravity arc after a delay. OnUpdate counts data.Delay down, and when it
 * runs out it takes movement away from the bullet, gives the Rigidbody2D data.Gravity and fires it
 * along its facing at bullet.Velocity. From then on, if data.SetDir is set, each update turns the
 * bullet to face its velocity. OnEnable and OnDisable clear the flag and gravity so a reused
 * bullet starts still.
 */
using UnityEngine;

public class BulletPropertyGravityMidwayComp: BaseBulletPropertyComp
{
    [JetBrains.Annotations.UsedImplicitlyAttribute]
    public BulletPropertyGravityMidwayData data;
    private Rigidbody2D _compRigidbody;
    /// <summary>
    /// Set once the delay has fired, and gates the per-frame facing update.
    /// </summary>
    private bool startAdjustDir = false;
    public override void OnInit()
    {
        data = (BulletPropertyGravityMidwayData)compData;
        bullet = (Bullet)parent;
        _compRigidbody = bullet.Rigidbody2D;
        base.OnInit();
    }
    public override void OnEnable()
    {
        startAdjustDir = false;
        base.OnEnable();
        _compRigidbody.gravityScale = 0;
        _compRigidbody.velocity = Vector2.zero;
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
        base.OnUpdate();
        if (!Enable || !Usable || bullet.isDestoryed) {return;}
        // A negative Delay means the launch has already fired. For example, 0.5 at 60 fps reaches
        // zero around the 30th frame, launches once, and then goes below zero.
        if (data.Delay >= 0)
        {
            data.Delay -= Time.deltaTime;
            if (data.Delay <= 0)
            {
                bullet.isMovable = false;
                startAdjustDir = true;
                _compRigidbody.gravityScale = data.Gravity;
                Vector3 localEulerAngles = bullet.transform.eulerAngles;
                // Adding 90 degrees maps rotation 0 to (cos 90°, sin 90°) = (0,1), which is the
                // transform's up direction.
                var v = new Vector3(
                    Mathf.Cos((localEulerAngles.z + 90f) * Mathf.PI / 180f),
                    Mathf.Sin((localEulerAngles.z + 90f) * Mathf.PI / 180f)
                ).normalized * bullet.Velocity;
                _compRigidbody.velocity = v;
            }
        }

        if (startAdjustDir && data.SetDir)
        {
            // This reverses the launch formula: velocity (0,1) gives 90 − 90 = 0, so the bullet's
            // up axis follows its arc.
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
