using System;
using System.Collections.Generic;


using VeldaRia.ORKFramework.AI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/* HUD STATUS TEXT TYPES */
	[EditorSettingInfo("Cost", "Displays information of a cost, e.g. price cost, use cost, level upgrade cost, research cost, etc.")]
	public class CostHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// Cost status text. It switches to a separate fail text when more is needed than is
		/// available.
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the research item.")]
		public bool useContentIcon = true;
		[EditorHelp("Text", "The text that will be displayed if the cost quantity is lower or equal to the available quantity.")]
		[EditorFoldout("Text", "The text that will be displayed if the cost quantity is lower or equal to the available quantity")]
		[EditorEndFoldout]
		[EditorLabel("Cost:\n" +
		             "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
		             "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
		             "Quantity:\n" +
		             "<quantity> = cost quantity (needed) (0), <quantityavailable> = available quantity\n" +
		             "<quantityadd> = available quantity + cost quantity, <quantitysub> = available quantity - cost quantity")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>("<name> <quantity>/<quantityavailable>");
		[EditorHelp("Cost Fail Text", "The text that will be displayed if the cost quantity exceeds the available quantity.")]
		[EditorFoldout("Cost Fail Text", "The text that will be displayed if the cost quantity exceeds the available quantity.")]
		[EditorEndFoldout]
		[EditorLabel("Cost:\n" +
					 "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
					 "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
					 "Quantity:\n" +
					 "<quantity> = cost quantity (needed) (0), <quantityavailable> = available quantity\n" +
					 "<quantityadd> = available quantity + cost quantity, <quantitysub> = available quantity - cost quantity")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> costFailText = new LanguageData<TextContent>("<name> <quantity>/<quantityavailable>");

		public CostHUDStatusTextType()
		{}
		
		/// <summary>
		/// Gets the text
		/// </summary>
		/// <value>The text.</value>
		protected override string Text
		{
			get
			{
				// Returns the normal text only. The fail text is picked in GetContent.
				return this.text.Current.text;
			}
		}

		/// <summary>
		/// Gets the ui text.
		/// </summary>
		/// <returns>The ui text.</returns>
		/// <param name="call">DataCall</param>
		public override UIText GetContent(DataCall call)
		{
			var cost = call.User as HUDBaseCostWrapper;
			if (cost != null)
			{
				// A cost counts as failed only when needed is strictly greater than available.
				// Equal amounts use the normal text, e.g. needing 5 with 5 available.
				var text = (UIText)(cost.NeededQuantity > cost.AvailableQuantity ? this.costFailText.Current : this.text.Current);
				if (this.useContentIcon)
					text.UseContentIcons(cost);
				// Content placeholders are replaced before the quantity tags. Specials are
				// replaced last, so the values inserted earlier are also processed for specials.
				text.ReplaceContent(cost);
				text.Replace("<quantity>", cost.GetNeededQuantityText());
				text.Replace("<quantityavailable>", cost.GetAvailableQuantityText());
				text.Replace("<quantityadd>", cost.GetQuantityAddText());
				text.Replace("<quantitysub>", cost.GetQuantitySubText());
				text.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				
				return text;
			}

			// Content that is not a cost wrapper produces no text.
			return null;
		}
	}
	/// <summary>
	/// Displays a combatant's inventory container information.
	/// </summary>
	[EditorSettingInfo("Inventory Container", "Displays a combatant's inventory container information.")]
	public class InventoryContainerHUDStatusTextType : BaseHUDStatusTextType
	{
		[EditorHelp("Inventory Container", "Select the inventory container that will be used.")]
		public AssetSelection<InventoryContainerAsset> inventoryContainer = new AssetSelection<InventoryContainerAsset>();
		[EditorHelp("Percent Format", "Define the format that will be used for the percent value (<filledpercent>).\nE.g.: 0.0 will display one decimal.", "")]
		[EditorWidth(true)]
		public string percentFormat = "0.0";

		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorFoldout("Text", "The text that will be displayed.")]
		[EditorEndFoldout]
		[EditorLabel("Inventory Container:\n" +
		             "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
		             "<freeslots> = number of free slots, <occupiedslots> = number of occupied slots, <totalslots> = number of slots\n" +
					 "<filledpercent> = filled percent value")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>("<space>");

        /// <summary>
        /// Init the class.
        /// </summary>
        public InventoryContainerHUDStatusTextType()
        {
        }

		/// <summary>
		/// Gets the text
		/// </summary>
		/// <value>The text.</value>
		protected override string Text
		{
			get
			{
				return this.text.Current.text;
			}
		}

        /// <summary>
        /// Get the text.
        /// <para/>
        /// The ui text is the data wrapper for the ouput, don't use the Format methods.
        /// Use the UIContent.Replace methods to assign values of game data.
        /// </summary>
        /// <returns>The ui text.</returns>
        /// <param name="call">Call data.</param>
        public override UIText GetContent(DataCall call)
		{
			// No container is selected, so there is no text. This guard keeps GetContainer from
			// being called with a null asset.
			if (this.inventoryContainer.StoredAsset != null)
			{
				var user = call.User.ToCombatant();
				if (user != null)
				{
					// A combatant's inventory may not have the selected container. In that case
					// null is returned and nothing is displayed.
					var inventoryContainer = user.Inventory.GetContainer(this.inventoryContainer.StoredAsset);
					if (inventoryContainer != null)
					{
						var text = (UIText)this.text.Current;
						text.ReplaceContent(inventoryContainer.Settings);
						text.Replace("<freeslots>", ORK.TextDisplaySettings.numberFormatting.FormatInt(inventoryContainer.FreeSlots));
						text.Replace("<occupiedslots>", ORK.TextDisplaySettings.numberFormatting.FormatInt(inventoryContainer.OccupiedSlots));
						text.Replace("<totalslots>", ORK.TextDisplaySettings.numberFormatting.FormatInt(inventoryContainer.TotalSlots));
						// The occupied share of the 0..TotalSlots range, scaled to a percent. For
						// example, 3 of 12 slots gives 0.25 * 100 = 25, shown as "25.0" with the
						// default format.
						var percent = ValueHelper.GetPercent(inventoryContainer.OccupiedSlots, 0, inventoryContainer.TotalSlots) * 100;
						// percentFormat is a numeric format string passed to ToString. "0.0" gives
						// one decimal place.
						text.Replace("<filledpercent>", percent.ToString(this.percentFormat));
						text.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
						
						return text;
					}
				}
			}

			return null;
		}

        /// <summary>
        /// Register an event for a specific status text.
        /// </summary>
        /// <param name="call">General stored call data.</param>
        /// <param name="notify">Notify object.</param>
        /// <param name="unregisterHandlers">Additional variable handlers the status text wants to be unregistered.</param>
        /// <param name="isTimeUpdate">Indicator, if the status is update time sensitive and needs to be cleared when 
        /// prefinishing a time on this status text.</param>
        public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			
			var user = call.User.ToCombatant();
			if (user != null)
			{
				// Any inventory change of the combatant triggers a refresh. This includes changes
				// in containers other than the selected one.
				user.Events.UIInventoryChanged += notify;
			}
		}
		/// <summary>
		/// Unregister an event for a specific status text.
		/// </summary>
		/// <param name="call">General stored call data.</param>
		/// <param name="notify">Notify object.</param>
		/// <param name="unregisterHandlers">Additional variable handlers the status text wants to be unregistered.</param>
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			base.Unregister(call, notify, ref unregisterHandlers);
			
			var user = call.User.ToCombatant();
			if (user != null)
			{
				// Must unsubscribe the same combatant's event that Register subscribed to. If the
				// user resolves to another combatant, the handler stays attached.
				user.Events.UIInventoryChanged -= notify;
			}
		}
	}
	
	/* HUD VALUE BAR TYPES */
	[EditorSettingInfo("Inventory Container", "Displays a combatant's inventory container occupied slots.")]
	public class InventoryContainerHUDValueBarType : BaseORKHUDValueBarType
	{
		[EditorHelp("Inventory Container", "Select the inventory container that will be used.")]
		public AssetSelection<InventoryContainerAsset> inventoryContainer = new AssetSelection<InventoryContainerAsset>();
		[EditorHelp("Invert Count", "The inventory container's occupied slots will be displayed reversed, i.e. the slots will count down instead of up.", "")]
		public bool invertCount = false;
		
		public InventoryContainerHUDValueBarType()
		{
		}

		public override bool Update(IHUDValueBar valueBar, DataCall call)
		{
			var user = call.User.ToCombatant();
			if (user != null)
			{
				var inventoryContainer = user.Inventory.GetContainer(this.inventoryContainer.StoredAsset);
				if (inventoryContainer != null)
				{
					// When inverted, the bar shows free slots instead of occupied ones, e.g. 12
					// total with 3 occupied gives 9. The range stays 0..TotalSlots either way.
					float value = this.invertCount ? inventoryContainer.TotalSlots - inventoryContainer.OccupiedSlots : inventoryContainer.OccupiedSlots;
					// The value and the displayed value are the same, so the bar jumps straight to
					// the new count.
					valueBar.UpdateContent(call, value, value, 0, inventoryContainer.TotalSlots);
					
					return true;
				}
			}
			
			// Returning false tells the caller nothing was updated: there is no combatant, or that
			// combatant has no such container.
			return false;
		}
		/// <summary>
		/// Must give the same numbers as Update, so polling and pushed updates agree.
		/// </summary>
		public override bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue)
		{
			var user = call.User.ToCombatant();
			if (user != null)
			{
				var inventoryContainer = user.Inventory.GetContainer(this.inventoryContainer.StoredAsset);
				if (inventoryContainer != null)
				{
					// The same inversion as in Update. Keep both in step.
					float val = this.invertCount ? inventoryContainer.TotalSlots - inventoryContainer.OccupiedSlots : inventoryContainer.OccupiedSlots;
					value = val;
					displayedValue = val;
					minValue = 0;
					maxValue = inventoryContainer.TotalSlots;
					
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// The bar does not call the base registration. It refreshes only on the combatant's
		/// inventory changes.
		/// </summary>
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			var user = call.User.ToCombatant();
			if (user != null)
			{
				user.Events.UIInventoryChanged += notify;
			}
		}
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			var user = call.User.ToCombatant();
			if (user != null)
			{
				user.Events.UIInventoryChanged -= notify;
			}
		}
	}
	
	/* HUD CHECKS */
	/// <summary>
	/// Checks if a ui event's shortcut is of a defined item type.
	/// </summary>
	[EditorSettingInfo("Shortcut Item Type", "Tooltips from shortcuts (item, equipment, currency, etc.) of a defined item type will be displayed.")]
	public class ShortcutItemTypeTooltipCheck : BaseTooltipCheck
	{
		/// <summary>
		/// The item type for the check.
		/// </summary>
		[EditorHelp("Item Type", "Select the item type that will be checked for.")]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();

		/// <summary>
		/// Additional check: use the defined item type's sub-types?
		/// </summary>
		[EditorHelp("Use Sub-Types", "The sub-types of the defined item type will also be checked.", "")]
		public bool useSubTypes = false;

        /// <summary>
        /// Init the class.
        /// </summary>
        public ShortcutItemTypeTooltipCheck()
		{
		}
		
		/// <summary>
		/// Checks the tooltip.
		/// </summary>
		/// <returns><c>true</c>, if tooltip should be displayed.</returns>
		/// <param name="content">Content.</param>
		protected override bool CheckTooltip(object content)
		{
			// A preview counts only when it is a tooltip preview. Any other preview clears the
			// content, so the check fails.
			if (content is PreviewSelection)
			{
				var preview = (PreviewSelection)content;
				if (preview.IsTooltip)
				{
					content = ((PreviewSelection)content).Content;
				}
				else
				{
					content = null;
				}
			}
			// Drag and shop wrappers are unwrapped to the shortcut they carry before the item type
			// is tested.
			if (content is DragShortcutWrapper)
			{
				content = ((DragShortcutWrapper)content).Shortcut;
			}
			if (content is ShopWrapperShortcut)
			{
				content = ((ShopWrapperShortcut)content).Shortcut;
			}

			var shortcut = content.ToInventoryShortcut();
            
            // Content that does not resolve to an inventory shortcut never passes. The item type
            // asset is read with no null check, so one must be selected.
            return (shortcut != null && shortcut.IsItemType(this.itemType.StoredAsset.Settings, this.useSubTypes));
		}
	}

    /// <summary>
    /// Filters by the ability type of the input's schematic context content. Uses a bool value input.
    /// </summary>
    [EditorSettingInfo("Ability Type", "Filters by the ability type of the input's schematic context content.\nUses a bool value input.")]
    public class AbilityTypeUIInputFilterType : BaseUIInputFilterType, IFoldoutInfo
    {
        /// <summary>
        /// Is this a single filter? Single filters can only be used alone and disable all other filters (and vice versa) in the filter popup.
        /// </summary>
        [EditorHelp("Single Filter", "This filter can only be used alone.\nOther filters will be disabled if this filter is enabled and this filter will be disabled if any other is enabled.")]
        public bool isSingleFilter = false;
        /// <summary>
        /// During schematic setup, check if any input would be available for this filter, 
        /// if there is no input available, the filter will be unavailable (i.e. deactivated).
        /// </summary>
        [EditorHelp("Check Unavailable", "The inputs will be checked if this filter is available.\n" +
                    "If no input would be available for this filter, the filter will be unavailable (i.e. can't be used).")]
        public bool checkUnavailable = false;

        /// <summary>
        /// The ability type that will be checked.
        /// </summary>
        [EditorHelp("Ability Type", "Select the ability type that will be checked for.")]
        [EditorSeparator]
        public AssetSelection<AbilityTypeAsset> abilityType = new AssetSelection<AbilityTypeAsset>();
        /// <summary>
        /// Additional check: use the ability type's sub-types?
        /// </summary>
        [EditorHelp("Use Sub-Types", "The sub-types of the defined ability type will also be checked.", "")]
        public bool useSubTypes = false;

        /// <summary>
        /// Is the tested ability type valid or not?
        /// </summary>
        [EditorHelp("Is Valid", "The content must be of the defined ability type.\n" +
        			"If disabled, the content mustn't be of the defined ability type.", "")]
        [EditorSeparator]
        public bool isValid = true;

        /// <summary>
        /// Use a content's icon.
        /// </summary>
        [EditorHelp("Use Content Icon", "Use the icon of the ability type.")]
        [EditorSeparator]
        [EditorLabel("Ability Type:\n" +
                     "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
                     "Parent Ability Type:\n" +
                     "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
        public bool useContentIcon = true;

        /// <summary>
        /// Init the class.
        /// </summary>
        public AbilityTypeUIInputFilterType()
        {
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return this.GetFoldoutInfo();
        }

        /// <summary>
        /// Gets the foldout info.
        /// </summary>
        /// <returns>The foldout info.</returns>
        public virtual string GetFoldoutInfo()
        {
            return "Ability Type (" + this.abilityType + ")";
        }

        /// <summary>
        /// Gets the content of the toggle.
        /// </summary>
        /// <returns>The content.</returns>
        public override UIInputContent GetContent()
        {
            UIInputContent content = base.GetContent();
            if (this.abilityType.StoredAsset != null)
            {
                // The parent type fills the <type...> placeholders, while the ability type itself
                // fills the plain ones.
                content.ReplaceContent(this.abilityType.StoredAsset.Settings, this.abilityType.StoredAsset.Settings.ParentType);
                if (this.useContentIcon)
                {
                    content.UseContentIcons(this.abilityType.StoredAsset.Settings);
                }
            }
            else
            {
                // Without a selected ability type, the content placeholders are still replaced,
                // but with null.
                content.ReplaceContent(null);
            }
            return content;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is single filter.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is single filter; otherwise, <c>false</c>.
        /// </value>
        public override bool IsSingleFilter
        {
            get
            {
                return this.isSingleFilter;
            }
        }
        /// <summary>
        /// Gets a value indicating whether to check if the filter is unavailable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if check unavailable; otherwise, <c>false</c>.
        /// </value>
        public override bool CheckUnavailable
        {
            get 
            {
                return this.checkUnavailable;
            }
        }
        /// <summary>
        /// Check if an input is displayed for the filter.
        /// </summary>
        /// <param name="call">Call.</param>
        /// <param name="inputContent">Input content.</param>
        /// <param name="filterContent">Filter content.</param>
        /// <returns><c>true</c> if input is displayed, <c>false</c> otherwise.</returns>
        public override bool IsInputDisplayed(IDataCall call, UIInputContent inputContent, UIInputContent filterContent)
        {
            AbilityShortcut shortcut = AbilityShortcut.GetAbilityShortcut(inputContent.SchematicContext);
            // Inputs with no ability shortcut are hidden whatever isValid is. With isValid off,
            // only abilities not of the type are shown.
            return (shortcut != null && (shortcut.Setting.IsType(this.abilityType.StoredAsset.Settings, this.useSubTypes) == this.isValid));
        }
    }

    /// <summary>
    /// Filters by the AI type of the input's schematic context content. Uses a bool value input.
    /// </summary>
    [EditorSettingInfo("AI Type", "Filters by the AI type of the input's schematic context content.\nUses a bool value input.")]
    public class AITypeUIInputFilterType : BaseUIInputFilterType, IFoldoutInfo
    {
        /// <summary>
        /// Is this a single filter? Single filters can only be used alone and disable all other filters (and vice versa) in the filter popup.
        /// </summary>
        [EditorHelp("Single Filter", "This filter can only be used alone.\nOther filters will be disabled if this filter is enabled and this filter will be disabled if any other is enabled.")]
        public bool isSingleFilter = false;
        /// <summary>
        /// During schematic setup, check if any input would be available for this filter, 
        /// if there is no input available, the filter will be unavailable (i.e. deactivated).
        /// </summary>
        [EditorHelp("Check Unavailable", "The inputs will be checked if this filter is available.\n" +
                    "If no input would be available for this filter, the filter will be unavailable (i.e. can't be used).")]
        public bool checkUnavailable = false;

        /// <summary>
        /// The AI type that will be checked.
        /// </summary>
        [EditorHelp("AI Type", "Select the AI type that will be checked for.")]
        [EditorSeparator]
        public AssetSelection<AITypeAsset> aiType = new AssetSelection<AITypeAsset>();
        /// <summary>
        /// Additional check: use the AI type's sub-types?
        /// </summary>
        [EditorHelp("Use Sub-Types", "The sub-types of the defined AI type will also be checked.", "")]
        public bool useSubTypes = false;

        /// <summary>
        /// Is the tested AI type valid or not?
        /// </summary>
        [EditorHelp("Is Valid", "The content must be of the defined AI type.\n" +
        			"If disabled, the content mustn't be of the defined AI type.", "")]
        [EditorSeparator]
        public bool isValid = true;

        /// <summary>
        /// Use a content's icon.
        /// </summary>
        [EditorHelp("Use Content Icon", "Use the icon of the AI type.")]
        [EditorSeparator]
        [EditorLabel("AI Type:\n" +
                     "<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
                     "Parent AI Type:\n" +
                     "<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
        public bool useContentIcon = true;

        /// <summary>
        /// Init the class.
        /// </summary>
        public AITypeUIInputFilterType()
        {
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return this.GetFoldoutInfo();
        }

        /// <summary>
        /// Gets the foldout info.
        /// </summary>
        /// <returns>The foldout info.</returns>
        public virtual string GetFoldoutInfo()
        {
            return "AI Type (" + this.aiType + ")";
        }

        /// <summary>
        /// Gets the content of the toggle.
        /// </summary>
        /// <returns>The content.</returns>
        public override UIInputContent GetContent()
        {
            UIInputContent content = base.GetContent();
            if (this.aiType.StoredAsset != null)
            {
                // The parent AI type fills the <type...> placeholders.
                content.ReplaceContent(this.aiType.StoredAsset.Settings, this.aiType.StoredAsset.Settings.ParentType);
                if (this.useContentIcon)
                {
                    content.UseContentIcons(this.aiType.StoredAsset.Settings);
                }
            }
            else
            {
                // Without a selected AI type, the content placeholders are replaced with null.
                content.ReplaceContent(null);
            }
            return content;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is single filter.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is single filter; otherwise, <c>false</c>.
        /// </value>
        public override bool IsSingleFilter
        {
            get
            {
                return this.isSingleFilter;
            }
        }
        /// <summary>
        /// Gets a value indicating whether to check if the filter is unavailable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if check unavailable; otherwise, <c>false</c>.
        /// </value>
        public override bool CheckUnavailable
        {
            get 
            {
                return this.checkUnavailable;
            }
        }
        /// <summary>
        /// Check if an input is displayed for the filter.
        /// </summary>
        /// <param name="call">Call.</param>
        /// <param name="inputContent">Input content.</param>
        /// <param name="filterContent">Filter content.</param>
        /// <returns><c>true</c> if input is displayed, <c>false</c> otherwise.</returns>
        public override bool IsInputDisplayed(IDataCall call, UIInputContent inputContent, UIInputContent filterContent)
        {
            // Only AI behaviour and AI ruleset shortcuts can match. Every other input is hidden,
            // even when isValid is off.
            IShortcut shortcut = inputContent.SchematicContext.ToShortcut();
            if (shortcut is AIBehaviourShortcut)
            {
                // With isValid off, behaviours that are not of the AI type are shown.
                return (((AIBehaviourShortcut)shortcut).Setting.IsType(this.aiType.StoredAsset.Settings, this.useSubTypes) == this.isValid);
            }
            else if (shortcut is AIRulesetShortcut)
            {
                // The same test for rulesets, on the ruleset's own setting.
                return (((AIRulesetShortcut)shortcut).Setting.IsType(this.aiType.StoredAsset.Settings, this.useSubTypes) == this.isValid);
            }
            return false;
        }
    }
}
