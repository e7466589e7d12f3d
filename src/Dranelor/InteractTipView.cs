/*
 * Shows a translated tip above one unit and listens for tip events while enabled. Update keeps the
 * tip hidden for the first second. After that it shows the text only when pause, camera and player
 * flags allow, and moves the view to the unit's tip socket on screen, parking it when the socket
 * is outside the viewport margin.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dranelor
{
    public class InteractTipView : MonoBehaviour
    {
        [SerializeField] TransText txtTip;
        [SerializeField] GameObject content;
        private InteractableObject _owner;
        private Vector3 _cachePosition;
        private float m_Delay = 1;
        private void OnEnable()
        {
            content.SetActive(false);
            BaseSingleTon<EventManagerEx>.Instance.AddListener<int, int>(EventId.OnInteractTipUpdate, OnInteractTipUpdate);
        }
        private void OnDisable()
        {
            BaseSingleTon<EventManagerEx>.Instance.RemoveListener<int, int>(EventId.OnInteractTipUpdate, OnInteractTipUpdate);
        }
        void OnInteractTipUpdate(int instanceId, int tip)
        {
            // An event for any other unit clears this tip, so after each event only the addressed
            // unit's view can show one.
            if (_owner.GetInstanceID() != instanceId)
            {
                RefreshTip(-1);
                return;
            }
            print("刷新UI：" + _owner.enumInteractableObject.ToString());
            RefreshTip(tip);
        }

        void RefreshTip(int tip)
        {
            content.SetActive(tip != -1);
            // A tip of -1 hides the content and sets the text to id 9999. Any other value is
            // passed through as the text id.
            txtTip.UpdateTrans(tip == -1 ? 9999 : tip);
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
                return;
            }
            if (!_owner.gameObject.activeInHierarchy)
            {
                content.SetActive(false);
            }
            txtTip.gameObject.SetActive(!PausePanel.Instance.gameObject.activeInHierarchy && !CameraFollow.Instance.Performance && BattleManager.Instance.IsIntermission && IntermissionManager.Instance.StartShowIconAndTip && Player.Instance != null && !Player.InTheInteraction && !Player.IsPerformancing && Player.CurrentState.State != State.Static) ;
            if (!_owner)
            {
                return;
            }
            var cam = Camera.main;
            if (cam == null)
            {
                return;
            }
            // Uses the owner's own transform when no tip socket is returned.
            var parent = _owner.GetInteractTipSocket() ?? _owner.transform;
            var forecastPos = cam.WorldToViewportPoint(parent.position);
            // Uses the same margin as the state view: viewport points between -0.1 and 1.1 on both
            // axes count as visible.
            if (forecastPos.x <= -0.1f || forecastPos.x >= 1.1f || forecastPos.y <= -0.1f || forecastPos.y >= 1.1f)
            {
                transform.position = Vector3.up * 9999;
            }
            else
            {
                var pos = cam.WorldToScreenPoint(parent.position);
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
