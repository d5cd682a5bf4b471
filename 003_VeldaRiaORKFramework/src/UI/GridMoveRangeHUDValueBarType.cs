/*
 * Shows a combatant's grid move range, but only while ORK.Battle.Grid is set. A HUDStatusOrigin
 * decides the shown value and whether the combatant's live range or the origin's own computed
 * value goes into the main slot. The bar always spans 0 to GridMoveRangeMax. Register listens for
 * move range changes and for battle start and end, so the bar appears and clears as grid battles
 * begin and finish. It also passes notify to the origin so that changes from the origin's sources
 * refresh the bar.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Current grid move range HUD ValueBar type.
	/// </summary>
	[EditorSettingInfo("Grid Move Range", "Displays a combatant's grid move range (only in grid battles).")]
	public class GridMoveRangeHUDValueBarType : BaseORKHUDValueBarType
	{
		/// <summary>
		/// Produces the value through GetGridMoveRange, and a false result from that call hides the
		/// bar.
		/// </summary>
		public HUDStatusOrigin valueOrigin = new HUDStatusOrigin();


		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UI.GridMoveRangeHUDValueBarType"/> class.
		/// </summary>
		public GridMoveRangeHUDValueBarType()
		{
		}

		public override bool Update(IHUDValueBar valueBar, DataCall call)
		{
			if (ORK.Battle.Grid != null)
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant != null)
				{
					// These locals are only filled by GetGridMoveRange, and change is not used
					// afterwards.
					int change = 0;
					float tmpValue = 0f;
					bool useCurrent = false;
					if (this.valueOrigin.GetGridMoveRange(combatant, ref change, ref tmpValue, ref useCurrent))
					{
						// With useCurrent set, the bar value is the live GridMoveRange and
						// tmpValue is only the displayed value. Otherwise tmpValue fills both
						// slots.
						valueBar.UpdateContent(call, (useCurrent ? combatant.Battle.GridMoveRange : tmpValue),
							tmpValue, 0f, combatant.Battle.GridMoveRangeMax);
						return true;
					}
				}
			}
			return false;
		}
		
		public override bool GetValues(DataCall call, ref float value, ref float displayedValue, ref float minValue, ref float maxValue)
		{
			if (ORK.Battle.Grid != null)
			{
				Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
				if (combatant != null)
				{
					int change = 0;
					float tmpValue = 0f;
					bool useCurrent = false;
					if (this.valueOrigin.GetGridMoveRange(combatant, ref change, ref tmpValue, ref useCurrent))
					{
						value = (useCurrent ? combatant.Battle.GridMoveRange : tmpValue);
						displayedValue = tmpValue;
						minValue = 0f;
						maxValue = combatant.Battle.GridMoveRangeMax;
						return true;
					}
				}
			}
			return false;
		}

		public override void Register(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				combatant.Events.GridMoveRangeChangedSimple += notify;
				ORK.Battle.BattleStarted += notify;
				ORK.Battle.BattleEnded += notify;

				this.valueOrigin.Register(notify);
			}
		}
		public override void Unregister(DataCall call, Notify notify, ref List<VariableHandler> handlers)
		{
			Combatant combatant = ORKComponentHelper.ToCombatant(call.User);
			if (combatant != null)
			{
				combatant.Events.GridMoveRangeChangedSimple -= notify;
				ORK.Battle.BattleStarted -= notify;
				ORK.Battle.BattleEnded -= notify;

				this.valueOrigin.Unregister(notify);
			}
		}
	}
}
