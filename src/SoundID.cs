/// <summary>
/// 音效id
/// </summary>
public static class SoundID
{
    public const EnumAudioClip None = EnumAudioClip.None;
}
