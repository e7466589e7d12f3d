/*
 * Serializable wrapper holding a list of particle systems as one inspector field.
 */
using UnityEngine;
[System.Serializable]
public struct EffectList
{
    [Header("特效数组")]
    public System.Collections.Generic.List<ParticleSystem> Effects;
}
