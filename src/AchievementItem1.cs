/*
 * Turns saved task progress into one cell of the achievement wall. On Start the item writes itself
 * into the panel's Datas grid, derives a level from the challenge and main task states, and picks
 * the idle Spine animation for that level. Mouse callbacks write this cell's coordinates into the
 * panel's m_CurX and m_CurY and call Renew, while Enter and Exit swap between idle and selected
 * animations. Down opens the comic only for a level 3 item, and most handlers wait for the panel's
 * m_ShowFinish.
 */
using Spine.Unity;
using UnityEngine;

public class AchievementItem1 : MonoBehaviour
{

    // 在数组里的位置
    [FieldName("在数组里的位置")]
    public Vector2 IndexPos;

    // 主线任务ID
    [FieldName("主线任务ID")]
    public int TargetTaskIdMain;

    // 挑战任务ID
    [FieldName("挑战任务ID")]
    public int TargetTaskIdChallenge;

    // 介绍1
    [FieldName("介绍1")]
    public int Info1;

    // 介绍2
    [FieldName("介绍2")]
    public int Info2;

    // 介绍3
    [FieldName("介绍3")]
    public int Info3;

    // 漫画ID
    [FieldName("漫画ID")]
    public int CGId;

    // 在工作设定内的等级，3无伤挑战完成,2挑战完成,1普通完成
    [HideInInspector]
    public int m_Level;

    //动画控制器
    private SkeletonAnimation m_Anim;

    void Start()
    {
        // Rows are indexed by y and columns by x after truncating the Vector2 to int, so IndexPos
        // (2,1) lands in Datas[1][2].
        AchievementWallPanel.Instance.Datas[(int)IndexPos.y][(int)IndexPos.x] = this;

        // 已经完成挑战任务
        if (BaseSingleTon<SaveManager>.Instance.CurSave1Data.TaskStateDic[TargetTaskIdChallenge].State >= 2)
        {
            // The challenge state is checked first so the highest result wins: a state of 2 or
            // more gives level 3, a state above 0 but below 2 gives level 2, and only then can the
            // main task give level 1.
            m_Level = 3;
        }
        // 完成挑战限制
        else if (BaseSingleTon<SaveManager>.Instance.CurSave1Data.TaskStateDic[TargetTaskIdChallenge].State > 0)
        {
            m_Level = 2;
        }
        // 完成任务
        else if (BaseSingleTon<SaveManager>.Instance.CurSave1Data.TaskStateDic[TargetTaskIdMain].State > 0)
        {
            m_Level = 1;
        }
        else
        {
            // Start keeps running after the item hides itself, and m_Level stays 0, so no
            // animation is chosen below but the event is still registered.
            gameObject.SetActive(false);
        }

        m_Anim = GetComponent<SkeletonAnimation>();

        // Level 0 matches no case and leaves AnimationName unchanged.
        switch (m_Level)
        {
            case 3:
                m_Anim.AnimationName = "无伤挑战";
                break;
            case 2:
                m_Anim.AnimationName = "挑战";
                break;
            case 1:
                m_Anim.AnimationName = "主线";
                break;
        }

        EventMgr.RegisterEvent("刷新碰撞器", AAA);
    }

    private object AAA(object[] arg)
    {
        return null;
    }

    public void Enter()
    {
        // 还没显示完  
        if (!AchievementWallPanel.Instance.m_ShowFinish) return;

        // 面板不可见
        if (!AchievementWallPanel.Instance.gameObject.activeInHierarchy) return;

        // Each level maps to its own selected animation, and Exit maps back to the idle names used
        // in Start.
        switch (m_Level)
        {
            case 3:
                m_Anim.AnimationName = "无伤挑战选中";
                break;
            case 2:
                m_Anim.AnimationName = "挑战选中";
                break;
            case 1:
                m_Anim.AnimationName = "主线选中";
                break;
        }
    }

    public void Exit()
    {
        // 还没显示完  
        if (!AchievementWallPanel.Instance.m_ShowFinish) return;

        // 面板不可见
        if (!AchievementWallPanel.Instance.gameObject.activeInHierarchy) return;

        switch (m_Level)
        {
            case 3:
                m_Anim.AnimationName = "无伤挑战";
                break;
            case 2:
                m_Anim.AnimationName = "挑战";
                break;
            case 1:
                m_Anim.AnimationName = "主线";
                break;
        }
    }

    public void Down()
    {
        // 还没显示完  
        if (!AchievementWallPanel.Instance.m_ShowFinish) return;

        // 面板不可见
        if (!AchievementWallPanel.Instance.gameObject.activeInHierarchy) return;

        // 没有CG点击的意义
        if (!BaseMonoSingleTon<GameManager>.Instance.HaveCG) return;

        // 等级不够点击没用
        if (m_Level < 3) return;

        // 如果在等待点击CG关闭
        if (AchievementWallPanel.Instance.ExistCG) return;

        // The flag is set before the comic opens so a repeated click hits the ExistCG guard above
        // and returns.
        AchievementWallPanel.Instance.ExistCG = true;
        m_Anim.AnimationName = "无伤挑战点击";

        // 极限挑战
        MangaPanel.Instance.InitComic(CGId, null, true);
    }

    private void OnMouseOver()
    {
        //窗口失焦
        if (!Application.isFocused) return;
        // 还没显示完  
        if (!AchievementWallPanel.Instance.m_ShowFinish) return;

        // This compares against the panel's X and Y rather than m_CurX and m_CurY, so Renew runs
        // whenever those differ from this cell while the pointer stays over it.
        if (AchievementWallPanel.Instance.X != (int)IndexPos.x ||
    AchievementWallPanel.Instance.Y != (int)IndexPos.y)
        {
            AchievementWallPanel.Instance.m_CurX = (int)IndexPos.x;

            AchievementWallPanel.Instance.m_CurY = (int)IndexPos.y;

            AchievementWallPanel.Instance.Renew();
        }
    }

    public void OnMouseEnter()
    {
        //窗口失焦
        if (!Application.isFocused) return;
        // 还没显示完  
        if (!AchievementWallPanel.Instance.m_ShowFinish) return;

        // 位置相同没刷新必要
        if (AchievementWallPanel.Instance.m_CurX == IndexPos.x &&
           AchievementWallPanel.Instance.m_CurY == IndexPos.y) return;

        AchievementWallPanel.Instance.m_CurX = (int)IndexPos.x;

        AchievementWallPanel.Instance.m_CurY = (int)IndexPos.y;

        AchievementWallPanel.Instance.Renew();
    }

    public void OnMouseExit()
    {
        //窗口失焦
        if (!Application.isFocused) return;
        // 还没显示完  
        if (!AchievementWallPanel.Instance.m_ShowFinish) return;

        // 不是同一个才能执行
        if (AchievementWallPanel.Instance.m_CurX != IndexPos.x ||
           AchievementWallPanel.Instance.m_CurY != IndexPos.y) return;

        // The guard above returns when this cell is not the current one, so only the current cell
        // goes back to its idle animation on exit.
        Exit();
    }

    // 点击
    public void OnMouseDown()
    {
        //窗口失焦
        if (!Application.isFocused) return;
        // 还没显示完  
        if (!AchievementWallPanel.Instance.m_ShowFinish) return;

        // The cell becomes current without a Renew call, and Down then applies its own checks.
        AchievementWallPanel.Instance.m_CurX = (int)IndexPos.x;

        AchievementWallPanel.Instance.m_CurY = (int)IndexPos.y;

        // 调用Down函数
        Down();
    }

    void OnDestroy()
    {
        EventMgr.UnRegisterEvent("刷新碰撞器", AAA);
    }
}
