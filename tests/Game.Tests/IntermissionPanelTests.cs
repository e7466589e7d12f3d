using System;
using System.IO;
using System.Linq;
using Dranelor;
using Spine.Unity;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The hub's furniture and their panels (intermission 2's objects, left of the compass): each opens
// from its object's script, shows its rows, takes its keys and closes back to the free player.
public class IntermissionPanelTests
{
    [Fact]
    public void TheGramophoneRaisesItselfAboveTheFurnitureMaskPlaysTheChosenTrackAndPinsItAsTheHubsMusic() => InHub(null, () =>
    {
        var gramophone = IntermissionManager.Instance.FindInteractableObject(2);
        var rabbit = IntermissionManager.Instance.FindInteractableObject(10);
        Interact(2);
        var panel = MusicAppreciationPanel.Instance;
        Assert.True(FrameLoop.RunUntil(() => panel.m_ShowFinish && !panel.ShowDuration, 2f));
        // The furniture mask has faded in; the gramophone (and its light) is drawn above it, the
        // NPC that hides in big performances is hidden.
        var mask = Object.FindObjectsOfType<SpriteRenderer>().Single(r => r.name == "家具NPC遮罩");
        Assert.True(FrameLoop.RunUntil(() => Math.Abs(mask.color.a - 0.6f) < 0.01f, 1f));
        Assert.All(gramophone.GetComponentsInChildren<Renderer>(true), r => Assert.True(r.sortingOrder > mask.sortingOrder));
        Assert.True(gramophone.transform.Find("灯光").gameObject.activeSelf);
        Assert.False(rabbit.activeSelf);
        // The unlocked tracks first, then the locked one.
        Assert.Equal(new[] { "冰屋", "主界面", "该曲目尚未解锁" }, panel.Btns.Select(b => b.transform.Find("名字父物体/名字1").GetComponent<TransText>().text));
        // The menu's music still plays (its note shown); confirm on the first track plays it, the
        // gramophone spins and stops its patrol.
        Assert.True(panel.Btns[1].transform.Find("音符").gameObject.activeSelf);
        GameState.Press(KeyCode.Return);
        Assert.Equal("BGM_场景曲_冰屋", AudioMgr.Instance.CurBgmName);
        Assert.True(panel.Btns[0].transform.Find("音符").gameObject.activeSelf);
        Assert.False(gramophone.GetComponent<InteractableObject>().m_Patroling);
        // West pins the playing track as the hub's music.
        GameState.Press(KeyCode.JoystickButton2);
        Assert.Equal("BGM_场景曲_冰屋", SaveManager.Instance.CurSave3Data.DefaultBGM);
        GameState.Press(KeyCode.Escape);
        Assert.True(FrameLoop.RunUntil(() => !mask.gameObject.activeSelf && PlayerFree(), 3f));
        Assert.All(gramophone.GetComponentsInChildren<Renderer>(true), r => Assert.Equal(0, r.sortingOrder));
        Assert.True(rabbit.activeSelf);
        // With the panel closed, West leaves the pinned track alone.
        GameState.Press(KeyCode.JoystickButton2);
        Assert.Equal("BGM_场景曲_冰屋", SaveManager.Instance.CurSave3Data.DefaultBGM);
    });

    [Fact]
    public void TheAchievementWallShowsTheClearedTasksCellAndWithCgItsNoHitChallengeOpensTheComic() => InHub(d =>
    {
        SetTask(d, 1, 1);
        SetTask(d, 101, 2);
    }, () =>
    {
        GameManager.Instance.HaveCG = true;
        Interact(1);
        var wall = AchievementWallPanel.Instance;
        Assert.True(FrameLoop.RunUntil(() => wall.m_ShowFinish, 3f));
        Assert.True(FrameLoop.RunUntil(() => wall.Text.text == "这面墙记着你走过的路。", 2f), wall.Text.text);
        // Task 1's cell at its highest level (its challenge cleared unhit); the others hidden.
        Assert.Equal(3, wall.Datas[0][0].m_Level);
        Assert.Equal("无伤挑战", wall.Datas[0][0].GetComponent<SkeletonAnimation>().AnimationName);
        Assert.False(wall.Datas[0][1].gameObject.activeSelf);
        // North on it opens its CG, which closes itself after its page.
        GameState.Press(KeyCode.JoystickButton3);
        Assert.True(MangaPanel.Instance.gameObject.activeSelf && MangaPanel.Instance.CGMode);
        Assert.Contains(18001, SaveManager.Instance.CurSave3Data.OldCGId);
        Assert.True(FrameLoop.RunUntil(() => !MangaPanel.Instance.gameObject.activeSelf && !wall.ExistCG, 6f));
        GameState.Press(KeyCode.Escape);
        Assert.True(FrameLoop.RunUntil(() => !wall.gameObject.activeSelf && PlayerFree(), 3f));
    });

