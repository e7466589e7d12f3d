/*
 * Builds a fixed default table that maps action names to device control path strings such as
 * <Keyboard>/w or <Gamepad>/leftStick. The constructor fills Keys on each new instance, and
 * callers read or change bindings directly through that public field.
 */
using System.Collections.Generic;

public class KeyCfg
{
    public List<string> IsUsed;
    /// <summary>
    /// Every instance gets its own new dictionary, so editing one instance's bindings leaves the
    /// others untouched. The initializer adds each pair through Add, so a repeated action name
    /// would throw ArgumentException here. A repeated path is allowed: &lt;Keyboard&gt;/w serves
    /// both APlayerUp1 and AUp1.
    /// </summary>
    public KeyCfg()
    {
        // Names ending in 1 and 2 are two alternative bindings for one action, e.g. APlayerLeft1
        // is a and APlayerLeft2 is leftArrow. The last eight entries pair an A name holding a
        // gamepad trigger or shoulder with a B name holding a keyboard key, so ALT is leftTrigger
        // and BLT is q.
        Keys = new Dictionary<string,string>
            {
                {"APlayerUp1","<Keyboard>/w"},
                {"APlayerUp2","<Keyboard>/upArrow"},
                {"APlayerDown1","<Keyboard>/s"},
                {"APlayerDown2","<Keyboard>/downArrow"},
                {"APlayerLeft1","<Keyboard>/a"},
                {"APlayerLeft2","<Keyboard>/leftArrow"},
                {"APlayerRight1","<Keyboard>/d"},
                {"APlayerRight2","<Keyboard>/rightArrow"},
                {"APlayerMoveGamepadStick1","<Gamepad>/leftStick"},
                {"APlayerMoveGamepadStick2","<Gamepad>/dpad"},
                {"AShootGamepadStick","<Gamepad>/rightStick"},
                {"AShootKeyboard","<Mouse>/leftButton"},
                {"AJumpGamepad","<Gamepad>/leftTrigger"},
                {"AJumpKeyboard1","<Keyboard>/space"},
                {"AJumpKeyboard2","<Keyboard>/numpad1"},
                {"ASprintGamepad","<Gamepad>/rightTrigger"},
                {"ASprintKeyboard1","<Keyboard>/leftShift"},
                {"ASprintKeyboard2","<Mouse>/rightButton"},
                {"AChangeSkillGamepad","<Gamepad>/leftShoulder"},
                {"AChangeSkillKeyboard1","<Keyboard>/q"},
                {"AChangeSkillKeyboard2","<Keyboard>/numpad2"},
                {"AReleaseSkillGamepad","<Gamepad>/rightShoulder"},
                {"AReleaseSkillKeyboard1","<Keyboard>/e"},
                {"AReleaseSkillKeyboard2","<Keyboard>/numpad3"},

                {"AUp1","<Keyboard>/w"},
                {"AUp2","<Keyboard>/upArrow"},
                {"ADown1","<Keyboard>/s"},
                {"ADown2","<Keyboard>/downArrow"},
                {"ALeft1","<Keyboard>/a"},
                {"ALeft2","<Keyboard>/leftArrow"},
                {"ARight1","<Keyboard>/d"},
                {"ARight2","<Keyboard>/rightArrow"},
                {"AMoveGamepadStick1","<Gamepad>/leftStick"},
                {"AMoveGamepadStick2","<Gamepad>/dpad"},

                {"AStart","<Gamepad>/start"},
                {"ASelect","<Gamepad>/select"},
                {"AEsc","<Keyboard>/escape"},
                {"ATab","<Keyboard>/tab"},
                {"ASouth","<Gamepad>/buttonSouth"},
                {"AEnter","<Keyboard>/enter"},
                {"ASpace","<Keyboard>/space"},
                {"AEast","<Gamepad>/buttonEast"},
                {"ANorth","<Gamepad>/buttonNorth"},
                {"AWest","<Gamepad>/buttonWest"},
                {"AMouse0","<Mouse>/leftButton"},
                {"AMouse1","<Mouse>/rightButton"},

                {"ALT","<Gamepad>/leftTrigger"},
                {"ART","<Gamepad>/rightTrigger"},
                {"ALB","<Gamepad>/leftShoulder"},
                {"ARB","<Gamepad>/rightShoulder"},
                {"BLT","<Keyboard>/q"},
                {"BRT","<Keyboard>/e"},
                {"BLB","<Keyboard>/z"},
                {"BRB","<Keyboard>/c"}
            };
    }
    /// <summary>
    /// Keyed by action name. The indexer throws KeyNotFoundException for a name not added above,
    /// while TryGetValue returns false.
    /// </summary>
    public Dictionary<string, string> Keys;
}
