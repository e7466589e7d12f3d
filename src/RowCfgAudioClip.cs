/// <summary>
/// Plain public-field record describing one audio clip configuration row.
/// </summary>
public class RowCfgAudioClip {
    public int id;
    public string annotate;
    public string enumName;
    public float volume;
    public float cD;
    public string path;
}
