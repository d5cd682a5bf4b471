/*
 * Holds only settings for the shop's description box and has no logic of its own. It sets which UI
 * box is used and whether the box shows when nothing is described. It also sets where the box sits
 * relative to the selected input, and in which of the buy/sell, type, list and cart boxes
 * descriptions appear. The content field defines what is shown.
 */
using System;

using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class ShopDescriptionPart : Makinom.BaseData
	{
		#region UIBox

		[Makinom.EditorHelpAttribute("UI Box", "Select the UI box used to display the description of a selected choice.", "")]
		public Makinom.UIBoxLayoutSelection uiBox = new Makinom.UIBoxLayoutSelection();

		[Makinom.EditorHelpAttribute("Always Visible", "The description box will always be visible, even if no description is available.\nIf disabled, the description box will only be displayed if the selected choice has a description.", "")]
		[Makinom.EditorSeparatorAttribute]
		public bool always = false;

		[Makinom.EditorHelpAttribute("At Input Position", "Display the UI box at the position of the selected input.")]
		[Makinom.EditorSeparatorAttribute]
		[Makinom.EditorConditionAttribute("always", false)]
		public bool atInputPosition = false;

		[Makinom.EditorHelpAttribute("Input Anchor", "Select the corner/edge of the input that will be used.\nE.g. middle center of the input.")]
		[Makinom.EditorIndentAttribute]
		[Makinom.EditorConditionAttribute("atInputPosition", true)]
		public TextAnchor inputAnchor = TextAnchor.MiddleCenter;

		[Makinom.EditorHelpAttribute("Input Offset", "Offset to the used input position.")]
		[Makinom.EditorIndentAttribute]
		[Makinom.EditorEndConditionAttribute(2)]
		public Vector2 inputOffset = Vector2.zero;

		[Makinom.EditorHelpAttribute("Show in Buy/Sell Box", "Show descriptions in the buy/sell choice.", "")]
		[Makinom.EditorSeparatorAttribute]
		public bool showInBuySell = true;

		[Makinom.EditorHelpAttribute("Show in Type Box", "Show descriptions in the type choice.", "")]
		public bool showInType = true;

		[Makinom.EditorHelpAttribute("Show in List Box", "Show descriptions in the item list choice.", "")]
		public bool showInList = true;

		[Makinom.EditorHelpAttribute("Show in Cart Box", "Show descriptions in the shopping cart choice.", "")]
		public bool showInCart = true;
		#endregion

		#region Content

		/// <summary>
		/// Unlike every other field here, it carries no editor attributes.
		/// </summary>
		public DescriptionContent content = new DescriptionContent();
		#endregion
	}
}
