/*
 * Lists the targets a behaviour can name, each with a fixed integer value and an EnumName label
 * that, for most members, is the member name or a Chinese display name. Values run without gaps
 * from 0 to 30 and are all set explicitly, so reordering members does not change what a stored
 * value means.
 */
using UnityEngine;

namespace MyGame
{
    public enum EnumTargetId
    {
        None = 0,
        /// <summary>
        /// No target picked: the same value as None.
        /// </summary>
        NothingId = None,
        [EnumName("Player")]
        Player = 1,
        [EnumName("Boss")]
        Boss = 2,
        [EnumName("琪露诺")]
        琪露诺 = 3,
        [EnumName("皮丝")]
        皮丝 = 4,
        [EnumName("魔理沙")]
        Marisa = 5,
        [EnumName("妖梦")]
        Youmu = 6,
        [EnumName("老板娘")]
        Miyoi = 7,
        [EnumName("老板娘_1")]
        Miyoi_1 = 8,
        [EnumName("萃香")]
        Suika = 9,
        [EnumName("河童")]
        Kawa = 10,
        [EnumName("文文")]
        Aya = 11,
        [EnumName("灵梦")]
        Reimu = 12,
        [EnumName("哆来咪")]
        Doremy = 13,
        [EnumName("铃仙")]
        Reisen = 14,
        [EnumName("铃仙_1")]
        Reisen_1 = 15,
        [EnumName("因幡帝")]
        Tewi = 16,
        [EnumName("勤劳兔子")]
        Dranelor1 = 17,
        [EnumName("肥宅兔子")]
        Dranelor2 = 18,
        [EnumName("报童兔子")]
        Dranelor3 = 19,
        [EnumName("杂鱼兔子1")]
        Dranelor4 = 20,
        [EnumName("杂鱼兔子2")]
        Dranelor5 = 21,
        [EnumName("杂鱼兔子3")]
        Dranelor6 = 22,
        /// <summary>
        /// NoTarget is its own value, 23, separate from None and NothingId at 0, so a check against
        /// None does not match it.
        /// </summary>
        [EnumName("无目标")]
        NoTarget = 23,
        [EnumName("管理员")]
        管理员 = 24,
        [EnumName("敌人")]
        敌人 = 25,
        [EnumName("解说员")]
        解说员 = 26,
        [EnumName("电视机")]
        电视机 = 27,
        [EnumName("睡觉笨蛋")]
        睡觉笨蛋 = 28,
        [EnumName("睡觉笨蛋1")]
        睡觉笨蛋1 = 29,
        [EnumName("动画阿文")]
        动画阿文=30,
    }
}
