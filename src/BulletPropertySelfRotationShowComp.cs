/*
 * Spins the bullet's Facade child around z at a constant rate, leaving the bullet's own transform
 * unchanged. OnEnable resets that child's local rotation to zero before spinning starts again.
 */
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// 子弹自转 影响子弹外观组件
/// </summary>
public class BulletPropertySelfRotationShowComp: BaseBulletPropertyComp
{
    [UsedImplicitly]
    public BulletPropertySelfRotationShowData data;

    private GameObject _objConent;

    public override void OnInit()
    {
        data = (BulletPropertySelfRotationShowData)compData;

        bullet = (Bullet)parent;

        // OnInit throws if Facade is missing, because Find returns null and .gameObject is then
        // read on it.
        _objConent = bullet.transform.Find("Facade").gameObject;

        base.OnInit();
    }

    public override void OnEnable()
    {
        base.OnEnable();

        _objConent.transform.localEulerAngles = Vector3.zero;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (!Enable || !Usable || bullet.isDestoryed) return;
        
        // The rate is RotateVelocity × Dir degrees per second, so 360 with Dir -1 makes one full
        // turn per second in the negative direction.
        _objConent.transform.eulerAngles = new Vector3(0f, 0f, _objConent.transform.eulerAngles.z + data.RotateVelocity * data.Dir * Time.deltaTime);
    }
}
