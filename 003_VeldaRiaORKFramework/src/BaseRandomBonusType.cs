using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Base random bonus type.
	/// </summary>
	public abstract class BaseRandomBonusType : BaseTypeData
	{
		#region Variables
		#pragma warning disable 1591
		[EditorHelp("Use Chance",
			"Use a chance check to determine if this random bonus will be added.")]
		[EditorSeparator]
		public bool useChance = false;
		
		[EditorHelp("Chance (%)",
			"The chance this random bonus will be added.")]
		[EditorCondition("useChance", true)]
		[EditorEndCondition]
		public float chance = 100.0f;
		#pragma warning restore 1591
		#endregion

		#region Constructors
		#endregion

		#region Properties
		#endregion

		#region Methods
		/// <summary>
		/// Gets bonus settings in the instance.
		/// </summary>
		public abstract bool GetBonus(StatusBonusInstance instance, bool checkChance);
		
		/// <summary>
		/// Checks the chance value.
		/// </summary>
		public virtual bool CheckChance()
		{
			// When useChance is off the check always passes.
			return !this.useChance || Maki.GameSettings.CheckRandom(this.chance);
		}
		
		/// <summary>
		/// Gets the chance value.
		/// </summary>
		public virtual float GetChance()
		{
			// When useChance is off the full 100 is reported. In Chance Selection this takes up
			// the whole range, so later entries can only be reached by a roll above 100.
			return this.useChance ? this.chance : 100.0f;
		}
		#endregion
	}
}
