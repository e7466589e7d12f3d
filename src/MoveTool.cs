/*
 * Moves the object in its local XY plane from the Horizontal and Vertical input axes at Speed
 * units per second, and flips its facing with horizontal input.
 */
using UnityEngine;

public class MoveTool : MonoBehaviour
{
    [FieldName("移动速度")]
    public float Speed;
    void Update()
    {
        //上下左右移动
        transform.Translate(new Vector3(Input.GetAxis("Horizontal") * Speed * Time.deltaTime, Input.GetAxis("Vertical") * Speed * Time.deltaTime, 0));

        // Values between -0.2 and 0.2 change nothing, so the last facing is kept when the stick
        // rests near the center.
        if (Input.GetAxis("Horizontal") > 0.2)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        if (Input.GetAxis("Horizontal") < -0.2)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }
}
