using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Equipped slot; Index 0-9 is the spell card row and 10-19 the prop row, and the name "-1" marks
/// an empty slot.
/// </summary>
public class FukaDaoJuLeftItem : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IEndDragHandler, IDragHandler, IPointerEnterHandler, IPointerExitHandler
{
    [FieldName("当前格子索引")]
    public int Index; //当前格子索引
    //停留左物品上
    public void OnPointerEnter(PointerEventData eventData)
    {
        //拖拽状态下不能干扰其他物品
        if (FuKaDaoJuPanel.Instance.Draging) { FuKaDaoJuPanel.Instance.Index = Index; return; }

        //明确目标在哪里
        FuKaDaoJuPanel.Instance.Index = Index;
        FuKaDaoJuPanel.Instance.IsLeft = true;
        // Index 13 gives column 3 of row 1.
        FuKaDaoJuPanel.Instance.CurrentXL = Index % 10;
        FuKaDaoJuPanel.Instance.CurrentYL = Index < 10 ? 0 : 1;

        //选定左边的物品
        if (name != "-1")
        {
            FuKaDaoJuPanel.Instance.InfoParent.SetActive(true);
            FuKaDaoJuPanel.Instance.SelectOneEquipedReal(Index, true);
        }
        else
        {
            FuKaDaoJuPanel.Instance.InfoParent.SetActive(false);
        }

        // Switches the right page to props for the prop row, otherwise to spell cards.
        FuKaDaoJuPanel.Instance.ChangeRightPage(Index >= 10, true);

        
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // -3 during a drag is treated as no target, so a release here neither unloads nor equips.
        if (FuKaDaoJuPanel.Instance.Draging) { FuKaDaoJuPanel.Instance.Index = -3; return; }
      
        FuKaDaoJuPanel.Instance.Index = -3;
        FuKaDaoJuPanel.Instance.ResetState();
        FuKaDaoJuPanel.Instance.InfoParent.SetActive(false);
    }


    //开启拖拽
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (name.Contains("-1")) return;
        AudioMgr.PlaySound(FuKaDaoJuPanel.Instance.DragClip, AudioMgr.AudioType.Sound);
        //拖拽状态
        FuKaDaoJuPanel.Instance.Draging = true;

        //选择当前物品
        FuKaDaoJuPanel.Instance.SelectOneEquipedReal(Index, true);

        //显示跟随图像
        FuKaDaoJuPanel.Instance.FollowImage.gameObject.SetActive(true);

        //更新一下图像
        int id = Convert.ToInt32(name);
        string iconNormal = id >= 100 ? DataMgr.PropsDic[id].iconNormal : DataMgr.SpellCardDic[id].iconNormal;

        string path = DataMgr.AssetPathDic[iconNormal].PathAdd("大0");
        FuKaDaoJuPanel.Instance.FollowImage.GetComponent<TransImage>().SetSpriteAsync(path, true, AssetLoadType.Permanent);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (name.Contains("-1")) return;

        //转换位置
        Vector2 plusPos = new Vector2( 1920f / Screen.width * eventData.position.x,  1080f / Screen.height * eventData.position.y);
        FuKaDaoJuPanel.Instance.FollowImage.anchoredPosition = plusPos;
    }

    //结束拖拽
    public void OnEndDrag(PointerEventData eventData)
    {
        if (name.Contains("-1")) return;
        //拖拽状态
        FuKaDaoJuPanel.Instance.Draging = false;
        
        //关闭跟随图像
        FuKaDaoJuPanel.Instance.FollowImage.gameObject.SetActive(false);
        
        //这里特殊点
        if (FuKaDaoJuPanel.Instance.Index == -4)
        {
            // A release over an inventory cell unloads this item.
            UnLoad();
            return;
        }

        if (FuKaDaoJuPanel.Instance.Index == -1 || FuKaDaoJuPanel.Instance.Index == -3) return; //落到空白或本身身上
        int id = Convert.ToInt32(name);
        // Same row rule as for inventory drops, so a card cannot move into a prop slot or the
        // reverse.
        if (id >= 100 && FuKaDaoJuPanel.Instance.Index < 10 || id < 100 && FuKaDaoJuPanel.Instance.Index >= 10) return;
        //装备
        FuKaDaoJuPanel.Instance.TryEquip(FuKaDaoJuPanel.Instance.Index, Convert.ToInt32(name), id >= 100, true);
        
      
    }


    private void Update()
    {
        //右击卸载
        if (FuKaDaoJuPanel.Instance.Index == Index && Input.GetMouseButtonDown(1))
        {
            UnLoad();
        }
    }
    //卸载
    public void UnLoad()
    {
        if (name.Contains("-1")) return;
        
        FuKaDaoJuPanel.Instance.m_Capture = false;
        AudioMgr.PlaySound(FuKaDaoJuPanel.Instance.UnloadClip, AudioMgr.AudioType.Sound);
        //卸载
        bool b1 = Convert.ToInt32(name) >= 100;
        if (b1)
        {
            //可升级限制不能卸除殇华之钿
            if (!BattleManager.Instance.IsIntermission && BattleManager.Instance._currentLevelId == 107 && name == "149")
            {
                DynamicPanel.Instance.ShowAlert(100301);
                return;
            }
            // An emptied slot is filled with an id -1 Prop, never null.
            FuKaDaoJuPanel.Instance.Data.CurEquipProps[Index % 10] = new Prop(-1, SaveManager.Instance.CurSave3Data.UniqueIDIndex);
        }
        else
        {
            FuKaDaoJuPanel.Instance.Data.CurEquipSpellCards[Index % 10] = new Prop(-1, SaveManager.Instance.CurSave3Data.UniqueIDIndex);
        }

        // The strength, left display, tip and renew calls all run after the slot is cleared, so
        // they read the new loadout.
        FuKaDaoJuPanel.Instance.ResetState();

        //重新计算当前强度
        FuKaDaoJuPanel.Instance.CalcCurStrength();

        
        //左侧道具统一显示和交互
        FuKaDaoJuPanel.Instance.ShowLeftPropAndSpellCard();

        //更新等级强化显示
        FuKaDaoJuPanel.Instance.SetLevelPropCountTip();


        FuKaDaoJuPanel.Instance.Renew();
    }
}
