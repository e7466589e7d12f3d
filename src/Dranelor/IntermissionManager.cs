/*
 * Tracks the interactable objects of an intermission by id, picks the one the player can interact
 * with, and fades overlay masks behind open panels. OnEnter subscribes UpdateSelected to player
 * movement, OnInteractKey to the up direction key and four string events to the mask and layer
 * handlers; OnExit removes these subscriptions and destroys the masks and objects. CreateNpcAsync
 * fills _interactableObjectDict. UpdateSelected picks from it the closest object inside the
 * player's bounds, and OnInteractKey calls Interact on that choice. The layer handlers draw an
 * object's renderers above the FurnitureMask and remember the old orders, and HideOrShowAllNPC
 * leaves such raised objects alone.
 */
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using MyGame;
using UnityEngine;

namespace Dranelor
{
    /// <summary>
    /// 幕间管理：幕间的交互物（NPC、物件）、选中的交互物（在主角交互范围内最近的一个）、交互键，以及幕间的状态数据
    /// </summary>
    public class IntermissionManager : BaseSingleTon<IntermissionManager>
    {
        /// <summary>
        /// 幕间里打开着界面（打开时不能交互）
        /// </summary>
        public bool PanelShow;
        /// <summary>
        /// 当前幕间BGM，"-1"为没有
        /// </summary>
        public string CurTrainBGMName = "-1";
        /// <summary>
        /// 从战斗场景返回幕间
        /// </summary>
        public bool BattleSceneBack;
        /// <summary>
        /// 正在交互的交互物id
        /// </summary>
        public int CurInteractionNpc = -1;
        public int 杂鱼标识;
        public int 肥宅标识;
        public bool Before;
        public int m_OldTask;
        /// <summary>
        /// 进入幕间时重新随机NPC（从小游戏返回时不随机）
        /// </summary>
        public bool NeedRandomNPCPatch = true;
        /// <summary>
        /// 显示交互物的状态图标和提示
        /// </summary>
        public bool StartShowIconAndTip;
        /// <summary>
        /// 选中的交互物id，-1为没有
        /// </summary>
        public int _selectedObjId = -1;
        /// <summary>
        /// 本次幕间移除过的补丁
        /// </summary>
        public List<int> HistroyPatchs = new List<int>();
        /// <summary>
        /// Key：交互物id
        /// </summary>
        public Dictionary<int, InteractableObject> _interactableObjectDict = new Dictionary<int, InteractableObject>();
        /// <summary>
        /// 遮罩淡入淡出用时
        /// </summary>
        public float MaskFadeTime = 0.4f;
        /// <summary>
        /// Key：遮罩类型，遮罩（预制体名为遮罩类型的EnumName，第一次淡入时生成）和它淡入后的透明度
        /// </summary>
        private readonly Dictionary<MaskType, (SpriteRenderer mask, float alpha)> m_Masks = new Dictionary<MaskType, (SpriteRenderer, float)>();
        /// <summary>
        /// Key：遮罩类型，正在进行的淡入或淡出
        /// </summary>
        private readonly Dictionary<MaskType, Tween> m_MaskTweens = new Dictionary<MaskType, Tween>();
        /// <summary>
        /// Key：升级了层级的交互物id，它的渲染器和原来的层级
        /// </summary>
        private readonly Dictionary<int, Dictionary<Renderer, int>> m_LayerUpObjs = new Dictionary<int, Dictionary<Renderer, int>>();

        /// <summary>
        /// 进入幕间：显示图标和提示，监听主角位置和交互键
        /// </summary>
        public void OnEnter()
        {
            // OnInteractKey ignores the key until this is set, and OnExit clears it again.
            StartShowIconAndTip = true;
            _selectedObjId = -1;
            // UpdateSelected runs on every player move, so the selection follows the player
            // without polling; OnExit removes the same delegate.
            BaseSingleTon<EventManagerEx>.Instance.AddListener(EventId.OnPlayerPositionChanged, UpdateSelected);
            // Interaction is bound to the press of the player's up direction key (PlayerUpKey),
            // not to a separate button.
            InputMgr.PlayerUpD += OnInteractKey;
            // 家具、NPC的界面打开时淡入遮罩，并把它们的交互物升到遮罩之上
            m_Masks.Clear();
            m_MaskTweens.Clear();
            m_LayerUpObjs.Clear();
            RegisterMaskEvents(false);
            RegisterMaskEvents(true);
        }

