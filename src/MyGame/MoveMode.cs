/*
 * Movement modes spaced ten apart, with None at 0, labelled as ordinary movement, as the default
 * value.
 */
using UnityEngine;

namespace MyGame
{
    public enum MoveMode
    {
        [EnumName("普通移动")]
        None = 0,
        [EnumName("跳跃移动")]
        Jump = 10,
        [EnumName("瞬移")]
        Flash = 20,
        [EnumName("魔理沙落地")]
        MarisaFall = 30,
        [EnumName("魔理沙起飞")]
        MarisaFly = 40,
        [EnumName("灵梦跳跃")]
        ReimuJump = 50,
    }
}
