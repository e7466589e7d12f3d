using UnityEngine;
using UnityEngine.UI;

public class FollowUI : MonoBehaviour
{
    public Transform Target;
    public Text Text;
    public Image Image;
    private RectTransform m_Rect;
    // Start is called before the first frame update
    void Start()
    {
        m_Rect = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Target != null)
        {
            //利用相机的摄像矩阵，把世界坐标转换到屏幕坐标
            m_Rect.position = Camera.main.WorldToScreenPoint(Target.transform.position);
        }
    }
}
