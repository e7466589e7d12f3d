/* 作用 九认增加细分的动画
 * 状态-(空手 有手)
 * 动作 
 * 载具死亡 
 * 呼吸状态 
 * 移动状态
 * 攻击共享动画
 */

public class RobotSpine : BossSpine
{
    #region 字段
    #region Inspector
    [FieldName("死亡有拳")]public string DieHasFist;
    [FieldName("死亡没拳")]public string DieNoFist;
    [FieldName("移动呼吸有拳")]public string BreathHasFist;
    [FieldName("移动呼吸没拳")]public string BreathNoFist;
    #endregion
    #endregion

    #region 生命周期
    void Start()
    {
        // A mix of 0 makes the switch from the handless idle to the punch-in animation instant,
        // with no blend.
        Boss.Instance.Spine.StateData.SetMix("0_idle_nohand", "5_punch_in", 0);
    }
    #endregion

    #region 动作
    /// <summary>
    /// 死亡动画
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override string GetDeath(object obj = null)
    {
        // A Fist value of zero or below selects the fistless variants. Move and breath share the
        // same two animation names.
        if (Boss.Instance.Fist <= 0)
        {
            return DieNoFist;
        }
        return DieHasFist;
    }
    /// <summary>
    /// 移动动画
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override string GetMove(object obj = null)
    {
        if (Boss.Instance.Fist <= 0)
        {
            return BreathNoFist;
        }
        return BreathHasFist;
    }
    /// <summary>
    /// 呼吸动画
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override string GetBreath(object obj = null)
    {
        if (Boss.Instance.Fist <= 0)
        {
            return BreathNoFist;
        }
        return BreathHasFist;
    }

    #endregion
}
