using UnityEngine;

public class LaunchTool : MonoBehaviour
{
    public float Force;
    // Start is called before the first frame update
    void Start()
    {
        // Integer Random.Range excludes 180, so the angle is a whole degree from 0 to 179. The
        // force is applied once, in Start.
        GetComponent<Rigidbody2D>().AddForce(ToolFun.GetUnitVectorByAngle(Random.Range(0, 180)) * Force);
    }
}
