/// <summary>
/// Abstract base for per-component data; ThingComp.OnInit calls Reset, which does nothing unless
/// overridden.
/// </summary>
public abstract class CompData
{
    public virtual void Reset() { }

}
