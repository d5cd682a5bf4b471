using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Text display settings: number and time formats, previews, use costs, prices, quantities,
	/// bonus and status change texts and combatant name lists.
	/// </summary>
	public class TextDisplaySettings : BaseData
	{
		[EditorFoldout("Number Formatting", "The formats of displayed numbers.", "")]
		[EditorEndFoldout]
		public NumberFormatSettings numberFormatting = new NumberFormatSettings();

		[EditorFoldout("Time Formatting", "The format of displayed times.", "")]
		[EditorEndFoldout]
		public TimeFormatSettings timeFormatting = new TimeFormatSettings();

		[EditorFoldout("Preview Settings", "Previews of status changes.", "")]
		[EditorEndFoldout]
		public PreviewSettings preview = new PreviewSettings();

		[EditorFoldout("Use Cost Display", "The display of use costs.", "")]
		[EditorEndFoldout]
		public UseCostDisplay useCostDisplay = new UseCostDisplay();

		[EditorFoldout("Price Texts", "The texts of buy and sell prices.", "")]
		[EditorEndFoldout]
		public PriceTextSettings priceText = new PriceTextSettings();

		[EditorFoldout("Quantity Texts", "The texts of quantities.", "")]
		[EditorEndFoldout]
		public QuantityTextSettings quantityText = new QuantityTextSettings();

		[EditorFoldout("Bonus Display", "The display of status bonuses.", "")]
		[EditorEndFoldout]
		public BonusDisplay bonusDisplay = new BonusDisplay();

		[EditorFoldout("Status Change Display", "The display of status changes.", "")]
		[EditorEndFoldout]
		public StatusChangeDisplaySettings statusChangeDisplay = new StatusChangeDisplaySettings();

		[EditorFoldout("Status Value Changes", "The display of the status value changes of abilities and items " +
			"(<userchanges>, <targetchanges>).", "")]
		[EditorEndFoldout]
		public StatusValueChangeDisplay statusValueChanges = new StatusValueChangeDisplay();

		[EditorFoldout("Status Value Changed State", "How long a status value counts as changed.", "")]
		[EditorEndFoldout]
		public StatusValueChangedStateSettings statusValueChangedState = new StatusValueChangedStateSettings();

		[EditorFoldout("Combatant Name List", "How lists of combatant names are written.", "")]
		[EditorEndFoldout]
		public CombatantNameListSettings combatantNameList = new CombatantNameListSettings();

		[EditorFoldout("Combatant Choice", "The default layout of combatant choices.", "")]
		[EditorEndFoldout]
		public CombatantChoiceLayout combatantChoice = new CombatantChoiceLayout();

		[EditorHelp("Target Change Use Tooltip Combatant", "Target changes in HUD texts use the tooltip combatant as target.", "")]
		public bool targetChangeUseTooltipCombatant = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.TextDisplaySettings"/> class.
		/// </summary>
		public TextDisplaySettings()
		{

		}

		/// <summary>
		/// Gets the text of the status value changes an ability or item makes on its user.
		/// </summary>
		/// <returns>The changes text, empty if there are none.</returns>
		/// <param name="shortcut">The ability or item.</param>
		/// <param name="user">The user.</param>
		/// <param name="isBestiary">If set to <c>true</c> the bestiary's knowledge of the user is used.</param>
		public string GetUserChanges(IShortcut shortcut, Combatant user, bool isBestiary)
		{
			StatusChange change = null;
			if (shortcut is ItemShortcut)
			{
				change = ((ItemShortcut)shortcut).Setting.userChange;
			}
			else if (shortcut is AbilityShortcut)
			{
				ActiveAbility level = ((AbilityShortcut)shortcut).GetActiveLevel();
				change = level != null ? level.userChange : null;
			}
			if (change != null && user != null)
			{
				StatusChangeInformation.Changes info = new StatusChangeInformation.Changes(false);
				change.GetChangeInfo(info, user, user, 1, null, null);
				return this.statusValueChanges.GetValueText(user, info, isBestiary);
			}
			return "";
		}

		/// <summary>
		/// Gets the text of the status value changes an ability or item makes on its targets,
		/// calculated for the user as target.
		/// </summary>
		/// <returns>The changes text, empty if there are none.</returns>
		/// <param name="shortcut">The ability or item.</param>
		/// <param name="user">The user.</param>
		/// <param name="isBestiary">If set to <c>true</c> the bestiary's knowledge of the user is used.</param>
		public string GetTargetChanges(IShortcut shortcut, Combatant user, bool isBestiary)
		{
			TargetStatusChange[] changes = TargetStatusChange.GetTargetChanges(shortcut);
			if (changes != null && user != null)
			{
				StatusChangeInformation.Changes info = new StatusChangeInformation.Changes(false);
				for (int i = 0; i < changes.Length; i++)
				{
					changes[i].GetChangeInfo(info, user, user, 1, null, null);
				}
				return this.statusValueChanges.GetValueText(user, info, isBestiary);
			}
			return "";
		}
	}
}
