using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// 拍照
/// </summary>
public class PhotoFocus : TortabexMono
{
    [FieldName("聚焦用时")]
    public float m_FocusTime;
    [Header("拍摄范围")]
    public Vector4 m_PhotoRange;
    [FieldName("眩晕时长")]
    public float m_DizzyTime;
    [EnumName("拍照音效")]
    public EnumAudioClip m_PhotoClip;
    [FieldName("拍照特效")]
    public GameObject m_PhotoEffectPrefab;
    private int m_TaskID;
    void Start()
    {
        GetComponent<Animator>().Play("聚焦");
        GetComponent<Animator>().speed = 1f / m_FocusTime;
        EventMgr.RegisterEvent(EventName.DesAllEnemyBullets, Des);
        EventMgr.RegisterEvent(EventName.DesAllBullets, Des);
        EventMgr.RegisterEvent("停止拍摄", Des1);
        if (BaseMonoSingleTon<GameManager>.Instance.CDA1 > 0)//如果不是第一台相机
        {
            Destroy(gameObject);
        }
    }
    object Des1(object[] arg)
    {
        if ((arg[0] as GameObject).GetHashCode() == gameObject.GetHashCode())
        {
            return null;
        }
        print("停止拍摄，销毁其他相框");
        Destroy(gameObject);
        return null;
    }
    public override void OnDestroy()
    {
        EventMgr.UnRegisterEvent("停止拍摄", Des1);
        EventMgr.UnRegisterEvent(EventName.DesAllEnemyBullets, Des);
        EventMgr.UnRegisterEvent(EventName.DesAllBullets, Des);
        base.OnDestroy();
    }
    object Des(object[] arg)
    {
        Destroy(gameObject);
        return null;
    }
    /// <summary>
    /// 拍照
    /// </summary>
    public void TakePhoto()
    {

        Destroy(gameObject, 3f);
        m_PhotoRange = new Vector4(transform.position.y + m_PhotoRange.x, transform.position.y + m_PhotoRange.y, transform.position.x + m_PhotoRange.z, transform.position.x + m_PhotoRange.w);

        if (ToolFun.InRange(Player.Heart.transform.position, m_PhotoRange) && Player.CurrentState.State == State.Normal)
        {
            if (ToolFun.InRange(Player.Heart.transform.position, m_PhotoRange) && Player.CurrentState.State == State.Normal && !Player.Instance.Invincible)
            {
                Player.PlayerCantOprate = m_DizzyTime;
                Player.Instance.Dizzy = 100;
                Player.Spine.SetAnimForce("测试动画/dizzy", true, true);
                Player.Instance.KeyboardDizzy.SetActive(InputMgr.IsKeyboard);
                Player.Instance.GamepadDizzy.SetActive(!InputMgr.IsKeyboard);
                //照到人了
                EventMgr.ExecuteEvent("停止拍摄", new object[] { gameObject });
                BaseMonoSingleTon<GameManager>.Instance.CDA1 = 1;
            }
        }
        DelayTasks.Add(TimeManager.Timer.AddTimeTask(a =>
        {
            AudioMgr.PlaySound(m_PhotoClip, AudioMgr.AudioType.Sound);
        }, 0, TimeUnit.Millisecond));
        DelayTasks.Add(TimeManager.Timer.AddTimeTask(a =>
        {
            ToolFun.ShowEffect(m_PhotoEffectPrefab, transform.position);
        }, 0, TimeUnit.Millisecond));
        GetComponent<Animator>().Play("拍照");

    }
}
