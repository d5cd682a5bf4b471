/*
 * Polls the Makinom global "qte_active" and an optional preview flag each frame, and drives a
 * filled gauge image from them. Values 1 to 4 open the bar and latch the display mode; any other
 * value closes it, so a change between 1 and 4 while open does not switch modes. The preview flag
 * shows a static, translucent empty gauge before a QTE starts, and opening a QTE clears that flag.
 * While open, each mode fills the gauge from its judge component: yap elapsed ratio, rapid gauge
 * level, or charge time. Otherwise it fills from the time since opening. Zone colors come from
 * local thresholds, except in yap mode, which reads its zones from its judge.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Elsewhere.Battle;

namespace Elsewhere.UI
{
    /// <summary>
    /// Standard Sprite를 Filled 모드로 사용하는 타이밍 게이지 바.
    /// qte_active 값에 따라 표시 방식이 완전히 달라집니다.
    ///
    ///   1 = 단타 모드   (QTEJudge)     — 시간 경과 게이지
    ///   2 = 차지 모드   (QTEChargeJudge) — 차지 대기 텍스트 + 차지 게이지
    ///   3 = 연타 모드   (QTERapidJudge) — 게이지 + 탭 횟수·타이머 별도 표시
    ///   4 = 일장연설 모드 (QTEYapJudge) — 라운드 카운터 + 게이지 바
    ///
    /// 씬 구성:
    ///   Canvas
    ///     ├─ GaugeBar  (이 컴포넌트를 붙이는 오브젝트)
    ///     │    ├─ Background  (Image — 게이지 배경, Image Type = Simple)
    ///     │    └─ Fill        (Image — Standard Sprite, Image Type = Filled,
    ///     │                             Fill Method = Horizontal, Fill Origin = Left)
    ///     ├─ [ChargePromptText]  ← _chargePromptText  (차지 모드 전용)
    ///     ├─ [RapidInfoRoot]     ← _rapidInfoRoot      (연타 모드 전용)
    ///     │    ├─ TapText        ← _rapidTapText  "5회" 등
    ///     │    └─ TimerText      ← _rapidTimerText "1.4s" 등
    ///     └─ [YapInfoRoot]       ← _yapInfoRoot         (일장연설 모드 전용)
    ///          └─ RoundText      ← _yapRoundText  "3 / 10" 등
    /// </summary>
    public class QTETimingBar : MonoBehaviour
    {
        // ─── 공통 ──────────────────────────────────────────────────────
        [Header("공통 UI")]
        [Tooltip("게이지 바 루트 오브젝트. 활성/비활성으로 표시 전환.")]
        [SerializeField] private GameObject _root;
        /// <summary>
        /// Fill amount is set to a 0–1 value each frame, so the image must be in Filled mode for
        /// the gauge to show progress.
        /// </summary>
        [Tooltip("Fill 이미지. Image Type = Filled, Fill Method = Horizontal, Fill Origin = Left.")]
        [SerializeField] private Image      _fill;
        /// <summary>
        /// Empty name disables preview entirely, both reading and clearing it.
        /// </summary>
        [Tooltip("이 Makinom 전역 int가 1이면 qte_active 시작 전 빈 게이지를 표시합니다.")]
        [SerializeField] private string _previewVariableName = "qte_preview";

        [Header("공통 색상")]
        [SerializeField] private Color _missColor    = new Color(0.9f, 0.2f, 0.2f);   // 빨간색
        [SerializeField] private Color _goodColor    = new Color(1f,   0.85f, 0.2f);  // 노란색
        [SerializeField] private Color _perfectColor = new Color(0.3f, 0.9f,  0.4f);  // 초록색
        /// <summary>
        /// Only used for the static preview gauge, never during an active QTE.
        /// </summary>
        [SerializeField] private Color _previewColor = new Color(1f, 1f, 1f, 0.35f);  // 미리보기용 반투명 흰색

        // ─── 단타 모드 (qte_active = 1) ─────────────────────────────────
        [Header("단타 모드 (qte_active = 1) ── QTEJudge와 동일하게 맞출 것")]
        [SerializeField] private float _totalWindowMs   = 500f;  // 전체 바 너비(ms)
        /// <summary>
        /// With the defaults, 0–249 ms is miss, 250–349 good, 350–450 perfect, and anything later
        /// is good in tap mode or miss in charge mode; the bar is full at 500 ms.
        /// </summary>
        [SerializeField] private float _goodStartMs     = 250f;  // 노란 시작(ms)
        [SerializeField] private float _perfectStartMs  = 350f;  // 초록 시작(ms)
        [SerializeField] private float _perfectWidthMs  = 100f;  // 초록 구간 너비(ms)

        // ─── 차지 모드 (qte_active = 2) ──────────────────────────────────
        [Header("차지 모드 (qte_active = 2)")]
        [Tooltip("차지 대기 중 표시할 텍스트 컴포넌트.")]
        [SerializeField] private TextMeshProUGUI _chargePromptText;
        [Tooltip("차지 대기 텍스트 내용. (예: 'Charge!')")]
        [SerializeField] private string _chargePromptContent = "Charge!";
        [Tooltip("차지 QTE 판정 컴포넌트. IsCharging / ChargeStartTime을 읽습니다.")]
        [SerializeField] private QTEChargeJudge _chargeJudge;

        // ─── 연타 모드 (qte_active = 3) ──────────────────────────────────
        [Header("연타 모드 (qte_active = 3)")]
        [Tooltip("연타 QTE 판정 컴포넌트. GaugeLevel / TapCount / RemainingTime을 읽습니다.")]
        [SerializeField] private QTERapidJudge _rapidJudge;
        [Tooltip("연타 모드 UI 루트. 내부에 탭 수·타이머 텍스트 포함.")]
        [SerializeField] private GameObject    _rapidInfoRoot;
        [Tooltip("탭 횟수 표시 텍스트 (예: '5회'). _rapidInfoRoot의 자식.")]
        [SerializeField] private TextMeshProUGUI _rapidTapText;
        [Tooltip("탭 횟수 포맷 문자열. {0}이 횟수로 치환됨. (예: '{0}회')")]
        [SerializeField] private string          _tapCountFormat = "{0} Tap";
        [Tooltip("남은 시간 표시 텍스트 (예: '1.4s'). _rapidInfoRoot의 자식.")]
        [SerializeField] private TextMeshProUGUI _rapidTimerText;
        [Tooltip("타이머 포맷 문자열. {0:F1}이 초로 치환됨. (예: '{0:F1}s')")]
        [SerializeField] private string          _timerFormat = "{0:F1}s";

        // ─── 연타 판정 구간 (qte_active = 3) ─────────────────────────────
        [Header("연타 판정 구간 ── QTERapidJudge와 동일하게 맞출 것")]
        [SerializeField] private float _rapidPerfectThreshold = 0.7f;
        /// <summary>
        /// Levels at or above the perfect threshold are perfect, levels from the good threshold up
        /// are good, and lower levels are miss; for example 0.55 with the defaults is good.
        /// </summary>
        [SerializeField] private float _rapidGoodThreshold    = 0.4f;

        // ─── 일장연설 모드 (qte_active = 4) ──────────────────────────────
        [Header("일장연설 모드 (qte_active = 4)")]
        [Tooltip("일장연설 QTE 판정 컴포넌트. ElapsedRatio / CurrentRound / MaxRound 등을 읽습니다.")]
        [SerializeField] private QTEYapJudge _yapJudge;
        [Tooltip("일장연설 모드 UI 루트. 라운드 카운터 텍스트를 포함합니다.")]
        [SerializeField] private GameObject  _yapInfoRoot;
        [Tooltip("라운드 카운터 텍스트 (예: '3 / 10'). _yapInfoRoot의 자식.")]
        [SerializeField] private TextMeshProUGUI _yapRoundText;
        [Tooltip("라운드 카운터 포맷 문자열. {0}이 현재 라운드로 치환됨. (예: '{0} 콤보!')")]
        [SerializeField] private string          _roundComboFormat = "{0} Combo!";

        // ─── 내부 ─────────────────────────────────────────────────────
        private bool  _active;
        /// <summary>
        /// True while the static preview is shown and no QTE is open; opening a QTE always clears
        /// it.
        /// </summary>
        private bool _previewActive;
        private bool  _isChargeMode;
        private bool  _isRapidMode;
        private bool  _isYapMode;
        /// <summary>
        /// Time.time when the QTE opened; the origin for tap-mode progress.
        /// </summary>
        private float _openTime;

        void Awake()
        {
            if (_root == null)
            {
                Debug.LogError("[QTETimingBar] _root가 연결되지 않았습니다.");
                return;
            }
            // Starts hidden with every mode-specific panel off, so nothing shows until a mode or a
            // preview turns it on.
            _root.SetActive(false);
            SetChargePrompt(false);
            SetRapidInfo(false);
            SetYapInfo(false);
        }

        void Update()
        {
            int mode       = VeldaRia.Makinom.Maki.Game.Variables.GetInt("qte_active");
            // Any value outside 1–4, including 0 or an unset variable, counts as closed.
            bool qteActive = mode == 1 || mode == 2 || mode == 3 || mode == 4;
            bool previewRequested = !string.IsNullOrEmpty(_previewVariableName) &&
                                    VeldaRia.Makinom.Maki.Game.Variables.GetInt(_previewVariableName) == 1;

            // ── 미리보기: 노드 실행 전, 정지된 빈 게이지만 표시 ──────────────────
            if (!_active && !_previewActive && previewRequested)
            {
                // Runs once per request because of the flag; the gauge stays frozen at zero until
                // a QTE opens.
                _previewActive = true;
                _root.SetActive(true);
                _fill.fillAmount = 0f;
                _fill.color = _previewColor;
                SetChargePrompt(false);
                SetRapidInfo(false);
                SetYapInfo(false);
            }

            // ── qte_active 상승 엣지: 열기 ───────────────────────────
            if (!_active && qteActive)
            {
                _active          = true;
                _previewActive   = false; // 실제 QTE가 발동하면 정지 미리보기를 해제하고 애니메이션 시작
                _openTime        = Time.time;
                // Modes are latched here and are not re-read while the bar stays open.
                _isChargeMode    = (mode == 2);
                _isRapidMode     = (mode == 3);
                _isYapMode       = (mode == 4);
                _root.SetActive(true);
                // Clearing the preview flag means the preview reappears after the QTE only if
                // something sets it again.
                if (!string.IsNullOrEmpty(_previewVariableName))
                    VeldaRia.Makinom.Maki.Game.Variables.Set(_previewVariableName, 0);
            }
            // ── qte_active 하강 엣지: 닫기 ───────────────────────────
            else if (_active && !qteActive)
            {
                _active        = false;
                _isChargeMode  = false;
                _isRapidMode   = false;
                _isYapMode     = false;
                // Closing while the preview is requested keeps the bar visible as an empty preview
                // instead of hiding it.
                _previewActive = previewRequested; // 미리보기가 남아 있으면 애니메이션만 중단하고 바는 유지
                _root.SetActive(_previewActive);
                if (_previewActive)
                {
                    _fill.fillAmount = 0f;
                    _fill.color      = _previewColor;
                }
                SetChargePrompt(false);
                SetRapidInfo(false);
                SetYapInfo(false);
                // Returning skips the preview-removal check and the per-mode drawing for this
                // frame.
                return;
            }

            // Reached only while no QTE is open, since opening clears the preview state.
            if (_previewActive && !previewRequested)
            {
                _previewActive = false;
                _root.SetActive(false);
                return;
            }

            if (!_active) return;

            // ── 일장연설 모드 ─────────────────────────────────────────
            if (_isYapMode && _yapJudge != null)
            {
                // Panels are toggled every frame rather than once on open, so each branch enforces
                // its own layout.
                SetChargePrompt(false);
                SetRapidInfo(false);
                SetYapInfo(true);

                // The ratio is used directly as the fill, so it is expected to be in 0–1; unlike
                // the timed modes it is not clamped.
                _fill.fillAmount = _yapJudge.ElapsedRatio;
                _fill.color = GetYapZoneColor(_yapJudge.ElapsedRatio);

                if (_yapRoundText != null)
                    _yapRoundText.text = string.Format(_roundComboFormat, _yapJudge.CurrentRound);
            }
            // ── 연타 모드 ─────────────────────────────────────────────
            else if (_isRapidMode && _rapidJudge != null)
            {
                SetChargePrompt(false);
                SetYapInfo(false);
                SetRapidInfo(true);

                // Fill and color both use the same gauge level, so the color zone always matches
                // the visible fill.
                _fill.fillAmount = _rapidJudge.GaugeLevel;
                _fill.color      = GetRapidZoneColor(_rapidJudge.GaugeLevel);

                if (_rapidTapText != null)
                    _rapidTapText.text = string.Format(_tapCountFormat, _rapidJudge.TapCount);

                if (_rapidTimerText != null)
                    _rapidTimerText.text = string.Format(_timerFormat, _rapidJudge.RemainingTime);
            }
            // ── 차지 모드 ─────────────────────────────────────────────
            else if (_isChargeMode && _chargeJudge != null)
            {
                SetRapidInfo(false);
                SetYapInfo(false);

                // Before charging starts, the gauge stays empty and red and the prompt is shown.
                if (!_chargeJudge.IsCharging)
                {
                    // 대기 상태 — Charge! 텍스트 표시, 게이지는 0
                    _fill.fillAmount = 0f;
                    _fill.color      = _missColor;
                    SetChargePrompt(true);
                }
                else
                {
                    SetChargePrompt(false);
                    // Measured from the judge's charge start rather than from when the bar opened,
                    // so waiting before charging does not count.
                    float chargeElapsedMs = (Time.time - _chargeJudge.ChargeStartTime) * 1000f;
                    // Clamped so the bar stays full past the window; for example, 600 ms out of
                    // 500 gives 1.
                    _fill.fillAmount = Mathf.Clamp01(chargeElapsedMs / _totalWindowMs);
                    _fill.color      = GetZoneColor(chargeElapsedMs);
                }
            }
            // ── 단타 모드 ─────────────────────────────────────────────
            else
            {
                SetChargePrompt(false);
                SetRapidInfo(false);
                SetYapInfo(false);

                // Example: opened 0.3 s ago gives 300 ms, a fill of 0.6, and the good color with
                // the default zones.
                float elapsedMs  = (Time.time - _openTime) * 1000f;
                _fill.fillAmount = Mathf.Clamp01(elapsedMs / _totalWindowMs);
                _fill.color      = GetZoneColor(elapsedMs);
            }
        }

        // 단타·차지 모드 구간 색상 (밀리초 기준)
        private Color GetZoneColor(float ms)
        {
            // Both ends of the perfect zone are inclusive.
            float perfectEnd = _perfectStartMs + _perfectWidthMs;

            if (ms >= _perfectStartMs && ms <= perfectEnd) return _perfectColor;
            // Past the perfect zone, the color depends on the mode: tap mode falls back to good
            // and charge mode to miss.
            if (ms > perfectEnd)
                // 차지: Perfect 구간 이후 → Miss(빨강), 단타: Perfect 구간 이후 → Good(노랑)
                return _isChargeMode ? _missColor : _goodColor;
            // Reached only before the perfect zone starts.
            if (ms >= _goodStartMs) return _goodColor;
            return _missColor;
        }

        // 연타 모드 구간 색상 (게이지 레벨 0~1 기준)
        private Color GetRapidZoneColor(float level)
        {
            if (level >= _rapidPerfectThreshold) return _perfectColor;
            if (level >= _rapidGoodThreshold)    return _goodColor;
            return _missColor;
        }

        // 일장연설 모드 구간 색상 (경과 시간 비율 기준)
        private Color GetYapZoneColor(float ratio)
        {
            // The zones come from the yap judge itself, so no local copies need to be kept in
            // sync; this is only called when that judge is set.
            float perfectEnd = _yapJudge.PerfectStartRatio + _yapJudge.PerfectWidthRatio;
            if (ratio >= _yapJudge.PerfectStartRatio && ratio <= perfectEnd)
                return _perfectColor;
            // Any ratio past the perfect zone that is still above the good start returns good.
            if (ratio >= _yapJudge.GoodStartRatio)
                return _goodColor;
            return _missColor;
        }

        private void SetChargePrompt(bool active)
        {
            if (_chargePromptText != null)
            {
                _chargePromptText.gameObject.SetActive(active);
                // Text is written only when shown, so hiding leaves the last content in place.
                if (active) _chargePromptText.text = _chargePromptContent;
            }
        }

        private void SetRapidInfo(bool active)
        {
            if (_rapidInfoRoot != null) _rapidInfoRoot.SetActive(active);
        }

        private void SetYapInfo(bool active)
        {
            if (_yapInfoRoot != null) _yapInfoRoot.SetActive(active);
        }
    }
}
