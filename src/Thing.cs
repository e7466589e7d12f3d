/*
 * Base for pooled scene objects: subclasses override the hooks, and spawning reactivates and
 * unparents the object.
 */
using UnityEngine;

public class Thing : MonoBehaviour
{
    public virtual void OnInit()
    {

    }

    public virtual void OnSpawn()
    {
        gameObject.SetActive(true);
        transform.SetParent(null); //物体从对象池里取出就应该脱离父物体
    }

    public virtual void OnRecycle()
    {

    }

    public virtual void ResetData()
    {

    }

}
