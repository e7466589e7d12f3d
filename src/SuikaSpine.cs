/*
 * Picks the boss's move animation name from a speed passed as a boxed float, using thresholds and
 * names from the BossPerformance_Suika that Suika caches on first read.
 */
using System;

public class SuikaSpine : BossSpine
{
    private BossPerformance_Suika m_Suika;
    public BossPerformance_Suika Suika
    {
        get
        {
            if (m_Suika == null)
            {
                m_Suika = Boss.Instance.Performance as BossPerformance_Suika;
            }
            return m_Suika;
        }
    }
    public override string GetMove(object obj = null)
    {
        var speed = 0f;
        // A null or non-float argument throws on unboxing and leaves speed at 0, which gives
        // Move2. With Speed1 2 and Speed2 5, a speed of 1 gives Move1, 3 gives Move2 and 6 gives
        // Move3.
        try
        {
            speed = (float)obj;
        }
        catch(Exception)
        {

        }
        if (speed == 0)
        {
            return Suika.Move2;
        }
        else
        {
            if (speed >= Suika.Speed2)
            {
                return Suika.Move3;
            }
            else if (speed >= Suika.Speed1)
            {
                return Suika.Move2;
            }
            else
            {
                return Suika.Move1;
            }
        }
    }

}
