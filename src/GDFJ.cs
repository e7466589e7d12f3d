/*
 * Reflects enemy fire: when an enemy Bullet enters this trigger, a copy of the Emitter prefab is
 * spawned here, rotated to face the bullet.
 */
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// 弹幕反弹的反弹器
/// </summary>
public class GDFJ : MonoBehaviour
{
    /// <summary>
    /// 发射器
    /// </summary>
    [FieldName("发射器")]
    public GameObject Emitter;

    //敌方弹幕进入时，生成发射器并朝弹幕所在方向发射
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponentInParent<Bullet>() != null 
            && collision.gameObject.GetComponentInParent<Bullet>().isFromEnemy)
        {
            GameObject go = Instantiate(this.Emitter);
            go.transform.position = this.transform.position;
            // This is the signed angle from +x to the bullet; for example, a bullet directly above
            // gives 90.
            float angle = Vector2.SignedAngle(Vector2.right, collision.transform.position - this.transform.position);
            go.transform.eulerAngles = new Vector3(0, 0, angle);
        }
    }
}
