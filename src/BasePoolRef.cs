/*
 * Keeps reset objects on a stack for reuse, so the most recently pushed object is popped first.
 */
using System.Collections;
using System.Collections.Generic;

using Excel;

/// <summary>
/// 引用对象接口
/// </summary>
public interface IPoolRef
{
    /// <summary>
    /// 重置
    /// </summary>
    void OnReset();
}

/// <summary>
/// 引用池
/// </summary>
public class RefPool
{
    readonly Stack<IPoolRef> _refs = new Stack<IPoolRef>();

    public void Push(IPoolRef poolRef)
    {
        // The reset happens on the way in, so popped objects are already clean.
        poolRef.OnReset();
        _refs.Push(poolRef);
    }

    public IPoolRef Pop()
    {
        if (_refs.Count > 0)
        {
            return _refs.Pop();
        }

        // When the stack is empty, callers must create their own object.
        return null;
    }

    public void ReleaseAll()
    {
        _refs.Clear();
    }

}
