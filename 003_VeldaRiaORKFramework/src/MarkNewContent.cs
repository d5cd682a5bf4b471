namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Interface of content that can be marked as new content (e.g. a newly added item or quest).
	/// </summary>
	public interface IMarkNewContent
	{
		/// <summary>
		/// Gets or sets if the content is new content.
		/// </summary>
		bool IsNewContent
		{
			get;
			set;
		}

		/// <summary>
		/// Unmarks the new content.
		/// </summary>
		/// <param name="value">The unmarking origin.</param>
		void UnmarkNewContent(object value);
	}

	/// <summary>
	/// When a kind of content is marked as new content and when its mark is removed again.
	/// Each kind of content (items, equipment, quests, etc.) has its own settings.
	/// </summary>
	public class MarkNewContent
	{
		/// <summary>
		/// Mark the content as new when it is added the first time.
		/// </summary>
		public bool firstAdd = true;

		/// <summary>
		/// Mark the content as new each time it is added again.
		/// </summary>
		public bool eachAdd = false;

		/// <summary>
		/// Mark the content as new each time it changes (e.g. a quest's task is finished).
		/// </summary>
		public bool eachChange = false;

		/// <summary>
		/// Remove the mark when the content is viewed in a menu.
		/// </summary>
		public bool unmarkView = false;

		/// <summary>
		/// Remove the mark when the content is selected in a menu.
		/// </summary>
		public bool unmarkSelection = true;

		private static MarkNewContent item = new MarkNewContent();

		private static MarkNewContent equipment = new MarkNewContent();

		private static MarkNewContent ability = new MarkNewContent();

		private static MarkNewContent aiBehaviour = new MarkNewContent();

		private static MarkNewContent aiRuleset = new MarkNewContent();

		private static MarkNewContent bestiary = new MarkNewContent();

		private static MarkNewContent combatantClass = new MarkNewContent();

		private static MarkNewContent craftingRecipe = new MarkNewContent();

		private static MarkNewContent logs = new MarkNewContent();

		private static MarkNewContent quests = new MarkNewContent();

		private static MarkNewContent researchTree = new MarkNewContent();

		private static MarkNewContent shop = new MarkNewContent();

		/*
		============================================================================
		Kinds of content
		============================================================================
		*/
		/// <summary>
		/// Gets the settings of items (and currencies, combatants in inventories).
		/// </summary>
		public static MarkNewContent Item
		{
			get { return MarkNewContent.item; }
		}

		/// <summary>
		/// Gets the settings of equipment.
		/// </summary>
		public static MarkNewContent Equipment
		{
			get { return MarkNewContent.equipment; }
		}

		/// <summary>
		/// Gets the settings of abilities.
		/// </summary>
		public static MarkNewContent Ability
		{
			get { return MarkNewContent.ability; }
		}

		/// <summary>
		/// Gets the settings of AI behaviours.
		/// </summary>
		public static MarkNewContent AIBehaviour
		{
			get { return MarkNewContent.aiBehaviour; }
		}

		/// <summary>
		/// Gets the settings of AI rulesets.
		/// </summary>
		public static MarkNewContent AIRuleset
		{
			get { return MarkNewContent.aiRuleset; }
		}

		/// <summary>
		/// Gets the settings of bestiary entries.
		/// </summary>
		public static MarkNewContent Bestiary
		{
			get { return MarkNewContent.bestiary; }
		}

		/// <summary>
		/// Gets the settings of classes.
		/// </summary>
		public static MarkNewContent Class
		{
			get { return MarkNewContent.combatantClass; }
		}

		/// <summary>
		/// Gets the settings of crafting recipes.
		/// </summary>
		public static MarkNewContent CraftingRecipe
		{
			get { return MarkNewContent.craftingRecipe; }
		}

		/// <summary>
		/// Gets the settings of logs.
		/// </summary>
		public static MarkNewContent Logs
		{
			get { return MarkNewContent.logs; }
		}

		/// <summary>
		/// Gets the settings of quests.
		/// </summary>
		public static MarkNewContent Quests
		{
			get { return MarkNewContent.quests; }
		}

		/// <summary>
		/// Gets the settings of research trees and their research items.
		/// </summary>
		public static MarkNewContent ResearchTree
		{
			get { return MarkNewContent.researchTree; }
		}

		/// <summary>
		/// Gets the settings of shop content.
		/// </summary>
		public static MarkNewContent Shop
		{
			get { return MarkNewContent.shop; }
		}

		/// <summary>
		/// Gets the settings matching a shortcut's kind of content.
		/// </summary>
		/// <param name="shortcut">The shortcut.</param>
		/// <returns>The settings, or <c>null</c> if the shortcut isn't marked as new content.</returns>
		public static MarkNewContent GetForShortcut(IShortcut shortcut)
		{
			if(shortcut is EquipShortcut)
			{
				return MarkNewContent.equipment;
			}
			else if(shortcut is ItemShortcut ||
				shortcut is CurrencyShortcut ||
				shortcut is CombatantShortcut)
			{
				return MarkNewContent.item;
			}
			else if(shortcut is AbilityShortcut)
			{
				return MarkNewContent.ability;
			}
			else if(shortcut is AIBehaviourShortcut)
			{
				return MarkNewContent.aiBehaviour;
			}
			else if(shortcut is AIRulesetShortcut)
			{
				return MarkNewContent.aiRuleset;
			}
			else if(shortcut is ClassShortcut)
			{
				return MarkNewContent.combatantClass;
			}
			else if(shortcut is CraftingRecipeShortcut)
			{
				return MarkNewContent.craftingRecipe;
			}
			else if(shortcut is ShopWrapperShortcut)
			{
				return MarkNewContent.shop;
			}
			return null;
		}


		/*
		============================================================================
		Mark functions
		============================================================================
		*/
		/// <summary>
		/// Gets if the mark is removed when the content is viewed.
		/// </summary>
		public bool IsUnmarkView
		{
			get { return this.unmarkView; }
		}

		/// <summary>
		/// Marks content as new when it is added the first time.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <returns><c>true</c> if the content was marked.</returns>
		public bool MarkFirstAdd(IMarkNewContent content)
		{
			return this.firstAdd && MarkNewContent.Mark(content);
		}

		/// <summary>
		/// Marks content as new when it is added again.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <returns><c>true</c> if the content was marked.</returns>
		public bool MarkEachAdd(IMarkNewContent content)
		{
			return this.eachAdd && MarkNewContent.Mark(content);
		}

		/// <summary>
		/// Marks content as new when it changed.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <returns><c>true</c> if the content was marked.</returns>
		public bool MarkEachChange(IMarkNewContent content)
		{
			return this.eachChange && MarkNewContent.Mark(content);
		}

		/// <summary>
		/// Removes the new content mark when the content is viewed.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="value">The viewing origin.</param>
		/// <returns><c>true</c> if a mark was removed.</returns>
		public bool UnmarkView(IMarkNewContent content, object value = null)
		{
			return this.unmarkView && MarkNewContent.Unmark(content, value);
		}

		/// <summary>
		/// Removes the new content mark when the content is selected.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="value">The selection origin.</param>
		/// <returns><c>true</c> if a mark was removed.</returns>
		public bool UnmarkSelection(IMarkNewContent content, object value = null)
		{
			return this.unmarkSelection && MarkNewContent.Unmark(content, value);
		}

		private static bool Mark(IMarkNewContent content)
		{
			if(content != null && !content.IsNewContent)
			{
				content.IsNewContent = true;
				return true;
			}
			return false;
		}

		private static bool Unmark(IMarkNewContent content, object value)
		{
			if(content != null && content.IsNewContent)
			{
				content.IsNewContent = false;
				content.UnmarkNewContent(value);
				return true;
			}
			return false;
		}
	}
}
