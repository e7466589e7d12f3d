// The objects of the rocket mini-game's scene (level 5555's scene 小火箭), as the scene would hold them:
// the first scene (FirstScene) makes them when the engine loads that scene (scenes are not written).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

public static class RocketScene
{
    /// <summary>The scene's address (CfgScene 10112, level 5555's sceneId).</summary>
    public const string Path = "Assets/AddressableAssets/Scene/小火箭.unity";

    /// <summary>
    /// Its camera (CameraFollowRocket with the borders that end a run and the backgrounds), the game's
    /// music (BGMManager) and GameManagerRocket with its config, the best-mileage line, the black mask,
    /// the rocket waiting on its base and the prefabs of the rocket and the first star. Each is made
    /// inactive, given its fields, then woken (Awake reads them), the camera first.
    /// </summary>
    public static void Create()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.SetActive(false);
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 12;
        camera.AddComponent<CameraShake>();
        var follow = camera.AddComponent<CameraFollowRocket>();
        // A run ends when the rocket leaves the view: below it or past its sides.
        follow.Borader1 = Border(camera, "下边界", new Vector2(0, -13.5f), new Vector2(60, 1));
        follow.BorderL = Border(camera, "左边界", new Vector2(-22.5f, 0), new Vector2(1, 40));
        follow.BorderR = Border(camera, "右边界", new Vector2(22.5f, 0), new Vector2(1, 40));
        follow.NormalBg = Sprite(camera, "普通背景");
        follow.RewardBg = Sprite(camera, "奖励背景");
        follow.RewardBg1 = Sprite(camera, "奖励背景1");
        follow.RewardBg1.SetActive(false);
        follow.Offset = follow.Offset1 = new Vector3(0, 5, 0);
        follow.FollowSmooth = 0.2f;
        follow.InitPos = follow.InitPos1 = new Vector3(0, 0, -10);

        var music = new GameObject("BGMManager");
        music.SetActive(false);
        var bgm = music.AddComponent<BGMManager>();
        bgm.Bg = Music(music, "背景", "背景循环", true);
        bgm.Normal = Music(music, "普通", "普通循环", true);
        bgm.Reward = Music(music, "奖励", "奖励循环", false);
        bgm.Anim = music.AddComponent<Animator>();
        bgm.BgVolume = bgm.NormalVolume = bgm.RewardVolume = 1;
        bgm.MoveSpeed = 10;
        bgm.CreatePosition = new Vector3(-5000, 30, 0);
        bgm.MinY = 10;
        bgm.Points = new List<Vector3> { new Vector3(-5003, 0, 0), new Vector3(-5000, 0, 0), new Vector3(-4997, 0, 0) };
        bgm.Datas = new List<BGMManager.Data>();

        var game = new GameObject("GameManagerRocket");
        game.SetActive(false);
        var manager = game.AddComponent<GameManagerRocket>();
        manager.Config = Config();
        manager.Line = new GameObject("分数线").transform;
        manager.Line.SetParent(game.transform, false);
        manager.Mask = Sprite(game, "遮罩").GetComponent<SpriteRenderer>();
        manager.Mask.gameObject.SetActive(false);
        manager.FakerPlayer = Sprite(game, "假的主角");
        manager.FakerPlayer.transform.position = new Vector3(0, -8, 0);
        manager.PlayerPrefab = Prefab("Assets/AddressableAssets/Mix/Prefab/Rocket/小火箭.prefab");
        manager.FirstStar = Resources.Load<GameObject>("预制体/普通星球");

