using System;
using System.Collections.Generic;
using System.IO;
using Dranelor;
using UnityEngine;
using Xunit;

public class RocketTests
{
    [Fact]
    public void TheMiniGameSettingReachesTheRocketWhoseFirstRunLandsScoresAndEndsAtTheSettlementWithItsResultsSaved() => GameState.Play(() =>
    {
        GameState.WriteSave(3);
        GameManager.Instance.MiniGame = true;
        OpenRocketMenu();

        // Holding the confirm key on the menu page launches the rocket; it climbs into the first star's
        // orbit, and the first landing shows the first-play pop-up, which pauses until closed.
        Launch();
        Assert.True(FrameLoop.RunUntil(() => DynamicPanel.Instance.transform.Find("小火箭初始弹窗(Clone)") != null, 5f));
        Assert.True(FrameLoop.RunUntil(() => Time.timeScale == 0, 1f));
        FrameLoop.Run(0.6f);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => !DynamicPanel.Instance.ExistTC && Time.timeScale == 1, 2f));

        // Released when it points at the star above, it flies there and lands: each landing scores.
        float score = PlayerRocket.Instance.CurScore;
        Assert.True(score > 0);
        ShootAt(11);
        Assert.True(FrameLoop.RunUntil(() => Landed(11), 3f));
        Assert.True(PlayerRocket.Instance.CurScore > score);

