/*
 * Per-frame update whose body only tests whether Player.Instance exists.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// AimPlayer1
/// </summary>
public class AimPlayer1 : MonoBehaviour
{
	private void Update()
	{
		if (Player.Instance != null)
		{
		}
	}
}
