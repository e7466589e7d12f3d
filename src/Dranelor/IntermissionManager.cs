using System.Collections.Generic;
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
        /// 进入幕间：显示图标和提示，监听主角位置和交互键
        /// </summary>
        public void OnEnter()
        {
            StartShowIconAndTip = true;
            _selectedObjId = -1;
            BaseSingleTon<EventManagerEx>.Instance.AddListener(EventId.OnPlayerPositionChanged, UpdateSelected);
            InputMgr.PlayerUpD += OnInteractKey;
        }

        /// <summary>
        /// 离开幕间：移除交互物和它们的界面
        /// </summary>
        public void OnExit()
        {
            BaseSingleTon<EventManagerEx>.Instance.RemoveListener(EventId.OnPlayerPositionChanged, UpdateSelected);
            InputMgr.PlayerUpD -= OnInteractKey;
            BaseSingleTon<InteractStateController>.Instance.RemoveAll();
            BaseSingleTon<InteractTipController>.Instance.RemoveAll();
            foreach (var interactableObject in _interactableObjectDict.Values)
            {
                if (interactableObject != null)
                {
                    Object.Destroy(interactableObject.gameObject);
                }
            }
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
            var go = Object.Instantiate(BaseSingleTon<AssetManager>.Instance.LoadAssetSync<GameObject>(cfg.assetPath, AssetLoadType.Temp));
            go.name = cfg.annotate;
            var interactableObject = go.GetComponent<InteractableObject>();
            if (interactableObject == null)
            {
                interactableObject = go.AddComponent<InteractableObject>();
            }
            interactableObject.enumInteractableObject = (EnumInteractableObject)id;
            // 先加入字典：补丁会马上改它的状态图标和提示
            _interactableObjectDict.Add(id, interactableObject);
        }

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
            foreach (var interactableObject in _interactableObjectDict.Values)
            {
                if (interactableObject != null &&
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
            foreach (var interactableObject in _interactableObjectDict.Values)
            {
                if (interactableObject != null && interactableObject.InitFinish)
                {
                    interactableObject.UpdateState();
                }
            }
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
                if (interactableObject == null || !interactableObject.InitFinish || !interactableObject.gameObject.activeInHierarchy ||
                    !interactableObject.HaveLogicParams())
                {
                    continue;
                }
                var pos = interactableObject.transform.position;
                if (pos.x < player.Left || pos.x > player.Right || pos.y < player.Bottom || pos.y > player.Top)
                {
                    continue;
                }
                float distance = Vector2.Distance(pos, player.Center);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    selected = pair.Key;
                }
            }
            if (selected == _selectedObjId)
            {
                return;
            }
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
            if (_selectedObjId == -1 || PanelShow || !StartShowIconAndTip || Player.InTheInteraction || Player.IsPerformancing ||
                Player.CurrentState.State == State.Static || PausePanel.Instance.gameObject.activeInHierarchy)
            {
                return;
            }
            _interactableObjectDict[_selectedObjId].Interact();
        }
    }
}
