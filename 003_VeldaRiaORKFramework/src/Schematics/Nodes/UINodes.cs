using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.ORKFramework.UI;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Node for adding a text to the in-game console.
	/// </summary>
	[EditorHelp("Add Console Line", "Adds a text to the in-game console.", "")]
	[NodeInfo("UI/Console")]
	public class AddConsoleLineNode : BaseSchematicNode
	{
		/********** EDITOR VARIABLES BEGIN **********/
		/// <summary>Selection of the combatant's consoles to use.</summary>
		[EditorCondition("useCombatantConsole", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject;
		/// <summary>The console type the text will be displayed at.</summary>
		[EditorHelp("Console Type", "Select the console type this text will be displayed in.", "")]
		public AssetSelection<ConsoleTypeAsset> type = new AssetSelection<ConsoleTypeAsset>();
		/// <summary>Variable object data.</summary>
		[EditorSeparator]
		public VariableOrigin<SchematicObjectSelection> variable = new VariableOrigin<SchematicObjectSelection>();
		/// <summary>Text of the console line.</summary>
		[EditorHelp("Text", "The text that will be added to the console.", "")]
		public LanguageData<TextContent> text = new LanguageData<TextContent>();

		/// <summary>If the console of the combatant should be used.</summary>
		[EditorHelp("Use Combatant Consoles", "Add the text to the console of a combatant.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Combatant Settings")]
		public bool useCombatantConsole = false;
		/********** EDITOR VARIABLES END **********/

		/// <summary>
		/// Executes the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic that executes this node.</param>
		public override void Execute(Schematic schematic)
		{
			// get UIText
			UIText uiText = new UIText(this.text.Current, schematic, -1, this.variable.GetFirstHandler(schematic));
			// check consoletype
			if (this.useCombatantConsole && ORK.ConsoleSettings.useCombatantConsoles)
			{
				// get combatants
				List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
				// Every selected combatant gets the same line; an empty selection adds nothing,
				// and the global console is not used as a fallback.
				for (int n = 0; n < combatants.Count; n++)
				{
					// Selections can hold null entries, which are skipped rather than stopping the
					// loop.
					if (combatants[n] != null)
					{
						// add console line
						combatants[n].Console.AddLine(uiText.Text, this.type);
					}
				}
			}
			else if (ORK.Game.Console.Enabled)
			{
				// add console line
				ORK.Game.Console.AddLine(uiText.Text, this.type);
			}
			// finish node
			schematic.NodeFinished(this.next);
		}
		/// <summary>
		/// Returns the details text.
		/// </summary>
		/// <returns>Details text.</returns>
		public override string GetNodeDetails()
		{
			// Shows the console type and text asset as stored, not the text after variable
			// replacement.
			return this.type + ": " + this.text;
		}
	}

	/// <summary>
	/// Node for clearing text from the console.
	/// </summary>
	[EditorHelp("Clear Console", "Removes text from the in-game console.\n" +
			"Either all text of a selected console type, or all text.", "")]
	[NodeInfo("UI/Console")]
	public class ClearConsoleNode : BaseSchematicNode
	{
		/********** EDITOR VARIABLES BEGIN **********/
		/// <summary>Selection of the combatant's consoles to use.</summary>
		[EditorCondition("useCombatantConsole", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject;
		/// <summary>All console types.</summary>
		[EditorHelp("All Types", "All console types will be cleared.\n" +
				"If disabled, only a selected console type will be cleared.", "")]
		public bool all = false;
		/// <summary>The console type the text will be cleared.</summary>
		[EditorHelp("Console Type", "Select the console type this text will be displayed in.", "")]
		[EditorCondition("all", false)]
		[EditorEndCondition]
		public AssetSelection<ConsoleTypeAsset> type = new AssetSelection<ConsoleTypeAsset>();

		/// <summary>If the console of the combatant should be used.</summary>
		[EditorHelp("Use Combatant Consoles", "Clear the console of a combatant.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Combatant Settings")]
		public bool useCombatantConsole = false;
		/********** EDITOR VARIABLES END **********/

		/// <summary>
		/// Executes the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic that executes this node.</param>
		public override void Execute(Schematic schematic)
		{
			// Unlike the other console nodes, combatant mode falls through to nothing when
			// combatant consoles are disabled in settings; the global console is not cleared
			// instead.
			if (this.useCombatantConsole)
			{
				// check consoletype
				if (ORK.ConsoleSettings.useCombatantConsoles)
				{
					// get combatants
					List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
					// Clears each selected combatant's console; with no combatants found the node
					// still finishes normally.
					for (int n = 0; n < combatants.Count; n++)
					{
						if (combatants[n] != null)
						{
							// 'All' is checked per combatant so the same choice applies to every
							// selected console.
							if (this.all)
							{
								// clear all
								combatants[n].Console.Clear();
							}
							else
							{
								// clear only a type
								combatants[n].Console.Clear(this.type);
							}
						}
					}
				}
			}
			else
			{
				// The global console is cleared without an Enabled check, unlike adding a line.
				if (this.all)
				{
					// clear all
					ORK.Game.Console.Clear();
				}
				else
				{
					// clear only a type
					ORK.Game.Console.Clear(this.type);
				}
			}
			// finish node
			schematic.NodeFinished(this.next);
		}
		/// <summary>
		/// Returns the details text.
		/// </summary>
		/// <returns>Details text.</returns>
		public override string GetNodeDetails()
		{
			return (this.all ? "All Types" : this.type.ToString());
		}
	}

	/// <summary>
	/// Node for blocking the console.
	/// </summary>
	[EditorHelp("Block Console", "Blocks or unblocks the in-game console or a combatant's console from adding new lines.", "")]
	[NodeInfo("UI/Console")]
	public class BlockConsoleNode : BaseSchematicNode
	{
		/********** EDITOR VARIABLES BEGIN **********/
		/// <summary>Selection of the combatant's consoles to use.</summary>
		[EditorCondition("useCombatantConsole", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject;
		/// <summary>Should the console be blocked?</summary>
		[EditorHelp("Block/Unblock", "If enabled, blocks new lines from being added.\n" +
				"If disabled, allows adding new lines.", "")]
		public bool block = false;

		/// <summary>If the console of the combatant should be used.</summary>
		[EditorHelp("Use Combatant Consoles", "Block/unblock the console of a combatant.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Combatant Settings")]
		public bool useCombatantConsole = false;
		/********** EDITOR VARIABLES END **********/

		/// <summary>
		/// Executes the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic that executes this node.</param>
		public override void Execute(Schematic schematic)
		{
			// check consoletype
			if (this.useCombatantConsole && ORK.ConsoleSettings.useCombatantConsoles)
			{
				// get combatants
				List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
				// Every selected combatant's console is set to the same state, not toggled.
				for (int n = 0; n < combatants.Count; n++)
				{
					// Null entries are skipped.
					if (combatants[n] != null)
					{
						// block console
						combatants[n].Console.Blocked = this.block;
					}
				}
			}
			else
			{
				// block console
				ORK.Game.Console.Blocked = this.block;
			}
			// finish node
			schematic.NodeFinished(this.next);
		}
		/// <summary>
		/// Returns the details text.
		/// </summary>
		/// <returns>Details text.</returns>
		public override string GetNodeDetails()
		{
			// The combatant selection is shown only when combatant consoles are used, since it is
			// hidden otherwise.
			return (this.block ? "Block" : "Unblock") + (this.useCombatantConsole ? ": " + this.usedObject.ToString() : "");
		}
	}

	/// <summary>
	/// Node for checking if the console is blocked.
	/// </summary>
	[EditorHelp("Is Console Blocked", "Checks if the in-game console or a combatant's console is blocked.\n" +
			"If the console is blocked, 'Blocked' will be executed, otherwise 'Unblocked'.", "")]
	[NodeInfo("UI/Console",
		"Check/UI")]
	public class IsConsoleBlockedNode : BaseSchematicCheckNode
	{
		/********** EDITOR VARIABLES BEGIN **********/
		/// <summary>Selection of the combatant's consoles to use.</summary>
		[EditorCondition("useCombatantConsole", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection usedObject;

		/// <summary>If the console of the combatant should be used.</summary>
		[EditorHelp("Use Combatant Consoles", "Check the state of the console of a combatant.", "")]
		[EditorTitleLabel("Combatant Settings")]
		public bool useCombatantConsole = false;
		/********** EDITOR VARIABLES END **********/

		/// <summary>
		/// Executes the schematic node.
		/// </summary>
		/// <param name="schematic">Schematic that executes this node.</param>
		public override void Execute(Schematic schematic)
		{
			// Slot 'next' is named 'Blocked' and 'nextFail' 'Unblocked' in GetNextName, so true
			// goes to Blocked.
			if (this.Check(schematic))
			{
				// valid
				schematic.NodeFinished(this.next);
			}
			else
			{
				// invalid
				schematic.NodeFinished(this.nextFail);
			}
		}
		/// <summary>
		/// Returns the details text.
		/// </summary>
		/// <returns>Details text.</returns>
		public override string GetNodeDetails()
		{
			return (this.useCombatantConsole ? this.usedObject.ToString() : "");
		}
		/// <summary>
		/// Returns the name for a next slot.
		/// </summary>
		/// <param name="index">Index of a next slot.</param>
		/// <returns><cref>string</cref> name for a next slot.</returns>
		public override string GetNextName(int index)
		{
			// Index order must match Execute: 0 is next (blocked), 1 is nextFail (unblocked).
			if (index == 0)
			{
				return "Blocked";
			}
			else if (index == 1)
			{
				return "Unblocked";
			}
			return "";
		}
		/// <summary>
		/// Performs the check.
		/// </summary>
		/// <param name="schematic">Schematic used.</param>
		/// <returns>The check result.</returns>
		private bool Check(Schematic schematic)
		{
			// When combatant consoles are disabled in settings, the global console is checked
			// instead, even if combatant use is selected.
			if (this.useCombatantConsole && ORK.ConsoleSettings.useCombatantConsoles)
			{
				// get combatants
				List<Combatant> combatants = this.usedObject.GetCombatants(schematic);
				for (int n = 0; n < combatants.Count; n++)
				{
					// One blocked console among the selected combatants is enough to return true;
					// an empty selection yields false without checking the global console.
					if (combatants[n] != null && combatants[n].Console.Blocked)
					{
						// console is blocked
						return true;
					}
				}
			}
			else if (ORK.Game.Console.Blocked)
			{
				return true;
			}
			return false;
		}
	}
}
