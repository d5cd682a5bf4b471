using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Spine.Unity;
using VeldaRia.ORKFramework;

namespace Elsewhere.Spine
{
    /// <summary>
    /// ORK 스키매틱에서 Play Anim으로 호출하는 커스텀 애니메이션 컴포넌트.
    /// AnimEntry 배열을 통해 키-애니메이션 이름을 Inspector에서 관리합니다.
    /// 모든 애니메이션은 Track 0을 공유해 월드/배틀 겹누적 문제를 막는다.
    /// scaleX, returnToIdle 옵션으로 회피 방향 반전·완료 후 복귀를 처리합니다.
    /// BattleStart 시 배틀 대기 애니메이션(_battleIdleKey)을 재생합니다.
    /// PlayAnim 호출 시 Locomotion 감지를 잠시 멈추고 Track 0만 사용합니다.
    /// </summary>
    [System.Serializable]
    public class AnimEntry
    {
        [Tooltip("ORK PlayAnim 인자로 사용되는 키. ex) \"Attack\", \"DodgeLeft\"")]
        public string key;

        [Tooltip("Spine JSON 애니메이션 이름. '스킨/애니메이션' 규칙이면 스킨이 자동 전환됩니다.")]
        public string animName;

        [Tooltip("루프 재생 여부.")]
        public bool loop;

        [Tooltip("비루프 재생 후 _idleKey 애니메이션으로 복귀할지 여부. 월드에서는 락만 해제됩니다.")]
        public bool returnToIdle;

        [Tooltip("ScaleX. 기본 1. -1 이면 좌우 반전 (DodgeRight 등).")]
        public float scaleX = 1f;
    }

    public class CustomSpineAnimator : MonoBehaviour
    {
        // =====================================================================
        // Inspector
        // =====================================================================

        [Header("특수 키")]
        [Tooltip("배틀 대기 애니메이션 키. 배틀 씬 시작 시 자동 재생되며 returnToIdle 후 복귀 대상으로도 사용됩니다.")]
        [SerializeField, FormerlySerializedAs("_battleIdleKey")]
        private string _idleKey = "BattleIdle";

        [Header("애니메이션 목록")]
        [SerializeField] private AnimEntry[] _animations = System.Array.Empty<AnimEntry>();

        // =====================================================================
        // 내부 상태
        // =====================================================================

        private SkeletonAnimation _skeleton;
        private Dictionary<string, AnimEntry> _animMap;
        private LocomotionSpineAnimator _locomotionAnimator;
        /// <summary>
        /// Set only when Start begins in battle; the next PlayAnim clears it after one full
        /// skeleton reset.
        /// </summary>
        private bool _needsFullReset;   // 배틀 대기 후 첫 호출 시 1회

        // Track 번호 상수화
        private const int MainTrack = 0; // 모든 애니메이션/이동/배틀 상태 공통
        private const bool TraceAnimationWrites = false; // 필요할 때만 true로 올려 애니메이션 쓰기 원인을 추적한다.

        // =====================================================================
        // 초기화
        // =====================================================================

        private void Awake()
        {
            // Spine 2D 자식 오브젝트에서 SkeletonAnimation을 찾는다.
            _skeleton = GetComponentInChildren<SkeletonAnimation>();
            if (_skeleton == null)
                throw new System.NullReferenceException("[CustomSpineAnimator] SkeletonAnimation 컴포넌트를 찾을 수 없습니다. 자식 오브젝트에 SkeletonAnimation이 있는지 확인하세요.");

            // Later entries with a duplicate key overwrite earlier ones; a null key would throw
            // here.
            _animMap = new Dictionary<string, AnimEntry>(_animations.Length);
            foreach (var entry in _animations)
                _animMap[entry.key] = entry;

            _locomotionAnimator = GetComponent<LocomotionSpineAnimator>();
            // Bones are reset to setup pose before every apply so keys from a previous animation
            // do not linger on bones the new one leaves untouched.
            _skeleton.BeforeApply += ResetBonesBeforeApply;
        }

        private void OnDestroy()
        {
            if (_skeleton != null)
                _skeleton.BeforeApply -= ResetBonesBeforeApply;
        }

