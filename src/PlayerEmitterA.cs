/*
 * Fires a repeating player shot combo in which each shot advances a shared step index. That index
 * picks the sound clip, the bullet and the spawn distance for the shot. It falls back to zero when
 * the emitter that fired last goes longer than that step's reset time without firing. The index,
 * the timer and Cur are static, so every instance shares one combo.
 */
using System.Collections;
using UnityEngine;

public class PlayerEmitterA : BulletEmitter
{
    [Header("玩家发射器数据")]
    public PlayerEmitterAData playerEmitterData;

    /// <summary>
    /// Seconds since Cur last fired; shared by every instance and zeroed in Start and on each shot.
    /// </summary>
    static float m_CurResetCD;

    [HideInInspector]
    public static int CurIndex;

    public static PlayerEmitterA Cur;

    protected override void Start()
    {
        m_CurResetCD = 0;
        CurIndex = 0;
        _userType = EmitterUserType.Player;
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
        // Only the emitter that fired last advances the shared timer, so other instances do not
        // add their frames to it.
        if(Cur == this)
        {
            m_CurResetCD += Time.deltaTime;
            if (m_CurResetCD > playerEmitterData.ResetCDs[CurIndex])
            {
                CurIndex = 0;
            }
        }
    }

    protected override IEnumerator Shoot(float angle = 0)
    {
        Cur = this;
        m_CurResetCD = 0;
        AudioMgr.PlaySoundGP(playerEmitterData.Clips[CurIndex]);
        SpawnBullet(0, angle);
        // Wraps by CDs.Count, e.g. 3 entries give 0,1,2,0; ResetCDs, Clips and Distances need at
        // least that many entries.
        CurIndex = (CurIndex + 1) % playerEmitterData.CDs.Count;
        yield break;
    }

    void SpawnBullet(float centerAngle, float angle)
    {
        if (Player.Instance.JiaoXie > 0 && _userType != EmitterUserType.Player)
            return;
        var bullet = SpawnBullet(emitterBulletData, CurIndex);
        // CurIndex is still this shot's step here. The bullet sits Distances[CurIndex] units from
        // the emitter at centerAngle + angle degrees, e.g. 90 puts it straight above.
        bullet.transform.position = transform.position + new Vector3(Mathf.Cos((centerAngle + angle) * Mathf.PI / 180), Mathf.Sin((centerAngle + angle) * Mathf.PI / 180)) * playerEmitterData.Distances[CurIndex];
        bullet.transform.eulerAngles = new Vector3(0, 0, centerAngle + angle - 90);

        bullet.ClearToil();
        bullet.InitFinish(transform);
    }
}
