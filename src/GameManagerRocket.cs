/*
 * Runs one rocket run from start to game over. GameStart resets all placement state, spawns the
 * player and first star, and then sets Step to 1. From then on, Update calls CreateStar while the
 * highest placed star is below InitCreateHeight or less than CreateOffset above the player.
 * CreateStar places the current small group one entry at a time, each at a random offset above the
 * group's base height. GetGroup picks the next group by weighted draws over unlocked big groups
 * and then their small groups, unless NeedBlackOrWormhole first forces a black-hole or wormhole
 * group. Group tables are built from config in Start, and unlock states are read from save data at
 * slot 2.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single scene manager reached through the static Instance, which Awake sets and OnDestroy clears.
/// </summary>
public class GameManagerRocket : MonoBehaviour
{
    [FieldName("分数线")] public Transform Line;
    [FieldName("小火箭数据配置表")]
    public RocketConfig Config;
    [FieldName("过度用的纯黑场景遮罩")]
    public SpriteRenderer Mask;
    [FieldName("第一个星球预制体")]
    public GameObject FirstStar;
    [FieldName("主角预制体")]
    public GameObject PlayerPrefab;
    [FieldName("BGM预制体")]
    public GameObject BgmPrefab;
    [FieldName("临时场景预制体")]
    public GameObject TempScene;
    [FieldName("假的主角")]
    public GameObject FakerPlayer;
    /// <summary> 数据组</summary>
    public class BigGroup
    {
        [FieldName("唯一ID")]
        public int UniqueID;
        [FieldName("ID")]
        public int ID;
        [FieldName("相关小组ID")]
        public List<int> SmallGroupsID;
        [FieldName("解锁条件")]
        public string Condtion;
        [FieldName("权重")]
        public float Weight;
    }

    /// <summary> 小数据组</summary>
    public class SmallGroup
    {
        [FieldName("唯一ID")]
        public int UniqueID;
        [FieldName("ID")]
        public int ID;
        [FieldName("解锁条件")]
        public string Condtion;
        [FieldName("预制体数组数组")]
        public List<List<string>> PrefabListList;
        [FieldName("创建的高度数组")]
        public List<string> Point;
        [FieldName("权重")]
        public float Weight;
        [FieldName("不能重复使用")]
        public bool CantReuse;
        [FieldName("不连续")]
        public bool NotNear;
    }
    /// <summary>
    /// Filled in Start from the big-group config; GetGroup draws from it.
    /// </summary>
    public List<BigGroup> BigGroupDatas;
    public List<SmallGroup> SmallGroupDatas;
    /// <summary>
    /// Backing map for SmallGroupDic, keyed by SmallGroup.ID rather than UniqueID.
    /// </summary>
    private Dictionary<int, SmallGroup> m_SmallGroupDic;
    /// <summary>
    /// Every StarBase initialised during the run, including those nested inside group containers;
    /// Clear empties it.
    /// </summary>
    [HideInInspector]
    public List<StarBase> Stars = new List<StarBase>();
    /// <summary>
    /// Container objects that have no StarBase of their own; Update destroys them once they are 150
    /// units below the camera.
    /// </summary>
    [HideInInspector]
    public List<GameObject> EmptyGroupGo = new List<GameObject>();
    [HideInInspector]
    public float CurO2Y;
    [HideInInspector]
    public float CurFuelY;
    [HideInInspector]
    public float CurMaxDisembarkY;
    /// <summary>
    /// Y of the most recently placed entry; Update compares it with InitCreateHeight and with the
    /// player height to decide when to create more.
    /// </summary>
    [HideInInspector]
    public float CurStarMaxY = 22;
    /// <summary>当前生成的最大物体Y值，用于判断创建时机</summary>
    [HideInInspector]
    public float GroupChindMaxY = 22;
    /// <summary>
    /// Base height of the current small group, captured when CurIndex is 0; every entry's Point
    /// offset is added to this, not to the previous entry's height.
    /// </summary>
    [HideInInspector]
    public float GroupFirstStarY = 22;
    /// <summary>
    /// Position within CurSmallGroup.PrefabListList and Point; CreateStar advances it.
    /// </summary>
    [HideInInspector]
    public int CurIndex;
    /// <summary>当前拿到的小组合</summary>
    [HideInInspector]
    public SmallGroup CurSmallGroup;
    /// <summary>
    /// IDs of every small group fully placed this run, checked against CantReuse; GameStart clears
    /// it.
    /// </summary>
    private List<int> m_OldGroupIDs = new List<int>();
    /// <summary>
    /// ID of the last group accepted by the weighted draw, checked against NotNear; -999 means
    /// none.
    /// </summary>
    private int m_OldGroupID = -999;
    /// <summary>
    /// Run phase: GameStart sets 1, which enables star creation in Update, and Gameover sets 2.
    /// </summary>
    [HideInInspector]
    public int Step;
    /// <summary>是否正在走奖励发放阶段</summary>
    [HideInInspector]
    public bool RewardStage;
    /// <summary>
    /// Countdown decremented each frame by TimeManager.DeltaTime; OnApplicationFocus sets it very
    /// high while unfocused and to 0.25 on return.
    /// </summary>
    private float m_CantOprate;
    /// <summary>
    /// Counts down in Update by scaled Time.deltaTime.
    /// </summary>
    [HideInInspector]
    public float Delay = 1f;
    [HideInInspector]
    public GameObject m_TempScene;
    [HideInInspector]
    public GameObject m_BgmGo;
    /// <summary>上次使用了类型组，为了下一个星球补偿</summary>
    private bool m_UsedMaxY;
    [HideInInspector]
    public float Mileage; //当前进度的米数
    /// <summary>
    /// Mileage reference for O2PAdd; once the player is more than 300 past it, the oxygen bonus
    /// becomes 1.
    /// </summary>
    public float O2OldY;
    public static GameManagerRocket Instance;
    /// <summary>是否解锁黑洞</summary>
    public bool UnlockBlack => SaveManager.Instance.CurSave2Data.RocketScienceOpenState[2] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[2] > 0;
    /// <summary>是否解锁虫洞</summary>
    public bool UnlockWormhole => SaveManager.Instance.CurSave2Data.RocketScienceOpenState[2] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[2] > 1;
    /// <summary>
    /// Builds the ID map on first use or whenever it is empty; Dictionary.Add throws if two small
    /// groups share an ID.
    /// </summary>
    public Dictionary<int, SmallGroup> SmallGroupDic
    {
        get
        {
            if (m_SmallGroupDic == null || m_SmallGroupDic.Count == 0)
            {
                m_SmallGroupDic = new Dictionary<int, SmallGroup>();
                SmallGroupDatas.ForEach(a => { m_SmallGroupDic.Add(a.ID, a); });
            }
            return m_SmallGroupDic;
        }
    }
    private float m_OldTimescale = 1f;
    public float CantOprate { get => m_CantOprate; set => m_CantOprate = value; }

    /// <summary>
    /// The fade uses SetUpdate(true) so it runs on unscaled time, while the WaitForSeconds that
    /// follows it uses scaled time.
    /// </summary>
    public IEnumerator In(float time)
    {
        Mask.color = new Color(0, 0, 0, 0);
        Mask.gameObject.SetActive(true);
        Mask.DOFade(1, time).SetUpdate(true);
        yield return new WaitForSeconds(time);
    }
    public IEnumerator Out(float time)
    {
        Mask.DOFade(0, time).SetUpdate(true);
        yield return new WaitForSeconds(time);
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    public async void GameStart()
    {
        // The 0.4 second cooldown on RocketPanel rejects repeated calls before any state changes.
        if (RocketPanel.Instance.m_CD > 0)
        {
            return;
        }
        RocketPanel.Instance.m_CD = 0.4f;
        // Also aborts while DynamicPanel.ExistTC is true; by this point the cooldown has already
        // been set.
        if (DynamicPanel.Instance.ExistTC)
        {
            return;
        }
        RocketPanel.Instance.UpdateSlider();
        RocketPanel.Instance.Warning.SetActive(false);
        Line.gameObject.SetActive(false);
        // Places the score line at the saved best mileage used as a Y coordinate; the line is
        // shown at the end only if that best exceeds 50.
        Line.transform.position = new Vector3(Line.transform.position.x, SaveManager.Instance.CurSave2Data.RocketBestMileage);
        RocketPanel.Instance.ShowPage(4);
        // A coin total of zero is raised to 100 when a run starts.
        if (SaveManager.Instance.CurSave2Data.RocketTotalCoin == 0)
        {
            SaveManager.Instance.CurSave2Data.RocketTotalCoin = 100;
        }
        bool isa = false;
        //未开
        if (!RocketPanel.Instance.A)
        {
            // Without A, the screen fades to black over 0.15 seconds and the method awaits 150 ms,
            // so the reset happens behind the mask; isa records which branch ran.
            Mask.color = new Color(0, 0, 0, 0);
            Mask.gameObject.SetActive(true);
            Mask.DOFade(1, 0.15f).SetUpdate(true);
            await Task.Delay(150);
        }
        else
        {
            isa = true;
        }
        CameraFollowRocket.Instance.XRange = Vector2.zero;
        RocketPanel.Instance.OpenGamePage();
        EmptyGroupGo.ForEach(a => { if (a != null) { Destroy(a); } });
        EmptyGroupGo.Clear();
        Time.timeScale = 1;
        // Zeroing the height trackers makes Update fill stars from the bottom up to
        // InitCreateHeight once Step becomes 1.
        CurO2Y = 0;
        CurFuelY = 0;
        GroupChindMaxY = 0;
        CurMaxDisembarkY = 0;
        CurStarMaxY = 0;
        m_OldGroupID = -999;
        m_OldGroupIDs.Clear();
        CurSmallGroup = null;
        CurIndex = 0;
        // Clear destroys the previous player and temporary scene and raises DesAllStar before the
        // new player is created.
        Clear();
        if (RocketPanel.Instance.A)
        {
            CameraFollowRocket.Instance.transform.position = CameraFollowRocket.Instance.InitPos;
        }
        else
        {
            CameraFollowRocket.Instance.Follow = true;
            CameraFollowRocket.Instance.transform.position = CameraFollowRocket.Instance.InitPos1;
        }
        FakerPlayer.gameObject.SetActive(false);
        // The new player is registered as PlayerRocket.Instance at once, because
        // NeedBlackOrWormhole, the PAdd properties and Gravitation all read it.
        var obj = Instantiate(PlayerPrefab);
        PlayerRocket.Instance = obj.GetComponent<PlayerRocket>();
        obj.name = Time.time.ToString();
        obj.SetActive(true);
        BGMManager.Instance.GameStart();
        // The temporary scene is recreated on every start; while the TempScene prefab is assigned,
        // Update creates no stars.
        if (TempScene != null)
        {
            if (m_TempScene != null)
            {
                Destroy(m_TempScene);
            }
            m_TempScene = Instantiate(TempScene);
            m_TempScene.SetActive(true);
        }
        // The first star keeps its prefab position and does not move CurStarMaxY.
        var star = Instantiate(FirstStar);
        star.SetActive(true);
        star.GetComponent<StarBase>().Init();
        Stars.Add(star.GetComponent<StarBase>());
        //创建第一步
        if (!isa)
        {
            /*关掉遮罩玩家开始移动*/
            await Task.Delay(100);
            // Step becomes 1 only after these delays, so generation starts after the new scene is
            // in place; in this branch the mask then fades out and hides.
            Step = 1;
            await Task.Delay(200);
            Mask.DOFade(0, 0.15f);
            await Task.Delay(150);
            Mask.gameObject.SetActive(false);
        }
        else
        {
            await Task.Delay(150);
            Step = 1;
        }

        // Reassigns the player reference if it was cleared during the awaits.
        if (PlayerRocket.Instance == null)
        {
            PlayerRocket.Instance = obj.GetComponent<PlayerRocket>();
        }
        Line.gameObject.SetActive(SaveManager.Instance.CurSave2Data.RocketBestMileage > 50);
        RocketPanel.Instance.Open1 = false;
    }
    public bool NeedBlackOrWormhole()
    {
        if (PlayerRocket.Instance == null)
        {
            return false;
        }
        if (!UnlockBlack)
        {
            return false;
        }
        // Measures from the higher of the two placement heights; no group is forced below
        // MinYWormholeBlack or within IntervalWormholeBlack of the last forced one.
        if (Mathf.Max(GroupChindMaxY, CurStarMaxY) < Config.MinYWormholeBlack)
        {
            return false;
        }
        //距离小于
        if (Mathf.Abs(PlayerRocket.Instance.OldBlackWormholeY - Mathf.Max(GroupChindMaxY, CurStarMaxY)) < Config.IntervalWormholeBlack)
        {
            return false;
        }
        // The chance grows linearly with distance past the interval and is capped at
        // MaxWormholeBlackRate. For example, base 0.1, DistanceRate 0.001, interval 100 and a gap
        // of 300 give 0.1 + 0.001 × 200 = 0.3.
        float per = Config.WormholeBlackBaseRate + Config.DistanceRate * (Mathf.Abs(PlayerRocket.Instance.OldBlackWormholeY - Mathf.Max(GroupChindMaxY, CurStarMaxY)) - Config.IntervalWormholeBlack);
        if (per >= Config.MaxWormholeBlackRate)
        {
            per = Config.MaxWormholeBlackRate;
        }
        if (UnityEngine.Random.Range(0f, 1f) < per)
        {
            // A second roll against WormholeRate picks group 111 when wormholes are unlocked,
            // otherwise 110; the lookup throws if that ID is not in the table.
            if (UnlockWormhole && UnityEngine.Random.Range(0f, 1f) < Config.WormholeRate)
            {
                CurSmallGroup = SmallGroupDic[111];
            }
            else
            {
                CurSmallGroup = SmallGroupDic[110];
            }
            CurIndex = 0;
            // Recording the spawn height here makes the next check measure from this forced group.
            PlayerRocket.Instance.OldBlackWormholeY = Mathf.Max(GroupChindMaxY, CurStarMaxY);
            return true;
        }
        else
        {
            return false;
        }
    }
    public void GetGroup()
    {
        // A forced black-hole or wormhole group replaces the weighted draw entirely.
        if (NeedBlackOrWormhole())
        {
            return;
        }
        CurSmallGroup = null;
        //首先获取大映射组
        List<BigGroup> unlockedBigGroup = new List<BigGroup>();
        BigGroupDatas.ForEach(a =>
        {
            //如果没条件或者条件达到了才解锁数据
            if (string.IsNullOrEmpty(a.Condtion) || ToolFun.ExecuteJudgeEvents(a.Condtion))
            {
                unlockedBigGroup.Add(a);
            }
        });

        //随机出权重
        float totalWeight = 0;
        // Roulette selection: with weights 1 and 3 the total is 4, and a draw of 2.5 passes the
        // running sum of 1 and stops at 4, picking the second group. Big groups compare with <=,
        // small groups with <.
        unlockedBigGroup.ForEach(a => { totalWeight += a.Weight; });
        float random = UnityEngine.Random.Range(0f, totalWeight);
        float current = 0;
        foreach (var item in unlockedBigGroup)
        {
            current += item.Weight;
            if (random <= current)
            {
                //随机出小组
                List<SmallGroup> useableGroups = new List<SmallGroup>();
                // Keeps small groups whose condition is empty or passes
                // ToolFun.ExecuteJudgeEvents; indexing SmallGroupDic with an ID missing from the
                // table throws, and the catch rethrows it.
                item.SmallGroupsID.ForEach(a =>
                {
                    try
                    {
                        if ((SmallGroupDic.ContainsKey(a) && string.IsNullOrEmpty(SmallGroupDic[a].Condtion)) || ToolFun.ExecuteJudgeEvents(SmallGroupDic[a].Condtion))
                        {
                            useableGroups.Add(SmallGroupDic[a]);
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                });

                // Redraws until the pick passes both CantReuse and NotNear; after 99 attempts the
                // whole selection restarts from the big groups by recursion.
                int num = 0;
                while (true)
                {
                    float totalWeight2 = 0;
                    useableGroups.ForEach(a => { totalWeight2 += a.Weight; });
                    float random1 = UnityEngine.Random.Range(0f, totalWeight2);
                    float current1 = 0;
                    foreach (var item1 in useableGroups)
                    {
                        current1 += item1.Weight;
                        //生成随机数
                        if (random1 < current1)
                        {
                            //生成成功
                            CurSmallGroup = item1;
                            CurIndex = 0;
                            break;
                        }
                    }
                    num++;
                    // No pick, for example when the usable list is empty or every weight is 0 so
                    // that 0 < 0 fails, restarts GetGroup.
                    if (CurSmallGroup == null)
                    {
                        GetGroup();
                        return;
                    }

                    if (CurSmallGroup.CantReuse && m_OldGroupIDs.Contains(CurSmallGroup.ID))
                    {
                        if (num < 99)
                        {
                            continue;
                        }
                    }
                    if (CurSmallGroup.NotNear && m_OldGroupID == CurSmallGroup.ID)
                    {
                        if (num < 99)
                        {
                            continue;
                        }
                    }
                    break;
                }
                if (num >= 99)
                {
                    print("重新从大组开始随机");
                    GetGroup();
                    return;
                }
                else
                {
                    // Only accepted draws update the NotNear reference.
                    m_OldGroupID = CurSmallGroup.ID;
                }
                break;
            }
        }
        // Groups 110 and 111 reached through the tables still obey the interval, measured here by
        // player mileage rather than spawn height; if they are too close, a fresh draw is made.
        if (CurSmallGroup.ID == 110 || CurSmallGroup.ID == 111)
        {
            if (Mathf.Abs(PlayerRocket.Instance.Mileage - PlayerRocket.Instance.OldBlackWormholeY) < Config.IntervalWormholeBlack)
            {
                GetGroup();
                return;
            }
            print("创建黑洞虫洞:" + PlayerRocket.Instance.OldBlackWormholeY + ":" + PlayerRocket.Instance.Mileage);
            PlayerRocket.Instance.OldBlackWormholeY = PlayerRocket.Instance.Mileage;
            print("小火箭里程:" + PlayerRocket.Instance.Mileage);
        }
    }
    /// <summary>
    /// 创建星球
    /// </summary>
    public void CreateStar()
    {
        // Restores normal time scale before placing.
        Time.timeScale = 1f;
        if (CurSmallGroup == null)
        {
            print("获取组");
            GetGroup();
            if (CurSmallGroup == null)
            {
                print("没正确拿到组");
            }
        }
        // Entry 0 of a group sets the group's base height from the highest point reached so far.
        if (CurIndex == 0)
        {
            GroupFirstStarY = Mathf.Max(GroupChindMaxY, CurStarMaxY);
        }
        print(CurSmallGroup.ID + ":" + CurIndex);
        // Each entry lists alternative prefab names, and one is picked uniformly at random.
        List<string> groups = CurSmallGroup.PrefabListList[CurIndex];
        var star = Instantiate(LoadPrefab(groups[UnityEngine.Random.Range(0, groups.Count)]));
        // Point entries hold a low-high offset pair: with 3-6 and a base of 40, the entry lands
        // between 43 and 46.
        string[] points = CurSmallGroup.Point[CurIndex].Split('-');
        float ypos = UnityEngine.Random.Range(ToolFun.TortabexToFloat(points[0]), ToolFun.TortabexToFloat(points[1]));
        // After a star whose YiDong flag was set, the next entry uses the top of its range instead
        // of a random height.
        if (m_UsedMaxY)
        {
            ypos = float.Parse(points[1]);
        }
        m_UsedMaxY = false;
        CurStarMaxY = GroupFirstStarY + ypos;
        star.transform.position = new Vector3(star.transform.position.x, CurStarMaxY);
        // A prefab with StarBase at its root counts as one star. Any other prefab is a container:
        // its child StarBase objects, hidden ones included, are initialised, and they raise
        // GroupChindMaxY.
        if (star.GetComponent<StarBase>() != null)
        {
            star.GetComponent<StarBase>().Init();
            Stars.Add(star.GetComponent<StarBase>());
            print("当前创建的星球的组ID是:" + CurSmallGroup.ID + ":" + star.name);
        }
        else
        {
            EmptyGroupGo.Add(star);
            if (star.GetComponent<AutoAdjust>() != null)
            {
                star.GetComponent<AutoAdjust>().Adjust();
            }
            if (star.GetComponent<AutoAdjust1>() != null)
            {
                star.GetComponent<AutoAdjust1>().Adjust();
            }
            star.transform.GetTsInChildrenIncludeHide<StarBase>().ForEach(a =>
            {
                a.Init();
                Stars.Add(a);
                if (a.transform.position.y > GroupChindMaxY)
                {
                    GroupChindMaxY = a.transform.position.y;
                }
            });
        }
        // After the last entry, the group ID joins the no-reuse history and the next group is
        // drawn at once, so the following call starts at CurIndex 0.
        CurIndex++;
        if (CurSmallGroup != null && CurIndex >= CurSmallGroup.PrefabListList.Count)
        {
            m_OldGroupIDs.Add(CurSmallGroup.ID);
            GetGroup();
        }
        if (star.GetComponent<StarBase>() != null && star.GetComponent<StarBase>().YiDong)
        {
            m_UsedMaxY = true;
        }
    }
    /// <summary>
    /// Prefab names from the group tables are loaded under a fixed Resources folder; an unknown
    /// name returns null.
    /// </summary>
    public GameObject LoadPrefab(string path)
    {
        return Resources.Load<GameObject>("预制体/" + path);
    }
    /// <summary>
    /// Gameover
    /// </summary>
    public void Gameover()
    {
        SaveManager.Instance.CurSave2Data.First = false;
        // Step 2 stops star creation in Update.
        Step = 2;
        RocketPanel.Instance.OpenGameover();
    }
    /// <summary>清楚空物体</summary>
    public void ClearEmptyGroupGo()
    {
        // Destroys every tracked container and empties the list.
        EmptyGroupGo.ForEach(a => { Destroy(a); });
        EmptyGroupGo.Clear();
    }
    /// <summary>
    /// 清空
    /// </summary>
    public void Clear()
    {
        // Uses the static Instance for the temporary scene, so it requires Awake to have run.
        if (PlayerRocket.Instance != null && PlayerRocket.Instance.gameObject != null)
        {
            Destroy(PlayerRocket.Instance.gameObject);
        }
        if (Instance.m_TempScene != null)
        {
            Destroy(Instance.m_TempScene);
        }
        // Star objects are removed through the DesAllStar event rather than by walking Stars.
        EventMgr.ExecuteEvent(EventName.DesAllStar, null);
        Stars.Clear();
    }
    #region 奖励概率叠加

    /// <summary>
    /// 障碍物
    /// </summary>
    public float ObstaclePAdd
    {
        get
        {
            if (PlayerRocket.Instance == null)
            {
                return 0;
            }
            float add = 0;
            // Grows by 0.00005 per metre, reaching 0.1 at 2000 m.
            add += PlayerRocket.Instance.Mileage * 0.00005f;
            return add;
        }

    }

    /// <summary>
    /// 氧气
    /// </summary>
    public float O2PAdd
    {
        get
        {
            if (PlayerRocket.Instance == null)
            {
                return 0;
            }
            float add = 0;
            // 0.3 times the missing oxygen fraction minus the mileage term; at half oxygen and
            // 1000 m this is 0.15 − 0.05 = 0.1.
            add += (1 - PlayerRocket.Instance.CurO / PlayerRocket.Instance.MaxO) * 0.3f;
            add -= PlayerRocket.Instance.Mileage * 0.00005f;
            // More than 300 past O2OldY overrides the result to 1.
            if (PlayerRocket.Instance.Mileage - O2OldY > 300)
            {
                add = 1;
            }
            return add;
        }

    }

    /// <summary>
    /// 燃料
    /// </summary>
    public float FuelPAdd
    {
        get
        {
            if (PlayerRocket.Instance == null)
            {
                return 0;
            }
            float add = 0;
            // Same shape as the oxygen bonus, but for fuel and without the distance override.
            add += (1 - PlayerRocket.Instance.CurFuel / PlayerRocket.Instance.MaxFuel) * 0.3f;
            add -= PlayerRocket.Instance.Mileage * 0.00005f;
            return add;
        }

    }
    /// <summary>
    /// 黑洞
    /// </summary>
    public float BlackPAdd
    {
        get
        {
            if (PlayerRocket.Instance == null)
            {
                return 0;
            }
            float add = 0;
            // The black-hole and wormhole bonuses only shrink as mileage grows.
            add -= PlayerRocket.Instance.Mileage * 0.00005f;
            return add;
        }

    }
    /// <summary>
    /// 虫洞
    /// </summary>
    public float WormholePAdd
    {
        get
        {
            if (PlayerRocket.Instance == null)
            {
                return 0;
            }
            float add = 0;
            add -= PlayerRocket.Instance.Mileage * 0.00005f;
            return add;
        }

    }
    #endregion

    private void Awake()
    {
        // Defaults to five science slots; the unlock checks read slot 2, so both lists need at
        // least three entries.
        if (SaveManager.Instance.CurSave2Data.RocketScienceLevel == null || SaveManager.Instance.CurSave2Data.RocketScienceLevel.Count == 0)
        {
            SaveManager.Instance.CurSave2Data.RocketScienceLevel = new List<int>() { 0, 0, 0, 0, 0 };
        }

        if (SaveManager.Instance.CurSave2Data.RocketScienceOpenState == null || SaveManager.Instance.CurSave2Data.RocketScienceOpenState.Count == 0)
        {
            SaveManager.Instance.CurSave2Data.RocketScienceOpenState = new List<int>() { 1, 1, 1, 1, 1 }; ;
        }
        UIMgr.Instance.SceneMask.gameObject.SetActive(false);
        // Instance is set here, before Start and before any GameStart call.
        Instance = this;
        print(UIMgr.Instance.SceneMask.gameObject.activeInHierarchy);
        RocketPanel.Instance.Show();

        if (UIMgr.Instance.SceneMask.gameObject.activeInHierarchy)
        {
            UIMgr.Instance.SceneMask.DOFade(0, 0.5f).onComplete += () => { UIMgr.Instance.SceneMask.gameObject.SetActive(false); };
        }
        MiniGameMgr.Instance.CurGameIndex = 0;
    }
    private void Start()
    {
        Line.gameObject.SetActive(false);
        // Registers handlers through which EventMgr queries the science unlocks.
        EventMgr.RegisterEvent("黑洞跃迁", Black1);
        EventMgr.RegisterEvent("黑洞", Black);
        EventMgr.RegisterEvent("虫洞", Wormhole);
        //创建物体大组关系
        BigGroupDatas = new List<BigGroup>();
        // Config rows that are null or have id 0 are skipped; the row id becomes UniqueID, and id1
        // becomes the ID used for lookups.
        ConfigManager.Instance.cfgBigGroup.AllConfigs.ForEach(a =>
        {
            if (a != null && a.id != 0)
            {
                BigGroup big = new BigGroup();
                big.UniqueID = a.id;
                big.ID = a.id1;
                big.SmallGroupsID = a.smallGroupsID;
                big.Condtion = a.condtion;
                big.Weight = a.weight;
                BigGroupDatas.Add(big);
            }
        });
        //创建物体小组关系
        SmallGroupDatas = new List<SmallGroup>();
        ConfigManager.Instance.cfgSmallGroup.AllConfigs.ForEach(a =>
        {
            if (a != null && a.id != 0)
            {
                SmallGroup small = new SmallGroup();
                small.UniqueID = a.id;
                small.ID = a.id1;
                small.Condtion = a.condtion;
                small.PrefabListList = new List<List<string>>();
                // Each prefab string is split on '-' into alternatives; the Point list is taken
                // over as is.
                a.prefabListList.ForEach(b => { small.PrefabListList.Add(b.Split('-').ToList()); });
                small.Point = a.point;
                small.Weight = a.weight;
                // Only the value 1 counts as true.
                small.CantReuse = a.cantReuse == 1 ? true : false;
                small.NotNear = a.notNear == 1 ? true : false;
                SmallGroupDatas.Add(small);
            }
        });
    }
    private object Wormhole(object[] arg)
    {
        // Passes the current unlock as 0 or 1 into ToolFun.EventTemplate, together with a setter
        // for the local copy.
        int a = UnlockWormhole ? 1 : 0;
        return ToolFun.EventTemplate(a, arg, x => { a = x; }, OwnerType.None);
    }
    private object Black(object[] arg)
    {
        int a = UnlockBlack ? 1 : 0;
        return ToolFun.EventTemplate(a, arg, x => { a = x; }, OwnerType.None);
    }
    private object Black1(object[] arg)
    {
        // Needs a science level above 2 in slot 2, one step beyond the wormhole unlock.
        int a = SaveManager.Instance.CurSave2Data.RocketScienceOpenState[2] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[2] > 2 ? 1 : 0;
        return ToolFun.EventTemplate(a, arg, x => { a = x; }, OwnerType.None);
    }
    public void CloseBgm()
    {
        if (Instance.m_BgmGo != null)
        {
            Destroy(Instance.m_BgmGo);
        }
    }
    private void Update()
    {
        // Delay runs on Time.deltaTime, while CantOprate runs on TimeManager.DeltaTime.
        Delay -= Time.deltaTime;
        CantOprate -= TimeManager.DeltaTime;
        if (Step == 1)
        {
            // Stars are generated only when no TempScene prefab is assigned and no reward stage is
            // running, and at most one is created per frame.
            if (TempScene == null)
            {
                if (!RewardStage)
                {
                    // First fills up to InitCreateHeight, then keeps the top entry at least
                    // CreateOffset above the player.
                    if (CurStarMaxY < Config.InitCreateHeight)
                    {
                        CreateStar();
                    }
                    else if (PlayerRocket.Instance != null && CurStarMaxY < PlayerRocket.Instance.transform.position.y + Config.CreateOffset)
                    {
                        CreateStar();
                    }
                }
            }
        }
        if (EmptyGroupGo != null && EmptyGroupGo.Count > 0)
        {
            // Iterates backwards so that RemoveAt does not skip entries; containers more than 150
            // units below the camera are destroyed.
            for (var i = EmptyGroupGo.Count - 1; i >= 0; i--)
            {
                if (EmptyGroupGo[i].transform.position.y < CameraFollowRocket.Instance.transform.position.y - 150)
                {
                    var go = EmptyGroupGo[i];
                    EmptyGroupGo.RemoveAt(i);
                    Destroy(go);
                }
            }
        }
    }
    private void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            // Saves the current time scale for refocus, pauses, and blocks input with a very large
            // countdown.
            m_OldTimescale = Time.timeScale;
            Time.timeScale = 0f;
            CantOprate = 100000000;
        }
        else
        {
            Time.timeScale = m_OldTimescale;
            // Leaves a short 0.25 second input lockout after focus returns.
            CantOprate = 0.25f;
        }
    }
    private void OnDestroy()
    {
        EventMgr.UnRegisterEvent("黑洞", Black);
        EventMgr.UnRegisterEvent("虫洞", Wormhole);
        // The static reference is cleared together with the object.
        Instance = null;
    }
}
