using UnityEngine;

public class RocketCheck : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (PlayerRocket.Instance == null)
        {
            return;
        }

        if (PlayerRocket.Instance.Black)
        {
            return;
        }

        if (collision.tag == RocketTagEnum.Barrier.ToString())
        {
            if (PlayerRocket.Instance.I > 0)
            {
                return;
            }

            // While Surrounding is set, only a barrier collider named 实际效果 counts.
            if (PlayerRocket.Instance.Surrounding && collision.name != "实际效果")
            {
                return;
            }

            // 碰撞
            AudioMgr.PlaySound(PlayerRocket.Instance.Config.Des, AudioMgr.AudioType.Sound, true);
            print("撞到了障碍物" + collision.name);
            RocketPanel.Instance.DeathType.UpdateTrans(RocketPanel.Instance.DeathType1);
            PlayerRocket.Instance.Die();
        }
    }
}
