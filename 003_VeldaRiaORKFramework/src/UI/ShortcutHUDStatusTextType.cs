/*
 * Builds HUD text for any shortcut, such as items, equipment, currencies or abilities, and keeps
 * it current. GetContent gets the shortcut and a combatant from the data call and fills content,
 * quantity, default info, slot, price and variable codes in the current-language text. Register
 * subscribes the notify callback to level changes for ability and equipment shortcuts, and to
 * quantity and inventory events for inventory shortcuts. Unregister mirrors these subscriptions,
 * except for variable handlers, which go into the pooled unregister list.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// HUD status text type for shortcuts. GetContent returns null for any data call whose user
	/// yields no shortcut.
	/// </summary>
	[EditorSettingInfo("Shortcut", "Displays information of a shortcut (e.g. ability, item, AI behaviour, etc.).")]
	public class ShortcutHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// When true, GetContent applies the shortcut's icons to the text.
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the shortcut.")]
		public bool useContentIcon = true;

		/// <summary>
		/// When true, variable codes use the shortcut's variables if it is an IVariableSource. This
		/// also hides the variable origin setting and skips the base registration.
		/// </summary>
		[EditorHelp("Use Content Variables", 
			"Use variables attached to the shortcut for variable text codes (only for items, equipment and abilities).", "")]
		[EditorSeparator]
		public bool useContentVariables = false;

		/// <summary>
		/// Starts as empty language data. These codes are replaced in GetContent and decide which
		/// events Register watches.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorLabel("Shortcut:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity, <quantityinventory> = quantity in inventory, <quantitymax> = max allowed quantity\n" +
			"<info> = default info, e.g. quantity, use costs, level, etc.\n" +
			"Buy/Sell Price:\n" +
			"<buyprice> = buy price (x1), <buypricetotal> = total buy price (x quantity)\n" +
			"<sellprice> = sell price (x1), <sellpricetotal> = total sell price (x quantity)\n" +
			"Shortcut Slot (replaced by empty text if not a shortcut slot):\n" +
			"<slotname> = slot name, <slotshortname> = slot short name, <slotdescription> = slot description, <sloticon> = slot icon, <slotcustomcontent=KEY> = slot custom content 'KEY'\n" +
			"<slotindex> = slot index")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();
		
		
		/// <summary>
		/// Gets a value indicating whether to show the variable origin setting.
		/// </summary>
		/// <value><c>true</c> if the variable origin setting is to be shown; otherwise, <c>false</c>.</value>
		public override bool ShowVariableOrigin
		{
			get
			{
				// The variable origin is only read when content variables are off.
				return !this.useContentVariables;
			}
		}

		/// <summary>
		/// Gets the displayed text.
		/// </summary>
		/// <value>The text.</value>
		protected override string Text
		{
			get
			{
				// Returns the unreplaced template for the current language.
				return this.text.Current.text;
			}
		}
		
		
		/// <summary>
		/// Gets the text content for the selected data call and language of this type.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <returns>The content.</returns>
		public override UIText GetContent(DataCall call)
		{
			IShortcut shortcut = ORKComponentHelper.ToShortcut(call.User);
			if(shortcut != null)
			{
				// Falls back to the active group's leader, so inventory, limit, info and price
				// lookups still have a combatant.
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if(combatant == null)
				{
					combatant = ORK.Game.ActiveGroup.Leader;
				}
				
				UIText r = this.text.Current;

				// replace item content
				r.ReplaceContent(shortcut);
				
				// use icons
				if(this.useContentIcon)
				{
					r.UseContentIcons(shortcut);
				}

				// quantities
				r.Replace("<quantity>", shortcut.QuantityFormatted);
				if(r.Contains("<quantityinventory>"))
				{
					r.Replace("<quantityinventory>", shortcut.FormatQuantity(
						combatant.Inventory.GetCount(shortcut)));
				}
				if(r.Contains("<quantitymax>"))
				{
					// The maximum quantity depends on the shortcut type. Equipment and items use
					// their inventory quantity limit, currencies use their own quantity limit, and
					// any other shortcut shows 0. A negative limit is also shown as 0.
					if(shortcut is EquipShortcut)
					{
						EquipShortcut equipShortcut = (EquipShortcut)shortcut;
						
						int inventoryLimit = equipShortcut.Setting.InventoryQuantityLimit.GetQuantityLimit(combatant);
						r.Replace("<quantitymax>", equipShortcut.FormatQuantity(inventoryLimit >= 0 ? inventoryLimit : 0));
					}
					else if(shortcut is ItemShortcut)
					{
						ItemShortcut itemShortcut = (ItemShortcut)shortcut;
						
						int inventoryLimit = itemShortcut.Setting.InventoryQuantityLimit.GetQuantityLimit(combatant);
						r.Replace("<quantitymax>", itemShortcut.FormatQuantity(inventoryLimit >= 0 ? inventoryLimit : 0));
					}
					else if(shortcut is CurrencyShortcut)
					{
						CurrencyShortcut currencyShortcut = (CurrencyShortcut)shortcut;
						
						int currentLimit = currencyShortcut.Setting.quantityLimit.GetQuantityLimit(combatant);
						r.Replace("<quantitymax>", currencyShortcut.FormatQuantity(currentLimit >= 0 ? currentLimit : 0));
					}
					else
					{
						r.Replace("<quantitymax>", shortcut.FormatQuantity(0));
					}
				}
				
				// default content
				r.Replace("<info>", CombatantContentHelper.Get(shortcut, combatant));
				
				// slot information
				DragShortcutWrapper wrapper = call.User as DragShortcutWrapper;
				// Slot codes use the slot origin when the user is a DragShortcutWrapper, otherwise
				// null.
				ORK.ShortcutSettings.ReplaceSlotContent(r, wrapper != null ? wrapper.SlotOrigin : null);
				
				// price
				if(r.Contains("<buy") || r.Contains("<sell"))
				{
					// Price codes are replaced only when a buy or sell code is present.
					ShortcutHelper.ReplacePriceTextCodes(r, shortcut, combatant);
				}
				
				// variables
				if(this.useContentVariables)
				{
					// A shortcut that is not an IVariableSource, or that has no variables, passes
					// null.
					IVariableSource variableSource = shortcut as IVariableSource;
					r.ReplaceSpecials(variableSource != null && variableSource.HasVariables ? 
						variableSource.Variables : null);
				}
				else
				{
					r.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				}
				
				return r;
			}
			return null;
		}
		
		
		/// <summary>
		/// Registers the notify for the selected call.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <param name="notify">Notify.</param>
		/// <param name="unregisterHandlers">Pooled list of variable handlers to unregister. Used for variable text codes.</param>
		/// <param name="isTimeUpdate">Updates each frame on next update?</param>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			// With content variables on, the base registration is skipped because the shortcut's
			// variables are subscribed below instead.
			if(!this.useContentVariables)
			{
				base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			}
			
			IShortcut shortcut = ORKComponentHelper.ToShortcut(call.User);
			if(shortcut != null)
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if(combatant == null)
				{
					combatant = ORK.Game.ActiveGroup.Leader;
				}
			
				// Level changes are watched for every text, whatever codes it contains. For an
				// ability link, the event comes from the linked ability shortcut.
				if(shortcut is AbilityShortcut)
				{
					((AbilityShortcut)shortcut).LevelChanged += notify;
				}
				else if(shortcut is AbilityLinkShortcut)
				{
					((AbilityLinkShortcut)shortcut).Shortcut.LevelChanged += notify;
				}
				else if(shortcut is EquipShortcut)
				{
					((EquipShortcut)shortcut).LevelChanged += notify;
				}
			
				if(shortcut is IInventoryShortcut)
				{
					// <info> is included because the default info can show the quantity.
					if(this.text.Current.text.Contains("<quantity>") || this.text.Current.text.Contains("<info>"))
					{
						((IInventoryShortcut)shortcut).SimpleQuantityChanged += notify;
					}
					if(this.text.Current.text.Contains("<quantityinventory>"))
					{
						// <quantityinventory> counts the combatant's inventory, so any inventory
						// change refreshes it.
						combatant.Inventory.Changed += notify;
					}
				}
			
				if(this.useContentVariables)
				{
					IVariableSource variableSource = shortcut as IVariableSource;
					if(variableSource != null)
					{
						variableSource.Variables.Changed += notify;
					
						// The pooled list is fetched only on first need. The handler is added so
						// the caller can later unregister notify from it.
						if(unregisterHandlers == null)
						{
							unregisterHandlers = Maki.Pooling.VariableHandlerLists.Get();
						}
						unregisterHandlers.Add(variableSource.Variables);
					}
				}
			}
		}
		
		
		/// <summary>
		/// Unregisters the notify for the selected call.
		/// </summary>
		/// <param name="call">Data call.</param>
		/// <param name="notify">Notify.</param>
		/// <param name="unregisterHandlers">Pooled list of variable handlers to unregister. Used for variable text codes.</param>
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			// Uses the same type and code checks as Register, so the matching level, quantity and
			// inventory subscriptions are removed.
			base.Unregister(call, notify, ref unregisterHandlers);
			
			IShortcut shortcut = ORKComponentHelper.ToShortcut(call.User);
			if(shortcut != null)
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if(combatant == null)
				{
					combatant = ORK.Game.ActiveGroup.Leader;
				}
				
				if(shortcut is AbilityShortcut)
				{
					((AbilityShortcut)shortcut).LevelChanged -= notify;
				}
				else if(shortcut is AbilityLinkShortcut)
				{
					((AbilityLinkShortcut)shortcut).Shortcut.LevelChanged -= notify;
				}
				else if(shortcut is EquipShortcut)
				{
					((EquipShortcut)shortcut).LevelChanged -= notify;
				}
			
				if(shortcut is IInventoryShortcut)
				{
					if(this.text.Current.text.Contains("<quantity>") || this.text.Current.text.Contains("<info>"))
					{
						((IInventoryShortcut)shortcut).SimpleQuantityChanged -= notify;
					}
					if(this.text.Current.text.Contains("<quantityinventory>"))
					{
						combatant.Inventory.Changed -= notify;
					}
				}
			}
		}
	}
}
