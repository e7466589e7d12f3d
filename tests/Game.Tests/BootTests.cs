using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class BootTests
{
    static string RepoRoot([CallerFilePath] string file = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));

    [Fact]
    public void TheStartBootsThroughLogoAndIntroToTheMainMenuWhereAnyKeyOpensItsButtons()
    {
        FrameLoop.Reset();
        // The game keeps its timer for the process while its TimeManager object lives one scene
        // set; a test after another needs the object that ticks that timer made again.
        _ = TimeManager.Instance;
        Application.dataPath = Path.Combine(RepoRoot(), "Assets");
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "BootTests-" + System.Guid.NewGuid());
        FirstScene.Create();

        Assert.True(FrameLoop.RunUntil(() => LogoPanel.Instance != null && LogoPanel.Instance.gameObject.activeSelf, 2f));
        Assert.True(FrameLoop.RunUntil(() => IntroducePanel.Instance.gameObject.activeSelf, 10f));
        Assert.True(FrameLoop.RunUntil(() => MainMenuPanel.Instance.gameObject.activeSelf, 10f));
        Assert.False(LogoPanel.Instance.gameObject.activeSelf);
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
