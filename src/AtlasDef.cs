/// <summary>
/// Asset load lifetimes, plus folder prefixes for atlas and scene-texture addressable assets.
/// </summary>
public enum AssetLoadType
{
    Permanent,
    Temp
}
public static class AtlasDef
{
    public const string AtlasRootFolder = "Assets/AddressableAssets/Atlas/";

    public const string AtlasRootFolderScene = "Assets/AddressableAssets/SceneTexture/";
}
