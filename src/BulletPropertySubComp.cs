/*
 * Spawns a configured prefab when the bullet registers a hit, placed at the hit point or at the
 * bullet plus an offset. OnInit takes the BulletPropertySubData from compData. OnHit filters each
 * hit by reflection state and collision tag, then CreateSubObj instantiates and positions the
 * prefab.
 */
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// 击中后在
/// </summary>
public class BulletPropertySubComp : BaseBulletPropertyComp, ICanBeHit
{
    [UsedImplicitly]
    public BulletPropertySubData data;

    /// <summary>
    /// 初始化模块
    /// </summary>
    public override void OnInit()
    {
        // compData must be a BulletPropertySubData, or this cast throws InvalidCastException.
        data = (BulletPropertySubData)compData;
        base.OnInit();
    }


    public void OnHit(ref Vector2 hitPoint, string collisionTag)
    {
        // While the bullet has a reflection property that reports itself active, hits spawn
        // nothing.
        if (bullet.TryGetComp<BulletPropertyReflectionComp>() != null && bullet.TryGetComp<BulletPropertyReflectionComp>().IsActive())
        {
            return;
        }

        // A hit on any of the four Eliminate tags never spawns a child.
        if (collisionTag == TagEnum.EliminateAux.ToString()
            || collisionTag == TagEnum.EliminateBullet.ToString()
            || collisionTag == TagEnum.EliminateEnemyBullet.ToString()
            || collisionTag == TagEnum.EliminatePlayerBullet.ToString())
        {
            return;
        }

        // A hit with a null or empty tag spawns a child only when AutoDesCreateChild is set.
        if (!string.IsNullOrEmpty(collisionTag))
        {
            // A null or empty Tags list accepts any non-empty tag. Otherwise the tag must equal
            // the name of one entry: with Tags holding only X, a hit tagged with X's name spawns
            // and any other tag does not.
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
        // hitPoint widens to z = 0, while the bullet position keeps its own z. Offset is added in
        // either case.
        Vector3 generatePosition = (data.IsGenerateOnHitPoint ? (Vector3) hitPoint : bullet.transform.position) + data.Offset;
        // Instantiate is given no parent, so the child does not follow the bullet. It keeps the
        // prefab's own rotation unless IsFollowParentRotate copies the bullet's.
        Transform hitObj = GameObject.Instantiate(data.SubObjAsset).transform;
        hitObj.position = generatePosition;
        //是否继承父子弹旋转量
        hitObj.eulerAngles = data.IsFollowParentRotate ? bullet.transform.eulerAngles : hitObj.eulerAngles;
    }
}
