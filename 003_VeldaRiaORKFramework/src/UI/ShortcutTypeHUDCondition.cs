using System;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// \ingroup UISystemHUD
	/// \brief Condition to check a shortcut type.
	[EditorSettingInfo ("Shortcut Type",
	                    "Checks if the HUD user a shortcut of a specific type.")]
	public class ShortcutTypeHUDCondition : BaseHUDCondition
	{
		/// \brief The types of shortcuts.
		public enum ShortcutType
		{
			///
			/// \brief No specific type.
			///
			Any,
			///
			/// \brief An ability shortcut.
			///
			Ability,
			///
			/// \brief An item shortcut.
			///
			Item,
			///
			/// \brief An equipment shortcut.
			///
			Equipment,
			///
			/// \brief A currency shortcut.
			///
			Currency,
			///
			/// \brief An AI behaviour shortcut.
			///
			AIBehaviour,
			///
			/// \brief An AI ruleset shortcut.
			///
			AIRuleset
		}

		///
		/// \brief The type of shortcut.
		///
		[EditorHelp ("Shortcut Type", "Select if a type of shortcut is required:\n" +
		             "- Any: All shortcuts are allowed.\n" +
		             "- Ability: Requires an ability.\n" +
		             "- Item: Requires an item.\n" +
		             "- Equipment: Requires an equipment.\n" +
		             "- Currency: Requires a currency.\n" +
		             "- AI Behaviour: Requires an AI behaviour.\n" +
		             "- AI Ruleset: Requires an AI ruleset.", "")]
		public ShortcutType type = ShortcutType.Any;

		///
		/// \brief Initializes a new instance of the
		/// VeldaRia.ORKFramework.UI.ShortcutTypeHUDCondition class.
		///
		public ShortcutTypeHUDCondition ()
		{
		}

		
		/// \brief Returns the name of the condition.
		/// \returns The name of the condition.
		public override string ToString ()
		{
			return "Shortcut Type";
		}
		
		
		/// \brief Checks the condition.
		/// \param call The data call to check.
		/// \returns True if the condition is true else false.
		public override bool Check (DataCall call)
		{
			// Any accepts every user that converts to a shortcut of whatever kind; a null
			// conversion fails the check.
			if (this.type == ShortcutType.Any)
			{
				return (call.User.ToShortcut () != null);
			}
			// Ability, item and equipment use their own lookup helpers instead of a type test, so
			// the result depends on what those helpers accept as a match.
			if (ShortcutType.Ability == this.type)
			{
				return (AbilityShortcut.GetAbilityShortcut (call.User) != null);
			}
			if (ShortcutType.Item == this.type)
			{
				return (ItemShortcut.GetItemShortcut (call.User) != null);
			}
			if (ShortcutType.Equipment == this.type)
			{
				return (EquipShortcut.GetEquipShortcut (call.User) != null);
			}
			// Currency and the AI types are matched by a plain type test on the converted
			// shortcut; a null shortcut fails the test.
			if (ShortcutType.Currency == this.type)
			{
				return (call.User.ToShortcut () is CurrencyShortcut);
			}
			if (ShortcutType.AIBehaviour == this.type)
			{
				return (call.User.ToShortcut () is AIBehaviourShortcut);
			}
			if (ShortcutType.AIRuleset == this.type)
			{
				return (call.User.ToShortcut () is AIRulesetShortcut);
			}
			// Reached only by an enum value not listed above, which always fails the check.
			return false;
		}
	}
}
