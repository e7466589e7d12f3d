/*
 * Spawns a prefab on hit like the other sub components, configured by BulletPropertySubData_2 with
 * a TriggerLevel condition. OnInit resets the data and loads the trigger level and removal
 * settings into the base. OnUpdate calls CheckCondition with an EventParamMgr value chosen by
 * which side fired the bullet. OnHit skips hits while a reflection property is active. Unlike the
 * other two, it has no Eliminate-tag filter, so those tags go through the normal Tags matching.
 */
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// 击中后在
/// </summary>
public class BulletPropertySubComp_2 : BaseBulletPropertyComp, ICanBeHit
{
    [UsedImplicitly]
    public BulletPropertySubData_2 data;
    
        
    /// <summary>
    /// 初始化模块
    /// </summary>
    public override void OnInit()
    {
        data = (BulletPropertySubData_2)compData;
        data.Reset();
        // The condition is stored in _triggerLevel, not in _condition as in the _1 variant.
        _triggerLevel = data.Condition;
        _removes = data.Removes;
        _removeNormalAll = data.RemoveNormalAll;
        _removeAll = data.RemoveAll;
        base.OnInit();
    }

    public override void OnUpdate()
    {
        // Enemy bullets pass EventParamMgr.SubEnemy and player bullets pass SubPlayer.
        CheckCondition(typeof(BulletPropertySubComp_2), bullet.isFromEnemy ? EventParamMgr.SubEnemy : EventParamMgr.SubPlayer );
        base.OnUpdate();
    }
    public void OnHit(ref Vector2 hitPoint, string collisionTag)
    {
        // The spawn is skipped only when a reflection component exists and reports itself active.
        if (bullet.TryGetComp<BulletPropertyReflectionComp>() != null && bullet.TryGetComp<BulletPropertyReflectionComp>().IsActive())
        {
            return;
        }

        // A null or empty tag falls through to AutoDesCreateChild. An Eliminate tag reaches the
        // Tags match here, and it spawns when Tags is null or empty.
        if (!string.IsNullOrEmpty(collisionTag))
        {
            if (data.Tags == null || data.Tags.Count == 0)
            {
                CreateSubObj(hitPoint);
            }
            else
            {
                var contain = false;
                data.Tags.ForEach(a =>
                {
                    if (a.ToString() == collisionTag)
                    {
                        contain = true;
                    }
                });
                if (contain)
                {
                    CreateSubObj(hitPoint);
                }
            }
        }
        else if (data.AutoDesCreateChild)
        {
            CreateSubObj(hitPoint);
        }
    }
    
    
    private void CreateSubObj(Vector2 hitPoint)
    {
        if (data.SubObjAsset == null) return;
        // The position is the hit point (with z = 0) or the bullet position, plus Offset.
        Vector3 generatePosition = (data.IsGenerateOnHitPoint ? (Vector3) hitPoint : bullet.transform.position) + data.Offset;
        Transform hitObj = GameObject.Instantiate(data.SubObjAsset).transform;
        hitObj.position = generatePosition;
        //是否继承父子弹旋转量
        hitObj.eulerAngles = data.IsFollowParentRotate ? bullet.transform.eulerAngles : hitObj.eulerAngles;
    }
}
