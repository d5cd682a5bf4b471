/*
 * Turns loosely typed values from UI, selection and scene code into ORK types: combatants,
 * shortcuts, class shortcuts, status values, status bonuses, variable handlers, portraits and text
 * codes. Each converter tests the value against a fixed sequence of known types and returns the
 * first match. Wrapper types such as drag wrappers, shop wrappers, preview selections, input
 * content and navigation points are unwrapped by calling the same converter again on their inner
 * value. Several converters fall back on GetCombatant, which maps a scene GameObject to its
 * combatant through a CombatantComponent or through an occupied battle grid cell. Any value that
 * matches nothing yields null, and no method throws on a null argument.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Components;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// ORK component helper.
	/// </summary>
	public static class ORKComponentHelper
	{
		/// <summary>
		/// Converts to game object.
		/// </summary>
		/// <returns>The game object.</returns>
		/// <param name="value">Value.</param>
		public static GameObject ToGameObject(this object value)
		{
			// Only a Combatant is recognised here, so every other input, null included, gives
			// null.
			if (value is Combatant)
			{
				return ((Combatant)value).GameObject;
			}
			return null;
		}

		/// <summary>
		/// Converts to variable handler.
		/// </summary>
		/// <returns>The variable handler.</returns>
		/// <param name="value">Value.</param>
		public static VariableHandler ToVariableHandler(object value)
		{
			if (value is Combatant)
			{
				return ((Combatant)value).Variables;
			}
			else if (value is DragShortcutWrapper)
			{
				// The wrapped shortcut gives variables only if it implements IVariableSource; any
				// other shortcut falls through to null.
				IVariableSource source = ((DragShortcutWrapper)value).Shortcut as IVariableSource;
				if (source != null)
				{
					return source.Variables;
				}
			}
			return null;
		}

		/// <summary>
		/// Converts to combatant.
		/// </summary>
		/// <returns>The combatant.</returns>
		/// <param name="value">Value.</param>
		public static Combatant ToCombatant(this object value)
		{
			// The order of these checks matters, because the first type that matches decides the
			// result and later branches are never tried.
			if (value is Combatant)
			{
				return (Combatant)value;
			}
			else if (value is DragShortcutWrapper)
			{
				// The wrapped shortcut is tried first. The dragging user is returned only when
				// that shortcut does not resolve to a combatant, so dragging a combatant shortcut
				// gives that combatant, not the user.
				Combatant combatant = ToCombatant(((DragShortcutWrapper)value).Shortcut);
				if (combatant != null)
				{
					return combatant;
				}
				return ((DragShortcutWrapper)value).User;
			}
			else if (value is CombatantShortcut)
			{
				return ((CombatantShortcut)value).Combatant;
			}
			else if (value is ShopWrapperShortcut)
			{
				return ToCombatant(((ShopWrapperShortcut)value).Shortcut);
			}
			else if (value is PreviewSelection)
			{
				return ((PreviewSelection)value).User;
			}
			else if (value is StatusValue)
			{
				return ((StatusValue)value).Owner;
			}
			else if (value is UIInputContent)
			{
				UIInputContent content = (UIInputContent)value;
				// Tooltip is checked before DragContent, and DragContent before SchematicContext.
				// This is a single else-if chain, so a Tooltip that matches a type but yields null
				// ends the search and DragContent is never looked at.
				if (content.Tooltip is Combatant)
				{
					return (Combatant)content.Tooltip;
				}
				else if (content.Tooltip is DragShortcutWrapper)
				{
					// Inside input content a drag wrapper gives its User directly. Unlike the
					// top-level branch, its shortcut is not examined.
					return ((DragShortcutWrapper)content.Tooltip).User;
				}
				else if (content.Tooltip is PreviewSelection)
				{
					return ((PreviewSelection)content.Tooltip).User;
				}
				else if (content.Tooltip is StatusValue)
				{
					return ((StatusValue)content.Tooltip).Owner;
				}
				else if (content.DragContent is Combatant)
				{
					return (Combatant)content.DragContent;
				}
				else if (content.DragContent is DragShortcutWrapper)
				{
					return ((DragShortcutWrapper)content.DragContent).User;
				}
				else if (content.DragContent is PreviewSelection)
				{
					return ((PreviewSelection)content.DragContent).User;
				}
				else if (content.DragContent is StatusValue)
				{
					return ((StatusValue)content.DragContent).Owner;
				}
				else if (content.SchematicContext is Combatant)
				{
					return (Combatant)content.SchematicContext;
				}
			}
			else if (value is GameObject)
			{
				return GetCombatant((GameObject)value);
			}
			else if (value is CombatantComponent)
			{
				return ((CombatantComponent)value).Combatant;
			}
			else if (value is NavigationBarPoint)
			{
				NavigationBarPoint point = (NavigationBarPoint)value;
				// The point's object takes priority over its content, and both are resolved
				// recursively through this same method.
				Combatant combatant = ToCombatant(point.PointObject);
				if (combatant != null)
				{
					return combatant;
				}
				return ToCombatant(point.Content);
			}
			return null;
		}

		/// <summary>
		/// Converts to combatant only.
		/// </summary>
		/// <returns>The combatant only.</returns>
		/// <param name="value">Value.</param>
		public static Combatant ToCombatantOnly(object value)
		{
			// Unlike ToCombatant, this skips the user and owner fallbacks: drag wrappers are
			// resolved only through their shortcut, and preview selections and status values are
			// not recognised. A drag wrapper whose shortcut is not a combatant therefore gives
			// null, not the dragging user.
			if (value is Combatant)
			{
				return (Combatant)value;
			}
			else if (value is CombatantShortcut)
			{
				return ((CombatantShortcut)value).Combatant;
			}
			else if (value is ShopWrapperShortcut)
			{
				return ToCombatantOnly(((ShopWrapperShortcut)value).Shortcut);
			}
			else if (value is DragShortcutWrapper)
			{
				return ToCombatantOnly(((DragShortcutWrapper)value).Shortcut);
			}
			else if (value is UIInputContent)
			{
				UIInputContent content = (UIInputContent)value;
				// Only a Combatant held directly in Tooltip, DragContent or SchematicContext
				// counts; wrappers inside the content are not unwrapped.
				if (content.Tooltip is Combatant)
				{
					return (Combatant)content.Tooltip;
				}
				else if (content.DragContent is Combatant)
				{
					return (Combatant)content.DragContent;
				}
				else if (content.SchematicContext is Combatant)
				{
					return (Combatant)content.SchematicContext;
				}
			}
			else if (value is GameObject)
			{
				return GetCombatant((GameObject)value);
			}
			else if (value is CombatantComponent)
			{
				return ((CombatantComponent)value).Combatant;
			}
			else if (value is NavigationBarPoint)
			{
				NavigationBarPoint point = (NavigationBarPoint)value;
				Combatant combatant = ToCombatantOnly(point.PointObject);
				if (combatant != null)
				{
					return combatant;
				}
				return ToCombatantOnly(point.Content);
			}
			return null;
		}

		/// <summary>
		/// Converts to status value.
		/// </summary>
		/// <returns>The status value.</returns>
		/// <param name="value">Value.</param>
		public static StatusValue ToStatusValue(this object value)
		{
			if (value is StatusValue)
			{
				return (StatusValue)value;
			}
			else
			{
				// For anything that is not already a status value, the experience value of its
				// class shortcut is used, so a class slot or a dragged class yields that class's
				// experience.
				ClassShortcut shortcut = ToClassShortcut(value);
				if (shortcut != null)
				{
					return shortcut.Experience;
				}
			}
			return null;
		}

		/// <summary>
		/// Converts to shortcut.
		/// </summary>
		/// <returns>The shortcut.</returns>
		/// <param name="value">Value.</param>
		public static IShortcut ToShortcut(this object value)
		{
			if (value is IShortcut)
			{
				return (IShortcut)value;
			}
			else if (value is DragShortcutWrapper)
			{
				return ((DragShortcutWrapper)value).Shortcut;
			}
			else if (value is EquipmentSlot)
			{
				return ((EquipmentSlot)value).Equipment;
			}
			else if (value is BaseAction)
			{
				return ((BaseAction)value).Shortcut;
			}
			else if (value is PreviewSelection)
			{
				// The preview content is unwrapped by exactly one ability link before the shortcut
				// test, so a link nested inside another link is not resolved.
				IPreviewable content = ((PreviewSelection)value).Content;
				if (content is AbilityLinkShortcut)
				{
					content = ((AbilityLinkShortcut)content).Shortcut;
				}
				if (content is IShortcut)
				{
					return (IShortcut)content;
				}
			}
			else if (value is ResearchItem)
			{
				// A research item yields the shortcut built by its settings.
				return ((ResearchItem)value).Setting.settings.GetShortcut();
			}
			return null;
		}

		/// <summary>
		/// Converts to inventory shortcut.
		/// </summary>
		/// <returns>The inventory shortcut.</returns>
		/// <param name="value">Value.</param>
		public static IInventoryShortcut ToInventoryShortcut(this object value)
		{
			// This relies on ToShortcut for unwrapping. An upgrade shortcut for equipment is then
			// replaced by the equipment shortcut it wraps, so that upgrades count as inventory
			// entries.
			IShortcut shortcut = ToShortcut(value);
			if (shortcut is IInventoryShortcut)
			{
				return (IInventoryShortcut)shortcut;
			}
			else if (shortcut is UpgradeShortcut<EquipShortcut>)
			{
				return ((UpgradeShortcut<EquipShortcut>)shortcut).Shortcut;
			}
			return null;
		}

		/// <summary>
		/// Converts to class shortcut.
		/// </summary>
		/// <returns>The class shortcut.</returns>
		/// <param name="value">Value.</param>
		public static ClassShortcut ToClassShortcut(this object value)
		{
			if (value is ClassShortcut)
			{
				return (ClassShortcut)value;
			}
			else if (value is ClassSlot)
			{
				return ((ClassSlot)value).Class;
			}
			else if (value is ClassSlotWrapperShortcut)
			{
				return ((ClassSlotWrapperShortcut)value).Class;
			}
			else if (value is DragShortcutWrapper)
			{
				DragShortcutWrapper wrapper = (DragShortcutWrapper)value;
				// Only a class shortcut or a class slot wrapper inside the drag wrapper is
				// recognised; other dragged shortcuts give null.
				if (wrapper.Shortcut is ClassShortcut)
				{
					return (ClassShortcut)wrapper.Shortcut;
				}
				else if (wrapper.Shortcut is ClassSlotWrapperShortcut)
				{
					return ((ClassSlotWrapperShortcut)wrapper.Shortcut).Class;
				}
			}
			else if (value is UIInputContent)
			{
				UIInputContent content = (UIInputContent)value;
				// Tooltip, DragContent and SchematicContext are tried in that order, each resolved
				// recursively, and the first non-null class shortcut wins.
				ClassShortcut shortcut = ToClassShortcut(content.Tooltip);
				if (shortcut != null)
				{
					return shortcut;
				}
				shortcut = ToClassShortcut(content.DragContent);
				if (shortcut != null)
				{
					return shortcut;
				}
				return ToClassShortcut(content.SchematicContext);
			}
			else if (value is PreviewSelection)
			{
				return ToClassShortcut(((PreviewSelection)value).Content);
			}
			return null;
		}

		/// <summary>
		/// Converts to class slot wrapper shortcut.
		/// </summary>
		/// <returns>The class slot wrapper shortcut.</returns>
		/// <param name="value">Value.</param>
		public static ClassSlotWrapperShortcut ToClassSlotWrapperShortcut(object value)
		{
			if (value is ClassSlotWrapperShortcut)
			{
				return (ClassSlotWrapperShortcut)value;
			}
			else if (value is DragShortcutWrapper)
			{
				DragShortcutWrapper wrapper = (DragShortcutWrapper)value;
				if (wrapper.Shortcut is ClassSlotWrapperShortcut)
				{
					return (ClassSlotWrapperShortcut)wrapper.Shortcut;
				}
			}
			else if (value is UIInputContent)
			{
				UIInputContent content = (UIInputContent)value;
				// This uses the same Tooltip, DragContent, SchematicContext fallback order as
				// ToClassShortcut.
				ClassSlotWrapperShortcut shortcut = ToClassSlotWrapperShortcut(content.Tooltip);
				if (shortcut != null)
				{
					return shortcut;
				}
				shortcut = ToClassSlotWrapperShortcut(content.DragContent);
				if (shortcut != null)
				{
					return shortcut;
				}
				return ToClassSlotWrapperShortcut(content.SchematicContext);
			}
			else if (value is PreviewSelection)
			{
				return ToClassSlotWrapperShortcut(((PreviewSelection)value).Content);
			}
			return null;
		}

		/// <summary>
		/// Gets the status bonus.
		/// </summary>
		/// <returns>The status bonus.</returns>
		/// <param name="value">Value.</param>
		public static StatusPreviewInformation GetStatusBonus(this object value)
		{
			IStatusBonus bonus = ToStatusBonus(value);
			// Null is returned when the value has no status bonus source, so callers only need to
			// check the result.
			return bonus != null ? bonus.GetStatusBonus() : null;
		}

		/// <summary>
		/// Converts to status bonus.
		/// </summary>
		/// <returns>The status bonus.</returns>
		/// <param name="value">Value.</param>
		public static IStatusBonus ToStatusBonus(object value)
		{
			// Anything that already implements IStatusBonus is returned unchanged, before any
			// unwrapping is tried.
			if (value is IStatusBonus)
			{
				return (IStatusBonus)value;
			}
			else if (value is DragShortcutWrapper)
			{
				return ToStatusBonus(((DragShortcutWrapper)value).Shortcut);
			}
			else if (value is ShopWrapperShortcut)
			{
				return ToStatusBonus(((ShopWrapperShortcut)value).Shortcut);
			}
			else if (value is EquipmentSlot)
			{
				// Equipment slots and class slots provide the bonus of whatever is equipped or
				// assigned in them.
				return ((EquipmentSlot)value).Equipment;
			}
			else if (value is ClassSlot)
			{
				return ((ClassSlot)value).Class;
			}
			else if (value is ClassSlotWrapperShortcut)
			{
				return ((ClassSlotWrapperShortcut)value).Class;
			}
			else if (value is AbilityLinkShortcut)
			{
				return ((AbilityLinkShortcut)value).Shortcut;
			}
			else if (value is ShopAbilityShortcut)
			{
				return ((ShopAbilityShortcut)value).Shortcut;
			}
			else if (value is Combatant)
			{
				return (Combatant)value;
			}
			else if (value is CombatantComponent)
			{
				return ((CombatantComponent)value).Combatant;
			}
			else if (value is UIInputContent)
			{
				UIInputContent content = (UIInputContent)value;
				// Tooltip content takes priority over drag content, and drag content over the
				// schematic context.
				IStatusBonus bonus = ToStatusBonus(content.Tooltip);
				if (bonus != null)
				{
					return bonus;
				}
				bonus = ToStatusBonus(content.DragContent);
				if (bonus != null)
				{
					return bonus;
				}
				return ToStatusBonus(content.SchematicContext);
			}
			else if (value is PreviewSelection)
			{
				return ToStatusBonus(((PreviewSelection)value).Content);
			}
			return null;
		}

		/// <summary>
		/// Gets the movement component.
		/// </summary>
		/// <returns>The movement component.</returns>
		/// <param name="value">Value.</param>
		public static IMovementComponent GetMovementComponent(object value)
		{
			if (value is Combatant)
			{
				return ((Combatant)value).Object.MovementComponent;
			}
			else if (value is GameObject)
			{
				// A GameObject gives a movement component only if it resolves to a combatant
				// through GetCombatant, which includes the occupant of a grid cell.
				Combatant combatant = GetCombatant((GameObject)value);
				if (combatant != null)
				{
					return combatant.Object.MovementComponent;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the combatant.
		/// </summary>
		/// <returns>The get.</returns>
		/// <param name="gameObject">Game object.</param>
		public static Combatant GetCombatant(this GameObject gameObject)
		{
			if (gameObject != null)
			{
				// The search runs in this order: the object itself, then its children, then its
				// parents. The first CombatantComponent found is used even if it holds no
				// combatant.
				CombatantComponent component = gameObject.GetComponent<CombatantComponent>();
				if (component == null)
				{
					component = gameObject.GetComponentInChildren<CombatantComponent>();
					if (component == null)
					{
						component = gameObject.GetComponentInParent<CombatantComponent>();
					}
				}
				if (component != null)
				{
					return component.Combatant;
				}
				// When no CombatantComponent exists anywhere in that hierarchy, a battle grid cell
				// object stands for its main occupant, so clicking a cell selects the combatant
				// standing on it.
				BattleGridCellComponent cell = gameObject.GetComponent<BattleGridCellComponent>();
				if (cell != null && cell.HasOccupant)
				{
					return cell.MainOccupant;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the combatants.
		/// </summary>
		/// <returns>The get.</returns>
		/// <param name="gameObjects">Game objects.</param>
		public static List<Combatant> GetCombatants(this List<GameObject> gameObjects)
		{
			// The returned list is never null, and null entries in the input are skipped. The list
			// is not deduplicated, so two child objects of the same combatant add that combatant
			// twice.
			List<Combatant> combatants = new List<Combatant>();
			if (gameObjects != null)
			{
				for (int i = 0; i < gameObjects.Count; i++)
				{
					if (gameObjects[i] != null)
					{
						CombatantComponent component = gameObjects[i].GetComponentInChildren<CombatantComponent>();
						if (component == null)
						{
							// If nothing is found under the object, the whole hierarchy under its
							// root is searched, so a hit on one part of a model still finds a
							// component placed on a sibling branch.
							component = gameObjects[i].transform.root.GetComponentInChildren<CombatantComponent>();
						}
						if (component != null)
						{
							combatants.Add(component.Combatant);
							// A combatant component takes precedence, so the grid cell check runs
							// only for objects that have none.
							continue;
						}
						BattleGridCellComponent cell = gameObjects[i].GetComponent<BattleGridCellComponent>();
						if (cell != null && !cell.IsEmpty)
						{
							// A non-empty cell adds all its combatants to the list, not just its
							// main occupant.
							cell.GetCombatants(ref combatants, null);
						}
					}
				}
			}
			return combatants;
		}

		/// <summary>
		/// Gets the first combatant.
		/// </summary>
		/// <returns>The get.</returns>
		/// <param name="gameObjects">Game objects.</param>
		public static Combatant GetFirstCombatant(this List<GameObject> gameObjects)
		{
			if (gameObjects != null && gameObjects.Count > 0)
			{
				for (int i = 0; i < gameObjects.Count; i++)
				{
					if (gameObjects[i] != null)
					{
						CombatantComponent component = gameObjects[i].GetComponentInChildren<CombatantComponent>();
						if (component == null)
						{
							component = gameObjects[i].transform.root.GetComponentInChildren<CombatantComponent>();
						}
						// A component with no combatant does not stop the search; the grid cell
						// check on the same object runs next.
						if (component != null && component.Combatant != null)
						{
							return component.Combatant;
						}
						BattleGridCellComponent cell = gameObjects[i].GetComponent<BattleGridCellComponent>();
						if (cell != null && cell.HasOccupant)
						{
							// The first object in list order that resolves to a combatant or an
							// occupied cell ends the search.
							return cell.MainOccupant;
						}
					}
				}	
			}
			return null;
		}

		/// <summary>
		/// Gets the portrait.
		/// </summary>
		/// <param name="portraitType">Portrait type.</param>
		/// <param name="value">Value.</param>
		public static IPortrait GetPortrait(PortraitTypeAsset portraitType, object value)
		{
			if (value != null)
			{
				// A Combatant supplies its own portrait. Any other value is mapped to a GameObject
				// first, and only that object itself is searched for a CombatantComponent, without
				// children or parents.
				if (value is Combatant)
				{
					return ((Combatant)value).GetPortrait(portraitType);
				}
				GameObject gameObject = ComponentHelper.ToGameObject(value);
				if (gameObject != null)
				{
					CombatantComponent component = ComponentHelper.Get<CombatantComponent>(gameObject, ComponentScopeSingle.Self);
					if (component != null && component.Combatant != null)
					{
						return component.Combatant.GetPortrait(portraitType);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the text codes.
		/// </summary>
		/// <returns>The get.</returns>
		/// <param name="gameObject">Game object.</param>
		/// <param name="scope">Scope.</param>
		public static ICustomTextCodes GetTextCodes(GameObject gameObject, ComponentScopeSingle scope)
		{
			if (gameObject != null)
			{
				// The first non-null component found within the scope supplies the text codes
				// through its combatant.
				CombatantComponent[] components = ComponentHelper.GetAll<CombatantComponent>(gameObject, scope);
				if (components != null)
				{
					for (int i = 0; i < components.Length; i++)
					{
						if (components[i] != null)
						{
							return components[i].Combatant;
						}
					}
				}
				else
				{
					// The grid cell is consulted only when GetAll returns null. An empty or
					// all-null array skips this step and ends in null.
					BattleGridCellComponent cell = ComponentHelper.Get<BattleGridCellComponent>(gameObject, scope);
					if (cell != null && cell.HasOccupant)
					{
						return cell.MainOccupant;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the component that tells the scene object of a game object: its combatant's
		/// component, or else its item collector.
		/// </summary>
		/// <returns>The component, or null.</returns>
		/// <param name="gameObject">Game object.</param>
		/// <param name="scope">Scope.</param>
		public static Component GetSceneObjectComponent(GameObject gameObject, ComponentScopeSingle scope)
		{
			if (gameObject != null)
			{
				CombatantComponent component = ComponentHelper.Get<CombatantComponent>(gameObject, scope);
				// A combatant component that holds no combatant is passed over in favour of an
				// item collector within the same scope.
				if (component != null && component.Combatant != null)
				{
					return component;
				}
				return ComponentHelper.Get<ItemCollector>(gameObject, scope);
			}
			return null;
		}

		/// <summary>
		/// Gets the content of a game object: its combatant, or else the item of its item collector.
		/// </summary>
		/// <returns>The content, or null.</returns>
		/// <param name="gameObject">Game object.</param>
		/// <param name="scope">Scope.</param>
		public static IContent GetContent(GameObject gameObject, ComponentScopeSingle scope)
		{
			// Resolving through GetSceneObjectComponent gives combatants priority over item
			// collectors on the same object.
			Component component = ORKComponentHelper.GetSceneObjectComponent(gameObject, scope);
			if (component is CombatantComponent)
			{
				return ((CombatantComponent)component).Combatant;
			}
			else if (component is ItemCollector)
			{
				// The collector's item is returned only if it implements IContent; any other item
				// gives null.
				return ((ItemCollector)component).Item as IContent;
			}
			return null;
		}
	}
}
