using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Accept button option.
	/// </summary>
	[EditorSettingInfo(
		"Accept",
		"A button to accept the changes.")]
	public class AcceptSVDInputOption<T> : BaseSVDInputOption<T>
		where T : IObjectSelection, new()
	{
		/// <summary>
		/// Input works here only, not with input handling.
		/// </summary>
		[EditorHelp("Accept Here Only",
			"Accepting can only be done using this button."
			+ "\nIf disabled, the 'Accept' input key can be used on other inputs to accept the dialogue.")]
		public bool acceptOnlyHere = false;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public AcceptSVDInputOption() : base()
		{
			
		}

		/// <summary>
		/// Is this for accepting the changes?
		/// </summary>
		public override bool IsAccept
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Does it need to be selected before accepting?
		/// </summary>
		public override bool AcceptOnlyHere
		{
			get
			{
				return this.acceptOnlyHere;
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
			// The accept button has no called content; its label comes only from this option's own
			// settings.
			UIInputContent content = this.CreateContent<UIButtonInputContent>(null, enableTooltip);
			// Its active state just mirrors whether the dialogue can currently be accepted.
			content.IsActive = canAccept;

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
			// Refreshed on each input change, because the acceptable state shifts as points are
			// spent.
			input.IsActive = canAccept;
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
