/*
 * Each frame, once the camera is at height 20 or above and the current BGM's object name contains
 * a fixed fragment, it schedules a one-time achievement unlock, offers its transform as the BGM's
 * distance source, and switches tracks. Track 0 is requested while the player interacts with this
 * object's NPC, and track 1 otherwise while Self is active.
 */
using UnityEngine;

public class BGMTrackTool : MonoBehaviour
{
    public GameObject Self;
    /// <summary>
    /// Keeps the achievement timer to one scheduling per component.
    /// </summary>
    private bool m_First = true;
    private Dranelor.InteractableObject m_InteractableObject;

    void Start()
    {
        m_InteractableObject = GetComponent<Dranelor.InteractableObject>();
    }

    private void Update()
    {
        // Below this camera height the component does nothing.
        if (CameraFollow.Instance.transform.position.y < 20)
        {
            return;
        }
        if (BGM.Instance != null && BGM.Instance.gameObject.name.Contains("街机房"))
        {
            if (m_First)
            {
                // Unlocks the achievement 7000 milliseconds later.
                int time = TimeManager.Timer.AddTimeTask((a) =>
                {
                    print("首次进入街机房");
                    BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.FirstEnterBar);
                }, 7000, TimeUnit.Millisecond, 1);
            }
            m_First = false;
            // Only fills an empty Source, so an already assigned one is kept.
            if (BGM.Instance.Source == null)
            {
                BGM.Instance.Source = transform;
            }
            if (BaseSingleTon<Dranelor.IntermissionManager>.Instance.CurInteractionNpc ==  m_InteractableObject.enumInteractableObject.GetHashCode()
                && Player.InTheInteraction && BGM.Instance.m_CurTrack == 1)
            {
                ToolFun.ExecuteEvents("【BGM轨道，0】");
                return;
            }
            // Track 1 is requested only while Self is active and the player is not interacting
            // with this object's NPC.
            if (Self.activeInHierarchy)
            {
                if (BaseSingleTon<Dranelor.IntermissionManager>.Instance.CurInteractionNpc != m_InteractableObject.enumInteractableObject.GetHashCode()
                    || !Player.InTheInteraction)
                {
                    if (BGM.Instance.m_CurTrack == 0)
                    {
                        ToolFun.ExecuteEvents("【BGM轨道，1】");
                    }
                }
            }
        }
    }
}
