using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// Particle playback when timescale is zero.  时间为0的粒子播放
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class ParticaleUnscaled : MonoBehaviour
{
    private float m_LastTime;
    private ParticleSystem m_Particle;
    void Start()
    {
        m_Particle = GetComponent<ParticleSystem>();
        m_LastTime = Time.realtimeSinceStartup;
    }
    // Update is called once per frame
    void Update()
    {
        float delta = Time.realtimeSinceStartup - m_LastTime;
        m_Particle.Simulate(delta, true, false);
        m_LastTime = Time.realtimeSinceStartup;
    }
}
