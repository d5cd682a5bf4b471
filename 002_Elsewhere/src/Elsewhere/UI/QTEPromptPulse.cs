using DG.Tweening;
using UnityEngine;

namespace Elsewhere.UI
{
    /// <summary>
    /// QTE HUD 텍스트가 활성화될 때 크기 펄스 애니메이션을 재생합니다.
    /// QTETimingBar._chargePromptText의 GameObject에 컴포넌트를 붙여 사용합니다.
    /// OnEnable / OnDisable에서 애니메이션을 자동으로 시작/정지합니다.
    /// </summary>
    public class QTEPromptPulse : MonoBehaviour
    {
        [SerializeField] private float _pulseScale = 1.2f;
        [SerializeField] private float _pulseDuration = 0.35f;
        [Header("효과음")]
        [Tooltip("HUD 출현 시 재생할 AudioSource. Play On Awake는 비활성화할 것.")]
        [SerializeField] private AudioSource _audio;

        void OnEnable()
        {
            // 이전 크기 복원 후 펄스 시작
            transform.localScale = Vector3.one;
            // Kills any leftover tween before starting again, so repeated enables never stack two
            // scale loops.
            transform.DOKill();
            transform.DOScale(_pulseScale, _pulseDuration)
                     .SetEase(Ease.InOutSine)
                     .SetLoops(-1, LoopType.Yoyo);
            if (_audio != null) _audio.Play();
        }

        void OnDisable()
        {
            transform.DOKill();
            // The scale is reset after the kill, otherwise the prompt would keep whatever
            // mid-pulse size it had.
            transform.localScale = Vector3.one;
            if (_audio != null) _audio.Stop();
        }
    }
}
