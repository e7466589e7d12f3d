/*
 * Panel that shows an animated prefab as a set of pages, one per animation clip, with a row of dot
 * indicators and left and right arrows. Show rebuilds the content from the asset path that
 * DataMgr.AssetPathDic maps News to. Horizontal input from InputMgr then fires the Animator's
 * Right or Left trigger and moves the highlighted dot. Spacings and Offsets are indexed by clip
 * count minus one, so each needs an entry for every clip count a loaded prefab can have. Hide only
 * disables the Animator; the instance stays until the next load replaces it.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//新闻，科普，气象界面
public class NewsPanel : PanelBase
{
    /// <summary>
    /// Set in Awake, so it refers to the last NewsPanel whose Awake ran.
    /// </summary>
    public static NewsPanel Instance;
    [Header("各数量间隔")]
    public List<float> Spacings;
    [Header("各数量箭头偏移")]
    public List<float> Offsets;
    [FieldName("左箭头")]
    public RectTransform L;
    [FieldName("右箭头")]
    public RectTransform R;
    [FieldName("圆点父物体")]
    public GameObject PointParent;
    [FieldName("普通圆点")]
    public string Normal;
    [FieldName("选中圆点")]
    public string Selected;

    Animator m_Anim;
    int m_AnimClipCount;
    int m_CurIndex;
    /// <summary>
    /// The setter re-sprites every dot child, active or not: Selected for the new index and Normal
    /// for all others.
    /// </summary>
    int CurIndex
    {
        get => m_CurIndex;
        set
        {
            m_CurIndex = value;

            for (int i = 0; i < PointParent.transform.childCount; i++)
            {
                string spriteName = i == CurIndex ? Selected : Normal;
                PointParent.transform.GetChild(i).GetComponent<Image>().SetSpriteAsync(spriteName, false, AssetLoadType.Permanent);
            }
        }
    }
    [HideInInspector]
    public string News;

    private void Awake()
    {
        Instance = this;
    }

    public override void Init()
    {
        base.Init();
        // Short and long horizontal presses both go to MoveH, so both move exactly one page.
        InputMgr.HAction += MoveH;
        InputMgr.HActionLong += MoveH;
    }

    public override void Show(Action hideEvent = null)
    {
        InitNews();
        base.Show(hideEvent);
    }

    /// <summary>
    /// Because this is async void, Show goes on to base.Show at the first await, so the panel can
    /// appear before the new prefab has loaded.
    /// </summary>
    public async void InitNews()
    {
        // The previous instance is destroyed first, so only one content object sits under the
        // panel at a time.
        if (m_Anim != null &&  m_Anim.gameObject != null)
        {
            Destroy(m_Anim.gameObject);
        }

        var obj = Instantiate(await AssetManager.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[News], AssetLoadType.Temp), transform);
        m_Anim = obj.GetComponent<Animator>();
        m_AnimClipCount = m_Anim.runtimeAnimatorController.animationClips.Length;
        for (int i = 0; i < PointParent.transform.childCount; i++)
        {
            // Only as many dots as there are clips stay active; with 3 clips, children 0 to 2 show
            // and the rest hide.
            PointParent.transform.GetChild(i).gameObject.SetActive(i < m_AnimClipCount);
        }
        // With 3 clips, the layout spacing comes from Spacings[2] and the arrow offset from
        // Offsets[2].
        PointParent.GetComponent<HorizontalLayoutGroup>().spacing = Spacings[m_AnimClipCount - 1];
        // The arrows sit mirrored around the centre: the left one at minus the offset and the
        // right one at plus the offset.
        L.anchoredPosition = new Vector2(-Offsets[m_AnimClipCount - 1], L.anchoredPosition.y);
        R.anchoredPosition = new Vector2(Offsets[m_AnimClipCount - 1], R.anchoredPosition.y);

        // Every load restarts at page 0 and refreshes the dots through the setter.
        CurIndex = 0;
    }

    /// <summary>
    /// Input is ignored while UIMgr.NeedReturn(gameObject, 5, false) is true; otherwise dir 1 fires
    /// Right and any other value fires Left.
    /// </summary>
    public void MoveH(int dir)
    {
        //一级面板
        if (UIMgr.NeedReturn(gameObject, 5, false))
        {
            return;
        }
        m_Anim.SetTrigger(dir == 1 ? "Right" : "Left");
        // The new index is CurIndex + dir passed through ToolFun.MapIndex with the clip count, and
        // the setter redraws the dots.
        CurIndex = ToolFun.MapIndex(CurIndex + dir, m_AnimClipCount);
    }

    public override void Hide()
    {
        if (m_Anim != null)
        {
            // The null check covers a Hide that comes before any content has loaded.
            m_Anim.enabled = false;
        }
        base.Hide();
    }
}
