/*
 * Lists jump or take-off styles by EnumName label, spaced ten apart from None at 0.
 */
using UnityEngine;

namespace MyGame
{
    public enum FlyType
    {
        [EnumName("不需要跳")]
        None = 0,
        [EnumName("普通起跳")]
        NormalFly = 10,
        [EnumName("隐身起跳")]
        VanishFly = 20,
        [EnumName("技能起跳")]
        SkillFly = 30,
    }
}
