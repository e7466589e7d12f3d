/*
 * Every frame, shows New and hides Old while GameManager's ZZZ flag is set, and does the reverse
 * otherwise.
 */
using UnityEngine;

/// <summary>
/// boss界面UI特殊处理
/// </summary>
public class BossUICC : MonoBehaviour
{
    [FieldName("追逐战需要隐藏的物体"), SerializeField]
    public GameObject Old;


    [FieldName("追逐战需要显示的物体"), SerializeField]
    public GameObject New;

    private void Update()
    {
        Old.SetActive(!BaseMonoSingleTon<GameManager>.Instance.ZZZ);
        // Both objects are rewritten each frame, so other code toggling them is overridden on the
        // next Update.
        New.SetActive(BaseMonoSingleTon<GameManager>.Instance.ZZZ);
    }
}
