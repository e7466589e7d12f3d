/*
 * Spins its object about the z axis. Each enable picks a speed from SpeedRange and can also
 * randomize Dir's sign and the start angle. Update then adds Dir × speed × deltaTime degrees.
 */
using UnityEngine;

//简易旋转工具
public class RotateTool : MonoBehaviour
{
    [FieldName("旋转速度范围")]
    public Vector2 SpeedRange;
    [FieldName("随机方向")]
    public bool RandomDir;
    [FieldName("方向")]
    public int Dir;
    [FieldName("随机起始角度")]
    public bool RandomStartAngle;
    float m_CurSpeed;
    void OnEnable()
    {
        m_CurSpeed = UnityEngine.Random.Range(SpeedRange.x, SpeedRange.y);
        if(RandomDir) {
            // The integer Range(0, 2) excludes 2, so it yields 0 or 1, which gives -1 or 1 with
            // equal odds.
            Dir = UnityEngine.Random.Range(0, 2) > 0 ? 1 : -1;
        }
        if(RandomStartAngle) {
            transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 360));
        }
    }

    void Update()
    {
        transform.eulerAngles += new Vector3(0, 0, Dir * m_CurSpeed * Time.deltaTime);
    }
}
