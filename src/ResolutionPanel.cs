/*
 * Lets the player pick display settings on a grid of selectable items and applies them. Items is a
 * list of rows of GameObjects, with m_Y choosing the row and m_X the column. Moves, confirms and
 * SetIndex all end in UpdateSelected, which leaves one highlight under the current cell. A click
 * writes to SaveManager's Save2.SettingData.Current, then UpdateSelected1 redraws which options
 * show as chosen and SetData pushes the values to Screen and QualitySettings. Hiding the panel
 * saves player data.
 */
using System.Collections.Generic;
using DG.Tweening;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResolutionPanel : PanelBase
{
    /// <summary>
    /// Cells are addressed as Items[m_Y].Items[m_X]; UpdateSelected1 needs at least five rows with
    /// at least two cells each.
    /// </summary>
    [Header("元素")] public List<Data> Items;
    [FieldName("历史记录颜色")]
    public Color HistorySelect;
    /// <summary>
    /// m_Y is the row index into Items and m_X the column within that row; together they form the
    /// "x-y" string that OnClick and SetIndex parse.
    /// </summary>
    private int m_Y;
    private int m_X;

    
    public override void Init()
    {
        base.Init();
        // Single and held presses call the same move handlers, so holding a direction keeps
        // stepping.
        InputMgr.HAction += MoveH;
        InputMgr.VAction += MoveV;
        InputMgr.HActionLong += MoveH;
        InputMgr.VActionLong += MoveV;
        // Confirm builds the "column-row" string from the cursor, so it acts exactly like clicking
        // the highlighted cell.
        InputMgr.SouthD += (a =>
        {
            if (UIMgr.NeedReturn(gameObject, 5, false)) return;
            OnClick(m_X + "-" + m_Y);
        });
        // The east button, the right mouse button and start all close the panel through Back.
        InputMgr.EastD += a =>
        {
            Back();
        };
        InputMgr.Mouse1D += (a =>
        {
            Back();
        });
        InputMgr.StartD += (a =>
        {
            Back();
        });
    }

    private void MoveV(int dir)
    {
        if (UIMgr.NeedReturn(gameObject, 5, false)) return;
        // Vertical input is subtracted, so a positive dir moves toward row 0; ToolFun.MapIndex
        // bounds the result by the row count.
        m_Y = ToolFun.MapIndex(m_Y - dir, Items.Count);
        UpdateSelected();
    }

    private void MoveH(int dir)
    {
        if (UIMgr.NeedReturn(gameObject, 5, false)) return;
        // The column range comes from the current row's own length, so rows may differ in width.
        m_X = ToolFun.MapIndex(m_X + dir, Items[m_Y].Items.Count);
        UpdateSelected();
    }

    private void Back()
    {
        // Back does nothing while the pause panel is active in the hierarchy; otherwise it plays
        // the back sound, sets a 0.1 click cooldown on DynamicPanel and hides.
        if (!PausePanel.Instance.gameObject.activeInHierarchy)
        {
            if (UIMgr.NeedReturn(gameObject, 5, false)) return;
            AudioMgr.PlaySound(BackClip);
            DynamicPanel.Instance.BtnClickCD = .1f;
            Hide();
        }
    }
    
    /// <summary>
    /// Parses "x-y", so "1-3" sets m_X to 1 and m_Y to 3; a string without a dash, or with parts
    /// that are not integers, throws in the index or in int.Parse.
    /// </summary>
    public void SetIndex(string index)
    {
        if (UIMgr.NeedReturn(gameObject, 5, false)) return;
        m_X = int.Parse(index.Split('-')[0]);
        m_Y = int.Parse(index.Split('-')[1]);
        UpdateSelected();
    }

    protected override void DelayShow(System.Action hideEvent = null)
    {
        base.DelayShow(hideEvent);
        HideEvent = hideEvent;
        // The fade mode follows whether Time.timeScale is 0, and the first highlight is drawn
        // without the select sound.
        FadeIn(Time.timeScale == 0);
        UpdateSelected(false);
    }

    /// <summary>
    /// Turns off the TargetItem child, searched including inactive objects, on every cell, then
    /// turns it on only under Items[m_Y].Items[m_X]; it then refreshes the chosen-option markers.
    /// </summary>
    private void UpdateSelected(bool playSound = true)
    {
        if (playSound) AudioMgr.PlaySound(SelectClip);
        Items.ForEach(
            a =>
            {
                a.Items.ForEach(b =>
                {
                    b.transform.GetTInChildren<TargetItem>(true).gameObject.SetActive(false);
                });
            });
        Items[m_Y].Items[m_X].transform.GetTInChildren<TargetItem>(true).gameObject.SetActive(true);
        UpdateSelected1();
    }

    protected override void DelayHide()
    {
        // Sets PausePanel's page index to 2 before hiding. Both branches save player data, and the
        // first-run branch also clears SettingData.First.
        PausePanel.Instance.m_PageIndex = 2;
        base.DelayHide();
        FadeOut(Time.timeScale == 0, null, null, false);
        if (BaseSingleTon<SaveManager>.Instance.SettingData.First)
        {
            BaseSingleTon<SaveManager>.Instance.SettingData.First = false;
            BaseSingleTon<SaveManager>.Instance.SavePlayerData(true);
        }
        else
        {
            BaseSingleTon<SaveManager>.Instance.SavePlayerData(true);
        }
    }

    /// <summary>
    /// Column 0 picks a resolution by row: rows 0 to 4 store a ResolutionId equal to the row plus a
    /// matching size, so "0-2" stores id 2 and 1920x1080. Any other column maps rows 0, 1 and 2 to
    /// Definition 4, 2 and 1, and rows 3 and 4 toggle Window and Sync. Row 5 changes nothing in
    /// either column.
    /// </summary>
    public void OnClick(string index)
    {
        if (UIMgr.NeedReturn(gameObject, 5, false)) return;
        AudioMgr.PlaySound(ClickClip);
        int x = int.Parse(index.Split('-')[0]);
        int y = int.Parse(index.Split('-')[1]);
        switch (x)
        {
            case 0:
                switch (y)
                {
                    case 0:
                        BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.ResolutionId = 0;
                        BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Resolution = new Vector2Int(3840, 2160);
                        break;
                    case 1:
                        BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.ResolutionId = 1;
                        BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Resolution = new Vector2Int(2560, 1440);
                        break;
                    case 2:
                        BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.ResolutionId = 2;
                        BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Resolution = new Vector2Int(1920, 1080);
                        break;
                    case 3:
                        BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.ResolutionId = 3;
                        BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Resolution = new Vector2Int(1600, 900);
                        break;
                    case 4:
                        BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.ResolutionId = 4;
                        BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Resolution = new Vector2Int(1280, 800);
                        break;
                    case 5:
                        break;
                }
                break;
            default:
                switch (y)
                {
                    case 0:
                        BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Definition = 4;
                        break;
                    case 1:
                        BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Definition = 2;
                        break;
                    case 2:
                        BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Definition = 1;
                        break;
                    case 3:
                        BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Window =
                            !BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Window;
                        break;
                    case 4:
                        BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Sync =
                            !BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Sync;
                        break;
                    case 5:
                        break;
                }
                break;
        }
        
        // Markers are redrawn and the settings reapplied after every click, including row 5.
        UpdateSelected1();
        SetData();
    }

    /// <summary>
    /// In column 0 of rows 0 to 4, each row shows "文本普通" except the row equal to ResolutionId,
    /// which shows "文本选中", so ResolutionId must stay between 0 and 4. Column 1 marks the Definition
    /// row matching 4, 2 or 1, and marks the Window and Sync rows by their flags.
    /// </summary>
    public void UpdateSelected1()
    {
        for (int i = 0; i < 5; i++)
        {
            Items[i].Items[0].transform.Find("文本普通").gameObject.SetActive(true);
            Items[i].Items[0].transform.Find("文本选中").gameObject.SetActive(false);
        }

        Items[BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.ResolutionId].Items[0].transform.Find("文本普通").gameObject.SetActive(false);
        Items[BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.ResolutionId].Items[0].transform.Find("文本选中").gameObject.SetActive(true);

        Items[0].Items[1].transform.Find("文本普通").gameObject.SetActive(BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Definition != 4);
        Items[0].Items[1].transform.Find("文本选中").gameObject.SetActive(BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Definition == 4);
        Items[1].Items[1].transform.Find("文本普通").gameObject.SetActive(BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Definition != 2);
        Items[1].Items[1].transform.Find("文本选中").gameObject.SetActive(BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Definition == 2);
        Items[2].Items[1].transform.Find("文本普通").gameObject.SetActive(BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Definition != 1);
        Items[2].Items[1].transform.Find("文本选中").gameObject.SetActive(BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Definition == 1);

        // The Window row shows "文本普通" when Window is true, the opposite mapping from the Sync row
        // below.
        Items[3].Items[1].transform.Find("文本普通").gameObject.SetActive(BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Window);
        Items[3].Items[1].transform.Find("文本选中").gameObject.SetActive(!BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Window);
        
        Items[4].Items[1].transform.Find("文本普通").gameObject.SetActive(!BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Sync);
        Items[4].Items[1].transform.Find("文本选中").gameObject.SetActive(BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Sync);
    }

    /// <summary>
    /// Window true gives FullScreenMode.Windowed and false gives FullScreenWindow; Sync sets
    /// vSyncCount to 1 or 0. Steamworks is queried only when SteamManager reports it is
    /// initialized.
    /// </summary>
    public void SetData()
    {
        if (SteamManager.Initialized)
        {
            if (SteamUtils.IsSteamRunningOnSteamDeck())
            {
                // When SteamUtils.IsSteamRunningOnSteamDeck is true, the stored ResolutionId, size
                // and Definition are overwritten with 4, 1280x800 and 1 before they are applied,
                // whatever the player clicked; Window and Sync still come from the save.
                BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.ResolutionId = 4;
                BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Resolution =
                    new Vector2Int(1280, 800);
                BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Definition = 1;
                Screen.SetResolution(BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Resolution.x,
                    BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Resolution.y,
                    BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Window
                        ? FullScreenMode.Windowed
                        : FullScreenMode.FullScreenWindow);
                QualitySettings.vSyncCount = BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Sync ? 1 : 0;
            }
            else
            {
                Screen.SetResolution(
                    BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Resolution.x,
                    BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Resolution.y,
                    BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Window
                        ? FullScreenMode.Windowed
                        : FullScreenMode.FullScreenWindow);
                QualitySettings.vSyncCount = BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Sync ? 1 : 0;
            }
        }
        else
        {
            Screen.SetResolution(
                BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Resolution.x,
                BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Resolution.y,
                BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Window
                    ? FullScreenMode.Windowed
                    : FullScreenMode.FullScreenWindow);
            QualitySettings.vSyncCount = BaseSingleTon<SaveManager>.Instance.Save2.SettingData.Current.Sync ? 1 : 0;
        }
    }

    /// <summary>
    /// Serializable so that each row's GameObject list can be filled in the Inspector.
    /// </summary>
    [System.Serializable]
    public struct Data
    {
        public List<GameObject> Items;
    }
}
