/*
 * Dims and lowers whichever of the left and right standing portraits is not speaking, and reports
 * speaker and typewriter changes through static events. Each slot calls OnSlotChanged when its
 * portrait is set. DetermineActiveSide then compares the speaker slot's IPortrait reference with
 * each side's reference, and ApplyState sets that side's colour and Y position. LateUpdate polls
 * the UI box's IsTyping every frame and raises start or finish events only on a change. The events
 * and IsTypewriterActive are static, so every instance writes to the same shared state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

// =============================================================================
// StandingPortraitCoordinator
//
// [전체 흐름]
//
// [1] UIBox mainPortrait ─ 화자 감지 전용 슬롯
//     SetPortrait()가 호출되면 OnSlotChanged() 발동.
//
// [2] Elsewhere/UI/Standing Portrait Slot (StandingPortraitSlot.cs)
//     UIPortraitComponent 하위 클래스. SetPortrait()를 오버라이드하여
//     IPortrait 참조를 CurrentPortrait에 보관 후 코디네이터에 통지.
//
// [화자 판정]
//     speaker 슬롯의 IPortrait 참조와 좌/우 슬롯의 참조를 비교한다.
//     speaker가 없으면 내용이 있는 좌/우 슬롯을 모두 활성화한다.
// =============================================================================
namespace Elsewhere.UI
{
    public class StandingPortraitCoordinator : MonoBehaviour
    {
        // ── Inspector ─────────────────────────────────────────────────────────

        [Header("Portrait Slots")]
        [Tooltip("UIBox의 mainPortrait로 등록할 슬롯. 화자 감지 전용. " +
                 "화면에 보이지 않게 설정합니다.")]
        public StandingPortraitSlot speakerSlot;

        [Tooltip("항상 좌측에 고정되는 슬롯. Dialogue Node additionalPortrait contentID='left'")]
        public StandingPortraitSlot leftSlot;

        [Tooltip("항상 우측에 고정되는 슬롯. Dialogue Node additionalPortrait contentID='right'")]
        public StandingPortraitSlot rightSlot;

        [Header("Active / Inactive Appearance")]
        [Tooltip("현재 말하고 있는 캐릭터의 색상. 기본: 흰색 (원본 그대로)")]
        public Color activeColor = Color.white;

        [Tooltip("말하지 않는 캐릭터의 색상. RGB를 낮추면 어두워집니다.")]
        public Color inactiveColor = new Color(0.55f, 0.55f, 0.55f, 1f);

        [Header("Fixed Y Positions")]
        [Tooltip("활성(화자) 상태의 anchoredPosition Y 절대값.")]
        public float activeY = 0f;

        [Tooltip("비활성 상태의 anchoredPosition Y 절대값.")]
        public float inactiveY = -20f;

        [Header("Animation")]
        [Tooltip("활성/비활성 전환 애니메이션 시간 (초).")]
        public float animDuration = 0.2f;

        // ── 타자기 상태 추적 이벤트 ──────────────────────────────────────────

        public static event System.Action<IPortrait> OnSpeakerChanged;
        public static event System.Action OnTypewriterStarted;
        public static event System.Action OnTypewriterFinished;

        /// <summary>타자기가 현재 진행 중인지 여부.</summary>
        public static bool IsTypewriterActive { get; private set; }

        // ── 내부 상태 ─────────────────────────────────────────────────────────

        private UIBoxComponent _boxComp;
        /// <summary>
        /// Compared by reference, so OnSpeakerChanged fires only when a different IPortrait object
        /// becomes the speaker.
        /// </summary>
        private IPortrait _lastSpeaker;
        /// <summary>
        /// Holds the previous frame's IsTyping, which LateUpdate needs to detect a change.
        /// </summary>
        private bool _wasTyping;

        private void Awake()
        {
            // If this object has no UIBoxComponent, this is null and the typewriter tracking in
            // LateUpdate does nothing.
            _boxComp = GetComponent<UIBoxComponent>();
        }

        // ── 공개 API ──────────────────────────────────────────────────────────

        /// <summary>
        /// StandingPortraitSlot.SetPortrait()에서 호출됩니다.
        /// IPortrait 참조 비교로 화자를 판별합니다.
        /// </summary>
        public void OnSlotChanged()
        {
            DetermineActiveSide(animate: false);
        }

        private void LateUpdate()
        {
            if (_boxComp != null)
            {
                bool isTyping = _boxComp.IsTyping;
                IsTypewriterActive = isTyping;

                // Example: IsTyping goes false, true, true, false over four frames, which raises
                // Started once on the second frame and Finished once on the fourth.
                if (!_wasTyping && isTyping)
                    OnTypewriterStarted?.Invoke();
                else if (_wasTyping && !isTyping)
                    OnTypewriterFinished?.Invoke();

                _wasTyping = isTyping;
            }
        }

        // ── 내부 로직 ─────────────────────────────────────────────────────────

        private void DetermineActiveSide(bool animate)
        {
            IPortrait speaker = speakerSlot != null ? speakerSlot.CurrentPortrait : null;

            // speaker가 없으면 내용이 있는 슬롯을 모두 활성화하고,
            // 있으면 speaker와 같은 IPortrait를 가진 슬롯만 활성화한다.
            bool leftActive = leftSlot != null &&
                              leftSlot.CurrentPortrait != null &&
                              (speaker == null || speaker == leftSlot.CurrentPortrait);
            // Example: with no speaker, a filled left slot and an empty right slot, left is active
            // and right is not.
            bool rightActive = rightSlot != null &&
                               rightSlot.CurrentPortrait != null &&
                               (speaker == null || speaker == rightSlot.CurrentPortrait);
            ApplyState(leftSlot, leftActive, animate);
            ApplyState(rightSlot, rightActive, animate);

            // 화자 변경 알림
            if (!ReferenceEquals(speaker, _lastSpeaker))
            {
                _lastSpeaker = speaker;
                // Resyncs to the current typing state, so the next LateUpdate raises no start or
                // finish event for typing that was already under way when the speaker switched.
                _wasTyping = _boxComp != null && _boxComp.IsTyping;
                IsTypewriterActive = _wasTyping;
                OnSpeakerChanged?.Invoke(speaker);
            }
        }

        private void ApplyState(StandingPortraitSlot slot, bool active, bool animate)
        {
            if (slot == null || slot.sprite == null) return;

            // Kills running tweens so an earlier transition cannot keep moving the sprite away
            // from the new target.
            slot.sprite.DOKill();
            slot.sprite.rectTransform.DOKill();

            // 빈 슬롯: 알파 0 유지 (Play Time 초기값 방어)
            if (slot.CurrentPortrait == null || slot.sprite.sprite == null)
            {
                // An empty slot is hidden by full transparency rather than by disabling the
                // object.
                slot.sprite.color = Color.clear;
                return;
            }

            Color targetColor = active ? activeColor : inactiveColor;
            float targetY = active ? activeY : inactiveY;

            // Snaps straight to the target when animation is off, the duration is zero or less, or
            // this object is inactive in the hierarchy.
            if (!animate || animDuration <= 0f || !gameObject.activeInHierarchy)
            {
                slot.sprite.color = targetColor;
                Vector2 p = slot.sprite.rectTransform.anchoredPosition;
                p.y = targetY;
                slot.sprite.rectTransform.anchoredPosition = p;
                return;
            }

            // Colour and height use the same duration and easing so they finish together.
            slot.sprite.DOColor(targetColor, animDuration).SetEase(Ease.InOutQuad);
            slot.sprite.rectTransform
                       .DOAnchorPosY(targetY, animDuration)
                       .SetEase(Ease.InOutQuad);
        }
    }
}
