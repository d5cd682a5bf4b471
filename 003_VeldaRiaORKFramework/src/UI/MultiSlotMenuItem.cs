using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI.Parts;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Base class for multi slot menu items.
	/// </summary>
	[Serializable]
	[EditorHelp("Multi-Slot Menu Item", "A base menu item used in multi-slot menu parts (i.e. Config, etc.).\nDefines the slot type and item.", "")]
	public class MultiSlotMenuItem : BaseData, IFoldoutInfo
	{
		#region fields

		#region type

		/// <summary>
		/// Stores the full type name of the selected slot settings class; EditorAutoSetup compares
		/// it with the actual type of 'settings' and rebuilds 'settings' when they differ.
		/// </summary>
		[EditorHelp("Slot Type", "Select the type of the slot:", "")]
		[EditorInfo(settingBaseType = typeof(BaseMultiSlotItem), settingAutoSetup = "settings")]
		public string type = typeof(EquipmentMultiSlotItem).ToString();

		/// <summary>
		/// Holds the slot settings instance that all content calls are forwarded to, so it must
		/// always be non-null and match 'type' after EditorAutoSetup has run.
		/// </summary>
		public BaseMultiSlotItem settings = new EquipmentMultiSlotItem();

		#endregion

		#region conditions

		/// <summary>
		/// When disabled, CheckConditions returns true without touching 'conditions', so the slot
		/// is always available.
		/// </summary>
		[EditorHelp("Use Conditions", "Use conditions to check the menu screen's user.")]
		[EditorSeparator()]
		public bool useConditions = false;

		[EditorFoldout("Conditions", "Optionally check for valid conditions to determine if this menu action will be available.\nE.g. use combatant status or variable conditions on the menu screen's user.")]
		[EditorLabel("The 'Local' origin for variables will refer to the user's object variables.")]
		[EditorCondition("useConditions", true)]
		[EditorEndFoldout()]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public GeneralConditionSetting<GameObjectSelection> conditions;

		#endregion

		#region slot content layout

		/// <summary>
		/// Master switch for the slot layouts: the empty and unavailable layouts below are only
		/// used when this is enabled, otherwise the caller's layouts are passed through.
		/// </summary>
		[EditorHelp("Own Content Layout", "Override the slot content layout for this slot.", "")]
		[EditorFoldout("Slot Content Layout", "Optionally override the slot content layouts.\nNot used in 'Single Slot' menu parts.", initialState = false)]
		public bool ownSlotContentLayout = false;

		[EditorCondition("ownSlotContentLayout", true)]
		[EditorFoldout("Content Layout", "Define the layout of this slot button.", "")]
		[EditorEndFoldout()]
		[EditorAutoInit()]
		public ORKSlotButtonContentLayout slotContentLayout;

		/// <summary>
		/// Only read when 'ownSlotContentLayout' is enabled; if disabled, empty slots fall back to
		/// 'slotContentLayout', not to the caller's layout.
		/// </summary>
		[EditorHelp("Use Empty Layout", "Use a separate content layout for empty slots.\nIf disabled, empty slots will use the slot content layout.", "")]
		[EditorFoldout("Empty Content Layout", "The empty content layout is used when an slot isn't equipped/assigned with anything.", "")]
		public bool useEmptyLayout = false;

		[EditorCondition("useEmptyLayout", true)]
		[EditorEndFoldout()]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public ORKSlotButtonContentLayout emptyContentLayout;

		/// <summary>
		/// Only read when 'ownSlotContentLayout' is enabled; if disabled, unavailable slots fall
		/// back to 'slotContentLayout'.
		/// </summary>
		[EditorHelp("Use Unavailable Layout", "Use a separate content layout for unavailable slots.\nIf disabled, unavailable slots will use the slot content layout.", "")]
		[EditorFoldout("Unavailable Content Layout", "The unavailable content layout is used when a slot isn't available for a combatant.", "")]
		public bool useUnavailableLayout = false;

		[EditorCondition("useUnavailableLayout", true)]
		[EditorEndFoldout(2)]
		[EditorEndCondition(2)]
		[EditorAutoInit()]
		public ORKSlotButtonContentLayout unavailableContentLayout;

		#endregion

		#region type content layout

		[EditorHelp("Own Content Layout", "Override the type content layout for this slot.", "")]
		[EditorFoldout("Type Content Layout", "Optionally override the type content layouts.", initialState = false)]
		public bool ownTypeContentLayout = false;

		[EditorFoldout("Content Layout", "Define the layout of the type buttons.", "")]
		[EditorEndFoldout()]
		[EditorAutoInit()]
		public ORKButtonContentLayout typeContentLayout;

		/// <summary>
		/// Replaces the parent's 'new type' setting only while 'ownTypeContentLayout' is enabled;
		/// otherwise the parent's flag is returned unchanged.
		/// </summary>
		[EditorHelp("Mark New Types", "Use a different content layout for types that have new content.", "")]
		[EditorCondition("ownTypeContentLayout", true)]
		public bool useNewTypeContentLayout = false;

		[EditorCondition("useNewTypeContentLayout", true)]
		[EditorFoldout("New Type Content Layout", "Define the layout of the type buttons with new content.", "")]
		[EditorEndFoldout(2)]
		[EditorEndCondition(2)]
		[EditorAutoInit()]
		public ORKButtonContentLayout newTypeContentLayout;

		#endregion

		#region list content layout

		[EditorHelp("Own Content Layout", "Override the list content layout for this slot.", "")]
		[EditorFoldout("List Content Layout", "Optionally override the list content layouts.", initialState = false)]
		public bool ownListContentLayout = false;

		[EditorFoldout("Content Layout", "Define the layout of the content buttons.", "")]
		[EditorEndFoldout()]
		[EditorAutoInit()]
		public ORKButtonContentLayout contentLayout;

		/// <summary>
		/// Only takes effect while 'ownListContentLayout' is enabled; otherwise the caller's new
		/// content layout is used.
		/// </summary>
		[EditorHelp("Mark New Content", "Use a different content layout for new content.", "")]
		[EditorCondition("ownListContentLayout", true)]
		public bool useNewContentLayout = false;

		[EditorCondition("useNewContentLayout", true)]
		[EditorFoldout("New Content Layout", "Define the layout of the new content buttons.", "")]
		[EditorEndFoldout(2)]
		[EditorEndCondition(2)]
		[EditorAutoInit()]
		public ORKButtonContentLayout newContentLayout;

		#endregion

		#endregion

		#region methods

		#region constructors

		public MultiSlotMenuItem()
		{
		}

		#endregion

		#region getter methods

		/// <summary>
		/// Gets the foldout info.
		/// </summary>
		public virtual string GetFoldoutInfo() => settings.ToString();

		#region basic methods

		/// <summary>
		/// Gets executed when editor data is (auto) created.
		/// </summary>
		/// <param name="fieldName">The reference field name as set in the EditorAutoInit attribute.</param>
		public override void EditorAutoSetup(string fieldName)
		{
			// Only reacts to the field named in the EditorInfo settingAutoSetup of 'type'; other
			// auto-init fields are ignored here.
			if ("settings" == fieldName)
			{
				// Rebuilds only on a type mismatch, so an already matching instance keeps its data
				// and reference.
				if (!settings.IsType(type))
				{
					// Captures the old settings' data before replacement so shared values carry
					// over to the new instance through SetData.
					var d = settings.GetData();
					object t = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseMultiSlotItem));
					if (t is BaseMultiSlotItem)
					{
						settings = (BaseMultiSlotItem) t;
						settings.SetData(d);
					}
					else
					{
						// Falls back to equipment slot settings when the stored type name can't be
						// created as a BaseMultiSlotItem, and rewrites 'type' so the two stay in
						// sync on the next check.
						settings = new EquipmentMultiSlotItem();
						settings.SetData(d);
						type = settings.GetType().ToString();
					}
				}
			}
		}

		#endregion

		#region conditions

		/// <summary>
		/// Checks the conditions.
		/// </summary>
		/// <param name="user">The used combatant.</param>
		public virtual bool CheckConditions(Combatant user)
		{
			if (useConditions)
			{
				// Uses the user's game object as the condition target, so 'user' must not be null
				// while conditions are enabled.
				return conditions.Check(user.Call);
			}

			return true;
		}

		#endregion

		#region item content

		/// <summary>
		/// Gets the slot content.
		/// </summary>
		/// <returns><c>true</c>, if slot content was gotten, <c>false</c> otherwise.</returns>
		/// <param name="parent">Menu part.</param>
		/// <param name="choices">Choices.</param>
		/// <param name="layout">Layout.</param>
		/// <param name="emptyLayout">Empty layout.</param>
		/// <param name="unavailableLayout">Unavailable layout.</param>
		/// <param name="dragSettings">Drag settings.</param>
		/// <param name="portraitSettings">Portrait settings.</param>
		public virtual bool GetSlotContent(BaseSimpleTypeMenuPart parent, List<UIButtonInputContent> choices, ORKSlotButtonContentLayout layout, ORKSlotButtonContentLayout emptyLayout, ORKSlotButtonContentLayout unavailableLayout, DragSettings dragSettings, MenuPortraitTypeSelection portraitSettings)
		{
			// Conditions are checked against the screen's combatant; a failed check returns false
			// without adding any slot choice.
			if (CheckConditions(parent.Screen.Combatant))
			{
				return settings.GetSlotContent(this, parent, choices, layout, emptyLayout, unavailableLayout, dragSettings, portraitSettings);
			}

			return false;
		}

		/// <summary>
		/// Gets the type content.
		/// </summary>
		/// <param name="parent">Menu part.</param>
		/// <param name="choices">Choices.</param>
		/// <param name="layout">Layout.</param>
		/// <param name="useNewLayout">Use new layout.</param>
		/// <param name="newLayout">New layout.</param>
		/// <param name="typeDisplay">Type display.</param>
		public virtual void GetTypeContent(BaseSimpleTypeMenuPart parent, List<UIButtonInputContent> choices, ORKButtonContentLayout layout, bool useNewLayout, ORKButtonContentLayout newLayout, MenuTypeDisplay typeDisplay)
		{
			settings.GetTypeContent(this, parent, choices, layout, useNewLayout, newLayout, typeDisplay);
		}

		/// <summary>
		/// Gets the list content.
		/// </summary>
		/// <param name="parent">Menu part.</param>
		/// <param name="choices">Choices.</param>
		/// <param name="items">Items.</param>
		/// <param name="actions">Actions.</param>
		/// <param name="layout">Layout.</param>
		/// <param name="newLayout">New layout.</param>
		/// <param name="dragSettings">Drag settings.</param>
		/// <param name="portraitSettings">Portrait settings.</param>
		/// <param name="typeDisplay">Type display.</param>
		/// <param name="contentSorter">Content sorter.</param>
		/// <param name="addEquipped">Add equipped.</param>
		/// <param name="equippedHighlightColor">Equipped highlight color.</param>
		/// <param name="equippedIndex">Equipped index.</param>
		public virtual void GetListContent(BaseSimpleTypeMenuPart parent, List<UIButtonInputContent> choices, List<IShortcut> items, List<int> actions, ORKButtonContentLayout layout, ORKButtonContentLayout newLayout, DragSettings dragSettings, MenuPortraitTypeSelection portraitSettings, MenuTypeDisplay typeDisplay, AdvancedContentSorter contentSorter, bool addEquipped, Color equippedHighlightColor, ref int equippedIndex)
		{
			settings.GetListContent(this, parent, choices, items, actions, layout, newLayout, dragSettings, portraitSettings, typeDisplay, contentSorter, addEquipped, equippedHighlightColor, ref equippedIndex);
		}

		#endregion

		#region layout

		/// <summary>
		/// Gets the slot content layout.
		/// </summary>
		/// <returns>The slot content layout.</returns>
		/// <param name="layout">Layout.</param>
		public virtual ORKSlotButtonContentLayout GetSlotContentLayout(ORKSlotButtonContentLayout layout)
		{
			if (ownSlotContentLayout)
			{
				return slotContentLayout;
			}

			return layout;
		}

		/// <summary>
		/// Gets the empty content layout.
		/// </summary>
		/// <returns>The empty content layout.</returns>
		/// <param name="layout">Layout.</param>
		public virtual ORKSlotButtonContentLayout GetEmptyContentLayout(ORKSlotButtonContentLayout layout)
		{
			if (ownSlotContentLayout)
			{
				// With an own slot layout but no separate empty layout, the slot's own layout is
				// reused rather than the caller's empty layout.
				return (useEmptyLayout) ? emptyContentLayout : slotContentLayout;
			}

			return layout;
		}

		/// <summary>
		/// Gets the unavailable content layout.
		/// </summary>
		/// <returns>The unavailable content layout.</returns>
		/// <param name="layout">Layout.</param>
		public virtual ORKSlotButtonContentLayout GetUnavailableContentLayout(ORKSlotButtonContentLayout layout)
		{
			if (ownSlotContentLayout)
			{
				return (useUnavailableLayout) ? unavailableContentLayout : slotContentLayout;
			}

			return layout;
		}

		/// <summary>
		/// Uses the new type content layout.
		/// </summary>
		/// <returns><c>true</c>, if new type content layout was used, <c>false</c> otherwise.</returns>
		/// <param name="parentUseNewTypeContentLayout">If set to <c>true</c> parent use new type content layout.</param>
		public virtual bool UseNewTypeContentLayout(bool parentUseNewTypeContentLayout)
		{
			if (ownTypeContentLayout)
			{
				return useNewTypeContentLayout;
			}

			return parentUseNewTypeContentLayout;
		}

		/// <summary>
		/// Gets the type content layout.
		/// </summary>
		/// <returns>The type content layout.</returns>
		/// <param name="layout">Layout.</param>
		public virtual ORKButtonContentLayout GetTypeContentLayout(ORKButtonContentLayout layout)
		{
			if (ownTypeContentLayout)
			{
				return typeContentLayout;
			}

			return layout;
		}

		/// <summary>
		/// Gets the new type content layout.
		/// </summary>
		/// <returns>The new type content layout.</returns>
		/// <param name="layout">Layout.</param>
		public virtual ORKButtonContentLayout GetNewTypeContentLayout(ORKButtonContentLayout layout)
		{
			if (ownTypeContentLayout)
			{
				return (useNewTypeContentLayout) ? newTypeContentLayout : typeContentLayout;
			}

			return layout;
		}

		/// <summary>
		/// Gets the list content layout.
		/// </summary>
		/// <returns>The list content layout.</returns>
		/// <param name="layout">Layout.</param>
		public virtual ORKButtonContentLayout GetListContentLayout(ORKButtonContentLayout layout)
		{
			if (ownListContentLayout)
			{
				return contentLayout;
			}

			return layout;
		}

		/// <summary>
		/// Gets the new list content layout.
		/// </summary>
		/// <returns>The new list content layout.</returns>
		/// <param name="layout">Layout.</param>
		public virtual ORKButtonContentLayout GetNewListContentLayout(ORKButtonContentLayout layout)
		{
			if (ownListContentLayout)
			{
				return (useNewContentLayout) ? newContentLayout : contentLayout;
			}

			return layout;
		}

		#endregion

		#endregion

		#endregion
	}
}