        private void Start()
        {
            // 첫 재생 전까지 Setup Pose에 잠시 머문다.
            _skeleton.Skeleton.SetToSetupPose();
            _skeleton.AnimationState.ClearTracks();

            // 배틀 씬 시작 시 즉시 대기 애니메이션 재생
            if (ORK.Control.InBattle)
            {
                _needsFullReset = true;
                // Throws if _idleKey is not registered in _animations.
                PlayAnim(_idleKey);
            }
        }

        // =====================================================================
        // 스킨 유틸 (LocomotionSpineAnimator와 동일한 규칙)
        // =====================================================================

        private static string SkinFromAnim(string animName)
        {
            if (string.IsNullOrEmpty(animName)) return "";
            int slash = animName.IndexOf('/');
            // The skin is the text before the first slash; "side/run" gives "side", while "run" or
            // "/run" give no skin.
            return slash > 0 ? animName.Substring(0, slash) : "";
        }

        private void ApplySkinIfNeeded(string animName)
        {
            string skin = SkinFromAnim(animName);
            if (string.IsNullOrEmpty(skin)) return;
            // Skipping an unchanged skin avoids SetSlotsToSetupPose wiping slot state every call.
            if (_skeleton.Skeleton.Skin?.Name == skin) return;
            _skeleton.Skeleton.SetSkin(skin);
            _skeleton.Skeleton.SetSlotsToSetupPose();
        }

        // =====================================================================
        // Spine 헬퍼
        // =====================================================================

        private void ResetBonesBeforeApply(ISkeletonAnimation animated)
        {
            _skeleton.Skeleton.SetBonesToSetupPose();
        }

        /// <summary>
        /// 현재 트랙에서 실행 중인 애니메이션이 동일하고 루프 상태도 같으면 재호출을 생략합니다.
        /// 이 방식이 없으면 트랙 0을 매 프레임 덮어써 Locomotion과 충돌합니다.
        /// </summary>
        private float SetAnimationIfChanged(string animName, bool loop)
        {
            if (string.IsNullOrEmpty(animName)) return 0f;

            var current = _skeleton.AnimationState.GetCurrent(MainTrack);
            // Repeat calls with the same name and loop flag return the duration without restarting
            // the animation.
            if (current?.Animation?.Name == animName && current.Loop == loop)
                return current.Animation.Duration;

            TraceWrite($"SetAnimationIfChanged -> {animName}, loop={loop}");
            var entry = _skeleton.AnimationState.SetAnimation(MainTrack, animName, loop);
            // Posing immediately avoids one frame of the previous or setup pose before the next
            // Spine update.
            ApplyCurrentAnimationPose();
            return entry?.Animation?.Duration ?? 0f;
        }

        // =====================================================================
        // 단일 애니메이션 설정
        // =====================================================================

        /// <summary>
        /// 트랙 0에 애니메이션을 설정합니다.
        /// </summary>
        private float SetAnim(string animName, bool loop)
            => SetAnimationIfChanged(animName, loop);

        /// <summary>
        /// 트랙 0에 애니메이션을 설정하되,
        /// 재생 완료 후 _idleKey 애니메이션(scaleX·skin 포함)으로 복귀합니다.
        /// ORK CombatAnim을 사용하지 않으므로 복귀를 직접 처리합니다.
        /// </summary>
        private float SetAnimThenReturnToIdle(AnimEntry entry)
        {
            string animName = entry.animName;
            if (string.IsNullOrEmpty(animName)) return 0f;

            TraceWrite($"SetAnimThenReturnToIdle -> {animName}, loop=False");
            // Always restarts, even with the same animation, because a fresh entry is needed to
            // attach the Complete handler.
            var current = _skeleton.AnimationState.SetAnimation(MainTrack, animName, false);
            ApplyCurrentAnimationPose();

            if (ORK.Control.InBattle)
            {
                // 배틀: 완료 후 BattleIdle 키로 복귀
                if (!_animMap.TryGetValue(_idleKey, out var idleEntry))
                    throw new System.ArgumentException($"[CustomSpineAnimator] 등록되지 않은 배틀 대기 애니메이션 키: '{_idleKey}'");
                if (string.IsNullOrEmpty(idleEntry.animName))
                    throw new System.ArgumentException($"[CustomSpineAnimator] 배틀 대기 애니메이션 이름이 비어 있습니다: '{_idleKey}'");

                if (current != null)
                {
                    // For a non-looping entry Complete fires once at the end; scaleX and skin are
                    // reapplied because the played entry may have mirrored or reskinned the
                    // skeleton.
                    current.Complete += _ =>
                    {
                        _skeleton.Skeleton.ScaleX = idleEntry.scaleX;
                        ApplySkinIfNeeded(idleEntry.animName);
                        TraceWrite($"Complete returnToIdle -> {idleEntry.animName}, loop={idleEntry.loop}");
                        SetAnimationIfChanged(idleEntry.animName, idleEntry.loop);
                    };
                }
            }
            else
            {
                // 월드: LocomotionSpineAnimator 잠금 해제 → 이동 감지로 자동 복귀
                if (current != null)
                {
                    current.Complete += _ =>
                    {
                        // In the world only the lock is released; Locomotion then picks the next
                        // animation from movement.
                        _locomotionAnimator?.Unlock();
                    };
                }
            }

            return current?.Animation?.Duration ?? 0f;
        }

