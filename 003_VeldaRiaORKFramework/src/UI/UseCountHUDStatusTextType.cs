/*
 * Builds HUD text for the use count of an item or ability shortcut, shown only when that content
 * has a use count. GetContent fills content codes, the current and maximum use counts, and
 * variable codes from either the content's own variables or the configured variable origin.
 * Register subscribes notify to use count changes when the template shows a use count. With
 * content variables on, it also subscribes to variable changes and records them in the pooled
 * handler list. Unregister removes only the use count subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;

using VeldaRia.Makinom;
using static VeldaRia.Makinom.Maki.Pooling;

using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Use count.
	/// </summary>
	[EditorSettingInfo("Use Count", "The use count of an ability or item.\n" +
		"Only displayed when the ability/item uses use count.")]
	public class UseCountHUDStatusTextType : BaseHUDStatusTextType
	{
		/// <summary>
		/// Use the icon of the ability/item.
		/// </summary>
		[EditorHelp("Use Content Icon", "Use the icon of the ability/item.")]
		public bool useContentIcon = true;
		/// <summary>
		/// Use content variables.
		/// </summary>
		[EditorHelp("Use Content Variables", "Use variables attached to the ability/item for variable text codes.", "")]
		[EditorSeparator]
		public bool useContentVariables = false;
		/// <summary>
		/// The text.
		/// </summary>
		[EditorHelp("Text", "The text that will be displayed.")]
		[EditorLabel("Content:\n" +
			"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
			"Use Count:\n" +
			"<usecount> = use count, <usecountmax> = maximum use count")]
		[EditorLanguageExport("HUDText")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		/// <inheritdoc />
		public override bool ShowVariableOrigin
		{
			// The variable origin setting is hidden while the content's own variables are used.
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
			// GetContent tries the item first and only tries the user as an ability when it is not
			// an item; either kind returns null when HasUseCount is false.
			ItemShortcut item = ItemShortcut.GetItemShortcut(call.User);
			if (item != null)
			{
				if (item.HasUseCount)
				{
					UIText local = this.text.Current;
					local.ReplaceContent(item);

					if (this.useContentIcon)
					{
						local.UseContentIcons(item);
					}

					// Both counts go through the global integer number formatting, e.g. 3 of 5
					// remaining uses gives <usecount> 3 and <usecountmax> 5.
					local.Replace("<usecountmax>", ORK.TextDisplaySettings.numberFormatting.FormatInt(item.MaxUseCount));
					local.Replace("<usecount>", ORK.TextDisplaySettings.numberFormatting.FormatInt(item.UseCount));

					// With content variables on, codes read the item's variables, or no handler
					// when it has none.
					if (this.useContentVariables)
					{
						local.ReplaceSpecials(item.HasVariables ? item.Variables : null);
					}
					else
					{
						local.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
					}

					return local;
				}
			}
			else
			{
				AbilityShortcut ability = AbilityShortcut.GetAbilityShortcut(call.User);
				if (ability != null)
				{
					if (ability.HasUseCount)
					{
						UIText local = this.text.Current;
						local.ReplaceContent(ability);

						if (this.useContentIcon)
						{
							local.UseContentIcons(ability);
						}

						local.Replace("<usecountmax>", ORK.TextDisplaySettings.numberFormatting.FormatInt(ability.MaxUseCount));
						local.Replace("<usecount>", ORK.TextDisplaySettings.numberFormatting.FormatInt(ability.UseCount));

						if (this.useContentVariables)
						{
							local.ReplaceSpecials(ability.HasVariables ? ability.Variables : null);
						}
						else
						{
							local.ReplaceSpecials(this.variableOrigin.GetFirstHandler(call));
						}

						return local;
					}
				}
			}

			return null;
		}

		/// <inheritdoc />
		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers, ref bool isTimeUpdate)
		{
			// The base registration is skipped when the content's variables take the place of the
			// variable origin.
			if (!this.useContentVariables)
			{
				base.Register(call, notify, ref unregisterHandlers, ref isTimeUpdate);
			}

			// Register and Unregister test for an ability first, whereas GetContent tests for an
			// item first.
			AbilityShortcut ability = AbilityShortcut.GetAbilityShortcut(call.User);
			if (ability != null)
			{
				// The "<usecount" prefix covers both <usecount> and <usecountmax>, so either code
				// subscribes to use count changes.
				if (this.text.Current.text.Contains("<usecount"))
				{
					ability.UseCountChanged += notify;
				}

				if (this.useContentVariables)
				{
					// The ability's variable changes fire notify, and the handler list is taken
					// from the pool on first need and records these variables.
					ability.Variables.Changed += notify;

					if (unregisterHandlers == null)
					{
						unregisterHandlers = VariableHandlerLists.Get();
					}
					unregisterHandlers.Add(ability.Variables);
				}
			}
			else
			{
				ItemShortcut item = ItemShortcut.GetItemShortcut(call.User);
				if (item != null)
				{
					if (this.text.Current.text.Contains("<usecount"))
					{
						item.UseCountChanged += notify;
					}

					if (this.useContentVariables)
					{
						// Same as for abilities: the item's variables notify on change and are
						// recorded in the pooled handler list.
						item.Variables.Changed += notify;

						if (unregisterHandlers == null)
						{
							unregisterHandlers = VariableHandlerLists.Get();
						}
						unregisterHandlers.Add(item.Variables);
					}
				}
			}
		}

		/// <inheritdoc />
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> unregisterHandlers)
		{
			// Removal repeats Register's "<usecount" check, so the template must be unchanged
			// between the two calls. Variable subscriptions are left to the handlers recorded in
			// unregisterHandlers.
			base.Unregister(call, notify, ref unregisterHandlers);

			AbilityShortcut ability = AbilityShortcut.GetAbilityShortcut(call.User);
			if (ability != null)
			{
				if (this.text.Current.text.Contains("<usecount"))
				{
					ability.UseCountChanged -= notify;
				}
			}
			else
			{
				ItemShortcut item = ItemShortcut.GetItemShortcut(call.User);
				if (item != null)
				{
					if (this.text.Current.text.Contains("<usecount"))
					{
						item.UseCountChanged -= notify;
					}
				}
			}
		}
	}
}
