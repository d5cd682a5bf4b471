/*
 * Runs a four-slot combination lock. Awake binds each slot's digit text and arrows, then validates
 * the serialized answer, and each enable resets the puzzle. A string answer held in a Makinom
 * variable, if present, replaces that answer at every reset. Each frame, Update reads at most one
 * key to move the selected slot, roll its digit, submit, or cancel. Completion writes done,
 * success and cancel flags to Makinom globals for the surrounding flow to read, and keyboard input
 * is then ignored until ResetState runs again.
 */
using static VeldaRia.Makinom.Maki.Game;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Elsewhere.UI
{
    public sealed class LockMinigameController : MonoBehaviour
    {
        [Header("Answer")]
        [SerializeField] int[] _answerDigits = new int[4];

        [Header("Makinom Variables")]
        [SerializeField] string _answerVariable = "lock_minigame_answer";
        [SerializeField] string _doneVariable = "lock_minigame_done";
        [SerializeField] string _successVariable = "lock_minigame_success";
        [SerializeField] string _cancelVariable = "lock_minigame_cancel";

        [Header("Input")]
        [SerializeField] KeyCode _previousSlotKey = KeyCode.LeftArrow;
        [SerializeField] KeyCode _nextSlotKey = KeyCode.RightArrow;
        [SerializeField] KeyCode _increaseKey = KeyCode.UpArrow;
        [SerializeField] KeyCode _decreaseKey = KeyCode.DownArrow;
        [SerializeField] KeyCode _submitKey = KeyCode.Return;
        [SerializeField] KeyCode _alternateSubmitKey = KeyCode.Space;
        [SerializeField] KeyCode _cancelKey = KeyCode.Escape;

        [Header("Visual")]
        [SerializeField] float _selectedArrowAlpha = 1f;
        [SerializeField] float _inactiveArrowAlpha = 0.25f;
        [SerializeField] bool _overrideDigitColor = false;
        [SerializeField] Color _selectedDigitColor = Color.white;
        [SerializeField] Color _inactiveDigitColor = new Color(1f, 1f, 1f, 0.78f);

        /// <summary>
        /// Digits the player has entered, one per slot; each stays in 0–9 because ChangeDigit
        /// wraps.
        /// </summary>
        readonly int[] _digits = new int[4];
        readonly TextMeshProUGUI[] _digitTexts = new TextMeshProUGUI[4];
        readonly CanvasGroup[] _upArrows = new CanvasGroup[4];
        readonly CanvasGroup[] _downArrows = new CanvasGroup[4];

        /// <summary>
        /// Always in 0–3 because MoveSelection wraps.
        /// </summary>
        int _selectedIndex;
        /// <summary>
        /// Set only when Awake finishes without throwing, so a lock with missing children never
        /// reacts to input or enable.
        /// </summary>
        bool _isReady;
        bool _isComplete;

        void Awake()
        {
            BindChildren();
            ValidateAnswer();
            _isReady = true;
        }

        void OnEnable()
        {
            if (!_isReady) return;
            ResetState();
        }

        void Update()
        {
            if (!_isReady || _isComplete) return;

            // Because the checks form an else-if chain, only the first matching key in this order
            // is handled on a given frame.
            if (Input.GetKeyDown(_previousSlotKey))
                MoveSelection(-1);
            else if (Input.GetKeyDown(_nextSlotKey))
                MoveSelection(1);
            else if (Input.GetKeyDown(_increaseKey))
                ChangeDigit(1);
            else if (Input.GetKeyDown(_decreaseKey))
                ChangeDigit(-1);
            else if (Input.GetKeyDown(_submitKey) || Input.GetKeyDown(_alternateSubmitKey))
                Submit();
            else if (Input.GetKeyDown(_cancelKey))
                Cancel();
        }

        /// <summary>Restores the puzzle and success flags for another attempt.</summary>
        public void ResetState()
        {
            // Loaded before anything else so that a bad variable value throws before the state or
            // flags are touched.
            LoadAnswerFromVariable();
            _selectedIndex = 0;
            _isComplete = false;
            for (int i = 0; i < _digits.Length; i++) _digits[i] = 0;

            // Zeroing all three flags keeps the previous attempt's result from being read as this
            // one's.
            Variables.Set(_doneVariable, 0);
            Variables.Set(_successVariable, 0);
            Variables.Set(_cancelVariable, 0);
            RefreshView();
        }

        /// <summary>Sets the answer from a four-digit string.</summary>
        public void SetAnswer(string fourDigits)
        {
            if (string.IsNullOrEmpty(fourDigits) || fourDigits.Length != 4)
                throw new ArgumentException("Answer must be exactly four digits.", nameof(fourDigits));

            for (int i = 0; i < fourDigits.Length; i++)
            {
                if (!char.IsDigit(fourDigits[i]))
                    throw new ArgumentException("Answer must contain digits only.", nameof(fourDigits));
                // Converts the character to its value, for example '7' - '0' = 7.
                _answerDigits[i] = fourDigits[i] - '0';
            }
        }

        public void SubmitFromUIBox()
        {
            if (!_isReady || _isComplete) return;
            Submit();
        }

        void BindChildren()
        {
            for (int i = 0; i < 4; i++)
            {
                // Slots are looked up by the fixed path with indices 0–3; any missing slot throws
                // and stops Awake from marking the lock ready.
                Transform slot = transform.Find($"Dialogue Area/LockMinigame Area/Slot{i}");
                if (slot == null) throw new MissingReferenceException($"[LockMinigameController] Slot{i} not found.");

                _digitTexts[i] = RequireChild<TextMeshProUGUI>(slot, "DigitText");
                _upArrows[i] = RequireChild<CanvasGroup>(slot, "UpArrow");
                _downArrows[i] = RequireChild<CanvasGroup>(slot, "DownArrow");
            }
        }

        static T RequireChild<T>(Transform parent, string childName) where T : Component
        {
            Transform child = parent.Find(childName);
            if (child == null) throw new MissingReferenceException($"[LockMinigameController] {parent.name}/{childName} not found.");
            T component = child.GetComponent<T>();
            if (component == null) throw new MissingComponentException($"[LockMinigameController] {parent.name}/{childName} needs {typeof(T).Name}.");
            return component;
        }

        void ValidateAnswer()
        {
            if (_answerDigits == null || _answerDigits.Length != 4)
                throw new InvalidOperationException("[LockMinigameController] Answer must contain exactly four digits.");
            for (int i = 0; i < _answerDigits.Length; i++)
            {
                if (_answerDigits[i] < 0 || _answerDigits[i] > 9)
                    throw new InvalidOperationException("[LockMinigameController] Answer digits must be 0-9.");
            }
        }

        void LoadAnswerFromVariable()
        {
            string variableAnswer = Variables.GetString(_answerVariable);
            // An empty variable keeps the current answer, which is either the serialized one or
            // the last one loaded.
            if (string.IsNullOrEmpty(variableAnswer)) return;
            SetAnswer(variableAnswer);
            ValidateAnswer();
        }

        void MoveSelection(int delta)
        {
            // Adding the length before the modulo keeps the result non-negative: from slot 0 with
            // -1, (0 - 1 + 4) % 4 = 3.
            _selectedIndex = (_selectedIndex + delta + _digits.Length) % _digits.Length;
            RefreshView();
        }

        void ChangeDigit(int delta)
        {
            // Wraps within 0–9: 0 - 1 gives (0 - 1 + 10) % 10 = 9, and 9 + 1 gives 20 % 10 = 0.
            _digits[_selectedIndex] = (_digits[_selectedIndex] + delta + 10) % 10;
            RefreshView();
        }

        void Submit()
        {
            // Success requires all four slots to match; the loop stops at the first mismatch.
            bool success = true;
            for (int i = 0; i < _digits.Length; i++)
            {
                if (_digits[i] == _answerDigits[i]) continue;
                success = false;
                break;
            }

            Complete(success, false);
        }

        void Cancel()
        {
            Complete(false, true);
        }

        void Complete(bool success, bool canceled)
        {
            // Marking complete first stops Update from handling further keys; done is written
            // after the result flags.
            _isComplete = true;
            Variables.Set(_successVariable, success ? 1 : 0);
            Variables.Set(_cancelVariable, canceled ? 1 : 0);
            Variables.Set(_doneVariable, 1);
        }

        void RefreshView()
        {
            for (int i = 0; i < _digits.Length; i++)
            {
                bool selected = i == _selectedIndex;
                _digitTexts[i].text = _digits[i].ToString();
                // Without the override, the text keeps the color set on the component.
                if (_overrideDigitColor) _digitTexts[i].color = selected ? _selectedDigitColor : _inactiveDigitColor;
                _upArrows[i].alpha = selected ? _selectedArrowAlpha : _inactiveArrowAlpha;
                _downArrows[i].alpha = selected ? _selectedArrowAlpha : _inactiveArrowAlpha;
            }
        }
    }
}
