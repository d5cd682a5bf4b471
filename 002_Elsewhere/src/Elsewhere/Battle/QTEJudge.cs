/*
 * Runs a single-press timing check. When qte_active is 1 it opens a window, and the first Space
 * press is graded by how many milliseconds passed since the window opened. The grade, or Miss on
 * timeout, goes to qte_result, and qte_active is reset to 0, so the window opens once per raise of
 * the flag.
 */
using static VeldaRia.Makinom.Maki.Game;
using UnityEngine;

namespace Elsewhere.Battle
{
    public class QTEJudge : MonoBehaviour
    {
        [Header("전체 윈도우")]
        [Tooltip("QTE 창 전체 지속 시간 (ms)")]
        [SerializeField] private float _totalWindowMs = 500f;

        [Header("판정 구간 (ms)")]
        [Tooltip("GOOD 구간 시작. 이 전 입력은 MISS.")]
        [SerializeField] private float _goodStartMs = 250f;

        [Tooltip("PERFECT 구간 시작.")]
        [SerializeField] private float _perfectStartMs = 350f;

        [Tooltip("PERFECT 구간 폭. perfectStart + perfectWidth = PERFECT 구간 끝.")]
        [SerializeField] private float _perfectWidthMs = 100f;

        private bool _windowOpen;
        private float _windowOpenTime;

        private void Update()
        {
            // The frame that opens the window still reads input, so a press on that frame is
            // measured at 0 ms and grades Miss.
            if (!_windowOpen && Variables.GetInt("qte_active") == 1)
            {
                OpenWindow();
            }

            if (!_windowOpen)
            {
                return;
            }

            float elapsed = (Time.time - _windowOpenTime) * 1000f;

            if (Input.GetKeyDown(KeyCode.Space))
            {
                int result = Judge(elapsed);
                Debug.Log($"[QTEJudge] Space 감지! ms: {elapsed:F1} → result: {result} (0=PERFECT 1=GOOD 2=MISS)");
                SetResult(result);
            }
            else if (elapsed >= _totalWindowMs)
            {
                Debug.Log($"[QTEJudge] 타임아웃! ms: {elapsed:F1}");
                SetResult((int)MoveResult.Miss);
            }
        }

        private int Judge(float ms)
        {
            float perfectEnd = _perfectStartMs + _perfectWidthMs;

            if (ms >= _perfectStartMs && ms <= perfectEnd)
            {
                return (int)MoveResult.Perfect;
            }

            // This band overlaps the Perfect one, so it only catches what Perfect did not. With
            // defaults, 250 to just under 350 ms and just over 450 up to 500 ms are Good, e.g. a
            // press at 470 ms.
            if (ms >= _goodStartMs && ms <= _totalWindowMs)
            {
                return (int)MoveResult.Good;
            }

            return (int)MoveResult.Miss;
        }

        private void OpenWindow()
        {
            _windowOpenTime = Time.time;
            _windowOpen = true;
            Variables.Set("qte_result", (int)MoveResult.Miss); // 입력 전 비활성 초기값
        }

        private void SetResult(int result)
        {
            _windowOpen = false;
            Variables.Set("qte_result", result);
            Variables.Set("qte_active", 0);
        }
    }
}
