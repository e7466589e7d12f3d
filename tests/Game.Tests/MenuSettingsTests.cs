using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The settings reached from the main menu (and the pause menu's settings page): brightness and
// volumes, key bindings, resolution and display. What they change is saved, and the next start of
// the program (the first scene made again on the same save folder) reads it back.
public class MenuSettingsTests
{
    static MainMenuPanel Menu => MainMenuPanel.Instance;

    static void PressAndWait(KeyCode key, float seconds = 0.3f)
    {
        GameState.Press(key);
        FrameLoop.Run(seconds);
    }

    static SettingData.Data Saved => ((Save2)SerializeTool.Xml2Class(typeof(Save2), Path.Combine(Application.persistentDataPath, "Save2.xml"))).SettingData.Current;

    static float MaskAlpha => UIMgr.Instance.BrightnessMask.color.a;

    // The program started again on the same save folder, as the start makes its first scene; waits
    // for the logo, which the start procedure shows after applying the saved settings.
    static void Restart()
    {
        FrameLoop.Reset();
        GameState.Forget();
        _ = TimeManager.Instance;
        FirstScene.Create();
        Assert.True(FrameLoop.RunUntil(() => LogoPanel.Instance != null && LogoPanel.Instance.gameObject.activeSelf, 5f));
    }

    // With no save the menu's second button is Settings; the settings page opens with the row of the
    // same index chosen (Sound), as the code carries the index over from the keyboard.
    static void OpenSettings()
    {
        GameState.OpenMenu();
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.Return, 1f);
        Assert.Equal(5, Menu.m_Step);
    }

    // The main music's playing source (its loop).
    static AudioSource Music => BGM.Instance.GetComponents<AudioSource>().Single(a => a.isPlaying);

    [Fact]
    public void TheSettingsPageShowsItsRowAndChangesBrightnessAndVolumesWhichTheNextStartReadsBack() => GameState.Play(() =>
    {
        OpenSettings();
        TortabexButton sound = Menu.SettingBtnList[1];
        Assert.Equal("音效鼠标悬浮", sound.Image.sprite.name);
        Assert.True(Menu.YelloweParents[1].gameObject.activeSelf);
        PressAndWait(KeyCode.LeftArrow);
        Assert.Equal(0.8f, AudioMgr.SoundVolume, 3);
        Assert.Equal(1f, Menu.Brightness.value);
        // Music: a fresh save's 50 % shows as 40 %, one step left 20 %: the playing music halves.
        PressAndWait(KeyCode.DownArrow);
        float loud = Music.volume;
        PressAndWait(KeyCode.LeftArrow);
        Assert.Equal(0.2f, AudioMgr.MusicVolume, 3);
        Assert.Equal(loud / 2, Music.volume, 3);
        // Brightness 80 %: the mask's alpha runs from 0.6 (dark) to 0 (full) by the pause menu's range.
        PressAndWait(KeyCode.UpArrow);
        PressAndWait(KeyCode.UpArrow);
        Assert.Equal("亮度鼠标悬浮", Menu.SettingBtnList[0].Image.sprite.name);
        PressAndWait(KeyCode.LeftArrow);
        Assert.Equal(0.12f, MaskAlpha, 3);
        // Leaving the page saves them.
        PressAndWait(KeyCode.Escape, 1f);
        Assert.Equal(new[] { 0.8f, 0.8f, 0.2f }, new[] { Saved.Brightness, Saved.SoundVolume, Saved.BGMVolume });
        AudioMgr.SoundVolume = 1;
        AudioMgr.MusicVolume = 1;
        Restart();
        Assert.Equal(0.8f, AudioMgr.SoundVolume, 3);
        Assert.Equal(0.2f, AudioMgr.MusicVolume, 3);
        Assert.Equal(0.12f, MaskAlpha, 3);
    });

    [Fact]
    public void ThePauseMenusSettingsPageShowsItsRowAndChangesBrightnessAndMusicWhichItSaves() => GameState.Play(() =>
    {
        // Continue into the hub and pause; Settings is one row down (the greyed restart is stepped
        // over).
        GameState.WriteSave(3);
        GameState.OpenMenu();
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != null && Player.CurrentState == Player.StateDic[State.Normal], 15f));
        PressAndWait(KeyCode.Escape, 1f);
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.Return, 1f);
        PausePanel pause = PausePanel.Instance;
        Assert.Equal(2, pause.m_PageIndex);
        Assert.Equal("亮度鼠标悬浮", pause.Page2Btns[0].Image.sprite.name);
        PressAndWait(KeyCode.LeftArrow);
        Assert.Equal(0.12f, MaskAlpha, 3);
        // Music: 50 %, one step of 0.2 left.
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.LeftArrow);
        Assert.Equal(0.3f, AudioMgr.MusicVolume, 3);
        PressAndWait(KeyCode.Escape, 1f);
        Assert.Equal(1, pause.m_PageIndex);
        Assert.Equal(new[] { 0.8f, 0.3f }, new[] { Saved.Brightness, Saved.BGMVolume });
    });

    [Fact]
    public void AKeyRebindInTheKeyPageMovesThePlayerInALevelAndSurvivesARestart() => GameState.Play(() =>
    {
        OpenSettings();
        // Keys is two rows below Sound; its page lists the default bindings.
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.Return, 1f);
        KeySettingPanel keys = Menu.keySettingPanel;
        Text left = keys.Items[2].Items[0].transform.GetChild(0).GetComponent<Text>();
        Assert.Equal("A", left.text);
        Assert.Equal("UpArrow", keys.Items[0].Items[1].transform.GetChild(0).GetComponent<Text>().text);
        // Left's first key: Return on its row, then J.
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.Return);
        Assert.True(keys.InTheSetting);
        PressAndWait(KeyCode.J);
        Assert.Equal("J", left.text);
        Assert.Equal("<Keyboard>/j", InputMgr.KeyCfg.Keys["APlayerLeft1"]);
        PressAndWait(KeyCode.Escape, 1f);
        Assert.False(keys.gameObject.activeSelf);
        // The next start, with a save in the hub: Continue, and there J walks the player left, A no
        // more.
        InputMgr.KeyCfg = new KeyCfg();
        GameState.WriteSave(3);
        Restart();
        Assert.Equal("<Keyboard>/j", InputMgr.KeyCfg.Keys["APlayerLeft1"]);
        GameState.OpenMenu();
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != null && Player.CurrentState == Player.StateDic[State.Normal], 15f));
        FrameLoop.Run(0.5f);
        float x = Player.Instance.transform.position.x;
        Devices.SetKey(KeyCode.A, true);
        FrameLoop.Run(0.5f);
        Devices.SetKey(KeyCode.A, false);
        Assert.Equal(x, Player.Instance.transform.position.x, 2);
        Devices.SetKey(KeyCode.J, true);
        FrameLoop.Run(0.5f);
        Devices.SetKey(KeyCode.J, false);
        Assert.True(Player.Instance.transform.position.x < x - 1);
    });

    [Fact]
    public void TheGamepadsSelectInTheKeyPageRestoresTheDefaults() => GameState.Play(() =>
    {
        var bindings = new KeyCfg();
        bindings.Keys["APlayerLeft1"] = "<Keyboard>/j";
        SaveUtil.SaveByJson("KeyCfg.json", bindings);
        // The bindings are read as the first scene wakes, so the program starts again to read them.
        Restart();
        OpenSettings();
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.Return, 1f);
        Text left = Menu.keySettingPanel.Items[2].Items[0].transform.GetChild(0).GetComponent<Text>();
        Assert.Equal("J", left.text);
        // The keyboard's select key (Tab) does not reset; the gamepad's does.
        PressAndWait(KeyCode.Tab);
        Assert.Equal("J", left.text);
        PressAndWait(KeyCode.JoystickButton6);
        Assert.Equal("A", left.text);
        Assert.Equal("<Keyboard>/a", SaveUtil.LoadFromJson<KeyCfg>("KeyCfg.json").Keys["APlayerLeft1"]);
    });

    [Fact]
    public void TheResolutionPageSetsTheScreenAndTheDefinitionWhichTheNextStartApplies() => GameState.Play(() =>
    {
        OpenSettings();
        // Resolution is three rows below Sound; its cursor starts on the first size.
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.Return, 1f);
        ResolutionPanel page = Menu.ResolutionPanel;
        Assert.True(page.Items[2].Items[0].transform.Find("文本选中").gameObject.activeSelf);
        // Up wraps to the last size (1280 x 800); right of it vSync, above that full screen, and
        // two rows up 2K art.
        PressAndWait(KeyCode.UpArrow);
        PressAndWait(KeyCode.Return);
        Assert.Equal((1280, 800), (Screen.width, Screen.height));
        Assert.True(page.Items[4].Items[0].transform.Find("文本选中").gameObject.activeSelf);
        PressAndWait(KeyCode.RightArrow);
        PressAndWait(KeyCode.Return);
        Assert.Equal(0, QualitySettings.vSyncCount);
        PressAndWait(KeyCode.UpArrow);
        PressAndWait(KeyCode.Return);
        Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
        PressAndWait(KeyCode.UpArrow);
        PressAndWait(KeyCode.UpArrow);
        PressAndWait(KeyCode.Return);
        Assert.Equal("Art/2K/a.png", ToolFun.Get1K2K4KPath("Art/4K/a.png"));
        PressAndWait(KeyCode.Escape, 1f);
        Assert.False(page.gameObject.activeSelf);
        Assert.Equal((1280, 800, true, false, 2), (Saved.Resolution.x, Saved.Resolution.y, Saved.Window, Saved.Sync, Saved.Definition));
        Restart();
        Assert.Equal((1280, 800, FullScreenMode.Windowed, 0), (Screen.width, Screen.height, Screen.fullScreenMode, QualitySettings.vSyncCount));
        Assert.Equal("Art/2K/a.png", ToolFun.Get1K2K4KPath("Art/4K/a.png"));
    });
}
