/*
 * Supplies the move and breath animation names for a Youmu Spine. They come from the boss's
 * BossPerformance_Youmu or, when Summon is set, from a SummonPerformanceYoumu found in the
 * parents.
 */
using Spine;
using Spine.Unity;
using UnityEngine;


public class YoumuSpine : BossSpine
{
    public bool Summon;
    private BossPerformance_Youmu m_Youmu;
    public BossPerformance_Youmu Youmu
    {
        get
        {
            // Cached lazily; a null result is looked up again on the next access.
            if (m_Youmu == null)
            {
                m_Youmu = Boss.Instance.Performance as BossPerformance_Youmu;
            }

            return m_Youmu;
        }
    }
    private SummonPerformanceYoumu m_Youmu1;
    public SummonPerformanceYoumu Youmu1
    {
        get
        {
            if (m_Youmu1 == null)
            {
                m_Youmu1 = GetComponentInParent<SummonPerformanceYoumu>();
            }

            return m_Youmu1;
        }
    }

    public override string GetMove(object obj = null)
    {
        if (Summon)
        {
            return Youmu1.Move;
        }
        else
        {
            return Youmu.Move;
        }

    }

    public override string GetBreath(object obj = null)
    {
        if(Summon)
        {
            return Youmu1.Breath;
        }
        else
        {
            return Youmu.Breath;
        }
    }
}
