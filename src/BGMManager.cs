/*
 * Runs the rocket game's reward (wormhole) stage and the three music layers that go with it. Enter
 * waits on GameManagerRocket.In, clears the normal stars and puts the rocket on the fixed Points
 * lanes. It then crossfades normal music out and reward music in. While RewardStage is set, either
 * Update (timer mode) or CreateAll (NewMode) spawns weighted-random group prefabs. Exit reverses
 * this: it moves the rocket up by a random jump and restores camera follow and level state.
 * PlayerMove steps between lanes, and Play swaps clips from string keys.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BGMManager : TortabexMono
{
    [FieldNameAttribute("主角切换轨道过度用时")]
    public float MoveAnimTime = 0.2f;
    [FieldNameAttribute("主角切换轨道移动曲线")]
    public Ease MoveEase = Ease.Linear;

    /// <summary>
    /// Mix factors for each track; fades and GameStart multiply them by AudioMgr.MusicVolume and
    /// AudioMgr.GlobalVolume.
    /// </summary>
    [FieldNameAttribute("背景音量")]
    public float BgVolume;
    [FieldNameAttribute("普通曲子音量")]
    public float NormalVolume;
    [FieldNameAttribute("奖励曲子音量")]
    public float RewardVolume;

    /// <summary>
    /// Each track has an A and a B clip; Play chooses between them by the letter after the dash in
    /// its key.
    /// </summary>
    [FieldNameAttribute("背景不循环")]
    public AudioClip BgA;
    [FieldNameAttribute("背景循环")]
    public AudioClip BgB;

    [FieldNameAttribute("普通不循环")]
    public AudioClip NormalA;
    [FieldNameAttribute("普通循环")]
    public AudioClip NormalB;

    [FieldNameAttribute("奖励不循环")]
    public AudioClip RewardA;
    [FieldNameAttribute("奖励循环")]
    public AudioClip RewardB;

    [FieldNameAttribute("播放背景曲子的组件")]
    public AudioSource Bg;
    [FieldNameAttribute("播放普通曲子的组件")]
    public AudioSource Normal;
    [FieldNameAttribute("播放奖励曲子的组件")]
    public AudioSource Reward;
    [FieldNameAttribute("动画组件")]
    public Animator Anim;

    [FieldNameAttribute("星球移动速度")]
    public float MoveSpeed;
    [FieldNameAttribute("小组的创建点位")]
    public Vector3 CreatePosition;
    /// <summary>
    /// Update spawns a new group once the highest transform in Trans is below this Y.
    /// </summary>
    [FieldNameAttribute("最高星球Y值低于这个值会创建新的组")]
    public float MinY;

    [Header("点位设置")]
    public List<Vector3> Points;

    [Header("音游元素配置")]
    public List<Data> Datas;

    [HideInInspector]
    public List<Transform> Trans = new List<Transform>();

    private int m_CurIndex;

    /// <summary>
    /// Datas index of the last spawned group; -1 means the first draw is never rerolled.
    /// </summary>
    int m_OldIndex = -1;

    Tween m_MoveTween;

    Tween m_Tween1;
    Tween m_Tween2;

    List<GameObject> m_Gos = new List<GameObject>();

    /// <summary>
    /// Seconds left in the reward stage: set from config by Enter, counted down by Update outside
    /// NewMode, and forced to -1 by CreateAll. Create spawns nothing once it is zero or below.
    /// </summary>
    private float m_RemainRewardTime;

    /// <summary>
    /// Sum of Datas weights, computed once in Start; later edits to Datas are not added.
    /// </summary>
    float m_TotalWeight = 0;

    public static BGMManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Only the background is audible at first; normal and reward stay silent until GameStart
        // or Enter raises them.
        Bg.volume = AudioMgr.MusicVolume * AudioMgr.GlobalVolume * BgVolume;
        Normal.volume = 0;
        Reward.volume = 0;
        Datas.ForEach(a => m_TotalWeight += a.Weight);
    }

    /// <summary>
    /// 黑洞进入
    /// </summary>
    /// <returns></returns>
    public IEnumerator Enter()
    {
        // Clears the lane-move lock, because a killed move tween never runs its onComplete and the
        // flag could stay set.
        m_Move = false;

        // R lets Exit run once per entry; R1 stays true until Exit has finished.
        R = true;

        R1 = true;

        yield return StartCoroutine(GameManagerRocket.Instance.In(0.25f));

        Trans.Clear();

        // Entries may already be destroyed, hence the null check.
        GameManagerRocket.Instance.Stars.ForEach(a =>
        {
            if(a!=null)
            Destroy(a.gameObject);
        });

        GameManagerRocket.Instance.Stars.Clear();

        GameManagerRocket.Instance.ClearEmptyGroupGo();

        GameManagerRocket.Instance.RewardStage = true;

        m_RemainRewardTime = GameManagerRocket.Instance.Config.WormholeDuration;

        PlayerRocket.Instance.Body.sprite = GameManagerRocket.Instance.Config.Reward;

        // Running fades are killed first so two tweens never drive the same volume at once.
        m_Tween1.Kill();
        m_Tween2.Kill();

        m_Tween1 = DOTween.To(() => Normal.volume, a => Normal.volume = a, 0, 0.25f);
        m_Tween2 = DOTween.To(() => Reward.volume, a => Reward.volume = a, AudioMgr.MusicVolume * AudioMgr.GlobalVolume * RewardVolume, 0.25f);

        PlayerRocket.Instance.transform.eulerAngles = Vector3.zero;
        m_CurIndex = 1;
        PlayerRocket.Instance.transform.position = Points[1];
        PlayerRocket.Instance.Trail.Clear();

        // Moving the camera to x -5000 makes CameraFollowRocket.LateUpdate show the reward
        // background (it tests x < -500); follow is off so it stays put.
        CameraFollowRocket.Instance.transform.position = new Vector3(-5000,7.2f,-10);

        CameraFollowRocket.Instance.Follow = false;

        PlayerRocket.Instance.Effect(PlayerRocket.EffectStep.默认状态);

        // Started before Out, so in NewMode spawning begins during the fade, and CreateAll ends
        // the stage itself.
        if (GameManagerRocket.Instance.Config.NewMode)
            StartCoroutine(CreateAll());

        yield return StartCoroutine(GameManagerRocket.Instance.Out(0.25f));

        // The flag is cleared before the popup, so each save shows it once.
        if(BaseSingleTon<SaveManager>.Instance.CurSave2Data.FirstWormhole)
        {
            BaseSingleTon<SaveManager>.Instance.CurSave2Data.FirstWormhole = false;
            //Event
            EventMgr.ExecuteEvent(EventName.ShowTC, new object[1] { "小火箭虫洞弹窗" });
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// 黑洞退出
    /// </summary>
    /// <returns></returns>
    public IEnumerator Exit()
    {
        // Any later call returns at once, because R is cleared on the first.
        if (!R)
            yield break;

        R = false;

        // When time ran out, the rocket flies 30 units up over 2 s and the fade starts at 1.75 s;
        // an exit with time left only fades.
        if(m_RemainRewardTime <= 0)
        {
            m_MoveTween.Kill();
            PlayerRocket.Instance.transform.DOMoveY(PlayerRocket.Instance.transform.position.y + 30,2);
            yield return new WaitForSeconds(1.75f);
            StartCoroutine(GameManagerRocket.Instance.In(0.25f));
            yield return new WaitForSeconds(0.25f);
        }
        else
        {
            StartCoroutine(GameManagerRocket.Instance.In(0.25f));
            yield return new WaitForSeconds(0.25f);
        }

        // If play has ended (Step 0) during the fade, everything is torn down and this manager
        // destroys itself instead of resuming flight.
        if (PlayerRocket.Instance == null || GameManagerRocket.Instance.Step == 0)
        {
            m_Gos.ForEach(a => Destroy(a));
            m_Gos.Clear();
            Trans.Clear();
            m_MoveTween.Kill();
            m_Tween1.Kill();
            m_Tween2.Kill();
            GameManagerRocket.Instance.RewardStage = false;
            Destroy(gameObject);
            yield break;
        }

        //计算相对于普通火箭可以提前多少跳的高度
        float jumpHeight = ToolFun.GetRandomFormV2(GameManagerRocket.Instance.Config.WormholeJumpDistanceRange);
        // The jump is added to mileage and to both Old trackers alike, so they stay in step with
        // the new height.
        PlayerRocket.Instance.Mileage += jumpHeight;
        //看当前速度火箭能跳的高度
        PlayerRocket.Instance.JumpHeight = jumpHeight;
        PlayerRocket.Instance.OldY += jumpHeight;
        PlayerRocket.Instance.OldBlackWormholeY += jumpHeight;

        m_MoveTween.Kill();

        m_Tween1.Kill();
        m_Tween2.Kill();

        m_Tween1 = DOTween.To(() => Normal.volume, a => Normal.volume = a, AudioMgr.MusicVolume * AudioMgr.GlobalVolume * NormalVolume, 0.25f);
        m_Tween2 = DOTween.To(() => Reward.volume, a => Reward.volume = a, 0, 0.25f);

        GameManagerRocket.Instance.RewardStage = false;

        PlayerRocket.Instance.Body.sprite = GameManagerRocket.Instance.Config.Noraml;

        // The camera snaps back to x 0 at the new mileage; x above -500 turns the normal
        // background back on.
        CameraFollowRocket.Instance.transform.position = new Vector3(0, PlayerRocket.Instance.Mileage, -10);

        CameraFollowRocket.Instance.Follow = true;

        // A rocket still orbiting is detached on both sides, so the star drops its reference too.
        if (PlayerRocket.Instance.Surrounding)
        {
            PlayerRocket.Instance.Surrounding = false;
            PlayerRocket.Instance.m_OldPos = DefaultDef.Vector3;
            PlayerRocket.Instance.Star.Player = null;
            PlayerRocket.Instance.Star = null;
        }

        //主角回到当前Y值下方10米
        PlayerRocket.Instance.transform.position = new Vector3(0, PlayerRocket.Instance.Mileage - 10, 0);

        PlayerRocket.Instance.Speed = GameManagerRocket.Instance.Config.Speed;

        PlayerRocket.Instance.OtherMove = Vector3.zero;

        PlayerRocket.Instance.Effect(PlayerRocket.EffectStep.启动);

        GameManagerRocket.Instance.CurIndex = 0;

        GameManagerRocket.Instance.CurStarMaxY = PlayerRocket.Instance.Mileage;

        GameManagerRocket.Instance.GroupChindMaxY = PlayerRocket.Instance.Mileage;

        GameManagerRocket.Instance.GroupFirstStarY = PlayerRocket.Instance.Mileage;

        // The dictionary indexer throws if WormholeGroupId is not a key.
        GameManagerRocket.Instance.CurSmallGroup = GameManagerRocket.Instance.SmallGroupDic[GameManagerRocket.Instance.Config.WormholeGroupId];

        yield return new WaitForSeconds(0.25f);

        // Groups are destroyed only after the wait, while Out has not yet started.
        m_Gos.ForEach(a => Destroy(a));
        m_Gos.Clear();
        Trans.Clear();

        StartCoroutine(GameManagerRocket.Instance.Out(0.25f));

        R1 = false;
    }

    [HideInInspector]
    public bool R;

    [HideInInspector]
    public bool R1;

    [HideInInspector]
    public bool m_Move;

    /// <summary>
    /// 玩家移动
    /// <param name="dir"> >0右边  <0左边 </param>
    /// </summary>
    public void PlayerMove(int dir)
    {
        // Input is dropped while a move tween runs; its onComplete releases the lock.
        if (m_Move)
            return;

        m_Move = true;

        // Example: with 3 points at index 2, dir +1 stays 2; any dir size is clamped to
        // 0..Count-1.
        m_CurIndex = Mathf.Clamp(m_CurIndex + dir,0, Points.Count - 1); //最大值减去1

        m_MoveTween.Kill();

        m_MoveTween = PlayerRocket.Instance.transform.DOMove(Points[m_CurIndex], MoveAnimTime).SetEase(MoveEase);
       
        m_MoveTween.onComplete += () => {
        m_Move = false;
        };
    }

    public void Play(string str)
    {
        // Keys look like "type-A"; a key without a dash throws on index 1, and an unknown type
        // does nothing.
        string type = str.Split('-')[0];
        string isAB = str.Split('-')[1];

        switch (type)
        {
            case "背景":
                Bg.clip = isAB == "A" ? BgA : BgB;
                Bg.Play();
                Bg.volume = AudioMgr.MusicVolume;
                break;
            case "普通":
                Normal.clip = isAB == "A" ? NormalA : NormalB;
                Normal.Play();
                // Normal and reward start muted or audible according to RewardStage, so only the
                // layer that fits the stage is heard.
                Normal.volume = GameManagerRocket.Instance.RewardStage ? 0 : AudioMgr.MusicVolume;
                break;
            case "奖励":
                Reward.clip = isAB == "A" ? RewardA : RewardB;
                Reward.Play();
                Reward.volume = GameManagerRocket.Instance.RewardStage ? AudioMgr.MusicVolume : 0;
                break;
        }
    }

    public IEnumerator CreateAll()
    {
        // Example: WormholeCount 5, interval 2, Offset 3 spawns at 0, 2, 4, 6 and 8 s, then Exit
        // starts at 13 s through its time-up branch because of the -1.
        for (int i = 0; i < GameManagerRocket.Instance.Config.WormholeCount; i++)
        {
            Create();

            yield return new WaitForSeconds(GameManagerRocket.Instance.Config.WormholeInterval);
        }

        yield return new WaitForSeconds(GameManagerRocket.Instance.Config.Offset);

        m_RemainRewardTime = -1;

        StartCoroutine(Exit());
    }

    private object Create()
    {
        if (m_RemainRewardTime <= 0)
            return null;

        Data data = new Data();
        int index;
        // Roulette pick: weights 1 and 3 give a total of 4; a roll of 2.5 passes 1, then 4 > 2.5
        // picks index 1. It rerolls while it equals the previous index, unless Datas has one
        // entry.
        do
        {
            index = 0;
            var randomPercent = UnityEngine.Random.Range(0, m_TotalWeight);
            var currPercent = 0f;
            foreach (var item in Datas)
            {
                currPercent += item.Weight;
                if (currPercent > randomPercent)
                {
                    data = item;
                    break;
                }
                index++;
            }
        } while (index == m_OldIndex && Datas.Count > 1); //避免两个相同的组邻近，影响体验
        m_OldIndex = index;

        // Placed at CreatePosition and kept in m_Gos so Exit, Clear and OnDestroy can destroy it.
        GameObject go = Instantiate(data.Prefab);
        go.transform.position = CreatePosition;

        m_Gos.Add(go);

        return null;
    }

    [Serializable]
    public struct Data
    {
        [FieldNameAttribute("小组")]
        public GameObject Prefab;
        [FieldNameAttribute("出现权重")]
        public float Weight;
    }

    private void Update()
    {
        // Timer and height-based spawning run only in play (Step 1), in the reward stage and
        // outside NewMode.
        if (GameManagerRocket.Instance.Step != 1)
            return;

        if (!GameManagerRocket.Instance.RewardStage)
            return;

        if (!GameManagerRocket.Instance.Config.NewMode)
        {
            m_RemainRewardTime -= Time.deltaTime;
            if (m_RemainRewardTime <= 0 && R)
            {
                // Stops every coroutine on this manager, including a running Enter, before Exit
                // starts.
                Instance.StopAllCoroutines();
                StartCoroutine(Exit());
            }

            if (Trans.Count == 0)
                Create();
            else
            {
                // Sorted descending, so list[0] is the highest; one new group is spawned whenever
                // even that one is below MinY.
                List<Transform> list = Trans.OrderByDescending(a => a.transform.position.y).ToList();
                var tr = (Transform)list[0];
                if (tr.transform.position.y < MinY)
                    Create();
            }
        }
    }

    public void GameStart()
    {
        Normal.volume = AudioMgr.MusicVolume * AudioMgr.GlobalVolume * NormalVolume;
    }

    /// <summary>
    /// Silences the two stage tracks and destroys spawned groups; the background keeps playing and
    /// RewardStage is left unchanged.
    /// </summary>
    public void Clear()
    {
        Normal.volume = 0;
        Reward.volume = 0;
        StopAllCoroutines();
        m_Gos.ForEach(a => Destroy(a));
        m_Gos.Clear();
        Trans.Clear();
    }

    public override void OnDestroy()
    {

        StopAllCoroutines();
        m_Gos.ForEach(a => Destroy(a));
        m_Gos.Clear();
        Trans.Clear();

        base.OnDestroy();
    }

    /// <summary>
    /// Acts on all three sources, so UnPause resumes each where it stopped.
    /// </summary>
    public void Pause()
    {
        Bg.Pause();
        Normal.Pause();
        Reward.Pause();
    }

    public void UnPause()
    {
        Bg.UnPause();
        Normal.UnPause();
        Reward.UnPause();
    }
}
