using System.IO;
using System.Runtime.CompilerServices;
using MyGame;
using UnityEngine;
using Xunit;

public class DataTests
{
    static string DataRoot([CallerFilePath] string file = "") => Path.Combine(Path.GetDirectoryName(file), "Data", "Config");

    // Config tables and prefabs from Data/Config, an empty save folder, the first scene's GameManager
    // (its Awake starts InputMgr) and the saves loaded as at boot. The GameManager is disabled: its
    // Start would add its script events to the static EventMgr for good, where they would also
    // answer the script events of later tests.
    static GameManager StartGame(string saveFolder)
    {
        FrameLoop.Reset();
        Application.dataPath = Path.Combine(DataRoot(), "Assets");
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "DataTests", saveFolder);
        if (Directory.Exists(Application.persistentDataPath))
            Directory.Delete(Application.persistentDataPath, true);
        Directory.CreateDirectory(Application.persistentDataPath);
        _ = TimeManager.Instance;
        var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        gameManager.enabled = false;
        SaveManager.Instance.LoadPlayerData();
        return gameManager;
    }

    // The UI root (its per-frame HUD work off), the dynamic panel with the confirm dialog, the
    // language select panel and an idle pause panel.
    static void ShowPanels()
    {
        var panels = Object.Instantiate(AssetManager.Instance.LoadAssetSync<GameObject>("Assets/AddressableAssets/Mix/UI/Panels.prefab"));
        PausePanel.Instance = panels.GetComponentInChildren<PausePanel>(true);
        panels.GetComponentInChildren<DynamicPanel>(true).Init();
        panels.GetComponentInChildren<LanguageSelectPanel>(true).Init();
    }

    static void Press(KeyCode key)
    {
        Devices.SetKey(key, true);
        FrameLoop.Step();
        Devices.SetKey(key, false);
        FrameLoop.Step();
    }

    [Fact]
    public void ThePropertyTableGivesEveryNicknameItsIdAndOnlyNamedRowsAnEnum()
    {
        FrameLoop.Reset();
        Application.dataPath = Path.Combine(DataRoot(), "Assets");

        // The third row's enumName is its last cell, left empty.
        Assert.Equal(EnumProperty.CurHP, DataMgr.PropertyDic["当前血量"]);
        Assert.Equal(EnumProperty.Coin, DataMgr.PropertyDic["代币"]);
        Assert.False(DataMgr.PropertyDic.ContainsKey("暴击率"));
        Assert.Equal(9, DataMgr.PropertyIdDic["暴击率"]);
    }

    [Fact]
    public void ATableWithoutItsFileIsAnErrorNamingTheFile()
    {
        FrameLoop.Reset();
        Application.dataPath = Path.Combine(DataRoot(), "Assets");

        var error = Assert.Throws<FileNotFoundException>(() => DataMgr.EnumBulletConditionDic);
        Assert.Contains("Assets/AddressableAssets/Config/CfgBulletCondition.txt", error.Message);
    }

    [Fact]
    public void ASlotSavedEncryptedLoadsBackAndIsLeftPlainOnceEncryptionIsOff()
    {
        var gameManager = StartGame("Encrypted");
        var save = SaveManager.Instance;
        string file = Path.Combine(Application.persistentDataPath, "Save2.xml");
        gameManager.Encryption = true;
        save.Save2.CurIndex = 2;
        save.SavePlayerData(true);
        Assert.NotEqual((byte)'<', File.ReadAllBytes(file)[0]);

        save.Save2 = null;
        save.LoadPlayerData();
        Assert.Equal(2, save.Save2.CurIndex);
        Assert.NotEqual((byte)'<', File.ReadAllBytes(file)[0]);

        // Loading decrypts every file first; without encryption it stays plain XML and loads again.
        gameManager.Encryption = false;
        save.LoadPlayerData();
        save.LoadPlayerData();
        Assert.Equal(2, save.Save2.CurIndex);
        Assert.StartsWith("<?xml", File.ReadAllText(file));
    }

    [Fact]
    public void EnterConfirmsAndEscapeCancelsTheConfirmDialogShownInTheChosenLanguage()
    {
        StartGame("Confirm");
        SaveManager.Instance.SettingData.CurrentLanguageId = LanguageId.English;
        ShowPanels();
        int yes = 0, no = 0;

        DynamicPanel.Instance.ShowComfirm(64, () => yes++, no: () => no++);
        Assert.Equal("Delete this save, really?", DynamicPanel.Instance.ComfirmTip.text);
        FrameLoop.Step();
        Press(KeyCode.Return);
        Assert.Equal((1, 0), (yes, no));

        // The dialog closes in a quarter second; the next one opens after the click cooldown.
        FrameLoop.Run(0.5f);
        DynamicPanel.Instance.ShowComfirm(64, () => yes++, no: () => no++);
        FrameLoop.Step();
        Press(KeyCode.Escape);
        Assert.Equal((1, 1), (yes, no));
    }

    [Fact]
    public void HoldingRightOnTheLanguageSelectMovesOnceThenRepeatsAfterHalfASecond()
    {
        StartGame("Language");
        SaveManager.Instance.SettingData.CurrentLanguageId = LanguageId.Chinese;
        ShowPanels();
        LanguageSelectPanel.Instance.Show();
        FrameLoop.Run(0.5f);

        // Chinese is the middle flag; one step right is Japanese, the repeat wraps to English.
        Devices.SetKey(KeyCode.RightArrow, true);
        FrameLoop.Run(0.3f);
        Assert.Equal(LanguageId.Japanese, SaveManager.Instance.SettingData.CurrentLanguageId);
        FrameLoop.Run(0.25f);
        Devices.SetKey(KeyCode.RightArrow, false);
        FrameLoop.Run(0.3f);
        Assert.Equal(LanguageId.English, SaveManager.Instance.SettingData.CurrentLanguageId);
    }
}
