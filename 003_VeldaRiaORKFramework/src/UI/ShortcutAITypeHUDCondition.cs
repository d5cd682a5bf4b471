/*
 * A HUD condition that tests whether the HUD user's shortcut is an AI behaviour or AI ruleset of
 * the selected AI type, counting sub-types when useSubTypes is set. isValid flips the meaning:
 * true demands a match and false demands no match.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo("Shortcut AI Type", "Checks if the HUD user is an AI behaviour/ruleset shortcut of a specific AI type.")]
	public class ShortcutAITypeHUDCondition : Makinom.UI.BaseHUDCondition
	{
		[EditorHelp("AI Type", "Select the AI type that will be checked for.")]
		public Makinom.AssetSelection<AITypeAsset> aiType
            = new Makinom.AssetSelection<AITypeAsset>();
		[EditorHelp("Use Sub-Types", "The sub-types of the defined AI type will also be checked.")]
		public bool useSubTypes = false;
		[EditorHelp("Is Valid", "The shortcut must be of the defined AI type.\n" +
		                       "If disabled, the shortcut mustn't be of the defined AI type.")]
		[EditorSeparator]
		public bool isValid = true;

		public ShortcutAITypeHUDCondition()
			: base()
		{ }

		public override string ToString()
		{
			return "Shortcut (" + this.aiType.ToString() + ")";
		}

		public override bool Check(Makinom.DataCall call)
		{
			// With no asset selected, or with a shortcut of any other kind, the method falls
			// through to !isValid. With isValid true an item shortcut fails; with isValid false it
			// passes.
			if (this.aiType.StoredAsset != null)
			{
                switch (ORKComponentHelper.ToShortcut(call.User))
                {
                    // Behaviours and rulesets use the same type test against the asset's settings,
                    // and the result must equal isValid to pass.
                    case AIBehaviourShortcut behaviour:
                        return (behaviour.Setting.IsType(this.aiType.StoredAsset.Settings,
                                this.useSubTypes)
                                == this.isValid);

                    case AIRulesetShortcut ruleset:
                        return (ruleset.Setting.IsType(this.aiType.StoredAsset.Settings,
                                this.useSubTypes)
                                == this.isValid);
                }
			}

			return !this.isValid;
		}
	}
}
