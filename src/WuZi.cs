/*
 * Runs a falling supply drop. Start waits briefly, spawns a warning marker on the ground below,
 * and records the ground point. FixedUpdate reacts to the first overlap with LayerMask and starts
 * Active, which pins the drop above that point, plays its opening animation and later spawns the
 * reward. A registered event can destroy the drop early.
 */
using System.Collections;
using UnityEngine;

public class WuZi : MonoBehaviour
{
    public GameObject RewardTool;

    [FieldName("检测层级")]
    public LayerMask LayerMask;

    [FieldName("检测范围")]
    public Vector2 CheckBoxSize = new Vector2(1.5f, 1.5f);

    [FieldName("创建奖励延时")]
    public float CreateRewardDelay;

    private bool m_IsGround;

    [FieldName("预警特效")]
    public GameObject Warning;

    int ID;

    Vector2 hitPoint;
    IEnumerator Start()
    {
        EventMgr.RegisterEvent("清理战场", ClearBattlefield);
        yield return new WaitForSeconds(0.02f);

        GameObject warning = Instantiate(Warning);
        // The nearest Ground hit sets the mark. If none is hit, the warning keeps its prefab
        // position and hitPoint stays zero, so Active lands at y 0.65.
        bool groundFound = false;
        Physics2D.RaycastAll(transform.position, Vector2.down).ForEach(hit =>
        {
            if (!groundFound && hit.collider.tag == "Ground")
            {
                groundFound = true;
                warning.transform.position = new Vector3(transform.position.x, hit.point.y + 0.4f);
                hitPoint = hit.point;
            }
        });
    }
    void OnDestroy()
    {
        // Unregistering keeps the event from calling back into a destroyed object.
        EventMgr.UnRegisterEvent("清理战场", ClearBattlefield);
    }
    object ClearBattlefield(object[] arg)
    {
        StopAllCoroutines();
        Destroy(gameObject);
        return null;
    }

    private void FixedUpdate()
    {
        if (Physics2D.OverlapBox(transform.position, CheckBoxSize, 0, LayerMask) != null)
        {
            // Once m_IsGround is set it stays set, so Active starts only once even while the
            // overlap continues.
            if (!m_IsGround)
            {
                m_IsGround = true;
                StartCoroutine(Active());
            }
        }
    }

    public IEnumerator Active()
    {
        transform.position = new Vector3(transform.position.x, hitPoint.y + 0.65f);

        GetComponent<Animator>().Play("物资展开");
        GetComponent<Rigidbody2D>().gravityScale = 0;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        // The 3 s destroy counts from landing. With CreateRewardDelay 1, colliders go off at 0.1 s
        // and the reward appears at 1 s. With a delay of 3 s or more, the object is gone before
        // the reward is made.
        Destroy(gameObject, 3);

        yield return new WaitForSeconds(0.1f);

        GetComponentsInChildren<Collider2D>().ForEach(action =>
        {
            action.enabled = false;
        });
        yield return new WaitForSeconds(CreateRewardDelay - 0.1f);

        Instantiate(this.RewardTool).transform.position = transform.position + Vector3.up;

    }



    private void OnTriggerEnter2D(Collider2D collision)
    {
    }
}
