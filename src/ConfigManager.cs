/*
 * Holds one instance of each config table, created and loaded on the first read of its property
 * and cached by table type. Every property goes through Table, which returns the cached instance
 * or else constructs one, runs its Load and only then stores it. A table that loads another table
 * from its own Load gets that table loaded first, since nothing is stored until Load returns.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 配置表管理. Each table is loaded from Assets/AddressableAssets/Config/CfgXxx.txt the first time
/// its cfgXxx member is read, so a run needs only the table files it touches. A table whose file is
/// missing throws on every read, naming the file, and is tried again on the next read.
/// </summary>
public class ConfigManager : BaseSingleTon<ConfigManager>
{
    /// <summary>
    /// One entry per table type. Entries are never removed, so a loaded table stays for the life of
    /// the singleton.
    /// </summary>
    private readonly Dictionary<Type, object> _tables = new Dictionary<Type, object>();

    /// <summary>
    /// If load throws, the Add is never reached: nothing is cached, and the next read constructs
    /// and loads again.
    /// </summary>
    private T Table<T>(Action<T> load) where T : new()
    {
        if (_tables.TryGetValue(typeof(T), out var table))
        {
            return (T)table;
        }
        // T needs a parameterless constructor. The new instance holds no rows until load fills it.
        T loaded = new T();
        load(loaded);
        // Add runs only after a finished load, so the dictionary never holds a half-filled table.
        _tables.Add(typeof(T), loaded);
        return loaded;
    }

    /// <summary>
    /// Each property is a lookup, not a field. Reading it twice returns the same instance, and only
    /// the first read pays for parsing the file.
    /// </summary>
    public CfgAchievement cfgAchievement => Table<CfgAchievement>(t => t.Load());
    public CfgAttackType cfgAttackType => Table<CfgAttackType>(t => t.Load());
    public CfgAudioClip cfgAudioClip => Table<CfgAudioClip>(t => t.Load());
    public CfgBigGroup cfgBigGroup => Table<CfgBigGroup>(t => t.Load());
    public CfgBoss cfgBoss => Table<CfgBoss>(t => t.Load());
    public CfgBuff cfgBuff => Table<CfgBuff>(t => t.Load());
    public CfgBuffEffectType cfgBuffEffectType => Table<CfgBuffEffectType>(t => t.Load());
    public CfgBullet cfgBullet => Table<CfgBullet>(t => t.Load());
    public CfgBulletCondition cfgBulletCondition => Table<CfgBulletCondition>(t => t.Load());
    public CfgCameraShake cfgCameraShake => Table<CfgCameraShake>(t => t.Load());
    public CfgComic cfgComic => Table<CfgComic>(t => t.Load());
    public CfgComicColor cfgComicColor => Table<CfgComicColor>(t => t.Load());
    public CfgCommunication cfgCommunication => Table<CfgCommunication>(t => t.Load());
    public CfgDialogue cfgDialogue => Table<CfgDialogue>(t => t.Load());
    public CfgDialogueBubble cfgDialogueBubble => Table<CfgDialogueBubble>(t => t.Load());
    public CfgDialogueConfig cfgDialogueConfig => Table<CfgDialogueConfig>(t => t.Load());
    public CfgEffect cfgEffect => Table<CfgEffect>(t => t.Load());
    public CfgEmitter cfgEmitter => Table<CfgEmitter>(t => t.Load());
    public CfgEvents cfgEvents => Table<CfgEvents>(t => t.Load());
    public CfgFont cfgFont => Table<CfgFont>(t => t.Load());
    public CfgInteractPatch cfgInteractPatch => Table<CfgInteractPatch>(t => t.Load());
    public CfgInteractableObject cfgInteractableObject => Table<CfgInteractableObject>(t => t.Load());
    public CfgIntermission cfgIntermission => Table<CfgIntermission>(t => t.Load());
    public CfgKeyRef cfgKeyRef => Table<CfgKeyRef>(t => t.Load());
    /// <summary>
    /// ChangeScenePrucedure indexes this table by level id on every level change, so a missing
    /// level throws there.
    /// </summary>
    public CfgLevel cfgLevel => Table<CfgLevel>(t => t.Load());
    public CfgMusicAppreciate cfgMusicAppreciate => Table<CfgMusicAppreciate>(t => t.Load());
    public CfgPerformances cfgPerformances => Table<CfgPerformances>(t => t.Load());
    public CfgPatrol cfgPatrol => Table<CfgPatrol>(t => t.Load());
    public CfgPrefab cfgPrefab => Table<CfgPrefab>(t => t.Load());
    public CfgProperty cfgProperty => Table<CfgProperty>(t => t.Load());
    public CfgProps cfgProps => Table<CfgProps>(t => t.Load());
    public CfgRecall cfgRecall => Table<CfgRecall>(t => t.Load());
    public CfgRecallGroup cfgRecallGroup => Table<CfgRecallGroup>(t => t.Load());
    public CfgReward cfgReward => Table<CfgReward>(t => t.Load());
    public CfgRocketComboSetting cfgRocketComboSetting => Table<CfgRocketComboSetting>(t => t.Load());
    public CfgRole cfgRole => Table<CfgRole>(t => t.Load());
    public CfgScene cfgScene => Table<CfgScene>(t => t.Load());
    /// <summary>
    /// Backed by CfgShakeData.Load, which keeps the first row for each id and skips rows with fewer
    /// than five cells.
    /// </summary>
    public CfgShakeData cfgShakeData => Table<CfgShakeData>(t => t.Load());
    public CfgSmallGroup cfgSmallGroup => Table<CfgSmallGroup>(t => t.Load());
    public CfgSpellCard cfgSpellCard => Table<CfgSpellCard>(t => t.Load());
    public CfgSprite cfgSprite => Table<CfgSprite>(t => t.Load());
    public CfgStep cfgStep => Table<CfgStep>(t => t.Load());
    public CfgTCBattle cfgTCBattle => Table<CfgTCBattle>(t => t.Load());
    public CfgTargetId cfgTargetId => Table<CfgTargetId>(t => t.Load());
    public CfgTask cfgTask => Table<CfgTask>(t => t.Load());
    /// <summary>
    /// Each row holds three strings, and callers pick one by language index.
    /// </summary>
    public CfgText cfgText => Table<CfgText>(t => t.Load());
    public CfgZZZEvents cfgZZZEvents => Table<CfgZZZEvents>(t => t.Load());

    // 各关卡按 preloadGroupId 预加载的资源
    public CfgBulletPreload cfgBulletPreload => Table<CfgBulletPreload>(t => t.Load());
    /// <summary>
    /// ChangeScenePrucedure.Preload reads these tables by group id. A group missing from one table
    /// skips only that kind of asset.
    /// </summary>
    public CfgEffectPreload cfgEffectPreload => Table<CfgEffectPreload>(t => t.Load());
    public CfgFontPreload cfgFontPreload => Table<CfgFontPreload>(t => t.Load());
    public CfgPrefabPreload cfgPrefabPreload => Table<CfgPrefabPreload>(t => t.Load());
    public CfgProFontPreload cfgProFontPreload => Table<CfgProFontPreload>(t => t.Load());
    public CfgSoundEffectPreload cfgSoundEffectPreload => Table<CfgSoundEffectPreload>(t => t.Load());
    public CfgSpritePreload cfgSpritePreload => Table<CfgSpritePreload>(t => t.Load());
}
