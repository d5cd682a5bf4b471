namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;

	/// <summary>
	/// Absorb status value types.
	/// </summary>
	[EditorSettingInfo("Absorb Status Value", "Absorb changes to a status value dealt by abilities/items with 'Use Absorb Effect' enabled.")]
	public class AbsorbStatusValueEffectStatusChangeType : BaseConditionEffectStatusChangeType
	{
		public override string ToString()
		{
			return "Absorb " + this.status.ToString();
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="VeldaRia.ORKFramework.AbsorbStatusValueEffectStatusChangeType"/> has use on.
		/// </summary>
		/// <value><c>true</c> if has use on; otherwise, <c>false</c>.</value>
		public override bool HasUseOn
		{
			// Absorb effects are not applied through a use-on step. They act only when queried for
			// an absorb.
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Gets the effect absorb based on the status value ID and change.
		/// </summary>
		/// <returns>The effect absorb.</returns>
		/// <param name="statusValue">Status value.</param>
		/// <param name="change">Change.</param>
		public override AbsorbStatusValue GetEffectAbsorb(StatusValueSetting statusValue, int change)
		{
			//check if status and ability matches
			if (this.status.Is(statusValue) && 
			    this.absorbSettings.CanAbsorb(change))
			{
				return this.absorbSettings;
			}
			// Null means this effect does not absorb the change, so callers must handle null.
			return null;
		}

		/// <summary>
		/// Status to absorb.
		/// </summary>
		[EditorHelp("Status Value", "Select the status value that will be absorbed.", "")]
		[EditorLabel("Doesn't support user/target switching.\nConditions/chance are checked each time the absorb is used.")]
		[EditorFoldout("Absorb Status Value", "Define the status value and how it'll be absorbed\n" +
		               "The absorb happens when an ability or item used by the target deals status changes.")]
		public AssetSelection<StatusValueAsset> status = new AssetSelection<StatusValueAsset>();
		
		/// <summary>
		/// Absorb settings.
		/// </summary>
		[EditorSeparator]
		[EditorEndFoldout]
		public AbsorbStatusValue absorbSettings = new AbsorbStatusValue();
	}
}
