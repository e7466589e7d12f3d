using UnityEngine;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class OpenCap : MonoBehaviour
{
    [FieldName("开启鸡鸡帽要显示的物体")]
    public GameObject Target;
    void Update()
    {
        Target .SetActive(BaseSingleTon<SaveManager>.Instance.CurSave3Data.OpenCap);
    }
    private void OnDisable()
    {
        Target.SetActive(false);
    }
}
