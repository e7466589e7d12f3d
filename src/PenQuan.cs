using UnityEngine;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class PenQuan : MonoBehaviour
{
    [FieldName("出现间隔")]
    public float Interval;
    [FieldName("首次出现延时范围")]
    public Vector2 Range;
    private float m_CurInterval;
    void Start()
    {
        m_CurInterval = Interval - ToolFun.GetRandomFormV2(Range);
    }

    void Update()
    {
        m_CurInterval += Time.deltaTime;
        if (m_CurInterval > Interval)
        {
            m_CurInterval = 0;
            Change();
        }
    }

    public void Change()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(0).transform.localEulerAngles = new Vector3(0.0f, 0.0f, Random.Range(0, 360));
    }
}
