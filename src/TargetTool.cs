/*
 * Pushes this object's transform onto a per-target stack in TargetBuffer.TargetTransStack, keyed
 * by TargetId, whenever the object starts, is enabled, or the re-add event is raised. Start
 * subscribes the handler and OnDestroy removes it under the same event name.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class TargetTool:MonoBehaviour
{
    [EnumName("目标枚举")]
    public EnumTargetId TargetId;
    [FieldName("Spine动画组件，选填")]
    public SkeletonAnimation SpineAnim;
    [Header("投影")]
    public List<SkeletonAnimation> OtherSpineAnims;
    public bool ReAdd;
    void Start()
    {
        Add();
        EventMgr.RegisterEvent("重新添加目标",OnReAddTarget);
    }

    object OnReAddTarget(params object[] arg)
    {
        Add();
        return null;
    }
    
    private void OnEnable()
    {
        Add();
    }

    void Add()
    {
        // A missing key or a null entry both get a fresh stack before the push, so Add never
        // pushes onto a null stack.
        if (TargetBuffer.TargetTransStack.ContainsKey(TargetId) && TargetBuffer.TargetTransStack[TargetId] != null)
        {
            TargetBuffer.TargetTransStack[TargetId].Push(transform);
        }
        else
        {
            TargetBuffer.TargetTransStack[TargetId]=new Stack<Transform>();
            TargetBuffer.TargetTransStack[TargetId].Push(transform);
        }
    }

    void OnDestroy()
    {
        EventMgr.UnRegisterEvent("重新添加目标", OnReAddTarget);
    }

    
}
