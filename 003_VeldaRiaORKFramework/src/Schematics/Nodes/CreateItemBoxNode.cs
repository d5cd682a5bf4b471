using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using VeldaRia.Makinom.Components;
using VeldaRia.ORKFramework.Components;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	/// <summary>
	/// Schematic node: Create item box.
	/// </summary>
	[EditorHelp("Create Item Box",
	            "Adds an 'Item Collector' component using 'Box' collection type to a defined game object.\n" +
	            "The created item box can optionally use a box ID to keep track of it's content " +
	            "(or access an already created item box of the same box ID).", "")]
	[NodeInfo("Inventory/Item Box")]
	public class CreateItemBoxNode : BaseSchematicNode
	{
		#region Variables
		[EditorHelp("Use Box ID", "Set a 'Box ID' for the created item box.\n" +
		            "The box ID is used to keep track of the contents of the item box.\n" +
		            "If item boxes share the same box ID, their content will also be shared.\n" +
		            "The box ID is used game-wide, i.e. also in different scenes.\n" +
		            "You can use the box ID to change the content in schematics.")]
		/// <summary>
		/// Option using the box ID for the item box.
		/// </summary>
		public bool useBoxID = false;

		[EditorHelp("Box ID", "Define the box ID that will be used.\n" +
		            "Box ID's are defined in the 'Item Collector' of the item box and are used to remember the content of the box.")]
		[EditorCondition("useBoxID", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		/// <summary>
		/// The box ID of the item box.
		/// </summary>
		public StringValue<SchematicObjectSelection> boxID;

		[EditorSeparator]
		[EditorTitleLabel("Add To Game Object")]
		/// <summary>
		/// The game objects the item collector component will be added to.
		/// </summary>
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		[EditorHelp("Use Default Start Settings", "Use the default start settings defined in 'Inventory > Inventory Settings'.")]
		[EditorSeparator]
		[EditorTitleLabel("Item Collector Start Settings")]
		/// <summary>
		/// Option using the item collector default settings.
		/// </summary>
		public bool useDefaultStartSettings = false;

		[EditorCondition("useDefaultStartSettings", false)]
		[EditorEndCondition]
		/// <summary>
		/// The item collector start settings.
		/// </summary>
		public BaseInteractionComponent.StartSettings startSettings = new BaseInteractionComponent.StartSettings(true);
		#endregion

		#region Methods
		/// <summary>
		/// Executes the node.
		/// </summary>
		/// <param name="schematic">Schematic calling the node.</param>
		public override void Execute(Schematic schematic)
		{
			// Null objects in the selection are skipped.
			var gameObjects = usedObject.GetObjects(schematic);
			
			for(int i = 0; i < gameObjects.Count; ++i)
			{
				if(gameObjects[i] != null)
				{
					// A new component is added on every run, so running this node twice on the
					// same object adds a second collector.
					ItemCollector component = gameObjects[i].AddComponent<ItemCollector>();
					
					component.settings.collectionType = ItemCollectorType.Box;
					// The item list is emptied so the box starts with no preset items. Its content
					// comes from the box ID or from later changes.
					component.settings.item = new ItemGain<GameObjectSelection>[0];
					
					if(useDefaultStartSettings)
					{
						// With the global default switched off, the node falls back to starting on
						// interaction and turning the starting object.
						if(ORK.InventorySettings.itemCollection.useDefaultStartSettings)
						{
							component.startSettings.SetData(
							    ORK.InventorySettings.itemCollection.defaultStartSettings.GetData());
						}
						else
						{
							component.startSettings.interactStartSetting.isInteract = true;
							component.startSettings.turnStartingObject = true;
						}
					}
					else
					{
						component.startSettings.SetData(startSettings.GetData());
					}
					
					if(useBoxID)
					{
						// The box ID is stored as the scene GUID. Boxes given the same ID share
						// their content, as the help text says.
						component.UseSceneGUID = true;
						component.SceneGUID = boxID.GetValue(schematic);
					}
					else
					{
						component.UseSceneGUID = false;
					}
				}
			}
			
			// The list of objects is handed back to the pool after use, so it must not be kept or
			// used after this point.
			Maki.Pooling.GameObjectLists.Add(gameObjects);
			
			schematic.NodeFinished(next);
		}
		
		/// <summary>
		/// Help for the editor.
		/// </summary>
		/// <returns>Details about the node.</returns>
		public override string GetNodeDetails()
		{
			return usedObject + ": " + (useBoxID ? boxID.ToString() : "No box ID");
		}
		#endregion
	}
}
