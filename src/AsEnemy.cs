using UnityEngine;

public class AsEnemy : MonoBehaviour, IEnemy
{
    public GameObject Self { get; set; }

    public float Weight { get { return m_Weight; } set { m_Weight = value; } }

    public bool IsBoss { get { return m_IsBoss; } set { m_IsBoss = value; } }

    /// <summary>
    /// The default weight is high, and IsBoss defaults to true, unless they are set.
    /// </summary>
    private float m_Weight = 9999;
    public bool m_IsBoss = true;

    public Vector3 DeltaPos { get; set; }

    public Vector3 OldPos { get; set; }

    // Start is called before the first frame update
    void Start()
    {
        // Registered under the instance ID in Start, but removed in OnDisable. A disabled and then
        // re-enabled object is added again in OnEnable.
        BaseSingleTon<BattleManager>.Instance.AddEnemy(GetInstanceID(), this);
        Self = gameObject;
        m_Started = true;
    }

    private bool m_Started;

    private void OnEnable()
    {
        if (m_Started)
        {
            BaseSingleTon<BattleManager>.Instance.AddEnemy(GetInstanceID(), this);
        }
    }

    private void Update()
    {
        // Movement since the last frame. The first frame measures from the default OldPos, which
        // is zero.
        DeltaPos = transform.position - OldPos;
        OldPos = transform.position;
    }

    private void OnDisable()
    {
        BaseSingleTon<BattleManager>.Instance.RemoveEnemy(GetInstanceID());
    }
}
