/// <summary> 效果：改变攻击类型 </summary>
/// <param name="param">[0]效果，[1]改变攻击类型，[2]等待发射器名字</param>
public class BEChangeAttackType : BaseBuffEffect
{

    int m_LevelEmitterUniqueID;
    public BEChangeAttackType(string[] param)
    {
        this.Param = param;
    }
    public override void OnAdd()
    {
        base.OnAdd();
        // Reads the current UniqueIDIndex and stores it on PlayerShoot, which marks this buff as
        // the latest one to set the level emitter.
        m_LevelEmitterUniqueID = BaseSingleTon<SaveManager>.Instance.CurSave3Data.UniqueIDIndex;
        Player.Instance.PlayerShoot.LevelEmitterUniqueID = m_LevelEmitterUniqueID;
        EventMgr.ExecuteEvent(EventId.LevelEmitter_P.ToString(), Param, 2);
    }
    public override void OnRemove()
    {

        // Resets to "基础默认" only when PlayerShoot still holds this buff's id, so removing an older
        // buff does not undo an emitter a newer buff has set.
        if (Player.Instance != null && Player.Instance.PlayerShoot != null && Player.Instance.PlayerShoot.LevelEmitterUniqueID == m_LevelEmitterUniqueID)
        {
            EventMgr.ExecuteEvent(EventId.LevelEmitter_P.ToString(), new string[] { "基础默认" }, 0);
        }
        base.OnRemove();
    }
}
