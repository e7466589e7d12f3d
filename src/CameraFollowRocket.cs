/*
 * Drives the main camera for the rocket game. Each LateUpdate it first uses its own x to toggle
 * the side border colliders and the normal or reward background. Then, while Follow is set and a
 * target exists, it eases y toward the rocket, or the star it orbits, plus an offset chosen by
 * rocket state. It clamps that y against the rocket's mileage and slides x at a fixed rate toward
 * the rocket's side or back to 0. BGMManager's jump to x -5000 and back is what flips the
 * backgrounds.
 */
using UnityEngine;

public class CameraFollowRocket : MonoBehaviour
{
    public Collider2D Borader1;
    public Collider2D BorderL;
    public Collider2D BorderR;

    [FieldNameAttribute("普通背景")]
    public GameObject NormalBg;

    [FieldNameAttribute("奖励背景")]
    public GameObject RewardBg;
    [FieldNameAttribute("奖励背景1")]
    public GameObject RewardBg1;

    [FieldNameAttribute("与目标的偏移")]
    public Vector3 Offset;

    [FieldNameAttribute("环绕时与目标偏移")]
    public Vector3 Offset1;

    [FieldNameAttribute("黑洞时与目标偏移")]
    public Vector3 Offset2;

    [FieldNameAttribute("跟随平滑度")]
    public float FollowSmooth;

    [FieldNameAttribute("初始坐标")]
    public Vector3 InitPos;

    [FieldNameAttribute("初始坐标2")]
    public Vector3 InitPos1;

    public Transform Target;

    public bool Follow;

    private Camera m_Camera;
    private Vector3 m_InitPos;
    /// <summary>
    /// Captured in Awake so ResetGame can restore the zoom.
    /// </summary>
    private float m_InitSize;
    public static CameraFollowRocket Instance;
    private void Awake()
    {
        Instance = this;
        m_Camera = Camera.main;
        m_InitPos = transform.position;
        m_InitSize = m_Camera.orthographicSize;
        NormalBg.SetActive(true);
        RewardBg.SetActive(false);
    }

    private object ResetGame(object[] arg)
    {
        m_Camera.orthographicSize = m_InitSize;
        NormalBg.SetActive(true);
        RewardBg.SetActive(false);
        return null;
    }

    public Vector3 OFFSET;

    public Vector2 XRange;

    private void LateUpdate()
    {
        // The side borders are enabled only when x is exactly 0, so any horizontal slide disables
        // them.
        BorderL.enabled = transform.position.x == 0;
        BorderR.enabled = transform.position.x == 0;

        // At exactly -500 both backgrounds are off.
        NormalBg.SetActive(transform.position.x > -500);
        RewardBg.SetActive(transform.position.x < -500);

        if (PlayerRocket.Instance == null)
            return;

        if (!Follow || Target == null)
            return;

        var oldY = transform.position.y;

        var of = PlayerRocket.Instance.Surrounding? 
            //黑洞子弹的玩家的环绕
            Offset1 + OFFSET : 
            PlayerRocket.Instance.Follow5?
            //黑洞子弹玩家中的黑洞子弹
            Offset2
            //玩家
            :Offset;

        // Moves deltaTime/FollowSmooth of the gap each frame: at 60 fps with FollowSmooth 0.1 that
        // is about 1/6. When FollowSmooth is no larger than deltaTime, Lerp clamps to 1 and snaps.
        Vector3 pos = Vector3.Lerp(transform.position, (PlayerRocket.Instance.Surrounding ? PlayerRocket.Instance.Star.transform.position : Target.position) + of, Time.deltaTime / FollowSmooth);

        // Only y is taken from the lerp. Its floor is mileage minus FollowMin, and that floor is
        // never below -50; e.g. mileage 30 and FollowMin 100 give -70, raised to -50.
        transform.position = new Vector3(transform.position.x,
                             Mathf.Clamp(pos.y, 
                             Mathf.Clamp(PlayerRocket.Instance.Mileage - GameManagerRocket.Instance.Config.FollowMin,-50,100000000), 100000000)
                             ,transform.position.z);

        // With a nonzero XRange, only the sign of XRange.x counts: the camera slides 7 units/s
        // toward the rocket on that side, staying within ±27.
        if (XRange != Vector2.zero)
        {
            if (XRange.x < 0 && PlayerRocket.Instance.transform.position.x < 0 && transform.position.x > -27)
            {
                if (PlayerRocket.Instance.transform.position.x < transform.position.x)
                {
                    transform.position -= new Vector3(Time.deltaTime * 7, 0, 0);
                }
            }
            else if (XRange.x >= 0 && PlayerRocket.Instance.transform.position.x >= 0 && transform.position.x < 27 && PlayerRocket.Instance.transform.position.x > transform.position.x)
            {
                transform.position += new Vector3(Time.deltaTime * 7, 0, 0);
            }
        }
        else
        {
            // With XRange zero the camera returns to centre. Beyond 1 unit it moves 7 units/s, but
            // only while the rocket is nearer the centre than it is. Within 1 it lerps; e.g. 0.8
            // at 60 fps becomes about 0.027. Under 0.2 it snaps to 0.
            if (transform.position.x != 0)
            {
                if (Mathf.Abs(transform.position.x) > 1)
                {
                    if (transform.position.x > 0)
                    {
                        if (PlayerRocket.Instance.transform.position.x < transform.position.x)
                        {
                            transform.position -= new Vector3(Time.deltaTime * 7, 0, 0);
                            if (Mathf.Abs(transform.position.x) < 0.2f)
                            {
                                transform.position = new Vector3(0, transform.position.y, transform.position.z);
                            }
                        }
                    }
                    else if (PlayerRocket.Instance.transform.position.x > transform.position.x)
                    {
                        transform.position += new Vector3(Time.deltaTime * 7, 0, 0);
                        if (Mathf.Abs(transform.position.x) < 0.2f)
                        {
                            transform.position = new Vector3(0, transform.position.y, transform.position.z);
                        }
                    }
                }
                else
                {
                    transform.position = new Vector3(Mathf.Lerp(0, transform.position.x, Time.deltaTime*2), transform.position.y, transform.position.z);
                    if (Mathf.Abs(transform.position.x) < 0.2f)
                    {
                        transform.position = new Vector3(0, transform.position.y, transform.position.z);
                    }
                }
            }
        }

        //禁止玩家拖着UI往下走
        if (!PlayerRocket.Instance.Surrounding)
            transform.position = new Vector3(transform.position.x, Mathf.Max(transform.position.y, oldY),
            transform.position.z);
    }

    /// <summary>
    /// Only the position changes; Follow and zoom stay as they are.
    /// </summary>
    public void ResetPos()
    {
        transform.position = InitPos;
    }
}
