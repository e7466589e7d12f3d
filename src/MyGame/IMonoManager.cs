using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// Manager driven by a central Mono loop instead of by Unity itself, which is why the Update
    /// methods are declared here explicitly.
    /// </summary>
    public interface IMonoManager
    {
        /// <summary>
        /// 添加到Mono调用链上，执行初始化方法。
        /// </summary>
        public void OnInit();

        /// <summary>
        /// Unity中的Update方法
        /// </summary>
        public void Update();
        /// <summary>
        /// Unity's FixedUpdate, passed on through the same call chain.
        /// </summary>
        public void FixedUpdate();
        /// <summary>
        /// Unity中的LateUpdate方法
        /// </summary>
        public void LateUpdate();

        /// <summary>
        /// 重置方法
        /// </summary>
        public void OnClear();
    }
}
