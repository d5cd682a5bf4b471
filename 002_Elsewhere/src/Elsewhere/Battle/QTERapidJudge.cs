/*
 * Runs a button-mash check. When qte_active is 3 it opens a timed window in which each Space press
 * raises a 0 to 1 gauge that drains continuously, and the gauge level at timeout is graded against
 * two thresholds. Each press also plays a hit effect on a target chosen when the window opens. The
 * result goes to qte_result and qte_active is reset to 0.
 */
using static VeldaRia.Makinom.Maki.Game;
using UnityEngine;

namespace Elsewhere.Battle
{
    public class QTERapidJudge : MonoBehaviour
    {
        [Header("연타 설정")]
        [Tooltip("연타 윈도우 지속 시간 (초)")]
        [SerializeField] private float _durationSec = 2f;

        [Tooltip("탭 1회당 게이지 증가량(0~1). 기본 0.07 = 7%")]
        [SerializeField] private float _gainPerTap = 0.07f;

        [Tooltip("초당 게이지 감소량(0~1). 기본 0.05 = 5%/초")]
        [SerializeField] private float _drainPerSec = 0.05f;

        [Header("판정 기준 (게이지 용량 0~1)")]
        [Tooltip("PERFECT 판정 최소값. 이 값 이상이면 PERFECT.")]
        [SerializeField] private float _perfectThreshold = 0.7f;

        [Tooltip("GOOD 판정 최소값. 이 값 이상이면 GOOD. 미만이면 MISS.")]
        [SerializeField] private float _goodThreshold = 0.4f;

        private bool _active;
        private float _startTime;
        private float _gaugeLevel;
        private int _tapCount;
        private GameObject _target;

        public float GaugeLevel => _gaugeLevel;
        public bool IsActive => _active;
        public int TapCount => _tapCount;
        public float RemainingTime => _active ? Mathf.Max(0f, _durationSec - (Time.time - _startTime)) : 0f;

        private void Update()
        {
            if (!_active && Variables.GetInt("qte_active") == 3)
            {
                OpenWindow();
            }

            if (!_active)
            {
                return;
            }

            // Drain is applied before this frame's tap, and both are clamped to 0 to 1. With
            // defaults, ten taps add 0.7 while the full two seconds drain up to 0.1, so about
            // twelve taps are needed for Perfect.
            _gaugeLevel = Mathf.Clamp01(_gaugeLevel - _drainPerSec * Time.deltaTime);

            if (Input.GetKeyDown(KeyCode.Space))
            {
                _gaugeLevel = Mathf.Clamp01(_gaugeLevel + _gainPerTap);
                _tapCount++;
                EffectManager.Play("Hit", _target);
            }

            // The timeout is checked after input, so a tap on the last frame still counts toward
            // the judged level.
            if (Time.time - _startTime >= _durationSec)
            {
                SetResult(Judge(_gaugeLevel));
            }
        }

        private void OpenWindow()
        {
            _startTime = Time.time;
            _gaugeLevel = 0f;
            _tapCount = 0;
            _active = true;
            Variables.Set("qte_result", (int)MoveResult.Miss); // 입력 전 비활성 초기값
            // A target passed to SetTarget before the window opens is used as is. Otherwise one is
            // taken from ORK selections, and the resolver throws if none exists.
            _target = QTEHitEffectTargetResolver.Resolve(
                _target,
                nameof(QTERapidJudge),
                3);
        }

        private int Judge(float level)
        {
            if (level >= _perfectThreshold) return (int)MoveResult.Perfect;
            if (level >= _goodThreshold)    return (int)MoveResult.Good;
            return (int)MoveResult.Miss;
        }

        private void SetResult(int result)
        {
            _active = false;
            Variables.Set("qte_result", result);
            Variables.Set("qte_active", 0);
            // Clearing the target means a SetTarget call applies to one window only.
            _target = null;
        }

        /// <summary>QTE Hit 이펙트가 따라갈 대상. null이면 예외가 발생합니다.</summary>
        public void SetTarget(GameObject target)
        {
            if (target == null)
            {
                throw new System.ArgumentNullException(nameof(target), "QTE Hit 이펙트 대상이 null입니다.");
            }

            _target = target;
        }
    }
}