        /// <summary>
        /// 离开幕间：移除交互物和它们的界面
        /// </summary>
        public void OnExit()
        {
            BaseSingleTon<EventManagerEx>.Instance.RemoveListener(EventId.OnPlayerPositionChanged, UpdateSelected);
            InputMgr.PlayerUpD -= OnInteractKey;
            RegisterMaskEvents(false);
            // Only the mask objects are destroyed here; the stale entries in m_Masks and
            // m_MaskTweens are cleared by the next OnEnter.
            foreach (var pair in m_Masks.Values)
            {
                // A Unity object destroyed elsewhere compares equal to null, so it is skipped
                // rather than destroyed twice.
                if (pair.mask != null)
                {
                    Object.Destroy(pair.mask.gameObject);
                }
            }
            BaseSingleTon<InteractStateController>.Instance.RemoveAll();
            BaseSingleTon<InteractTipController>.Instance.RemoveAll();
            foreach (var interactableObject in _interactableObjectDict.Values)
            {
                if (interactableObject != null)
                {
                    Object.Destroy(interactableObject.gameObject);
                }
            }
            // Clearing the dictionary lets CreateNpcAsync create the same ids in the next
            // intermission, since it returns early for any id already present.
            _interactableObjectDict.Clear();
            HistroyPatchs.Clear();
            StartShowIconAndTip = false;
            _selectedObjId = -1;
            CurInteractionNpc = -1;
        }

        /// <summary>
        /// 生成交互物（配置表assetPath的预制体），物体在下一帧完成初始化（InitFinish）
        /// </summary>
        public void CreateNpcAsync(int id)
        {
            if (_interactableObjectDict.ContainsKey(id))
            {
                return;
            }
            var cfg = BaseSingleTon<ConfigManager>.Instance.cfgInteractableObject[id];
            // The prefab is loaded and instantiated synchronously; what completes later is the
            // object's own initialization, signalled by InitFinish.
            var go = Object.Instantiate(BaseSingleTon<AssetManager>.Instance.LoadAssetSync<GameObject>(cfg.assetPath, AssetLoadType.Temp));
            go.name = cfg.annotate;
            var interactableObject = go.GetComponent<InteractableObject>();
            // Prefabs without an InteractableObject get one added, so every dictionary entry has
            // the component.
            if (interactableObject == null)
            {
                interactableObject = go.AddComponent<InteractableObject>();
            }
            // The id doubles as the enum value; LayerUpEvent and HideOrShowAllNPC turn the enum
            // back into an id with GetHashCode.
            interactableObject.enumInteractableObject = (EnumInteractableObject)id;
            // 先加入字典：补丁会马上改它的状态图标和提示
            _interactableObjectDict.Add(id, interactableObject);
        }

        /// <summary>
        /// Returns null for an unknown id, and also for an object that Unity has destroyed but the
        /// dictionary still holds.
        /// </summary>
        public GameObject FindInteractableObject(int id)
        {
            return _interactableObjectDict.TryGetValue(id, out var interactableObject) && interactableObject != null ? interactableObject.gameObject : null;
        }

        /// <summary>
        /// 隐藏或显示交互物
        /// </summary>
        /// <param name="all">true为全部交互物，false只包括配置了needHideInBigPerformance的</param>
        public void HideOrShowAllNPC(HideOrShow hideOrShow, bool all = false)
        {
            // The enum's GetHashCode is the same conversion LayerUpEvent uses for its keys, so a
            // raised object is recognised here. With all false, only objects whose config sets
            // needHideInBigPerformance to 1 are changed.
            foreach (var interactableObject in _interactableObjectDict.Values)
            {
                // 升到遮罩之上的交互物（打开着界面的家具）不隐藏
                if (interactableObject != null && !m_LayerUpObjs.ContainsKey(interactableObject.enumInteractableObject.GetHashCode()) &&
                    (all || BaseSingleTon<ConfigManager>.Instance.cfgInteractableObject[interactableObject.enumInteractableObject].needHideInBigPerformance == 1))
                {
                    interactableObject.SetShow(hideOrShow == HideOrShow.Show);
                }
            }
        }

        /// <summary>
        /// 计算幕间状态：交互物刷新动画、状态图标和提示，重新选中交互物
        /// </summary>
        public void UpdateState()
        {
            // Objects still waiting for InitFinish are skipped in this pass.
            foreach (var interactableObject in _interactableObjectDict.Values)
            {
                if (interactableObject != null && interactableObject.InitFinish)
                {
                    interactableObject.UpdateState();
                }
            }
            // Reselecting here makes the selection reflect the refreshed states even if the player
            // has not moved.
            UpdateSelected();
        }

