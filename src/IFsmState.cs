/// <summary>
/// Lifecycle hooks a state-machine state receives: init, enter with arguments, per-frame updates,
/// exit, pause and resume.
/// </summary>
public interface IFsmState
{
    void OnInit();
    void OnEnter(params object[] args);
    void OnUpdate();
    void OnLateUpdate();
    void OnFixedUpdate();
    void OnExit();
    void OnPause();
    void OnResume();
}
