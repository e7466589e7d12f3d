using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public static class ImageEx
{
    // The last path asked for each image: a load that finishes after a later request is dropped.
    private static readonly ConditionalWeakTable<Image, string> s_Requests = new ConditionalWeakTable<Image, string>();

    /// <summary>
    /// 异步加载图片并设置给Image
    /// </summary>
    /// <param name="name">图片名（DataMgr.AssetPathDic的键），mipMap为true时是资源路径（如“大0”等尺寸变体的路径）</param>
    public static async void SetSpriteAsync(this Image image, string name, bool mipMap = false, AssetLoadType type = AssetLoadType.Temp)
    {
        string path = ToolFun.Get1K2K4KPath(mipMap ? name : DataMgr.AssetPathDic[name]);
        s_Requests.Remove(image);
        s_Requests.Add(image, path);
        Sprite sprite = await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<Sprite>(path, type);
        if (image == null || !s_Requests.TryGetValue(image, out string last) || last != path) return;
        image.sprite = sprite;
    }
}
