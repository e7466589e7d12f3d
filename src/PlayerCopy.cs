/*
 * Shows the pause panel when the InputMgr.StartD event fires, ignoring its float argument; the
 * handler is subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;


public class PlayerCopy : MonoBehaviour
{
    void Start()
    {
        InputMgr.StartD += AAA;
    }

    private void OnDestroy()
    {
        InputMgr.StartD -= AAA;
    }

    private void AAA(float obj)
    {
        if (PausePanel.Instance.gameObject.activeInHierarchy)
        {
            return;
        }
        // Pause is blocked while any listed panel or either UI mask is active in the hierarchy.
        if (!FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy && !TuJianTongJiPanel.Instance.gameObject.activeInHierarchy && !AchievementWallPanel.Instance.gameObject.activeInHierarchy && !CompassPanel.Instance.gameObject.activeInHierarchy && !MusicAppreciationPanel.Instance.gameObject.activeInHierarchy && !UIMgr.Instance.PanelFadeMask.gameObject.activeInHierarchy && !UIMgr.Instance.ZhuanChangMask.gameObject.activeInHierarchy)
        {
            PausePanel.Instance.Show();
        }
    }
}
