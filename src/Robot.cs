/*
 * A Patrol enemy that can switch into Run mode and counts kills toward GameManager.
 */
using UnityEngine;

public class Robot : Patrol
{
    [FieldName("需要返回")]
    public bool NeedReturn;
    public bool Run;
    public override void Update()
    {
        // With NeedReturn set, once AutoDesTime falls between 0 and 0.1 the robot drops five
        // sorting orders, loses its collider and sets Run. AutoDesTime is then pushed to 99999 so
        // this fires once.
        if (NeedReturn)
        {
            AutoDesTime -= Time.deltaTime;
            if (AutoDesTime > 0 && AutoDesTime < 0.1)
            {
                if (!Run)
                {
                    GetComponentsInChildren<Renderer>().ForEach(a => { a.sortingOrder -= 5; });
                    GetComponent<Collider2D>().enabled = false;
                }
                //进入了射线
                Run = true;
                AutoDesTime = 99999;
            }
        }
        base.Update();
    }
    public override void Die(bool killDie = false, float scaleTime = 0.3f, bool dontAddExp = false)
    {
        // A kill counts only while m_Die is still false, only when killDie is set, and only when
        // ZZZMgr exists.
        if (!m_Die)
        {
            if (killDie && ZZZMgr.Instance != null)
            {
                BaseMonoSingleTon<GameManager>.Instance.RobotDesCount++;
            }
        }
        base.Die(killDie, scaleTime, dontAddExp);
    }
}
