/*
 * When enabled, the object stays active only if Condition is empty or evaluates true; otherwise it
 * deactivates itself at once.
 */
using UnityEngine;

public class ShowHideTool : MonoBehaviour
{
    [FieldName("显示条件")]
    public string Condition;
    private void OnEnable()
    {
        gameObject.SetActive(string.IsNullOrEmpty(Condition) ||
            ToolFun.ExecuteJudgeEvents(Condition));
    }
}