        /// <summary>
        /// 选中主角交互范围内离主角最近的、有交互逻辑的交互物
        /// </summary>
        private void UpdateSelected()
        {
            var player = Player.Instance;
            if (player == null)
            {
                return;
            }
            int selected = -1;
            float minDistance = float.MaxValue;
            foreach (var pair in _interactableObjectDict)
            {
                var interactableObject = pair.Value;
                // Objects that are inactive, not yet initialized or without logic params are never
                // selected.
                if (interactableObject == null || !interactableObject.InitFinish || !interactableObject.gameObject.activeInHierarchy ||
                    !interactableObject.HaveLogicParams())
                {
                    continue;
                }
                var pos = interactableObject.transform.position;
                // The range test is an inclusive axis-aligned box built from the player's Left,
                // Right, Bottom and Top, checked against the object's pivot position only.
                if (pos.x < player.Left || pos.x > player.Right || pos.y < player.Bottom || pos.y > player.Top)
                {
                    continue;
                }
                // Among objects in the box the one closest to player.Center wins: with distances
                // 1.5 and 0.8 the second is chosen, and on an exact tie the strict comparison
                // keeps the one enumerated first.
                float distance = Vector2.Distance(pos, player.Center);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    selected = pair.Key;
                }
            }
            // Nothing is sent when the choice is unchanged, so OnSelect is called only on
            // transitions.
            if (selected == _selectedObjId)
            {
                return;
            }
            // Deselects the previous object if it still exists, then records the new id even when
            // it is -1, so the next call compares against it.
            if (_interactableObjectDict.TryGetValue(_selectedObjId, out var old) && old != null)
            {
                old.OnSelect(false);
            }
            _selectedObjId = selected;
            if (_interactableObjectDict.TryGetValue(selected, out var current))
            {
                current.OnSelect(true);
            }
        }

        /// <summary>
        /// 交互键：主角能行动时与选中的交互物交互
        /// </summary>
        private void OnInteractKey(float value)
        {
            // The value argument is ignored. The key is dropped while a panel is open, before
            // OnEnter or after OnExit, during another interaction or performance, in the Static
            // state, or while the pause panel is shown.
            if (_selectedObjId == -1 || PanelShow || !StartShowIconAndTip || Player.InTheInteraction || Player.IsPerformancing ||
                Player.CurrentState.State == State.Static || PausePanel.Instance.gameObject.activeInHierarchy)
            {
                return;
            }
            _interactableObjectDict[_selectedObjId].Interact();
        }

        /// <summary>
        /// 注册或注销遮罩和层级的事件（先注销再注册，不会重复注册）
        /// </summary>
        private void RegisterMaskEvents(bool register)
        {
            if (register)
            {
                EventMgr.RegisterEvent(EventName.FadeInMask, FadeInMaskEvent);
                EventMgr.RegisterEvent(EventName.FadeOutMask, FadeOutMaskEvent);
                EventMgr.RegisterEvent(EventName.LayerUp, LayerUpEvent);
                EventMgr.RegisterEvent(EventName.LayerReset, LayerResetEvent);
            }
            else
            {
                EventMgr.UnRegisterEvent(EventName.FadeInMask, FadeInMaskEvent);
                EventMgr.UnRegisterEvent(EventName.FadeOutMask, FadeOutMaskEvent);
                EventMgr.UnRegisterEvent(EventName.LayerUp, LayerUpEvent);
                EventMgr.UnRegisterEvent(EventName.LayerReset, LayerResetEvent);
            }
        }

        /// <summary>
        /// 这种遮罩，没有时生成（预制体透明度为淡入后的透明度），隐藏着
        /// </summary>
        private SpriteRenderer GetMask(MaskType type)
        {
            // The cached mask is reused unless Unity has destroyed it; in that case it is rebuilt
            // and its entry overwritten.
            if (m_Masks.TryGetValue(type, out var pair) && pair.mask != null)
            {
                return pair.mask;
            }
            // The prefab name comes from the EnumNameAttribute on the MaskType member, and
            // DataMgr.AssetPathDic then maps that name to an asset path.
            string name = typeof(MaskType).GetField(type.ToString()).GetCustomAttribute<EnumNameAttribute>().Name;
            var mask = Object.Instantiate(BaseSingleTon<AssetManager>.Instance.LoadAssetSync<GameObject>(DataMgr.AssetPathDic[name], AssetLoadType.Temp)).GetComponent<SpriteRenderer>();
            mask.name = name;
            // The prefab's own alpha is saved as the fade-in target before the instance is made
            // transparent. For example, a prefab alpha of 0.6 makes FadeInMaskEvent tween from 0
            // to 0.6.
            m_Masks[type] = (mask, mask.color.a);
            mask.color = new Color(mask.color.r, mask.color.g, mask.color.b, 0);
            mask.gameObject.SetActive(false);
            return mask;
        }

