/*
 * Wraps the engine's single-scene LoadScene in a Task that completes in the first Update after the
 * frame of the call. m_Loading and m_LoadFrame carry the pending load from LoadSceneAsync to
 * Update. A newer load, or OnClear, completes any pending task with false.
 */
using System.Threading.Tasks;

/// <summary>
/// 场景管理器：通过引擎的SceneManager加载关卡场景（单场景模式，旧场景随之卸载，DontDestroyOnLoad的对象保留）
/// </summary>
public class SceneManager : BaseSingleTon<SceneManager>, IMonoManager
{
    private TaskCompletionSource<bool> m_Loading;
    private int m_LoadFrame;

    /// <summary>
    /// 当前关卡场景的路径
    /// </summary>
    public string CurScenePath { get; private set; }

    /// <summary>
    /// 加载场景，引擎在本帧结束时切换场景，之后一帧的Update里任务完成
    /// </summary>
    public Task LoadSceneAsync(string scenePath)
    {
        // A load started while another is pending finishes the earlier task with false.
        m_Loading?.TrySetResult(false);
        m_Loading = new TaskCompletionSource<bool>();
        m_LoadFrame = UnityEngine.Time.frameCount;
        CurScenePath = scenePath;
        UnityEngine.SceneManagement.SceneManager.LoadScene(scenePath);
        return m_Loading.Task;
    }

    public void OnInit()
    {
    }

    public void Update()
    {
        // Skips the frame of the call, because the engine switches scenes at the end of that
        // frame.
        if (m_Loading == null || UnityEngine.Time.frameCount == m_LoadFrame)
        {
            return;
        }
        // The field is cleared before the task completes. A continuation that runs synchronously
        // and starts a new load then keeps its own m_Loading instead of having it set to null
        // afterwards.
        var loading = m_Loading;
        m_Loading = null;
        loading.TrySetResult(true);
    }

    public void FixedUpdate()
    {
    }

    public void LateUpdate()
    {
    }

    public void OnClear()
    {
        m_Loading?.TrySetResult(false);
        m_Loading = null;
    }
}
