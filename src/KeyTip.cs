/*
 * Shows an on-screen key prompt that swaps between a keyboard and a gamepad glyph as the active
 * input device changes. Start caches the image and the current mode, draws once, and subscribes to
 * the UpdateKetTip event. Update polls InputMgr.IsKeyboard each frame and redraws only when it
 * differs from the cached mode. A redraw looks up the chosen enum value in InputMgr.KeyCfg, keeps
 * the control name after the last slash, maps that to an asset name and optionally appends a style
 * suffix.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class KeyTip : MonoBehaviour
{
    /// <summary>
    /// Action names mapped to device-prefixed control paths; the part after the final '/' is the
    /// control name itself.
    /// </summary>
    public Dictionary<string, string> Keys = new()
    {
        {"APlayerUp1", @"<Keyboard>/w"},
        {"APlayerUp2", @"<Keyboard>/upArrow"},
        {"APlayerDown1", @"<Keyboard>/s"},
        {"APlayerDown2", @"<Keyboard>/downArrow"},
        {"APlayerLeft1", @"<Keyboard>/a"},
        {"APlayerLeft2", @"<Keyboard>/leftArrow"},
        {"APlayerRight1", @"<Keyboard>/d"},
        {"APlayerRight2", @"<Keyboard>/rightArrow"},
        {"APlayerMoveGamepadStick1", @"<Gamepad>/leftStick"},
        {"APlayerMoveGamepadStick2", @"<Gamepad>/dpad"},
        {"AShootGamepadStick", @"<Gamepad>/rightStick"},
        {"AShootKeyboard", @"<Mouse>/leftButton"},
        {"AJumpGamepad", @"<Gamepad>/leftTrigger"},
        {"AJumpKeyboard1", @"<Keyboard>/space"},
        {"AJumpKeyboard2", @"<Keyboard>/numpad1"},
        {"ASprintGamepad", @"<Gamepad>/rightTrigger"},
        {"ASprintKeyboard1", @"<Keyboard>/leftShift"},
        {"ASprintKeyboard2", @"<Mouse>/rightButton"},
        {"AChangeSkillGamepad", @"<Gamepad>/leftShoulder"},
        {"AChangeSkillKeyboard1", @"<Keyboard>/q"},
        {"AChangeSkillKeyboard2", @"<Keyboard>/numpad2"},
        {"AReleaseSkillGamepad", @"<Gamepad>/rightShoulder"},
        {"AReleaseSkillKeyboard1", @"<Keyboard>/e"},
        {"AReleaseSkillKeyboard2", @"<Keyboard>/numpad3"},
        {"AUp1", @"<Keyboard>/w"},
        {"AUp2", @"<Keyboard>/upArrow"},
        {"ADown1", @"<Keyboard>/s"},
        {"ADown2", @"<Keyboard>/downArrow"},
        {"ALeft1", @"<Keyboard>/a"},
        {"ALeft2", @"<Keyboard>/leftArrow"},
        {"ARight1", @"<Keyboard>/d"},
        {"ARight2", @"<Keyboard>/rightArrow"},
        {"AMoveGamepadStick1", @"<Gamepad>/leftStick"},
        {"AMoveGamepadStick2", @"<Gamepad>/dpad"},
        {"AStart", @"<Gamepad>/start"},
        {"ASelect", @"<Gamepad>/select"},
        {"AEsc", @"<Keyboard>/escape"},
        {"ATab", @"<Keyboard>/tab"},
        {"ASouth", @"<Gamepad>/buttonSouth"},
        {"AEnter", @"<Keyboard>/enter"},
        {"ASpace", @"<Keyboard>/space"},
        {"AEast", @"<Gamepad>/buttonEast"},
        {"ANorth", @"<Gamepad>/buttonNorth"},
        {"AMouse0", @"<Mouse>/leftButton"},
        {"AMouse1", @"<Mouse>/rightButton"},
        {"ALT", @"<Gamepad>/leftTrigger"},
        {"ART", @"<Gamepad>/rightTrigger"},
        {"ALB", @"<Gamepad>/leftShoulder"},
        {"ARB", @"<Gamepad>/rightShoulder"},
        {"BLT", @"<Keyboard>/q"},
        {"BRT", @"<Keyboard>/e"},
        {"BLB", @"<Keyboard>/z"},
        {"BRB", @"<Keyboard>/c"},
    };

    /// <summary>
    /// 0 uses the base asset name; any other value is appended as a suffix in SetImage.
    /// </summary>
    [FieldName("风格样式")] public int Style;

    [EnumName("键盘")] public TortabexKey Keyborad;
    [EnumName("手柄")] public TortabexKey Gamepad;
    private bool m_KeyBoard;
    private TransImage m_Image;

    void Start()
    {
        // m_Image must be assigned before the first UpdateUI, which draws through it.
        m_Image = GetComponent<TransImage>();
        m_KeyBoard = InputMgr.IsKeyboard;
        UpdateUI();
        EventMgr.RegisterEvent(EventName.UpdateKetTip, UpdateUI);
    }

    private void OnDestroy()
    {
        EventMgr.UnRegisterEvent(EventName.UpdateKetTip, UpdateUI);
    }

    /// <summary>
    /// Adapter with the event callback signature so UpdateUI can be registered with EventMgr; the
    /// same method group is used to unregister in OnDestroy.
    /// </summary>
    private object UpdateUI(params object[] arg)
    {
        UpdateUI();
        return null;
    }

    private void Update()
    {
        if (m_KeyBoard != InputMgr.IsKeyboard)
        {
            UpdateUI();
        }
    }

    void UpdateUI()
    {
        // Recording the mode first stops Update from redrawing again on the next frame.
        m_KeyBoard = InputMgr.IsKeyboard;
        if (m_KeyBoard)
        {
            SetImage(Keyborad.ToString());
        }
        else
        {
            SetImage(Gamepad.ToString());
        }
    }

    void SetImage(string key)
    {
        key = GetKey(key);
        var abName = DataMgr.KeyAssetName[key];
        if (Style != 0)
        {
            // e.g. a base name "X" with Style 2 becomes "X_2".
            abName = $"{abName}_{Style}";
        }
        m_Image.UpdateTrans(abName);
    }

    public string GetKey(string key)
    {
        var k = InputMgr.KeyCfg.Keys[key];
        // Keeps the text after the last '/': for "<Keyboard>/upArrow" the slash is at 10, giving
        // Substring(11, 7) = "upArrow"; with no slash LastIndexOf returns -1 and the whole string
        // is returned.
        return k.Substring(k.LastIndexOf('/') + 1, k.Length - k.LastIndexOf('/') - 1);
    }
}
