/*
 * Every frame shows a keyboard or gamepad translation on this label. The id pair is chosen by
 * whether the current battle level id is 0 or any other level.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipCC1 : MonoBehaviour
{
    private TransText m_Text;
    public int Level0KeyBoard = 100008;
    public int Level0Gamepad = 100009;
    public int KeyBoard = 100024;
    public int Gamepad = 100025;

    void Start()
    {
        m_Text = GetComponent<TransText>();
    }

    void Update()
    {
        if (BaseSingleTon<BattleManager>.Instance._currentLevelId == 0)
        {
            m_Text.UpdateTrans(InputMgr.IsKeyboard ? Level0KeyBoard : Level0Gamepad);
        }
        else
        {
            m_Text.UpdateTrans(InputMgr.IsKeyboard ? KeyBoard : Gamepad);
        }
    }
}
