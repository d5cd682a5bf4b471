/*
 * Runs a hold-and-release timing check. When the shared variable qte_active becomes 2, it waits
 * for a Space press, times how long Space is held, and grades the release against the millisecond
 * bands below. The grade goes to qte_result, and qte_active is reset to 0. IsCharging and
 * ChargeStartTime let other components follow the hold while it runs.
 */
using static VeldaRia.Makinom.Maki.Game;
using UnityEngine;

namespace Elsewhere.Battle
{
    public class QTEChargeJudge : MonoBehaviour
    {
        private enum ChargeState { Idle, WaitingForPress, Charging }

        [Header("전체 윈도우")]
        [Tooltip("Space를 누른 시점부터의 총 판정 시간 (ms)")]
        [SerializeField] private float _totalWindowMs = 500f;

        [Header("판정 구간 (ms)")]
        [Tooltip("GOOD 구간 시작. 이 값 이전은 MISS.")]
        [SerializeField] private float _goodStartMs = 250f;

        [Tooltip("PERFECT 구간 시작.")]
        [SerializeField] private float _perfectStartMs = 350f;

        [Tooltip("PERFECT 구간 폭. 이후 해제는 MISS.")]
        [SerializeField] private float _perfectWidthMs = 100f;

        private ChargeState _state = ChargeState.Idle;
        private float _chargeStartTime;

        public bool IsCharging => _state == ChargeState.Charging;

        /// <summary>Charging 시작 시각 (Time.time 초).</summary>
        public float ChargeStartTime => _chargeStartTime;

        private void Update()
        {
            // qte_active == 2 : 대기 상태로 전환
            if (_state == ChargeState.Idle && Variables.GetInt("qte_active") == 2)
            {
                // The frame that arms the check returns early, so a Space press on that same frame
                // is not seen and the press must come on a later frame.
                _state = ChargeState.WaitingForPress;
                Variables.Set("qte_result", (int)MoveResult.Miss); // 입력 전 비활성 초기값
                return;
            }

            if (_state == ChargeState.WaitingForPress)
            {
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    _chargeStartTime = Time.time;
                    _state = ChargeState.Charging;
                }
                return;
            }

            if (_state == ChargeState.Charging)
            {
                float ms = (Time.time - _chargeStartTime) * 1000f;

                // Release is tested before the timeout, so a release on the frame the window runs
                // out is still graded by Judge.
                if (Input.GetKeyUp(KeyCode.Space))
                {
                    SetResult(Judge(ms));
                }
                else if (ms >= _totalWindowMs)
                {
                    // 타임아웃 — 너무 오래 눌렀으니 MISS
                    SetResult((int)MoveResult.Miss);
                }
            }
        }

        private int Judge(float ms)
        {
            float perfectEnd = _perfectStartMs + _perfectWidthMs;

            // With the defaults, a release from 350 to 450 ms is Perfect and from 250 to just
            // under 350 ms is Good. Anything under 250 or over 450 ms is Miss.
            if (ms >= _perfectStartMs && ms <= perfectEnd)
            {
                return (int)MoveResult.Perfect;
            }

            if (ms >= _goodStartMs && ms < _perfectStartMs)
            {
                return (int)MoveResult.Good;
            }

            // 0~goodStart : 아직 차지 중 (해제해도 Miss)
            // perfectEnd~totalWindow : 과충전 (해제해도 Miss)
            return (int)MoveResult.Miss;
        }

        private void SetResult(int result)
        {
            _state = ChargeState.Idle;
            Variables.Set("qte_result", result);
            // Clearing qte_active keeps the Idle branch from rearming until the flag is set to 2
            // again.
            Variables.Set("qte_active", 0);
        }
    }
}
