// Stands in for Unity's Addressables operation handles (namespace
// UnityEngine.ResourceManagement.AsyncOperations): AsyncOperationHandle<T>, its non-generic form,
// and AsyncOperationStatus. An operation completes on the frame after the one it was started in
// (on FrameLoop.UpdateStep): Result and Status are set, Completed handlers run and Task completes
// with the result (continuations resume on the frame loop). WaitForCompletion completes it at
// once. A Completed handler added to a finished operation runs on the next frame.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    public struct AsyncOperationHandle<TObject>
    {
        internal readonly AsyncOp<TObject> m_Op;
        internal AsyncOperationHandle(AsyncOp<TObject> op) { m_Op = op; }

        public bool IsDone => m_Op != null && m_Op.Status != AsyncOperationStatus.None;
        public AsyncOperationStatus Status => m_Op?.Status ?? AsyncOperationStatus.None;
        public TObject Result => m_Op != null ? m_Op.Result : default;
        public Task<TObject> Task => m_Op.Task;

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add => m_Op.AddCompleted(value);
            remove => m_Op.RemoveCompleted(value);
        }

        public TObject WaitForCompletion()
        {
            m_Op.Complete();
            return m_Op.Result;
        }

        public static implicit operator AsyncOperationHandle(AsyncOperationHandle<TObject> handle) => new AsyncOperationHandle(handle.m_Op);
    }

    public struct AsyncOperationHandle
    {
        internal readonly AsyncOp m_Op;
        internal AsyncOperationHandle(AsyncOp op) { m_Op = op; }

        public bool IsDone => m_Op != null && m_Op.Status != AsyncOperationStatus.None;
        public AsyncOperationStatus Status => m_Op?.Status ?? AsyncOperationStatus.None;
        public object Result => m_Op?.ResultObject;

        // The typed handle of the same operation; an operation of another result type fails, as in Unity.
        public AsyncOperationHandle<T> Convert<T>()
        {
            if (m_Op != null && !(m_Op is AsyncOp<T>)) throw new InvalidCastException($"Cannot convert the handle of a {m_Op.ResultType.Name} operation to {typeof(T).Name}.");
            return new AsyncOperationHandle<T>((AsyncOp<T>)m_Op);
        }
    }

    internal abstract class AsyncOp
    {
        static List<Action> s_Asked = new List<Action>(), s_Due = new List<Action>();

        static AsyncOp()
        {
            FrameLoop.UpdateStep += () =>
            {
                List<Action> due = s_Due;
                s_Due = s_Asked;
                s_Asked = new List<Action>();
                foreach (Action a in due) a();
            };
            FrameLoop.Resetting += () => { s_Asked.Clear(); s_Due.Clear(); };
        }

        // Runs the action on the frame after this one.
        internal static void NextFrame(Action action) => s_Asked.Add(action);

        public AsyncOperationStatus Status { get; protected set; }
        public Exception Exception { get; protected set; }
        public abstract object ResultObject { get; }
        public abstract Type ResultType { get; }
    }

    internal sealed class AsyncOp<T> : AsyncOp
    {
        readonly Func<T> m_Work;
        readonly TaskCompletionSource<T> m_Tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        Action<AsyncOperationHandle<T>> m_Completed;

        public AsyncOp(Func<T> work)
        {
            m_Work = work;
            NextFrame(Complete);
        }

        public T Result { get; private set; }
        public Task<T> Task => m_Tcs.Task;
        public override object ResultObject => Result;
        public override Type ResultType => typeof(T);

        public void Complete()
        {
            if (Status != AsyncOperationStatus.None) return;
            try
            {
                Result = m_Work();
                Status = AsyncOperationStatus.Succeeded;
            }
            catch (Exception e)
            {
                Exception = e;
                Status = AsyncOperationStatus.Failed;
                Debug.LogException(e);
            }
            m_Tcs.TrySetResult(Result);
            Action<AsyncOperationHandle<T>> completed = m_Completed;
            m_Completed = null;
            Raise(completed);
        }

        public void AddCompleted(Action<AsyncOperationHandle<T>> handler)
        {
            if (Status == AsyncOperationStatus.None) m_Completed += handler;
            else NextFrame(() => Raise(handler));
        }

        public void RemoveCompleted(Action<AsyncOperationHandle<T>> handler) => m_Completed -= handler;

        void Raise(Action<AsyncOperationHandle<T>> handlers)
        {
            if (handlers == null) return;
            foreach (Action<AsyncOperationHandle<T>> h in handlers.GetInvocationList())
            {
                try { h(new AsyncOperationHandle<T>(this)); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
