using UnityEngine;
using Spine.Unity;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;

namespace Elsewhere.Spine
{
    // =========================================================
    // 이동 방향별 애니메이션 — Inspector에서 방향마다 다른 anim/skin 지정
    // 스킨은 "스킨이름/애니메이션이름" 형식으로 자동 감지됩니다.
    // =========================================================
    public class LocomotionSpineAnimator : MonoBehaviour
    {
        [Header("이동 감지")]
        [Tooltip("이 이상의 수평 속력(m/s)이면 이동 중으로 판단합니다.")]
        [SerializeField] private float _moveThreshold = 0.1f;

        [Header("정지 기본 (카메라 정면)")]
        [Tooltip("아무 방향도 이동하지 않을 때의 애니메이션. 스킨/이름 규칙으로 작성하면 스킨이 자동 적용됩니다.")]
        [SerializeField] private DirectionAnim _defaultIdle = new DirectionAnim(
            "halfside/idle", "halfside/idle");

        [Header("방향별 설정")]
        [Tooltip("W키 — 카메라에서 멀어지는 방향.")]
        [SerializeField] private DirectionAnim _back = new DirectionAnim(
            "back/back_idle", "back/back_run");
        [Tooltip("S키 — 카메라로 가까워지는 방향.")]
        [SerializeField] private DirectionAnim _front = new DirectionAnim(
            "front/front_idle", "front/front_run");
        [Tooltip("A/D키 — 좌우 이동. 왼쪽(A)은 ScaleX -1로 미러링됩니다.")]
        [SerializeField] private DirectionAnim _side = new DirectionAnim(
            "side/side_idle", "side/side_run");

        [System.Serializable]
        private struct DirectionAnim
        {
            [Tooltip("정지 시 재생할 애니메이션 이름 (스킨/이름 규칙)")]
            public string idleAnim;
            [Tooltip("이동 시 재생할 애니메이션 이름 (스킨/이름 규칙)")]
            public string moveAnim;

            public DirectionAnim(string idleAnim, string moveAnim)
            {
                this.idleAnim = idleAnim;
                this.moveAnim = moveAnim;
            }
        }

        private enum MoveDir { Default, Back, Front, Left, Right }
        private const bool TraceAnimationWrites = false; // 필요할 때만 true로 올려 애니메이션 쓰기 원인을 추적한다.

        private SkeletonAnimation _skeleton;
        private CharacterController _controller;
        private Camera _mainCamera;
        private bool _isMoving;
        private bool _wasInBattle;
        private bool _locked;
        private bool _needsFullReset;
        private bool _wasControlBlocked;
        private bool _customHold;
        private MoveDir _currentDir = MoveDir.Default;

        // =====================================================
        private void Awake()
        {
            _skeleton = GetComponentInChildren<SkeletonAnimation>();
            if (_skeleton == null)
                throw new System.NullReferenceException("[LocomotionSpineAnimator] SkeletonAnimation을 찾을 수 없습니다. 자식 오브젝트에 SkeletonAnimation이 있는지 확인하세요.");

            _controller = GetComponent<CharacterController>();

            // Without a CharacterController the component disables itself, since Update reads its
            // velocity.
            if (_controller == null) { enabled = false; return; }
            _mainCamera = Camera.main;
        }