    [Fact]
    public void TheGalleryListsCardsRolesTheFiguresPlayCountedAndTheBossesClearMarks() => InHub(d => SetTask(d, 1, 1), () =>
    {
        Interact(5);
        var panel = TuJianTongJiPanel.Instance;
        Assert.True(FrameLoop.RunUntil(() => panel.gameObject.activeSelf && !panel.ShowDuration, 2f));
        // Spell cards, then props on the next page: the first, owned card selected, its name shown.
        Assert.True(panel.PropsParent.GetChild(0).Find("已解锁").gameObject.activeSelf);
        Assert.Equal("符卡名疾风", panel.PropName.sprite.name);
        GameState.Press(KeyCode.E);
        FrameLoop.Run(0.1f);
        Assert.Equal("铃仙小头像", panel.RolesParent.GetChild(0).GetComponent<RoleItem>().Portrait.sprite.name);
        Assert.Equal("小黑小头像", panel.RolesParent.GetChild(1).GetComponent<RoleItem>().Portrait.sprite.name);
        Assert.False(panel.RolesParent.GetChild(2).gameObject.activeSelf);
        GameState.Press(KeyCode.E);
        FrameLoop.Run(0.1f);
        // The slot's figures, counted by play in the levels (the hub counts none).
        Assert.Equal("3", panel.TongJi.JumpTimes.text);
        Assert.Equal("2", panel.TongJi.Death.text);
        GameState.Press(KeyCode.E);
        FrameLoop.Run(0.1f);
        var boss = panel.BossParent.GetChild(0).GetComponent<BossItem>();
        Assert.Equal("鸡鸡帽图标", boss.Main.sprite.name);
        Assert.Equal("图鉴小横杠", boss.Challenge.sprite.name);
        Assert.False(panel.BossParent.GetChild(1).gameObject.activeSelf);
        FrameLoop.Run(0.4f);
        GameState.Press(KeyCode.Escape);
        Assert.True(FrameLoop.RunUntil(() => !panel.gameObject.activeSelf && PlayerFree(), 3f));
    }, new StatisticsMgr { JumpTimes = 3, Deaths = 2 });

    [Fact]
    public void TheNewsRabbitPatrolsStandsAndItsPaperPagesLeftAndRight() => InHub(null, () =>
    {
        var rabbit = IntermissionManager.Instance.FindInteractableObject(10);
        var spine = rabbit.GetComponentInChildren<SkeletonAnimation>();
        Assert.True(FrameLoop.RunUntil(() => spine.AnimationName == "走", 3f));
        float from = rabbit.transform.position.x;
        Assert.True(FrameLoop.RunUntil(() => spine.AnimationName == "待机", 3f));
        Assert.Contains(rabbit.transform.position.x, new[] { -28f, -26.6f });
        Assert.NotEqual(from, rabbit.transform.position.x);
        Interact(10);
        var news = NewsPanel.Instance;
        Assert.True(FrameLoop.RunUntil(() => news.gameObject.activeSelf && !news.ShowDuration, 2f));
        // Three pages (the paper's animator clips): three dots, the first one selected.
        Assert.Equal(new[] { true, true, true, false, false }, Dots(news).Select(d => d.gameObject.activeSelf));
        Assert.Equal("小圆点选中", Dots(news)[0].sprite.name);
        GameState.Press(KeyCode.RightArrow);
        FrameLoop.Run(0.1f);
        Assert.Equal("小圆点选中", Dots(news)[1].sprite.name);
        Assert.Equal("小圆点常态", Dots(news)[0].sprite.name);
        // The paper's animator turns to the page of the dot.
        Assert.Equal("第二版", news.GetComponentInChildren<Animator>().GetCurrentAnimatorClipInfo(0)[0].clip.name);
        // Its close button (top left) takes a click.
        Devices.MousePosition = new Vector3(110, 990, 0);
        GameState.Press(KeyCode.Mouse0);
        Assert.True(FrameLoop.RunUntil(() => !news.gameObject.activeSelf && PlayerFree(), 2f));
    });

