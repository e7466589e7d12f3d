/*
 * Exposes an enemy's boss flag, its GameObject, a weight and two position vectors, all writable
 * through setters.
 */
using DG.Tweening;
using UnityEngine;

namespace MyGame
{
    public interface IEnemy
    {
        /// <summary>
        /// 判断是不是Boss
        /// </summary>
        bool IsBoss { get; set; }

        GameObject Self { get; set; }
        Vector3 DeltaPos { get; set; }
        Vector3 OldPos { get; set; }
        float Weight { get; set; }
    }
}
