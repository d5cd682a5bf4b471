using UnityEngine;

namespace Elsewhere.Spine
{
    /// <summary>
    /// 2D 스프라이트 캐릭터 전용 빌보드 컴포넌트.
    /// Awake에서 Main Camera를 캐시하고, 매 LateUpdate마다
    /// 카메라 정면 방향으로 회전을 맞춘다.
    /// </summary>
    public class BillboardController : MonoBehaviour
    {
        private Camera _mainCamera;    // Main Camera 캐시 (매 프레임 조회 방지)

        // =====================================================================
        // 초기화
        // =====================================================================

        private void Awake()
        {
            // Camera.main is read once; a camera created or retagged later is not picked up.
            _mainCamera = Camera.main;
        }

        private void LateUpdate()
        {
            // Main Camera가 없으면 예외로 알린다
            if (_mainCamera == null)
                throw new System.NullReferenceException("[BillboardController] Main Camera가 없습니다. Camera에 MainCamera 태그를 확인하세요.");
            // Copying the camera forward rather than aiming at its position keeps all billboards
            // parallel to the view plane, so sprites don't skew near screen edges.
            transform.rotation = Quaternion.LookRotation(_mainCamera.transform.forward);
        }
    }
}
