/*
 * Matches a status value change against a configured status value and an optional check of the
 * change amount.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings to check a status value change of combatants.
	/// </summary>
	public class StatusValueChangeCheck : BaseData
	{
		#region Fields
		[EditorHelp("Status Value", "Select the status value that will be checked for changes.", "")]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();
		
		[EditorHelp("Check Change Value", "Check the value by which the status value was changed.\nE.g. only use negative changes (value less than 0).", "")]
		public bool useValueCheck = false;
		[EditorCondition("useValueCheck", true)] [EditorEndCondition]
		public ValueCheck<GameObjectSelection> valueCheck = new ValueCheck<GameObjectSelection>();
		#endregion
		#region Constructors
		public StatusValueChangeCheck()
		{
		}
		#endregion
		#region Methods
		#region public virtual bool Check(StatusValueSetting status, int change, IDataCall call)
		/// <summary>
		/// True only when the status value matches and, if useValueCheck is on, the change passes
		/// valueCheck. A check for less than 0, for example, accepts a change of -5 and rejects +5.
		/// </summary>
		public virtual bool Check(StatusValueSetting status, int change, IDataCall call)
		{
			// check value
			return this.status.Is(status) && (!this.useValueCheck || this.valueCheck.Check(change, call));
		}
		#endregion
		#endregion
	}
}
