using UnityEngine;

public class HideOnBattle : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Destroys this object, rather than hiding it, once the boss is in combat.
        if (Boss.Instance!=null&& Boss.Instance.InCombat)
        {
            GameObject.Destroy(this.gameObject);
        }
    }
}
