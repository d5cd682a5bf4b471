using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System.Collections.Generic;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Class ability battle menu item.
	/// </summary>
	[EditorSettingInfo("Class Ability", "The combatant's class ability (will only be displayed if a class ability is available).\nWhen multiple class abilities are available (e.g. due to using class slots and having multiple classes equipped), all class abilities will be listed.")]
	public class ClassAbilityBattleMenuItem : BaseBattleMenuItem
	{
		#region Variables

		#region Inspector
		#region Contents

		/// <summary>
		/// Only shown and used while useAbilityInfo is false. AddToMenu ignores it otherwise.
		/// </summary>
		[EditorFoldout("Button Content", "Define the button that will be used.", "")]
		[EditorEndFoldout]
		/// <summary>
		/// The button.
		/// </summary>
		[EditorCondition("useAbilityInfo", false)]
		[EditorEndCondition]
		[EditorAutoInit]
		[EditorLanguageExport("ClassAbilityButton")]
		public ContentInput button;

		[EditorHelp("Use Ability Information", "Use the name, icon and description of the ability for the button.\nThe button will also display the use costs of the ability.\nIt's recommended to use this option in case you're using class slots to use multiple classes on a combatant.", "")]
		/// <summary>
		/// Determines whether to use the ability information for the ability button.
		/// </summary>
		public bool useAbilityInfo = false;

		#endregion
		#endregion

		#endregion

		/// <summary>
		/// Returns the <see cref="ClassAbilityBattleMenuItem"/> as string.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			return "Class Ability";
		}

		/// <summary>
		/// Allows the item's own <see cref="BattleMenuItem.TargetMenu"/>.
		/// </summary>
		/// <value><c>true</c>.</value>
		public override bool AllowOwnTargetMenu { get { return true; } }
		
		/// <summary>
		/// Adds <see cref="AbilityBMItem"/>s to the given list.
		/// </summary>
		/// <param name="list">The <see cref="BMItem"/> list.</param>
		/// <param name="owner">The owner.</param>
		/// <param name="bm">Battle Menu.</param>
		/// <param name="parent">Parent.</param>
		public override void AddToMenu(ref List<BMItem> list, Combatant owner, BattleMenu bm, BattleMenuItem parent)
		{
			// Each class ability gets its own entry. An empty ability list adds nothing to the
			// menu.
			var abilities = owner.Class.GetClassAbilities();
			for (int i = 0; i < abilities.Count; i++)
			{
				// Null slots in the ability list are skipped, so the menu can hold fewer entries
				// than the list has.
				if (abilities[i] != null)
				{
					// With ability info, each button is built from that ability for this owner.
					// Otherwise every ability shares the same custom button content, and the cast
					// throws unless the menu layout is a ButtonContentLayout<ORKContentLayout>.
					var content = (this.useAbilityInfo)
						? bm.contentLayout.GetContent(abilities[i], owner)
						: ((ButtonContentLayout<ORKContentLayout>)bm.contentLayout).GetContent(this.button.GetContent());

					// Applied to each ability's content before its entry is created.
					this.customInput.Use(content);

					list.Add(new AbilityBMItem(abilities[i], content, parent));
				}
			}
		}
	}
}
