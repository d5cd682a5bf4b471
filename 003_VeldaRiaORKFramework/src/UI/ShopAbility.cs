using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Ability wrapper.
	/// </summary>
	public class ShopAbility : ShopBaseItem, IFoldoutInfo
	{
		/// <summary>
		/// The ability.
		/// </summary>
		public AbilitySelection ability = new AbilitySelection();
		[EditorHelp("Group Ability", "The ability will be sold to the group, i.e. all group members will have access to it.\nIf disabled, it's only sold to one combatant.", "")]
		/// <summary>
		/// The group ability.
		/// </summary>
		public bool isGroupAbility = false;

		/// <summary>
		/// Gets the foldout info.
		/// </summary>
		/// <returns>The foldout info.</returns>
		public virtual string GetFoldoutInfo()
		{
			return ability.ToString();
		}

		/// <summary>
		/// Adds the shortcut to the list.
		/// </summary>
		/// <param name="list">List.</param>
		public override void AddShortcut(ref System.Collections.Generic.List<ShopWrapperShortcut> list)
		{
			if (CanSell())
			{
				// A quantity of -1 means unlimited; with limitQuantity on, the count is computed
				// with the active group's leader as the calling combatant.
				list.Add(new ShopWrapperShortcut(new ShopAbilityShortcut(ability.CreateShortcut(AbilityState.None), isGroupAbility,
					limitQuantity ? (int)quantityValue.GetValue(ORK.Game.ActiveGroup.Leader.Call) : -1), GetOverridePrice()));
			}
		}
	}
}
