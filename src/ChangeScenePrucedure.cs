/*
 * Runs one level change behind the loading panel. OnEnter resolves the scene path, target
 * procedure and level id, then starts ChangeScene, which steps through its awaits in a fixed
 * order. m_Version is shared by OnEnter, OnExit and ChangeScene: each run keeps the version it
 * started with and checks it after each wait. A newer OnEnter or an OnExit therefore stops an
 * older run at its next check.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 切换关卡流程。参数为关卡配置RowCfgLevel，或{场景路径, 目标流程类型, 关卡id}。
/// 显示Loading（LoadingPanel.Type），进入动画结束后清理旧关卡、加载场景、按preloadGroupId预加载、生成Boss、预加载关卡漫画，
/// 然后初始化BattleManager，关闭Loading，再进入关卡对应的流程：-2主界面，-1幕间，5555小游戏，其它为普通关卡；
/// 进入流程时依次播放关卡的漫画（comicIdList）
/// </summary>
public class ChangeScenePrucedure : BaseGamePrucedure
{
    /// <summary>
    /// 每次切换一个版本号，切换途中再次切换或离开时旧的切换不再继续
    /// </summary>
    private int m_Version;

    public override void OnEnter(params object[] args)
    {
        base.OnEnter(args);
        // With a level row, the procedure comes from GetPrucedure(row.id). Otherwise args must be
        // scene path, procedure Type and level id, in that order, or the casts throw.
        if (args[0] is RowCfgLevel row)
        {
            ChangeScene(++m_Version, DataMgr.AssetPathDic[row.sceneId], GetPrucedure(row.id), row.id);
        }
        else
        {
            ChangeScene(++m_Version, (string)args[0], (Type)args[1], (int)args[2]);
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        // Bumping the version makes a ChangeScene that is still waiting return at its next check.
        m_Version++;
    }

    private static Type GetPrucedure(int levelId)
    {
        switch (levelId)
        {
            case -2:
                return typeof(MainPanelScenePrucedure);
            case -1:
                return typeof(IntermissionPrucedure);
            case 5555:
                return typeof(MiniGameScenePrucedure);
            default:
                return typeof(CommonScenePrucedure);
        }
    }

    private async void ChangeScene(int version, string scenePath, Type prucedure, int levelId)
    {
        var loadingPanel = LoadingPanel.Instance;
        // The panel type's settings are read once here, so EnterAnimTime, ExtraAwait and
        // ChangeSceneDelay2 stay fixed for this run.
        var typeCfg = loadingPanel.TypeData[loadingPanel.Type];
        loadingPanel.Show();
        // 进入动画结束（Loading遮住画面）后才开始后续逻辑
        await Task.Delay((int)(typeCfg.EnterAnimTime * 1000));
        if (version != m_Version)
        {
            return;
        }

        // 清理旧关卡：延时任务、对象池、临时资源，旧场景随新场景加载卸载
        BaseMonoSingleTon<GameManager>.Instance.ClearDelay();
        BaseSingleTon<ObjectPoolManager>.Instance.OnClear();
        BaseSingleTon<AssetManager>.Instance.OnClear();
        await BaseSingleTon<SceneManager>.Instance.LoadSceneAsync(scenePath);
        if (version != m_Version)
        {
            return;
        }

        // levelId must exist in the level table. The indexer throws otherwise, and because this
        // method is async void the exception does not reach OnEnter.
        var levelCfg = BaseSingleTon<ConfigManager>.Instance.cfgLevel[levelId];
        Preload(levelCfg.preloadGroupId);
        SpawnBoss(levelCfg);
        if (typeCfg.ExtraAwait)
        {
            // Random.Range with int arguments excludes the upper bound, so the extra wait is 500
            // to 1499 ms.
            await Task.Delay(UnityEngine.Random.Range(500, 1500));
            if (version != m_Version)
            {
                return;
            }
        }

        // 关卡的漫画在Loading遮住画面时预加载
        foreach (var comicId in levelCfg.comicIdList)
        {
            // Comics are cached one at a time in list order. The version is checked only once all
            // of them are done.
            await MangaPanel.Instance.Cache(comicId);
        }
        if (version != m_Version)
        {
            return;
        }

        // The second argument tells BattleManager whether the target is the intermission
        // procedure.
        BaseSingleTon<BattleManager>.Instance.OnInit(levelId, prucedure == typeof(IntermissionPrucedure));
        loadingPanel.Hide();
        // 关闭Loading后等待ChangeSceneDelay2秒再进入关卡流程
        await Task.Delay((int)(typeCfg.ChangeSceneDelay2 * 1000));
        if (version != m_Version)
        {
            return;
        }
        // The procedure switches only after the panel is hidden and the second delay has passed.
        // The comics start right after that switch.
        BaseSingleTon<FsmManager>.Instance.GetFsm<GamePrucedureController>(FsmDef.GamePrucedure).ChangeState(prucedure, false);
        PlayComics(levelCfg.comicIdList, 0);
    }

    /// <summary>
    /// 关卡流程开始时依次播放关卡的漫画（comicIdList），一本关闭后播放下一本；
    /// 每本漫画结束时发出“执行下一个演出事件”，关卡演出用不执行事件、时长为0的演出等它
    /// </summary>
    private static void PlayComics(List<int> comicIds, int index)
    {
        // The recursion ends when index reaches the count, so an empty list plays nothing. With
        // ids [7, 9], comic 7 plays, and its close callback starts comic 9.
        if (index < comicIds.Count)
        {
            MangaPanel.Instance.InitComic(comicIds[index], () => PlayComics(comicIds, index + 1));
        }
    }

    /// <summary>
    /// 子弹、特效放进对象池，其它资源预先加载；表里没有这一组时跳过
    /// </summary>
    private static void Preload(List<int> groupIds)
    {
        var config = BaseSingleTon<ConfigManager>.Instance;
        var pool = BaseSingleTon<ObjectPoolManager>.Instance;
        var assetManager = BaseSingleTon<AssetManager>.Instance;
        foreach (var groupId in groupIds)
        {
            // Each group row gives the pool size and release settings for one bullet. Group turns
            // a failing lookup into an empty list.
            Group(config.cfgBulletPreload.GetListByGroupId, groupId).ForEach(a =>
                pool.Preload(config.cfgBullet[a.id].path, a.num, a.minCacheNum, a.expiredTime, a.maxReleaseCount, a.releaseInterval));
            Group(config.cfgEffectPreload.GetListByGroupId, groupId).ForEach(a =>
                pool.Preload(config.cfgEffect[a.id].path, a.num, a.minCacheNum, a.expiredTime, a.maxReleaseCount, a.releaseInterval));
            // These loads are not awaited, so they may still be running when the level starts.
            Group(config.cfgPrefabPreload.GetListByGroupId, groupId).ForEach(a =>
                assetManager.LoadAssetAsync<GameObject>(config.cfgPrefab[a.id].path, null, AssetLoadType.Temp));
            Group(config.cfgSpritePreload.GetListByGroupId, groupId).ForEach(a =>
                assetManager.LoadAssetAsync<Sprite>(config.cfgSprite[a.id].path, null, AssetLoadType.Temp));
            Group(config.cfgSoundEffectPreload.GetListByGroupId, groupId).ForEach(a =>
                assetManager.LoadAssetAsync<AudioClip>(config.cfgAudioClip[a.id].path, null, AssetLoadType.Temp));
            Group(config.cfgFontPreload.GetListByGroupId, groupId).ForEach(a =>
                assetManager.LoadAssetAsync<Font>(config.cfgFont[a.id].path, null, AssetLoadType.Temp));
        }
    }

    /// <summary>
    /// Any exception from getList gives an empty list, so a group absent from one preload table
    /// does not stop the other kinds.
    /// </summary>
    private static List<T> Group<T>(Func<int, List<T>> getList, int groupId)
    {
        try
        {
            return getList(groupId);
        }
        catch (Exception)
        {
            return new List<T>();
        }
    }

    /// <summary>
    /// 生成关卡的Boss（重开时BattleManager按BossName再生成）
    /// </summary>
    private static void SpawnBoss(RowCfgLevel levelCfg)
    {
        // BossName is set before the empty check, so a level without a boss clears the previous
        // name.
        BaseSingleTon<BattleManager>.Instance.BossName = levelCfg.bossId;
        if (string.IsNullOrEmpty(levelCfg.bossId))
        {
            return;
        }
        // 与重开时一样，B版本把资源名中的A换成B
        var bossPrefab = BaseSingleTon<AssetManager>.Instance.LoadAssetSync<GameObject>(
            DataMgr.AssetPathDic[Player.A == "B" ? levelCfg.bossId.Replace("A", "B") : levelCfg.bossId], AssetLoadType.Temp);
        // Every A in the id is replaced, so with Player.A equal to "B", an id "AbossA" loads
        // "BbossB". The instance is then placed at bossInitPos, parsed as a Vector2.
        var boss = Object.Instantiate(bossPrefab);
        boss.transform.position = ToolFun.StringToV2(levelCfg.bossInitPos);
    }
}
