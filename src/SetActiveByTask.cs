/*
 * Leaves the object active only if the current task id equals TargetTask, checked once at Start.
 */
using UnityEngine;

public class SetActiveByTask : MonoBehaviour
{
    public int TargetTask;
    void Start()
    {
        gameObject.SetActive(GameManager.Instance.CurTaskId == TargetTask);
    }
}
