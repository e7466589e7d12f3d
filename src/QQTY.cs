/*
 * Fires NextAction, then destroys its own object 1.5 seconds later.
 */
using UnityEngine;

public class QQTY : MonoBehaviour
{
    public void NextAction()
    {
        EventMgr.ExecuteEvent(EventName.NextAction);
        Destroy(gameObject, 1.5f);
    }
}