        /// <summary>
        /// 【淡入遮罩，遮罩类型】
        /// </summary>
        private object FadeInMaskEvent(object[] arg)
        {
            // arg[0] must be a boxed MaskType. The mask is activated first so that the fade can be
            // seen while it runs.
            var type = (MaskType)arg[0];
            var mask = GetMask(type);
            mask.gameObject.SetActive(true);
            // DOFade starts from the current alpha, so a fade-in that interrupts a fade-out
            // continues smoothly instead of jumping to 0.
            FadeMask(type, mask.DOFade(m_Masks[type].alpha, MaskFadeTime));
            return null;
        }

        /// <summary>
        /// 【淡出遮罩，遮罩类型】，淡出后隐藏
        /// </summary>
        private object FadeOutMaskEvent(object[] arg)
        {
            var type = (MaskType)arg[0];
            var mask = GetMask(type);
            // The deactivation runs only if the fade completes. A later fade-in kills this tween
            // through FadeMask, and a killed tween does not run OnComplete, so the mask stays
            // active.
            FadeMask(type, mask.DOFade(0, MaskFadeTime).OnComplete(() => mask.gameObject.SetActive(false)));
            return null;
        }

        /// <summary>
        /// 新的淡入淡出代替正在进行的，暂停时按真实时间
        /// </summary>
        private void FadeMask(MaskType type, Tween tween)
        {
            // Killing the previous tween of the same type stops two fades from fighting over the
            // alpha.
            if (m_MaskTweens.TryGetValue(type, out var old))
            {
                old.Kill();
            }
            // SetUpdate(true) runs the tween on unscaled time. The choice is fixed when the fade
            // starts, so a pause that begins mid-fade does not change it.
            m_MaskTweens[type] = tween.SetUpdate(Time.timeScale == 0);
        }

        /// <summary>
        /// 【升级层级，交互物】：交互物的渲染器画到遮罩之上（层级加上遮罩的层级+1）
        /// </summary>
        private object LayerUpEvent(object[] arg)
        {
            // The enum argument is turned back into its dictionary id. Unknown or destroyed
            // objects, and objects already raised, are ignored, so the offset is never applied
            // twice.
            int id = ((EnumInteractableObject)arg[0]).GetHashCode();
            var go = FindInteractableObject(id);
            if (go == null || m_LayerUpObjs.ContainsKey(id))
            {
                return null;
            }
            // The offset always comes from the FurnitureMask, which is created if needed. With the
            // mask at order 10, a renderer at order 3 moves to 14 and stays above it.
            int offset = GetMask(MaskType.FurnitureMask).sortingOrder + 1;
            var orders = new Dictionary<Renderer, int>();
            // Inactive children are included, so renderers enabled later are raised too and are
            // restored by LayerResetEvent.
            foreach (var renderer in go.GetComponentsInChildren<Renderer>(true))
            {
                orders.Add(renderer, renderer.sortingOrder);
                renderer.sortingOrder += offset;
            }
            m_LayerUpObjs.Add(id, orders);
            return null;
        }

        /// <summary>
        /// 【重置层级，交互物】：渲染器回到原来的层级
        /// </summary>
        private object LayerResetEvent(object[] arg)
        {
            // Only ids recorded by LayerUpEvent are restored; a reset without a matching raise
            // does nothing.
            int id = ((EnumInteractableObject)arg[0]).GetHashCode();
            if (!m_LayerUpObjs.TryGetValue(id, out var orders))
            {
                return null;
            }
            foreach (var pair in orders)
            {
                // Renderers destroyed since the raise are skipped.
                if (pair.Key != null)
                {
                    pair.Key.sortingOrder = pair.Value;
                }
            }
            // Removing the entry lets HideOrShowAllNPC hide the object again and lets a later
            // LayerUp raise it anew.
            m_LayerUpObjs.Remove(id);
            return null;
        }
    }
}
