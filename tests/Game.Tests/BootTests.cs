using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class BootTests
{
    static string RepoRoot([CallerFilePath] string file = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));

    // The game keeps some state for the process rather than the scene: the config tables it has read
    // (ConfigManager, DataMgr) and the handlers its objects gave the script, id and input events
    // (OldEventManager, EventManager, InputMgr). Other tests read other data and make other objects,
    // so the boot starts with none of the tables and no handler of a destroyed object, and leaves so.
    static void ForgetGameState()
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
    }

    static Delegate Live(Delegate handlers) => handlers == null ? null
        : Delegate.Combine(handlers.GetInvocationList().Where(h => !(h.Target is UnityEngine.Object o && o == null)).ToArray());

    [Fact]
    public void TheStartBootsThroughLogoAndIntroToTheMainMenuWhereAnyKeyOpensItsButtons()
    {
        FrameLoop.Reset();
        ForgetGameState();
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { Boot(); }
        finally
        {
            Console.SetOut(console);
            FrameLoop.Reset();
            ForgetGameState();
        }
        Assert.DoesNotContain("[Exception]", log.ToString());
    }

    static void Boot()
    {
        // TimeManager keeps the game's timer in a static field but is made only with it, so after an
        // earlier test's Reset the object that ticks it is made again here.
        _ = TimeManager.Instance;
        Application.dataPath = Path.Combine(RepoRoot(), "Assets");
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "BootTests-" + Guid.NewGuid());
        FirstScene.Create();

        Assert.True(FrameLoop.RunUntil(() => LogoPanel.Instance != null && LogoPanel.Instance.gameObject.activeSelf, 2f));
        Assert.True(FrameLoop.RunUntil(() => IntroducePanel.Instance.gameObject.activeSelf, 10f));
        Assert.True(FrameLoop.RunUntil(() => MainMenuPanel.Instance.gameObject.activeSelf, 10f));
        Assert.False(LogoPanel.Instance.gameObject.activeSelf);
        // The menu's music: its BGM prefab's animation events start the clips.
        Assert.True(FrameLoop.RunUntil(() => GameManager.Instance.GetComponentsInChildren<AudioSource>().Any(a => a.isPlaying), 2f));
        Assert.Equal("盖子0", Camera.main.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.name);
        // With no save the menu hides Continue; its other buttons make up the list a key opens.
        Assert.False(MainMenuPanel.Instance.MainBtnList2[0].gameObject.activeSelf);
        FrameLoop.Run(1f);
        Assert.Equal(0, MainMenuPanel.Instance.m_Step);

        Devices.SetKey(KeyCode.Space, true);
        FrameLoop.Step();
        Devices.SetKey(KeyCode.Space, false);
        FrameLoop.Run(0.5f);
        Assert.Equal(1, MainMenuPanel.Instance.m_Step);
        Assert.Same(MainMenuPanel.Instance.MainBtnList1, MainMenuPanel.Instance.m_CurBtnListY);
        Assert.Equal("开始新游戏鼠标悬浮", MainMenuPanel.Instance.MainBtnList1[0].Image.sprite.name);
        Assert.Equal("盖子0-1", Camera.main.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.name);
    }
}
