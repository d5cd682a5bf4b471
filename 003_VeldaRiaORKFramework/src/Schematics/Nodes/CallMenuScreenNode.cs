/*
 * Opens a configured menu screen from a schematic, optionally with a chosen user combatant and an
 * inventory exchange between two sources. Execute either assigns the user directly from the object
 * selection or first shows a combatant selection whose callback, CombatantSelected, continues the
 * work. Both paths end in CallMenuScreen, which chooses a plain or an exchange display and decides
 * whether the schematic waits for the screen. The selection path keeps the running schematic in a
 * field so the callback can reach it. GetInventory resolves each exchange side to an inventory,
 * and the node continues at once when no screen asset is set.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using UnityEngine;
	using System.Collections.Generic;
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;
	using VeldaRia.ORKFramework.UI;
	using VeldaRia.ORKFramework.Components;

	[EditorHelp("Call Menu Screen", "Calls a menu screen.", ""), NodeInfo("UI/Menu")]
	public class CallMenuScreenNode : BaseSchematicNode
	{
		[EditorHelp("Menu Screen", "Select the menu screen that will be called.", "")]
		public AssetSelection<MenuScreenAsset>					screen = new AssetSelection<MenuScreenAsset>();
		[EditorHelp("Wait", "Wait for the menu screen to be closed before this schematic continues.\nIf disabled, the schematic will continue immediately.", "")]
		public bool												wait = true;
		[EditorHelp("Inventory Exchange", "The selected menu screen contains an 'Inventory Exchange' menu part to allow exchanging items between 2 sources, e.g. 2 combatants, a combatant and an item box, etc.\nIf enabled, you need to define the 2 inventory sources.\nThe next node will be executed if the used menu screen doesn't contain an 'Inventory Exchange' menu part or one of the inventory sources isn't available.", "")]
		public bool												isInventoryExchange = false;
		[EditorHelp("Set User", "Use a defined combatant as the user of the menu screen.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Menu Screen User (Combatant)")]
		public bool												setUser = false;
		[EditorHelp("Select Combatant", "Calls the combatant selection menu before calling the menu screen.\nIf disabled, a defined combatant will be used.", "")]
		[EditorCondition("setUser", true)]
		public bool												selectCombatant = false;
		[EditorHelp("Can Cancel", "The combatant selection can be canceled.", ""), EditorCondition("selectCombatant", true)]
		public bool												canCancelSelection = true;
		[EditorHelp("Own Com. Selection", "Define a combatant selection that will be used.\nIf disabled, the default combatant selection (menu user) will be used.", "")]
		[EditorDefaultValue(false)]
		public bool												ownSelection = false;
		[EditorHelp("Combatant Selection", "Select the combatant selection that will be used.", ""), EditorCondition("ownSelection", true), EditorEndCondition(2), EditorAutoInit]
		public AssetSelection<CombatantSelectionAsset>			selection;
		[EditorEndCondition(), EditorAutoInit]
		public SchematicObjectSelection							userObject;
		[EditorHelp("Inventory Source", "Select the source for the 1st inventory:\n- User: The menu screen's user.\n- Object: A defined object.\n- Item Box: An item box (via 'Box ID').", "")]
		[EditorSeparator]
		[EditorTitleLabel("Inventory Source 1")]
		[EditorCondition("isInventoryExchange", true)]
		public CallMenuExchangeSource							inventorySource = CallMenuExchangeSource.User;
		[EditorCondition("inventorySource", CallMenuExchangeSource.Object), EditorEndCondition(), EditorAutoInit]
		public SchematicObjectSelection							inventoryObject;
		[EditorHelp("Box ID", "Define the box ID that will be used.\nBox ID's are defined in the 'Item Collector' of the item box and are used to remember the content of the box.")]
		[EditorCondition("inventorySource", CallMenuExchangeSource.ItemBox), EditorAutoInit]
		public StringValue<SchematicObjectSelection>			boxID;
		[EditorHelp("Content Information", "Select a scene object that's used as content information (e.g. name) of the item box.", "")]
		[EditorEndCondition(), EditorAutoInit]
		public AssetSelection<SceneObjectAsset>					sceneObject;
		[EditorHelp("Inventory Source", "Select the source for the 2nd inventory:\n- User: The menu screen's user.\n- Object: A defined object.\n- Item Box: An item box (via 'Box ID').", "")]
		[EditorSeparator]
		[EditorTitleLabel("Inventory Source 2")]
		public CallMenuExchangeSource							inventorySource2 = CallMenuExchangeSource.Object;
		[EditorCondition("inventorySource2", CallMenuExchangeSource.Object), EditorEndCondition(), EditorAutoInit]
		public SchematicObjectSelection							inventoryObject2;
		[EditorHelp("Box ID", "Define the box ID that will be used.\nBox ID's are defined in the 'Item Collector' of the item box and are used to remember the content of the box.")]
		[EditorCondition("inventorySource2", CallMenuExchangeSource.ItemBox), EditorAutoInit]
		public StringValue<SchematicObjectSelection>			boxID2;
		[EditorHelp("Content Information", "Select a scene object that's used as content information (e.g. name) of the item box.", "")]
		[EditorEndCondition(2), EditorAutoInit]
		public AssetSelection<SceneObjectAsset>					sceneObject2;

		/// <summary>
		/// Holds the schematic from Execute while the combatant selection is open, so
		/// CombatantSelected can continue it; it stays null until the selection path runs, and the
		/// callback does nothing while it is null.
		/// </summary>
		private Schematic										schematic = null;
		// constructors /////
		public CallMenuScreenNode()
		{
		}
		public override void Execute(Schematic schematic)
		{
			if (screen.StoredAsset != null)
			{
				// Selection path: the menu screen is opened later from CombatantSelected, not
				// here.
				if (setUser && selectCombatant)
				{
					this.schematic = schematic;
					
					List<Combatant>	list = userObject.GetCombatants(schematic);
					// Only the first non-null combatant from the user object is handed to the
					// selection, e.g. [null, A, B] shows the selection for A; the break ends the
					// loop even if neither selection asset is set.
					for (int cc = 0; cc < list.Count; cc++)
					{
						if (list[cc] != null)
						{
							// An own selection is used only when enabled and assigned; otherwise
							// the menu user selection from the global combatant selections is the
							// fallback.
							if (this.ownSelection && this.selection.StoredAsset != null)
							{
								this.selection.StoredAsset.Settings.ShowSelect(list[cc],
											this.CombatantSelected, true);
							}
							else if (ORK.CombatantSelections.menuUser.StoredAsset != null)
							{
								ORK.CombatantSelections.menuUser.StoredAsset.Settings.ShowSelect(list[cc],
											this.CombatantSelected, true);
							}
							break;
						}
					}
					// Without waiting, the schematic moves on now while the selection stays open;
					// CallMenuScreen skips its own NodeFinished in this path so the node is not
					// finished twice.
					if (this.wait == false)
					{
						schematic.NodeFinished(this.next);
					}
				}
				else
				{
					MenuScreen	settings = screen.StoredAsset.Settings;
					// Direct path: the user is taken from the object selection with no selection
					// menu.
					if (this.setUser)
					{
						List<Combatant>	list = userObject.GetCombatants(schematic);
						for (int cc = 0; cc < list.Count; cc++)
						{
							// When the screen requires an alive user, dead combatants are passed
							// over, e.g. [dead A, alive B] sets B; if none qualifies, the screen's
							// existing Combatant is left as it is.
							if (list[cc] != null && (settings.aliveUser == false || list[cc].Status.IsDead == false))
							{
								settings.Combatant = list[cc];
								break;
							}
						}
					}
					this.CallMenuScreen(schematic, settings);
				}
			}
			else
			{
				schematic.NodeFinished(this.next);
			}
		}
		/// <summary>
		/// Callback of the combatant selection; a null combatant means the selection ended without
		/// a choice.
		/// </summary>
		private void	CombatantSelected(Combatant combatant)
		{
			if (this.schematic != null)
			{
				if (combatant == null)
				{
					// On cancel only the waiting case finishes the node here, since without
					// waiting Execute already finished it.
					if (this.wait)
					{
						this.schematic.NodeFinished(this.next);
					}
				}
				else
				{
					MenuScreen	settings = this.screen.StoredAsset.Settings;
					settings.Combatant = combatant;
					
					this.CallMenuScreen(this.schematic, settings);
				}
			}
		}
		/// <summary>
		/// Shows the screen as an inventory exchange or as a plain screen. With wait, the next node
		/// is set on the schematic and the schematic is passed to the screen, leaving continuation
		/// to the screen; without wait, the screen gets no schematic and the node finishes here
		/// unless the selection path already did so in Execute.
		/// </summary>
		private void	CallMenuScreen(Schematic schematic, MenuScreen screen)
		{
			if (this.isInventoryExchange)
			{
				// Both sources are resolved after the user was set on the screen, so a 'User'
				// source reads that combatant; either side can come back null.
				IInventoryExchange	inv = this.GetInventory(schematic, screen, inventorySource,
												this.inventoryObject, this.boxID, this.sceneObject);
				IInventoryExchange	inv2 = this.GetInventory(schematic, screen, inventorySource2,
												this.inventoryObject2, this.boxID2, this.sceneObject2);
				if (wait)
				{
					schematic.SetNextNode(this.next);
					screen.ShowInventoryExchange(schematic, inv, inv2);
				}
				else
				{
					screen.ShowInventoryExchange(null, inv, inv2);
					if (this.setUser == false || this.selectCombatant == false)
					{
						schematic.NodeFinished(this.next);
					}
				}
			}
			else
			{
				if (this.wait)
				{
					schematic.SetNextNode(this.next);
					screen.Show(schematic);
				}
				else
				{
					screen.Show(false);
					if (this.setUser == false || this.selectCombatant == false)
					{
						schematic.NodeFinished(this.next);
					}
				}
			}
		}
		/// <summary>
		/// Resolves one exchange side; returns null when the source yields nothing, e.g. no screen
		/// user and no group leader, or no matching object.
		/// </summary>
		private IInventoryExchange	GetInventory(Schematic schematic, MenuScreen screen, CallMenuExchangeSource source, SchematicObjectSelection useObject, StringValue<SchematicObjectSelection> boxID, SceneObjectAsset sceneObject)
		{
			if (source == CallMenuExchangeSource.User)
			{
				// User source: the screen's combatant first, then the active group's leader.
				if (screen.Combatant != null)
				{
					return screen.Combatant.Inventory;
				}
				else if (ORK.Game.ActiveGroup.Leader != null)
				{
					return ORK.Game.ActiveGroup.Leader.Inventory;
				}
			}
			else if (CallMenuExchangeSource.Object == source)
			{
				// Object source: a combatant on the selection wins; otherwise the first object
				// whose children hold an item collector of type Box with an existing item box
				// supplies that box's inventory.
				Combatant			co = useObject.GetCombatant(schematic);
				if (co != null)
				{
					return co.Inventory;
				}
				List<GameObject>	objects = useObject.GetObjects(schematic);
				for (int oc = 0; oc < objects.Count; oc++)
				{
					if (objects[oc] != null)
					{
						ItemCollector	ic = objects[oc].GetComponentInChildren<ItemCollector>();
						if (ic != null && ItemCollectorType.Box == ic.settings.collectionType)
						{
							if (ic.ItemBox != null)
							{
								// Clears CallCollectionFinished on the box before its inventory is
								// handed to the exchange.
								ic.ItemBox.CallCollectionFinished = false;
								return ic.ItemBox.Inventory;
							}
						}
					}
				}
			}
			else if (CallMenuExchangeSource.ItemBox == source)
			{
				// Item box source: the box is looked up in the scene data by the evaluated box ID;
				// if the lookup gives null, a new ItemBoxData created here supplies the inventory
				// instead.
				ItemBoxData	data = ORK.Game.Scene.GetItemBox(boxID.GetValue(schematic), true);
				if (data == null)
				{
					data = new ItemBoxData();
				}
				// A set scene object becomes the box's content information.
				if (sceneObject != null)
				{
					data.Content = sceneObject.Settings;
				}
				return data.Inventory;
			}
			return null;
		}
		/// <summary>
		/// Editor label: the screen name, with " (wait)" appended when waiting.
		/// </summary>
		public override string	GetNodeDetails()
		{
			return this.screen.ToString() + (this.wait ? " (wait)" : "");
		}
	}
}
