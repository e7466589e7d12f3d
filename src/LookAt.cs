/*
 * Each frame rotates this object about z so that its up axis points at 瞄准目标 when 调整值 is 1.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    public Transform 瞄准目标;
    public float 调整值;

    private float ag;

    // Update is called once per frame
    void Update()
    {        
        ag = Vector2.SignedAngle(Vector2.right, 瞄准目标.transform.position - transform.position) - 90;
        transform.eulerAngles = new Vector3(0, 0, ag * 调整值);
    }
}