    [Fact]
    public void GiftsMailAndTheChestShowTheirAwardFramesOneByOneWithTimeStoppedAndFillTheKnapsack() => InHub(null, () =>
    {
        var dynamic = DynamicPanel.Instance;
        Interact(18002);
        Assert.True(FrameLoop.RunUntil(() => dynamic.AwardPanel.activeSelf && dynamic.ItemNameImage.sprite?.name == "道具名雪球", 1f));
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain(18002, Player.Data.Knapsack);
        // Any key after the frame's opening closes it; then the next one.
        FrameLoop.Run(0.6f);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => dynamic.AwardPanel.activeSelf && dynamic.ItemNameImage.sprite?.name == "道具名冰糖", 1f));
        FrameLoop.Run(0.6f);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => !dynamic.AwardPanel.activeSelf && Time.timeScale == 1 && PlayerFree(), 2f));
        // The mailbox re-grants intermission 1's award.
        Interact(18003);
        Assert.True(FrameLoop.RunUntil(() => dynamic.AwardPanel.activeSelf && dynamic.ItemNameImage.sprite?.name == "道具名手套", 1f));
        FrameLoop.Run(0.6f);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => !dynamic.AwardPanel.activeSelf && PlayerFree(), 2f));
        // The chest hands its item over as the gift does and opens its panel; a click closes it.
        Interact(18004);
        Assert.True(FrameLoop.RunUntil(() => dynamic.AwardPanel.activeSelf && dynamic.ItemNameImage.sprite?.name == "道具名围巾", 1f));
        FrameLoop.Run(0.6f);
        GameState.Press(KeyCode.Return);
        Assert.True(FrameLoop.RunUntil(() => AwardPanel.Instance.gameObject.activeSelf && !AwardPanel.Instance.ShowDuration, 2f));
        GameState.Press(KeyCode.Mouse0);
        Assert.True(FrameLoop.RunUntil(() => !AwardPanel.Instance.gameObject.activeSelf && PlayerFree(), 2f));
        // Again: only its panel, the item not given twice.
        Interact(18004);
        Assert.True(FrameLoop.RunUntil(() => AwardPanel.Instance.gameObject.activeSelf && !AwardPanel.Instance.ShowDuration, 1f));
        GameState.Press(KeyCode.Mouse0);
        Assert.True(FrameLoop.RunUntil(() => !AwardPanel.Instance.gameObject.activeSelf && PlayerFree(), 2f));
        Assert.Single(Player.Data.Knapsack, 18003);
        Assert.True(new[] { 18001, 18002, 18003, 18004 }.All(Player.Data.Knapsack.Contains));
        Assert.True(new[] { 18001, 18002, 18003, 18004 }.All(Player.Data.ContainPropOrSpellCard));
    });

    static UnityEngine.UI.Image[] Dots(NewsPanel news) => news.PointParent.GetComponentsInChildren<UnityEngine.UI.Image>(true);

    internal static bool PlayerFree() => !Player.InTheInteraction && Player.CurrentState == Player.StateDic[State.Normal];

    internal static void SetTask(Save1Data save, int id, int state)
    {
        int index = save.m_TaskStates.FindIndex(k => k.TaskId == id);
        save.m_TaskStates[index] = new Save1Data.KV(id, state, 0);
    }

    // A slot in the hub of intermission 2 (task 1 played to its end), its task states edited, and
    // continued from the menu: the hub, its objects made.
    internal static void InHub(Action<Save1Data> edit, Action play, StatisticsMgr statistics = null) => GameState.Play(() =>
    {
        // The hub's manager lives for the process: a panel an earlier test left open no longer blocks.
        IntermissionManager.Instance.PanelShow = false;
        GameState.WriteSave(3);
        var save = new Save1Data { Progress = 3, CurrentIntermission = 2, Data = Object.Instantiate(GameManager.Instance.InitData) };
        _ = save.TaskStateDic;
        edit?.Invoke(save);
        SerializeTool.Class2Xml(typeof(Save1), new Save1 { Save1Datas = { save } }, Path.Combine(Application.persistentDataPath, "Save1.xml"));
        if (statistics != null)
            SerializeTool.Class2Xml(typeof(Save2), new Save2 { CurIndex = 0, Save2Datas = { new Save2Data { Index = 0, StatisticsMgr = statistics } } }, Path.Combine(Application.persistentDataPath, "Save2.xml"));
        GameState.OpenMenu();
        GameState.Press(KeyCode.Return);
        int count = BaseSingleTon<ConfigManager>.Instance.cfgIntermission[2].defaultInteractableObjectIdList.Count;
        Assert.True(FrameLoop.RunUntil(() => Player.Instance != null && Player.CurrentState == Player.StateDic[State.Normal]
            && IntermissionManager.Instance._interactableObjectDict.Count == count && IntermissionManager.Instance._interactableObjectDict.Values.All(o => o.InitFinish), 10f));
        play();
    });

    // The player put in front of the object, which it then selects, and the interact key.
    internal static void Interact(int id)
    {
        float x = IntermissionManager.Instance.FindInteractableObject(id).transform.position.x;
        Player.Instance.transform.position = new Vector3(x, Player.Instance.transform.position.y, 0);
        Assert.True(FrameLoop.RunUntil(() => IntermissionManager.Instance._selectedObjId == id, 1f));
        GameState.Press(KeyCode.UpArrow);
    }
}
