using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Describes console texts for inventory.
	/// </summary>
	public class ConsoleTextInventory : BaseData
	{
		/// <summary>
		/// Enables or disables this console text.
		/// </summary>
		[EditorHelp("Enabled", "Display this console text.", "")]
		public bool enabled = true;
		/// <summary>
		/// Select the type of the console to display this text.
		/// </summary>
		[EditorHelp("Console Type", "Select the console type this text will be displayed in.", "")]
		[EditorCondition("enabled", true)]
		public AssetSelection<ConsoleTypeAsset> type = new AssetSelection<ConsoleTypeAsset>();
		/// <summary>
		/// Text displayed in the console.
		/// </summary>
		[EditorHelp("Text", "The text used to display an inventory change.", "")]
		[EditorSeparator]
		[EditorLabel("Item:\n" +
					"<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
					"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'\n" +
					"<quantity> = quantity\n" +
					"Users:\n" +
					"<usernames> = member name list")]
		[EditorEndCondition]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ConsoleTextInventory()
		{

		}
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="text">Text to display.</param>
		public ConsoleTextInventory(string text)
		{
			// enabled keeps its default of true.
			this.text = new LanguageData<TextContent>(text);
		}

		/// <summary>
		/// Prints an inventory change.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="quantity">Quantity.</param>
		public void Print(Combatant owner, IContent shortcut, string quantity)
		{
			// Unlike action texts, inventory texts have no distance check. They are skipped only
			// when disabled or when neither the shared console nor combatant consoles are in use.
			if (this.enabled && 
				(ORK.ConsoleSettings.useCombatantConsoles ||
				ORK.Game.Console.Enabled))
			{
				// text settings	
				UIText ct = this.text.Current;
				// parse placeholders
				ct.ReplaceContent(shortcut);
				// ownInventoryOwnerNames picks the console's own name settings for <usernames>
				// instead of the general combatant name list.
				ct.Replace("<usernames>", ORK.ConsoleSettings.ownInventoryOwnerNames ?
					ORK.ConsoleSettings.inventoryOwnerNames.GetName(owner) :
					ORK.TextDisplaySettings.combatantNameList.GetName(owner));
				// quantity is inserted exactly as given, so any number formatting is up to the
				// caller.
				ct.Replace("<quantity>", quantity);
				// battle console
				if (ORK.Game.Console.Enabled)
				{
					ORK.Game.Console.AddLine(ct.Text, this.type);
				}
				// combatant console
				if (ORK.ConsoleSettings.useCombatantConsoles)
				{
					owner.Console.AddLine(ct.Text, this.type);
				}
			}
		}
		/// <summary>
		/// Prints an inventory change.
		/// </summary>
		/// <param name="owners">Owners.</param>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="quantity">Quantity.</param>
		public void Print(List<Combatant> owners, IContent shortcut, string quantity)
		{
			if (this.enabled && 
				(ORK.ConsoleSettings.useCombatantConsoles ||
				ORK.Game.Console.Enabled))
			{
				// text settings	
				UIText ct = this.text.Current;
				// parse placeholders
				ct.ReplaceContent(shortcut);
				// Same choice of name source as the single-owner overload, applied to the whole
				// list.
				ct.Replace("<usernames>", ORK.ConsoleSettings.ownInventoryOwnerNames ?
					ORK.ConsoleSettings.inventoryOwnerNames.GetNames(owners) :
					ORK.TextDisplaySettings.combatantNameList.GetNames(owners));
				ct.Replace("<quantity>", quantity);
				// battle console
				if (ORK.Game.Console.Enabled)
				{
					ORK.Game.Console.AddLine(ct.Text, this.type);
				}
				// combatant console
				if (ORK.ConsoleSettings.useCombatantConsoles && owners != null)
				{
					for (int n = 0; n < owners.Count; n++)
					{
						if (owners[n] != null)
						{
							// Every listed owner gets the same line, so an owner listed twice gets
							// it twice.
							owners[n].Console.AddLine(ct.Text, this.type);
						}
					}
				}
			}
		}
	}
}
