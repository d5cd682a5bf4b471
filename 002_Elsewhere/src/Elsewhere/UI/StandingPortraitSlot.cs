using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

// =============================================================================
// StandingPortraitSlot
//
// UIPortraitComponent의 서브클래스.
// SetPortrait()를 오버라이드하여:
//   1) IPortrait 참조를 CurrentPortrait에 보관 (null 포함)
//   2) SetPortrait(null) 시에도 코디네이터에 통지하여
//      StandingPortraitCoordinator의 화자 판정이 항상 갱신되도록 함
//
// Inspector에서 부착 방법:
//   Right Portrait Game Object → Add Component → Elsewhere/UI/Standing Portrait Slot
//   Left Portrait Game Object  → Add Component → Elsewhere/UI/Standing Portrait Slot
// =============================================================================
namespace Elsewhere.UI
{
    [AddComponentMenu("Elsewhere/UI/Standing Portrait Slot")]
    public class StandingPortraitSlot : UIPortraitComponent
    {
        [Tooltip("이 슬롯을 관리하는 Coordinator. Inspector에서 연결합니다.")]
        public StandingPortraitCoordinator coordinator;

        /// <summary>현재 이 슬롯에 들어 있는 IPortrait. null이면 빈 슬롯.</summary>
        public IPortrait CurrentPortrait { get; private set; }

        /// <summary>
        /// UIPortraitComponent.SetPortrait 오버라이드.
        /// UIBox가 Portrait 할당 시 이 메서드가 호출됩니다.
        /// </summary>
        public override void SetPortrait(IPortrait portrait)
        {
            // CurrentPortrait is stored before the base call so the coordinator reads the new
            // reference when notified.
            CurrentPortrait = portrait;
            base.SetPortrait(portrait);
            // An image with no sprite would draw as a solid rectangle, so it is made fully
            // transparent.
            if (sprite != null && sprite.sprite == null)
                sprite.color = Color.clear; // 인스턴스 프리팹의 테스트 색상 방어
            // Also fires for null, so clearing a slot still recomputes the speaker and active
            // sides.
            coordinator?.OnSlotChanged(); // null 포함 항상 통지
        }
    }
}
