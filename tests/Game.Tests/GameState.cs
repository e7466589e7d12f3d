using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// What the tests that run the start's first scene share: the repository's root and the game's
// process-wide state to forget before and after.
public static class GameState
{
    public static string RepoRoot([CallerFilePath] string file = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));

    // The game keeps some state for the process rather than the scene: the config tables it has read
    // (ConfigManager, DataMgr), the handlers its objects gave the script, id and input events
    // (OldEventManager, EventManager, InputMgr), its timer's tasks (TimeManager) and the hub's state
    // (IntermissionManager, InteractPatchManager). Other tests read other data and make other
    // objects, so the boot starts with none of the tables, no handler of a destroyed object, no
    // earlier run's time task and no hub, and leaves so.
    public static void Forget()
    {
        ((IDictionary)typeof(ConfigManager).GetField("_tables", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ConfigManager.Instance)).Clear();
        foreach (FieldInfo cache in typeof(DataMgr).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            cache.SetValue(null, null);
        foreach (object keeper in new object[] { OldEventManager.Instance, EventManager.Instance })
            foreach (FieldInfo field in keeper.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
                if (field.GetValue(keeper) is IDictionary events)
                    foreach (object key in new ArrayList(events.Keys)) events[key] = Live((Delegate)events[key]);
        foreach (FieldInfo handlers in typeof(InputMgr).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            if (typeof(Delegate).IsAssignableFrom(handlers.FieldType)) handlers.SetValue(null, Live((Delegate)handlers.GetValue(null)));
        // The hub's state (IntermissionManager: its objects by id, the selected one; InteractPatchManager:
        // the patches in force): a later hub starts from none.
        foreach (object keeper in new object[] { Dranelor.IntermissionManager.Instance, Dranelor.InteractPatchManager.Instance })
        {
            object fresh = Activator.CreateInstance(keeper.GetType());
            foreach (FieldInfo field in keeper.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                field.SetValue(keeper, field.GetValue(fresh));
        }
        // The game's timer (TimeManager's static PETimer) with its time tasks, such as a performance's
        // next step: a later run makes a new one.
        typeof(TimeManager).GetField("m_Timer", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    // Runs a test of the start's first scene: the game's process-wide state forgotten before and
    // after, the repository's data, an empty save folder, the scene made; play may write saves first
    // (the saves are read on the first frame). The log must hold no exception.
    public static void Play(Action play)
    {
        FrameLoop.Reset();
        Forget();
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            // TimeManager keeps the game's timer in a static field but is made only with it, so after
            // an earlier test's Reset the object that ticks it is made again here.
            _ = TimeManager.Instance;
            Application.dataPath = Path.Combine(RepoRoot(), "Assets");
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "GameTests-" + Guid.NewGuid());
            FirstScene.Create();
            play();
        }
        finally
        {
            Console.SetOut(console);
            FrameLoop.Reset();
            Forget();
        }
        string exception = log.ToString().Split('\n').FirstOrDefault(line => line.StartsWith("[Exception]"));
        Assert.True(exception == null, exception);
    }

    // The main menu shown and a key pressed at "press any key": its buttons are open, the first one
    // (Continue with a save, else New Game) chosen.
    public static void OpenMenu()
    {
        Assert.True(FrameLoop.RunUntil(() => MainMenuPanel.Instance != null && MainMenuPanel.Instance.gameObject.activeSelf, 20f));
        FrameLoop.Run(1f);
        Press(KeyCode.Space);
        FrameLoop.Run(0.5f);
    }

    public static void Press(KeyCode key)
    {
        Devices.SetKey(key, true);
        FrameLoop.Step();
        Devices.SetKey(key, false);
    }

    // Slot 0 at a progress of task 1, with a new game's player data: Continue from the menu takes
    // Progress 1 to level 0, 3 (past the first levels) to the hub.
    public static void WriteSave(int progress)
    {
        string saves = Application.persistentDataPath;
        SerializeTool.Class2Xml(typeof(Save1), new Save1 { Save1Datas = { new Save1Data { Progress = progress, Data = Object.Instantiate(GameManager.Instance.InitData) } } }, Path.Combine(saves, "Save1.xml"));
        SerializeTool.Class2Xml(typeof(Save2), new Save2 { CurIndex = 0, Save2Datas = { new Save2Data { Index = 0 } } }, Path.Combine(saves, "Save2.xml"));
        SerializeTool.Class2Xml(typeof(Save3), new Save3 { Save3Datas = { new Save3Data { Index = 0 } } }, Path.Combine(saves, "Save3.xml"));
        SerializeTool.Class2Xml(typeof(Save4), new Save4 { Save4Datas = { new Save4Data { Index = 0 } } }, Path.Combine(saves, "Save4.xml"));
    }

    static Delegate Live(Delegate handlers) => handlers == null ? null
        : Delegate.Combine(handlers.GetInvocationList().Where(h => !(h.Target is Object o && o == null)).ToArray());
}
