/// <summary>
/// Plain public-field record describing one bullet configuration row.
/// </summary>
public class RowCfgBullet {
    public int id;
    public string annotate;
    public string enumName;
    public string path;
}