        // TimeManager's Update keeps TimeManager.DeltaTime, which the rocket panel's cooldowns read
        // (reached by the MiniGame shortcut before anything has asked for its timer).
        _ = TimeManager.Instance;
        camera.SetActive(true);
        music.SetActive(true);
        game.SetActive(true);
    }

    /// <summary>
    /// The tuning asset (小火箭数据): a plain run climbs from star to star at speed 15, spending 2 oxygen a
    /// unit flown out of 100; landings score by the mileage (Tables4) and the run's coins are its whole
    /// light-years plus a bonus by mileage (Tables5). Black holes and wormholes start too high to come.
    /// </summary>
    static RocketConfig Config()
    {
        var c = ScriptableObject.CreateInstance<RocketConfig>();
        c.XuliSpeedRate = 2; c.XuliCostN2 = 20; c.XuliCostO2 = 10;
        c.InitN2Max = 100; c.ScienceN2Max = 150; c.InitO2Max = 100; c.ScienceO2Max = 150;
        c.TurnSpeed1 = 60; c.TurnSpeed2 = 120; c.TrunCostN2Speed = 10; c.TrunCostO2Speed = 5;
        c.SpeedUpRate = 1.5f; c.SpeedDownRate = 0.6f; c.TrunSpeedCostN2Speed = 10; c.TrunSpeedCostO2Speed = 5; c.TrunSpeedCostMinusRate = 0.3f;
        c.BlackJumpDistanceRange = c.WormholeJumpDistanceRange = new Vector2(50, 100);
        c.WormholeDuration = 10; c.WormholeCount = 5; c.WormholeInterval = 1; c.Offset = 1;
        c.StartJumpDistanceRange1 = new Vector2(30, 50); c.StartJumpDistanceRange2 = new Vector2(60, 80);
        c.ViewMoveSpeed = 10; c.ViewBackSpeed = 20; c.ViewDistance1 = 5; c.ViewDistance2 = 10; c.AimLineLength1 = 5; c.AimLineLength2 = 10;
        c.ScoutMoveSpeed = 10; c.ScoutCount1 = 1; c.ScoutCount2 = 2; c.ScoutDistance1 = 20; c.ScoutDistance2 = 40;
        // One landing sound a combo level (0-10); none has a clip here.
        c.AddSocreClips = new List<EnumAudioClip>(new EnumAudioClip[11]);
        c.Speed = 15;
        c.Noraml = Art<Sprite>("小火箭");
        c.Reward = Art<Sprite>("小火箭奖励");
        c.StartInterval = 0.3f; c.MinInterval = 0.1f; c.IntervalDownSpeed = 0.1f;
        c.Plane = Prefab("Assets/AddressableAssets/Mix/Prefab/Rocket/侦察机.prefab");
        c.AddSocre = Prefab("Assets/AddressableAssets/Mix/UI/Rocket/加分.prefab");
        c.WormholeGroupId = c.BlackGroupId = 23000;
        c.OCost = 0.5f;
        c.IntervalWormholeBlack = 100; c.MinYWormholeBlack = 1000000; c.WormholeBlackBaseRate = 0.05f;
        c.DistanceRate = 0.001f; c.MaxWormholeBlackRate = 0.3f; c.WormholeRate = 0.5f;
        c.Tables4 = new List<RocketConfig.Table4>
        {
            new RocketConfig.Table4 { Mileage = 0, StarScore = 10 },
            new RocketConfig.Table4 { Mileage = 100, StarScore = 20 },
            new RocketConfig.Table4 { Mileage = 300, StarScore = 40 },
        };
        c.Tables5 = new List<RocketConfig.Table5>
        {
            new RocketConfig.Table5 { Mileage = 0, ExtraCoin = 0 },
            new RocketConfig.Table5 { Mileage = 50, ExtraCoin = 10 },
            new RocketConfig.Table5 { Mileage = 100, ExtraCoin = 30 },
            new RocketConfig.Table5 { Mileage = 300, ExtraCoin = 80 },
        };
        return c;
    }

    static Collider2D Border(GameObject parent, string name, Vector2 position, Vector2 size)
    {
        var go = new GameObject(name) { tag = "Border" };
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = position;
        // A unit box scaled to the size.
        go.transform.localScale = new Vector3(size.x, size.y, 1);
        var box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        return box;
    }

    static GameObject Sprite(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.AddComponent<SpriteRenderer>().sprite = Art<Sprite>(name);
        return go;
    }

    static AudioSource Music(GameObject parent, string name, string clip, bool play)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        var source = go.AddComponent<AudioSource>();
        source.clip = Addressables.LoadAssetAsync<AudioClip>("Assets/AddressableAssets/Audio/Rocket/" + clip + ".ogg").WaitForCompletion();
        source.loop = true;
        source.playOnAwake = play;
        return source;
    }

    static T Art<T>(string name) where T : Object => Addressables.LoadAssetAsync<T>("Assets/AddressableAssets/Art/Rocket/" + name + ".png").WaitForCompletion();

    static GameObject Prefab(string address) => Addressables.LoadAssetAsync<GameObject>(address).WaitForCompletion();
}
