/*
 * Runs a multi-round press-timing sequence when qte_active is 4. Each round shows the next line of
 * one randomly chosen dialogue collection as floating text above the party leader's named anchor
 * object, then grades a single Space press against that round's own millisecond bands. The bands
 * shrink round by round, and a Miss or timeout ends the sequence early. The count of Perfect
 * rounds decides the final grade written to qte_result, after which qte_active is reset to 0.
 */
using static VeldaRia.Makinom.Maki.Game;
using VeldaRia.ORKFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Elsewhere.Battle
{
    [System.Serializable]
    public class YapCollection
    {
        [Tooltip("라운드 순서대로 출력할 대사 목록. 개수는 QTEYapJudge._maxRounds와 동일해야 합니다.")]
        public string[] phrases;
    }

    [CreateAssetMenu(menuName = "Elsewhere/Yap Dialogue Data", fileName = "YapDialogueData")]
    public class YapDialogueData : ScriptableObject
    {
        [Tooltip("대사 모음집 목록. 기술 발동 시 무작위 1개 선택. 자유롭게 추가 가능.")]
        public YapCollection[] collections;

        /// <summary>
        /// Returns an index from 0 up to but not including the collection count, since the integer
        /// Random.Range excludes its upper bound. A null or empty list throws.
        /// </summary>
        public int PickRandomCollection()
        {
            if (collections == null || collections.Length == 0)
                throw new System.InvalidOperationException("[YapDialogueData] collections가 비어 있습니다.");
            return UnityEngine.Random.Range(0, collections.Length);
        }

        /// <summary>
        /// Both indices are range-checked, and a collection with too few phrases throws, so every
        /// collection needs at least as many phrases as rounds are played.
        /// </summary>
        public string GetPhrase(int collectionIndex, int roundIndex)
        {
            if (collections == null || collectionIndex < 0 || collectionIndex >= collections.Length)
                throw new System.ArgumentOutOfRangeException(nameof(collectionIndex));
            YapCollection col = collections[collectionIndex];
            if (col.phrases == null || roundIndex < 0 || roundIndex >= col.phrases.Length)
                throw new System.ArgumentOutOfRangeException(nameof(roundIndex),
                    $"collections[{collectionIndex}].phrases 길이({col.phrases?.Length})가 roundIndex({roundIndex})를 수용하지 못합니다.");
            return col.phrases[roundIndex];
        }
    }

    public class QTEYapJudge : MonoBehaviour
    {
        [Header("대사 데이터")]
        [Tooltip("일장연설 대사 ScriptableObject.")]
        [SerializeField] private YapDialogueData _dialogueData;

        [Header("플로팅 텍스트")]
        [Tooltip("World Space Canvas + TextMeshProUGUI로 구성된 대사 프리팹.")]
        [SerializeField] private GameObject _yapTextPrefab;

        [Tooltip("앤 프리팹에서 앵커로 쓸 Action Point 오브젝트의 이름. 계층 전체를 재귀 탐색합니다.")]
        [SerializeField] private string _anchorPointName = "Head";

        [Tooltip("앵커 위치에서 텍스트 초기 오프셋 (월드 좌표). 머리 Action Point 기준 위쪽으로 설정.")]
        [SerializeField] private Vector3 _displayOffset = new Vector3(0f, 0.2f, 0f);

        [Tooltip("좌우 랜덤 오프셋 최대값 (m). 0이면 항상 정중앙.")]
        [SerializeField] private float _textRandomOffsetX = 0.25f;

        [Tooltip("텍스트가 위로 올라가는 총 높이 (m).")]
        [SerializeField] private float _textFloatHeight = 1.5f;

        [Tooltip("텍스트 총 표시 시간 (초). 펀치 애니메이션 이후 기준.")]
        [SerializeField] private float _textDuration = 2f;

        [Tooltip("페이드 아웃 시작 시점 (초). _textDuration보다 작아야 함.")]
        [SerializeField] private float _textFadeStart = 1.3f;

        [Header("라운드 설정")]
        [Tooltip("최대 라운드 수. 각 배열 길이와 YapCollection.phrases 개수를 맞춰야 합니다.")]
        [SerializeField] private int _maxRounds = 10;

        [Tooltip("라운드 간 대기 시간 (초). 다음 대사 읽을 여유.")]
        [SerializeField] private float _interRoundDelay = 0.3f;

        [Header("애니메이션 키")]
        [Tooltip("라운드 시작 시 재생할 CustomSpineAnimator 애니메이션 키.")]
        [SerializeField] private string _yapComboKey = "yapCombo";

        [Tooltip("QTE 종료 후 복귀할 CustomSpineAnimator 애니메이션 키.")]
        [SerializeField] private string _idleKey = "idle";

        [Header("라운드별 윈도우 (ms) — 배열 길이 = maxRounds")]
        [SerializeField]
        private float[] _roundTotalMs = { 500f, 480f, 460f, 440f, 420f, 400f, 370f, 340f, 310f, 280f };

        [SerializeField]
        private float[] _roundGoodStartMs = { 250f, 240f, 230f, 220f, 210f, 200f, 185f, 170f, 155f, 140f };

        [SerializeField]
        private float[] _roundPerfectStartMs = { 350f, 340f, 325f, 310f, 295f, 280f, 260f, 240f, 215f, 195f };

        [SerializeField]
        private float[] _roundPerfectWidthMs = { 100f, 95f, 90f, 85f, 80f, 75f, 70f, 65f, 60f, 55f };

        [Header("최종 판정 기준 (PERFECT 누적 횟수)")]
        [Tooltip("이 이상이면 최종 PERFECT.")]
        [SerializeField] private int _perfectThreshold = 7;

        [Tooltip("이 이상이면 최종 GOOD. 미만이면 MISS.")]
        [SerializeField] private int _goodThreshold = 4;

        /// <summary>
        /// Chosen once per run so that every round reads from the same collection, round i taking
        /// phrases[i].
        /// </summary>
        private int _selectedCollection;
        private int _perfectCount;
        /// <summary>
        /// qte_active stays 4 while the sequence runs, so this flag alone keeps Update from
        /// starting a second coroutine.
        /// </summary>
        private bool _coroutineRunning;
        private Transform _anchor;
        private Spine.CustomSpineAnimator _animator;

        public bool IsActive { get; private set; }
        public int CurrentRound { get; private set; }
        public int MaxRound => _maxRounds;
        /// <summary>
        /// This and the three ratios below are fractions of the current round's total window for
        /// display. For example, round 1 defaults give good start 250/500 = 0.5, perfect start 0.7
        /// and perfect width 0.2.
        /// </summary>
        public float ElapsedRatio { get; private set; }
        public float GoodStartRatio { get; private set; }
        public float PerfectStartRatio { get; private set; }
        public float PerfectWidthRatio { get; private set; }

        private void Update()
        {
            if (!_coroutineRunning && Variables.GetInt("qte_active") == 4)
            {
                // StartCoroutine runs RunYap up to its first yield at once, so _coroutineRunning
                // is already true before the next Update.
                StartCoroutine(RunYap());
            }
        }

        private System.Collections.IEnumerator RunYap()
        {
            _coroutineRunning = true;
            IsActive = true;
            _anchor = FindDisplayAnchor();
            // The animator may be absent, and every use of it goes through a null check. A missing
            // anchor, by contrast, throws from FindDisplayAnchor.
            _animator = ORK.Game.ActiveGroup.Leader.GameObject.GetComponentInChildren<Spine.CustomSpineAnimator>();

            _selectedCollection = _dialogueData.PickRandomCollection();
            _perfectCount = 0;
            Variables.Set("qte_result", (int)MoveResult.Miss);

            // Each round indexes all four timing arrays and the phrase list at i, so each must
            // hold at least _maxRounds entries.
            for (int i = 0; i < _maxRounds; i++)
            {
                CurrentRound = i + 1;

                float totalMs = _roundTotalMs[i];
                float goodStart = _roundGoodStartMs[i];
                float perfectStart = _roundPerfectStartMs[i];
                float perfectWidth = _roundPerfectWidthMs[i];

                GoodStartRatio = goodStart / totalMs;
                PerfectStartRatio = perfectStart / totalMs;
                PerfectWidthRatio = perfectWidth / totalMs;
                ElapsedRatio = 0f;

                _animator?.PlayAnim(_yapComboKey);

                string phrase = _dialogueData.GetPhrase(_selectedCollection, i);
                // The text runs as its own coroutine and is not awaited, so the round timer starts
                // while the phrase animates. Texts from earlier rounds can still be on screen.
                StartCoroutine(ShowFloatingText(phrase, _anchor));

                float startTime = Time.time;
                int roundResult = (int)MoveResult.Miss;

                // Polls once per frame, and the first check runs on the round's starting frame,
                // where a press measures 0 ms and grades Miss.
                while (true)
                {
                    float ms = (Time.time - startTime) * 1000f;
                    ElapsedRatio = Mathf.Clamp01(ms / totalMs);

                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        roundResult = Judge(ms, goodStart, perfectStart, perfectWidth);
                        break;
                    }

                    if (ms >= totalMs)
                    {
                        break; // 타임아웃 = MISS
                    }

                    yield return null;
                }

                // Good rounds continue the sequence but do not add to the count.
                if (roundResult == (int)MoveResult.Perfect)
                {
                    _perfectCount++;
                }

                if (roundResult == (int)MoveResult.Miss)
                {
                    // Ending on the first Miss caps the Perfect count at the rounds cleared so
                    // far; e.g. five Perfects then a Miss still finish as Good with the default
                    // thresholds.
                    break; // MISS 시 조기 종료
                }

                ElapsedRatio = 0f;
                // The delay follows every cleared round, including the last, before Finish runs.
                yield return new WaitForSeconds(_interRoundDelay);
            }

            Finish();
        }

        private int Judge(float ms, float goodStart, float perfectStart, float perfectWidth)
        {
            float perfectEnd = perfectStart + perfectWidth;
            if (ms >= perfectStart && ms <= perfectEnd) return (int)MoveResult.Perfect;
            // Anything at or after goodStart outside the Perfect band is Good, including presses
            // after it closes. For example, round 10 defaults make 195 to 250 ms Perfect and a
            // press at 260 ms Good.
            if (ms >= goodStart) return (int)MoveResult.Good;
            return (int)MoveResult.Miss;
        }

        private void Finish()
        {
            IsActive = false;
            ElapsedRatio = 0f;
            CurrentRound = 0;
            // Clearing the flag and qte_active in the same call means Update cannot restart the
            // sequence until qte_active is raised to 4 again.
            _coroutineRunning = false;

            _animator?.PlayAnim(_idleKey);
            _animator = null;

            int finalResult;
            // With defaults, 7 or more Perfect rounds give Perfect, 4 to 6 give Good, and fewer
            // give Miss.
            if (_perfectCount >= _perfectThreshold) finalResult = (int)MoveResult.Perfect;
            else if (_perfectCount >= _goodThreshold) finalResult = (int)MoveResult.Good;
            else finalResult = (int)MoveResult.Miss;

            Variables.Set("qte_result", finalResult);
            Variables.Set("qte_active", 0);
        }

        private Transform FindDisplayAnchor()
        {
            Combatant leader = ORK.Game.ActiveGroup.Leader;
            if (leader?.GameObject == null)
                throw new System.InvalidOperationException("[QTEYapJudge] 플레이어 전투원 GameObject를 찾을 수 없습니다.");

            Transform found = FindDeepChild(leader.GameObject.transform, _anchorPointName);
            if (found == null)
                throw new System.InvalidOperationException(
                    $"[QTEYapJudge] '{_anchorPointName}' 오브젝트를 앤 프리팹에서 찾을 수 없습니다. " +
                    "Inspector의 _anchorPointName 값이 실제 Action Point 오브젝트 이름과 일치하는지 확인하세요.");

            return found;
        }

        /// <summary>
        /// Depth-first search in child order. The parent itself is not compared, and the first
        /// match at any depth wins.
        /// </summary>
        private static Transform FindDeepChild(Transform parent, string name)
        {
            foreach (Transform child in parent)
            {
                if (child.name == name) return child;
                Transform found = FindDeepChild(child, name);
                if (found != null) return found;
            }
            return null;
        }

        private System.Collections.IEnumerator ShowFloatingText(string phrase, Transform anchor)
        {
            if (_yapTextPrefab == null || anchor == null) yield break;

            // The sideways offset is drawn once per phrase, so the text rises in a straight line
            // from a shifted start.
            float randomX = Random.Range(-_textRandomOffsetX, _textRandomOffsetX);
            Vector3 startPos = anchor.position + _displayOffset + new Vector3(randomX, 0f, 0f);
            // Copying the camera's rotation at spawn turns the text toward the view; the rotation
            // is not updated afterward.
            Quaternion facing = Camera.main != null ? Camera.main.transform.rotation : Quaternion.identity;
            GameObject go = Object.Instantiate(_yapTextPrefab, startPos, facing);
            // The prefab needs a TMP_Text in its children. Otherwise the instance is destroyed
            // and nothing shows.
            TMP_Text tmp = go.GetComponentInChildren<TMP_Text>();
            if (tmp == null) { Object.Destroy(go); yield break; }

            tmp.text = phrase;
            Color baseColor = tmp.color;

            // 펀치 애니메이션 (~0.25초)
            float elapsed = 0f;
            while (elapsed < 0.25f)
            {
                elapsed += Time.deltaTime;
                float t = Mathf.Clamp01(elapsed / 0.25f);
                // The scale overshoots, growing from 0 to 1.4 over the first 55% of the 0.25 s
                // punch and then settling back to 1.
                float scale = t < 0.55f
                    ? Mathf.Lerp(0f, 1.4f, t / 0.55f)
                    : Mathf.Lerp(1.4f, 1f, (t - 0.55f) / 0.45f);
                go.transform.localScale = Vector3.one * scale;
                yield return null;
            }
            go.transform.localScale = Vector3.one;

            // 위로 부드럽게 올라가며 페이드 아웃
            elapsed = 0f;
            while (elapsed < _textDuration)
            {
                elapsed += Time.deltaTime;
                float t = elapsed / _textDuration;
                go.transform.position = startPos + new Vector3(0f, _textFloatHeight * t, 0f);

                // Alpha stays 1 until _textFadeStart, then falls linearly to 0 at _textDuration.
                // With defaults, at 1.65 s alpha is 1 - 0.35/0.7 = 0.5, and Clamp01 keeps an
                // overshooting last frame from going negative.
                float alpha = elapsed < _textFadeStart
                    ? 1f
                    : 1f - (elapsed - _textFadeStart) / (_textDuration - _textFadeStart);
                tmp.color = new Color(baseColor.r, baseColor.g, baseColor.b, Mathf.Clamp01(alpha));
                yield return null;
            }

            Object.Destroy(go);
        }
    }
}
