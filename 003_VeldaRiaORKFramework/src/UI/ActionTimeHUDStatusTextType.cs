/*
 * Shows a combatant's action time as a raw value, a formatted time, a maximum and a percentage.
 * This only happens while a battle is running that uses action time. Register hooks the
 * combatant's action time and battle state events so the text is rebuilt when either changes.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
    [EditorSettingInfo("Action Time", "Displays a combatant's action time (only in 'Turn Based' and 'Phase' type battles).")]
	public class ActionTimeHUDStatusTextType : BaseHUDStatusTextType
	{
		#region Inspector
		/// <summary>
		/// Inverting shows the elapsed part instead of the remaining part. For example, with a
		/// maximum of 10 and an action time of 3, the display shows 7.
		/// </summary>
		[EditorHelp("Invert Time", "The action time will be inverted, counting upwards (from 0 to max time) instead of down (from max time to 0).", "")]
		public bool invertTime = false;

        [EditorHelp("Format", "Define the format that will be used for the actions per turn (float value).\nE.g.: 0.0 will display one decimal.", "")]
		[EditorWidth(true)]
		public string format = "0.0";

        [EditorHelp("Percent Format", "Define the format that will be used for the percent value (<timepercent>).\nE.g.: 0.0 will display one decimal.", "")]
		[EditorWidth(true)]
		public string percentFormat = "0.0";
		
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorLabel("<time> = action time, <timeF> = time formatting\n"
			+ "<timemax> = maximum action time, <timemaxF> = time formatting\n"
			+ "<timepercent> = percent value"
		)]
		[EditorEndFoldout]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>("<time>");
		#endregion
		
		#region Properties
		protected override string Text
		{get{return this.text.Current.text;}}
		#endregion
		
		#region Public Methods
        public override UIText GetContent(DataCall call)
        {
			// Outside a running battle that uses action time, or for a user that isn't a
			// combatant, GetContent returns null.
			if (ORK.Battle.IsBattleRunning() && ORK.Battle.UseActionTime)
			{
                var combatant = call.User.ToCombatant();
				if (combatant != null)
				{
					var textObj = (UIText)this.text.Current;
                    
                    float time = this.invertTime ? (combatant.Battle.ActionTimeMax - combatant.Battle.ActionTime) : combatant.Battle.ActionTime;
                    // The percent is taken from the displayed (possibly inverted) time over the
                    // range 0 to the maximum, scaled by 100.
                    float percent = ValueHelper.GetPercent(time, 0, combatant.Battle.ActionTimeMax) * 100;
                    
                    // The formatted codes are only computed when some code ending in F> is
                    // present.
                    if (textObj.Contains("F>"))
                    {
                        textObj.Replace("<timemaxF>", ORK.TextDisplaySettings.timeFormatting.Format(combatant.Battle.ActionTimeMax));
                        textObj.Replace("<timeF>", ORK.TextDisplaySettings.timeFormatting.Format(time));
                    }
                    
                    // The maximum and the time share one format, and the percent uses its own. For
                    // example, 7.26 with "0.0" shows as "7.3".
                    textObj.Replace("<timemax>", combatant.Battle.ActionTimeMax.ToString(this.format));
					textObj.Replace("<timepercent>", percent.ToString(this.percentFormat));
				    textObj.Replace("<time>", time.ToString(this.format));

					textObj.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
					return textObj;
				}
			}
			
			return null;
        }
		
        /// <summary>
        /// Battle state changes are hooked as well as action time changes, because GetContent's
        /// battle check can change its result without the action time changing.
        /// </summary>
        public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
        {
            base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);

			var combatant = call.User.ToCombatant();
			if (combatant != null)
            {
				combatant.Events.ActionTimeChanged += notify;
				combatant.Events.BattleStateChangedSimple += notify;
            }
        }

		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);

			var combatant = call.User.ToCombatant();
			if (combatant != null)
			{
				combatant.Events.ActionTimeChanged -= notify;
				combatant.Events.BattleStateChangedSimple -= notify;
			}
		}
		#endregion
    }
}
