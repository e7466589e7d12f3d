/*
 * Spins the bullet's Facade child around z at a constant rate, leaving the bullet's own transform
 * unchanged. OnInit resets the data and passes its condition and removal settings to the base
 * class. Each OnUpdate runs CheckCondition before the base update, then spins only while the
 * component is enabled and usable and the bullet is not destroyed.
 */
using JetBrains.Annotations;
using UnityEngine;

public class BulletPropertySelfRotationShowComp_1: BaseBulletPropertyComp
{
    [UsedImplicitly]
    public BulletPropertySelfRotationShowData_1 data;

    private GameObject _objConent;

    public override void OnInit()
    {
        data = (BulletPropertySelfRotationShowData_1)compData;
        
        // Reset runs before the fields are copied, so the base class receives the reset values.
        data.Reset();
        _condition = data.Condition;
        _removes = data.Removes;
        _removeNormalAll = data.RemoveNormalAll;
        _removeAll = data.RemoveAll;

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
        CheckCondition(typeof(BulletPropertySelfRotationShowComp_1),0);
        base.OnUpdate();

        if (!Enable || !Usable || bullet.isDestoryed) return;
        
        // The rate is RotateVelocity × Dir degrees per second, so 360 with Dir -1 makes one full
        // turn per second in the negative direction.
        _objConent.transform.eulerAngles = new Vector3(0f, 0f, _objConent.transform.eulerAngles.z + data.RotateVelocity * data.Dir * Time.deltaTime);
    }
}
