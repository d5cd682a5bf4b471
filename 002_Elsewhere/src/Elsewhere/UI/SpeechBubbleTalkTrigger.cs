using VeldaRia.Makinom.Components;
using UnityEngine;

namespace Elsewhere.UI
{
    /// <summary>
    /// UIBoxComponent의 현재 화자 GameObject를 추적하여
    /// DialogueTalkAnimator.StartTalking/StopTalking을 자동으로 호출합니다.
    ///
    /// 화자가 변경되면 이전 애니메이터를 정지하고 새 화자로 시작합니다.
    /// 같은 화자에서는 타자기 시작(IsTyping false→true) 시 시작하고,
    /// 타자기 종료(IsTyping true→false) 시 정지합니다.
    ///
    /// 설정: 말풍선이 붙은 동일 프리팹 루트 GameObject에 추가
    /// </summary>
    [AddComponentMenu("Elsewhere/UI/Speech Bubble Talk Trigger")]
    public class SpeechBubbleTalkTrigger : MonoBehaviour
    {
        [Tooltip("재생할 talk 변형.\nSpeechBubble → \"default\", SpeechBubbleYelling → \"yell\"")]
        [SerializeField] private string _variant = "default";

        private UIBoxComponent      _box;
        private GameObject          _prevSpeaker;
        private DialogueTalkAnimator _activeAnimator;
        private bool                _wasTyping;

        void Awake()
        {
            _box = GetComponent<UIBoxComponent>();
            if (_box == null)
                throw new System.NullReferenceException(
                    "[SpeechBubbleTalkTrigger] UIBoxComponent를 찾을 수 없습니다. " +
                    "UIBoxComponent가 있는 프리팹 루트에 붙여주세요.");
        }

        void OnDisable()
        {
            _activeAnimator?.StopTalking();
            _activeAnimator = null;
            _prevSpeaker    = null;
            _wasTyping      = false;
        }

        /// <summary>
        /// Runs in LateUpdate, so it sees the box state after the box has updated this frame.
        /// </summary>
        void LateUpdate()
        {
            bool       isTyping = _box.IsTyping;
            GameObject speaker  = _box.AtGameObject;

            // Reference equality compares actual objects, so a destroyed speaker still counts as
            // the same object and does not trigger a switch.
            if (!ReferenceEquals(speaker, _prevSpeaker))
            {
                // 화자 변경 — 이전 애니메이터 정지 후 새 화자로 시작
                _activeAnimator?.StopTalking();
                _prevSpeaker    = speaker;
                // A speaker without a DialogueTalkAnimator in its parents leaves nothing
                // animating, and later typing changes are ignored.
                _activeAnimator = speaker?.GetComponentInParent<DialogueTalkAnimator>();
                // Starts immediately when the speaker changes, even before typing begins. Typing
                // edges on the same speaker then toggle talking.
                _activeAnimator?.StartTalking(_variant);
            }
            else if (_activeAnimator != null)
            {
                if (!_wasTyping && isTyping)  _activeAnimator.StartTalking(_variant);
                else if (_wasTyping && !isTyping) _activeAnimator.StopTalking();
            }

            // Recorded every frame, including on speaker changes, so the next edge is measured
            // against this frame.
            _wasTyping = isTyping;
        }
    }
}
