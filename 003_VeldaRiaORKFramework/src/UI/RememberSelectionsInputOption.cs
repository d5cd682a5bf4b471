using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Remember selections in battle menus, menu screens and combatant selections.
	/// <br />Only used if they individually enable remembering selections.
	/// </summary>
	[EditorSettingInfo("Remember Selections", "Remember selections in battle menus, menu screens and combatant selections.\nOnly used if they individually enable remembering selections.")]
	public class RememberSelectionsInputOption<T> : BaseInputOption<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// Returns a <see cref="System.String" /> for the Unity Editor foldout.
		/// </summary>
		/// <returns>The string for the Unity Editor foldout.</returns>
		public override string GetFoldoutInfo()
		{
			return "Remember Selections";
		}

		/// <summary>
		/// Gets the input content for the menu input.
		/// </summary>
		/// <param name="call">The data call.</param>
		/// <returns>The input content.</returns>
		public override UIInputContent GetContent(IDataCall call)
		{
			UIBoolInputContent content = this.CreateContent<UIBoolInputContent>();
			// The input starts from the current global flag, and that value becomes the initial
			// value used by ResetValue.
			content.InitValue(ORK.Game.RememberSelections);
			return content;
		}
		
		/// <summary>
		/// Sets the new value to the input.
		/// </summary>
		/// <param name="call">The data call.</param>
		/// <param name="input">The input content.</param>
		public override void SetNewValue(IDataCall call, UIInputContent input)
		{
			// Inputs of any other content type are ignored, so the global flag is left unchanged.
			if (input is UIBoolInputContent)
			{
				ORK.Game.RememberSelections = ((UIBoolInputContent)input).Value;
			}
		}
		
		/// <summary>
		/// Resets the value of the input.
		/// </summary>
		/// <param name="call">The data call.</param>
		/// <param name="input">The input content.</param>
		public override void ResetValue(IDataCall call, UIInputContent input)
		{
			if (input is UIBoolInputContent)
			{
				// This restores the value captured when the content was created, not a fixed
				// default.
				ORK.Game.RememberSelections = ((UIBoolInputContent)input).InitialValue;
			}
		}
	}
}
