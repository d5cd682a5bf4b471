using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;

namespace Elsewhere.Battle
{
    /// <summary>
    /// JRPG 타격감 회피 시스템 - 키 입력 판정 레이어.
    /// 회피 스키매틱과 evade_phase / evade_result 전역 변수로 연계하여
    /// 회피 윈도우 내 스페이스바 입력을 감지하고 Maki 전역 변수로 결과를 전달한다.
    /// 결과 전달 후 입력을 소비하여 다중 입력을 방지한다.
    /// </summary>
    public class EvadeController : MonoBehaviour
    {
        // =====================================================================
        // Inspector
        // =====================================================================

        [Tooltip("회피 윈도우 지속 시간 (ms). 스키매틱 Wait 노드 시간과 일치시킬 것.")]
        [SerializeField] private float _windowMs = 300f;

        [Tooltip("조기 입력 실패 시 재생할 CustomSpineAnimator 애니메이션 키.")]
        [SerializeField] private string _dodgeFailedKey = "dodgeFailed";

        // =====================================================================
        // 내부 상태
        // =====================================================================

        private enum EvadePhase { Inactive = 0, PreWindow = 1, WindowOpen = 2, PostWindow = 3 }

        /// <summary>
        /// Synced from the evade_phase variable each frame; an integer outside 0 to 3 becomes an
        /// unnamed phase that is treated like PreWindow.
        /// </summary>
        private EvadePhase _phase = EvadePhase.Inactive;
        private float _windowOpenTime;
        private bool  _inputConsumed;

        // =====================================================================
        // Unity 생명주기
        // =====================================================================

        private void Update()
        {
            SyncPhaseFromVariable();

            // Inactive·PostWindow 중에는 입력을 판정하지 않는다.
            // 배틀 종료 후 소비된 입력이 다음 전투에 누수되는 것도 이 경로로 방지됨
            if (_phase == EvadePhase.Inactive || _phase == EvadePhase.PostWindow)
                return;

            if (_phase == EvadePhase.WindowOpen)
            {
                // Elapsed uses scaled Time.time, so time scale or pause stretches the window.
                float elapsed = (Time.time - _windowOpenTime) * 1000f;

                // A press on the frame the window expires still counts as success, since the key
                // is checked first.
                if (!_inputConsumed && Input.GetKeyDown(KeyCode.Space))
                    CommitSuccess();
                else if (!_inputConsumed && elapsed >= _windowMs)
                    CommitMiss();
            }
            else if (!_inputConsumed && Input.GetKeyDown(KeyCode.Space))
            {
                // PreWindow: 윈도우 열리기 전 입력 → 조기 실패
                CommitEarlyFail();
            }
        }

        // =====================================================================
        // 위상 동기화
        // =====================================================================

        /// <summary>ORK 스키매틱이 evade_phase 전역 변수를 변경하면 상태를 동기화한다.</summary>
        private void SyncPhaseFromVariable()
        {
            int raw = Maki.Game.Variables.GetInt("evade_phase");
            EvadePhase next = (EvadePhase)raw;
            if (next == _phase) return;

            Debug.Log($"[EvadeController] Phase: {_phase} → {next}");
            _phase = next;

            // Each PreWindow re-arms one input per dodge; a press already judged cannot be judged
            // again in that session.
            if (_phase == EvadePhase.PreWindow)
                _inputConsumed = false;      // 새 회피 세션 시작 → 입력 소비 초기화

            // The open time is the first frame the phase change is seen, up to one frame after the
            // schematic set it.
            if (_phase == EvadePhase.WindowOpen)
                _windowOpenTime = Time.time; // 윈도우 열림 시각 기록

            if (_phase == EvadePhase.Inactive)
                _inputConsumed = false;      // 배틀 종료 → 다음 전투를 위해 초기화
        }

        // =====================================================================
        // 판정 커밋
        // =====================================================================

        /// <summary>정확한 타이밍 입력 → result=0 (Success 분기)</summary>
        private void CommitSuccess()
        {
            Debug.Log("[EvadeController] CommitSuccess");
            _inputConsumed = true;

            // The result is written before the phase so the schematic sees it when PostWindow
            // appears.
            Maki.Game.Variables.Set("evade_result", 0);
            Maki.Game.Variables.Set("evade_phase", (int)EvadePhase.PostWindow);
        }

        /// <summary>타이밍 내 입력 실패 또는 시간 초과 → result=2 (Miss 분기)</summary>
        private void CommitMiss()
        {
            Debug.Log("[EvadeController] CommitMiss");
            _inputConsumed = true;

            Maki.Game.Variables.Set("evade_result", 2);
            Maki.Game.Variables.Set("evade_phase", (int)EvadePhase.PostWindow);
        }

        /// <summary>윈도우 열리기 전 입력 → result=1 (EarlyFail 분기) + Spine 오버라이드</summary>
        private void CommitEarlyFail()
        {
            Debug.Log("[EvadeController] CommitEarlyFail");

            _inputConsumed = true;

            // Early fail only sets the result and leaves the phase; further presses are ignored as
            // consumed, and opening the window afterwards does not reset the flag, so no success
            // or miss follows.
            Maki.Game.Variables.Set("evade_result", 1);

            var animator = GetPlayerAnimator();
            Debug.Log($"[EvadeController] animator={animator}");
            // Throws if _dodgeFailedKey is not registered on the animator; nothing plays when
            // there is no leader or animator.
            animator?.PlayAnim(_dodgeFailedKey);
        }

        private Elsewhere.Spine.CustomSpineAnimator GetPlayerAnimator()
        {
            var leader = ORK.Game.ActiveGroup?.Leader;
            Debug.Log($"[EvadeController] leader={leader}, go={leader?.GameObject}");
            return leader?.GameObject?.GetComponentInChildren<Elsewhere.Spine.CustomSpineAnimator>();
        }
    }
}
