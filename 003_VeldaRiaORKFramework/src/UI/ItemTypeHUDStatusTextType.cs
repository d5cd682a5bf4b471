/*
 * Builds HUD text for an item type, read from an inventory shortcut's main or secondary type or
 * from an ItemType user directly. GetContent fills content codes from the type and its parent and
 * optionally uses the type's icons. Variable codes resolve either against the shortcut's own
 * variables or against the configured variable origin, depending on useContentVariables. Register
 * follows the same choice: it subscribes to the shortcut's variable changes and records them in
 * the handler list, or it falls back to the base registration.
 */
using UnityEngine;
using System.Collections.Generic;

using VeldaRia.Makinom;
using static VeldaRia.Makinom.Maki.Pooling;

using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Item type status text type.
	/// </summary>
	[EditorSettingInfo("Item Type", "Displays information of an item type or a shortcut's item type or secondary item types.")]
	public class ItemTypeHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// Use the icon of the ItemType.
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the item type.")]
		public bool useContentIcon = true;
		/// <summary>
		/// Use content variables.
		/// </summary>
		[EditorHelp("Use Content Variables", "Use variables attached to the shortcut for variable text codes (only for items, equipment and abilities).", "")]
		[EditorSeparator]
		public bool useContentVariables = false;
		/// <summary>
		/// Use secondary type.
		/// </summary>
		[EditorHelp("Use Secondary Type", "Use a secondary item type of a defined index (e.g. index 0 for the 1st secondary item type).\n" +
			"No item type will be displayed if no secondary type for the defined index exists." +
			"If disabled, uses the main item type.\n" +
			"Only used when displaying the item type of a shortcut.")]
		[EditorSeparator]
		public bool useSecondaryType = false;
		/// <summary>
		/// Index of secondary type.
		/// </summary>
		[EditorLimit(0)]
		[EditorCondition("useSecondaryType", true)]
		[EditorHelp("Secondary Type Index", "Define the index of the secondary type that will be used.\n" +
			"e.g. index 0 for the 1st secondary item type, index 1 for the 2nd secondary item type, etc.\n" +
			"No item type will be displayed if no secondary type for the defined index exists.")]
		[EditorEndCondition]
		public int secondaryTypeIndex = 0;
		/// <summary>
		/// The text.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorLabel("Item Type:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"Parent Item Type:\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		/// <inheritdoc />
		public override bool ShowVariableOrigin
		{
			// The variable origin setting is hidden while content variables are chosen, since
			// variable codes then come from the shortcut.
			get
			{
				return (!this.useContentVariables);
			}
		}

		/// <inheritdoc />
		protected override string Text
		{
			get
			{
				return this.text.Current.text;
			}
		}

		/// <inheritdoc />
		public override UIText GetContent(DataCall call)
		{
			// Users converting to an inventory shortcut take this branch; any other user only
			// produces text if it is an ItemType itself.
			IInventoryShortcut shortcut = call.User.ToInventoryShortcut();

			if (shortcut != null)
			{
				// secondaryTypeIndex 0 means the first secondary item type; a null result from
				// either lookup returns null.
				ItemType type = (this.useSecondaryType ? shortcut.GetSecondaryItemType(this.secondaryTypeIndex) : shortcut.ItemType);

				if (type != null)
				{
					UIText local = this.text.Current;
					local.ReplaceContent(type, type.ParentType);

					if (this.useContentIcon)
					{
						local.UseContentIcons(type);
					}

					if (this.useContentVariables)
					{
						IVariableSource vs = shortcut;
						// With content variables on, codes read the shortcut's own variables, or
						// no handler when the shortcut holds none.
						local.ReplaceSpecials(vs != null && vs.HasVariables ? vs.Variables : null);
					}
					else
					{
						local.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
					}

					return local;
				}
			}
			else if (call.User is ItemType)
			{
				ItemType type = (ItemType)call.User;

				UIText local = this.text.Current;
				local.ReplaceContent(type, type.ParentType);

				if (this.useContentIcon)
				{
					local.UseContentIcons(type);
				}

				if (this.useContentVariables)
				{
					// A bare item type has no attached variables, so with content variables on the
					// codes are resolved against no handler.
					local.ReplaceSpecials((VariableHandler)null);
				}
				else
				{
					local.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
				}
				
				return local;
			}

			return null;
		}

		/// <inheritdoc />
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			// The base registration is skipped when the shortcut's variables take the place of the
			// variable origin.
			if (!this.useContentVariables)
			{
				base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			}

			IInventoryShortcut shortcut = call.User.ToInventoryShortcut();

			if (shortcut != null)
			{
				// The same type lookup as GetContent, so no subscription happens when that lookup
				// would display nothing.
				ItemType type = (this.useSecondaryType ? shortcut.GetSecondaryItemType(this.secondaryTypeIndex) : shortcut.ItemType);

				if (type != null)
				{
					if (this.useContentVariables)
					{
						IVariableSource vs = shortcut;
						if (vs != null)
						{
							// Variable changes on the shortcut fire notify; the handler list is
							// taken from the pool on first need and records these variables for
							// later release.
							vs.Variables.Changed += notify;

							if (unregisterHandlers == null)
							{
								unregisterHandlers = VariableHandlerLists.Get();
							}
							unregisterHandlers.Add(vs.Variables);
						}
					}
				}
			}
		}
	}
}
