/*
 * Decides how a quantity is chosen for a QuantityData request. With type Default, Call routes by
 * the request's mode to the matching global selector in ORK.QuantitySelections. One and All set
 * the quantity directly and execute at once, while Select hands off to the configured selection.
 * CallDefault performs the mode routing alone, and All is a shared instance with type All.
 */
using System;
using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{

public class QuantityCall : BaseData
{
	/// <summary>
	/// Created on first access to All and reused afterwards.
	/// </summary>
	static private QuantityCall AllCall;
	
	[EditorHelp ("Quantity Type", "Select the type of the quantity determination:\n- Default: The default quantity selection setting is used.\n- One: 1 item.\n- All: All available items.\n- Select: Select the quantity using a quantity selection.","")]
	public QuantityType type = QuantityType.Default;
	
	[EditorCondition ("type", QuantityType.Select)]
	[EditorEndCondition]
	[EditorAutoInit]
	public QuantityDefault selection;
	
	public QuantityCall()
		: base()
	{}
	static public QuantityCall All {
		get {
			if (QuantityCall.AllCall == null)
			{	
				QuantityCall.AllCall = new QuantityCall();
				QuantityCall.AllCall.type = QuantityType.All;
			}
			return QuantityCall.AllCall;
		}
	}
	
	
	/// <summary>
	/// Returns a control only when a selection UI handles the request. One and All execute
	/// immediately and return null, as does Default when the mode matches none of the five handled
	/// modes.
	/// </summary>
	public QuantitySelectionControl Call (QuantityData data) {
		if (this.type == QuantityType.Default) {
			if (data.mode == QuantitySelectionMode.Remove) {
				return ORK.QuantitySelections.quantityRemove.Call(data);
			} else if (QuantitySelectionMode.Drop == data.mode) {
				return ORK.QuantitySelections.quantityDrop.Call(data);
			} else if (QuantitySelectionMode.Give == data.mode) {
				return ORK.QuantitySelections.quantityGive.Call(data);
			} else if (QuantitySelectionMode.Buy == data.mode) {
				return ORK.QuantitySelections.quantityBuy.Call(data);
			} else if (QuantitySelectionMode.Sell == data.mode) {
				return ORK.QuantitySelections.quantitySell.Call(data);
			}
		} else if (this.type == QuantityType.One) {
			data.quantity = 1;
			data.Execute();
		} else if (this.type == QuantityType.All) {
			// Takes the whole limit, for example maxQuantity 5 executes with quantity 5.
			data.quantity = data.maxQuantity;
			data.Execute();
		} else if (this.type == QuantityType.Select) {
			return this.selection.Call(data);
		}
		return null;
	}
	/// <summary>
	/// Routes the same way as the Default branch of Call, without needing an instance.
	/// </summary>
	static public QuantitySelectionControl CallDefault (QuantityData data) {
		if (data.mode == QuantitySelectionMode.Remove) {
			return ORK.QuantitySelections.quantityRemove.Call(data);
		} else if (QuantitySelectionMode.Drop == data.mode) {
			return ORK.QuantitySelections.quantityDrop.Call(data);
		} else if (QuantitySelectionMode.Give == data.mode) {
			return ORK.QuantitySelections.quantityGive.Call(data);
		} else if (QuantitySelectionMode.Buy == data.mode) {
			return ORK.QuantitySelections.quantityBuy.Call(data);
		} else if (QuantitySelectionMode.Sell == data.mode) {
			return ORK.QuantitySelections.quantitySell.Call(data);
		} else return null;
	}
}
}
