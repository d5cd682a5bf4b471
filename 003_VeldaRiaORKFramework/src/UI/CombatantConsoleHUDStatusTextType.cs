/*
 * Shows lines from a combatant's console, taken either from all console types or from a chosen
 * list. The newest line can come first or last, and the number of lines can be capped at maxLines.
 * While combatant consoles are switched off in the console settings, GetContent returns null and
 * Register and Unregister skip the event. GetContent builds a new UIText from the joined lines and
 * fills special codes, and Register hooks the console's Changed event so new lines refresh the
 * HUD.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Combatant Console", 
		"Displays a combatant's console texts. " +
		"Requires combatant consoles to be enabled in the console settings.")]
	public class CombatantConsoleHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// Read only when allConsoleTypes is off; entries with no asset set are skipped.
		/// </summary>
		[EditorHelp("Console Type", 
			"Select the console type that will be displayed in this HUD element.", 
			""), 
		EditorArray("Add Console Type", 
			"Adds a console type that will be displayed in this HUD element.", 
			"", 
			"Remove", "Removes this console type.", "", 
			isCopy = true, isMove = true, noRemoveCount = 1,
			foldout = true, 
			foldoutText = new string[] {"Console Type", 
				"Select the console type that will be used.", 
				""}), 
		EditorCondition("allConsoleTypes", false)]
		[EditorEndCondition]
		[EditorAutoInit(1)]
		public AssetSelection<ConsoleTypeAsset>[] consoleType;

		[EditorHelp("Invert Console", 
			"The displayed console lines will be inverted, i.e. the newest line is the first line.\n" + 
			"If disabled, the newest line is the last line.", 
			"")]
		public bool consoleInvert = false;
		
		[EditorHelp("Limit Lines", 
			"Use a different maximum number of lines the console HUD will display.\n" + 
			"Otherwise the maximum lines defined in 'UI > Console Settings & Types' will be used.")]
		public bool limitLines = false;
		
		/// <summary>
		/// Passed to GetLines only when limitLines is on; otherwise -1 is passed in its place.
		/// </summary>
		[EditorHelp("Maximum Lines", 
			"Define the maximum number of lines the console will display.")]
		[EditorIndent]
		[EditorCondition("limitLines", true)]
		[EditorEndCondition]
		public int maxLines = 10;

		[EditorHelp("All Console Types", 
			"Display the text of all console types.\n" + 
			"If disabled, you can select the console types that will be displayed.", 
			"")]
		public bool allConsoleTypes = true;

		public CombatantConsoleHUDStatusTextType()
		{	
		}
		
		/// <summary>
		/// Empty, because the shown text is built from the console at runtime rather than from a
		/// configured text.
		/// </summary>
		protected override string Text { get { return ""; } }

		public override UIText GetContent(DataCall call)
		{
			if (ORK.ConsoleSettings.useCombatantConsoles)
			{
				var combatant = call.User.ToCombatant();
				if (combatant != null)
				{
					string text = "";
					if (allConsoleTypes)
					{
						text = combatant.Console.GetLines(consoleInvert, limitLines ? maxLines : -1);
					}
					else
					{
						// A new list is built on every call from the assets that are set; if none
						// are set, the empty list goes to GetLines as it is.
						var selected = new List<ConsoleTypeAsset>();
						for (int i = 0; i < consoleType.Length; ++i)
						{
							if (consoleType[i].StoredAsset != null)
							{
								selected.Add(consoleType[i].StoredAsset);
							}
						}
						text = combatant.Console.GetLines(selected, consoleInvert, 
							limitLines ? maxLines : -1);
					}
					
					// Wraps the joined console lines in a new UIText, so no content or icon codes
					// are filled, only special codes.
					var content = new UIText(text);
					content.ReplaceSpecials(variableOrigin.GetFirstHandler(call));
					
					return content;
				}
			}
			return null;
		}

		public override void Register(DataCall call, Notify notify, 
			ref List<VariableHandler> unregisterHandlers,  
			ref bool isTimeUpdate)
		{
			base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);

			// The same setting guards Unregister, so the Changed subscription is only removed
			// while the setting is still on.
			if (ORK.ConsoleSettings.useCombatantConsoles)
			{
				var combatant = call.User.ToCombatant();
				if (combatant != null)
				{
					combatant.Console.Changed += notify;
				}
			}
		}
		
		public override void Unregister(DataCall call, Notify notify, 
			ref List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);

			if (ORK.ConsoleSettings.useCombatantConsoles)
			{
				var combatant = call.User.ToCombatant();
				if (combatant != null)
				{
					combatant.Console.Changed -= notify;
				}
			}
		}
	}
}
