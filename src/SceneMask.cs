using UnityEngine;

public class SceneMask : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Registers this object on BattleManager as the scene mask at Start.
        BaseSingleTon<BattleManager>.Instance.SceneMask = this.gameObject;
    }
}
