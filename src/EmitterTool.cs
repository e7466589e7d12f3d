/*
 * At start, re-centres each assigned emitter's waveIntervalRange on the player's angle while
 * keeping its width, then starts it shooting.
 */
using UnityEngine;

public class EmitterTool : MonoBehaviour
{
    public CommonRangeEmitter CommonRangeEmitter;
    public RandomRangeEmitter RandomRangeEmitter;

    private void Start()
    {
        if (CommonRangeEmitter != null)
        {
            // Example: a range of (30, 90) has width 60; with Player.Instance.GetAngle(0) at 10 it
            // becomes (-20, 40).
            var range = Mathf.Abs(CommonRangeEmitter.aiEmitterData.waveIntervalRange.x -
                                  CommonRangeEmitter.aiEmitterData.waveIntervalRange.y);

            var vector2 = new Vector2(Player.Instance.GetAngle(0) - range / 2, Player.Instance.GetAngle(0) + range / 2);
            CommonRangeEmitter.aiEmitterData.waveIntervalRange = vector2;
            CommonRangeEmitter.StartShoot();
        }

        // The random emitter gets the same re-centring independently.
        if (RandomRangeEmitter != null)
        {
            var range = Mathf.Abs(RandomRangeEmitter.aiEmitterData.waveIntervalRange.x -
                                  RandomRangeEmitter.aiEmitterData.waveIntervalRange.y);

            var vector2 = new Vector2(Player.Instance.GetAngle(0) - range / 2, Player.Instance.GetAngle(0) + range / 2);
            RandomRangeEmitter.aiEmitterData.waveIntervalRange = vector2;
            RandomRangeEmitter.StartShoot();
        }
    }
}
