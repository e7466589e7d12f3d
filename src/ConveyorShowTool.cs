/*
 * Each frame, shows L only while the conveyor's CurSpeed is negative and R only while it is
 * positive, so both hide at zero.
 */
using UnityEngine;

public class ConveyorShowTool : MonoBehaviour
{
    public GameObject L;
    public GameObject R;

    private void Update()
    {
        L.SetActive(ConveyorManager.Instance.CurSpeed < 0);
        R.SetActive(ConveyorManager.Instance.CurSpeed > 0);
    }
}
