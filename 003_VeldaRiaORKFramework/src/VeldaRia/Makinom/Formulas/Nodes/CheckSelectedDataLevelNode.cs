/*
 * Formula node that reads the levels of the level-bearing content held in selected data, merges
 * them into one number and branches on the first matching level check. Calculate collects current
 * or maximum levels, combines them with the multi value rule, then tests the checks in array
 * order. The editor slot methods share one layout: slot 0 is this node's own next, and slot n is
 * levelCheck[n - 1].next.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom.Formulas;

namespace VeldaRia.Makinom.Formulas.Nodes
{
	[EditorHelp("Check Selected Data Level", "Checks the level of something stored in selected data." +
		"\nE.g. Checks the level of an ability, equipment, combatant or class stored in selected data.", "")]
	[NodeInfo("Selected Data")]
	public class CheckSelectedDataLevelNode : BaseFormulaNode
	{
		/// <summary>
		/// By default reads the 'action' key from the formula call's selected data.
		/// </summary>
		public SelectedData<FormulaObjectSelection> selectedData = new SelectedData<FormulaObjectSelection>(
			"action", SelectedDataOriginType.FormulaCall);
		
		[EditorHelp("Multi Value Use", "Select how values of multiple level contents will be used:" +
			"\n- First: Use the first available value." +
			"\n- Lowest: Use the lowest available value." +
			"\n- Highest: Use the highest available value." +
			"\n- Average: Use the average of all available values." +
			"\n- Add: Sum all available values (i.e. value1 + value 2 + value3 ...)." +
			"\n- Sub: Subtract all available values (i.e. value1 - value2 - value3 ...)." +
			"\n- Multiply: Multiply all available values (i.e. value1 * value2 * value3 ...)." +
			"\n- Divide: Divide all available values (i.e. value1 / value2 / value3 ...).", "")]
		[EditorSeparator]
		public MultiFloatValueUse multiValueType = MultiFloatValueUse.Add;

		[EditorHelp("Use Max Level", "Use the maximum level instead of the current level.")]
		public bool useMaxLevel = false;

		[EditorArray("Add Level Check", "Adds a the level check.", "", "Remove", "Removes this level check.", "",
			isCopy=true, isMove=true, noRemoveCount=1,
			foldout=true, foldoutText=new string[] {"Level Check", "Define the minimum and maximum value of the range." +
			"\nIf the random chance value is within the range (i.e. minimum <= chance <= maximum), this range's next node will be executed.", ""})]
		public ValueCheckNextNode<FormulaObjectSelection>[] levelCheck = new ValueCheckNextNode<FormulaObjectSelection>[]
		{
			new ValueCheckNextNode<FormulaObjectSelection>()
		};

		public CheckSelectedDataLevelNode()
		{
		}

		public override int Calculate(FormulaCall call)
		{
			// Stays 0 when nothing is found, so the checks are then tested against 0.
			int value = 0;
			var list = selectedData.GetSelectedData<ILevel>(call, SelectedDataHelper.Get<ILevel>);
			if(list != null && list.Count > 0)
			{
				List<int> valueList = new List<int>();
				for(int i=0; i<list.Count; i++)
				{
					// E.g. levels 3 and 5 with the default Add rule combine to 8, and Highest
					// would give 5.
					valueList.Add(this.useMaxLevel ? list[i].MaxLevel : list[i].Level);
				}
				if (valueList.Count > 0)
				{
					value = ValueHelper.GetMultiValue(valueList, multiValueType);
				}
			}

			// Used when no check passes.
			var next = this.next;
			// Order matters: the first passing check wins and every later one is skipped.
			for(int i=0; i<levelCheck.Length; i++)
			{
				if(levelCheck[i].Check(value, call))
				{
					next = levelCheck[i].next;
					break;
				}
			}
			return next;
		}

		public override string GetNextName(int index)
		{
			if(index == 0)
			{
				// Slot 0 is the fallback used when no check passes.
				return "Failed";
			}
			else if(index > 0)
			{
				// Check labels are zero-based, so slot 1 shows as '0: ' plus that check.
				return (index - 1).ToString() + ": " + levelCheck[index - 1].ToString();
			}
			return "";
		}

		public override int GetNextCount()
		{
			// One slot per level check plus the fallback slot, e.g. two checks give three slots.
			return levelCheck.Length + 1;
		}

		public override int GetNext(int index)
		{
			if(index == 0)
			{
				return this.next;
			}
			else if(index > 0)
			{
				return levelCheck[index - 1].next;
			}
			// A negative index has no slot.
			return -1;
		}

		/// <summary>
		/// Writes the same layout GetNext reads; negative indices change nothing.
		/// </summary>
		public override void SetNext(int index, int next)
		{
			if(index == 0)
			{
				this.next = next;
			}
			else if(index > 0)
			{
				levelCheck[index - 1].next = next;
			}
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.valueNodeColor;
			}
		}
	}
}
