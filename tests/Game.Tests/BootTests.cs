using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void TheStartBootsThroughLogoAndIntroToTheMainMenuWhereAnyKeyOpensItsButtons() => GameState.Play(() =>
    {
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

        GameState.Press(KeyCode.Space);
        FrameLoop.Run(0.5f);
        Assert.Equal(1, MainMenuPanel.Instance.m_Step);
        Assert.Same(MainMenuPanel.Instance.MainBtnList1, MainMenuPanel.Instance.m_CurBtnListY);
        Assert.Equal("开始新游戏鼠标悬浮", MainMenuPanel.Instance.MainBtnList1[0].Image.sprite.name);
        Assert.Equal("盖子0-1", Camera.main.GetComponent<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.name);
    });

    [Fact]
    public void ASaveThatCannotBeReadEvenFromItsBackupLeavesTheMenuWithNoSave() => GameState.Play(() =>
    {
        // The failed main read deletes the main files and reads Copy; the failed copy read deletes
        // Copy's files, so the read after it finds none and the game starts empty.
        string saves = Application.persistentDataPath;
        Directory.CreateDirectory(Path.Combine(saves, "Copy"));
        File.WriteAllText(Path.Combine(saves, "Save2.xml"), "not a save");
        File.WriteAllText(Path.Combine(saves, "Copy/Save2.xml"), "not a save");
        Assert.True(FrameLoop.RunUntil(() => MainMenuPanel.Instance != null && MainMenuPanel.Instance.gameObject.activeSelf, 20f));
        Assert.False(MainMenuPanel.Instance.MainBtnList2[0].gameObject.activeSelf);
        Assert.False(File.Exists(Path.Combine(saves, "Copy/Save2.xml")));
        // The menu's music starts as on any boot (and its load ends in this test).
        Assert.True(FrameLoop.RunUntil(() => GameManager.Instance.GetComponentsInChildren<AudioSource>().Any(a => a.isPlaying), 5f));
    });
}
