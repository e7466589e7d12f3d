/// <summary>
/// Base for buff effects: it holds the owning buff and its config parameters, and offers
/// overridable add, remove and calculate hooks.
/// </summary>
public abstract class BaseBuffEffect
{
    public BaseBuff BaseBuff;
    public string[] Param;
    
    public virtual void OnAdd() { }
    public virtual void OnRemove() { }
    public virtual void OnCalc(ref IBuffOwner owner, ref BuffData buffData) { }
}
