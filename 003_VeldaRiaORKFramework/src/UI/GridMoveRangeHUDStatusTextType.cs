/*
 * Shows a combatant's remaining and maximum grid move range and its percentage, only while a
 * battle grid exists. The value origin supplies the range value and a difference whose sign
 * selects the normal, positive-preview or negative-preview template. Register attaches notify to
 * the combatant's move range changes, battle start and end, and the value origin's own events;
 * Unregister removes the same set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo(
		"Grid Move Range",
		"Displays a combatant's grid move range (only in grid battles).")]
	public class GridMoveRangeHUDStatusTextType : BaseHUDStatusTextType 
	{
		/// <summary>
		/// A .NET numeric format string used for both &lt;range&gt; and &lt;rangemax&gt;.
		/// </summary>
		[EditorHelp("Format", 
			"Define the format that will be used for the move range (float value).\n" +
			"E.g.: 0.0 will display one decimal.", "")]
		[EditorWidth(true)]
		public string format = "0";
		/// <summary>
		/// A .NET numeric format string for &lt;rangepercent&gt;, applied after scaling to 0–100.
		/// </summary>
		[EditorHelp("Percent Format", 
			"Define the format that will be used for the percent value (<rangepercent>).\n" +
			"E.g.: 0.0 will display one decimal.", "")]
		[EditorWidth(true)]
		public string percentFormat = "0.0";

		/// <summary>
		/// Decides whether the current range or a preview is shown, and reports the difference that
		/// picks the template.
		/// </summary>
		[EditorSeparator]
		public HUDStatusOrigin valueOrigin = new HUDStatusOrigin();

        [EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("<range> = remaining move range, <rangemax> = maximum move range, <rangepercent> = percent value")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = "<range>";

		/// <summary>
		/// Used when the origin's difference is positive; the negative text is used when it is
		/// negative.
		/// </summary>
		[EditorHelp("Positive Preview Text", "The text that will be displayed for positive preview changes.")]
		[EditorFoldout("Positive Preview Text", "The text that will be displayed for positive preview changes.")]
		[EditorEndFoldout]
		[EditorLabel("<range> = remaining move range, <rangemax> = maximum move range, <rangepercent> = percent value")]
		[EditorLanguageExport("PositivePreviewText")]
		[EditorCondition("valueOrigin.origin", HUDStatusOriginType.Current)]
		[EditorElseCondition]
		public LanguageData<TextContent> positivePreviewText = "<range>";

		[EditorHelp("Negative Preview Text", "The text that will be displayed for negative preview changes.")]
		[EditorFoldout("Negative Preview Text", "The text that will be displayed for negative preview changes.")]
		[EditorEndFoldout]
		[EditorLabel("<range> = remaining move range, <rangemax> = maximum move range, <rangepercent> = percent value")]
		[EditorLanguageExport("NegativePreviewText")]
		[EditorEndCondition]
		public LanguageData<TextContent> negativePreviewText = "<range>";

		protected override string Text
		{
			get
			{
				return this.text.Current.text;
			}
		}

		/// <summary>
		/// Returns null when there is no battle grid, no combatant, or the value origin provides no
		/// value.
		/// </summary>
		public override UIText GetContent(DataCall call)
		{
			if(ORK.Battle.Grid != null)
			{
				Combatant combatant = call.User.ToCombatant();
				if(combatant != null)
				{
					int diff = 0;
					float value = 0;
					bool isPreview = false;

					if(this.valueOrigin.GetGridMoveRange(combatant, ref diff, ref value, ref isPreview))
					{
						// The result of GetPercent over the range 0 to max is multiplied by 100.
						// For example, if it returns 0.6 for 3 of 5, the text shows 60.0 with the
						// default percent format.
						float percent = ValueHelper.GetPercent(value, 0, combatant.Battle.GridMoveRangeMax) * 100f;

						// A zero difference falls back to the normal template, even when a preview
						// was requested.
						UIText contentText = (diff > 0 ? this.positivePreviewText.Current : diff < 0 ? this.negativePreviewText.Current : this.text.Current);
						
						contentText.Replace("<rangemax>", combatant.Battle.GridMoveRangeMax.ToString(this.format));
						contentText.Replace("<rangepercent>", percent.ToString(this.percentFormat));
						contentText.Replace("<range>", value.ToString(this.format));

						contentText.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));

						return contentText;
					}	
				}
			}
			return null;
		}
		
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);

			Combatant combatant = call.User.ToCombatant();
			if(combatant != null)
			{
				combatant.Events.GridMoveRangeChangedSimple += notify;

				// Battle start and end are followed because the grid's presence, and so whether
				// anything is shown, changes with them.
				ORK.Battle.BattleStarted += notify;
				ORK.Battle.BattleEnded += notify;

				this.valueOrigin.Register(notify);
			}
		}
		
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);

			Combatant combatant = call.User.ToCombatant();
			if(combatant != null)
			{
				combatant.Events.GridMoveRangeChangedSimple -= notify;

				ORK.Battle.BattleStarted -= notify;
				ORK.Battle.BattleEnded -= notify;

				this.valueOrigin.Unregister(notify);
			}
		}
	}
}
