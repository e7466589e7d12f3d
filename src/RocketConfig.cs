/*
 * Holds the rocket game's tuning values as a ScriptableObject asset, grouped under inspector
 * headers for fuel, steering, space jumps, scouting, audio and spawning. Most members are plain
 * serialized data for other code to read. The lists of small structs act as lookup tables keyed by
 * mileage or by a health ratio. Two methods turn a mileage into a value by finding the band that
 * contains it in Tables5 or Tables4, and both expect those rows sorted by ascending Mileage.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The attribute adds an entry to the editor's Create menu, and fileName is the default name given
/// to each new asset.
/// </summary>
[CreateAssetMenu(fileName = "小火箭数据", menuName = "创建小火箭数据")]
public class RocketConfig : ScriptableObject
{
    [Header("燃料")]
    [FieldName("蓄力时的速度倍率")]
    public float XuliSpeedRate;
    [FieldName("蓄力氮气消耗速度")]
    public float XuliCostN2;
    [FieldName("蓄力氧气消耗速度")]
    public float XuliCostO2;
    [FieldName("氮气星球额外出现概率")]
    public float N2AppearRate;
    [FieldName("氧气星球额外出现概率")]
    public float O2AppearRate;
    [FieldName("初始氮气上限")]
    public float InitN2Max;
    [FieldName("解锁科技后氮气上限")]
    public float ScienceN2Max;
    [FieldName("初始氧气上限")]
    public float InitO2Max;
    [FieldName("解锁科技后氧气上限")]
    public float ScienceO2Max;

    [Header("操控")]
    [FieldName("转向速度1")]
    public float TurnSpeed1;
    [FieldName("转向速度2")]
    public float TurnSpeed2;
    [FieldName("转向氮气消耗速度")]
    public float TrunCostN2Speed;
    [FieldName("转向氧气消耗速度")]
    public float TrunCostO2Speed;
    [FieldName("飞行加速速度倍率")]
    public float SpeedUpRate;
    [FieldName("飞行减速速度倍率")]
    public float SpeedDownRate;
    [FieldName("加速减速氮气消耗速度")]
    public float TrunSpeedCostN2Speed;
    [FieldName("加速减速氧气消耗速度")]
    public float TrunSpeedCostO2Speed;
    [FieldName("加速减速消耗降低倍率")]
    public float TrunSpeedCostMinusRate;
   
    [Header("空间跃迁")]
    [FieldName("黑洞跃迁距离范围")]
    public Vector2 BlackJumpDistanceRange;
    [FieldName("虫洞跃迁距离范围")]
    public Vector2 WormholeJumpDistanceRange;
    [FieldName("虫洞持续时长")]
    public float WormholeDuration;
    [FieldName("每次虫洞小组数量")]
    public int WormholeCount;
    [FieldName("每个小组时长")]
    public float WormholeInterval;
    [FieldName("退出延迟时长")]
    public float Offset;
    [FieldName("新模式")]
    public bool NewMode;
    [FieldName("初始黑洞跃迁距离1")]
    public Vector2 StartJumpDistanceRange1;
    [FieldName("初始黑洞跃迁距离2")]
    public Vector2 StartJumpDistanceRange2;

    [Header("空间望远镜")]
    [FieldName("视野移动速度")]
    public float ViewMoveSpeed;
    [FieldName("视野还原速度")]
    public float ViewBackSpeed;
    [FieldName("1级视野距离")]
    public float ViewDistance1;
    [FieldName("2级视野距离")]
    public float ViewDistance2;
    [FieldName("瞄准线长度1")]
    public float AimLineLength1;
    [FieldName("瞄准线长度2")]
    public float AimLineLength2;

    [Header("空间望远镜")]
    [FieldName("侦察机飞行速度")]
    public float ScoutMoveSpeed;
    [FieldName("侦察机雷达持续时长")]
    public float ScoutDuration;
    [FieldName("侦察机数量1")]
    public int ScoutCount1;
    [FieldName("侦察机数量2")]
    public int ScoutCount2;
    [FieldName("侦察距离1")]
    public float ScoutDistance1;
    [FieldName("侦察距离2")]
    public float ScoutDistance2;


    /// <summary>
    /// Header only draws a label above the next field in the inspector and changes no stored data.
    /// </summary>
    [Header("------------其他------------")]
    [EnumName("破纪录音效")]
    public EnumAudioClip Best;
    [EnumName("开始游戏蓄力音效")]
    public EnumAudioClip StartClip;
    [EnumName("长按返回蓄力音效")]
    public EnumAudioClip BackXuliClip;
    [EnumName("环绕音效")]
    public EnumAudioClip SurrundingClip;
    [EnumName("蓄力音效")]
    public EnumAudioClip XuliClip;
    [EnumName("蓄力中断")]
    public EnumAudioClip XuliStop;
    [EnumName("射出音效")]
    public EnumAudioClip ShootClip;
    [EnumName("蓄力射出音效")]
    public EnumAudioClip ShootClip1;

    [EnumName("加氧音效")]
    public EnumAudioClip AddO2;
    [EnumName("加燃料音效")]
    public EnumAudioClip AddN2;
    [EnumName("掉头音效")]
    public EnumAudioClip TurnClip;
    [EnumName("进入黑洞音效")]
    public EnumAudioClip EnterBlackClip;
    [FieldName("进入黑洞音效延时")]
    public float EnterBlackClipDelay;
    [FieldName("黑洞持续音效延时")]
    public float EnterBlackClipDelay1;
    [EnumName("黑洞持续")]
    public EnumAudioClip BlackDurationClip;
    [EnumName("游戏结束")]
    public EnumAudioClip GameoverClip;

    [EnumName("打开菜单")]
    public EnumAudioClip OpenClip;
    [EnumName("收起菜单")]
    public EnumAudioClip FoldClip;
    [EnumName("升级购买")]
    public EnumAudioClip BuyOrLevelUp;
    [EnumName("开启科技")]
    public EnumAudioClip OpenScience;
    [EnumName("关闭科技")]
    public EnumAudioClip CloseScience;
    [EnumName("火箭从基地出来")]
    public EnumAudioClip Start;
    [EnumName("进入气泡")]
    public EnumAudioClip EnterBubble;
    [EnumName("气泡破裂")]
    public EnumAudioClip BubbleBroken;

    [EnumName("确定")]
    public EnumAudioClip Confirm;
    [EnumName("选择")]
    public EnumAudioClip Selected;
    [EnumName("撞毁")]
    public EnumAudioClip Des;

    [EnumName("登陆音效")]
    public List<EnumAudioClip> AddSocreClips;

    [Header("登录特效")]
    public List<GameObject> Effects;


    [FieldName("线速度模式")]
    public bool LinearVelocity;
    [FieldName("小火箭飞行速度")]
    public float Speed;
    [FieldName("普通环节小火箭贴图")]
    public Sprite Noraml;
    [FieldName("奖励环节小火箭贴图")]
    public Sprite Reward;
    [FieldName("蓄力音效起始间隔")]
    public float StartInterval;
    [FieldName("蓄力音效最小间隔")]
    public float MinInterval;
    [FieldName("蓄力音效间隔变小速度")]
    public float IntervalDownSpeed;
    [FieldName("侦察机预制体")]
    public GameObject Plane;
    [FieldName("接引星球")]
    public GameObject Prefab;
    [FieldName("组星球跟主角距离小于多少开始确定子物体")]
    public float ChangeDistance;
    [FieldName("氧气星球最小间隔")]
    public float O2Interval;
    [FieldName("燃料星球最小间隔")]
    public float FuelInterval;
    [FieldName("禁止重复登陆")]
    public bool ForbidPepetition;
    [FieldName("能否回头")]
    public bool CanBack;
    [FieldName("加分UI预制体")]
    public GameObject AddSocre;
    [FieldName("虫洞的迎接组ID")]
    public int WormholeGroupId;
    [FieldName("黑洞的迎接组ID")]
    public int BlackGroupId;
    [FieldName("多少米消耗1氧气")]
    public float OCost;
    /// <summary>
    /// Initializers such as this 20 only seed newly created assets; once an asset is saved, its
    /// serialized value is what gets loaded.
    /// </summary>
    [FieldName("比里程小多少时相机不追踪")]
    public float FollowMin = 20;
    [FieldName("初始创建多少米星球")]
    public float InitCreateHeight = 50;
    [FieldName("最高星球与主角高度小于多少米就创建新的星球")]
    public float CreateOffset = 30;
    [Header("虫洞黑洞刷新相关")]
    [FieldName("最小间隔")]
    public float IntervalWormholeBlack;
    [FieldName("最低刷新高度")]
    public float MinYWormholeBlack;
    [FieldName("基础概率")]
    public float WormholeBlackBaseRate;
    [FieldName("距离转换概率")]
    public float DistanceRate;
    [FieldName("最高概率")]
    public float MaxWormholeBlackRate;
    [FieldName("虫洞占比")]
    public float WormholeRate;


    [Header("血量和补给概率配置")]
    public List<Table1> Tables1;
    /// <summary>
    /// Serializable lets Unity store these structs inside the lists and edit them in the inspector.
    /// </summary>
    [System.Serializable]
    public struct Table1{
        [FieldName("血量比例")]
        public float HpRate;
        [FieldName("变成补给概率")]
        public float AppearRate;
        [FieldName("补给是氧气概率")]
        public float O2;
        [FieldName("补给是燃料概率")]
        public float N2;
    }
    [Header("里程对概率的修正配置")]
    public List<Table2> Tables2;
    [System.Serializable]
    public struct Table2{
        [FieldName("里程")]
        public float Mileage;
        [FieldName("变成补给概率的系数")]
        public float Rate;
    }
    [Header("里程与保底的对应关系配置")]
    public List<Table3> Tables3;
    [System.Serializable]
    public struct Table3
    {
        [FieldName("里程")]
        public float Mileage;
        [FieldName("兜底间隔")]
        public float Max;
    }
    [Header("里程与星球基础分")]
    public List<Table4> Tables4;
    [System.Serializable]
    public struct Table4{
        [FieldName("里程")]
        public float Mileage;
        [FieldName("星球分数")]
        public float StarScore;
    }

    [Header("里程与额外奖励货币")]
    public List<Table5> Tables5;
    [System.Serializable]
    public struct Table5{
        [FieldName("里程")]
        public float Mileage;
        [FieldName("额外货币")]
        public float ExtraCoin;
    }

    /// <summary>
    /// Returns the ExtraCoin of the row whose Mileage is strictly below m and whose next row's
    /// Mileage is strictly above it, with the last row open-ended. With rows at 0, 100 and 500: m =
    /// 250 fails row 0 (250 &lt; 100 is false) and matches row 1; m = 800 matches the last row; m =
    /// 0, m exactly 100 or 500, or an empty list matches nothing and returns 0.
    /// </summary>
    public float GetCurExtreCoin(float m){
        for (int i = 0; i < Tables5.Count; i++)
        {
            // The i == Count - 1 test short-circuits before Tables5[i+1] is read, so the last row
            // never indexes past the end.
            if(m > Tables5[i].Mileage && (i == Tables5.Count - 1 || m < Tables5[i+1].Mileage)){
                return Tables5[i].ExtraCoin;
            }
        }
        return 0;
    }

    /// <summary>
    /// Uses the same band search over Tables4 as GetCurExtreCoin, but when no row matches (m at or
    /// below the first Mileage, or exactly on a row's Mileage) it returns the first row's StarScore
    /// instead of 0. With rows at 0 and 200, m = 200 matches neither row and yields row 0's score.
    /// An empty Tables4 makes the fallback index throw ArgumentOutOfRangeException.
    /// </summary>
    public float GetCurExtreStarScore(float m){

        for (int i = 0; i < Tables4.Count; i++)
        {
            if(m > Tables4[i].Mileage && (i == Tables4.Count - 1 || m < Tables4[i+1].Mileage)){
                return Tables4[i].StarScore;
            }
        }
        
        return Tables4[0].StarScore;
    }

    /// <summary>
    /// These lists follow the methods in the source but are serialized and shown in the inspector
    /// like every other public field.
    /// </summary>
    [Header("燃料星球预制体数组")]
    public List<GameObject> Fuels;
    [Header("氧气星球预制体数组")]
    public List<GameObject> O2s;

}
