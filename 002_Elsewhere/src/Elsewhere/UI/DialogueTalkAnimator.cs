/*
 * Swaps this character's looping Spine track-0 animation for a talk animation while it speaks,
 * then restores the animation it interrupted. Callers can drive talking directly through
 * StartTalking and StopTalking. If portrait sprites are configured, the standing portrait
 * coordinator's events drive it instead: a speaker change decides by sprite match whether this
 * character is speaking, and typewriter start and finish toggle talking. StartTalking records the
 * interrupted animation name and whether it locked the locomotion animator, and StopTalking uses
 * both records to undo exactly that. A skin is derived from a "Skin/Anim" name prefix and is
 * switched before each animation change.
 */
using Elsewhere.Spine;
using Spine.Unity;
using UnityEngine;

namespace Elsewhere.UI
{
    [AddComponentMenu("Elsewhere/UI/Dialogue Talk Animator")]
    public class DialogueTalkAnimator : MonoBehaviour
    {
        [Header("Talk Animation Entries")]
        [Tooltip("애니메이션 이름 → talk 전환 매핑.\n현재 재생 중인 애니메이션 이름(Animation.Name)과 triggerAnimName이 정확히 일치해야 합니다.")]
        [SerializeField] private TalkEntry[] _talkEntries = new TalkEntry[0];

        [Header("Portrait Identification (스탠딩 포트레이트 전용)")]
        [Tooltip("이 캐릭터의 포트레이트에 사용되는 모든 스프라이트.\n비워두면 스탠딩 포트레이트 이벤트를 구독하지 않습니다.")]
        [SerializeField] private Sprite[] _portraitSprites = new Sprite[0];

        SkeletonAnimation _skeleton;
        LocomotionSpineAnimator _loco;
        bool _isTalking;
        /// <summary>
        /// Animation name to return to on StopTalking; null while not talking.
        /// </summary>
        string _savedAnimName;
        /// <summary>
        /// True only when StartTalking itself locked the locomotion animator, so StopTalking never
        /// unlocks a lock owned by something else.
        /// </summary>
        bool _shouldUnlockLoco;
        bool _isCurrentSpeaker;

        void Awake()
        {
            _skeleton = GetComponentInChildren<SkeletonAnimation>();
            if (_skeleton == null)
                throw new System.NullReferenceException(
                    "[DialogueTalkAnimator] SkeletonAnimation을 찾을 수 없습니다. 자식 오브젝트에 SkeletonAnimation이 있는지 확인하세요.");

            // Optional; when absent, talking changes the animation without any locking.
            _loco = GetComponent<LocomotionSpineAnimator>();
        }

        void OnEnable()
        {
            if (_portraitSprites.Length > 0)
            {
                StandingPortraitCoordinator.OnSpeakerChanged += OnPortraitSpeakerChanged;
                StandingPortraitCoordinator.OnTypewriterStarted += OnPortraitTypewriterStarted;
                StandingPortraitCoordinator.OnTypewriterFinished += OnPortraitTypewriterFinished;
            }
        }

        void OnDisable()
        {
            StandingPortraitCoordinator.OnSpeakerChanged -= OnPortraitSpeakerChanged;
            StandingPortraitCoordinator.OnTypewriterStarted -= OnPortraitTypewriterStarted;
            StandingPortraitCoordinator.OnTypewriterFinished -= OnPortraitTypewriterFinished;
            // The speaker flag is cleared so that a re-enabled object does not talk before the
            // next speaker change names it again.
            _isCurrentSpeaker = false;
            StopTalking();
        }

        void OnPortraitSpeakerChanged(VeldaRia.Makinom.IPortrait portrait)
        {
            _isCurrentSpeaker = portrait != null && IsMySpeaker(portrait);
            // 이미 표시 중인 텍스트에서 화자가 교체된 경우 즉시 시작
            // (타자기 이벤트와의 순서에 상관없이 포트레이트 변경 직후 동작)
            if (_isCurrentSpeaker && StandingPortraitCoordinator.IsTypewriterActive)
                StartTalking("default");
            else
                StopTalking();
        }

        void OnPortraitTypewriterStarted()
        {
            if (_isCurrentSpeaker) StartTalking("default");
        }

        void OnPortraitTypewriterFinished()
        {
            if (_isCurrentSpeaker) StopTalking();
        }

        bool IsMySpeaker(VeldaRia.Makinom.IPortrait portrait)
        {
            if (portrait?.Sprite == null) return false;
            foreach (var s in _portraitSprites)
                if (s == portrait.Sprite) return true;
            return false;
        }

        public void StartTalking(string variant)
        {
            // Restoring first means the saved name is the pre-talk animation rather than the
            // previous talk animation.
            if (_isTalking) StopTalking();

            var currentTrack = _skeleton.AnimationState.GetCurrent(0);
            // An empty track gives a null name, which FindEntry rejects, so nothing changes.
            string currentAnim = currentTrack?.Animation?.Name;

            TalkEntry entry = FindEntry(currentAnim);
            if (entry == null) return;

            // "yell" falls back to the normal talk animation when the entry has no yell animation;
            // any other variant uses the talk animation.
            string talkAnim = (variant == "yell" && !string.IsNullOrEmpty(entry.yellAnimName))
                ? entry.yellAnimName
                : entry.talkAnimName;

            if (string.IsNullOrEmpty(talkAnim)) return;

            _savedAnimName = currentAnim;
            // If the locomotion animator is already locked, it is left alone here and also on
            // stop.
            _shouldUnlockLoco = _loco != null && !_loco.IsLocked;
            if (_shouldUnlockLoco) _loco.Lock();
            ApplySkinIfNeeded(talkAnim);
            // Skin is applied before the animation is set so that the new animation plays on the
            // skin its name prefix asks for.
            _skeleton.AnimationState.SetAnimation(0, talkAnim, loop: true);
            _isTalking = true;
        }

        public void StopTalking()
        {
            // Repeated calls are harmless; the state is restored only once per StartTalking.
            if (!_isTalking) return;
            _isTalking = false;

            if (!string.IsNullOrEmpty(_savedAnimName))
            {
                ApplySkinIfNeeded(_savedAnimName);
                _skeleton.AnimationState.SetAnimation(0, _savedAnimName, loop: true);
            }
            _savedAnimName = null;

            if (_shouldUnlockLoco)
            {
                _loco.Unlock();
                _shouldUnlockLoco = false;
            }
        }

        TalkEntry FindEntry(string animName)
        {
            if (string.IsNullOrEmpty(animName)) return null;
            foreach (var e in _talkEntries)
                if (e.triggerAnimName == animName) return e;
            return null;
        }

        // "SkinName/AnimName" → "SkinName", 슬래시 없으면 "" (Default 스킨)
        static string SkinFromAnim(string animName)
        {
            if (string.IsNullOrEmpty(animName)) return "";
            int slash = animName.IndexOf('/');
            // Requiring slash > 0 means a name with a leading slash yields no skin; for example
            // "Casual/idle" gives "Casual", while "idle" and "/idle" give "".
            return slash > 0 ? animName.Substring(0, slash) : "";
        }

        void ApplySkinIfNeeded(string animName)
        {
            string needed = SkinFromAnim(animName);
            // Animations without a prefix leave whatever skin is current instead of switching to
            // the default skin.
            if (string.IsNullOrEmpty(needed)) return;

            var skeleton = _skeleton.Skeleton;
            if (skeleton.Skin?.Name == needed) return;

            skeleton.SetSkin(needed);
            // Resets slots so the attachments of the newly set skin are shown at once.
            skeleton.SetSlotsToSetupPose();
        }
    }
}
