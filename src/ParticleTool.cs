using UnityEngine;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

[RequireComponent(typeof(ParticleSystem))]
public class ParticleTool : MonoBehaviour
{
    private ParticleSystem system = null;
    private ParticleSystem.MainModule main;
    void Start()
    {
        system = GetComponent<ParticleSystem>();
        main = system.main;
        main.stopAction = ParticleSystemStopAction.Callback;
    }
    public void OnParticleSystemStopped()
    {
        main.duration = main.startLifetime.constant;
        system.Play();
    }
}
