/// <summary>
/// One achievement row, filled by CfgAchievement.ParseRow in this field order. The int name,
/// condition and introduction fields are text ids, as in the prop and spell card tables, one for
/// the unlocked and one for the locked look.
/// </summary>
public class RowCfgAchievement
{
    public int id;
    public string desc;
    public string iconUnlocked;
    public string iconLocked;
    public int nameUnlocked;
    public int nameLocked;
    public int conditionUnlocked;
    public int conditionLocked;
    public int funIntruduceUnlocked;
    public int funIntruduceLocked;
    /// <summary>
    /// Judge script; the achievement unlocks when it passes.
    /// </summary>
    public string conditionStr;
    public string portraitName;
    public int groupId;
    public int portraitIntruduceTitle;
    public int portraitIntruduceDetail;
}
