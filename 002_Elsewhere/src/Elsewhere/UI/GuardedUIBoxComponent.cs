using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using static VeldaRia.Makinom.Maki;

namespace Elsewhere.UI
{
    /// <summary>
    /// Choice box used by lock minigames.
    ///
    /// It refuses an accept without a selected entry and plays the box fail sound instead.
    /// </summary>
    public class GuardedUIBoxComponent : UIBoxComponent
    {
        /// <summary>
        /// The lock minigame is evaluated before Makinom processes the button, so its result
        /// variables are already written when the box closes.
        /// </summary>
        public override void OkButtonClicked()
        {
            SubmitLockMinigame();
            base.OkButtonClicked();
        }

        protected override void InternalAccept()
        {
            Control.ResetHoldAccept(false);
            InputKeys.ResetInputAxes(boxSettings.resetUnityInput);

            // An accept is refused only when there are choices, nothing is selected and the text
            // has finished typing. An accept during typing still passes through.
            bool hasNoSelection = inputList != null && inputList.Count > 0 && !IsTyping && selectedIndex < 0;
            if (hasNoSelection)
            {
                boxSettings.Audio.PlayFail();
                return;
            }
            SubmitLockMinigame();
            base.InternalAccept();
        }

        void SubmitLockMinigame()
        {
            LockMinigameController lockController = GetComponent<LockMinigameController>();
            if (lockController != null)
                lockController.SubmitFromUIBox();
        }
    }
}
