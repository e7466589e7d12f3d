using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 输入管理. Reads keyboard, mouse and gamepad through the bindings in KeyCfg (Input System control
/// paths) and raises the button and direction events. Input is read once a frame, on the first use
/// in that frame (Update at the latest), so every reader sees this frame's input whatever the
/// script order, and the events come before the state is read.
/// Keyboard keys map to the KeyCode of the same name ("&lt;Keyboard&gt;/w" is W, "numpad1" Keypad1,
/// "1" Alpha1, "enter" Return), mouse buttons to 0-2, gamepad buttons to JoystickButton0-9 (south,
/// east, west, north, left and right shoulder, select, start, left and right stick press), sticks
/// and triggers to the axes LeftStickX/Y, RightStickX/Y, DpadX/Y (up is +1), LeftTrigger and
/// RightTrigger.
/// </summary>
public class InputMgr : MonoSingleton<InputMgr>
{
    #region 事件
    // Buttons: ...D on press with the button's value, ...U on release with 0.
    public static event Action<float> SouthD, SouthU, EastD, NorthD, WestD, StartD, SelectD, Mouse0D, Mouse1D;
    public static event Action<float> LTD, RTD, LBD, RBD, ChangeSkillD, ReleaseSkillD, SprintD, JumpD, JumpU;
    // The player's direction keys; sticks and d-pad have their own events below.
    public static event Action<float> PlayerLeftD, PlayerLeftU, PlayerRightD, PlayerRightU, PlayerUpD, PlayerUpU, PlayerDownD, PlayerDownU;
    // Directions from keys, stick or d-pad: -1 left/down, +1 right/up. ...Action on the press,
    // ...ActionLong while held, first after RepeatDelay and then every RepeatInterval.
    public static event Action<int> HAction, VAction, HActionLong, VActionLong;
    public static event Action<int> PlayerHAction, PlayerVAction, PlayerHActionLong, PlayerVActionLong;
    // ...D each time the stick moves outside the dead zone, ...U when it comes back.
    public static event Action<Vector2> PlayerMoveStickD, PlayerMoveStickU, PlayerMoveDpadD, PlayerMoveDpadU;
    // Raised with the new IsKeyboard when the player changes between keyboard/mouse and gamepad.
    public static event Action<bool> ControllerChange;
    #endregion

    #region 状态
    public static float South => Read().South.Value;
    public static float East => Read().East.Value;
    public static float Mouse0 => Read().Mouse0.Value;
    public static float Mouse1 => Read().Mouse1.Value;
    // The Start press as the player reads it: only in the frame it is pressed (a press is seen
    // once), and not when it goes to the UI that holds the game (the pause menu, a question), whose
    // StartD handlers take it first.
    public static float Startt => Read().Start.Down && !s_Now.StartToUi ? s_Now.Start.Value : 0;
    public static float Sprint => Read().Sprint.Value;
    public static float ChangeSkill => Read().ChangeSkill.Value;
    public static float PlayerLeft => Read().PlayerLeftKey.Value;
    public static float PlayerRight => Read().PlayerRightKey.Value;
    // ...Down: pressed this frame, ...Up: released this frame.
    public static bool SouthDown => Read().South.Down;
    public static bool SouthUp => Read().South.Up;
    public static bool EastDown => Read().East.Down;
    public static bool RtDown => Read().RT.Down;
    public static bool RtUp => Read().RT.Up;
    public static bool LtDown => Read().LT.Down;
    public static bool EDown => Read().ReleaseSkill.Down;
    public static bool JumpDown => Read().Jump.Down;
    public static bool DownDown => Read().Down.Down;
    public static bool IsLeft1 => Read().Left.Held;
    public static bool IsRight1 => Read().Right.Held;
    public static bool IsLeft2 => Read().Left.Held;
    public static bool IsRight2 => Read().Right.Held;
    public static bool IsUp2 => Read().Up.Held;
    public static bool IsDown2 => Read().Down.Held;
    public static bool PlayerIsLeft1 => Read().PlayerLeft.Held;
    public static bool PlayerIsRight1 => Read().PlayerRight.Held;
    public static bool PlayerIsUp1 => Read().PlayerUp.Held;
    public static bool PlayerIsDown1 => Read().PlayerDown.Held;
    // Up for flying and sprinting: the stick must be pushed further up, so running with a tilted
    // stick neither takes off nor blocks the sprint.
    public static bool PlayerIsUp3 => Read().PlayerUpKey.Held || s_Now.PlayerMoveStick.y >= FlyUpPoint || s_Now.PlayerMoveDpad.y >= PressPoint;
    public static bool PlayerIsHorizontal1 => PlayerIsLeft1 || PlayerIsRight1;
    public static bool PlayerIsVertical1 => PlayerIsUp1 || PlayerIsDown1;
    public static bool PlayerIsJump => Read().Jump.Held;
    public static bool PlayerIsSprint => Read().Sprint.Held;
    public static bool PlayerIsShoot1 => Read().ShootKey.Held || s_Now.ShootGamepad != Vector2.zero;
    public static Vector2 PlayerMoveStick => Read().PlayerMoveStick;
    public static Vector2 PlayerMoveDpad => Read().PlayerMoveDpad;
    public static Vector2 ShootGamepad => Read().ShootGamepad;
    // A key, mouse button, gamepad button, stick or trigger pressed this frame.
    public static bool InputAnyKeyDown => Read().AnyDown;
    // A key or button pressed this frame; sticks and triggers do not count.
    public static bool InputAnyKeyDown1 => Read().AnyButtonDown;
    // Unscaled seconds since the last key, button, stick or mouse movement.
    public static float IdleTime => Read().IdleTime;
    // The device used last: keyboard and mouse (true) or gamepad.
    public static bool IsKeyboard => Read().IsKeyboard;
    // 摇杆灵敏度: a fly direction is taken only beyond it.
    public static float Sensitivity2 = 0.3f;
    public static KeyCfg KeyCfg = new KeyCfg();
    #endregion

    [HideInInspector]
    public GraphicRaycaster Raycaster;
    [FieldName("测试用慢放时间缩放")]
    public float TimeScale = 0.2f;

    private const string KeyCfgFile = "KeyCfg.json";
    private const float PressPoint = 0.5f;
    private const float DeadZone = 0.125f;
    private const float FlyUpPoint = 0.7f;
    private const float RepeatDelay = 0.5f;
    private const float RepeatInterval = 0.1f;
    private static readonly string[] Axes = { "LeftStickX", "LeftStickY", "RightStickX", "RightStickY", "DpadX", "DpadY", "LeftTrigger", "RightTrigger" };
    private static readonly string[] GamepadButtons = { "buttonSouth", "buttonEast", "buttonWest", "buttonNorth", "leftShoulder", "rightShoulder", "select", "start", "leftStickPress", "rightStickPress" };
    private static readonly string[] MouseButtons = { "leftButton", "rightButton", "middleButton" };
    // The gamepad controls the key setting panel offers: buttons and triggers for the button
    // actions, sticks for the stick actions.
    private static readonly string[] RebindButtons = { "leftTrigger", "rightTrigger", "leftShoulder", "rightShoulder", "buttonNorth", "buttonSouth", "buttonWest", "buttonEast" };
    private static readonly string[] RebindSticks = { "leftStick", "rightStick" };
    private static readonly Dictionary<string, KeyCode> KeyNames = new Dictionary<string, KeyCode>
    {
        { "enter", KeyCode.Return }, { "numpadEnter", KeyCode.KeypadEnter }, { "leftCtrl", KeyCode.LeftControl }, { "rightCtrl", KeyCode.RightControl }
    };
    private static readonly KeyCode[] JoystickButtons = new KeyCode[20];
    private static readonly KeyCode[] AllKeys = (KeyCode[])Enum.GetValues(typeof(KeyCode));
    private static readonly Dictionary<string, Control> Controls = new Dictionary<string, Control>();

    private static Snapshot s_Now = new Snapshot();
    private static int s_Frame = -1;
    private static string s_RebindKey;
    private static int s_RebindFrame;
    private static readonly HashSet<string> s_RebindHeld = new HashSet<string>();

    static InputMgr()
    {
        for (int i = 0; i < JoystickButtons.Length; i++)
        {
            JoystickButtons[i] = (KeyCode)Enum.Parse(typeof(KeyCode), "JoystickButton" + i);
        }
    }

    /// <summary>
    /// Starts from released buttons and the bindings saved by SaveKeySetting, or the defaults.
    /// </summary>
    public void OnInit()
    {
        s_Now = new Snapshot();
        s_Frame = -1;
        s_RebindKey = null;
        KeyCfg = SaveUtil.LoadFromJson<KeyCfg>(KeyCfgFile) ?? new KeyCfg();
    }

    private void Update()
    {
        Read();
    }

    /// <summary>
    /// Binds the action to the next key or mouse button pressed (a keyboard action) or the next
    /// gamepad control pushed (a gamepad action). Escape or the gamepad Start button keeps the old
    /// binding. Then the open key setting panel saves the bindings and leaves its setting state.
    /// </summary>
    public void TryChangeKeySetting(string actionKey)
    {
        s_RebindKey = actionKey;
        s_RebindFrame = Time.frameCount;
        s_RebindHeld.Clear();
        foreach (var name in RebindButtons.Concat(RebindSticks))
        {
            if (ReadValue("<Gamepad>/" + name) >= PressPoint) s_RebindHeld.Add(name);
        }
    }

    public IEnumerator SaveKeySetting(Action onDone)
    {
        SaveUtil.SaveByJson(KeyCfgFile, KeyCfg);
        onDone?.Invoke();
        yield break;
    }

    public IEnumerator ResetKetSetting(Action onDone)
    {
        KeyCfg = new KeyCfg();
        return SaveKeySetting(onDone);
    }

    private static Snapshot Read()
    {
        if (s_Frame == Time.frameCount) return s_Now;
        s_Frame = Time.frameCount;
        if (s_RebindKey != null && Time.frameCount > s_RebindFrame) Rebind();

        var now = s_Now;
        Vector2 stick = now.PlayerMoveStick, dpad = now.PlayerMoveDpad;
        now.South.Set(Keys("ASouth", "AEnter", "ASpace"));
        now.East.Set(Keys("AEast"));
        now.North.Set(Keys("ANorth"));
        now.West.Set(Keys("AWest"));
        now.Start.Set(Keys("AStart", "AEsc"));
        now.Select.Set(Keys("ASelect", "ATab"));
        now.Mouse0.Set(Keys("AMouse0"));
        now.Mouse1.Set(Keys("AMouse1"));
        now.LT.Set(Keys("ALT", "BLT"));
        now.RT.Set(Keys("ART", "BRT"));
        now.LB.Set(Keys("ALB", "BLB"));
        now.RB.Set(Keys("ARB", "BRB"));
        now.Jump.Set(Keys("AJumpGamepad", "AJumpKeyboard1", "AJumpKeyboard2"));
        now.Sprint.Set(Keys("ASprintGamepad", "ASprintKeyboard1", "ASprintKeyboard2"));
        now.ChangeSkill.Set(Keys("AChangeSkillGamepad", "AChangeSkillKeyboard1", "AChangeSkillKeyboard2"));
        now.ReleaseSkill.Set(Keys("AReleaseSkillGamepad", "AReleaseSkillKeyboard1", "AReleaseSkillKeyboard2"));
        now.ShootKey.Set(Keys("AShootKeyboard"));
        now.ShootGamepad = ReadVector(KeyCfg.Keys["AShootGamepadStick"]);

        Vector2 ui1 = ReadVector(KeyCfg.Keys["AMoveGamepadStick1"]), ui2 = ReadVector(KeyCfg.Keys["AMoveGamepadStick2"]);
        now.Left.Set(Mathf.Max(Keys("ALeft1", "ALeft2"), -ui1.x, -ui2.x));
        now.Right.Set(Mathf.Max(Keys("ARight1", "ARight2"), ui1.x, ui2.x));
        now.Up.Set(Mathf.Max(Keys("AUp1", "AUp2"), ui1.y, ui2.y));
        now.Down.Set(Mathf.Max(Keys("ADown1", "ADown2"), -ui1.y, -ui2.y));

        now.PlayerMoveStick = ReadVector(KeyCfg.Keys["APlayerMoveGamepadStick1"]);
        now.PlayerMoveDpad = ReadVector(KeyCfg.Keys["APlayerMoveGamepadStick2"]);
        Vector2 s = now.PlayerMoveStick, d = now.PlayerMoveDpad;
        now.PlayerLeftKey.Set(Keys("APlayerLeft1", "APlayerLeft2"));
        now.PlayerRightKey.Set(Keys("APlayerRight1", "APlayerRight2"));
        now.PlayerUpKey.Set(Keys("APlayerUp1", "APlayerUp2"));
        now.PlayerDownKey.Set(Keys("APlayerDown1", "APlayerDown2"));
        now.PlayerLeft.Set(Mathf.Max(now.PlayerLeftKey.Value, -s.x, -d.x));
        now.PlayerRight.Set(Mathf.Max(now.PlayerRightKey.Value, s.x, d.x));
        now.PlayerUp.Set(Mathf.Max(now.PlayerUpKey.Value, s.y, d.y));
        now.PlayerDown.Set(Mathf.Max(now.PlayerDownKey.Value, -s.y, -d.y));

        // Which device was used: a gamepad button or an axis pushed past the press point, or a
        // key, mouse button or mouse movement of more than 2 pixels.
        bool joystickDown = false, axisDown = false, axisMoved = false;
        foreach (var key in JoystickButtons) joystickDown |= Input.GetKeyDown(key);
        foreach (var axis in Axes)
        {
            float value = Mathf.Abs(Input.GetAxis(axis));
            axisMoved |= value > DeadZone;
            if (value < PressPoint) now.AxesHeld.Remove(axis);
            else if (now.AxesHeld.Add(axis)) axisDown = true;
        }
        bool mouseMoved = (Input.mousePosition - now.MousePosition).magnitude > 2f;
        now.MousePosition = Input.mousePosition;
        now.AnyButtonDown = Input.anyKeyDown;
        now.AnyDown = now.AnyButtonDown || axisDown;
        bool anyKey = false;
        foreach (var key in AllKeys) anyKey |= Input.GetKey(key);
        now.IdleTime = anyKey || axisMoved || mouseMoved ? 0 : now.IdleTime + Time.unscaledDeltaTime;
        bool wasKeyboard = now.IsKeyboard;
        if (Input.anyKeyDown && !joystickDown || mouseMoved) now.IsKeyboard = true;
        else if (joystickDown || axisDown) now.IsKeyboard = false;

        // A Start press while the game is paused or a question of DynamicPanel is open is the UI's.
        now.StartToUi = Time.timeScale == 0 || DynamicPanel.Instance != null && DynamicPanel.Instance.ExistFrame;
        // The events come last, so their handlers read this frame's whole state.
        if (now.IsKeyboard != wasKeyboard) Raise(ControllerChange, now.IsKeyboard);
        Press(now.South, SouthD, SouthU);
        Press(now.East, EastD, null);
        Press(now.North, NorthD, null);
        Press(now.West, WestD, null);
        Press(now.Start, StartD, null);
        Press(now.Select, SelectD, null);
        Press(now.Mouse0, Mouse0D, null);
        Press(now.Mouse1, Mouse1D, null);
        Press(now.LT, LTD, null);
        Press(now.RT, RTD, null);
        Press(now.LB, LBD, null);
        Press(now.RB, RBD, null);
        Press(now.Jump, JumpD, JumpU);
        Press(now.Sprint, SprintD, null);
        Press(now.ChangeSkill, ChangeSkillD, null);
        Press(now.ReleaseSkill, ReleaseSkillD, null);
        Press(now.PlayerLeftKey, PlayerLeftD, PlayerLeftU);
        Press(now.PlayerRightKey, PlayerRightD, PlayerRightU);
        Press(now.PlayerUpKey, PlayerUpD, PlayerUpU);
        Press(now.PlayerDownKey, PlayerDownD, PlayerDownU);
        Move(now.PlayerMoveStick, stick, PlayerMoveStickD, PlayerMoveStickU);
        Move(now.PlayerMoveDpad, dpad, PlayerMoveDpadD, PlayerMoveDpadU);
        Repeat(now.H, now.Left, now.Right, HAction, HActionLong);
        Repeat(now.V, now.Down, now.Up, VAction, VActionLong);
        Repeat(now.PlayerH, now.PlayerLeft, now.PlayerRight, PlayerHAction, PlayerHActionLong);
        Repeat(now.PlayerV, now.PlayerDown, now.PlayerUp, PlayerVAction, PlayerVActionLong);
        return now;
    }

    private static float Keys(params string[] actionKeys)
    {
        float value = 0;
        foreach (var key in actionKeys) value = Mathf.Max(value, ReadValue(KeyCfg.Keys[key]));
        return value;
    }

    /// <summary>
    /// Buttons give 0 or 1, triggers 0 to 1, sticks their length.
    /// </summary>
    private static float ReadValue(string path)
    {
        var control = Parse(path);
        if (control.Key != null) return Input.GetKey(control.Key.Value) ? 1 : 0;
        if (control.Mouse >= 0) return Input.GetMouseButton(control.Mouse) ? 1 : 0;
        if (control.Y != null) return ReadVector(path).magnitude;
        if (control.X != null) return Mathf.Clamp01(Input.GetAxis(control.X));
        return 0;
    }

    /// <summary>
    /// A stick inside the dead zone reads zero; other controls read zero too.
    /// </summary>
    private static Vector2 ReadVector(string path)
    {
        var control = Parse(path);
        if (control.Y == null) return Vector2.zero;
        var value = Vector2.ClampMagnitude(new Vector2(Input.GetAxis(control.X), Input.GetAxis(control.Y)), 1);
        return value.magnitude < DeadZone ? Vector2.zero : value;
    }

    private static Control Parse(string path)
    {
        if (Controls.TryGetValue(path, out var control)) return control;
        control = new Control();
        int slash = path.LastIndexOf('/');
        string device = path.Substring(0, Math.Max(slash, 0)), name = path.Substring(slash + 1);
        // "leftStick" reads the axes LeftStickX and LeftStickY, "leftTrigger" the axis LeftTrigger.
        string axis = name.Length > 0 ? char.ToUpper(name[0]) + name.Substring(1) : name;
        if (device == "<Mouse>")
        {
            control.Mouse = Array.IndexOf(MouseButtons, name);
        }
        else if (device == "<Gamepad>")
        {
            int button = Array.IndexOf(GamepadButtons, name);
            if (button >= 0) control.Key = JoystickButtons[button];
            else if (name == "leftTrigger" || name == "rightTrigger") control.X = axis;
            else if (name == "leftStick" || name == "rightStick" || name == "dpad")
            {
                control.X = axis + "X";
                control.Y = axis + "Y";
            }
        }
        else if (device == "<Keyboard>" && TryKeyCode(name, out var key))
        {
            control.Key = key;
        }
        Controls.Add(path, control);
        return control;
    }

    private static bool TryKeyCode(string name, out KeyCode key)
    {
        if (KeyNames.TryGetValue(name, out key)) return true;
        if (name.StartsWith("numpad")) name = "Keypad" + name.Substring(6);
        else if (name.Length == 1 && char.IsDigit(name[0])) name = "Alpha" + name;
        return Enum.TryParse(name, true, out key);
    }

    private static string KeyPath(KeyCode key)
    {
        foreach (var pair in KeyNames)
        {
            if (pair.Value == key) return "<Keyboard>/" + pair.Key;
        }
        string name = key.ToString();
        if (name.StartsWith("Keypad")) name = "numpad" + name.Substring(6);
        else if (name.StartsWith("Alpha")) name = name.Substring(5);
        return "<Keyboard>/" + char.ToLower(name[0]) + name.Substring(1);
    }

    private static void Rebind()
    {
        string path = null;
        bool cancel = Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(JoystickButtons[7]);
        if (!cancel && KeyCfg.Keys[s_RebindKey].StartsWith("<Gamepad>"))
        {
            foreach (var name in s_RebindKey.Contains("Stick") ? RebindSticks : RebindButtons)
            {
                bool held = ReadValue("<Gamepad>/" + name) >= PressPoint;
                if (!held) s_RebindHeld.Remove(name);
                else if (s_RebindHeld.Add(name) && path == null) path = "<Gamepad>/" + name;
            }
        }
        else if (!cancel)
        {
            foreach (var key in AllKeys)
            {
                string name = key.ToString();
                if (name != "None" && !name.StartsWith("Mouse") && !name.StartsWith("Joystick") && Input.GetKeyDown(key))
                {
                    path = KeyPath(key);
                    break;
                }
            }
            for (int i = 0; i < MouseButtons.Length && path == null; i++)
            {
                if (Input.GetMouseButtonDown(i)) path = "<Mouse>/" + MouseButtons[i];
            }
        }
        if (path == null && !cancel) return;
        if (path != null) KeyCfg.Keys[s_RebindKey] = path;
        s_RebindKey = null;
        var panel = FindObjectOfType<KeySettingPanel>();
        if (panel != null) panel.SaveKeySetting();
        else SaveUtil.SaveByJson(KeyCfgFile, KeyCfg);
    }

    private static void Press(Button button, Action<float> down, Action<float> up)
    {
        if (button.Down) Raise(down, button.Value);
        if (button.Up) Raise(up, 0f);
    }

    private static void Move(Vector2 value, Vector2 last, Action<Vector2> down, Action<Vector2> up)
    {
        if (value != Vector2.zero && value != last) Raise(down, value);
        else if (value == Vector2.zero && last != Vector2.zero) Raise(up, value);
    }

    private static void Repeat(Repeater repeater, Button negative, Button positive, Action<int> press, Action<int> hold)
    {
        if (negative.Down || positive.Down)
        {
            repeater.Dir = positive.Down ? 1 : -1;
            repeater.Time = 0;
            Raise(press, repeater.Dir);
            return;
        }
        if (!(repeater.Dir < 0 ? negative.Held : repeater.Dir > 0 && positive.Held))
        {
            repeater.Dir = 0;
            return;
        }
        repeater.Time += Time.unscaledDeltaTime;
        if (repeater.Time >= RepeatDelay)
        {
            repeater.Time -= RepeatInterval;
            Raise(hold, repeater.Dir);
        }
    }

    /// <summary>
    /// Each handler is called on its own, so one that throws is logged and the others still run.
    /// </summary>
    private static void Raise<T>(Action<T> handlers, T value)
    {
        if (handlers == null) return;
        foreach (Action<T> handler in handlers.GetInvocationList())
        {
            try
            {
                handler(value);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    private class Control
    {
        public KeyCode? Key;
        public int Mouse = -1;
        public string X, Y;
    }

    private class Button
    {
        public float Value;
        public bool Held, Down, Up;

        public void Set(float value)
        {
            bool was = Held;
            Value = value;
            Held = value >= PressPoint;
            Down = Held && !was;
            Up = was && !Held;
        }
    }

    private class Repeater
    {
        public int Dir;
        public float Time;
    }

    private class Snapshot
    {
        public readonly Button South = new Button(), East = new Button(), North = new Button(), West = new Button();
        public readonly Button Start = new Button(), Select = new Button(), Mouse0 = new Button(), Mouse1 = new Button();
        public readonly Button LT = new Button(), RT = new Button(), LB = new Button(), RB = new Button();
        public readonly Button Jump = new Button(), Sprint = new Button(), ChangeSkill = new Button(), ReleaseSkill = new Button(), ShootKey = new Button();
        public readonly Button Left = new Button(), Right = new Button(), Up = new Button(), Down = new Button();
        public readonly Button PlayerLeftKey = new Button(), PlayerRightKey = new Button(), PlayerUpKey = new Button(), PlayerDownKey = new Button();
        public readonly Button PlayerLeft = new Button(), PlayerRight = new Button(), PlayerUp = new Button(), PlayerDown = new Button();
        public readonly Repeater H = new Repeater(), V = new Repeater(), PlayerH = new Repeater(), PlayerV = new Repeater();
        public readonly HashSet<string> AxesHeld = new HashSet<string>();
        public Vector2 PlayerMoveStick, PlayerMoveDpad, ShootGamepad;
        public Vector3 MousePosition;
        public bool AnyDown, AnyButtonDown, IsKeyboard = true, StartToUi;
        public float IdleTime;
    }
}
