using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Hover driver that fires Enter and Exit through mouse position polling rather than pointer
/// events, and only in keyboard input mode.
/// </summary>
public class Inner : MonoBehaviour
{
    public TortabexButton TortabexButton;
    
    public UnityEvent Enter;
    public UnityEvent Exit;
    
    /// <summary>
    /// In All mode, Enter is invoked every frame while the mouse is inside, and Exit is never sent.
    /// </summary>
    public bool All; //需要特殊处理的 - 所有输入都走这个控制鼠标交互的

    private bool m_Enter;
    private bool m_CurIsThis;
    
    public bool AA;
    private Vector3 m_OldPos;
    private bool InputAny;
    private void Update()
    {
        //管理器控制
        if (All)
        {
            //可以特殊处理自己的界面
            if (UIMgr.MouseInTarget(gameObject) && InputMgr.IsKeyboard && !PausePanel.Instance.KeySettingPanel.gameObject.activeInHierarchy && !PausePanel.Instance.ResolutionPanel.gameObject.activeInHierarchy)
            {
                m_CurIsThis = true;
            }
            else
            {
                m_CurIsThis = false;
            }

            // A hovered or targeted equip slot owns the hover, so this object stays passive.
            if (FuKaDaoJuPanel.Instance.Index >= 0)
            {
                //卡片的悬停交给卡片的控件，其他的交给当前管理器的鼠标悬停判定
                return;
            }
            if (m_CurIsThis)
            {
                Enter?.Invoke(); //系统管理器强制鼠标控制
            }
            
            return;
        }
        //任意点击都阻挡鼠标一瞬间
        if (Input.anyKeyDown)
        {
            m_OldPos = Input.mousePosition;
            // After any key press, mouse hover is ignored until the mouse moves more than 10 units
            // or EnterCD is above zero.
            InputAny = true;
        }
        if (Vector3.Distance(Input.mousePosition, m_OldPos) > 10 || DynamicPanel.Instance.EnterCD > 0)
        {
            InputAny = false;
        }
        

        //A情况 - 无悬停也会呈现警告色，有任意按键也会无悬停状态
        if (AA && UIMgr.MouseInTarget(gameObject) && !MainMenuPanel.Instance.haveSavePanel && !m_Enter && !InputAny  && InputMgr.IsKeyboard)
        {
            m_Enter = true;
            OnEnter();
            return;
        }
        // In AA mode a key press causes an exit even while the mouse is still inside.
        if (AA && !InputAny && m_Enter)
        {
            m_Enter = false;
            OnExit();
        }
        
        
            
        if (UIMgr.MouseInTarget(gameObject) && !m_Enter && InputMgr.IsKeyboard && !PausePanel.Instance.KeySettingPanel.gameObject.activeInHierarchy && !PausePanel.Instance.ResolutionPanel.gameObject.activeInHierarchy)
        {
            OnEnter();
        }
        
        if (!UIMgr.MouseInTarget(gameObject) && m_Enter && InputMgr.IsKeyboard && !PausePanel.Instance.KeySettingPanel.gameObject.activeInHierarchy && !PausePanel.Instance.ResolutionPanel.gameObject.activeInHierarchy)
        {
            OnExit();
        }
        
    }

    private void OnEnable()
    {
        // Clears stale hover so the next entry fires OnEnter again after re-enabling.
        m_Enter = false;
    }

    public void OnEnter()
    {
        m_Enter = true;
        TortabexButton?.OnEnter();
        Enter?.Invoke();
        
    }
    public void OnExit()
    {
        m_Enter = false;
        TortabexButton?.OnExit();
        Exit?.Invoke();
    }
}
