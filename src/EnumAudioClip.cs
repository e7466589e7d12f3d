/*
 * Names sound effects and music tracks, each with an explicit integer value and an EnumName label.
 * Values fall into numeric bands, such as 1–102 with gaps, 151–161, 601–610, 10001 upward and
 * 200001–200044, and they are not declared in numeric order. Each member's name suffix matches its
 * value, and no two members share a value, so converting a value back to a name is unambiguous.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Unity stores an enum field in a serialized asset as its integer, so renumbering a member remaps
/// every saved reference to it, while renaming a member leaves those references intact.
/// </summary>
public enum EnumAudioClip
{
    /// <summary>
    /// An unset field of this type, or default(EnumAudioClip), reads as None because its value is
    /// zero.
    /// </summary>
    None=0,

    /// <summary>
    /// The member name carries only the number, and the readable name is the EnumName label; for
    /// example, A8 is labelled 射击 and equals 8.
    /// </summary>
    [EnumName("打字")]
    A1=1,

    [EnumName("加速打字")]
    A2=2,

    [EnumName("升级")]
    A3=3,

    [EnumName("跳跃")]
    A4=4,

    [EnumName("进入飞行")]
    A5=5,

    [EnumName("退出飞行")]
    A6=6,

    [EnumName("冲刺")]
    A7=7,

    [EnumName("射击")]
    A8=8,

    [EnumName("倒计时")]
    A9=9,

    [EnumName("小爆炸")]
    A10=10,

    [EnumName("大爆炸")]
    A11=11,

    [EnumName("抓握爆炸")]
    A12=12,

    [EnumName("分身爆炸")]
    A13=13,

    [EnumName("Logo出现")]
    A14=14,

    [EnumName("兑换雪花")]
    A15=15,

    [EnumName("获得雪花碎片")]
    A16=16,

    [EnumName("主角受击")]
    A17=17,

    [EnumName("Boss无敌受击")]
    A18=18,

    [EnumName("Boss多血受击")]
    A19=19,

    [EnumName("Boss少血受击")]
    A20=20,

    [EnumName("角色落地")]
    A21=21,

    [EnumName("弹窗出现")]
    A22=22,

    [EnumName("符卡释放失败")]
    A23=23,

    [EnumName("符卡切换成功")]
    A24=24,

    [EnumName("符卡切换失败")]
    A25=25,

    [EnumName("Boss小玉射击")]
    A26=26,

    [EnumName("Boss飞刀射击")]
    A27=27,

    [EnumName("Boss光圈射击")]
    A28=28,

    [EnumName("Boss激光")]
    A29=29,

    [EnumName("Boss蓄力")]
    A30=30,

    [EnumName("Boss圣光柱")]
    A31=31,

    [EnumName("Boss分身出现")]
    A32=32,

    [EnumName("Boss反弹")]
    A33=33,

    [EnumName("Boss阶段结束")]
    A34=34,

    [EnumName("子弹反弹")]
    A35=35,

    [EnumName("抓握1秒")]
    A36=36,

    [EnumName("抓握1.5秒")]
    A37=37,

    [EnumName("火焰剑")]
    A38=38,

    [EnumName("冰护盾破碎音效")]
    A39=39,

    [EnumName("灯笼点燃")]
    A40=40,

    [EnumName("灯笼熄灭")]
    A41=41,

    [EnumName("按钮点击1")]
    A42=42,

    [EnumName("按钮点击2")]
    A43=43,

    [EnumName("按钮点击3")]
    A44=44,

    [EnumName("选项切换1")]
    A45=45,

    [EnumName("选项切换2")]
    A46=46,

    [EnumName("选项切换3")]
    A47=47,

    [EnumName("删档成功")]
    A48=48,

    /// <summary>
    /// From A49 the labels turn to music intros and loops rather than one-shot effects, but the
    /// enum itself makes no distinction between the two kinds.
    /// </summary>
    [EnumName("关卡循环A")]
    A49=49,

    [EnumName("关卡循环B")]
    A50=50,

    [EnumName("主界面前奏")]
    A51=51,

    [EnumName("主界面循环")]
    A52=52,

    [EnumName("魔理沙循环A")]
    A53=53,

    [EnumName("魔理沙循环B")]
    A54=54,

    [EnumName("幕间A前奏")]
    A55=55,

    [EnumName("幕间A循环A")]
    A56=56,

    [EnumName("幕间A循环B")]
    A57=57,

    [EnumName("幕间A循环C")]
    A58=58,

    [EnumName("幕间B循环")]
    A59=59,

    [EnumName("琪露诺前奏")]
    A60=60,

    [EnumName("琪露诺循环B")]
    A61=61,

    /// <summary>
    /// The jump from 61 to 1762 has no effect on neighbouring members, because every value is
    /// written out; A1762 stays 1762 even if earlier members are removed or reordered.
    /// </summary>
    [EnumName("晴天前奏")]
    A1762=1762,

    [EnumName("晴天循环")]
    A1763=1763,

    [EnumName("雨天前奏")]
    A1764=1764,

    [EnumName("雨天循环")]
    A1765=1765,

    [EnumName("室内前奏")]
    A1766=1766,

    [EnumName("室内循环")]
    A1767=1767,

    /// <summary>
    /// Every label in the 10001–10006 block begins with 主角, and 10007 is still unused here.
    /// </summary>
    [EnumName("主角小激光")]
    A10001=10001,

    [EnumName("主角大炮弹反弹")]
    A10002=10002,

    [EnumName("主角大炮弹撞击")]
    A10003=10003,

    [EnumName("主角雪球爆炸")]
    A10004=10004,

    [EnumName("主角空投舱落地与开启")]
    A10005=10005,

    [EnumName("主角玩偶触发")]
    A10006=10006,

    [EnumName("皮丝_新激光")]
    A15001=15001,

    [EnumName("皮丝_召唤月球")]
    A15002=15002,

    [EnumName("皮丝_月球沉没")]
    A15003=15003,

    [EnumName("魔法瓶破裂")]
    A20001=20001,

    [EnumName("魔理沙砸地")]
    A20002=20002,

    [EnumName("魔理沙魔炮")]
    A20003=20003,

    [EnumName("妖梦_起跳")]
    A30001=30001,

    [EnumName("妖梦_冲刺A")]
    A30002=30002,

    [EnumName("妖梦_冲刺B")]
    A30003=30003,

    [EnumName("妖梦_冲刺砸地")]
    A30004=30004,

    [EnumName("妖梦_冲刺蓄力")]
    A30005=30005,

    [EnumName("妖梦_冲刺蓄力完成")]
    A30006=30006,

    [EnumName("妖梦_剑气")]
    A30007=30007,

    [EnumName("场景曲_冰屋")]
    A40001=40001,

    [EnumName("萃香猛拳")]
    A40002=40002,

    [EnumName("萃香缩小")]
    A40003=40003,

    [EnumName("萃香砸地")]
    A40004=40004,

    [EnumName("萃香吸收")]
    A40005=40005,

    [EnumName("萃香砸地警示音")]
    A40006=40006,

    [EnumName("小萃香跃起")]
    A40007=40007,

    [EnumName("通讯器开启")]
    A50001=50001,

    [EnumName("通讯器关闭")]
    A50002=50002,

    [EnumName("通讯器铃声")]
    A50003=50003,

    [EnumName("能量装置销毁爆炸")]
    A50004=50004,

    [EnumName("能量装置降温")]
    A50005=50005,

    [EnumName("能量装置首次弹出")]
    A50006=50006,

    [EnumName("能量装置弹出")]
    A50007=50007,

    [EnumName("能量装置缩入")]
    A50008=50008,

    [EnumName("能量装置警报声")]
    A50009=50009,

    [EnumName("小无人机射击")]
    A50010=50010,

    [EnumName("小无人机销毁爆炸")]
    A50011=50011,

    [EnumName("小无人机自爆蓄力")]
    A50012=50012,

    /// <summary>
    /// 50101 and 50201 start sub-bands inside the 50000s, leaving 50013–50100 and 50107–50200
    /// unused.
    /// </summary>
    [EnumName("陆行机器人脚步声")]
    A50101=50101,

    [EnumName("陆行机器人大爆炸")]
    A50102=50102,

    [EnumName("陆行机器人怒吼")]
    A50103=50103,

    [EnumName("河童与机器人的导弹爆炸")]
    A50104=50104,

    [EnumName("河童信号劫持")]
    A50105=50105,

    [EnumName("掉落物Buff碰撞")]
    A50106=50106,

    [EnumName("大机器人飞走时")]
    A50201=50201,

    [EnumName("大机器人靠近时")]
    A50202=50202,

    [EnumName("大机器人加农炮开火")]
    A50203=50203,

    [EnumName("大机器人机甲破坏")]
    A50204=50204,

    [EnumName("大机器人机甲大破")]
    A50205=50205,

    [EnumName("大机器人手臂卸装")]
    A50206=50206,

    [EnumName("大机器人手臂弹射")]
    A50207=50207,

    [EnumName("大机器人拳头接入")]
    A50208=50208,

    [EnumName("河童蓄力1秒")]
    A60001=60001,

    [EnumName("河童蓄力2秒")]
    A60002=60002,

    [EnumName("河童炮台发射")]
    A60003=60003,

    [EnumName("河童炮弹爆炸")]
    A60004=60004,

    [EnumName("河童电磁冲击波射击")]
    A60005=60005,

    [EnumName("河童散热")]
    A60006=60006,

    [EnumName("河童地雷爆炸")]
    A60007=60007,

    [EnumName("河童大转转砸地")]
    A60008=60008,

    [EnumName("观众欢呼")]
    A60009=60009,

    [EnumName("阿文气流命中")]
    A60010=60010,

    [EnumName("阿文气流爆炸")]
    A60011=60011,

    [EnumName("阿文拍照")]
    A60012=60012,

    /// <summary>
    /// A99999 is labelled 无音效 but is a different member from None, so a comparison against None
    /// (value 0) treats it as a real clip value.
    /// </summary>
    [EnumName("无音效")]
    A99999=99999,

    /// <summary>
    /// A62 to A78 are declared after A99999, yet Enum.GetValues returns values sorted by magnitude,
    /// so A62 follows A61 there.
    /// </summary>
    [EnumName("开战小动画")]
    A62=62,

    [EnumName("死亡动画")]
    A63=63,

    [EnumName("技能释放提示")]
    A64=64,

    [EnumName("卸装物品")]
    A65=65,

    [EnumName("纸页切换_暂停界面")]
    A66=66,

    [EnumName("纸页切换_战斗配置界面")]
    A67=67,

    [EnumName("装备物品")]
    A68=68,

    [EnumName("鼠标拖拽")]
    A69=69,

    [EnumName("战斗配置界面选中音效")]
    A70=70,

    [EnumName("BOSS符卡宣言")]
    A71=71,

    [EnumName("符卡_冰能汲取音效")]
    A72=72,

    [EnumName("护盾破碎")]
    A73=73,

    [EnumName("绀珠之药")]
    A74=74,

    [EnumName("太鼓")]
    A75=75,

    [EnumName("绝对零度")]
    A76=76,

    [EnumName("决着")]
    A77=77,

    [EnumName("完美决着")]
    A78=78,

    /// <summary>
    /// No member has the value 79, so (EnumAudioClip)79 compiles but yields an unnamed value:
    /// Enum.IsDefined returns false for it and ToString returns "79".
    /// </summary>
    [EnumName("皮丝循环A")]
    A80=80,

    [EnumName("皮丝循环B")]
    A81=81,

    [EnumName("妖梦循环A")]
    A82=82,

    [EnumName("妖梦循环B")]
    A83=83,

    [EnumName("萃香前奏")]
    A84=84,

    [EnumName("萃香循环")]
    A85=85,

    [EnumName("场景曲_魔法森林")]
    A86=86,

    [EnumName("场景曲_鲵吞亭前奏")]
    A87=87,

    [EnumName("场景曲_鲵吞亭循环")]
    A88=88,

    [EnumName("场景曲_大温泉街前奏")]
    A89=89,

    [EnumName("场景曲_大温泉街循环")]
    A90=90,

    [EnumName("场景曲_幽寂村落前奏")]
    A91=91,

    [EnumName("场景曲_幽寂村落循环")]
    A92=92,

    [EnumName("荷取循环")]
    A93=93,

    [EnumName("阿文_P1_循环A")]
    A94=94,

    [EnumName("阿文_P1_循环B")]
    A95=95,

    [EnumName("阿文_P2_循环A")]
    A96=96,

    [EnumName("阿文_P2_循环B")]
    A97=97,

    /// <summary>
    /// Values 98 to 100 are also unnamed, so A101 and A102 form a separate pair after the 80–97
    /// entries.
    /// </summary>
    [EnumName("美宵Duang")]
    A101=101,

    [EnumName("道具奖励界面音效")]
    A102=102,

    /// <summary>
    /// 151–161 is a contiguous run of intro/loop pairs; for example, 场景曲_街机房 has two pairs, 151/152
    /// and 153/154.
    /// </summary>
    [EnumName("场景曲_街机房_纯音乐前奏")]
    A151=151,

    [EnumName("场景曲_街机房_纯音乐循环")]
    A152=152,

    [EnumName("场景曲_街机房_人声前奏")]
    A153=153,

    [EnumName("场景曲_街机房_人声循环")]
    A154=154,

    [EnumName("场景曲_河童工厂_前奏")]
    A155=155,

    [EnumName("场景曲_河童工厂_循环")]
    A156=156,

    [EnumName("场景曲_日式庭院P1_前奏")]
    A157=157,

    [EnumName("场景曲_日式庭院P1_循环")]
    A158=158,

    [EnumName("场景曲_日式庭院P2_单独循环")]
    A159=159,

    [EnumName("紧张刺激的漫画过场曲_前奏")]
    A160=160,

    [EnumName("紧张刺激的漫画过场曲_循环")]
    A161=161,


    /// <summary>
    /// 201–206 are contiguous, and the labels from 203 to 206 all begin with 关卡6.
    /// </summary>
    [EnumName("幕间2充能动画")]
    A201=201,

    [EnumName("铃仙演出")]
    A202=202,

    [EnumName("关卡6笨蛋倒地音效")]
    A203=203,

    [EnumName("关卡6黑屏风声")]
    A204=204,

    [EnumName("关卡6阿文振翅风声")]
    A205=205,

    [EnumName("关卡6白屏切换风声")]
    A206=206,


    [EnumName("主角砍击少血")]
    A501=501,

    [EnumName("主角砍击多血")]
    A502=502,

    [EnumName("砍击连段C")]
    A503=503,


    /// <summary>
    /// 601–610 run without gaps, and A608 and A609 are labelled as the A and B parts of the
    /// P1-to-P2 change.
    /// </summary>
    [EnumName("超级阴阳玉_一版_A")]
    A601=601,

    [EnumName("超级阴阳玉_一版_B")]
    A602=602,

    [EnumName("超级阴阳玉_二版_A")]
    A603=603,

    [EnumName("超级阴阳玉_二版_B")]
    A604=604,

    [EnumName("追逐战_P1")]
    A605=605,

    [EnumName("追逐战Part2_循环A")]
    A606=606,

    [EnumName("追逐战Part2_循环B")]
    A607=607,

    [EnumName("追逐战_P1到P2_A")]
    A608=608,

    [EnumName("追逐战_P1到P2_B")]
    A609=609,

    [EnumName("追逐战_风")]
    A610=610,

    /// <summary>
    /// Numerically, 3250 sits between 1767 and 10001, so GetValues lists A3250 there even though it
    /// is declared among the 600s.
    /// </summary>
    [EnumName("新成员加入勇者队伍")]
    A3250=3250,

    /// <summary>
    /// 100001, 150000 and 150001 each stand alone. The largest value, 200044, is far below the int
    /// limit of 2147483647, which is the default underlying type of this enum.
    /// </summary>
    [EnumName("对话界面_出示物品")]
    A100001=100001,

    [EnumName("真正的符卡释放音效")]
    A150000=150000,

    [EnumName("真正的符卡释放失败音效")]
    A150001=150001,

    /// <summary>
    /// The space before = is cosmetic, and the values run unbroken from 200001 to 200044.
    /// </summary>
    [EnumName("图鉴界面_切换页签")]
    A200001 =200001,

    [EnumName("图鉴界面_切换立绘")]
    A200002 =200002,

    [EnumName("图鉴界面_选中")]
    A200003 =200003,

    [EnumName("超新星爆炸")]
    A200004 =200004,

    [EnumName("打开菜单")]
    A200005 =200005,

    [EnumName("发射侦察兵")]
    A200006 =200006,

    [EnumName("购买升级")]
    A200007 =200007,

    [EnumName("火箭持续喷射大")]
    A200008 =200008,

    [EnumName("火箭持续喷射中")]
    A200009 =200009,

    [EnumName("火箭持续喷射小")]
    A200010 =200010,

    [EnumName("火箭从基地出来")]
    A200011 =200011,

    [EnumName("火箭发射")]
    A200012 =200012,

    [EnumName("火箭蓄力发射")]
    A200013 =200013,

    [EnumName("进入气泡")]
    A200014 =200014,

    [EnumName("开灯")]
    A200015 =200015,

    [EnumName("气泡破裂")]
    A200016 =200016,

    [EnumName("确定")]
    A200017 =200017,

    [EnumName("收起菜单")]
    A200018 =200018,

    [EnumName("星球破碎1")]
    A200019 =200019,

    [EnumName("星球破碎2")]
    A200020 =200020,

    [EnumName("选择")]
    A200021 =200021,

    [EnumName("游戏失败")]
    A200022 =200022,

    [EnumName("侦察兵发射")]
    A200023 =200023,

    [EnumName("撞毁")]
    A200024 =200024,

    [EnumName("进入黑洞")]
    A200025 =200025,

    [EnumName("黑洞持续")]
    A200026 =200026,

    /// <summary>
    /// ScoreLevel n maps to 200026 + n, so ScoreLevel1 is 200027 and ScoreLevel9 is 200035, and the
    /// nine levels occupy a contiguous run.
    /// </summary>
    [EnumName("ScoreLevel1")]
    A200027 =200027,

    [EnumName("ScoreLevel2")]
    A200028 =200028,

    [EnumName("ScoreLevel3")]
    A200029 =200029,

    [EnumName("ScoreLevel4")]
    A200030 =200030,

    [EnumName("ScoreLevel5")]
    A200031 =200031,

    [EnumName("ScoreLevel6")]
    A200032 =200032,

    [EnumName("ScoreLevel7")]
    A200033 =200033,

    [EnumName("ScoreLevel8")]
    A200034 =200034,

    [EnumName("ScoreLevel9")]
    A200035 =200035,

    [EnumName("菜单收起打开")]
    A200036 =200036,

    [EnumName("啫喱按钮")]
    A200037 =200037,

    [EnumName("低分星球")]
    A200038 =200038,

    [EnumName("高分星球")]
    A200039 =200039,

    [EnumName("黑洞飞行")]
    A200040 =200040,

    [EnumName("黑洞吸入")]
    A200041 =200041,

    [EnumName("小火箭发射")]
    A200042 =200042,

    [EnumName("小火箭解除蓄力")]
    A200043 =200043,

    /// <summary>
    /// A200044 is the largest value, and because every value is explicit, members appended after it
    /// change no existing number.
    /// </summary>
    [EnumName("小火箭转向")]
    A200044 =200044,
}
