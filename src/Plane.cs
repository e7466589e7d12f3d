using UnityEngine;

public class Plane : MonoBehaviour
{
    public bool m_Die;

    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnDestroy()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // When m_Die is set, movement and the off-screen check stop.
        if (m_Die)
        {
            return;
        }

        transform.Translate(Vector2.up * Time.deltaTime * GameManagerRocket.Instance.Config.ScoutMoveSpeed);


        // Planes are destroyed once off-screen so they do not keep flying upward.
        if (ToolFun.OutScreen(transform.position))
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

    }

    void Die()
    {

    }
}
