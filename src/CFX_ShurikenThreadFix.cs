using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#if (UNITY_EDITOR)
using UnityEditor;
#endif

public class CFX_ShurikenThreadFix : MonoBehaviour {

	private ParticleSystem[] systems;

	private void OnEnable () {
		systems = this.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem system in systems) {
			system.Stop(true);
			system.Clear(true);
		}
		StartCoroutine("WaitFrame");
	}

	IEnumerator WaitFrame () {
		yield return null;

		foreach (ParticleSystem system in systems) {
			system.Play(true);
		}
	}
}
