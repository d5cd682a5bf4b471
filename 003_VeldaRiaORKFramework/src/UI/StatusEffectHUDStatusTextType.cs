using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Shows a status effect's content, stack count and remaining or maximum duration.
	/// </summary>
	[EditorSettingInfo("Status Effect", "Displays a status effect.")]
	public class StatusEffectHUDStatusTextType : BaseHUDStatusTextType
	{
		[EditorHelp("Use Content Icon", "Use the icon of the status effect.")]
		public bool useContentIcon = true;
		/// <summary>
		/// This text replaces the duration codes when the effect has no time or turn duration.
		/// </summary>
		[EditorHelp("No Time Text", "Text displayed for remaining time/turns text codes for without time/turn duration.", "")]
		[EditorWidth(true)]
		public string noTimeText = "";

		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("Status Effect:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Stack:\n" +
			"<stackcount> = stack count, <stackcount2> = stack count (only if > 1)\n" +
			"Duration (time/turns):\n" +
			"<duration> = remaining time/turns, <duration1> = with 1 decimal (0.0), <duration2> = with 2 decimal (0.00), <durationF> = time formatting\n" +
			"<durationmax> = max time/turns, <durationmax1> = with 1 decimal (0.0), <durationmax2> = with 2 decimal (0.00), <durationmaxF> = time formatting\n" +
			"Remaining turns will always be displayed without decimals")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>("<name>");
		

		/// <summary>
		/// Gets the displayed text.
		/// </summary>
		/// <value>The text.</value>
		protected override string Text
		{
			get
			{
				return this.text.Current.text;
			}
		}


		/// <summary>
		/// Gets the text content for the selected data call and language of this type.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <returns>The content.</returns>
		public override UIText GetContent(DataCall call)
		{
			StatusEffect statusEffect = call.User as StatusEffect;
			if(statusEffect != null)
			{
				UIText r = this.text.Current;
				
				r.ReplaceContent(statusEffect);
				
				if(this.useContentIcon)
				{
					r.UseContentIcons(statusEffect);
				}
				
				// stack
				int stackCount = statusEffect.GetStackedCount();
				// <stackcount2> is empty for a single stack. For example, 3 stacks shows "3", but
				// 1 stack shows nothing.
				r.Replace("<stackcount2>", stackCount > 1 ? 
					ORK.TextDisplaySettings.numberFormatting.FormatInt(stackCount) : "");
				r.Replace("<stackcount>", 
					ORK.TextDisplaySettings.numberFormatting.FormatInt(stackCount));
				
				// duration
				r.Replace("<durationmaxF>", statusEffect.RemainingTimeMaxHUD(
					-1, this.noTimeText));
				r.Replace("<durationmax2>", statusEffect.RemainingTimeMaxHUD(
					2, this.noTimeText));
				r.Replace("<durationmax1>", statusEffect.RemainingTimeMaxHUD(
					1, this.noTimeText));
				r.Replace("<durationmax>", statusEffect.RemainingTimeMaxHUD(
					0, this.noTimeText));
				r.Replace("<durationF>", statusEffect.RemainingTimeHUD(
					-1, this.noTimeText));
				r.Replace("<duration2>", statusEffect.RemainingTimeHUD(
					2, this.noTimeText));
				r.Replace("<duration1>", statusEffect.RemainingTimeHUD(
					1, this.noTimeText));
				r.Replace("<duration>", statusEffect.RemainingTimeHUD(
					0, this.noTimeText));
				
				r.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				
				return r;
			}
			return null;
		}
		
		
		/// <summary>
		/// Registers the notify for the selected call.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <param name="notify">Notify.</param>
		/// <param name="unregisterHandlers">Pooled list of variable handlers to unregister. Used for variable text codes.</param>
		/// <param name="isTimeUpdate">Updates each frame on next update?</param>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			
			StatusEffect statusEffect = call.User as StatusEffect;
			// An effect without a target has no event source, so it does not update on time
			// changes.
			if(statusEffect != null && statusEffect.Target != null)
			{
				statusEffect.Target.Events.EffectTimeChanged += notify;
			}
		}
		
		
		/// <summary>
		/// Unregisters the notify for the selected call.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <param name="notify">Notify.</param>
		/// <param name="unregisterHandlers">Pooled list of variable handlers to unregister. Used for variable text codes.</param>
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);
			
			StatusEffect statusEffect = call.User as StatusEffect;
			// Uses the same target check as Register, so removal happens only where a handler was
			// added.
			if(statusEffect != null && statusEffect.Target != null)
			{
				statusEffect.Target.Events.EffectTimeChanged -= notify;
			}
		}
	}
}
