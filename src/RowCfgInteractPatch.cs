#region Summary

/*
 * Description:     RowCfgInteractPatch
 * Creation Time:   2021-12-15 10:39:14
 */

public class RowCfgInteractPatch
{
    public int id; //id
    public string annotate; //编辑提示
    public string pS; //备注
    public string condition; //激活条件
    public int patchType; //补丁类型
    public string icon; //icon名称
    public int interactTip; //提示条id
    public string patchValue; //参数值
    public string nPCName; //互动NPC名称
    public int targetInteractableObjId; //具体生效目标互动物体Id
    public int layer; //图层排序
    public int intermissionProgress; //多段剧情的大概进度，每完成一段加1，-1是代表无论配置几都可激活
    public int canRepeat; //是否能重复（仅对于含对话文案的补丁而言,0不可重复播放对话 1可重复播放对话）
    /// <summary>
    /// needRemoveWhenObsolete and oneTimesPerIntermission are ints, not bools, so this type does
    /// not limit them to 0 or 1.
    /// </summary>
    public int needRemoveWhenObsolete; //过时是否删除
    public int oneTimesPerIntermission; //是否每个幕次只激活一次，该字段帮助解决多个互动物件pid重复的问题，即生效来源会更丰富
    public string enumName; //生效对象
}

#endregion
