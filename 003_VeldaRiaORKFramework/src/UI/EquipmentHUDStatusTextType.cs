/*
 * Builds HUD text for equipment reached through two kinds of user. The first is an equipment slot,
 * shown as unavailable, equipped or empty; the second is any other user from which an equipment
 * shortcut can be obtained. GetContent fills content, slot and price codes and hands the
 * equipment-dependent codes to ReplaceEquipment, which empties them when there is no equipment.
 * Register and Unregister take the same branch per user type and pass the equipment and combatant
 * to DoRegister, which attaches notify only to change events whose codes appear in the template.
 * Variable codes come from either the equipment's own variables or the configured variable origin,
 * depending on useContentVariables.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	[EditorSettingInfo(
		"Equipment",
		"Displays an equipment or an equipment slot and it's equipment.")]
	public class EquipmentHUDStatusTextType : BaseHUDStatusTextType
	{
        /// <summary>
        /// Used only in the slot branch of GetContent, where the slot's icons are applied after any
        /// content icon.
        /// </summary>
        [EditorHelp("Use Slot Icon",
			"Use the icons of the equipment slot (if displayed) instead of the equipment's icons.")]
		public bool useSlotIcon = false;
		/// <summary>
		/// The icon source depends on the slot state: the unavailable content, the equipped
		/// equipment or the empty content; in the shortcut branch it is the shortcut itself.
		/// </summary>
		[EditorHelp("Use Content Icon",
			"Use the icon of the equipment.")]
		[EditorCondition("useSlotIcon", false)]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool useContentIcon = true;

		/// <summary>
		/// When true, variable codes are read from the equipment, the base registration is skipped
		/// in Register, and DoRegister follows the equipment's variable changes.
		/// </summary>
		[EditorHelp("Use Content Variables",
			"Use variables attached to the equipment for variable text codes.",
			"")]
		[EditorSeparator]
		public bool useContentVariables = false;

		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("Equipment:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"<level> = equipment level, <levelmax> = maximum level\n" +
			"<quantity> = quantity, <quantityinventory> = quantity in inventory, <quantitymax> = max allowed quantity\n" +
			"<space> = inventory space for 1, <spacefull> = inventory space for equipment's quantity\n" +
			"<bonus> = status bonuses\n" +
			"Level Points:\n" +
			"<levelpoints> = level points, <levelpointsmax> = max level points (next level up), <levelpointsmin> = min level points\n" +
			"<levelpointsmaxsub> = remaining value until maximum level points (i.e. max - current)\n" +
			"<levelpointsminsub> = remaining value until minimum level points (i.e. current - min)\n" +
			"Durability:\n" +
			"<durability> = equipment durability, <durability1> = durability format 0.0, <durability2> = durability format 0.00\n" +
			"<durabilitymax> = max durability, <durabilitymax1> = max durability format 0.0, <durabilitymax2> = max durability format 0.00\n" +
			"Buy/Sell Price:\n" +
			"<buyprice> = buy price (x1), <buypricetotal> = total buy price (x quantity)\n" +
			"<sellprice> = sell price (x1), <sellpricetotal> = total sell price (x quantity)\n" +
			"Equipment Slot (if coming from an equipment slot):\n" +
			"<slotname> = name, <slotshortname> = short name, <slotdescription> = description, <sloticon> = icon, <slotcustomcontent=KEY> = custom content 'KEY'\n" +
			"Shortcut Slot (replaced by empty text if not a shortcut slot):\n" +
			"<slotname> = slot name, <slotshortname> = slot short name, <slotdescription> = slot description, <sloticon> = slot icon, <slotcustomcontent=KEY> = slot custom content 'KEY'\n" +
			"<slotindex> = slot index")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = "<name>";

		/// <summary>
		/// Hides the variable origin setting whenever equipment variables are used instead,
		/// matching the skipped base registration in Register.
		/// </summary>
		public override bool ShowVariableOrigin
		{
			get
			{
				return !this.useContentVariables;
			}
		}

		protected override string Text
		{
			get
			{
				return this.text.Current.text;
			}
		}

		public override UIText GetContent(DataCall call)
		{
			// Slot users are handled first; any other user falls through to the equipment shortcut
			// lookup below.
			var slot = call.User as EquipmentSlot;
			if(slot != null)
			{
				UIText contentText = this.text.Current;
				// There are three exclusive states. An unavailable slot and an empty slot both
				// show their configured placeholder content and pass null equipment, so
				// ReplaceEquipment empties the level, durability, quantity, space and bonus codes.
				if(!slot.Available)
				{//not available
					contentText.ReplaceContent(slot.Settings.unavailableContent);
					this.ReplaceEquipment(contentText, null, slot.Owner);
					if (this.useContentIcon)
					{
						contentText.UseContentIcons(slot.Settings.unavailableContent);
					}
				}
				else if(slot.Equipped == true)
				{//equipped
					// Only an equipped slot feeds real equipment into ReplaceEquipment, with the
					// slot owner as the combatant for inventory and price lookups.
					contentText.ReplaceContent(slot.Equipment);
					this.ReplaceEquipment(contentText, slot.Equipment, slot.Owner);
					if(this.useContentIcon)
					{
						contentText.UseContentIcons(slot.Equipment);
					}
				}
				else
				{//empty
					contentText.ReplaceContent(slot.Settings.emptyContent);
					this.ReplaceEquipment(contentText, null, slot.Owner);
					if (this.useContentIcon)
					{
						contentText.UseContentIcons(slot.Settings.emptyContent);
					}
				}

				//slot
				contentText.Replace("<slotindex>", "");
				// Slot codes always come from the slot's settings regardless of state; <slotindex>
				// is emptied because it applies only to shortcut slots.
				contentText.ReplaceContent(slot.Settings,
					"<slotname>", "<slotshortname>", "<slotdescription>", "<sloticon>",
					"<slotcustomcontent=", "", "", "", "", "");
				if(this.useSlotIcon == true)
				{
					contentText.UseContentIcons(slot.Settings);
				}
				
				//variables
				if (this.useContentVariables == true)
				{
					// The handler is null when the slot is empty or the equipment has no
					// variables.
					contentText.ReplaceSpecials(slot.Equipped && slot.Equipment.HasVariables ? slot.Equipment.Variables : null);
				}
				else
				{
					contentText.ReplaceSpecials(variableOrigin.GetFirstHandler(call));
				}

				return contentText;
			}

			// The shortcut branch serves users that aren't equipment slots; if no equipment
			// shortcut can be found, the method returns null.
			EquipShortcut equip = EquipShortcut.GetEquipShortcut(call.User);
			if(equip != null)
			{
				// Falls back to the active group's leader, so inventory counts, quantity limits
				// and prices still have a combatant.
				Combatant combatant = call.User.ToCombatant();
				if(combatant == null)
				{
					combatant = ORK.Game.ActiveGroup.Leader;
				}

				UIText contentText = this.text.Current;
				contentText.ReplaceContent(equip);

				// Price codes are resolved against the user's own shortcut first; ReplaceEquipment
				// checks again and resolves any price codes still present using equip.
				if(contentText.Contains("<buy") || contentText.Contains("<sell"))
				{
					ShortcutHelper.ReplacePriceTextCodes(contentText, call.User.ToShortcut(), combatant);
				}

				this.ReplaceEquipment(contentText, equip, combatant);
				if(this.useContentIcon)
				{
					contentText.UseContentIcons(equip);
				}


				// Shortcut slot codes use the drag's originating slot when the user is a
				// DragShortcutWrapper, otherwise null; the remaining equipment slot codes are then
				// emptied.
				DragShortcutWrapper drag = call.User as DragShortcutWrapper;
				ORK.ShortcutSettings.ReplaceSlotContent(contentText, drag != null ? drag.SlotOrigin : null);
				contentText.ReplaceContent(null,
					"<slotname>", "<slotshortname>", "<slotdescription>", "<sloticon>",
					"<slotcustomcontent=", "", "", "", "", "");
			

				//variables
				if (this.useContentVariables == true)
				{
					contentText.ReplaceSpecials(equip.HasVariables ? equip.Variables : null);
				}
				else
				{
					contentText.ReplaceSpecials(variableOrigin.GetFirstHandler(call));
				}

				return contentText;
			}
			return null;
		}

		/// <summary>
		/// Fills or empties the equipment codes, then resolves price codes in both cases. Example
		/// with level points: 30 points, min 20 and max 50 give &lt;levelpointsminsub&gt; 10 and
		/// &lt;levelpointsmaxsub&gt; 20.
		/// </summary>
		protected virtual void ReplaceEquipment(UIText contentText, EquipShortcut equip, Combatant combatant)
		{
			if(equip != null)
			{
				//level text
				contentText.Replace("<level>", equip.LevelFormatted);
				contentText.Replace("<levelmax>", equip.MaxLevelFormatted);
				contentText.Replace("<levelpointsmin>", equip.FormatLevelPoints(equip.MinLevelPoints));
				contentText.Replace("<levelpointsmax>", equip.FormatLevelPoints(equip.MaxLevelPoints));
				contentText.Replace("<levelpointsminsub>", equip.FormatLevelPoints(equip.LevelPoints - equip.MinLevelPoints));
				contentText.Replace("<levelpointsmaxsub>", equip.FormatLevelPoints(equip.MaxLevelPoints - equip.LevelPoints));
				contentText.Replace("<levelpoints>", equip.FormatLevelPoints(equip.LevelPoints));

				//durability
				contentText.Replace("<durabilitymax2>", equip.MaxDurability.ToString("0.00"));
				contentText.Replace("<durabilitymax1>", equip.MaxDurability.ToString("0.0"));
				contentText.Replace("<durabilitymax>", equip.MaxDurability.ToString("0"));
				contentText.Replace("<durability2>", equip.Durability.ToString("0.00"));
				contentText.Replace("<durability1>", equip.Durability.ToString("0.0"));
				contentText.Replace("<durability>", equip.Durability.ToString("0"));

				//quantity
				contentText.Replace("<quantity>", equip.QuantityFormatted);
				if(contentText.Contains("<quantityinventory>"))
				{
					// Counts all copies of this equipment's setting in the combatant's inventory,
					// not just the shortcut's own quantity.
					contentText.Replace("<quantityinventory>", equip.FormatQuantity(combatant.Inventory.Equipment.GetCount(equip.Setting)));
				}
				if(contentText.Contains("<quantitymax>"))
				{
					// A negative limit is shown as 0; for example, -1 shows as 0.
					int max = equip.Setting.InventoryQuantityLimit.GetQuantityLimit(combatant);
					contentText.Replace("<quantitymax>", equip.FormatQuantity(max < 0 ? 0 : max));
				}

				//space
				if(contentText.Contains("<space"))
				{
					// <space> is the space one unit occupies, and <spacefull> is the space for the
					// shortcut's current quantity.
					contentText.Replace("<space>", ORK.TextDisplaySettings.numberFormatting.floatNumberFormat.FormatFloat(equip.GetOccupiedSpace(1)));
					contentText.Replace("<spacefull>", ORK.TextDisplaySettings.numberFormatting.floatNumberFormat.FormatFloat(equip.GetOccupiedSpace(equip.Quantity)));
				}

				//bonus
				contentText.Replace("<bonus>", equip.GetBonusText());
			}
			else
			{
				//there is no equipment
				contentText.Replace("<level>", "");
				contentText.Replace("<levelmax>", "");
				contentText.Replace("<levelpointsmin>", "");
				contentText.Replace("<levelpointsmax>", "");
				contentText.Replace("<levelpointsminsub>", "");
				contentText.Replace("<levelpointsmaxsub>", "");
				contentText.Replace("<levelpoints>", "");

				//durability
				contentText.Replace("<durabilitymax2>", "");
				contentText.Replace("<durabilitymax1>", "");
				contentText.Replace("<durabilitymax>", "");
				contentText.Replace("<durability2>", "");
				contentText.Replace("<durability1>", "");
				contentText.Replace("<durability>", "");

				//quantity
				contentText.Replace("<quantity>", "");
				contentText.Replace("<quantityinventory>", "");

				//space
				contentText.Replace("<space>", "");
				contentText.Replace("<spacefull>", "");

				//bonus
				contentText.Replace("<bonus>", "");
			}

			// Runs for both branches, so equip may be null here when a slot is empty or
			// unavailable.
			if(contentText.Contains("<buy") || contentText.Contains("<sell"))
			{
				ShortcutHelper.ReplacePriceTextCodes(contentText, equip, combatant);
			}
		}

		/// <summary>
		/// The base registration is only needed when variables come from the variable origin.
		/// </summary>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			if(this.useContentVariables == false)
			{
				base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			}

			var slot = call.User as EquipmentSlot;
			if(slot != null)
			{
				// The owner's equipment change event catches equipping and unequipping.
				// Per-equipment events are attached only if the slot is equipped at registration
				// time.
				slot.Owner.Events.EquipmentChangedSimple += notify;

				if(slot.Equipped == true)
				{//slot is equipped
					this.DoRegister(notify, slot.Equipment, slot.Owner, true, ref unregisterHandlers);
				}
			}
			else
			{
				EquipShortcut equip = EquipShortcut.GetEquipShortcut(call.User);
				if(equip != null)
				{
					Combatant combatant = call.User.ToCombatant();
					if(combatant == null)
					{
						combatant = ORK.Game.ActiveGroup.Leader;
					}

					this.DoRegister(notify, equip, combatant, true, ref unregisterHandlers);
				}
			}
		}
		
		/// <summary>
		/// Re-reads the slot's equipped state, so per-equipment events are detached from whatever
		/// is equipped at this moment.
		/// </summary>
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);

			var slot = call.User as EquipmentSlot;
			if(slot != null)
			{
				slot.Owner.Events.EquipmentChangedSimple -= notify;

				if(slot.Equipped == true)
				{//slot is equipped
					this.DoRegister(notify, slot.Equipment, slot.Owner, false, ref unregisterHandlers);
				}
			}
			else
			{
				EquipShortcut equip = EquipShortcut.GetEquipShortcut(call.User);
				if(equip != null)
				{
					Combatant combatant = call.User.ToCombatant();
					if(combatant == null)
					{
						combatant = ORK.Game.ActiveGroup.Leader;
					}

					this.DoRegister(notify, equip, combatant, false, ref unregisterHandlers);
				}
			}
		}

		/// <summary>
		/// The register flag picks attaching or detaching. Each event is tied to the template
		/// containing its codes, so both passes must see the same template to stay balanced.
		/// </summary>
		protected virtual void DoRegister(Notify notify, EquipShortcut equip, Combatant combatant, bool register, ref List<VariableHandler> unregisterHandlers)
		{
			if(register == true)
			{
				equip.LevelChanged += notify;

				if(this.text.Current.text.Contains("<durability"))
				{
					equip.DurabilityChanged += notify;
				}
				if(this.text.Current.text.Contains("<levelpoints"))
				{
					equip.LevelPointsChanged += notify;
				}
				// "<quantity>" must match exactly so that <quantityinventory> alone doesn't
				// subscribe; that code follows the inventory's Changed event instead.
				if(this.text.Current.text.Contains("<quantity>") || this.text.Current.text.Contains("<space"))
				{
					equip.SimpleQuantityChanged += notify;
				}

				// The equipment's variables are added to unregisterHandlers, and a pooled list is
				// taken when none was passed in. The detach branch below doesn't touch the
				// variables directly.
				if(this.useContentVariables == true)
				{
					equip.Variables.Changed += notify;
					if(unregisterHandlers == null)
					{
						unregisterHandlers = Maki.Pooling.VariableHandlerLists.Get();
					}
					unregisterHandlers.Add(equip.Variables);
				}
				if(this.text.Current.text.Contains("<quantityinventory>"))
				{
					combatant.Inventory.Changed += notify;
				}
			}
			else
			{
				equip.LevelChanged -= notify;

				if(this.text.Current.text.Contains("<durability"))
				{
					equip.DurabilityChanged -= notify;
				}
				if(this.text.Current.text.Contains("<levelpoints"))
				{
					equip.LevelPointsChanged -= notify;
				}
				if(this.text.Current.text.Contains("<quantity>") || this.text.Current.text.Contains("<space"))
				{
					equip.SimpleQuantityChanged -= notify;
				}
				if(this.text.Current.text.Contains("<quantityinventory>"))
				{
					combatant.Inventory.Changed -= notify;
				}
			}
		}
	}
}
