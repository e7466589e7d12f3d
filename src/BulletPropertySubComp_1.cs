/*
 * Spawns a prefab on hit like BulletPropertySubComp, but is driven by BulletPropertySubData_1,
 * which also carries a trigger condition and removal settings for the base component. OnInit
 * resets the data and copies those settings into the base fields. Each frame OnUpdate runs
 * CheckCondition and then the base update. Unlike the plain version, OnHit has no reflection
 * check, so it still spawns while a reflection property is active.
 */
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// 击中后在
/// </summary>
public class BulletPropertySubComp_1 : BaseBulletPropertyComp, ICanBeHit
{
    [UsedImplicitly]
    public BulletPropertySubData_1 data;


    /// <summary>
    /// 初始化模块
    /// </summary>
    public override void OnInit()
    {
        data = (BulletPropertySubData_1)compData;
        // Reset runs before the condition, removal list and flags are read from data. They are
        // copied into the base fields before base.OnInit runs.
        data.Reset();
        _condition = data.Condition;
        _removes = data.Removes;
        _removeNormalAll = data.RemoveNormalAll;
        _removeAll = data.RemoveAll;
        base.OnInit();
    }

    public override void OnUpdate()
    {
        // CheckCondition runs before base.OnUpdate and passes 0f, where the _2 variant passes a
        // value from EventParamMgr.
        CheckCondition(typeof(BulletPropertySubComp_1), 0f);
        base.OnUpdate();
    }

    public void OnHit(ref Vector2 hitPoint, string collisionTag)
    {
        // Hits on the Eliminate tags are ignored, as in the plain component.
        if (collisionTag == TagEnum.EliminateAux.ToString()
            || collisionTag == TagEnum.EliminateBullet.ToString()
            || collisionTag == TagEnum.EliminateEnemyBullet.ToString()
            || collisionTag == TagEnum.EliminatePlayerBullet.ToString())
        {
            return;
        }

        if (!string.IsNullOrEmpty(collisionTag))
        {
            // A null or empty Tags list accepts any non-empty tag. Otherwise one entry's name must
            // match the tag exactly.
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
        // hitPoint widens with z = 0, while the bullet position keeps its own z. Offset is then
        // added.
        Vector3 generatePosition = (data.IsGenerateOnHitPoint ? (Vector3) hitPoint : bullet.transform.position) + data.Offset;
        Transform hitObj = GameObject.Instantiate(data.SubObjAsset).transform;
        hitObj.position = generatePosition;
        //是否继承父子弹旋转量
        hitObj.eulerAngles = data.IsFollowParentRotate ? bullet.transform.eulerAngles : hitObj.eulerAngles;
    }
}
