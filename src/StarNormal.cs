/*
 * Base behaviour for an orbitable star. Init marks the star as not yet landed on and copies
 * OrbitSpeed into CurOrbitSpeed. Disembark and PlayerExit are empty hooks for subclasses. AddScore
 * plays a sound and shows a floating "+score" text over the star for one second.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 可以环绕的星球：第一次登陆时补给氧气/燃料并加分
/// </summary>
public class StarNormal : StarBase
{
    [FieldName("星球图片")]
    public Transform StarGo;
    [FieldName("引力（环绕半径）")]
    public float Gravity;
    [FieldName("环绕速度")]
    public float OrbitSpeed;
    [FieldName("补给氧气（占上限的比例）")]
    public float O2;
    [FieldName("补给燃料（占上限的比例）")]
    public float N2;
    [FieldName("基础分数，为0时不加分")]
    public float Score;

    /// <summary>
    /// 当前环绕速度（角度/秒）
    /// </summary>
    [HideInInspector]
    public float CurOrbitSpeed;
    /// <summary>
    /// 还没有登陆过
    /// </summary>
    [HideInInspector]
    public bool New;
    /// <summary>
    /// 正在环绕的火箭
    /// </summary>
    [HideInInspector]
    public PlayerRocket Player;

    public override void Init()
    {
        // base.Init registers the destroy-all-stars event only on the first initialisation.
        base.Init();
        New = true;
        // CurOrbitSpeed is reset to the inspector value on every Init, discarding any runtime
        // change.
        CurOrbitSpeed = OrbitSpeed;
    }

    /// <summary>
    /// 火箭进入引力场登陆
    /// </summary>
    public virtual void Disembark()
    {
    }

    /// <summary>
    /// 火箭离开
    /// </summary>
    public virtual void PlayerExit()
    {
    }

    /// <summary>
    /// 播放加分音效，在星球的位置显示加分
    /// </summary>
    public void AddScore(int score, Color color, EnumAudioClip clip)
    {
        AudioMgr.PlaySound(clip, AudioMgr.AudioType.Sound);
        var go = Instantiate(GameManagerRocket.Instance.Config.AddSocre, RocketPanel.Instance.transform);
        // Same viewport-to-layout mapping as RocketMark.
        var dir = Camera.main.WorldToViewportPoint(transform.position);
        // Viewport coordinates from 0 to 1 are mapped onto a 1920x1080 layout centred on 0. A star
        // at viewport (0.75, 0.5) lands at (480, 0).
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(1920 * (dir.x - 0.5f), 1080 * (dir.y - 0.5f));
        var text = go.GetComponentInChildren<Text>();
        text.text = "+" + score;
        text.color = color;
        Destroy(go, 1f);
    }
}
