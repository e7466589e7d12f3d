/*
 * A falling pickup that copies BGMManager's MoveSpeed, registers its transform in BGMManager.Trans
 * and moves down each frame. When a Player-tagged collider touches it, a negative Score runs
 * BGMManager.Exit and any other Score adds to the player's score. Either way it plays an effect
 * and sound, shrinks over 0.15 s and destroys itself.
 */
using DG.Tweening;
using UnityEngine;

public class RocketRewardItem : MonoBehaviour {
    [EnumName("消除音效")]
    public EnumAudioClip EliminateClip;
    [FieldName("消除特效")]
    public GameObject EliminateEffect;

    [FieldName("分数")] public int Score;
    [HideInInspector]
    public float MoveSpeed;

    Tween m_Tween1;
    bool m_Die = false;

    void Start () {
        MoveSpeed = BGMManager.Instance.MoveSpeed;
        BGMManager.Instance.Trans.Add(transform);
	}

    private void OnTriggerEnter2D(Collider2D collision) {
        // m_Die blocks a second hit while the shrink tween is still running.
        if (m_Die) {
            return;
        }
        if (collision.tag == RocketTagEnum.Player.ToString()) {
            if (Score < 0) {
                BGMManager.Instance.StopAllCoroutines();
                // Starting Exit on GameManagerRocket keeps it outside the StopAllCoroutines call
                // just made on BGMManager.
                GameManagerRocket.Instance.StartCoroutine(BGMManager.Instance.Exit());
            } else {
                PlayerRocket.Instance.CurScore += Score;
            }
  
            m_Die = true;
            ToolFun.ShowEffect(EliminateEffect, transform.position);
            AudioMgr.PlaySound(EliminateClip, AudioMgr.AudioType.Sound);
            m_Tween1 = transform.DOScale(Vector3.zero, 0.15f);
            m_Tween1.onComplete += () => { Destroy(gameObject); };

        }
    }
    void Update () {
        //下落
        transform.position += new Vector3(0, -1, 0) * Time.deltaTime * MoveSpeed;
        if (transform.position.y < BGMManager.Instance.Points[0].y - 50) {
            Destroy(gameObject);
        }
    }

    private void OnDestroy() {
        m_Tween1.Kill();
        BGMManager.Instance.Trans.RemoveSafe(transform);
    }
}
