/*
 * On Start, requests asynchronous loads of every listed asset through AssetManager, issuing
 * sprites, prefabs, audio clips, fonts and TMP font assets in that order. Each name is turned into
 * a path with DataMgr.AssetPathDic, and each load passes a null callback with AssetLoadType.Temp,
 * so this component keeps no reference to what gets loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 缓存workbook资源
/// </summary>
public class Cache : MonoBehaviour
{
    public List<string> Sprites;

    public List<string> Prefabs;

    public List<string> Clips;

    public List<string> Fonts;

    public List<string> TMP_FontAssets;

    void Start()
    {
        Sprites.ForEach(a =>
        {
            BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<Sprite>(DataMgr.AssetPathDic[a], null, AssetLoadType.Temp);
        });

        Prefabs.ForEach(a =>
        {
            BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[a], null, AssetLoadType.Temp);
        });

        Clips.ForEach(a =>
        {
            BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<AudioClip>(DataMgr.AssetPathDic[a], null, AssetLoadType.Temp); 
        });

        Fonts.ForEach(a =>
        {
            BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<Font>(DataMgr.AssetPathDic[a], null, AssetLoadType.Temp); 
        });

        TMP_FontAssets.ForEach(a =>
        {
            BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<TMPro.TMP_FontAsset>(DataMgr.AssetPathDic[a], null, AssetLoadType.Temp);
        });
    }
}
