/*
 * Spawns a copy of Child, and after 0.05 seconds places it here and makes it follow this object
 * through TransformFollow. This object destroys itself when DesAllEnemyBullets fires or once the
 * copy is gone.
 */
using System.Collections;
using UnityEngine;

public class CreateChild : MonoBehaviour
{
    [FieldName("要创建的跟随的子物体")]
    public GameObject Child;

    GameObject go;

    bool m_InitFinish;
    
    IEnumerator Start()
    {
        go = Instantiate(Child);
        print(go.name);
        EventMgr.RegisterEvent(EventName.DesAllEnemyBullets,Des);
        yield return new WaitForSeconds(0.05f);
        m_InitFinish = true;
        go.transform.position = transform.position;
        go.GetComponent<TransformFollow>().Target = transform;
    }

    object Des(object[] arg)
    {
        Destroy(gameObject);
        return null;
    }

    private void Update()
    {
        // m_InitFinish keeps this check off until the copy has been set up.
        if (m_InitFinish && go == null)
        {
            Des(null);
        }
    }

    private void OnDestroy()
    {
        EventMgr.UnRegisterEvent(EventName.DesAllEnemyBullets,Des);
    }
}
