/*
 * Each frame casts a 2D ray opposite this laser's z rotation and keeps a single ground-hit effect
 * on any Ground hit, facing back toward the laser. It spawns a child object once, and both spawned
 * objects are destroyed along with this component.
 */
using UnityEngine;

public class LaserHitAndChild : MonoBehaviour
{
    public GameObject hitEffect;
    public GameObject subObjAsset;
    public Vector3 subOffset;
    public NullableBool isFollowParentRotate;
    private GameObject _subObj;
    private GameObject _hitGroundEffect;

    /// <summary>
    /// These fields are read on every Update, so values set here take effect from the next frame.
    /// </summary>
    public void Init(GameObject hit, GameObject subGo, Vector3 offset, NullableBool follow)
    {
        hitEffect = hit;
        subObjAsset = subGo;
        subOffset = offset;
        isFollowParentRotate = follow;
    }
    void Update()
    {
        Vector3 rotate = transform.eulerAngles;
        // Only the first 10 hits are examined; unused slots have a null collider and are skipped
        // below.
        RaycastHit2D[] hits = new RaycastHit2D[10];

        if (Boss.Instance != null)
        {
            // Subtracting or adding 180 gives the same cosine and sine, so every branch casts
            // opposite the z angle: z=30 casts toward 210 degrees.
            if (name.Contains("不调整朝向"))
                Physics2D.RaycastNonAlloc(transform.position, new Vector2(Mathf.Cos((rotate.z - (transform.eulerAngles.y == 0 ? 1 : -1) * 180) * Mathf.PI / 180), Mathf.Sin((rotate.z - (transform.eulerAngles.y == 0 ? 1 : -1) * 180) * Mathf.PI / 180)), hits);
            else
                Physics2D.RaycastNonAlloc(transform.position, new Vector2(Mathf.Cos((rotate.z - (Boss.Instance.transform.eulerAngles.y == 0 ? 1 : -1) * 180) * Mathf.PI / 180), Mathf.Sin((rotate.z - (Boss.Instance.transform.eulerAngles.y == 0 ? 1 : -1) * 180) * Mathf.PI / 180)), hits);
        }
        else
        {
            Physics2D.RaycastNonAlloc(transform.position, new Vector2(Mathf.Cos((rotate.z - 180) * Mathf.PI / 180), Mathf.Sin((rotate.z - 180) * Mathf.PI / 180)), hits);
        }
        bool hasHit = false;
        foreach (var item in hits)
        {
            if (item.collider != null && item.collider.tag == "Ground" && hitEffect != null)
            {
                hasHit = true;
                if (_hitGroundEffect == null && hitEffect != null)
                {
                    _hitGroundEffect = Instantiate(hitEffect);
                }
                _hitGroundEffect.transform.position = item.point;
                // This is the angle from world right to the vector pointing from the hit point
                // back to the laser; subtracting 90 turns the effect's up axis toward the laser.
                var angle = Vector2.SignedAngle(Vector2.right, transform.position - _hitGroundEffect.transform.position);
                _hitGroundEffect.transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, angle - 90);
                if (_subObj == null && subObjAsset!=null)
                {
                    _subObj = Instantiate(subObjAsset, item.point + (Vector2)subOffset, Quaternion.identity);
                    // The child is rotated only when isFollowParentRotate is True; otherwise it
                    // keeps its identity rotation.
                    _subObj.transform.eulerAngles = isFollowParentRotate == NullableBool.True ? new Vector3(0, 0, angle - 90) : _subObj.transform.eulerAngles;
                }
            }
        }
        // With no Ground hit this frame the effect is destroyed, and the null check above creates
        // it again on the next hit.
        if (hasHit == false && _hitGroundEffect != null)
        {
            Destroy(_hitGroundEffect);
        }
    }
    private void OnDestroy()
    {
        if (_subObj != null)
        {
            Destroy(_subObj);
        }
        if (_hitGroundEffect != null)
        {
            Destroy(_hitGroundEffect);
        }
    }
}
