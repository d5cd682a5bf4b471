/*
 * Schematic node that reads level content from selected data, folds the current or maximum levels
 * into one integer, and branches to the first level check whose range accepts it. Link 0 is the
 * Failed link stored in next, and link n+1 belongs to levelCheck[n]. GetNextName, GetNext and
 * SetNext all use this offset, and GetNextCount is one more than the array length.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using UnityEngine;

namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	[EditorHelp("Check Selected Data Level", "Checks the level of something stored in selected data.\n"
	                                         + "E.g. Checks the level of an ability, equipment, combatant or class stored in selected data.", "")]
	[NodeInfo("Value/Selected Data")]
	public class CheckSelectedDataLevelNode : BaseSchematicNode
	{
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>("action");

		[EditorHelp("Multi Value Use", "Select how values of multiple level contents will be used:\n"
		                               + "- First: Use the first available value.\n"
		                               + "- Lowest: Use the lowest available value.\n"
		                               + "- Highest: Use the highest available value.\n"
		                               + "- Average: Use the average of all available values.\n"
		                               + "- Add: Sum all available values (i.e. value1 + value 2 + value3 ...).\n"
		                               + "- Sub: Subtract all available values (i.e. value1 - value2 - value3 ...).\n"
		                               + "- Multiply: Multiply all available values (i.e. value1 * value2 * value3 ...).\n"
		                               + "- Divide: Divide all available values (i.e. value1 / value2 / value3 ...).", "")]
		[EditorSeparator]
		public MultiFloatValueUse multiValueType = MultiFloatValueUse.Average;

		[EditorHelp("Use Max Level", "Use the maximum level instead of the current level.")]
		public bool useMaxLevel = false;
		
		[EditorArray("Add Level Check", "Adds a the level check.", "", "Remove", "Removes this level check.", "",
			isCopy = true, isMove = true, noRemoveCount = 1, foldout = true, foldoutText = new[] {"Level Check", 
			"Define the minimum and maximum value of the range.\n" 
			+ "If the random chance value is within the range (i.e. minimum <= chance <= maximum), this range's next node will be executed.", ""})]
		public ValueCheckNextNode<SchematicObjectSelection>[] levelCheck = new[] {new ValueCheckNextNode<SchematicObjectSelection>()};

		public override void Execute(Schematic schematic)
		{
			// Stays 0 when the selected data holds no level content, so the checks are then run
			// against level 0.
			int tmpLevel = 0;
			
			var tmpList = selectedData.GetSelectedData<ILevel>(schematic, SelectedDataHelper.Get<ILevel>);
			if (tmpList != null && tmpList.Count > 0)
			{
				var intValues = new List<int>();
	
				for (int i = 0; i < tmpList.Count; ++i)
				{
					intValues.Add(useMaxLevel ? tmpList[i].MaxLevel : tmpList[i].Level);
				}
	
				if (intValues.Count > 0)
				{
					// Combines the values using the chosen mode, e.g. levels 3 and 5 give 4 with
					// Average and 8 with Add.
					tmpLevel = intValues.GetMultiValue(multiValueType);
				}
			}
			
			// Falls back to the Failed link when no check matches. Checks are tried in array order
			// and the first match wins, so an earlier range takes precedence over an overlapping
			// later one.
			int tmpNext = next;
			for (int i = 0; i < levelCheck.Length; ++i)
			{
				if (levelCheck[i].Check(tmpLevel, schematic))
				{
					tmpNext = levelCheck[i].next;
					break;
				}
			}
			
			schematic.NodeFinished(tmpNext);
		}

		/// <summary>
		/// Index 0 is the Failed link, and other indices are shifted down by one to address
		/// levelCheck, so index 1 is named "0: " followed by levelCheck[0]. Negative indices get an
		/// empty name.
		/// </summary>
		public override string GetNextName(int index)
		{
			if (index == 0)
			{
				return "Failed";
			}
			
			if (index > 0)
			{
				return (index - 1) + ": " + levelCheck[index - 1];
			}
			
			return "";
		}

		public override int GetNextCount()
		{
			return levelCheck.Length + 1;
		}

		/// <summary>
		/// Returns -1 for negative indices; positive indices must stay below GetNextCount to
		/// address the array.
		/// </summary>
		public override int GetNext(int index)
		{
			if (index == 0)
			{
				return next;
			}
			
			if (index > 0)
			{
				return levelCheck[index - 1].next;
			}
			
			return -1;
		}

		/// <summary>
		/// Negative indices are ignored.
		/// </summary>
		public override void SetNext(int index, int next)
		{
			if (index == 0)
			{
				this.next = next;
			}
			else if (index > 0)
			{
				levelCheck[index - 1].next = next;
			}
		}

		public override Color EditorColor { get { return Maki.EditorSettings.valueNodeColor; } }
	}
}
