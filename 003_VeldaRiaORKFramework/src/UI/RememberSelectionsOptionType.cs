/*
 * Exposes ORK.Game.RememberSelections as a boolean options entry. GetValue and SetValue move the
 * flag between the game and currentValue. GetContent and UpdateContent fill a bool widget from
 * currentValue, and GetInputValue reads it back.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Remember Selections", "Remember selections in battle menus, menu screens and combatant selections.\nOnly used if they individually enable remembering selections.", listName = "Settings/Remember Selections")]
	public class RememberSelectionsOptionType : BaseValueOptionType<bool>
	{
		public RememberSelectionsOptionType()
		{
		}
		
		public override string ToString()
		{
			return "Remember Selections";
		}
		
		public override UIInputContent GetContent(OptionsMenu menu)
		{
			UIBoolInputContent content = this.CreateContent<UIBoolInputContent>();
			content.InitValue(this.currentValue);
			return content;
		}
		
		public override void UpdateContent(OptionsMenu menu, UIInputContent input)
		{
			// The base update runs first, then the widget value is overwritten from currentValue.
			// A widget of another type is left as the base left it.
			base.UpdateContent(menu, input);

			UIBoolInputContent content = input as UIBoolInputContent;
			if(content != null)
			{
				content.Value = this.currentValue;
			}
		}
		
		protected override bool GetValue()
		{
			return ORK.Game.RememberSelections;
		}
		
		protected override void SetValue()
		{
			ORK.Game.RememberSelections = this.currentValue;
		}
		
		/// <summary>
		/// A widget that is not a bool input returns currentValue, so the flag stays unchanged.
		/// </summary>
		protected override bool GetInputValue(UIInputContent input)
		{
			UIBoolInputContent content = input as UIBoolInputContent;
			if(content != null)
			{
				return content.Value;
			}
			return this.currentValue;
		}
		
		public override string SaveKey
		{
			get
			{
				// One fixed key, as the option has no channel or variant settings.
				return "RememberSelections";
			}
		}
	}
}
