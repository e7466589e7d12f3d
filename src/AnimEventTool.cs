/*
 * Exposes single-argument public methods that drive a boss encounter: playing and clearing Spine
 * animation tracks, starting emitters on the boss or its clone, toggling aim and follow behaviour
 * through EventMgr, spawning prefabs and a remote boss clone, and adjusting physics components on
 * a target. Methods that start something record it in private lists or RotateDic, and Close walks
 * those records to undo the effects and then empties them. Unless Normal is set, Start subscribes
 * two EventMgr events that forward into PlaySpineAnim and StopSpineAnim, and OnDestroy removes
 * those subscriptions. The NPC flag chooses whether Spine calls go to an NPCSpine child or to
 * Boss.Instance.Spine.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UIElements;

/// <summary>
/// 动画事件工具
/// </summary>
public class AnimEventTool : MonoBehaviour
{
    /// <summary>
    /// When true, PlaySound returns before looking anything up, so this component plays no sound.
    /// </summary>
    [HideInInspector]
    public bool DontPlaySound;

    /// <summary>
    /// Bones addressed by index in Overrider and Follow; each entry needs a SkeletonUtilityBone
    /// component.
    /// </summary>
    [FieldName("要动用的骨骼"), SerializeField]
    public List<Transform> BoneTrans;

    /// <summary>
    /// Maps a bone's transform name to the transform and the local rotation captured when Overrider
    /// switched it, so Follow and Close can put the rotation back; bones sharing a name share one
    /// entry.
    /// </summary>
    Dictionary<string, (Transform, Vector3)> RotateDic = new Dictionary<string, (Transform, Vector3)>();

    /// <summary>
    /// Switches the bone at index into Override mode so its transform drives the skeleton, and
    /// records its rotation at that moment; a null list or an index past the end is ignored.
    /// </summary>
    public void Overrider(int index)
    {
        if (BoneTrans == null || index > BoneTrans.Count - 1)
            return;
        var t = BoneTrans[index];
        t.GetComponent<SkeletonUtilityBone>().mode = SkeletonUtilityBone.Mode.Override;
        // Indexer assignment, so calling Overrider twice on one bone keeps the latest rotation
        // instead of throwing on a duplicate key.
        RotateDic[t.name] = (t, t.localEulerAngles);
    }

    /// <summary>
    /// Returns the bone to Follow mode, where the skeleton drives the transform again, then
    /// restores the rotation saved by Overrider if one exists.
    /// </summary>
    public void Follow(int index)
    {
        var t = BoneTrans[index];
        t.GetComponent<SkeletonUtilityBone>().mode = SkeletonUtilityBone.Mode.Follow;
        if (RotateDic.ContainsKey(t.name))
            t.localEulerAngles = RotateDic[t.name].Item2;
    }

    /// <summary>
    /// When true, the component skips subscribing to and unsubscribing from the boss Spine events.
    /// </summary>
    public bool Normal;

    /// <summary>
    /// Routes PlaySpineAnim and StopSpineAnim to the NPCSpine found in children instead of the boss
    /// singleton's Spine.
    /// </summary>
    public bool NPC;

    private void Start()
    {
        if (Normal)
            return;
        EventMgr.RegisterEvent(EventName.BossSpineAnim, BossSpineAnim);
        EventMgr.RegisterEvent(EventName.BossSpineTrackClear, BossSpineTrackClear);
    }

    /// <summary>
    /// EventMgr handler; arg[1] is the track index, parsed from its string form, so both an int and
    /// a numeric string work.
    /// </summary>
    object BossSpineTrackClear(object[] arg)
    {
        this.StopSpineAnim(int.Parse(arg[1].ToString()));
        return null;
    }

    /// <summary>
    /// EventMgr handler that rebuilds a PlaySpineAnim string from arg[1] onward, joined by ASCII
    /// commas, skipping arg[0]. For arguments {x, "run|M", "0", "2"} the result is "run|M,0,2",
    /// with M standing for a SpineAnimQueueMode name.
    /// </summary>
    object BossSpineAnim(object[] arg)
    {
        string animName = "";
        for (int i = 1; i < arg.Length; i++)
        {
            animName += arg[i] + (i == arg.Length - 1 ? "" : ",");
        }
        this.PlaySpineAnim(animName);
        return null;

    }

    /// <summary>
    /// Undoes everything recorded since the last Close: restores overridden bone rotations, stops
    /// recorded emitters on the boss and clone, sends a false aim and follow event for each
    /// recorded part, empties each recorded Spine track, returns the clone to idle, then clears all
    /// the records.
    /// </summary>
    public void Close()
    {

        RotateDic.ForEach(x =>
        {
            // Skips entries whose transform has since been destroyed.
            if (x.Value.Item1 != null)
                x.Value.Item1.localEulerAngles = x.Value.Item2;
        });

        RotateDic.Clear();

        // Ids are added on every StartEmitterShoot and not removed by StopEmitterShoot, so an
        // emitter already stopped is stopped again here, once per list entry.
        m_OpenEmittersId.ForEach(x =>
        {
            Boss.Instance.Emitters.ForEach(a =>
            {
                if (a.ID == x)
                    a.StopShoot();
            });
        });

        // Clone emitters are only stopped while the clone still exists; the ids are cleared below
        // either way.
        m_OpenEmittersId2.ForEach(x =>
        {
            if (m_CurBossClone != null)
            {
                m_CurBossClone.GetComponent<SmallRobot>().Emitters.ForEach(a =>
                {
                    if (a.ID == x)
                        a.StopShoot();
                });
            }
        });

        m_Parts.ForEach(x =>
        {
            EventMgr.ExecuteEvent(x.ToString() + "瞄准", false);
            EventMgr.ExecuteEvent(x.ToString() + "跟随", false);
        });
        m_SpineAnimTracksIndex.ForEach(x =>
        {
            StopSpineAnim(x);
        });
        // The idle variant is chosen by Boss.Instance.Fist being above zero, the same test
        // CreateBossClone uses.
        if (m_CurBossClone != null)
        {
            m_CurBossClone.GetComponentInChildren<SkeletonAnimation>().AnimationName = Boss.Instance.Fist > 0 ? "0_idle_hand" : "0_idle_nohand";
        }


        // Clearing comes after all the loops above, because each loop reads the list being
        // cleared.
        m_OpenEmittersId.Clear();
        m_OpenEmittersId2.Clear();
        m_Parts.Clear();
        m_SpineAnimTracksIndex.Clear();

    }

    List<int> m_OpenEmittersId = new List<int>();
    List<int> m_OpenEmittersId2 = new List<int>();

    /// <summary>
    /// Starts every boss emitter whose ID matches and records the id for Close, even if none
    /// matched.
    /// </summary>
    public void StartEmitterShoot(int id)
    {
        Boss.Instance.Emitters.ForEach(x =>
        {
            if (x.ID == id)
                x.StartShoot();
        });
        m_OpenEmittersId.Add(id);
    }

    /// <summary>
    /// Stops matching boss emitters without touching the record kept for Close.
    /// </summary>
    public void StopEmitterShoot(int id)
    {
        Boss.Instance.Emitters.ForEach(x =>
        {
            if (x.ID == id)
                x.StopShoot();
        });
    }

    /// <summary>
    /// Same as StartEmitterShoot but for the clone's SmallRobot emitters; the id is recorded only
    /// when a clone exists.
    /// </summary>
    public void StartEmitterShootClone(int id)
    {
        if (m_CurBossClone != null)
        {
            m_CurBossClone.GetComponent<SmallRobot>().Emitters.ForEach(x =>
            {
                if (x.ID == id)
                    x.StartShoot();
            });
            m_OpenEmittersId2.Add(id);
        }
    }

    public void StopEmitterShootClone(int id)
    {
        if (m_CurBossClone != null)
        {
            m_CurBossClone.GetComponent<SmallRobot>().Emitters.ForEach(x =>
            {
                if (x.ID == id)
                    x.StopShoot();
            });
        }
    }

    /// <summary>
    /// Expects "anims|mode,delay,track", where anims is a comma list of animation names; if the
    /// string contains a full-width comma anywhere, that character separates both halves. Example
    /// "a,b|M,0,1": AnimList {a, b}, mode M, delay 0 passed on as 999999, track 1.
    /// </summary>
    public void PlaySpineAnim(string animName)
    {
        var s = animName.Split('|');
        List<string> AnimList = s[0].Split(animName.Contains("，") ? '，' : ',').ToList();
        //状态，延迟，trackIndex
        var s2 = s[1].Split(animName.Contains("，") ? '，' : ',');

        // Enum.Parse throws when the text is not a SpineAnimQueueMode member name, and int.Parse
        // below throws on a non-numeric delay or track.
        var mode = (SpineAnimQueueMode)Enum.Parse(typeof(SpineAnimQueueMode), s2[0]);
        var delay = int.Parse(s2[1]);
        var trackIndex = int.Parse(s2[2]);
        // The track is recorded before playing so Close will empty it; repeat calls on one track
        // add repeat entries.
        m_SpineAnimTracksIndex.Add(trackIndex);
        // The animation list is passed both as the queue and again as a later argument, and the
        // boss's Breath value is passed on the NPC path too.
        if (NPC)
            this.GetComponentInChildren<NPCSpine>().SetAnimQueue
            (AnimList, true, null, mode, AnimList,
                    Boss.Instance.Spine.Breath, null, delay == 0 ? 999999 : delay,
                    trackIndex: trackIndex);
        else
            Boss.Instance.Spine.SetAnimQueue(AnimList, true, null, mode, AnimList,
                Boss.Instance.Spine.Breath, null, delay == 0 ? 999999 : delay, trackIndex: trackIndex);
    }

    /// <summary>
    /// Fades the track to an empty animation over 0.2 seconds; the index stays in the record kept
    /// for Close.
    /// </summary>
    public void StopSpineAnim(int trackIndex)
    {
        if (NPC)
            this.GetComponentInChildren<NPCSpine>().Anim.AnimationState.SetEmptyAnimation(trackIndex, 0.2f);
        else
            Boss.Instance.Spine.Anim.AnimationState.SetEmptyAnimation(trackIndex, 0.2f);

    }

    /// <summary>
    /// Track indices played through PlaySpineAnim, emptied again by Close.
    /// </summary>
    List<int> m_SpineAnimTracksIndex = new List<int>();

    /// <summary>
    /// Part names whose aim and follow events Close switches off.
    /// </summary>
    List<string> m_Parts = new List<string>();

    public void OpenAim(string para)
    {
        // Format is "part,value" with an ASCII or full-width comma; the value is read by
        // ToolFun.TortabexToFloat.
        var Para = para.Split(para.Contains("，") ? '，' : ',');
        // Recorded so Close sends the matching off events for this part.
        m_Parts.Add(Para[0].ToString());
        EventMgr.ExecuteEvent(Para[0].ToString() + "瞄准", true, ToolFun.TortabexToFloat(Para[1]));
    }

    public void CloseAim(Part part)
    {
        EventMgr.ExecuteEvent(part.ToString() + "瞄准", false);
    }

    /// <summary>
    /// Expects "part,value,x,y"; raises the part's follow event with the value and a Vector3 of (x,
    /// y, 0).
    /// </summary>
    public void OpenFollow(string para)
    {
        var Para = para.Split(para.Contains("，") ? '，' : ',');
        EventMgr.ExecuteEvent(Para[0].ToString() + "跟随", true, ToolFun.TortabexToFloat(Para[1]), new Vector3(ToolFun.TortabexToFloat(Para[2]), ToolFun.TortabexToFloat(Para[3])));
    }

    /// <summary>
    /// Raises the part's follow event with false and also records the part, so Close sends false
    /// aim and follow events for it again.
    /// </summary>
    public void CloseFollow(Part part)
    {
        m_Parts.Add(part.ToString());
        EventMgr.ExecuteEvent(part.ToString() + "跟随", false);
    }

    public void PlaySound(string clip)
    {
        if (DontPlaySound)
            return;

        // The clip key is mapped through DataMgr.AudioClipPathDic1 to an enum name, which is then
        // parsed into EnumAudioClip; Enum.Parse throws if that name is not a member.
        var str = DataMgr.AudioClipPathDic1[clip].enumName;
        AudioMgr.PlaySound((EnumAudioClip)Enum.Parse(typeof(EnumAudioClip), str), AudioMgr.AudioType.Sound);
    }

    /// <summary>
    /// Forwards the music name unchanged as a PlayMusic event.
    /// </summary>
    public void PlayBGM(string bgmName)
    {
        EventMgr.ExecuteEvent(EventName.PlayMusic, bgmName);
    }

    /// <summary>
    /// 跨场景克隆Boss
    /// </summary>
    [FieldName("远处Boss"), SerializeField]
    public GameObject BossClone;

    /// <summary>
    /// The live clone made by CreateBossClone; once Unity destroys it, the field compares equal to
    /// null, which the null checks in the clone methods depend on.
    /// </summary>
    public GameObject m_CurBossClone;

    /// <summary>
    /// Instantiates the clone, plays its entrance animation once on track 0 and switches it to idle
    /// when that entry completes; Fist above zero picks the with-hand variants. A previous clone
    /// reference is overwritten, not destroyed.
    /// </summary>
    public void CreateBossClone()
    {
        m_CurBossClone = Instantiate(BossClone);
        m_CurBossClone.GetComponentInChildren<SkeletonAnimation>().state.SetAnimation(0, Boss.Instance.Fist > 0 ? "开场_有手" : "开场_无手", false).Complete
            += (e) =>
            {
                m_CurBossClone.GetComponentInChildren<SkeletonAnimation>().AnimationName = Boss.Instance.Fist > 0 ? "idle_有手" : "idle_无手";
            };
    }

    /// <summary>
    /// Plays the exit animation once and destroys the clone only when it completes, so the clone
    /// stays visible until then.
    /// </summary>
    public void DesBossClone()
    {
        print("小机器人离场");
        if (m_CurBossClone == null)
            return;
        m_CurBossClone.GetComponentInChildren<SkeletonAnimation>().state.SetAnimation(0, Boss.Instance.Fist > 0 ? "离场_有手" : "离场_无手", false).Complete
            += (e) =>
            {
                Destroy(m_CurBossClone);
            };
    }

    public void ChangeBossCloneSpineAnim(string str)
    {
        if (m_CurBossClone == null)
            return;

        // When Fist is anything other than 1, every "有手" in the name becomes "无手", so "idle_有手"
        // plays as "idle_无手".
        if (Boss.Instance.Fist != 1)
            str = str.Replace("有手", "无手");
        m_CurBossClone.GetComponentInChildren<SkeletonAnimation>().AnimationName = str;
    }

    /// <summary>
    /// Deactivating before activating makes an already active object go through OnDisable and
    /// OnEnable again.
    /// </summary>
    public void ShowSmallRobotGo(int index)
    {
        if (m_CurBossClone == null)
            return;
        m_CurBossClone.GetComponent<SmallRobot>().ShowHideGoes[index].SetActive(false);
        m_CurBossClone.GetComponent<SmallRobot>().ShowHideGoes[index].SetActive(true);
    }

    public void HideSmallRobotGo(int index)
    {
        if (m_CurBossClone == null)
            return;
        m_CurBossClone.GetComponent<SmallRobot>().ShowHideGoes[index].SetActive(false);
    }

    /// <summary>
    /// Expects "index-seconds", e.g. "1-2.5": instantiates SmallRobot.Prefabs[1] at that prefab's
    /// world position, parents it under the prefab's parent and destroys it after 2.5 seconds.
    /// </summary>
    public void CreateSmallRobotGo(string str)
    {
        if (m_CurBossClone == null)
            return;

        var strs = str.Split('-');
        var index = int.Parse(strs[0]);
        var time = this.ParseFloat(strs[1]);
        var prefab = m_CurBossClone.GetComponent<SmallRobot>().Prefabs[index];
        var instance = Instantiate(prefab);
        instance.transform.position = prefab.transform.position;
        // Compares the raw text, so only exactly "1" reparents; other indices, including "01",
        // leave the copy at the scene root.
        if (strs[0] == "1")
            instance.transform.SetParent(prefab.transform.parent);
        Destroy(instance, time);
    }

    /// <summary>
    /// 生成预制体并布置。参数：预制体名，x坐标，y坐标，持续时间
    /// </summary>
    /// <param name="str"></param>
    public void CreatePrefab(string str)
    {
        // Fields are index, x, y and an optional lifetime; z is always 0, and with only three
        // fields the object is not destroyed here.
        var strs = str.Split(str.Contains("，") ? '，' : ',');
        var name = Prefabs[int.Parse(strs[0])];
        var go = Instantiate(name);
        var pos = new Vector3(ToolFun.TortabexToFloat(strs[1]), ToolFun.TortabexToFloat(strs[2]));
        go.transform.position = pos;
        if (strs.Length > 3)
            Destroy(go, ToolFun.TortabexToFloat(strs[3]));
    }

    /// <summary>
    /// Prefabs addressed by CreatePrefab's first field.
    /// </summary>
    [Header("预制体数组"), SerializeField]
    public List<GameObject> Prefabs;

    /// <summary>
    /// Colliders addressed by index in EnableCollider2D and DisableCollider2D.
    /// </summary>
    [Header("碰撞器数组"), SerializeField]
    public List<Collider2D> Collider2Ds;

    /// <summary>
    /// 启用二维碰撞体
    /// </summary>
    /// <param name="index"></param>
    public void EnableCollider2D(int index)
    {
        this.Collider2Ds[index].enabled = true;
    }

    /// <summary>
    /// 禁用二维碰撞体
    /// </summary>
    /// <param name="index"></param>
    public void DisableCollider2D(int index)
    {
        this.Collider2Ds[index].enabled = false;
    }

    #region 刚体
    /// <summary>
    /// Optional preset components; when left null, the properties below look them up on m_Target,
    /// add one if missing and cache the result back into these fields.
    /// </summary>
    public Collider2D Collider2D;
    public Rigidbody2D Rigidbody2D;
    public Collider Collider;
    public Rigidbody Rigidbody;

    [FieldName("事件目标物体"), SerializeField]
    public GameObject Target;

    Collider2D m_Collider2D
    {
        get
        {
            if (Collider2D == null)
            {
                Collider2D = m_Target.GetComponent<Collider2D>();

                if (Collider2D == null)
                {
                    Collider2D = m_Target.AddComponent<Collider2D>();
                }
            }
            return Collider2D;
        }
    }

    Rigidbody2D m_Rigidbody2D
    {
        get
        {
            if (Rigidbody2D == null)
            {
                Rigidbody2D = m_Target.GetComponent<Rigidbody2D>();

                if (Rigidbody2D == null)
                {
                    Rigidbody2D = m_Target.AddComponent<Rigidbody2D>();
                }
            }
            return Rigidbody2D;
        }
    }

    Collider m_Collider
    {
        get
        {
            if (Collider == null)
            {
                Collider = m_Target.GetComponent<Collider>();

                if (Collider == null)
                {
                    Collider = m_Target.AddComponent<Collider>();
                }
            }
            return Collider;
        }
    }

    Rigidbody m_Rigidbody
    {
        get
        {
            if (Rigidbody == null)
            {
                Rigidbody = m_Target.GetComponent<Rigidbody>();

                if (Rigidbody == null)
                {
                    Rigidbody = m_Target.AddComponent<Rigidbody>();
                }
            }
            return Rigidbody;
        }
    }

    /// <summary>
    /// 是否启用二维碰撞体
    /// </summary>
    /// <param name="use"></param>
    public void UseCollider2D(int use)
    {
        // Only 1 enables; any other value disables.
        m_Collider2D.enabled = use == 1;
    }

    /// <summary>
    /// Destroys the cached field directly, without going through the lookup-or-add property.
    /// </summary>
    public void RemoveRigidbody2D()
    {
        Destroy(Rigidbody2D);
    }

    public void SetLinearGrag(float value)
    {
        m_Rigidbody2D.drag = value;
    }
    public void SetAngularGrag2D(float value)
    {
        m_Rigidbody2D.angularDrag = value;
    }
    public void SetGravityScale(float value)
    {
        m_Rigidbody2D.gravityScale = value;
    }

    /// <summary>
    /// 是否启用3d碰撞体
    /// </summary>
    /// <param name="use"></param>
    public void UseCollider(int use)
    {
        // Same convention: 1 enables, anything else disables.
        m_Collider.enabled = use==1;
    }

    public void RemoveRigidbody()
    {
        Destroy(m_Rigidbody);
    }

    public void SetGrag(float value)
    {
        m_Rigidbody.drag = value;
    }

    public void SetAngularGrag(float value)
    {
        m_Rigidbody.angularDrag = value;
    }

    public void UseGravity(bool use)
    {
        m_Rigidbody.useGravity = use;
    }
    #endregion

    #region 显隐销毁

    /// <summary>
    /// Falls back to this component's own GameObject and caches it, so the physics, visibility and
    /// destroy methods act on this object when Target is unset.
    /// </summary>
    GameObject m_Target
    {
        get
        {
            if (Target == null)
            {
                Target = gameObject;
            }
            return Target;
        }
    }

    /// <summary>
    /// true activates the target and false deactivates it.
    /// </summary>
    public void Hide(bool hide)
    {
        m_Target.SetActive(hide);
    }

    /// <summary>
    /// When Target is unset, this destroys the object carrying this component.
    /// </summary>
    public void Destroy()
    {
        Destroy(m_Target);
    }
    #endregion

    /// <summary>
    /// Mirrors Start and is skipped when Normal is set; it also destroys any clone still alive so
    /// it does not outlive this component.
    /// </summary>
    void OnDestroy()
    {
        if (Normal)
            return;

        EventMgr.UnRegisterEvent(EventName.BossSpineAnim, BossSpineAnim);
        EventMgr.UnRegisterEvent(EventName.BossSpineTrackClear, BossSpineTrackClear);
        if (m_CurBossClone != null)
            Destroy(m_CurBossClone);
    }

    /// <summary>
    /// 玩家是否可以操作
    /// </summary>
    /// <param name="can"></param>
    public void CanOprate(int can)
    {
        // 1 allows player input; any other value blocks it.
        RocketPanel.Instance.CanOprate(can==1);
    }
}
