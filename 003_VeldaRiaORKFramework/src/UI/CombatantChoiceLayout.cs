/*
 * Turns a combatant into button content through a shared layout, and can attach the combatant as
 * the button's tooltip.
 */
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Combatant choice layout.
	/// </summary>
	public class CombatantChoiceLayout : BaseData
	{
		#region editorfields
		#region layout
		// add tooltip
		[EditorHelp("Add Tooltip", "Add the combatant as tooltip content.")]
		public bool addTooltip = false;
		
		// ORKButtonContentLayout
		public ORKButtonContentLayout layout = new ORKButtonContentLayout();
		#endregion
		#endregion
		
		#region constructors
		/// <summary>
		/// Initializes a new instance of the CombatantChoiceLayout class.
		/// </summary>
		public CombatantChoiceLayout()
		{
		}
		#endregion
		
		#region methods
		#region normalmethods
		/// <summary>
		/// The layout builds the button from the combatant.
		/// </summary>
		public UIButtonInputContent GetContent(Combatant combatant)
		{
			UIButtonInputContent content = layout.GetContent(combatant);
			// When addTooltip is off, Tooltip keeps whatever value the layout gave it.
			if(this.addTooltip)
			{
				content.Tooltip = combatant;
			}
			return content;
		}
		#endregion
		#endregion
	}
}
