/*
 * Holds global settings for the game and survives scene loads: camera framing, bubble dialogue,
 * boss range, overload tuning, and asset lists to preload. AuxItemDic is built on demand from
 * AuxItemCfg.Items and keyed by each item's Type. Size reads the main camera's orthographic size
 * but writes through CameraFollow.ChangeSize.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Rewired;
using System.Collections.Generic;
using System;

public class SettingMgr : MonoBehaviour
{
    public static Vector3 BornPoint = new Vector3(1f, 1f, 1f);
    public static SettingMgr Instance;
    [FieldName("Boss剑谱受击")]
    public GameObject BossHit;

    [FieldName("受伤闪白")]
    public GameObject HitShanBai;
    [FieldName("需要提前缓存的图片")]
    public List<string> Caches;
    [FieldName("需要提前缓存的预制体")]
    public List<string> Prefabs;
    public GameObject TestPrefab;

    public AuxItemCfg AuxItemCfg;
    private Dictionary<AuxItemId, AuxItemData> m_AuxItemDic;
    public Dictionary<AuxItemId, AuxItemData> AuxItemDic
    {
        get
        {
            // Rebuilt whenever the dictionary is null or empty, so an empty config rebuilds it on
            // every access.
            if (m_AuxItemDic == null || m_AuxItemDic.Count == 0)
            {
                m_AuxItemDic = new Dictionary<AuxItemId, AuxItemData>();
                foreach (AuxItemData item in AuxItemCfg.Items)
                {
                    // Dictionary.Add throws an ArgumentException if two items share a Type.
                    m_AuxItemDic.Add(item.Type, item);
                }
            }
            return m_AuxItemDic;
        }
    }
    [FieldName("等待交互时的动画")]
    public string InteractionAnimNmae;

    public float Size
    {
        get
        {
            return Camera.main.orthographicSize;
        }
        set
        {
            // Setting the size goes through CameraFollow instead of changing the camera directly.
            CameraFollow.Instance.ChangeSize(value);
        }
    }

    public SettingData SettingData;
    [FieldName("幕间气泡对话主角矫正位置移动速度")]
    public float BubbleDialogueMoveSpeed = 4;
    [FieldName("幕间气泡对话相机缩放事件字符串")]
    public string BubbleDialogueCameraSizeEventStr = "【镜头缩放，3.5，0.25】";
    [FieldName("幕间气泡对话聚焦相机Y高度")]
    public float BubbleDialogueCameraY = 1.5f;
    [FieldName("幕间气泡对话聚焦相机Y高度_街机房")]
    public float BubbleDialogueCameraY1 = 1.5f;
    [FieldName("幕间气泡对话相机聚焦移动用时")]
    public float BubbleDialogueCameraMoveTime = 0.5f;
    [FieldName("幕间气泡对话相机聚焦移动动画曲线")]
    public DG.Tweening.Ease BubbleDialogueCameraMoveEase = DG.Tweening.Ease.InOutQuad;
    [FieldName("幕间气泡对话总延时")]
    public float BubbleDialogueDelay = 0.5f;

    [FieldName("Boss外框判断范围")]
    [Tooltip("BOSS屏幕坐标的X或Y在这个范围外就判定为BOSS处于外框范围，处于外框范围时，会放大视野以让BOSS尽量处于屏幕内")]
    public Vector2 BossOuterRange = new Vector2(0.1f, 0.9f);
    [FieldName("Boss内框判断范围")]
    [Tooltip("BOSS屏幕坐标的X和Y都在这个范围内就判定为BOSS处于内框范围，处于内框范围时，会缩小视野以让BOSS和主角更大更清晰")]
    public Vector2 BossInnerRange = new Vector2(0.2f, 0.8f);
    [FieldName("相机视野放大平滑")]
    public float FovEnlargeSmooth = 5f;
    [FieldName("相机视野缩小平滑")]
    public float FovReduceSmooth = 5f;
    [FieldName("相机视野放大极限速度")]
    public float FovEnlargeMaxSpeed = 10f;
    [FieldName("相机视野缩小极限速度")]
    public float FovReduceSpeed = 10f;

    [FieldName("最大过载点数")]
    public int MaxOverLoadCount = 3;

    [FieldName("过载受伤额外扣等级量")]
    public int OverLoadLevelMinus = 1;

    [FieldName("过载受伤额外扣血量")]
    public int OverLoadHPMinus = 1;

    [FieldName("临时空气墙")]
    public GameObject AirWallPrefabs;
    // 设置整个脚本的实例为本脚本
    private void Awake()
    {
        // The last SettingMgr to wake becomes Instance. DontDestroyOnLoad keeps it across scene
        // loads.
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Example()
    {
        // Spawns TestPrefab at BornPoint, (1, 1, 1) by default.
        Instantiate(Instance.TestPrefab).transform.position = BornPoint;
    }
}
