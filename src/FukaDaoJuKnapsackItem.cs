using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Serialization;

/// <summary>
/// Inventory cell: the object's name is the item id, and ids of 100 or more are props while lower
/// ids are spell cards.
/// </summary>
public class FukaDaoJuKnapsackItem : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IEndDragHandler, IDragHandler, IPointerEnterHandler, IPointerExitHandler
{
    //各种信息
    [HideInInspector]
    public int X; //该格子横坐标
    [HideInInspector]
    public int Y; //该格子纵坐标

    //组件
    private Button m_Button; //当行按下道具就装备

    private void Start()
    {
        //添加事件和获取组件
        m_Button = transform.GetComponentInChildren<Button>();
        m_Button.onClick.AddListener(Click);
    }

    private void Click()
    { 
        //转交给面板处理
        FuKaDaoJuPanel.Instance.TryEquip(int.Parse(name));
    }

    private void OnDestroy()
    {
        //移除监听
        m_Button.onClick.RemoveAllListeners();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        //拖拽状态下不能干扰其他物品
        if (FuKaDaoJuPanel.Instance.Draging) return;
        
        //标记判定
        FuKaDaoJuPanel.Instance.Index = 999;
        FuKaDaoJuPanel.Instance.IsLeft = false;
        FuKaDaoJuPanel.Instance.CurrentXR = X;
        FuKaDaoJuPanel.Instance.CurrentYR = Y;

        //选择当前物品
        FuKaDaoJuPanel.Instance.SelectKnapsackItem(gameObject, true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        //拖拽状态下不能干扰其他物品
        if (FuKaDaoJuPanel.Instance.Draging) return;
        
        //重置判定
        FuKaDaoJuPanel.Instance.Index = -4;
        
        //取消选择当前物品
        FuKaDaoJuPanel.Instance.ResetState();
        FuKaDaoJuPanel.Instance.InfoParent.SetActive(false);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        AudioMgr.PlaySound(FuKaDaoJuPanel.Instance.DragClip, AudioMgr.AudioType.Sound);
        //拖拽状态
        FuKaDaoJuPanel.Instance.Draging = true;

        //选择当前物品
        FuKaDaoJuPanel.Instance.SelectKnapsackItem(gameObject, true);

        //显示跟随图像
        FuKaDaoJuPanel.Instance.FollowImage.gameObject.SetActive(true);
        int id = Convert.ToInt32(name);
        // Throws if the name is not a number or the id is missing from its dictionary, so every
        // cell must be named with a valid id.
        string iconNormal = id >= 100 ? DataMgr.PropsDic[id].iconNormal : DataMgr.SpellCardDic[id].iconNormal;
        string path = DataMgr.AssetPathDic[iconNormal].PathAdd("大0");
        FuKaDaoJuPanel.Instance.FollowImage.GetComponent<TransImage>().SetSpriteAsync(path, true, AssetLoadType.Permanent); 
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Scales screen pixels to a 1920x1080 reference, e.g. x=960 on a 1280-wide screen gives
        // 1440.
        Vector2 plusPos = new Vector2( 1920f / Screen.width * eventData.position.x,  1080f / Screen.height * eventData.position.y);
        //坐标转换
        FuKaDaoJuPanel.Instance.FollowImage.anchoredPosition = plusPos;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        //拖拽状态
        FuKaDaoJuPanel.Instance.Draging = false;

        //关闭跟随图像
        FuKaDaoJuPanel.Instance.FollowImage.gameObject.SetActive(false);

       

        //判断落点符合才行
        if (FuKaDaoJuPanel.Instance.Index < 0 || FuKaDaoJuPanel.Instance.Index == 999) return;
        // -1 and -2 mean the drop did not land on a usable slot.
        if (FuKaDaoJuPanel.Instance.Index == -2) return;
        int id = Convert.ToInt32(name);
        // Slot indexes 0-9 hold spell cards and 10 and up hold props, so a drop on the wrong row
        // is ignored.
        if (id >= 100 && FuKaDaoJuPanel.Instance.Index < 10 || id < 100 && FuKaDaoJuPanel.Instance.Index >= 10) return;
        
        //装备
        FuKaDaoJuPanel.Instance.TryEquip(FuKaDaoJuPanel.Instance.Index, Convert.ToInt32(name), id >= 100, false);
    }


    /// <summary>
    /// Runs every frame; the sprite state order is selected, then equipped, then normal.
    /// </summary>
    private void Update()
    {
        //更新图像
        int id = Convert.ToInt32(name);
        string iconNormal = id >= 100 ? DataMgr.PropsDic[id].iconNormal : DataMgr.SpellCardDic[id].iconNormal;
        if (FuKaDaoJuPanel.Instance.CurSelect == gameObject)
        {
            //当前选中
            string path = DataMgr.AssetPathDic[iconNormal].PathAdd("大1");
            transform.GetChild(0).GetComponent<TransImage>().SetSpriteAsync(path, true, AssetLoadType.Temp); 
        }
        else if (FuKaDaoJuPanel.Instance.Data.EquipProp(id) || FuKaDaoJuPanel.Instance.Data.EquipSpellCard(id))
        {
            string path = DataMgr.AssetPathDic[iconNormal].PathAdd("大2");
            transform.GetChild(0).GetComponent<TransImage>().SetSpriteAsync(path, true, AssetLoadType.Temp); 
        }
        else
        {
            string path = DataMgr.AssetPathDic[iconNormal].PathAdd("大0");
            transform.GetChild(0).GetComponent<TransImage>().SetSpriteAsync(path, true, AssetLoadType.Temp); 
        }

        //更新NEW
        transform.GetChild(1).gameObject.SetActive(SaveManager.Instance.CurSave3Data.NewItems.Contains(id));
    }
}
