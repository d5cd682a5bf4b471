namespace Elsewhere.UI
{
    using System;
    using VeldaRia.Makinom;
    using VeldaRia.Makinom.UI;
    using UnityEngine;

    /// <summary>
    /// PortraitContentSettings 이벤트 방식으로 PortraitTypeAsset 에 Sprite 를 직접 연결합니다.
    ///
    /// ■ 사용법
    ///   1. Hierarchy 에 이 컴포넌트가 붙은 GameObject 를 배치
    ///   2. 같은 GameObject 에 PortraitContentSettings 컴포넌트 추가
    ///      → Content Mode: Event 선택
    ///      → Get Portrait Event 에 이 컴포넌트의 GetPortrait 드래그
    ///      → Type Changed Event 에 ORK UIPortraitPlayer 의 UpdateUIPortrait 드래그
    ///   3. portraits 배열에 PortraitType 에셋 ↔ Sprite 쌍을 등록
    ///
    /// ■ 주의
    ///   Dialogue Node 에 지정된 PortraitTypeAsset 과 portraits 배열의 portraitType 에셋이
    ///   동일한 참조여야 합니다 (Inspector ObjectField 로 설정해야 함).
    /// </summary>
    [AddComponentMenu("Elsewhere/UI/Combatant Portrait Provider")]
    public class CombatantPortraitProvider : MonoBehaviour, IPortraitContent
    {
        /// <summary>PortraitType 에셋과 Sprite 의 쌍.</summary>
        [Serializable]
        public struct PortraitEntry
        {
            [Tooltip("ORK Portrait Type 에셋 (Makinom/ORK Framework 에디터에서 생성한 Portrait Type)")]
            public PortraitTypeAsset portraitType;

            [Tooltip("해당 타입에 표시할 스프라이트")]
            public Sprite sprite;
        }

        [Tooltip("Portrait Type → Sprite 매핑 목록. Dialogue Node에서 사용하는 Portrait Type과 일치해야 합니다.")]
        public PortraitEntry[] portraits = new PortraitEntry[0];

        /// <summary>IPortrait 래퍼: Awake 에서 Sprite 로 생성해 캐시.</summary>
        private SpritePortrait[] _cache;

        private void Awake()
        {
            // The cache is built once in Awake, so entries added to the portraits array later have
            // no wrapper and would index past the cache.
            _cache = new SpritePortrait[portraits.Length];
            for (int i = 0; i < portraits.Length; i++)
                _cache[i] = new SpritePortrait(portraits[i].sprite);
        }

        // ── IPortraitContent 구현 ─────────────────────────────────────────────

        /// <summary>
        /// PortraitContentSettings 의 Get Portrait Event 에 연결하세요.
        /// DialogueTalk Node 가 실행될 때 type 인자로 PortraitTypeAsset 을 전달합니다.
        /// </summary>
        public IPortrait GetPortrait(PortraitTypeAsset portraitType)
        {
            // A null type returns null without scanning, so an entry with no type assigned can
            // never be hit by a null request.
            if (portraitType == null) return null;

            // The first entry whose type matches wins; later duplicates of the same type are never
            // returned.
            for (int i = 0; i < portraits.Length; i++)
            {
                // Matching compares asset references, so a separate asset with the same name or
                // content will not match.
                if (portraits[i].portraitType == portraitType)
                    return _cache[i];
            }

            // No match gives null, leaving the dialogue line without a portrait.
            return null;
        }

        // ── ORK IPortrait 래퍼 ────────────────────────────────────────────────

        /// <summary>Unity Sprite 를 ORK IPortrait 으로 감싸는 내부 클래스.</summary>
        private sealed class SpritePortrait : IPortrait
        {
            private readonly Sprite _sprite;

            public SpritePortrait(Sprite sprite) { _sprite = sprite; }

            public Sprite            Sprite           => _sprite;
            /// <summary>
            /// Only the sprite is supplied; texture and UI portrait settings are always null.
            /// </summary>
            public Texture           Texture          => null;
            public BaseUIPortraitSettings UISystemPortrait => null;

            /// <summary>
            /// The wrapper owns no resources, so Init and Clear have nothing to do.
            /// </summary>
            public void Init()  { }
            public void Clear() { }
        }
    }
}
