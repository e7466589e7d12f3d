using System.Collections.Generic;

/// <summary>
/// Plain public-field record for one buff configuration row, combining text, int and float fields
/// with an int list in conflictBuffList.
/// </summary>
public class RowCfgBuff {
    public int id;
    public string annotate;
    public string otherAnnotate;
    public string removeEvent;
    public string buffEffect;
    public float coolDown;
    public string triggerEffect;
    public List<int> conflictBuffList;
    public string conditions;
    public int priority;
    public float duration;
    public string enumName;
}
