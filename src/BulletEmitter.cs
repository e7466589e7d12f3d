/*
 * Builds pooled bullets from the emitter's bullet data and pushes that data onto each bullet
 * before it is placed. SpawnBullet restarts the IsShooting cooldown and asks CreateBullet for a
 * bullet chosen from bulletIdList. SetBulletData then copies the base values and the settings for
 * each optional property component the bullet carries. A zero, empty, zero-vector or NotSet value
 * in the data means "keep the bullet's own value", so those values can't be forced through this
 * path. BulletShuffle reorders the list in place, which is what makes index-based selection
 * random.
 */
using UnityEngine;
public class BulletEmitter : EmitterA
{
    [Header("子弹参数")]
    public EmitterBulletData emitterBulletData;
    /// <summary>
    /// Start force written to the gravity component in place of startForce whenever the data's
    /// StartForceRange is non-zero.
    /// </summary>
    protected float force;
    /// <summary>
    /// Setting IsShooting to ShootCD restarts the countdown that Emitter.Update lowers each frame.
    /// S is set even when no bullet could be created, and that releases Rotate, whose steps wait
    /// while S is false.
    /// </summary>
    protected Bullet SpawnBullet(EmitterBulletData bulletData, int index = 0)
    {
        IsShooting = ShootCD;
        var bullet = CreateBullet(bulletData, index);
        if (bullet != null)
        {
            bullet.DamageType = DamageType;
            SetBulletData(bullet, bulletData);
        }

        S = true;
        return bullet;
    }
    /// <summary>
    /// Picks one id and spawns it synchronously. With one id, index is ignored. With several ids
    /// and a selection rule, index wraps: three ids and index 4 give 4 % 3 = 1, the second id.
    /// Random selection differs from ordered selection only because BulletShuffle has reordered the
    /// list first.
    /// </summary>
    protected virtual Bullet CreateBullet(EmitterBulletData bulletData, int index = 0)
    {
        if (bulletData.bulletIdList == null || bulletData.bulletIdList.Count == 0)
        {
            print(name);
            LogUtil.Error($"当前发射器缺少子弹配置：{GetType()}");
            return null;
        }

        if (bulletData.bulletIdList.Count <= 1)
        {
            var bullet = AssetUtil.SpawnBulletSync(bulletData.bulletIdList[0]); ;
            bullet.BulletType = bulletData.bulletIdList[0];
            return bullet;
        }
        else
        {
            var count = bulletData.bulletIdList.Count;
            if (bulletData.isSelectByRandom || bulletData.isSelectByOrder)
            {
                var bullet = AssetUtil.SpawnBulletSync(bulletData.bulletIdList[index % count]); ;
                bullet.BulletType = bulletData.bulletIdList[index % count];
                return bullet;
            }
            else
            {
                LogUtil.Warning($"当前发射器有多种子弹,但没有设置发射规则：{GetType()}");
                var bullet = AssetUtil.SpawnBulletSync(bulletData.bulletIdList[0]); ;
                bullet.BulletType = bulletData.bulletIdList[0];
                return bullet;
            }
        }
    }
    /// <summary>
    /// Applies the data in a fixed order: base values first, then each property component; a setter
    /// skips any component the bullet lacks. Any user type other than Player marks the bullet as
    /// coming from an enemy.
    /// </summary>
    private void SetBulletData(Bullet bullet, EmitterBulletData bulletData)
    {
        SetBulletDefaultParam(bullet, bulletData);
        SetBulletPropertyAcceleratingData(bullet, bulletData);
        SetBulletPropertyDestoryData(bullet, bulletData);
        SetBulletPropertyGravityData(bullet, bulletData);
        SetBulletPropertyGravityMidwayData(bullet, bulletData);
        SetBulletPropertySelfRotationLogicData(bullet, bulletData);
        SetBulletPropertySubData(bullet, bulletData);
        bullet.isFromEnemy = (_userType != EmitterUserType.Player);
    }

    private void SetBulletDefaultParam(Bullet bullet, EmitterBulletData bulletData)
    {
        if (bulletData.damage != 0)
        {
            bullet.Damage = bulletData.damage;
        }
        if (bulletData.exp != 0)
        {
            bullet.Exp = bulletData.exp;
        }
        if (bulletData.velocity != 0)
        {
            bullet.Velocity = bulletData.velocity;
        }
        if (bulletData.recycleTime != 0)
        {
            bullet.RecycleTime = bulletData.recycleTime;
        }
    }

