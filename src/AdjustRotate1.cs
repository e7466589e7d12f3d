/*
 * In LateUpdate, applies Rotate as local euler angles when the object's name contains 局部,
 * otherwise as world angles, and does nothing while Rotate still equals DefaultDef.Vector3.
 */
using UnityEngine;

public class AdjustRotate1 : MonoBehaviour
{
    public Vector3 Rotate = DefaultDef.Vector3;
    private void LateUpdate()
    {
        if (Rotate != DefaultDef.Vector3)
        {
            if (name.Contains("局部"))
            {
                transform.localEulerAngles = Rotate;
            }
            else
            {
                transform.eulerAngles = Rotate;
            }
        }
    }
}
