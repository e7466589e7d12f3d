/*
 * On each enable, shows or hides the first child according to the current save's UsedCap flag.
 */
using UnityEngine;

public class CapTip : MonoBehaviour
{
    private void OnEnable()
    {
        transform.GetChild(0).gameObject.SetActive(BaseSingleTon<SaveManager>.Instance.CurSave3Data.UsedCap);
    }
}
