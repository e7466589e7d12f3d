using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The main menu's other jobs, reached as a player reaches them: the language chosen at the start,
// the save page (a slot's card and Continue, delete, help mode), the credits and their links, the
// supporter pack's key and Quit.
public class MenuTests
{
    static MainMenuPanel Menu => MainMenuPanel.Instance;

    static void PressAndWait(KeyCode key, float seconds = 0.5f)
    {
        GameState.Press(key);
        FrameLoop.Run(seconds);
    }

    static string ConfirmText => DynamicPanel.Instance.Comfirm.activeInHierarchy ? DynamicPanel.Instance.Comfirm.transform.Find("Text").GetComponent<Text>().text : null;

    // What the game logs while act runs (it is still handed on to the log GameState.Play checks).
    static string Logged(Action act)
    {
        TextWriter play = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(play);
            play.Write(log.ToString());
        }
        return log.ToString();
    }

    static T Read<T>(string file) => (T)SerializeTool.Xml2Class(typeof(T), Path.Combine(Application.persistentDataPath, file));

    // Slots 0 and 1 with a new game's player data, slot 0 the current one: slot 0 at Progress 1 (level
    // 0), slot 1 at Progress 3 (the hub) with 7 hits in 1 h 2 min 3 s of play.
    static void WriteTwoSlots()
    {
        var save1 = new Save1();
        var save2 = new Save2 { CurIndex = 0 };
        var save3 = new Save3();
        var save4 = new Save4();
        for (int i = 0; i < 2; i++)
        {
            save1.Save1Datas.Add(new Save1Data { Index = i, Progress = i == 0 ? 1 : 3, Data = Object.Instantiate(GameManager.Instance.InitData) });
            var save2Data = new Save2Data { Index = i, TotalTime = i == 0 ? 0 : 3723 };
            save2Data.StatisticsMgr.HitTimes = i == 0 ? 0 : 7;
            save2.Save2Datas.Add(save2Data);
            save3.Save3Datas.Add(new Save3Data { Index = i });
            save4.Save4Datas.Add(new Save4Data { Index = i });
        }
        string saves = Application.persistentDataPath;
        SerializeTool.Class2Xml(typeof(Save1), save1, Path.Combine(saves, "Save1.xml"));
        SerializeTool.Class2Xml(typeof(Save2), save2, Path.Combine(saves, "Save2.xml"));
        SerializeTool.Class2Xml(typeof(Save3), save3, Path.Combine(saves, "Save3.xml"));
        SerializeTool.Class2Xml(typeof(Save4), save4, Path.Combine(saves, "Save4.xml"));
    }

    // From the menu's buttons (Continue chosen) to the save page: Load Save is the second button.
    static void OpenSavePage()
    {
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.Return, 1f);
        Assert.True(Menu.haveSavePanel);
    }

    [Fact]
    public void TheLanguageChosenAtTheStartIsTheMenusAndTheLogoFollows() => GameState.Play(() =>
    {
        GameManager.Instance.ShowLanguagePanel = true;
        Assert.True(FrameLoop.RunUntil(() => LanguageSelectPanel.Instance != null && LanguageSelectPanel.Instance.gameObject.activeSelf, 5f));
        FrameLoop.Run(1f);
        LanguageSelectPanel panel = LanguageSelectPanel.Instance;
        // The saved language (Chinese, the default) is lit; Right moves to the Japanese flag.
        Assert.Equal(Color.white, panel.Images[1].color);
        PressAndWait(KeyCode.RightArrow);
        Assert.Equal(Color.white, panel.Images[2].color);
        Assert.Equal(Color.gray, panel.Images[1].color);
        Assert.False(LogoPanel.Instance.gameObject.activeSelf);
        PressAndWait(KeyCode.Return, 1.5f);
        Assert.Equal(MyGame.LanguageId.Japanese, SaveManager.Instance.SettingData.CurrentLanguageId);
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(LogoPanel.Instance.gameObject.activeSelf);
        // The menu's question to quit is the Japanese one.
        GameState.OpenMenu();
        PressAndWait(KeyCode.UpArrow);
        PressAndWait(KeyCode.Return, 1f);
        Assert.Equal("ゲームを終了しますか？", ConfirmText);
    });

    [Fact]
    public void TheSavePageShowsEachSlotsCardAndContinuesTheChosenSlotAtItsPlace() => GameState.Play(() =>
    {
        WriteTwoSlots();
        GameState.OpenMenu();
        OpenSavePage();
        SavePanelItem second = Menu.SavePanelItems[1];
        Assert.True(second.transform.Find("有档").gameObject.activeSelf);
        Assert.Equal("2", second.SpellCardCount.text);
        Assert.Equal("1", second.PropCout.text);
        Assert.Equal("x7", second.Deaths.text);
        Assert.Equal("01冒02冒03", second.TotalTime.text);
        Assert.True(Menu.SavePanelItems[2].transform.Find("空档").gameObject.activeSelf);
        Assert.False(Menu.SavePanelItems[2].transform.Find("有档").gameObject.activeSelf);
        // The page opens on the current slot (0); Down chooses slot 1, Return opens its card, and
        // Return on Continue continues it: Progress 3 is the hub.
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.Return, 1f);
        PressAndWait(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => BattleManager.Instance.IsIntermission && Player.Instance != null, 15f));
        Assert.Equal(1, SaveManager.Instance.Save2.CurIndex);
        Assert.Same(SaveManager.Instance.Save1.Save1Datas[1], SaveManager.Instance.CurSave1Data);
        // Back to the menu once the hub has settled (the pause menu's Back, yes): there the select
        // key opens the supporter pack (here, with no pack installed, its store page), not the save
        // page's help mode.
        FrameLoop.Run(2f);
        foreach (KeyCode key in new[] { KeyCode.Escape, KeyCode.UpArrow, KeyCode.Return, KeyCode.Return })
            PressAndWait(key, 1f);
        GameState.OpenMenu();
        Application.streamingAssetsPath = Path.Combine(Path.GetTempPath(), "GameTests-" + Guid.NewGuid());
        try
        {
            Assert.Contains("Steam overlay: store page of app 0", Logged(() => PressAndWait(KeyCode.Tab)));
        }
        finally
        {
            Application.streamingAssetsPath = null;
        }
    });

    [Fact]
    public void DeleteAsksAndOnlyYesRemovesTheSlotFromEverySaveFile() => GameState.Play(() =>
    {
        WriteTwoSlots();
        GameState.OpenMenu();
        OpenSavePage();
        // Slot 0's card, then Delete (its second button).
        PressAndWait(KeyCode.Return, 1f);
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.Return, 1f);
        Assert.Equal("确定要删除这个存档吗？", ConfirmText);
        PressAndWait(KeyCode.Escape, 1f);
        Assert.Null(ConfirmText);
        Assert.Equal(2, Read<Save1>("Save1.xml").Save1Datas.Count);
        PressAndWait(KeyCode.Return, 1f);
        PressAndWait(KeyCode.Return, 1f);
        Assert.Equal(new[] { 1 }, Read<Save1>("Save1.xml").Save1Datas.Select(s => s.Index));
        Assert.Equal(new[] { 1 }, Read<Save2>("Save2.xml").Save2Datas.Select(s => s.Index));
        Assert.Equal(new[] { 1 }, Read<Save3>("Save3.xml").Save3Datas.Select(s => s.Index));
        Assert.Equal(new[] { 1 }, Read<Save4>("Save4.xml").Save4Datas.Select(s => s.Index));
        Assert.Equal(-1, Read<Save2>("Save2.xml").CurIndex);
        // Back on the slot list, slot 0's card is empty.
        Assert.False(Menu.m_SavePanel2);
        Assert.True(Menu.SavePanelItems[0].transform.Find("空档").gameObject.activeSelf);
    });

    [Fact]
    public void HelpModeTurnedOnInTheSavePageReachesTheFileOnlyWhenTheGameContinues() => GameState.Play(() =>
    {
        GameState.WriteSave(3);
        GameState.OpenMenu();
        OpenSavePage();
        PressAndWait(KeyCode.Return, 1f);
        // The select key on the card's page: never asked before, so its question, then its popup.
        PressAndWait(KeyCode.Tab, 1f);
        Assert.Equal("开启帮助模式后，受伤会更少。要开启吗？", ConfirmText);
        PressAndWait(KeyCode.Return, 1.5f);
        Assert.True(DynamicPanel.Instance.ExistTC);
        PressAndWait(KeyCode.Return, 1.5f);
        Assert.True(SaveManager.Instance.Save3.Save3Datas[0].OpenCap);
        // Closing the popup saved Save3 before help mode went on: the question is marked seen, help
        // mode is not on, on disk.
        Save3Data onDisk = Read<Save3>("Save3.xml").Save3Datas[0];
        Assert.True(onDisk.CapTip);
        Assert.False(onDisk.OpenCap);
        // Continue (the card's first button) enters the slot's place, the hub, whose entry saves it
        // on.
        PressAndWait(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != null && Player.CurrentState == Player.StateDic[State.Normal], 15f));
        Assert.True(SaveManager.Instance.CurSave3Data.OpenCap);
        Assert.True(Read<Save3>("Save3.xml").Save3Datas[0].OpenCap);
    });

    [Fact]
    public void TheCreditsMoveOnOpenTheirChildPagesChangeTheMusicAndOpenTheirLinks() => GameState.Play(() =>
    {
        GameState.OpenMenu();
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.DownArrow);
        PressAndWait(KeyCode.Return, 1.5f);
        StaffPanel staff = StaffPanel.Instance;
        Assert.True(staff.PageOne.activeInHierarchy);
        Assert.Equal("BGM_场景曲_冰屋", MonoSingleton<AudioMgr>.Instance.CurBgmName);
        // The select key opens the child pages and, page one being open in that frame too, the
        // store page.
        Assert.Contains("Steam overlay: store page of app 0", Logged(() => PressAndWait(KeyCode.Tab, 1f)));
        Assert.True(staff.ChildPages[0].gameObject.activeInHierarchy);
        PressAndWait(KeyCode.Return, 1f);
        Assert.True(staff.ChildPages[1].gameObject.activeInHierarchy);
        PressAndWait(KeyCode.Return, 1f);
        Assert.False(staff.P2.gameObject.activeInHierarchy);
        Assert.True(staff.PageOne.activeInHierarchy);
        PressAndWait(KeyCode.Return, 1f);
        Assert.True(staff.PageTwo.activeInHierarchy);
        PressAndWait(KeyCode.Return, 1f);
        Assert.True(staff.PageThree.activeInHierarchy);
        PressAndWait(KeyCode.Return, 2f);
        Assert.False(staff.gameObject.activeSelf);
        Assert.Equal("BGM_主界面", MonoSingleton<AudioMgr>.Instance.CurBgmName);
        Assert.Equal(1, Menu.m_Step);
    });

    [Fact]
    public void TheSelectKeyOnTheMenuOpensTheSupporterPackThroughExplorerOrElseTheStorePage() => GameState.Play(() =>
    {
        // The start puts the Explorer stand-in on PATH; here the test does, with a file for its
        // record. The data folder is not named as the shipped game's, so the path the code derives
        // is the StreamingAssets folder itself.
        string folder = Path.Combine(Path.GetTempPath(), "GameTests-" + Guid.NewGuid());
        string record = folder + ".log";
        string path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", Path.Combine(GameState.RepoRoot(), "stubs", "Explorer") + Path.PathSeparator + path);
        Environment.SetEnvironmentVariable("EXPLORER_LOG", record);
        Application.streamingAssetsPath = folder;
        try
        {
            Directory.CreateDirectory(folder);
            GameState.OpenMenu();
            Assert.True(Menu.DLC2.activeSelf);
            PressAndWait(KeyCode.Tab, 1f);
            Assert.True(FrameLoop.RunUntil(() => File.Exists(record), 5f));
            Assert.Equal(folder.Replace("/", "\\"), File.ReadAllText(record).Trim());
            Directory.Delete(folder);
            FrameLoop.Step();
            Assert.True(Menu.DLC1.activeSelf);
            Assert.Contains("Steam overlay: store page of app 0", Logged(() => PressAndWait(KeyCode.Tab)));
        }
        finally
        {
            Application.streamingAssetsPath = null;
            Environment.SetEnvironmentVariable("PATH", path);
            Environment.SetEnvironmentVariable("EXPLORER_LOG", null);
            File.Delete(record);
        }
    });

    [Fact]
    public void QuitAsksAndNoReturnsToTheMenuWhileYesEndsTheProgram() => GameState.Play(() =>
    {
        GameState.OpenMenu();
        // Up from the first button wraps round to Quit.
        PressAndWait(KeyCode.UpArrow);
        PressAndWait(KeyCode.Return, 1f);
        Assert.Equal("确定要退出游戏吗？", ConfirmText);
        PressAndWait(KeyCode.Escape, 1f);
        Assert.Null(ConfirmText);
        Assert.True(GameManager.Instance.CanOparte);
        Assert.False(FrameLoop.QuitRequested);
        PressAndWait(KeyCode.Return, 1f);
        PressAndWait(KeyCode.Return);
        Assert.True(FrameLoop.QuitRequested);
    });
}
