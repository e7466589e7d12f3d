/*
 * Moves the object along one of three configured paths: a circle whose radius and speed change in
 * steps, a fixed circle through the starting point, or straight runs in random directions.
 * OnEnable starts the coroutine of the first enabled config in that order. After its Delay, that
 * coroutine sets m_Duration and drives the speed or radius fields with DOTween tweens. FixedUpdate
 * reads those fields each physics step, picks its branch with the same priority, and writes
 * transform.position. OnDisable clears the flag, kills the recorded tweens and stops the
 * coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SummonMoveAI : MonoBehaviour
{
    //自动执行
    [FieldName("自动开启")]
    public bool AutoPlay = true;

    [Header("圆形轨迹")]
    public CircleCfg Circle;
    private float m_CircleSpeed;
    private float m_CircleRadius;
    private float m_CircleAngle;
    private Vector3 m_CircleCenterPos;
    private float m_Dir;

    [Header("固定圆形轨迹")]
    public CircleCommonCfg CircleCommon;
    private float m_CircleCommonSpeed;
    private float m_CircleCommonRadius;
    private float m_CircleCommonAngle;
    private Vector3 m_CircleCommonCenterPos;
    private float m_CircleCommonDir;

    [Header("通用轨迹")]
    public NormalCfg Normal;
    private Vector3 m_NormalDir;
    private float m_NormalSpeed;
    /// <summary>
    /// Set only once a coroutine's delay has passed and cleared in OnDisable; while it is false,
    /// FixedUpdate leaves the position alone.
    /// </summary>
    private bool m_Duration;

    private List<Tween> Tweens = new List<Tween>();
    private float Rate = 0.2f;//前段开始减速时长比例

    private void OnEnable()
    {
        // With AutoPlay off nothing starts here, and FixedUpdate stays idle until one of the
        // public coroutines sets m_Duration.
        if (!AutoPlay)
            return;
        if(Circle.Open)
            StartCoroutine(CircleAnim());
        else if(CircleCommon.Open)
            StartCoroutine(CircleCommonAnim());
        else if (Normal.Open)
            StartCoroutine(NormaleAnim());
    }

    private void OnDisable()
    {
        m_Duration = false;
        ClearAndKillTweens();
        StopAllCoroutines();
    }

    #region  动态执行函数
    public IEnumerator CircleAnim()
    {
        //初始化部分属性
        yield return new WaitForSeconds(Circle.Delay);
        m_Duration = true;
        m_CircleAngle = Circle.StartAngle;
        // The centre is the current position and the radius starts at zero, so the object spirals
        // outward from where it stands.
        m_CircleCenterPos = transform.position;
        m_CircleSpeed = 0;
        m_CircleRadius = 0;
        // With no steps the loop never runs, and the object is held at the centre with radius
        // zero.
        bool loop = Circle.CircleDatas.Count > 0;
        while (loop)
        {
            for (int i = 0; i < Circle.CircleDatas.Count; i++)
            {
                CircleData item = Circle.CircleDatas[i];
                // Integer Random.Range excludes its upper bound and gives 0 or 1, so a Dir of 0
                // means -1 or +1 at random.
                m_Dir = item.Dir != 0 ? item.Dir : Random.Range(0, 2) > 0 ? -1 : 1;
                Tweens.Add(DOTween.To(() => m_CircleRadius, (radius) => m_CircleRadius = radius, item.TargetCircleRadius, item.Time).SetEase(item.Ease));
                Tweens.Add(DOTween.To(() => m_CircleSpeed, (speed) => m_CircleSpeed = speed, item.TargetCircleSpeed, item.Time).SetEase(item.Ease));
                // A single step with no stay ends the coroutine once its tweens start, so their
                // end values hold; a single step with a stay re-tweens to the same targets
                // forever.
                if (item.StayTime == 0 && Circle.CircleDatas.Count == 1)
                {
                    loop = false;
                    yield break;
                }
                // E.g. Time 2 and StayTime 1 start the next step after 3 s, and its tweens begin
                // from the values already reached.
                yield return new WaitForSeconds(item.Time + item.StayTime);
            }
        }
    }

    public IEnumerator CircleCommonAnim()
    {
        yield return new WaitForSeconds(CircleCommon.Delay);
        m_Duration = true;
        m_CircleCommonAngle = CircleCommon.StartAngle;
        m_CircleCommonRadius = CircleCommon.Radius;
        m_CircleCommonSpeed = CircleCommon.Speed;
        m_CircleCommonDir = CircleCommon.Dir != 0 ? CircleCommon.Dir : Random.Range(0, 2) > 0 ? -1 : 1;
        // 作为圆心的起点在目标-方向向量*半径的位置
        Vector3 dir = new Vector3(Mathf.Cos(m_CircleCommonAngle * Mathf.PI / 180), Mathf.Sin(m_CircleCommonAngle * Mathf.PI /180), 0) * m_CircleCommonRadius;
        m_CircleCommonCenterPos = transform.position - dir;
    }

    public IEnumerator NormaleAnim()
    {
        yield return new WaitForSeconds(Normal.Delay);
        m_Duration = true;
        m_NormalDir = Vector2.zero;
        m_NormalSpeed = 0;
        while (Normal.NormaleDatas.Count > 0)
        {
            foreach (NormaleData item in Normal.NormaleDatas)
            {
                float angle = Random.Range(item.DirRange.x, item.DirRange.y);//在两个角度之间随机
                // Angles are degrees in the XY plane; the direction switches at once while the
                // speed eases from its current value.
                m_NormalDir = new Vector3(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180));
                float targetSpeed = Random.Range(item.SpeedRange.x, item.SpeedRange.y);
                float time = Random.Range(item.TimeRange.x, item.TimeRange.y);
                Tweens.Add(DOTween.To(() => m_NormalSpeed, (s) => m_NormalSpeed = s, targetSpeed, time).SetEase(item.Ease));
                // In new mode only StayTime is waited, so the next item may begin before this
                // speed tween ends.
                if (item.New)
                {
                    yield return new WaitForSeconds(item.StayTime);
                    continue;
                }
                // With Rate 0.2 and time 5, the loop waits 1 s first. With a stay it then waits 3
                // s more, starts easing to zero over 5 s, and waits 1 s plus StayTime, 5 s plus
                // StayTime in all. Without a stay it waits 4 s and keeps the target speed into the
                // next item.
                yield return new WaitForSeconds(time * Rate);
                if (item.StayTime != 0)
                {
                    yield return new WaitForSeconds(time * (1 - Rate * 2));
                    Tweens.Add(DOTween.To(() => m_NormalSpeed, (s) => m_NormalSpeed = s, 0, time).SetEase(item.Ease));
                }
                else
                    yield return new WaitForSeconds(time * (1 - Rate));
                //停留的部分
                if (item.StayTime != 0)
                {
                    yield return new WaitForSeconds(time * Rate);
                    yield return new WaitForSeconds(item.StayTime);
                }
            }
        }
    }
    #endregion

    private void FixedUpdate()
    {
        if (!m_Duration)
            return;
        if (Circle.Open)
        {
            transform.position = m_CircleCenterPos + new Vector3(Mathf.Cos(m_CircleAngle * Mathf.PI / 180), Mathf.Sin(m_CircleAngle * Mathf.PI / 180), 0) * m_CircleRadius;
            //角度推进
            m_CircleAngle += m_Dir * Time.fixedDeltaTime * m_CircleSpeed;
            // m_CircleSpeed is in degrees per second; % keeps the sign, so the angle stays between
            // -360 and 360 whichever way it turns.
            m_CircleAngle %= 360;
        }
        else if (CircleCommon.Open)
        {
            transform.position = m_CircleCommonCenterPos + new Vector3(Mathf.Cos(m_CircleCommonAngle * Mathf.PI / 180), Mathf.Sin(m_CircleCommonAngle * Mathf.PI / 180), 0) * m_CircleCommonRadius;
            //角度推进
            m_CircleCommonAngle += m_CircleCommonDir * Time.fixedDeltaTime * m_CircleCommonSpeed;
            m_CircleCommonAngle %= 360;
        }
        else if(Normal.Open)
            transform.position += m_NormalDir * m_NormalSpeed * Time.fixedDeltaTime;
    }

    private void ClearAndKillTweens()
    {
        Tweens.ForEach(a => a.Kill());
        Tweens.Clear();
    }

    #region  配置参数
    #region  常规圆形轨迹
    [System.Serializable]
    public struct CircleCfg
    {
        [FieldName("启用")]
        public bool Open;
        [FieldName("启用延时")]
        public float Delay;
        [FieldName("起始角度")]
        public float StartAngle;
        [Header("具体配置")]
        public List<CircleData> CircleDatas;
    }
    #endregion

    #region  固定圆形轨迹
    [System.Serializable]
    public struct CircleCommonCfg
    {
        [FieldName("启用")]
        public bool Open;
        [FieldName("启用延时")]
        public float Delay;
        [FieldName("起始角度")]
        public float StartAngle;
        [FieldName("半径")]
        public float Radius;
        [FieldName("速度")]
        public float Speed;
        [FieldName("朝向")]
        public int Dir;
    }
    [System.Serializable]
    public struct CircleData
    {
        [FieldName("朝向")]
        public int Dir;
        [FieldName("目标半径")]
        public float TargetCircleRadius;
        [FieldName("目标速度")]
        public float TargetCircleSpeed;
        [FieldName("过度时长")]
        public float Time;
        [EnumName("曲线")]
        public Ease Ease;
        [FieldName("停留时长")]
        public float StayTime;
    }
    #endregion

    #region  通用移动轨迹
    [System.Serializable]
    public struct NormalCfg
    {
        [FieldName("启用")]
        public bool Open;
        [FieldName("启用延时")]
        public float Delay;
        [Header("具体配置")]
        public List<NormaleData> NormaleDatas;
    }
    [System.Serializable]
    public struct NormaleData
    {
        [FieldName("新模式")]
        public bool New;
        [FieldName("方向范围")]
        public Vector2 DirRange;
        [FieldName("目标速度")]
        public Vector2 SpeedRange;
        [FieldName("时长范围")]
        public Vector2 TimeRange;
        [FieldName("曲线")]
        public Ease Ease;
        [FieldName("停留时长")]
        public float StayTime;
    }
    #endregion

    #endregion
}
