/*
 * Schematic nodes that write combatants to text storage, read them back, and switch inventory
 * notifications. Saving builds a DataObject under one of the keys "combatant", "group",
 * "combatants" or "groups", chosen by saveAll and saveGroup. It serializes that object to XML,
 * optionally encrypts it with SecurityHandler.SaveGame, and writes it through TextFileSettings.
 * Loading reads the same storage, optionally decrypts it, and checks for those keys in that order.
 * It builds new Combatant and Group instances and passes them to a selected-data change. The file
 * name, file settings and the encrypt/decrypt flags must match between a save and a later load.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using ORK = VeldaRia.ORKFramework;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Schematics;
using VeldaRia.ORKFramework.Schematics.Nodes;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	// save combatant
	[EditorHelp("Save Combatant", "Saves the data of a combatant or group into a defined file, global variable or PlayerPrefs variable (string).\n" +
	                              "The data is stored as an XML-formatted string.", "")]
	[NodeInfo("Combatant/Combatant", "Value/Text File")]
	public class SaveCombatantNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
	
		[EditorHelp("Save All", "All combatants of the defined object will be saved.\n" +
		                        "If disabled, only the first found combatant will be saved.")]
		[EditorSeparator]
		public bool saveAll = false;

		[EditorHelp("Save Group", "Save the combatant's group (i.e. the combatant and all it's group members).\n" +
		                          "If disabled, only a single combatant without a group will be saved.\n" +
		                          "When loading the data, the combatant will join a new, empty group of a defined " +
		                          "faction (see 'Load Combatant' node).")]
		public bool saveGroup = false;

		[EditorSeparator]
		[EditorHelp("File Name", "Define the name of the file or key of the variable.\nThis includes the " +
		                         "file's extension, e.g. 'file.data'.", "")]
		public StringValue<SchematicObjectSelection> fileName = new StringValue<SchematicObjectSelection>();
		
		[EditorSeparator]
		public TextFileSettings fileSettings = new TextFileSettings();

		[EditorHelp("Encrypt Data", "The XML-formatted text will be encrypted (using the same encryption as save games).", "")]
		[EditorSeparator]
		public bool encryptData = false;
		
		public override void Execute(Schematic schematic)
		{
			var data = new DataObject();

			// saveAll produces arrays ("groups" or "combatants"); otherwise a single entry is
			// stored under "group" or "combatant".
			if (this.saveAll)
			{
				var list = this.usedObject.GetCombatants(schematic);

				if (this.saveGroup)
				{
					var save = new List<DataObject>();
					// Tracks groups already written. Example: three selected combatants where two
					// share a group give a "groups" array of two entries.
					var saved = new HashSet<Group>();

					for (var n = 0; n < list.Count; n++)
					{
						if (list[n] != null)
						{
							if (saved.Contains(list[n].Group) == false)
							{
								save.Add(list[n].Group.SaveGame());
								saved.Add(list[n].Group);
							}
						}
					}

					data.Set("groups", save.ToArray());
				}
				else
				{
					var save = new List<DataObject>();
					// Skips combatants that appear more than once in the selection.
					var saved = new HashSet<Combatant>();

					for (var n = 0; n < list.Count; n++)
					{
						if (list[n] != null)
						{
							if (saved.Contains(list[n]) == false)
							{
								save.Add(list[n].SaveGame());
								saved.Add(list[n]);
							}
						}
					}

					 data.Set("combatants", save.ToArray());
				}
			}
			else
			{
				// Only the first found combatant is used. If none is found, no key is set on data.
				var combatant = this.usedObject.GetCombatant(schematic);

				if (combatant != null)
				{
					if (this.saveGroup)
					{
						data.Set("group", combatant.Group.SaveGame());
					}
					else
					{
						data.Set("combatant", combatant.SaveGame());
					}
				}
			}

			if (data != null)
			{
				// The XML root is always named "combatants", whichever key was stored.
				var contents = data.ToXML("combatants");

				// Encryption covers the whole XML string, so the loading node needs decryptData
				// enabled to parse it.
				this.fileSettings.fileSettings.SaveFile(this.fileName.GetValue(schematic),
					encryptData ? Maki.SecurityHandler.SaveGame(contents) : contents);
			}

			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return this.fileName + " (" + this.fileSettings + "): " + this.usedObject;
		}
	}
	
	// load combatant
	[EditorHelp("Load Combatant", "Loads the data of a combatant or group from a file, global variable or PlayerPrefs variable (string) and " +
	                              "store the new combatants into selected data.\nThe data is loaded from an XML-formatted string.", "")]
	[NodeInfo("Combatant/Combatant", "Value/Text File")]
	public class LoadCombatantNode : BaseSchematicNode
	{
		#region --- inspector properties ---

		[EditorFoldout("Selected Data Settings", "Define which selected data will be changed.", "")]
		[EditorEndFoldout]
		public SelectedDataChange<SchematicObjectSelection> dataChange = new SelectedDataChange<SchematicObjectSelection>();
		
		/// <summary>
		/// Used only for single or array-loaded combatants, not for saved groups. Each such
		/// combatant gets its own new Group of this faction, or a plain Group when no faction is
		/// stored.
		/// </summary>
		[EditorHelp("Faction", "Select the faction that will be used for combatants that are loaded without their group.", "")]
		[EditorSeparator]
		[EditorCondition("dataChange.changeType", ListChangeType.Remove)]
		[EditorElseCondition]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();

		[EditorHelp("Load Positions", "If the combatants where spawned when saving, the combatants will be spawed at their saved positions.")]
		public bool loadPositions = true;
		
		[EditorSeparator]
		[EditorHelp("File Name", "Define the name of the file or key of the variable.\nThis includes the " +
		                         "file's extension, e.g. 'file.data'.", "")]
		public StringValue<SchematicObjectSelection> fileName = new StringValue<SchematicObjectSelection>();
		
		[EditorSeparator]
		public TextFileSettings fileSettings = new TextFileSettings();

		[EditorHelp("Decrypt Data", "The XML-formatted text will be decrypted (using the same encryption as save games).", "")]
		[EditorSeparator]
		[EditorEndCondition]
		public bool decryptData = false;
		
		#endregion --- inspector properties ---

		public override void Execute(Schematic schematic)
		{
			// remove
			if (ListChangeType.Remove == this.dataChange.changeType)
			{
				this.dataChange.Change(null, schematic, true);
			}
			else
			{
				var contents = this.fileSettings.fileSettings.LoadFile(
					this.fileName.GetValue(schematic));

				// Missing or empty content changes no selected data, but the node still continues.
				if (!string.IsNullOrEmpty(contents))
				{
					var data = new XMLParser(decryptData ? Maki.SecurityHandler.LoadGame(contents) : contents).Parse();

					// The first matching key wins.
					if (data.Contains<DataObject>("combatant"))
					{
						var save = data.GetFile("combatant");

						var combatant = new Combatant(save, this.loadPositions,
							this.faction.StoredAsset != null ? new Group(this.faction.StoredAsset.Settings) :
							new Group());

						this.dataChange.Change(combatant, schematic, true);
					}
					else if (data.Contains<DataObject>("group"))
					{
						var save = data.GetFile("group");
						var group = new Group(save);

						// Members are restored from the same DataObject that created the group,
						// using the loadPositions flag.
						group.LoadMembers(save, this.loadPositions);

						var combatants = new List<Combatant>();
						// GetMembers fills the list passed by ref with the group's members.
						group.GetMembers(MenuCombatantScope.Group, ref combatants);

						this.dataChange.Change(combatants, schematic, true);
					}
					else if (data.ContainsArray<DataObject>("combatants"))
					{
						var list = new List<Combatant>();
						var save = data.GetFileArray("combatants");

						for (var n = 0; n < save.Length; n++)
						{
							var combatant = new Combatant(save[n], this.loadPositions,
								this.faction.StoredAsset != null ? new Group(this.faction.StoredAsset.Settings) : 
								new Group());

							list.Add(combatant);
						}

						this.dataChange.Change(list, schematic, true);
					}
					else if (data.ContainsArray<DataObject>("groups"))
					{
						var list = new List<Combatant>();
						var save = data.GetFileArray("groups");

						for (var n = 0; n < save.Length; n++)
						{
							var group = new Group(save[n]);
							group.LoadMembers(save[n], this.loadPositions);

							// Members of every loaded group are added to one shared list, which is
							// applied as a single change.
							group.GetMembers(MenuCombatantScope.Group, ref list);
						}

						this.dataChange.Change(list, schematic, true);
					}
				}
			}

			schematic.NodeFinished(this.next);
		}
		
		public override string GetNodeDetails()
		{
			return this.fileName + " (" + this.fileSettings + "): " + this.dataChange;
		}
	}
	
	// combatant inventory notifications
	[EditorHelp("Combatant Inventory Notifications", "Show or block inventory notifications of a combatant.\n" +
	                                                 "By default, only inventory notifications of the player group are shown.\n" +
	                                                 "Use this node to also show notifications for non-player combatants" +
	                                                 " (or block the player's inventory notifications).", "")]
	[NodeInfo("Combatant/Combatant", "Inventory/Inventory", "UI/Dialogue")]
	public class CombatantInventoryNotificationsNode : BaseSchematicNode
	{
		#region --- inspector properties ---

		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		/// <summary>
		/// The flag is written to each combatant's inventory and stays set after the node has run.
		/// </summary>
		[EditorHelp("Show Notifications", "If enabled, this combatant's inventory changes will show notifications.\n" +
		                                  "If disabled, the combatant's inventory changes will not show notifications.", "")]
		[EditorSeparator]
		[EditorEndCondition]
		public bool showNotifications = true;

		#endregion --- inspector properties ---

		public override void Execute(Schematic schematic)
		{
			var list = this.usedObject.GetCombatants(schematic);

			for (var n = 0; n < list.Count; n++)
			{
				if (list[n] != null)
				{
					// Null entries in the resolved combatant list are skipped.
					list[n].Inventory.showNotifications = this.showNotifications;
				}
			}

			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return this.usedObject + ": " + this.showNotifications.ToString();
		}
	}
}
