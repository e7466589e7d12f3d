/// <summary>
/// Plain public-field record for one boss row, with three task ints.
/// </summary>
public class RowCfgBoss
{
    public int id;
    public string annotate;
    public string condition;
    public string icon;
    public int normalTaskID;
    public int reviewTaskId;
    public int hardTaskID;
}
