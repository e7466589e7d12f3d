// The objects of the game's first scene, as the scene would hold them (the start and the boot test
// make them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AddressableAssets;

public static class FirstScene
{
    /// <summary>
    /// GameManager with AutoStart on, and the objects the code finds rather than creates. Scenes are
    /// not written (loading one gives an empty scene), so the objects every scene of the game holds
    /// (the cameras and the managers placed in scenes) are made once here and kept across loads.
    /// </summary>
    public static void Create(IEnumerable<string> sceneSettings = null)
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // MainMenuPanel plays the menu's "盖子…" states on it.
        camera.AddComponent<Animator>();
        // The levels' camera: the player's Free hands it back to following.
        camera.AddComponent<CameraFollow>();
        var uiCamera = new GameObject("UICamera");
        uiCamera.AddComponent<Camera>();
        // AudioMgr's Awake registers the music event the menu raises; AchievementMgr is reached by no
        // code, so it runs only when placed; SettingMgr sets its Instance in Awake.
        var audio = new GameObject("AudioMgr");
        audio.AddComponent<AudioMgr>();
        var achievements = new GameObject("AchievementMgr");
        achievements.AddComponent<AchievementMgr>();
        // The arena walls a level's performance raises (event 创建临时空气墙) and the hit flash are
        // SettingMgr's prefabs.
        var settings = new GameObject("SettingMgr").AddComponent<SettingMgr>();
        settings.AirWallPrefabs = Addressables.LoadAssetAsync<GameObject>("Assets/AddressableAssets/Mix/Prefab/空气墙.prefab").WaitForCompletion();
        settings.HitShanBai = Addressables.LoadAssetAsync<GameObject>("Assets/AddressableAssets/Mix/Prefab/受伤闪白.prefab").WaitForCompletion();
        // Its aux-item table (AuxItemCfg, SettingMgr.AuxItemDic), read by the player's event AuxItem_P:
        // the moon, a special item made at the player's spot of that name.
        settings.AuxItemCfg = ScriptableObject.CreateInstance<AuxItemCfg>();
        settings.AuxItemCfg.Items = new List<AuxItemData> { new AuxItemData { Type = AuxItemId.月亮,
            Prefab = Addressables.LoadAssetAsync<GameObject>("Assets/AddressableAssets/Mix/Prefab/Aux/月亮.prefab").WaitForCompletion() } };
        // Every level's conveyor manager: the player's ground speed adds its belt speed, and leaving a
        // level stops its belts.
        var conveyors = new GameObject("ConveyorManager");
        // Its accelerations (placeholders a designer tunes): a change of speed at 3 a second, a
        // stop at 10 (an event's own acceleration, its third argument, overrides the first).
        var conveyorManager = conveyors.AddComponent<ConveyorManager>();
        conveyorManager.DefaultAcce = 3;
        conveyorManager.StopAcce = 10;
        foreach (GameObject kept in new[] { camera, uiCamera, audio, achievements, conveyors })
            UnityEngine.Object.DontDestroyOnLoad(kept);
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        game.AutoStart = true;
        // Help mode's further steps (CapLevel2, CapLevel3): deaths in a battle after it is open that
        // offer its stronger levels (placeholders a designer tunes; 0 would offer them at once).
        game.CapLevel2 = 6;
        game.CapLevel3 = 9;
        // The flash a hit shows (GameManager.ShanBai) is SettingMgr's prefab made under the main
        // camera: its first child, which a hit and a death show.
        game.ShanBai = UnityEngine.Object.Instantiate(settings.HitShanBai, camera.transform);
        // The chase's manager (event 开始追逐战 makes it): its heat-sink settings, goods and fire support.
        game.ZZZMgrPrefab = Addressables.LoadAssetAsync<GameObject>("Assets/AddressableAssets/Mix/Prefab/ZZZ/ZZZMgr.prefab").WaitForCompletion();
        // A new game's player data (NewGame copies it into the save): HP, energy, power level 1, two
        // spell-card and two prop slots (-1 empty). It owns spell cards 1 and 2 and prop 100 (its
        // knapsack, which the loadout lists) and has them all equipped: card 2 in the Q slot, card 1
        // in the E slot, prop 100 in the first prop slot (items owned but not equipped at the start
        // would be handed out again as new items at task 1's end).
        PlayerData data = game.InitData = ScriptableObject.CreateInstance<PlayerData>();
        data.MaxHPMain = data.MaxHPHero = 9;
        data.InitialHPMain = data.InitialHPHero = 3;
        data.MaxEnergyMain = data.MaxEnergyHero = 100;
        data.EnergyRecoverSpeedMain = data.EnergyRecoverSpeedHero = 20;
        data.InitialLevelMain = data.InitialLevelHero = 1;
        data.InitialPropsAndSpellCardsMain = new List<int> { 1, 2, 100 };
        data.InitialPropsAndSpellCardsHero = new List<int> { 1, 2, 100 };
        data.m_Knapsack = new List<int> { 1, 2, 100 };
        foreach (var slots in new[] { data.CurEquipSpellCardsMain, data.CurEquipPropsMain, data.CurEquipSpellCardsHero, data.CurEquipPropsHero })
            slots.AddRange(new[] { new Prop(-1, 0), new Prop(-1, 0) });
        foreach (var cards in new[] { data.CurEquipSpellCardsMain, data.CurEquipSpellCardsHero })
        {
            cards[0] = new Prop(2, 0);
            cards[1] = new Prop(1, 0);
        }
        data.CurEquipPropsMain[0] = new Prop(100, 0);
        data.CurEquipPropsHero[0] = new Prop(100, 0);
        foreach (string setting in sceneSettings ?? new string[0])
            Set(game, setting);
        // The rocket mini-game's scene (level 5555) holds its own camera and objects (RocketScene);
        // while it is loaded this scene's camera stands aside.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
        {
            bool rocket = scene.path == RocketScene.Path;
            camera.SetActive(!rocket);
            if (rocket) RocketScene.Create();
        };
    }

    /// <summary>
    /// "NAME=VALUE": the GameManager field (or property) of that name, as the scene's inspector
    /// sets it: a bool, number, text, enum name or a comma-separated list of numbers.
    /// </summary>
    static void Set(GameManager game, string setting)
    {
        int eq = setting.IndexOf('=');
        string name = setting.Substring(0, eq), text = setting.Substring(eq + 1);
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        FieldInfo field = typeof(GameManager).GetField(name, flags);
        PropertyInfo property = field == null ? typeof(GameManager).GetProperty(name, flags) : null;
        Type type = field?.FieldType ?? property?.PropertyType ?? throw new ArgumentException("GameManager has no field " + name);
        object value = type == typeof(List<int>) ? text.Split(',').Select(n => int.Parse(n, CultureInfo.InvariantCulture)).ToList()
            : type.IsEnum ? Enum.Parse(type, text)
            : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        if (field != null) field.SetValue(game, value);
        else property.SetValue(game, value);
    }
}
