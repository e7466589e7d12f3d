/// <summary> 效果：改变复合类攻击类型 </summary>
/// <param name="param">[0]效果，[1]改变复合类攻击类型，[2]等待发射器名字</param>
public class BEFukaEmitter : BaseBuffEffect
{

    int m_FukaEmitterUniqueID;
    public BEFukaEmitter(string[] param)
    {
        this.Param = param;
    }
    public override void OnAdd()
    {
        base.OnAdd();
        // Same pattern as the level emitter: the current UniqueIDIndex is stored as
        // FukaEmitterUniqueID, so PlayerShoot holds the id of the most recently added buff.
        m_FukaEmitterUniqueID = BaseSingleTon<SaveManager>.Instance.CurSave3Data.UniqueIDIndex;
        Player.Instance.PlayerShoot.FukaEmitterUniqueID = m_FukaEmitterUniqueID;
        EventMgr.ExecuteEvent(EventId.FukaEmitter_P.ToString(), Param, 2);
    }
    public override void OnRemove()
    {
        // If another buff has since written its own id, this removal leaves the composite emitter
        // alone.
        if (Player.Instance != null && Player.Instance.PlayerShoot != null && Player.Instance.PlayerShoot.FukaEmitterUniqueID == m_FukaEmitterUniqueID)
        {
            EventMgr.ExecuteEvent(EventId.FukaEmitter_P.ToString(), null, 0);
        }
        base.OnRemove();

    }
}
