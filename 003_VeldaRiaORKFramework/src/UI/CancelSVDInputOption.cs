using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// A cancel button.
	/// Input: cancel distribution -> revert to original state and close dialogue.
	/// </summary>
	[EditorSettingInfo(
		"Cancel",
		"A button to cancel the changes.")]
	public class CancelSVDInputOption<T> : BaseSVDInputOption<T>
		where T : IObjectSelection, new()
	{
		/// <summary>
		/// Input works here only, not with input handling.
		/// </summary>
		[EditorHelp("Cancel Here Only",
			"Canceling can only be done using this button."
			+ "\nIf disabled, the 'Cancel' input key can be used on other inputs to cancel the dialogue.")]
		public bool cancelOnlyHere = false;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public CancelSVDInputOption() : base()
		{
			
		}

		/// <summary>
		/// Is this for cancelling the changes?
		/// </summary>
		public override bool IsCancel
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Does it need to be selected before cancelling?
		/// </summary>
		public override bool CancelOnlyHere
		{
			get
			{
				return this.cancelOnlyHere;
			}
		}

		/// <summary>
		/// Gets the input content.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="enableTooltip">Enable the tooltip (if the content supports it)?</param>
		/// <param name="canDecrease">Can the option be decreased (-1)?</param>
		/// <param name="canIncrease">Can the option be increased (+1)?</param>
		/// <param name="availablePoints">Is there any available points?</param>
		/// <param name="canAccept">Can accept the dialogue?</param>
		/// <param name="canCancel">Can cancel the dialogue?</param>
		/// <returns>The input content.</returns>
		public override UIInputContent GetContent(
			IDataCall call,
			Combatant combatant,
			bool enableTooltip,
			bool canDecrease,
			bool canIncrease,
			int availablePoints,
			bool canAccept,
			bool canCancel)
		{
			// Like accept, it uses its own content only and is active just when the dialogue can
			// be cancelled.
			UIInputContent content = this.CreateContent<UIButtonInputContent>(null, enableTooltip);
			content.IsActive = canCancel;

			return content;
		}

		/// <summary>
		/// Updates the content after changing the input.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <param name="input">The input content.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="canDecrease">Can the option be decreased (-1)?</param>
		/// <param name="canIncrease">Can the option be increased (+1)?</param>
		/// <param name="availablePoints">Is there any available points?</param>
		/// <param name="canAccept">Can accept the dialogue?</param>
		/// <param name="canCancel">Can cancel the dialogue?</param>
		public override void UpdateInput(
			IDataCall call,
			UIInputContent input,
			Combatant combatant,
			bool canDecrease,
			bool canIncrease,
			int availablePoints,
			bool canAccept,
			bool canCancel)
		{
			// Kept in step with the dialogue's cancellable state after every input change.
			input.IsActive = canCancel;
		}

		/// <summary>
		/// Sets the new value.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <param name="input">The input content.</param>
		/// <param name="combatant">The combatant.</param>
		public override void SetNewValue(IDataCall call, UIInputContent input, Combatant combatant)
		{
			// nothing to do.
		}
	}
}
