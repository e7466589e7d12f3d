/*
 * A performance subclass whose one override hands StageBetween_7 straight to the base.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossPerformance_Reimu : BossPerformanceBase
{
    
    public override IEnumerator StageBetween_7()
    {
        return base.StageBetween_7();
    }
}
