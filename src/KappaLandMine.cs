/*
 * Runs a land-mine device in two coroutine phases. Ready drops the mine to height Y, freezes its
 * body and plays the landing Spine animation, then sets m_Step to 1 after ReadyDelay. Active
 * flashes a warning for WarningTime and launches the mine upward with its colliders off. After
 * BombDelay it spawns the bomb emitter and effect at the mine's position and destroys it.
 * m_Reading blocks a second Ready and is cleared once the warning ends.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using Animation = Spine.Animation;

public class KappaLandMine : DeviceBase
{
    [FieldName("Spine组件")] public SkeletonAnimation Anim;

    [FieldName("警告灯特效(显示隐藏)")] public GameObject WarningEffect;

    [FieldName("警告时长")] public float WarningTime;

    [FieldName("弹射力度")] public float Force;

    [FieldName("爆炸延时")] public float BombDelay;

    [FieldName("爆炸发射器(创建)")] public GameObject BombEmitter;

    [FieldName("爆炸特效(创建)")] public GameObject BombEffect;

    [EnumName("爆炸音效")] public EnumAudioClip BombClip;

    [FieldName("落地后Y的值")] public float Y;

    #region 公开变量请写在上面

    public override void UnReady()
    {
        base.UnReady();
    }

    public override IEnumerator Ready()
    {
        // A repeat call made while readying exits immediately.
        if (m_Reading)
        {
            yield break;
        }

        if (Anim != null)
        {
            // Once the one-shot landing animation completes, idle is queued to loop.
            Anim.state.SetAnimation(0, "落下", false).Complete += a =>
            {
                Anim.state.SetAnimation(0, "idle", true);
            };
        }

        m_Reading = true;
        // Keeps the X and Y rotation but clears Z so the mine sits upright.
        transform.eulerAngles =
            new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
        GetComponent<Rigidbody2D>().gravityScale = 0f;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        transform.position = new Vector3(transform.position.x, Y);
        if (!string.IsNullOrEmpty(ReadyAnim))
        {
            GetComponent<Animator>().Play(ReadyAnim);
        }

        yield return new WaitForSeconds(ReadyDelay);
        m_Step = 1;
    }

    public override IEnumerator Active()
    {
        AutoDesTime = 99999f;
        m_Step = 2;
        if (!string.IsNullOrEmpty(ActiveAnim))
        {
            GetComponent<Animator>().Play(ActiveAnim);
        }

        // Turning the effect off before turning it on restarts it even if it was already showing.
        WarningEffect.SetActive(false);
        WarningEffect.SetActive(true);
        Anim.state.SetAnimation(0, "idle2", true);
        yield return new WaitForSeconds(WarningTime);
        if (!string.IsNullOrEmpty(ActiveAreadyAnim))
        {
            GetComponent<Animator>().Play(ActiveAreadyAnim);
        }

        WarningEffect.SetActive(false);
        m_Reading = false;
        // With gravity at 2 and every child collider disabled, the mine arcs and falls through
        // everything until the bomb spawns.
        GetComponent<Rigidbody2D>().gravityScale = 2f;
        GetComponentsInChildren<Collider2D>().ForEach(action => action.enabled = false);
        // ForceMode2D.Force applied in a single call gives only one physics step's worth of push,
        // so Force has to be large to move the mine noticeably.
        GetComponent<Rigidbody2D>().AddForce(Vector2.up * Force, ForceMode2D.Force);
        yield return new WaitForSeconds(BombDelay);
        if (BombEmitter != null)
        {
            var item = GameObject.Instantiate(BombEmitter);
            item.transform.position = transform.position;
        }

        if (BombEffect != null)
        {
            var item = GameObject.Instantiate(BombEffect);
            item.transform.position = transform.position;
        }

        // Destroying the object also ends this coroutine.
        Destroy(gameObject);
    }

    #endregion
}
