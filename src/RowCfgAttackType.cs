/// <summary>
/// Plain public-field record for one parsed attack type row.
/// </summary>
public class RowCfgAttackType
{
    public int id;
    public string nickname;
    public string enumName;
    public string annotate;
}
