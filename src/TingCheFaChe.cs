/*
 * Every frame, shows child 0 when the saved WindowSpeedRate isn't 1 and child 1 when it is.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TingCheFaChe : MonoBehaviour
{
    void Update()
    {
        transform.GetChild(0).gameObject.SetActive(BaseSingleTon<SaveManager>.Instance.CurSave1Data.WindowSpeedRate != 1);
        transform.GetChild(1).gameObject.SetActive(BaseSingleTon<SaveManager>.Instance.CurSave1Data.WindowSpeedRate == 1);
    }
}