        // Released pointing down, it leaves the view: the run is over and the settlement shows what it
        // earned, and the save holds it.
        Assert.True(FrameLoop.RunUntil(() => PlayerRocket.Instance.transform.up.y < -0.95f, 8f));
        score = PlayerRocket.Instance.CurScore;
        GameState.Press(KeyCode.Space);
        Assert.True(FrameLoop.RunUntil(() => GameManagerRocket.Instance.Step == 2, 5f));
        // The mileage is the highest point flown.
        float mileage = GameManagerRocket.Instance.Mileage;
        Assert.True(mileage > 10);
        var panel = RocketPanel.Instance;
        Assert.True(panel.Pages[5].activeSelf);
        Assert.Equal(((int)score).ToString(), panel.OverPageScoreText.text);
        Assert.Equal((int)mileage + "ly", panel.OverPageMileageText.text);
        Assert.Equal("+" + (int)mileage, panel.NewCoin.text);
        Assert.Equal((100 + (int)mileage).ToString(), panel.TotalCoin.text);
        Save2Data rocket = SaveManager.Instance.CurSave2Data;
        Assert.False(rocket.First);
        Assert.Equal(100 + (int)mileage, rocket.RocketTotalCoin);
        Assert.Equal(mileage, rocket.RocketBestMileage);
        Assert.Equal(score + (int)mileage, rocket.RocketBestScore);
        Assert.Equal(8, rocket.RocketRank);
        // The first settlement opens the science page over it, with its tutorial pop-up.
        Assert.True(panel.Pages[1].activeSelf);
        Assert.True(FrameLoop.RunUntil(() => DynamicPanel.Instance.transform.Find("小火箭科技教学弹窗(Clone)") != null, 1f));
    });

    [Fact]
    public void AScienceUpgradeIsBoughtWithTheCoinsAndReachesTheSaveFileOnTheWayBackToTheHub() => GameState.Play(() =>
    {
        WriteRocketSave(d => { d.First = false; d.FirstScience = false; d.RocketTotalCoin = 150; });
        GameManager.Instance.MiniGame = true;
        OpenRocketMenu();

        // The menu's first entry opens the science page; confirm on the first science buys it.
        GameState.Press(KeyCode.Tab);
        FrameLoop.Run(0.5f);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => RocketPanel.Instance.Pages[1].activeSelf, 1f));
        FrameLoop.Step();
        GameState.Press(KeyCode.Return);
        Assert.Equal(40, SaveManager.Instance.CurSave2Data.RocketTotalCoin);
        Assert.Equal(1, SaveManager.Instance.CurSave2Data.RocketScienceLevel[0]);
        Assert.Equal("40", RocketPanel.Instance.ScienceCoin.text);
        Assert.True(RocketPanel.Instance.Btns1[0].activeSelf);
        Assert.True(FrameLoop.RunUntil(() => DynamicPanel.Instance.transform.Find("蓄力教学弹窗(Clone)") != null, 1f));
        // The pop-up takes no key for its first 0.5 s of real time (later on a busy machine).
        FrameLoop.Run(1f);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => !DynamicPanel.Instance.ExistTC, 1f));

        // The rocket's own saves write Save3 only; entering the hub writes Save2, the rocket's data.
        FrameLoop.Run(0.5f);
        GameState.Press(KeyCode.Escape);
        FrameLoop.Run(0.5f);
        ExitToTheHub();
        Save2Data saved = ReadSave();
        Assert.Equal(40, saved.RocketTotalCoin);
        Assert.Equal(1, saved.RocketScienceLevel[0]);
    });

    [Fact]
    public void WithTheChargeBoughtHoldingConfirmInOrbitChargesAndTheReleaseFlies() => GameState.Play(() =>
    {
        WriteRocketSave(d => { d.First = false; d.FirstGameStart = false; d.RocketScienceLevel = new List<int> { 1, 0, 0, 0, 0 }; });
        GameManager.Instance.MiniGame = true;
        OpenRocketMenu();
        Launch();

        // Held past 0.2 s: the charge effect, the aim line and the faster orbit, paid in oxygen (no fuel
        // yet at this level); the release launches at the rocket's speed.
        var rocket = PlayerRocket.Instance;
        Devices.SetKey(KeyCode.Space, true);
        Assert.True(FrameLoop.RunUntil(() => rocket.XuliEffect.activeSelf, 1f));
        Assert.True(rocket.Sp.enabled);
        FrameLoop.Run(0.3f);
        Assert.True(rocket.CurO < rocket.MaxO);
        Assert.Equal(0f, rocket.CurFuel);
        Devices.SetKey(KeyCode.Space, false);
        FrameLoop.Step();
        FrameLoop.Step();
        Assert.False(rocket.Surrounding);
        Assert.False(rocket.XuliEffect.activeSelf);
        Assert.Equal(15f, rocket.Speed);
    });

    [Fact]
    public void TheRankPagePlacesTheBestScoreAmongTheRivals() => GameState.Play(() =>
    {
        WriteRocketSave(d => { d.First = false; d.RocketBestScore = 5000; });
        GameManager.Instance.MiniGame = true;
        OpenRocketMenu();

        GameState.Press(KeyCode.Tab);
        FrameLoop.Run(0.5f);
        GameState.Press(KeyCode.DownArrow);
        FrameLoop.Step();
        GameState.Press(KeyCode.DownArrow);
        FrameLoop.Step();
        GameState.Press(KeyCode.Return);
        var panel = RocketPanel.Instance;
        Assert.True(FrameLoop.RunUntil(() => panel.Pages[3].activeSelf, 1f));
        Assert.False(panel.Pages[0].activeSelf);
        Transform sixth = panel.RankItemParent.GetChild(5);
        Assert.Equal("你", sixth.GetChild(1).GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("5000", sixth.GetChild(2).GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("星云", panel.RankItemParent.GetChild(6).GetChild(1).GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("6", panel.PlayerRank.text);
        // Escape goes back to the menu page.
        FrameLoop.Run(0.5f);
        GameState.Press(KeyCode.Escape);
        Assert.True(FrameLoop.RunUntil(() => panel.Pages[0].activeSelf && !panel.Pages[3].activeSelf, 1f));
    });

    [Fact]
    public void TheHubsRocketBaseStartsTheMiniGameAndItsExitReturnsToTheHub() => GameState.Play(() =>
    {
        GameState.WriteSave(3);
        GameManager.Instance.IntermisiionMake = true;
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != null && Player.CurrentState == Player.StateDic[State.Normal], 15f));
        var firstCamera = Camera.main;
        var rocketBase = IntermissionManager.Instance.FindInteractableObject(23000);
        Assert.Equal(12f, rocketBase.transform.position.x);
        Devices.SetKey(KeyCode.RightArrow, true);
        Assert.True(FrameLoop.RunUntil(() => Player.Instance.transform.position.x > 11.6f, 4f));
        Devices.SetKey(KeyCode.RightArrow, false);
        Assert.True(FrameLoop.RunUntil(() => IntermissionManager.Instance._selectedObjId == 23000, 1f));
        GameState.Press(KeyCode.UpArrow);

        // The rocket scene has its own camera; the menu page shows.
        OpenRocketMenu();
        Assert.NotEqual(firstCamera, Camera.main);
        Assert.Equal(CameraFollowRocket.Instance.gameObject, Camera.main.gameObject);

        // The menu's exit, held until its bar fills, goes back to the hub.
        GameState.Press(KeyCode.Tab);
        FrameLoop.Run(0.5f);
        ExitToTheHub();
        Assert.Equal(firstCamera, Camera.main);
        Assert.False(RocketPanel.Instance.gameObject.activeSelf);
    });

    // The rocket's menu page shown and taking input (GameManagerRocket's start delay over).
    static void OpenRocketMenu()
    {
        Assert.True(FrameLoop.RunUntil(() => GameManagerRocket.Instance != null && GameManagerRocket.Instance.Delay <= 0 && RocketPanel.Instance.Pages[0].activeInHierarchy
            && !LoadingPanel.Instance.gameObject.activeInHierarchy, 15f));
        FrameLoop.Run(0.5f);
    }

    // With the menu open: up to its last entry, the exit, held until its bar fills and the hub shows.
    static void ExitToTheHub()
    {
        GameState.Press(KeyCode.UpArrow);
        Devices.SetKey(KeyCode.Return, true);
        Assert.True(FrameLoop.RunUntil(() => !RocketPanel.Instance.Pages[0].activeInHierarchy, 3f));
        Devices.SetKey(KeyCode.Return, false);
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != null && BattleManager.Instance.IsIntermission, 15f));
    }

    // Confirm held on the menu page until the run starts.
    static void Launch()
    {
        Devices.SetKey(KeyCode.Space, true);
        Assert.True(FrameLoop.RunUntil(() => GameManagerRocket.Instance.Step == 1, 3f));
        Devices.SetKey(KeyCode.Space, false);
        Assert.True(FrameLoop.RunUntil(() => PlayerRocket.Instance != null && PlayerRocket.Instance.Surrounding, 5f));
    }

    // Released in orbit once the rocket heads within 5 degrees of the star that many units above.
    static void ShootAt(float up)
    {
        var rocket = PlayerRocket.Instance;
        Vector3 target = rocket.Star.transform.position + new Vector3(0, up);
        Assert.True(FrameLoop.RunUntil(() => Vector2.Angle(rocket.transform.up, target - rocket.transform.position) < 5f, 8f));
        GameState.Press(KeyCode.Space);
    }

    static bool Landed(float y) => PlayerRocket.Instance.Surrounding && Mathf.Abs(PlayerRocket.Instance.Star.transform.position.y - y) < 0.01f;

    static string Save2Path => Path.Combine(Application.persistentDataPath, "Save2.xml");

    static Save2Data ReadSave() => ((Save2)SerializeTool.Xml2Class(typeof(Save2), Save2Path)).Save2Datas[0];

    // A save in the hub (progress 3) whose slot's rocket data is set by edit.
    static void WriteRocketSave(Action<Save2Data> edit)
    {
        GameState.WriteSave(3);
        var save = (Save2)SerializeTool.Xml2Class(typeof(Save2), Save2Path);
        edit(save.Save2Datas[0]);
        SerializeTool.Class2Xml(typeof(Save2), save, Save2Path);
    }
}
