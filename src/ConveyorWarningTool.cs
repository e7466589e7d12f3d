/*
 * Switches a set of conveyor indicator objects in response to the events ConveyorManager raises.
 * Direction events pick the left pair (L1, L2) or the right pair (R1, R2) and hide Static. The
 * still and not-still events then hide one member of each pair. The flash events switch the
 * Animator state of whichever of L2 and R2 is active. Registration in Start is undone in OnDestroy
 * with the same method groups.
 */
using UnityEngine;

public class ConveyorWarningTool : MonoBehaviour
{

    [FieldName("静止")]
    public GameObject Static;
    
    [FieldName("左静止")]
    public GameObject L1;
    
    [FieldName("左动态")]
    public GameObject L2;
    
    [FieldName("右静止")]
    public GameObject R1;
    
    [FieldName("右动态")]
    public GameObject R2;
    
    public void Start()
    {
        EventMgr.RegisterEvent("传送带关闭",CloseAll);
        EventMgr.RegisterEvent("传送带右移",CloseLeft);
        EventMgr.RegisterEvent("传送带左移",CloseRight);
        EventMgr.RegisterEvent("传送带静止",CloseNotStatic);
        EventMgr.RegisterEvent("传送带不静止",CloseStatic);
        EventMgr.RegisterEvent("传送带闪烁",Flicker);
        EventMgr.RegisterEvent("传送带不闪烁",NotFlicker);
    }

    object CloseAll(object[] arg)
    {
        L1.SetActive(false);
        L2.SetActive(false);
        R1.SetActive(false);
        R2.SetActive(false);
        Static.SetActive(true);
        return null;
    }
    object CloseLeft(object[] arg)
    {
        L1.SetActive(false);
        L2.SetActive(false);
        R1.SetActive(true);
        R2.SetActive(true);
        Static.SetActive(false);
        return null;
    }
    
    object CloseRight(object[] arg)
    {
        L1.SetActive(true);
        L2.SetActive(true);
        R1.SetActive(false);
        R2.SetActive(false);
        Static.SetActive(false);
        return null;
    }
    
    /// <summary>
    /// Example: a start to the left raises 传送带左移 then 传送带静止, which leaves only L1 visible; after
    /// the delay, 传送带左移 and 传送带不静止 leave only L2.
    /// </summary>
    object CloseNotStatic(object[] arg)
    {
        L2.SetActive(false);
        R2.SetActive(false);
        Static.SetActive(false);
        return null;
    }
    
    object CloseStatic(object[] arg)
    {
        L1.SetActive(false);
        R1.SetActive(false);
        Static.SetActive(false);
        return null;
    }

    object Flicker(object[] arg)
    {
        // Only active objects get the state change; with L2 and R2 both hidden this does nothing.
        if (L2.gameObject.activeInHierarchy)
        {
            L2.GetComponent<Animator>().Play("闪烁");
        }
        if (R2.gameObject.activeInHierarchy)
        {
            R2.GetComponent<Animator>().Play("闪烁");
        }
        return null;
    }
    
    object NotFlicker(object[] arg)
    {
        if (L2.gameObject.activeInHierarchy)
        {
            L2.GetComponent<Animator>().Play("默认");
        }
        if (R2.gameObject.activeInHierarchy)
        {
            R2.GetComponent<Animator>().Play("默认");
        }
        return null;
    }

    private void OnDestroy()
    {
        EventMgr.UnRegisterEvent("传送带关闭",CloseAll);
        EventMgr.UnRegisterEvent("传送带右移",CloseLeft);
        EventMgr.UnRegisterEvent("传送带左移",CloseRight);
        EventMgr.UnRegisterEvent("传送带静止",CloseNotStatic);
        EventMgr.UnRegisterEvent("传送带不静止",CloseStatic);
        EventMgr.UnRegisterEvent("传送带闪烁",Flicker);
        EventMgr.UnRegisterEvent("传送带不闪烁",NotFlicker);
    }
}
