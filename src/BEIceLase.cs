/// <summary> 冰冷激光 </summary>
/// <param name="param">[0]效果，[1]激光效果，[2]持续时间 </param>
public class BEIceLase : BaseBuffEffect
{
    /// <summary>
    /// This is the id recorded at add time; OnRemove fires the reset event only if PlayerShoot
    /// still holds this value.
    /// </summary>
    int m_FukaEmitterUniqueID;

    public BEIceLase(string[] param)
    {
        this.Param = param;
    }

    public override void OnAdd()
    {
        base.OnAdd();
        // Update is subscribed to GameManager.CommonUpdate here and must be unsubscribed in
        // OnRemove, which it is.
        BaseMonoSingleTon<GameManager>.Instance.CommonUpdate += Update;
        //设置

        EventMgr.ExecuteEvent(EventId.FukaEmitter_P.ToString(), new object[] { "迟缓激光" }, 0);
        // The switch to "迟缓激光" is fired first, and then this buff's id is stored on PlayerShoot.
        m_FukaEmitterUniqueID = BaseSingleTon<SaveManager>.Instance.CurSave3Data.UniqueIDIndex;
        Player.Instance.PlayerShoot.FukaEmitterUniqueID = m_FukaEmitterUniqueID;

        ((Player.StateDic[State.Shoot] as PlayerShoot).FukaEmitter).ForEach(a =>
            {
                if (a is PlayerLaserEmitter emitter)
                {
                    // IsShooting is set to 99 here and again on every CommonUpdate tick in Update,
                    // so it stays high while the buff lasts.
                    Player.IsShooting = 99f;
                    PlayerLaserEmitter plaser = a as PlayerLaserEmitter;
                    // Param[2] becomes the laser's duration before StartShoot is called.
                    plaser.BigLaserData.DurationDuration = Param[2].TortabexToFloat();
                    plaser.StartShoot(0, 0);
                }
            }
        );

        // OnRemove treats any invincibility above 1000 as coming from this buff.
        Player.Instance.InvincibleTime = 9999;
    }

    void Update()
    {
        //保证持续时间
        Player.IsShooting = 99f;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        BaseMonoSingleTon<GameManager>.Instance.CommonUpdate -= Update;
        if (Player.Instance != null && Player.Instance.PlayerShoot != null)
        {
            ((Player.StateDic[State.Shoot] as PlayerShoot).FukaEmitter).ForEach(a =>
                {
                    if (a is PlayerLaserEmitter laser)
                    {
                        (a as PlayerLaserEmitter)._time = 0;
                        (a as PlayerLaserEmitter).StopShoot();
                    }
                }
            );
            if (Player.Instance.PlayerShoot.FukaEmitterUniqueID == m_FukaEmitterUniqueID)
            {
                EventMgr.ExecuteEvent(EventId.FukaEmitter_P.ToString(), null, 0);
            }

            // Values above 1000 drop to 0.5, and smaller values are kept; for example, 9999
            // becomes 0.5 and 2 stays 2.
            Player.Instance.InvincibleTime = Player.Instance.InvincibleTime > 1000 ? 0.5f : Player.Instance.InvincibleTime;
        }
    }
}
