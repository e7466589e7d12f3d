/*
 * Turns a boss part about its local z toward the player's heart and starts its battery or laser
 * emitter once it is aimed. The "<Part>瞄准" event switches following on, with a turn speed, or off.
 * Each LateUpdate measures the target angle from straight down, may flip the boss for spine
 * figures, and steps the rotation within AngleRange. Lob turrets instead take a ballistic angle
 * from GetShootAngle, ease toward it and then fire; m_NeedAngle and m_NoAngle carry that cycle
 * across frames.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// AimPlayer
/// </summary>
/// 描述:瞄准玩家 
public class AimPlayer : MonoBehaviour
{
    [FieldName("会翻转的小人用")]
    public bool Spine;
    [FieldName("中心点")]
    public Transform Center;
    [EnumName("部位")]
    public Part Part;
    [FieldName("初始角度")]
    public float StartAngle;
    [FieldName("旋转范围")]
    public Vector2 AngleRange;

    /// <summary>
    /// Turn speed in degrees per second, taken from Follow's second argument.
    /// </summary>
    public float m_TrackLevel;
    public bool m_Follow;
    [FieldName("炮台")]
    public bool PaoTai;
    [FieldName("抛射炮台")]
    public bool PaoShePaoTai;
    [FieldName("子弹重力系数")]
    public float BulletG;
    [FieldName("子弹速度")]
    public float V;
    [FieldName("抛射炮台转动平滑度")]
    public float Smooth;
    [FieldName("左右各多少度")]
    public float AngleClmp = 90;
    [FieldName("X偏移")]
    public float XOffset;
    [FieldName("激光")]
    public bool JG;

    private KappaBattery m_KappaBattery;
    private KappaLaser m_KappaLaser;
    /// <summary>
    /// The lob turret's goal z angle, from GetShootAngle or from the 270 ± AngleClmp fallback.
    /// </summary>
    private float m_TargetAngle;
    private bool m_NoAngle;//没有角度可以射击，只能等函数回归后设置
    private bool m_NeedAngle = true;//连续射击是否需要瞄准在射出子弹。感觉射击完一开始会转一下，不需要，所以设此条件，达到连续射击不用每次都去搜索理论角度

    private void Start()
    {
        // If neither flag is set, m_KappaBattery stays null and the battery firing block never
        // runs.
        if (PaoTai || PaoShePaoTai)//炮台和抛射炮台不会翻转
            m_KappaBattery = GetComponentInParent<KappaBattery>();
        if (JG)
            m_KappaLaser = GetComponentInParent<KappaLaser>();
        // The event name is the Part's enum text plus "瞄准". Firing it with [bool, float] drives
        // Follow, and OnDestroy removes the same name.
        EventMgr.RegisterEvent(Part.ToString() + "瞄准", Follow);
    }

    private void OnDestroy()
    {
        EventMgr.UnRegisterEvent(Part.ToString() + "瞄准", Follow);
    }

    /// <summary>
    /// 部位开始瞄准
    /// </summary>
    /// <param name="arg">是否跟随、跟随等级
    /// <para>自己所属部位，用部位+瞄准： Single.EventMgr.Fire(Part.WinkerLeft.ToString()+"瞄准");</para></param>
    private object Follow(object[] arg)
    {
        // arg[0] must be a boxed bool. arg[1] is read only when following is switched on, and it
        // must be a boxed float or the cast throws.
        m_Follow = (bool)arg[0];

        if (!m_Follow)
            transform.DOLocalRotate(Vector3.zero, 0.5f);//停止跟随要转去0度
        else
            m_TrackLevel = (float)arg[1];
        return null;
    }

    //逻辑是如果使用spine动画，外面会用一个脚本来控制小人转向，小人转向就会影响旋转，就会controll失败
    private void LateUpdate()
    {
        if (m_Follow)//判断跟随是否打开
        {
            /**********以下公式**********/
            //方向向量，此时我让y轴正方向是0度垂直向下的情况
            Vector2 dir = Player.Heart.transform.position - Center.position;
            //计算与y轴负方向的有符号夹角
            float angle = Vector2.SignedAngle(Vector2.down, dir);
            /**********以上公式**********/

            if (Spine)
            {
                float ClampAngle = (transform.localEulerAngles.z + StartAngle + 360) % 360;
                // Within 2 degrees of either side limit, the boss is turned to face the player: y
                // 180 if the player is to its right, else 0.
                if (Mathf.Abs(180 - ClampAngle) < 2 || Mathf.Abs(360 - ClampAngle) < 2)
                    //如果角度接近两侧极限值两度了，那就把小人反转一下
                    Boss.Instance.Trans.eulerAngles = new Vector3(0, Player.Heart.transform.position.x - transform.position.x > 0 ? 180 : 0, 0);
                if (transform.eulerAngles.y == 180 && Player.Heart.transform.position.x < transform.position.x)
                {
                    if (ClampAngle < 360 && ClampAngle > 180)
                        Boss.Instance.Trans.eulerAngles = new Vector3(0, Player.Heart.transform.position.x - transform.position.x > 0 ? 180 : 0, 0);
                }
                else if (transform.eulerAngles.y == 0 && Player.Heart.transform.position.x > transform.position.x)
                {
                    if (ClampAngle < 180 && ClampAngle > 0)
                        Boss.Instance.Trans.eulerAngles = new Vector3(0, Player.Heart.transform.position.x - transform.position.x > 0 ? 180 : 0, 0);
                    //clampAngle % 360转换成0-360度  如果还没反转，那么判断方向
                }
                // A mirrored boss also mirrors the sign of the aim angle.
                if (Boss.Instance.transform.eulerAngles.y == 180)
                    angle = -angle;

            }
            // Maps the angle into 0 to 360. For example, -90 becomes 270.
            float targetAngle = (angle + 360) % 360;
            float curAngle = (transform.localEulerAngles.z + StartAngle + 360) % 360;
            int plus = 0;
            // Here the step sign depends only on whether cur is above target: -1 if it is, 1 if
            // not.
            if (PaoTai || JG)
            {
                //LazerPao和激光子弹是反的，反顺时针
                if (curAngle > targetAngle)
                    if (curAngle - targetAngle > 180)
                        plus = -1;
                    else
                        plus = -1;
                else
                 if (targetAngle - curAngle > 180)
                    plus = 1;
                else
                    plus = 1;
            }
            else
            {
                // This picks the shorter way round. For example, cur 350 and target 10 give +1,
                // crossing 0, while cur 100 and target 50 give -1.
                if (curAngle > targetAngle)
                    if (curAngle - targetAngle > 180)
                        plus = 1;
                    else
                        plus = -1;
                else
                 if (targetAngle - curAngle > 180)
                    plus = -1;
                else
                    plus = 1;
            }

            if (!PaoShePaoTai)//如果是抛射炮台不是持续瞄准
            {
                // The step is speed times frame time. For example, 90 deg/s over a 0.02 s frame
                // moves 1.8 degrees.
                float temp = transform.localEulerAngles.z + plus * m_TrackLevel * Time.deltaTime;//temp是瞄准方向
                // The 3-degree dead band keeps the part from jittering once it is on target.
                if (Mathf.Abs(curAngle - targetAngle) > 3)
                {
                    //如果偏差大于3度才会开始偏转
                    float ClampAngle = (temp + 360) % 360;//ClampAngle是当前方向
                    //AngleRange是偏转上限和下限
                    if (ClampAngle > (AngleRange.y + 360) % 360 && ClampAngle < (AngleRange.x + 360) % 360)
                    {
                        transform.localEulerAngles = new Vector3(0, 0, ToolFun.GetNearestAngle(temp, AngleRange.x, AngleRange.y));
                        //如果偏转到限制值了，调用角度修正方法
                    }
                    else
                        transform.localEulerAngles = new Vector3(0, 0, temp);
                }
            }

            //发射
            if (m_KappaBattery != null)
            {
                if (PaoTai)
                {
                    //炮台是在正瞄准一定角度时就会射出
                    if (m_KappaBattery.Emitters[0].IsShooting < 0 && Mathf.Abs(curAngle - targetAngle) < m_KappaBattery.CanShootAngle)
                        m_KappaBattery.Emitters[0].StartShoot();
                }
                else
                {
                    // GetShootAngle clears m_NeedAngle, so the search runs once per shot and not
                    // every frame.
                    if (m_KappaBattery.Emitters[0].IsShooting < 0 && m_NeedAngle)
                        //连续射击是否需要瞄准在射出子弹。
                        m_TargetAngle = GetShootAngle();
                    //抛射炮台会旋转一次再射击，这个旋转角度由GetShootAngle获得
                    if (!m_NeedAngle)
                    {
                        if (m_NoAngle)
                        {
                            //如果炮台不能一次性旋转到抛射到玩家的角度
                            if (transform.localEulerAngles.z > 270 && Player.Heart.transform.position.x < transform.position.x)
                            {//以抛射炮台转到270度为例，如果玩家在角色左侧
                                m_KappaBattery.Emitters[0].StartShoot();
                                //可以朝270度射过去
                                m_NeedAngle = true;
                            }
                            else if (transform.localEulerAngles.z < 270 && Player.Heart.transform.position.x > transform.position.x)
                            {//以抛射炮台转到270度为例，如果玩家在角色右侧
                                m_KappaBattery.Emitters[0].StartShoot();
                                //可以朝270度射过去
                                m_NeedAngle = true;
                            }
                            else
                            {//如果都不满足就设置旋转角度
                                // Otherwise it heads for the limit on the player's side and clears
                                // m_NoAngle so the easing branch takes over. For example,
                                // AngleClmp 90 with the player on the right gives 180.
                                m_NoAngle = false;
                                m_TargetAngle = Player.Heart.transform.position.x > transform.position.x ? 270 - AngleClmp : 270 + AngleClmp;
                            }
                        }
                        else
                        {
                            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y,
                           Mathf.Lerp(transform.localEulerAngles.z, m_TargetAngle, Time.deltaTime / Smooth));//根据瞄准角度逐渐偏转
                            // Within 1 degree it fires and sets m_NeedAngle again, so the next
                            // idle frame searches anew.
                            if (Mathf.Abs(transform.localEulerAngles.z - m_TargetAngle) < 1)
                            {//发射器旋转到瞄准角度就射击
                                m_KappaBattery.Emitters[0].StartShoot();
                                m_NeedAngle = true;
                            }
                        }
                    }
                }
            }
            if (m_KappaLaser != null && m_KappaLaser.Emitters[0].IsShooting < 0 && Mathf.Abs(curAngle - targetAngle) < m_KappaLaser.CanShootAngle)
                m_KappaLaser.Emitters[0].StartShoot();
        }
    }

    /// <summary>
    /// 计算是否可以瞄准玩家
    /// </summary>
    /// <param name="angle">角度，v速度，start起点位置，target终点位置，里面要toRadians转回弧度</param>
    /// <param name="error">误差范围</param>
    /// <returns></returns>
    public bool IsGoal(float angle, float v, Vector2 start, Vector2 target, float error)
    {
        angle = angle * Mathf.PI / 180;
        float distance = target.x - start.x;
        distance += distance > 0 ? XOffset : -XOffset;
        // This is the vertical miss at the target's x, from y = x·tanθ + g·x²/(2v²cos²θ) with g =
        // BulletG·gravity.y. For example, 45°, x 2, v 5, g -9.81 gives 0.43 plus start.y minus
        // target.y.
        float totalerror = Mathf.Tan(angle) * distance + BulletG * Physics2D.gravity.y * Mathf.Pow(distance, 2) / (2 * Mathf.Pow(v * Mathf.Cos(angle), 2)) + start.y - target.y;

        if (Mathf.Abs(totalerror) < error)
            return true;
        else
            return false;
    }

    /// <summary>
    /// 获取射击角度并检测是否超出角度
    /// </summary>
    public float GetShootAngle()
    {
        m_NeedAngle = false;
        float angle = 90;
        if (Player.Heart.position.x > transform.position.x)//如果玩家在抛射炮右侧
        {
            int count = 0;
            // The search takes at most 900 steps of 0.1° from 90, so the first hit within 0.3
            // units is the steepest arc.
            while (!IsGoal(angle, V, transform.position, Player.Heart.position, 0.3f) && count < 900)
            {
                count++;
                //角度每次转0.1度，最多转90度直到射到玩家
                angle -= 0.1f;
            }
            if (count >= 900)//90度内打不到就标记没有角度
            {
                m_NoAngle = true;
                // This marker maps to (900+540) % 360 = 0 below, which clamps to 270 - AngleClmp
                // (180 for AngleClmp 90).
                angle = 900;
            }
            else
                m_NoAngle = false;
        }
        else
        {//同理左边
            int count = 0;
            while (!IsGoal(angle, V, transform.position, Player.Heart.position, 0.3f) && count < 900)
            {
                count++;
                angle += 0.1f;
            }
            if (count >= 900)
            {
                m_NoAngle = true;
                angle = 900;
            }
            else
                m_NoAngle = false;
        }
        //返回的角度只能是270+-AngleClmp，以270度为角度象限分界线
        return Mathf.Clamp((angle + 180 + 360) % 360, 270 - AngleClmp, 270 + AngleClmp);
    }
}
