/*
 * Runs one intermission object. Start registers the patch listeners, then waits one frame for the
 * Spine component. After that it loads the animation lists, effect and patrol from config, binds
 * the icon and tip controllers and sets InitFinish. Each patch handler ignores other objects by
 * comparing against Id, then rereads the patched value through an extension method and refreshes
 * the animations, effect, visibility or patrol. PlayAnims derives the animation from three flags,
 * which the Patrol coroutine, OnSelect, Interact and UpdateState change. Visibility is the AND of
 * m_Show and m_PatchActive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dranelor
{
    /// <summary>
    /// 幕间的交互物（NPC或物件）。初始化时按配置播放待机动画、创建特效、绑定状态图标和提示界面；
    /// 监听补丁事件并应用补丁（动画、特效、提示、逻辑参数、显隐）；被选中时播放准备交互动画并显示提示，
    /// 交互时播放交互动画并执行逻辑参数（事件脚本），交互结束（IntermissionManager.UpdateState）后回到待机
    /// </summary>
    public class InteractableObject : MonoBehaviour
    {
        /// <summary>
        /// Its hash code is the id that patch events are matched against, and the key of the config
        /// row.
        /// </summary>
        public EnumInteractableObject enumInteractableObject;
        /// <summary>
        /// 正在巡逻，置为false时巡逻在当前这一步停下
        /// </summary>
        public bool m_Patroling;
        /// <summary>
        /// 初始化完成，补丁事件在此之后派发
        /// </summary>
        public bool InitFinish;

        private string m_StateIcon;
        /// <summary>
        /// Nullable so Start can tell whether a value was set before it ran. A null tip reads as
        /// 9999 through TipId.
        /// </summary>
        private int? m_TipId;
        private SpineBase m_Spine;
        private GameObject m_Effect;
        private List<string> m_IdleAnims;
        private List<string> m_MoveAnims;
        private List<string> m_PrepareAnims;
        private List<string> m_InteractAnims;
        /// <summary>
        /// m_Interacting, m_Selected and m_Moving together choose the animation list in PlayAnims.
        /// </summary>
        private bool m_Selected;
        private bool m_Moving;
        private Coroutine m_PatrolCoroutine;
        private List<int> m_PatrolGroupIds;
        private bool m_Interacting;
        /// <summary>
        /// SetShow drives m_Show and the active patch drives m_PatchActive. The object is active
        /// only while both are true.
        /// </summary>
        private bool m_Show = true;
        private bool m_PatchActive = true;

        /// <summary>
        /// For an int-backed enum, this is its numeric value. Every patch handler compares the
        /// event id against it.
        /// </summary>
        private int Id => enumInteractableObject.GetHashCode();

        /// <summary>
        /// 状态图标（资源名），改变时通知状态图标界面
        /// </summary>
        public string StateIcon
        {
            get => m_StateIcon;
            set
            {
                m_StateIcon = value;
                // Before InitFinish the icon is only stored. Start dispatches it after its delay.
                if (InitFinish)
                {
                    DispatchState();
                }
            }
        }

        /// <summary>
        /// 提示文本id（9999表示不刷新），被选中时改变会通知提示界面
        /// </summary>
        public int TipId
        {
            get => m_TipId ?? 9999;
            set
            {
                m_TipId = value;
                // Only a selected object pushes its tip, since the tip panel shows the last tip it
                // was sent.
                if (m_Selected)
                {
                    DispatchTip(value);
                }
            }
        }

        private IEnumerator Start()
        {
            var cfg = BaseSingleTon<ConfigManager>.Instance.cfgInteractableObject[enumInteractableObject];
            // 还没有逻辑补丁时用配置的图标和提示
            m_StateIcon ??= cfg.interactToken;
            m_TipId ??= cfg.interactTip;
            var eventManager = BaseSingleTon<EventManagerEx>.Instance;
            // Listeners are added before the one-frame wait, so patches dispatched meanwhile still
            // arrive. PlayAnims does nothing while m_Spine is still null.
            eventManager.AddListener<int, string>(EventId.OnInteractableObjectAnimNameUpdate, OnAnimNameUpdate);
            eventManager.AddListener<int>(EventId.OnInteractableObjectEffectUpdate, OnEffectUpdate);
            eventManager.AddListener<int>(EventId.OnInteractableObjectTipUpdate, OnTipUpdate);
            eventManager.AddListener<int>(EventId.OnInteractableObjectLogicParamUpdate, OnLogicParamUpdate);
            eventManager.AddListener<int>(EventId.OnInteractableObjectActiveUpdate, OnActiveUpdate);
            eventManager.AddListener<int>(EventId.OnInteractableObjectPatrolAIUpdate, OnPatrolAIUpdate);
            // 等一帧，动画组件先完成初始化
            yield return null;
            m_Spine = GetComponentInChildren<SpineBase>();
            m_IdleAnims = cfg.idleAnimNames;
            m_MoveAnims = cfg.moveAnimNames;
            m_PrepareAnims = cfg.prepareInteractionAnimNames;
            m_InteractAnims = cfg.interactionAnimNames;
            SetEffect(cfg.effectName);
            // Binding happens before InitFinish is set, so icon changes made during binding are
            // stored but not yet dispatched.
            BaseSingleTon<InteractStateController>.Instance.Bind(this);
            BaseSingleTon<InteractTipController>.Instance.Bind(this);
            PlayAnims();
            StartPatrol(cfg.patrolGroupIds);
            InitFinish = true;
            // 图标界面创建后的1秒内保持隐藏，之后再通知状态
            yield return new WaitForSeconds(1.1f);
            // Sends the icon held at this moment, which already includes any patches received
            // during the wait.
            DispatchState();
        }

        /// <summary>
        /// 隐藏时协程停止，再显示时重新巡逻
        /// </summary>
        private void OnEnable()
        {
            // OnEnable also runs once before Start. The InitFinish check keeps that first call
            // from starting patrol, and later calls restart it with the stored groups.
            if (InitFinish)
            {
                StartPatrol(m_PatrolGroupIds);
            }
        }

        private void OnDestroy()
        {
            var eventManager = BaseSingleTon<EventManagerEx>.Instance;
            eventManager.RemoveListener<int, string>(EventId.OnInteractableObjectAnimNameUpdate, OnAnimNameUpdate);
            eventManager.RemoveListener<int>(EventId.OnInteractableObjectEffectUpdate, OnEffectUpdate);
            eventManager.RemoveListener<int>(EventId.OnInteractableObjectTipUpdate, OnTipUpdate);
            eventManager.RemoveListener<int>(EventId.OnInteractableObjectLogicParamUpdate, OnLogicParamUpdate);
            eventManager.RemoveListener<int>(EventId.OnInteractableObjectActiveUpdate, OnActiveUpdate);
            eventManager.RemoveListener<int>(EventId.OnInteractableObjectPatrolAIUpdate, OnPatrolAIUpdate);
            BaseSingleTon<InteractStateController>.Instance.Remove(this);
            BaseSingleTon<InteractTipController>.Instance.Remove(this);
        }

        public Transform GetInteractStateSocket()
        {
            // Transform.Find with a plain name searches direct children only, and returns null
            // when there is no such child.
            return transform.Find("InteractStateSocket");
        }

        public Transform GetInteractTipSocket()
        {
            return transform.Find("InteractTipSocket");
        }

        /// <summary>
        /// 补丁值形如【待机动画，a，b】，取出这一类动画的当前动画列表
        /// </summary>
        private void OnAnimNameUpdate(int id, string patchValue)
        {
            if (id != Id)
            {
                return;
            }
            // For 【待机动画，a，b】 the brackets are removed and the full-width comma splits, so type is
            // 待机动画. An unknown type changes no list, but the animations are still replayed.
            var value = patchValue.Replace("【", "").Replace("】", "");
            var type = value.Split(value.Contains("，") ? '，' : ',')[0];
            // The new list comes from GetAnimNames for that type, not from the names in
            // patchValue.
            var anims = this.GetAnimNames(type);
            switch (type)
            {
                case "待机动画":
                    m_IdleAnims = anims;
                    break;
                case "移动动画":
                    m_MoveAnims = anims;
                    break;
                case "准备交互动画":
                    m_PrepareAnims = anims;
                    break;
                case "交互动画":
                    m_InteractAnims = anims;
                    break;
            }
            PlayAnims();
        }

        private void OnEffectUpdate(int id)
        {
            if (id == Id)
            {
                SetEffect(this.GetEffectId());
            }
        }

        private void OnTipUpdate(int id)
        {
            if (id == Id && m_Selected)
            {
                DispatchTip(TipId);
            }
        }

        /// <summary>
        /// 逻辑参数补丁已经改了图标和提示
        /// </summary>
        private void OnLogicParamUpdate(int id)
        {
            if (id != Id)
            {
                return;
            }
            DispatchState();
            if (m_Selected)
            {
                DispatchTip(TipId);
            }
        }

        /// <summary>
        /// 显隐补丁：0隐藏，其它（1，或层1补丁移除后的-1）显示
        /// </summary>
        private void OnActiveUpdate(int id)
        {
            if (id != Id)
            {
                return;
            }
            // Hiding through the patch also stops the patrol coroutine with the object. OnEnable
            // restarts it once both flags allow.
            m_PatchActive = this.GetActive() != 0;
            gameObject.SetActive(m_Show && m_PatchActive);
        }

        private void OnPatrolAIUpdate(int id)
        {
            if (id == Id)
            {
                // A null or empty group list stops patrol: StartPatrol stops the old coroutine and
                // starts no new one.
                StartPatrol(this.GetPatrolGroupIds());
            }
        }

        /// <summary>
        /// 按巡逻组巡逻（巡逻表cfgPatrol）：每轮随机取一组，按顺序执行组内各步。
        /// 每步先朝向defaultDir（1右，-1左）；logicType为"移动"时以customParams[0]的速度走到c_R（朝右）或c_L（朝左）的x，
        /// 其它为停留customParams[0]秒。被选中或交互时原地等待
        /// </summary>
        private void StartPatrol(List<int> groupIds)
        {
            if (m_PatrolCoroutine != null)
            {
                // Only one patrol coroutine runs at a time; the old one is stopped before the new
                // one starts.
                StopCoroutine(m_PatrolCoroutine);
            }
            m_Moving = false;
            m_PatrolGroupIds = groupIds;
            // m_Patroling is also the loop condition in Patrol, so clearing it from outside ends
            // the coroutine after the current step.
            m_Patroling = groupIds != null && groupIds.Count > 0;
            if (m_Patroling)
            {
                m_PatrolCoroutine = StartCoroutine(Patrol(groupIds));
            }
        }

        private IEnumerator Patrol(List<int> groupIds)
        {
            while (m_Patroling)
            {
                // A group is drawn again each round. Random.Range with ints picks an index from 0
                // to Count minus 1.
                var rows = BaseSingleTon<ConfigManager>.Instance.cfgPatrol.GetListByGroupId(groupIds[Random.Range(0, groupIds.Count)]);
                foreach (var row in rows)
                {
                    if (row.defaultDir != 0)
                    {
                        var scale = transform.localScale;
                        // Abs followed by the multiply sets the facing: a scale.x of -2 with
                        // defaultDir 1 becomes 2, and with -1 it stays -2.
                        transform.localScale = new Vector3(Mathf.Abs(scale.x) * row.defaultDir, scale.y, scale.z);
                    }
                    // customParams[0] is the speed for a move step and the seconds to wait for any
                    // other step.
                    float value = ToolFun.TortabexToFloat(row.customParams[0]);
                    if (row.logicType == "移动")
                    {
                        // Only the first value of c_L or c_R is used as the target x. y and z stay
                        // where they are.
                        float targetX = (row.defaultDir < 0 ? row.c_L : row.c_R)[0];
                        while (m_Patroling && transform.position.x != targetX)
                        {
                            // Movement pauses while the object is selected or interacting. The
                            // check repeats every frame, so movement resumes on its own.
                            SetMoving(!m_Selected && !m_Interacting);
                            if (m_Moving)
                            {
                                var position = transform.position;
                                float step = value * Time.deltaTime;
                                // Snaps to targetX within one step so the exact comparison ends
                                // the loop. At speed 2 and 0.1 s per frame, the step is 0.2, so
                                // from x 4.9 the object lands on 5.
                                float x = Mathf.Abs(targetX - position.x) <= step ? targetX : position.x + Mathf.Sign(targetX - position.x) * step;
                                transform.position = new Vector3(x, position.y, position.z);
                            }
                            yield return null;
                        }
                    }
                    else
                    {
                        SetMoving(false);
                        yield return new WaitForSeconds(value);
                    }
                    if (!m_Patroling)
                    {
                        break;
                    }
                }
            }
            m_Moving = false;
        }

        private void SetMoving(bool moving)
        {
            // Replays only on a change, so calling this every frame does not restart the animation
            // queue.
            if (m_Moving != moving)
            {
                m_Moving = moving;
                PlayAnims();
            }
        }

        /// <summary>
        /// 幕间界面打开时隐藏，关闭时显示（补丁隐藏的仍然隐藏）
        /// </summary>
        public void SetShow(bool show)
        {
            m_Show = show;
            gameObject.SetActive(m_Show && m_PatchActive);
        }

        public void OnSelect(bool selected)
        {
            m_Selected = selected;
            PlayAnims();
            // Deselecting sends -1, which hides the tip panel.
            DispatchTip(selected ? TipId : -1);
        }

        /// <summary>
        /// 与主角交互：执行逻辑参数，由事件（对话、界面等）结束时让主角自由行动
        /// </summary>
        public void Interact()
        {
            var logicParams = this.GetLogicParams();
            // Without logic params the object does not react: no flags change and no animation is
            // played.
            if (string.IsNullOrEmpty(logicParams))
            {
                return;
            }
            // The current NPC and the flags are set before ExecuteEvents, so whatever the events
            // start already sees this interaction in progress.
            BaseSingleTon<IntermissionManager>.Instance.CurInteractionNpc = Id;
            Player.InTheInteraction = true;
            m_Interacting = true;
            PlayAnims();
            ToolFun.ExecuteEvents(logicParams);
        }

        /// <summary>
        /// 交互结束后回到待机或准备交互动画，并重新通知图标和提示
        /// </summary>
        public void UpdateState()
        {
            // m_Interacting clears only once the player is out of the interaction. A call while it
            // is still on keeps the interaction animation playing.
            if (!Player.InTheInteraction)
            {
                m_Interacting = false;
            }
            PlayAnims();
            DispatchState();
            if (m_Selected)
            {
                DispatchTip(TipId);
            }
        }

        private void PlayAnims()
        {
            if (m_Spine == null)
            {
                return;
            }
            // Priority runs interacting, selected, moving, then idle. An empty or null chosen list
            // falls back to the idle list.
            var anims = m_Interacting ? m_InteractAnims : m_Selected ? m_PrepareAnims : m_Moving ? m_MoveAnims : m_IdleAnims;
            if (anims == null || anims.Count == 0)
            {
                anims = m_IdleAnims;
            }
            if (anims != null && anims.Count > 0)
            {
                // 队列会被改动，传副本
                m_Spine.SetAnimQueue(new List<string>(anims));
            }
        }

        private void SetEffect(string effectName)
        {
            if (m_Effect != null)
            {
                // The previous effect is destroyed first, so an empty name simply removes it.
                Destroy(m_Effect);
            }
            if (string.IsNullOrEmpty(effectName))
            {
                return;
            }
            // The effect is a child of this object, so it moves and hides with it.
            m_Effect = Instantiate(BaseSingleTon<AssetManager>.Instance.LoadAssetSync<GameObject>(DataMgr.AssetPathDic[effectName], AssetLoadType.Temp), transform);
        }

        /// <summary>
        /// 没有状态时发"-1"，图标界面隐藏
        /// </summary>
        private void DispatchState()
        {
            // Keyed by GetInstanceID rather than Id, so two objects with the same enum still get
            // separate icons.
            BaseSingleTon<EventManagerEx>.Instance.Dispatch(EventId.OnInteractStateUpdate, GetInstanceID(), string.IsNullOrEmpty(m_StateIcon) ? "-1" : m_StateIcon);
        }

        /// <summary>
        /// 提示界面只显示最后通知的交互物的提示，-1隐藏
        /// </summary>
        private void DispatchTip(int tip)
        {
            BaseSingleTon<EventManagerEx>.Instance.Dispatch(EventId.OnInteractTipUpdate, GetInstanceID(), tip);
        }
    }
}
