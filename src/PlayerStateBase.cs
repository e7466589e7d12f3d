/*
 * Base for player states: it implements every IFsmState hook as an empty virtual, so subclasses
 * override only what they need, and its State value is the key other code uses into
 * Player.StateDic.
 */
using UnityEngine;

public class PlayerStateBase : TortabexMono, IFsmState
{
    [FieldName("状态")]
    public State State;

    public virtual void OnInit()
    {

    }

    public virtual void OnEnter(params object[] args)
    {

    }

    public virtual void OnExit()
    {

    }

    public virtual void OnUpdate()
    {
    }

    public virtual void OnLateUpdate()
    {
    }

    public virtual void OnFixedUpdate()
    {
        
    }

    public virtual void OnPause()
    {

    }
    
    public virtual void OnResume()
    {

    }
}
