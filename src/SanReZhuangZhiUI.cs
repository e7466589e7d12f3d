/*
 * Shows one row per heat-sink unit. Start finds the rows, and Update reads every unit in
 * ZZZMgr.Items each frame to set its fill, tint, cross, warning, mask and heating or cooling
 * marks.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class SanReZhuangZhiUI : MonoBehaviour
{
    #region 数据存储
    GameObject m_Child;
    List<SRZZUIItem> m_Items;
    #endregion

    private void Start()
    {
        // The first child holds one row per unit, ordered to match the units' ID values.
        m_Child = transform.GetChild(0).gameObject;
        m_Items = new List<SRZZUIItem>();
        foreach (Transform item in m_Child.transform)
        {
            var temp = item.gameObject.AddComponent<SRZZUIItem>();
            temp.Init();
            m_Items.Add(temp);
            item.gameObject.AddComponent<SRZZUIItem>();
        }
    }

    private void Update()
    {
        // The panel shows only while ZZZMgr exists and m_ShowSanReZhuangZhi is set; rows update
        // only while they are active in the hierarchy.
        m_Child.SetActive(ZZZMgr.Instance != null && ZZZMgr.Instance.gameObject != null && ZZZMgr.Instance.m_ShowSanReZhuangZhi);
        if (m_Child.activeInHierarchy)
        {
            UpdateState();
        }
    }

    #region 散热装置
    public void UpdateState()
    {
        ZZZMgr.Instance.Items.ForEach(a =>
        {
            // The row is picked by ID, so each ID must be a valid index into m_Items.
            var temp = m_Items[a.ID];
            temp.FillImage.fillAmount = a.IsDie || a.IsShow == false ? 0 : a.CurTemperature / ZZZMgr.Instance.MaxTemperature;
            // ttt is (0, −175/255, −175/255, 0). The fill is white at 0 and reaches (1, 80/255,
            // 80/255, 1) at MaxTemperature, with alpha staying at 1.
            Vector4 ttt = new Vector4(255, 80, 80, 255) / 255f - new Vector4(1, 1, 1, 1);
            temp.FillImage.color = new Color(1 + ttt.x * a.CurTemperature / ZZZMgr.Instance.MaxTemperature, 1 + ttt.y * a.CurTemperature / ZZZMgr.Instance.MaxTemperature, 1 + ttt.z * a.CurTemperature / ZZZMgr.Instance.MaxTemperature, 1 + ttt.w * a.CurTemperature / ZZZMgr.Instance.MaxTemperature);
            temp.Fork.SetActive(a.IsDie);
            temp.Warning.SetActive(!a.IsDie && a.IsShow && a.CurTemperature > a.m_ShowWarningTemperature);
            temp.Mask.SetActive(a.IsDie || a.IsShow == false);
            // The marks mirror the first particle system in each list, so every unit needs at
            // least one Up and one Down entry.
            temp.Up.SetActive(a.Up[0].enableEmission);
            temp.Down.SetActive(a.Down[0].enableEmission);
        });
    }
    #endregion
}
public class SRZZUIItem : MonoBehaviour
{
    [FieldName("填充条")]
    public UnityEngine.UI.Image FillImage;
    [FieldName("叉")]
    public GameObject Fork;
    [FieldName("叹号")]
    public GameObject Warning;
    [FieldName("遮罩")]
    public GameObject Mask;
    [FieldName("升温标志")]
    public GameObject Up;
    [FieldName("降温标志")]
    public GameObject Down;
    //==================================================================================================
    public void Init()
    {
        // Each row must have children with these exact names; Find returns null otherwise.
        FillImage = transform.Find("填充条").GetComponent<UnityEngine.UI.Image>();
        Fork = transform.Find("叉").gameObject;
        Warning = transform.Find("感叹号").gameObject;
        Mask = transform.Find("遮罩").gameObject;
        Up= transform.Find("升温标识").gameObject;
        Down = transform.Find("降温标识").gameObject;
    }
}