        private void Start()
        {
            // 씬 전환 후 새 스켈레톤을 처음 Spine에 넘기기 전 강제 리셋 대상
            _needsFullReset = true;

            if (ORK.Control.InBattle)
                _wasInBattle = true; // 배틀 진입 0프레임 — BattleAnimator 초기화 완료 전 이동 방지
            else
                ApplyState(MoveDir.Default, false);         // 즉시 재생 — 첫 프레임 T-pose 방지
        }
        private void Update()
        {
            if (ORK.Control.InBattle)
            {
                // 배틀 중 — Locomotion 비활성. CustomSpineAnimator 가 애니메이션 직접 제어.
                _wasInBattle = true;
                return;
            }

            // Leaving battle drops any lock and forces a full skeleton reset and one ApplyState
            // this frame.
            bool battleJustEnded = _wasInBattle;
            if (battleJustEnded)
            {
                _wasInBattle    = false;
                _locked         = false;
                _needsFullReset = true;
            }

            // 차단 구간에서는 대화 시작 직후 1회만 대기 애니메이션을 정리한다.
            if (_locked)
                return;

            if (Maki.Control.Blocked)
            {
                if (_customHold)
                {
                    TraceWrite("Blocked skipped because custom hold active");
                    return;
                }

                // While control is blocked the idle for the last direction is applied once on
                // entry, then left alone.
                if (!_wasControlBlocked)
                {
                    TraceWrite($"Blocked ApplyState dir={_currentDir}, moving=False");
                    ApplyState(_currentDir, false);
                    _isMoving = false;
                    _wasControlBlocked = true;
                }
                return;
            }

            _wasControlBlocked = false;

            var velocity = _controller.velocity;
            velocity.y = 0f;
            // Squared values avoid a square root; with 0.1 the threshold is 0.01, so 0.1 m/s
            // horizontal counts as moving.
            bool moving = velocity.sqrMagnitude > _moveThreshold * _moveThreshold;

            // Standing still at the default idle needs no rewrite of track 0.
            if (!moving && !_isMoving && _currentDir == MoveDir.Default && !battleJustEnded) return;

            MoveDir newDir = moving ? GetDirection(velocity) : _currentDir;
            bool trackEmpty = _skeleton.AnimationState.GetCurrent(0) == null;

            // battleJustEnded: 배틀 종료 직후 ApplyState 강제 호출
            // → 배틀 중 Skeleton.Skin 이 일시 변경됐어도 올바른 스킨으로 복원
            // trackEmpty: 배틀 종료 후 Spine 트랙이 비어있으면 ApplyState 없이는
            //             카메라 뒤 이동 시 백(back) 스프라이트가 보일 수 있음
            // newDir != _currentDir: 카메라 회전으로 이동 방향이 바뀐 경우
            if (!battleJustEnded && !trackEmpty && newDir == _currentDir && moving == _isMoving) return;

            TraceWrite($"Update ApplyState dir={newDir}, moving={moving}, battleJustEnded={battleJustEnded}, trackEmpty={trackEmpty}");
            ApplyState(newDir, moving);
            _currentDir = newDir;
            _isMoving   = moving;
        }