        private void ResetSkeletonToSetupPose()
        {
            // Reinitialising also rebuilds AnimationState, so tracks are cleared again before
            // setting the pose.
            _skeleton.Initialize(false, false);
            _skeleton.AnimationState.ClearTracks();
            _skeleton.Skeleton.SetToSetupPose();
            _skeleton.Skeleton.UpdateWorldTransform(global::Spine.Skeleton.Physics.Update);
        }

        private void ApplyCurrentAnimationPose()
        {
            _skeleton.Skeleton.SetBonesToSetupPose();
            _skeleton.AnimationState.Apply(_skeleton.Skeleton);
            _skeleton.Skeleton.UpdateWorldTransform(global::Spine.Skeleton.Physics.Update);
        }

        // =====================================================================
        // 공개 API
        // =====================================================================

        /// <summary>
        /// 지정한 키의 애니메이션을 재생하고 재생 길이(초)를 반환합니다.
        /// </summary>
        public float PlayAnim(string key)
        {
            if (!_animMap.TryGetValue(key, out var entry))
                throw new System.ArgumentException($"[CustomSpineAnimator] 등록되지 않은 애니메이션 키: '{key}'");

            // A looping world animation with no return holds until StopAll; everything else locks
            // Locomotion until completion.
            bool worldLoopHold = !ORK.Control.InBattle && entry.loop && !entry.returnToIdle;
            TraceWrite($"PlayAnim key={key}, anim={entry.animName}, loop={entry.loop}, returnToIdle={entry.returnToIdle}, worldLoopHold={worldLoopHold}, inBattle={ORK.Control.InBattle}");
            if (worldLoopHold)
                _locomotionAnimator?.HoldCustomAnimation();
            else
                _locomotionAnimator?.Lock();

            if (_needsFullReset)
            {
                ResetSkeletonToSetupPose();
                _needsFullReset = false;
            }

            // scaleX 적용 (회피 방향 반전 등)
            _skeleton.Skeleton.ScaleX = entry.scaleX;
            ApplySkinIfNeeded(entry.animName);

            // The returned duration is 0 for an empty animation name.
            return entry.returnToIdle ? SetAnimThenReturnToIdle(entry) : SetAnim(entry.animName, entry.loop);
        }

        /// <summary>
        /// 실행 중인 커스텀 애니메이션을 멈추고 Locomotion tick 제어권을 회복합니다.
        /// ORK PlayAnim 상태나 Control Level을 조작하지 않습니다.
        /// </summary>
        public void StopAll()
        {
            TraceWrite("StopAll -> Locomotion Unlock");
            _locomotionAnimator?.Unlock();
        }

        private void TraceWrite(string message)
        {
            bool trace = TraceAnimationWrites;
            if (!trace) return;

            string trackInfo = "EmptyTrack";
            var current = _skeleton != null ? _skeleton.AnimationState.GetCurrent(MainTrack) : null;
            if (current?.Animation != null)
                trackInfo = $"{current.Animation.Name} loop={current.Loop} time={current.AnimationTime:0.00}/{current.Animation.Duration:0.00}";

            Debug.Log($"[SpineAnimationTrace] {message} | state={trackInfo}", this);
        }
    }
}
