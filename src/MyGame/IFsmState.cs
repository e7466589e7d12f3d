/*
 * Lifecycle callbacks for one machine state; OnEnter takes any number of arguments and gets an
 * empty array when given none.
 */
using UnityEngine;

namespace MyGame
{
    public interface IFsmState
    {
        void OnEnter(params object[] args);
        void OnExit();
        void OnUpdate();
        void OnLateUpdate();
        void OnFixedUpdate();
        void OnPause();
        void OnResume();
    }
}