        private MoveDir GetDirection(Vector3 velocity)
        {
            Vector3 camForward = _mainCamera.transform.forward;
            camForward.y = 0f;
            camForward.Normalize();

            Vector3 camRight = _mainCamera.transform.right;
            camRight.y = 0f;
            camRight.Normalize();

            float dotForward = Vector3.Dot(velocity.normalized, camForward);
            float dotRight   = Vector3.Dot(velocity.normalized, camRight);

            float absForward = Mathf.Abs(dotForward);
            float absRight   = Mathf.Abs(dotRight);

            // 현재 방향에 0.15 사선 유지(Hysteresis)를 적용하여 경계 떨림(Jitter) 완벽 차단
            if (_currentDir == MoveDir.Back || _currentDir == MoveDir.Front)
            {
                // Switching axes needs the other axis to lead by more than 0.15; e.g. forward 0.6
                // and right 0.7 stay Back or Front, and right 0.8 switches.
                if (absRight > absForward + 0.15f) return dotRight >= 0f ? MoveDir.Right : MoveDir.Left;
                return dotForward >= 0f ? MoveDir.Back : MoveDir.Front;
            }
            else if (_currentDir == MoveDir.Left || _currentDir == MoveDir.Right)
            {
                if (absForward > absRight + 0.15f) return dotForward >= 0f ? MoveDir.Back : MoveDir.Front;
                return dotRight >= 0f ? MoveDir.Right : MoveDir.Left;
            }

            // 신규 진입 시에는 지배적인 축으로만 판별
            if (absForward >= absRight) return dotForward >= 0f ? MoveDir.Back : MoveDir.Front;
            return dotRight >= 0f ? MoveDir.Right : MoveDir.Left;
        }
        // =====================================================
        private static string SkinFromAnim(string animName) // 스킨 감지
        {
            if (string.IsNullOrEmpty(animName)) return "";
            int slash = animName.IndexOf('/');
            return slash > 0 ? animName.Substring(0, slash) : "";
        }
        private void ApplyState(MoveDir dir, bool moving)
        {
            DirectionAnim cfg;
            float scaleX = 1f;

            switch (dir)
            {
                case MoveDir.Back:  cfg = _back;  break;
                case MoveDir.Front: cfg = _front; break;
                // Left reuses the side animations mirrored by ScaleX -1, so the side art must face
                // right.
                case MoveDir.Left:  cfg = _side;  scaleX = -1f; break;
                case MoveDir.Right: cfg = _side;  break;
                default:            cfg = _defaultIdle; break;
            }

            string anim = moving ? cfg.moveAnim : cfg.idleAnim;
            string skin = SkinFromAnim(anim);

            if (_needsFullReset)    // 씬 전환·배틀 종료 후 스켈레톤 완전 초기화
            {
                _skeleton.Initialize(false, false);
                _skeleton.AnimationState.ClearTracks();
                _skeleton.Skeleton.SetToSetupPose();
                _needsFullReset = false;
            }

            _skeleton.Skeleton.ScaleX = scaleX;

            // 현재 스킨이 애니메이션 스킨과 다르면 교체
            if (!string.IsNullOrEmpty(skin) && _skeleton.Skeleton.Skin?.Name != skin)
            {
                _skeleton.Skeleton.SetSkin(skin);
                _skeleton.Skeleton.SetSlotsToSetupPose();
            }

            TraceWrite($"ApplyState SetAnimation -> {anim}, moving={moving}, dir={dir}");
            _skeleton.AnimationState.SetAnimation(0, anim, true);
            // Any Locomotion write ends a custom hold.
            _customHold = false;

            // Posing right away avoids a T-pose frame before Spine's next update.
            _skeleton.Skeleton.SetBonesToSetupPose();
            _skeleton.AnimationState.Apply(_skeleton.Skeleton);
            _skeleton.Skeleton.UpdateWorldTransform(global::Spine.Skeleton.Physics.Update);
        }

        // =====================================================
        // CustomSpineAnimator 연동
        // =====================================================

        /// <summary>현재 Locomotion이 커스텀 애니메이션으로 잠겨 있는지 확인합니다.</summary>
        public bool IsLocked => _locked || _customHold;

        /// <summary>커스텀 애니메이션 재생 시 Locomotion Update 를 잠근다.</summary>
        public void Lock()
        {
            TraceWrite("Lock");
            _customHold = false;
            _locked = true;
        }

        /// <summary>
        /// 월드 루프 커스텀 애니메이션을 유지한다.
        /// Control.Blocked 구간에서도 대기 애니메이션으로 덮어쓰지 않는다.
        /// </summary>
        public void HoldCustomAnimation()
        {
            TraceWrite("HoldCustomAnimation");
            _customHold = true;
            // Clearing the blocked flag lets blocked-state idle run again once the hold ends.
            _wasControlBlocked = false;
        }

        /// <summary>커스텀 애니메이션 완료 후 잠금을 해제합니다.</summary>
        public void Unlock()
        {
            TraceWrite("Unlock");
            _locked = false;
            _customHold = false;
            _wasControlBlocked = false;
            // Resetting direction and marking motion as stale forces the next Update to reapply an
            // animation instead of assuming the old one is still on track 0.
            _currentDir = MoveDir.Default;
            _isMoving  = true;
        }

        private void TraceWrite(string message)
        {
            bool trace = TraceAnimationWrites;
            if (!trace) return;

            string trackInfo = "EmptyTrack";
            var current = _skeleton != null ? _skeleton.AnimationState.GetCurrent(0) : null;
            if (current?.Animation != null)
                trackInfo = $"{current.Animation.Name} loop={current.Loop} time={current.AnimationTime:0.00}/{current.Animation.Duration:0.00}";

            Debug.Log($"[SpineAnimationTrace] {message} | state={trackInfo}", this);
        }
    }
}
