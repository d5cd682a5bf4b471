/*
 * Builds the HUD text for an item shortcut and keeps it current. GetContent gets the item shortcut
 * and a combatant from the data call, then fills each group of text codes in the current-language
 * text: content, quantities, space, slot, use count and costs, user and target changes, reuse
 * time, prices and variables. Register subscribes the notify callback to the events behind the
 * codes the text contains, and Unregister repeats the same checks to remove it. When the user is
 * not a combatant, the active group's leader supplies inventory, costs and reuse values.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// HUD status text type for items. GetContent returns null for any data call whose user yields
	/// no item shortcut.
	/// </summary>
	[EditorSettingInfo("Item", "Displays information of an item.")]
	public class ItemHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// When true, GetContent applies the item's icons to the text through UseContentIcons.
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the item.")]
		public bool useContentIcon = true;
		
		/// <summary>
		/// Chooses where variable text codes get their values: the item's own variables when true,
		/// the configured variable origin when false. It also hides the variable origin setting and
		/// skips the base registration.
		/// </summary>
		[EditorHelp("Use Content Variables", 
			"Use variables attached to the item for variable text codes.", "")]
		[EditorSeparator]
		public bool useContentVariables = false;
		
		/// <summary>
		/// Starts as empty language data. GetContent replaces the codes listed in the label, and
		/// Register uses the same codes to decide which events to watch.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorLabel("Item:\n<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<quantity> = quantity, <quantityinventory> = quantity in inventory, <quantitymax> = max allowed quantity\n" +
			"<space> = inventory space for 1, <spacefull> = inventory space for item's quantity\n" +
			"Costs/Reuse:\n" +
			"<usecosts> = use costs\n" +
			"<usecount> = use count, <usecountmax> = maximum use count\n" +
			"<reuse> = reuse time/turns, <reuse1> = with 1 decimal (0.0), <reuse2> = with 2 decimal (0.00), <reuseF> = time formatting\n" +
			"<reusemax> = max reuse time/turns, <reusemax1> = with 1 decimal (0.0), <reusemax2> = with 2 decimal (0.00), <reusemaxF> = time formatting\n" +
			"User/Target Changes:\n" +
			"<userchanges> = status changes for the user (including use costs)\n" +
			"<targetchanges> = status changes for the target (using dummy target combatant)" +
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
				// The variable origin is only read when content variables are off, so the setting
				// is shown only in that case.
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
				// Returns the raw template for the current language, with its codes not yet
				// replaced.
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
			// get item shortcut (user might not be a shortcut)
			ItemShortcut itemShortcut = ItemShortcut.GetItemShortcut(call.User);
			// A user that gives no item shortcut produces no content.
			if(itemShortcut != null)
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				// Falls back to the active group's leader, so the inventory, limit, cost and reuse
				// lookups below still have a combatant.
				if(combatant == null)
				{
					combatant = ORK.Game.ActiveGroup.Leader;
				}
				
				UIText r = this.text.Current;
				
				// replace item content
				r.ReplaceContent(itemShortcut);
				
				// use icons
				if(this.useContentIcon)
				{
					r.UseContentIcons(itemShortcut);
				}
				
				// quantities
				r.Replace("<quantity>", itemShortcut.QuantityFormatted);
				// The inventory count is looked up only when the code is present.
				if(r.Contains("<quantityinventory>"))
				{
					r.Replace("<quantityinventory>", itemShortcut.FormatQuantity(
						combatant.Inventory.Items.GetCount(itemShortcut.Setting)));
				}
				if(r.Contains("<quantitymax>"))
				{
					// A negative limit is shown as 0. For example, a limit of -1 becomes
					// FormatQuantity(0).
					int inventoryLimit = itemShortcut.Setting.InventoryQuantityLimit.GetQuantityLimit(combatant);
					r.Replace("<quantitymax>", itemShortcut.FormatQuantity(inventoryLimit >= 0 ? inventoryLimit : 0));
				}
				
				// space
				if(r.Contains("<space"))
				{
					// The "<space" prefix check covers both codes. <space> uses the space for one
					// unit, and <spacefull> the space for the current quantity, so a quantity of 5
					// calls GetOccupiedSpace(5).
					r.Replace("<space>", ORK.TextDisplaySettings.numberFormatting.floatNumberFormat.FormatFloat(
						itemShortcut.GetOccupiedSpace(1)));
					r.Replace("<spacefull>", ORK.TextDisplaySettings.numberFormatting.floatNumberFormat.FormatFloat(
						itemShortcut.GetOccupiedSpace(itemShortcut.Quantity)));
				}
				
				// slot information
				DragShortcutWrapper wrapper = call.User as DragShortcutWrapper;
				// Slot codes use the slot origin when the user is a DragShortcutWrapper, otherwise
				// null.
				ORK.ShortcutSettings.ReplaceSlotContent(r, wrapper != null ? wrapper.SlotOrigin : null);
				
				// use costs & use count
				if(r.Contains("<use"))
				{
					// Without a use count, both count codes become empty text, but use costs are
					// filled in either branch.
					if(itemShortcut.HasUseCount)
					{
						r.Replace("<usecountmax>", 
							ORK.TextDisplaySettings.numberFormatting.FormatInt(
							itemShortcut.MaxUseCount));
						r.Replace("<usecount>", 
							ORK.TextDisplaySettings.numberFormatting.FormatInt(
							itemShortcut.UseCount));
						r.Replace("<usecosts>", itemShortcut.GetUseCostText(combatant));
					}
					else
					{
						r.Replace("<usecountmax>", "");
						r.Replace("<usecount>", "");
						r.Replace("<usecosts>", itemShortcut.GetUseCostText(combatant));
					}
				}
				
				// changes
				if(r.Contains("<userchanges>"))
				{
					r.Replace("<userchanges>", ORK.TextDisplaySettings.GetUserChanges(
						itemShortcut, combatant, false));
				}
				if(r.Contains("<targetchanges>"))
				{
					r.Replace("<targetchanges>", ORK.TextDisplaySettings.GetTargetChanges(
						itemShortcut, combatant, false));
				}
				
				// reuse time
				if(r.Contains("<reuse"))
				{
					// The reuse setting chooses the format. Time reuse gets decimal and
					// time-formatted values, turn reuse gets whole numbers only, and anything
					// else, including a null setting, takes text from GetReuseTimeText.
					ReuseTime reuseTimeSetting = itemShortcut.GetReuseTimeSetting(combatant);
					if(reuseTimeSetting != null && reuseTimeSetting.reuse.type == ReuseType.Time)
					{
						float rtime = itemShortcut.GetReuseTime(combatant);
						float rmax = itemShortcut.GetMaxReuseTime(combatant);
						// A negative maximum is shown as 0.
						if(rmax < 0f)
						{
							rmax = 0f;
						}
						// The time-formatted values are computed only when some code ending in
						// "F>" appears in the text.
						if(r.Contains("F>"))
						{
							r.Replace("<reusemaxF>", itemShortcut.GetReuseTimeFormatted(rmax));
							r.Replace("<reuseF>", itemShortcut.GetReuseTimeFormatted(rtime));
						}
						// Standard .NET custom formats that round: a maximum of 2.456 shows as
						// "2.46", "2.5" and "2".
						r.Replace("<reusemax2>", rmax.ToString("0.00"));
						r.Replace("<reusemax1>", rmax.ToString("0.0"));
						r.Replace("<reusemax>", rmax.ToString("0"));
						r.Replace("<reuse2>", rtime.ToString("0.00"));
						r.Replace("<reuse1>", rtime.ToString("0.0"));
						r.Replace("<reuse>", rtime.ToString("0"));
					}
					else if(reuseTimeSetting != null && reuseTimeSetting.reuse.type == ReuseType.Turn)
					{
						float rtime = itemShortcut.GetReuseTime(combatant);
						float rmax = itemShortcut.GetMaxReuseTime(combatant);
						if(rmax < 0f)
						{
							rmax = 0f;
						}
						// Turns always use the "0" format, so every variant shows a whole number.
						// For example, 2.7 turns shows as "3" for <reuse>, <reuse1>, <reuse2> and
						// <reuseF>.
						r.Replace("<reusemaxF>", rmax.ToString("0"));
						r.Replace("<reusemax2>", rmax.ToString("0"));
						r.Replace("<reusemax1>", rmax.ToString("0"));
						r.Replace("<reusemax>", rmax.ToString("0"));
						r.Replace("<reuseF>", rtime.ToString("0"));
						r.Replace("<reuse2>", rtime.ToString("0"));
						r.Replace("<reuse1>", rtime.ToString("0"));
						r.Replace("<reuse>", rtime.ToString("0"));
					}
					else
					{
						// With no time or turn setting, the maximum codes become empty. The
						// current codes take GetReuseTimeText with -1, 2, 1 and 0 as the second
						// argument.
						r.Replace("<reusemaxF>", "");
						r.Replace("<reusemax2>", "");
						r.Replace("<reusemax1>", "");
						r.Replace("<reusemax>", "");
						r.Replace("<reuseF>", itemShortcut.GetReuseTimeText(combatant, -1));
						r.Replace("<reuse2>", itemShortcut.GetReuseTimeText(combatant, 2));
						r.Replace("<reuse1>", itemShortcut.GetReuseTimeText(combatant, 1));
						r.Replace("<reuse>", itemShortcut.GetReuseTimeText(combatant, 0));
					}
				}
				
				// price
				if(r.Contains("<buy") || r.Contains("<sell"))
				{
					// Price codes are filled using the shortcut from ToShortcut on the call's
					// user, together with the resolved combatant.
					ShortcutHelper.ReplacePriceTextCodes(r, ORKComponentHelper.ToShortcut(call.User), combatant);
				}
				
				// variables
				if(this.useContentVariables)
				{
					// If the item has no variables, null is passed and no item variables fill the
					// codes.
					r.ReplaceSpecials(itemShortcut.HasVariables ? itemShortcut.Variables : null);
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
			// With content variables on, the base registration is skipped because variable codes
			// come from the item's variables, which are subscribed below.
			if(!this.useContentVariables)
			{
				base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			}
			
			ItemShortcut itemShortcut = ItemShortcut.GetItemShortcut(call.User);
			if(itemShortcut != null)
			{
				// Resolves the combatant the same way GetContent does, so the events watched match
				// the values shown.
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if(combatant == null)
				{
					combatant = ORK.Game.ActiveGroup.Leader;
				}
				
				// The "<usecount" prefix covers both <usecount> and <usecountmax>.
				if(this.text.Current.text.Contains("<usecount"))
				{
					itemShortcut.UseCountChanged += notify;
				}
				if(this.text.Current.text.Contains("<reuse"))
				{
					// Reuse values come from the combatant, so its reuse-time event triggers the
					// refresh.
					combatant.Events.ReuseTimeChanged += notify;
				}
				// Quantity and space codes depend on the item's quantity, so its quantity change
				// event is watched.
				if(this.text.Current.text.Contains("<quantity>") || this.text.Current.text.Contains("<space"))
				{
					itemShortcut.SimpleQuantityChanged += notify;
				}
				if(this.text.Current.text.Contains("<quantityinventory>"))
				{
					// <quantityinventory> counts the combatant's inventory, so any inventory
					// change refreshes it.
					combatant.Inventory.Changed += notify;
				}
				
				// variables
				if(this.useContentVariables)
				{
					itemShortcut.Variables.Changed += notify;
					
					// The pooled list is fetched only on first need. Adding the item's variable
					// handler lets the caller later unregister notify from it.
					if(unregisterHandlers == null)
					{
						unregisterHandlers = Maki.Pooling.VariableHandlerLists.Get();
					}
					unregisterHandlers.Add(itemShortcut.Variables);
				}

				// tooltip combatant
				if(this.text.Current.text.Contains("<targetchanges>")
					&& ORK.TextDisplaySettings.targetChangeUseTooltipCombatant)
				{
					// Only when the setting to use the tooltip combatant is on is the tooltip
					// change event watched for target change codes.
					VeldaRia.Makinom.Maki.UI.Tooltip.TooltipChanged += notify;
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
			// Checks the same codes and setting as Register, so the same subscriptions are
			// removed.
			base.Unregister(call, notify, ref unregisterHandlers);
			
			ItemShortcut itemShortcut = ItemShortcut.GetItemShortcut(call.User);
			if(itemShortcut != null)
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if(combatant == null)
				{
					combatant = ORK.Game.ActiveGroup.Leader;
				}
				
				if(this.text.Current.text.Contains("<usecount"))
				{
					itemShortcut.UseCountChanged -= notify;
				}
				if(this.text.Current.text.Contains("<reuse"))
				{
					combatant.Events.ReuseTimeChanged -= notify;
				}
				if(this.text.Current.text.Contains("<quantity>") || this.text.Current.text.Contains("<space"))
				{
					itemShortcut.SimpleQuantityChanged -= notify;
				}
				if(this.text.Current.text.Contains("<quantityinventory>"))
				{
					combatant.Inventory.Changed -= notify;
				}
				if(this.text.Current.text.Contains("<targetchanges>")
					&& ORK.TextDisplaySettings.targetChangeUseTooltipCombatant)
				{
					VeldaRia.Makinom.Maki.UI.Tooltip.TooltipChanged -= notify;
				}
			}
		}
	}
}
