/*
 * Display settings shared by the combatant, level-up and loot dialogue types, used to choose
 * between showing entries one per call and showing several staggered on a screen layout. Create
 * reads layout, displayCount and timeBetween only on the multiple path.
 */
using System;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class SequenceLootDialogueDisplay : BaseData
	{
		[EditorIndent]
		[EditorCondition("type", SequenceLootDialogueDisplayType.One)]
		[EditorElseCondition]
		[EditorAutoInit]
		public UILayoutSelection layout;

		[EditorHelp("Display Type", "Select how multiple content is displayed:" +
			"\n- One: Shows one at a time." +
			"\n- Defined: Shows a defined number of content at the same time using a UI layout." +
			"\n- All: Show all content at the same time using a UI layout.")]
		public SequenceLootDialogueDisplayType type = SequenceLootDialogueDisplayType.One;

		[EditorHelp("Display Count", "Define the number of content that'll be displayed at a time.")]
		[EditorLimit(1, false)]
		[EditorCondition("type", SequenceLootDialogueDisplayType.Defined)]
		[EditorEndCondition]
		public int displayCount = 3;

		[EditorHelp("Time Between (s)", "The time in seconds between displaying two loot UI boxes.", "")]
		[EditorIndent]
		[EditorEndCondition]
		public float timeBetween = 0.0f;


		public SequenceLootDialogueDisplay()
		{

		}


		/// <summary>
		/// True for every type other than One.
		/// </summary>
		public virtual bool ShowMultiple
		{
			get
			{
				return SequenceLootDialogueDisplayType.One != this.type;
			}
		}
	}
}
