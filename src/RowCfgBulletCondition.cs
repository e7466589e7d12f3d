/// <summary>
/// Plain public-field record describing one bullet condition configuration row.
/// </summary>
public class RowCfgBulletCondition {
    public int id;
    public string annotate;
    public string enumName;
    public string para;
}
