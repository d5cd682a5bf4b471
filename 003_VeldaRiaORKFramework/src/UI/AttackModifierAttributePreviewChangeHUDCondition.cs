using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.UI
{
	//================================================================================
	// Attack Modifier Attribute
	//================================================================================
	
	/// <summary>
	/// Checks if the user is an attack modifier attribute with a positive/negative preview change or no change.
	/// </summary>
	[EditorSettingInfo("Attack Modifier Attribute Preview Change", "Checks if the HUD user is an attack modifier attribute with a positive/negative preview change or no change " +
		"(requires an attack modifier attribute).")]
	public class AttackModifierAttributePreviewChangeHUDCondition : 
		VeldaRia.Makinom.UI.BaseHUDCondition
	{
		/// <summary>
		/// The preview change type.
		/// </summary>
		[EditorHelp("Preview Change", "Select what kind of change the attack modifier attribute must have:" +
			"\n- Positive Change: The preview has a positive change value." +
			"\n- Negative Change: The preview has a negative change value." +
			"\n- No Change: The attack modifier attribute has no change (also used if no preview is available).")]
		public PreviewChangeType type = PreviewChangeType.PositiveChange;

		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="T:VeldaRia.ORKFramework.UI.AttackModifierAttributePreviewChangeHUDCondition"/> class.
		/// </summary>
		public AttackModifierAttributePreviewChangeHUDCondition() : base()
		{
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		public override string ToString()
		{
			return "Attack Modifier Attribute Preview Change";
		}

		/// <summary>
		/// Check the specified call.
		/// </summary>
		/// <returns><c>true</c>, if call was checked, <c>false</c> otherwise.</returns>
		/// <param name="call">DataCall instance.</param>
		public override bool Check(DataCall call)
		{
			HUDAttackModifierAttributeWrapper attributeWrapper = call.User as HUDAttackModifierAttributeWrapper;

			if (attributeWrapper != null)
			{
				// This compares the previewed value with the current one. A value of 0, which
				// includes having no preview, counts as NoChange.
				float change = attributeWrapper.Modifier.GetPreviewValue(attributeWrapper.SubIndex) -
					attributeWrapper.Modifier.GetValue(attributeWrapper.SubIndex);

				if (change > 0)
				{
					return this.type == PreviewChangeType.PositiveChange;
				}
				else if (change < 0)
				{
					return PreviewChangeType.NegativeChange == this.type;
				}
				else
				{
					return PreviewChangeType.NoChange == this.type;
				}
			}
			
			// A user that is not an attack modifier wrapper fails every change type, including
			// NoChange.
			return false;
		}

		/// <summary>
		/// Registers the given call.
		/// </summary>
		/// <param name="call">DataCall instance.</param>
		/// <param name="notify">Notify method.</param>
		/// <param name="unregisterHandlers">Unregister handlers.</param>
		public override void Register(DataCall call, Makinom.Notify notify, ref List<Makinom.VariableHandler> unregisterHandlers)
		{
			// The handler is registered for all preview changes, regardless of the call, so
			// Unregister must remove the same notify.
			ORK.Game.Previews.PreviewChanged += notify;
		}

		/// <summary>
		/// Unregisters the given call.
		/// </summary>
		/// <param name="call">DataCall instance.</param>
		/// <param name="notify">Notify method.</param>
		public override void Unregister(DataCall call, Makinom.Notify notify)
		{
			ORK.Game.Previews.PreviewChanged -= notify;
		}

		/// <summary>
		/// The preview change type.
		/// </summary>
		public enum PreviewChangeType
		{
			PositiveChange,
			NegativeChange,
			NoChange,
		}
	}
}
