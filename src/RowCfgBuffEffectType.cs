/// <summary>
/// Plain public-field record for one parsed buff effect type row.
/// </summary>
public class RowCfgBuffEffectType
{
    public int id;
    public string nickname;
    public string annotate;
    public string enumName;
    public string param;
}