    private void SetBulletPropertyAcceleratingData(ThingWithComps bullet, EmitterBulletData bulletData)
    {
        var acceleratingComp = bullet.TryGetComp<BulletPropertyAcceleratingComp>();
        if (acceleratingComp == null) return;
        if (bulletData.acceleratingDelay != 0)
        {
            acceleratingComp.data.Delay = bulletData.acceleratingDelay;
        }
        if (bulletData.acceleratingStartVelocity != 0)
        {
            acceleratingComp.data.StartVelocity = bulletData.acceleratingStartVelocity;
        }
        if (bulletData.acceleratingMaxVelocity != 0)
        {
            acceleratingComp.data.MaxVelocity = bulletData.acceleratingMaxVelocity;
        }
        if (bulletData.acceleratingAccTime != 0)
        {
            acceleratingComp.data.AccTime = bulletData.acceleratingAccTime;
        }
    }
    private void SetBulletPropertyDestoryData(ThingWithComps bullet, EmitterBulletData bulletData)
    {
        var destoryComp = bullet.TryGetComp<BulletPropertyDestoryComp>();
        if (destoryComp == null) return;
        if (bulletData.destoryDelay != 0)
        {
            destoryComp.data.Delay = bulletData.destoryDelay;
        }
    }
    private void SetBulletPropertyGravityData(ThingWithComps bullet, EmitterBulletData bulletData)
    {
        var gravityComp = bullet.TryGetComp<BulletPropertyGravityComp>();
        if (gravityComp == null) return;
        if (bulletData.startForce != 0)
        {
            gravityComp.data.StartForce = bulletData.startForce;
        }
        // Checked after startForce, so a non-zero range replaces it with the force field even when
        // startForce is also set.
        if (bulletData.StartForceRange != Vector2.zero)
        {
            gravityComp.data.StartForce = force;
        }
        if (bulletData.gravity != 0)
        {
            gravityComp.data.Gravity = bulletData.gravity;
        }
        if (bulletData.gravityDelay != 0)
        {
            gravityComp.data.Delay = bulletData.gravityDelay;
        }
        if (bulletData.V != 0)
        {
            gravityComp.data.StartV = bulletData.V;
        }
    }
    /// <summary>
    /// The midway component reads the same gravity and gravityDelay fields as the gravity
    /// component, so one data entry configures both when a bullet has both.
    /// </summary>
    private void SetBulletPropertyGravityMidwayData(ThingWithComps bullet, EmitterBulletData bulletData)
    {
        var gravityComp = bullet.TryGetComp<BulletPropertyGravityMidwayComp>();
        if (gravityComp == null) return;
        if (bulletData.gravity != 0)
        {
            gravityComp.data.Gravity = bulletData.gravity;
        }
        if (bulletData.gravityDelay != 0)
        {
            gravityComp.data.Delay = bulletData.gravityDelay;
        }
    }
    private void SetBulletPropertySelfRotationLogicData(ThingWithComps bullet, EmitterBulletData bulletData)
    {
        var selfRotaionComp = bullet.TryGetComp<BulletPropertySelfRotationLogicComp>();
        if (selfRotaionComp == null) return;
        if (bulletData.rotationDataList.Count > 0)
        {
            selfRotaionComp.data.RotationDataList = bulletData.rotationDataList;
        }
    }
    private void SetBulletPropertySubData(ThingWithComps bullet, EmitterBulletData bulletData)
    {
        var subComp = bullet.TryGetComp<BulletPropertySubComp>();
        if (subComp == null) return;
        if (bulletData.subObjAsset != null)
        {
            subComp.data.SubObjAsset = bulletData.subObjAsset;
        }
        if (bulletData.offset != Vector3.zero)
        {
            subComp.data.Offset = bulletData.offset;
        }
        // Only an explicit True or False is copied; NotSet leaves the component's flag unchanged.
        if (bulletData.isFollowParentRotate != NullableBool.NotSet)
        {
            subComp.data.IsFollowParentRotate = (bulletData.isFollowParentRotate == NullableBool.True);
        }
    }
    /// <summary>
    /// Only reorders when there are at least two ids and random selection is on. It changes
    /// emitterBulletData's own list, so every later index lookup sees the new order.
    /// </summary>
    protected void BulletShuffle()
    {
        if (emitterBulletData.bulletIdList != null && emitterBulletData.bulletIdList.Count > 1)
        {
            if (emitterBulletData.isSelectByRandom == true)
            {
                emitterBulletData.bulletIdList.Shuffle();
            }
        }
    }
}
