/*
 * Turns the bullet's own transform around z in a coroutine, following a list of rotation segments
 * after an initial delay. OnEnable starts the coroutine on the bullet and OnDisable stops it, so
 * each enable starts again from the first segment. Each segment runs repeatTime + 1 times with one
 * step per physics step, and the whole list repeats while IsLoop is set.
 */
using JetBrains.Annotations;
using System.Collections;
using UnityEngine;

/// <summary>
/// 子弹自转 影响子弹发射方向组件
/// </summary>
public class BulletPropertySelfRotationLogicComp: BaseBulletPropertyComp
{
    [UsedImplicitly]
    public BulletPropertySelfRotationLogicData data;
    /// <summary>
    /// Handle kept so OnDisable can stop the coroutine that OnEnable started.
    /// </summary>
    public Coroutine coroutineRotate;

    public override void OnInit()
    {
        data = (BulletPropertySelfRotationLogicData)compData;

        base.OnInit();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        coroutineRotate = bullet.StartCoroutine(Rotate());
    }

    public override void OnDisable()
    {
        base.OnDisable();
        bullet.StopCoroutine(coroutineRotate);
    }

    IEnumerator Rotate()
    {
        yield return new WaitForSeconds(data.Delay);

        // A null or empty list ends the coroutine after the delay with no rotation.
        if (data.RotationDataList != null && data.RotationDataList.Count > 0)
        {
            do
            {
                // The loop variable shadows the data field, so the list is reached through
                // this.data.
                foreach (var data in this.data.RotationDataList)
                {
                    // A repeatTime of -1 repeats this segment effectively without end; 0 runs it
                    // once.
                    int Repeat = data.repeatTime == -1 ? 99999999 : data.repeatTime + 1;
                    for (int j = 0; j < Repeat; j++)
                    {
                        float times;
                        if (data.isVelocityMode)
                        {
                            float speed = data.velocity;
                            // The step count is the duration over the fixed step, rounded up by
                            // the i < times test, so 0.5 s at 0.02 s gives 25 steps.
                            times = data.rorationDuration / Time.fixedDeltaTime;
                            for (int i = 0; i < times; i++)
                            {
                                // Speed starts again from velocity on each repeat and grows by
                                // accelerate per second. With velocity 100 and accelerate 50, the
                                // first step turns 101 × 0.02 = 2.02 degrees.
                                speed += data.accelerate * Time.fixedDeltaTime;
                                bullet.transform.eulerAngles = new Vector3(0f, 0f, bullet.transform.eulerAngles.z + speed * Time.fixedDeltaTime);
                                yield return new WaitForFixedUpdate();
                            }
                        }
                        else
                        {
                            times = data.rorationDuration / Time.fixedDeltaTime;
                            for (int i = 0; i < times; i++)
                            {
                                // Here velocity is the total angle for the segment, split evenly:
                                // 180 over 25 steps is 7.2 degrees each.
                                bullet.transform.eulerAngles = new Vector3(0f, 0f, bullet.transform.eulerAngles.z + data.velocity / times);
                                yield return new WaitForFixedUpdate();
                            }
                        }
                    }
                }
            } while (this.data.IsLoop);
        }
    }
}
