using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Dranelor;
using MyGame;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class FlowTests
{
    static string DataRoot([CallerFilePath] string file = "") => Path.Combine(Path.GetDirectoryName(file), "Data", "Flow");

    // The first scene's GameManager, kept across scene loads, and an empty save slot; one frame
    // runs so that GameManager.Start registers the script events.
    static GameManager StartGame()
    {
        FrameLoop.Reset();
        Application.dataPath = Path.Combine(DataRoot(), "Assets");
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "FlowTests");
        if (Directory.Exists(Application.persistentDataPath))
            Directory.Delete(Application.persistentDataPath, true);
        Directory.CreateDirectory(Application.persistentDataPath);
        // The game's timers run on TimeManager, made on first use (an earlier test may have made it).
        _ = TimeManager.Instance;
        var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        Object.DontDestroyOnLoad(gameManager);
        var save = SaveManager.Instance;
        save.LoadPlayerData();
        // No slot is shown on the menu, which is not part of these tests (GameManager.Update reads it
        // while CurSave2Data is set).
        save.CurSave2Data = null;
        save.CurSave1Data = new Save1Data();
        save.CurSave3Data = new Save3Data();
        save.CurSave4Data = new Save4Data();
        FrameLoop.Step();
        return gameManager;
    }

    [Fact]
    public void ALevelChangeLoadsTheSceneBehindTheLoadingPanelThenEntersTheBattle()
    {
        var gameManager = StartGame();
        // The procedures and the UI, as GameManager.InitPrucedure joins them.
        var gameFsm = FsmManager.Instance.GetFsm<GamePrucedureController>(FsmDef.GamePrucedure);
        gameFsm.ResetStateList(new List<IFsmState> { new StartPrucedure(), new ChangeScenePrucedure(), new MainPanelScenePrucedure(),
            new IntermissionPrucedure(), new CommonScenePrucedure(), new MiniGameScenePrucedure() });
        Object.Instantiate(AssetManager.Instance.LoadAssetSync<GameObject>("Assets/AddressableAssets/Mix/UI/All/UI.prefab", AssetLoadType.Permanent), gameManager.transform);
        UIMgr.Instance.OnInit();

        FsmManager.Instance.ChangeState<ChangeScenePrucedure>(FsmDef.GamePrucedure, false, ConfigManager.Instance.cfgLevel[2]);
        Assert.True(LoadingPanel.Instance.gameObject.activeSelf);

        Assert.True(FrameLoop.RunUntil(() => gameFsm.CurrentState is CommonScenePrucedure, 3f));
        Assert.Equal("Assets/AddressableAssets/Scene/第二关.unity", SceneManager.Instance.CurScenePath);
        Assert.Equal(2, BattleManager.Instance._currentLevelId);
        // BattleManager.OnEnter starts the level's performance 101 half a second later.
        Assert.True(FrameLoop.RunUntil(() => IntermissionManager.Instance.杂鱼标识 == 3, 2f));
        Assert.True(ActionManager.Instance.Playing);
        Assert.False(LoadingPanel.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void APerformanceChainRunsItsStepsInOrderAndCallsBackAtTheEnd()
    {
        StartGame();
        int completed = 0;
        ActionManager.Instance.Playing = false;
        ActionManager.Instance.TryExecuteAction(201, () => completed++);
        // 201 sets 2 and lasts 0.5 s; 202's condition fails, so 203 multiplies by 5 after its delay.
        Assert.Equal(2, IntermissionManager.Instance.杂鱼标识);
        Assert.True(FrameLoop.RunUntil(() => IntermissionManager.Instance.杂鱼标识 == 10, 1.5f));
        // 203 waits for the event that a dialogue or comic sends when it ends.
        FrameLoop.Run(0.5f);
        Assert.Equal(0, completed);
        EventMgr.ExecuteEvent(EventName.NextAction);
        Assert.Equal(11, IntermissionManager.Instance.杂鱼标识);
        Assert.True(FrameLoop.RunUntil(() => completed == 1, 1f));
        Assert.False(ActionManager.Instance.Playing);
    }

    // The hub an earlier test entered is left as the game leaves it; then the HUD roots the NPCs'
    // state icons and tips go under.
    static void StartHub()
    {
        StartGame();
        InteractPatchManager.Instance.OnExitReadyScene();
        IntermissionManager.Instance.OnExit();
        var hud = new GameObject("动态界面");
        new GameObject("InteractStateHudRoot").transform.SetParent(hud.transform);
        new GameObject("InteractTipHudRoot").transform.SetParent(hud.transform);
    }

    [Fact]
    public void AnAnimationPatchSpawnsTheNpcAndReplacesItsIdleAnimation()
    {
        StartHub();
        // Patch 1 (layer 2) sets the idle animation of object 2, which is not in the scene yet.
        InteractPatchManager.Instance.AddPatch(1);
        var npc = IntermissionManager.Instance.FindInteractableObject(2);
        var spine = npc.GetComponentInChildren<SkeletonAnimation>();
        Assert.True(FrameLoop.RunUntil(() => spine.AnimationName == "待机", 1f));
        Assert.True(FrameLoop.RunUntil(() => spine.AnimationName == "挥手", 1f));
        // Reading a layer 2 patch uses it up.
        Assert.Contains(1, IntermissionManager.Instance.HistroyPatchs);
    }

    [Fact]
    public void APatrolPatchWalksTheNpcToItsPointThenItStands()
    {
        StartHub();
        // Patch 2 gives object 2 patrol group 1: walk right to x 3 at speed 6, then stand.
        InteractPatchManager.Instance.AddPatch(2);
        var npc = IntermissionManager.Instance.FindInteractableObject(2);
        var spine = npc.GetComponentInChildren<SkeletonAnimation>();
        Assert.True(FrameLoop.RunUntil(() => spine.AnimationName == "走", 1.5f));
        Assert.True(FrameLoop.RunUntil(() => npc.transform.position.x == 3f, 1f));
        Assert.True(FrameLoop.RunUntil(() => spine.AnimationName == "待机", 0.2f));
        Assert.True(npc.GetComponent<InteractableObject>().m_Patroling);
    }
}
