/*
 * Holds a named battle range setting as index data, and mirrors the editor name to the name field.
 * One constructor also fills in a maximum range for both normal and grid use.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Battle range template
	/// </summary>
	public class BattleRangeTemplate : BaseIndexData
	{
		[EditorHelp("Name", "The name of this battle range template.", "")]
		[EditorFoldout("Base Settings", "Set the name and base settings of this battle range template.", "")]
		[EditorWidth(true)]
		[EditorEndFoldout]
		///<summary>The editor name of the data.</summary>
		public string	name = "";

		///<summary>The range settings.</summary>
		public BattleRangeSetting	range = new BattleRangeSetting();


		///
		public BattleRangeTemplate() : base()
		{
		}

		///
		public BattleRangeTemplate(string name) : base(name)
		{
			this.name = name;
		}

		///
		public BattleRangeTemplate(string name, float range) : base(name)
		{
			this.name = name;

			// Turns on the maximum range and copies the same value to the grid range. The cast
			// truncates, so a range of 2.7 gives a grid range of 2.
			this.range.useMax = true;
			this.range.maxRange = new RangeValue(range);
			this.range.gridSettings.gridShapeType = GridShapeType.Range;
			this.range.gridSettings.gridRange = (int)range;
		}


		///
		public override string EditorName
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
	}
}
