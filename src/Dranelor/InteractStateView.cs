/*
 * Draws one unit's interaction-state HUD: a UI image that follows the unit on screen, plus a
 * world-space sprite on the unit's InteractStateSocket child. While enabled it listens for state
 * events, ignores events for other units and treats "-1" as hide. Each frame, Update keeps
 * everything hidden during a one-second startup delay. After that it sets visibility from player
 * and camera flags and moves the view to the socket's screen position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dranelor
{
    public class InteractStateView : MonoBehaviour
    {
        [SerializeField] Image imgState;
        [SerializeField] GameObject content;
        public InteractableObject _owner;
        /// <summary>
        /// Looked up by name on every access, so the owner must have a child called
        /// InteractStateSocket.
        /// </summary>
        Transform Content1 => _owner.transform.Find("InteractStateSocket");
        Vector3 _cachePosition;
        /// <summary>
        /// Seconds at startup during which Update keeps both parts hidden. Only the field
        /// initializer sets it, so the delay runs once per component.
        /// </summary>
        float m_Delay = 1;

        private void OnEnable()
        {
            content.SetActive(false);
            BaseSingleTon<EventManagerEx>.Instance.AddListener<int, string>(EventId.OnInteractStateUpdate, OnInteractStateUpdate);
        }

        private void OnDisable()
        {
            BaseSingleTon<EventManagerEx>.Instance.RemoveListener<int, string>(EventId.OnInteractStateUpdate, OnInteractStateUpdate);
        }
        void OnInteractStateUpdate(int instanceId, string state)
        {
            if (_owner.GetInstanceID() != instanceId || string.IsNullOrEmpty(state))
            {
                return;
            }
            RefreshState(state);
        }

        async void RefreshState(string state)
        {
            // A state of "-1" hides both the UI content and the socket. Any other string shows
            // them, though the player and camera flags below can still hide the socket.
            content.SetActive(state != "-1");
            Content1.gameObject.SetActive(state != "-1");
            if (Player.InTheInteraction||CameraFollow.Instance.Performance)
            {
                Content1.gameObject.SetActive(false);
            }
            if (state == "-1")
            {
                return;
            }
            ImageEx.SetSpriteAsync(imgState, state,false, AssetLoadType.Permanent);
            if(Content1.GetComponent<SpriteRenderer>()==null)
                Content1.gameObject.AddComponent<SpriteRenderer>();
            // The state string is both the image key and the key into DataMgr.AssetPathDic for the
            // world sprite. The sprite is assigned only after the awaited load returns.
            var sp = await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<Sprite>(DataMgr.AssetPathDic[state], AssetLoadType.Permanent);
            Content1.GetComponent<SpriteRenderer>().sprite = sp;
            Content1.GetComponent<SpriteRenderer>().sortingOrder = 6;
            Content1.transform.localScale = Vector3.one * 0.3f;
        }

        public void SetOwner(InteractableObject owner)
        {
            _owner = owner;
        }

        private void Update()
        {
            m_Delay -= Time.deltaTime;
            if(m_Delay >= 0)
            {
                content.SetActive(false);
                Content1.gameObject.SetActive(false);
                return;
            }
            if(_owner == null || _owner.gameObject == null)
            {
                return;
            }
            if (!_owner.gameObject.activeInHierarchy)
            {
                content.SetActive(false);
            }
            // Reads imgState's active flag before the next line updates it, so the socket follows
            // the image's value from the previous frame.
            Content1.gameObject.SetActive(content.activeInHierarchy && imgState.gameObject.activeInHierarchy);
            imgState.gameObject.SetActive(!CameraFollow.Instance.Performance && BattleManager.Instance.IsIntermission && IntermissionManager.Instance.StartShowIconAndTip && Player.Instance != null && !Player.InTheInteraction && !Player.IsPerformancing && Player.CurrentState.State != State.Static && CameraFollow.Instance != null && !CameraFollow.Instance.Performance);
            if (!_owner)
            {
                return;
            }
            var cam = Camera.main;
            if (cam == null)
            {
                return;
            }
            var parent = _owner.GetInteractStateSocket() ?? _owner.transform;
            var forecastPos = cam.WorldToViewportPoint(parent.position);
            // Allows a 10% viewport margin: a socket at x = 1.05 is still placed, while one at x =
            // 1.2 parks the view at 9999 up.
            if (forecastPos.x <= -0.1f || forecastPos.x >= 1.1f || forecastPos.y <= -0.1f || forecastPos.y >= 1.1f)
            {
                transform.position = Vector3.up * 9999;
            }
            else
            {
                var pos = cam.WorldToScreenPoint(parent.position);
                // Leaves the transform alone when the screen point is the same as at the last
                // placement.
                if (pos == _cachePosition)
                {
                    return;
                }
                transform.position = pos;
                _cachePosition = pos;
            }
        }
    }
}
