/*
 * Switches the single class of each combatant picked by usedObject. The new class comes either
 * from the first class shortcut in selected data or from the chosen class asset, and is applied
 * through the shared changeOptions. SetData fills the asset selection and the options from stored
 * data before Execute uses them. Execute always continues to next, even when no class was found
 * and nothing changed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Change Class (Single)", "Change the class of a combatant.\nThis changes the single-class feature, not class slots.", "")]
	[NodeInfo("Combatant/Class")]
	public class ChangeClassNode : BaseSchematicNode
	{
		[EditorTitleLabel("Combatant")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		[EditorHelp("Use Selected Data", "Use a class stored in selected data.", "")]
		[EditorSeparator]
		public bool useSelectedData = false;
		[EditorCondition("useSelectedData", true)]
		[EditorAutoInit()]
		public SelectedData<SchematicObjectSelection> selectedData;
		[EditorSeparator()]
		[EditorHelp("Class", "Select the class the combatant will change to.", "")]
		[EditorElseCondition()]
		[EditorEndCondition()]
		public AssetSelection<ClassAsset> newClass = new AssetSelection<ClassAsset>();
		[EditorSeparator]
		public ClassChangeOptions changeOptions = new ClassChangeOptions();

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			// Loading happens only when a 'change' sub-object exists. The class is read from its
			// nested 'newClass' file, while the options read from the 'change' file itself.
			if (data.Contains<DataObject>("change"))
			{
				DataObject file = data.GetFile("change");
				newClass.SetData(file.GetFile("newClass"));
				changeOptions.SetData(file);
			}
		}

		/// <summary>
		/// With selected data, only the first stored class is used. Null targets are skipped there,
		/// and in the asset branch below.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			List<Combatant> targets = usedObject.GetCombatants(schematic);

			if (useSelectedData)
			{
				ClassShortcut selectedClass = selectedData.GetSelectedDataSingle<ClassShortcut>(schematic, SelectedDataHelper.GetFirst<ClassShortcut>);

				// If selected data holds no class shortcut, nothing changes. The asset selection
				// is not tried as a fallback, because that branch only runs when useSelectedData
				// is off.
				if (selectedClass != null)
				{
					for (int i = 0; i < targets.Count; i++)
					{
						if (targets[i] != null)
						{
							changeOptions.Change(targets[i], selectedClass.Settings);
						}
					}
				}
			}
			else if (newClass.StoredAsset != null)
			{
				for (int i = 0; i < targets.Count; i++)
				{
					if (targets[i] != null)
					{
						changeOptions.Change(targets[i], newClass.StoredAsset.Settings);
					}
				}
			}

			schematic.NodeFinished(next);
		}

		/// <summary>
		/// This shows the asset selection text even when useSelectedData is on.
		/// </summary>
		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + newClass.ToString();
		}
	}
}
