using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Adds a class (this is independent of a class slot or class change settings).
	/// </summary>
	public class AddClass : BaseData, IFoldoutInfo
	{
		#region Inspector Variables
		/// <summary>
		/// The class which will be added.
		/// </summary>
		[EditorHelp("Class", "Select the class that will be added to the combatant.\n" +
			"The class isn't equipped on any class slot or made the combatant's class, it's only added with the defined level.", "")]
		public AssetSelection<ClassAsset> addClass = new AssetSelection<ClassAsset>();

		/// <summary>
		/// The class level.
		/// </summary>
		[EditorHelp("Class Level", "Define the level of the class that will be added.")]
		[EditorLimit(1)]
		[EditorCondition("addClass.HasAsset", true)]
		[EditorEndCondition]
		public int level = 1;

		/// <summary>
		/// <c>true</c> to show notification, <c>false</c> otherwise.
		/// </summary>
		[EditorHelp("Show Notification", "Show the add notification.", "")]
		[EditorSeparator]
		public bool showNotification = true;

		/// <summary>
		/// <c>true</c> to show the log the console, <c>false</c> otherwise.
		/// </summary>
		[EditorHelp("Show Console", "Show the add text in the console.", "")]
		public bool showConsole = true;
		#endregion

		#region Construction
		public AddClass()
		{ }
		#endregion

		#region Inspector
		public virtual string GetFoldoutInfo()
		{
			// Example: a class at level 3 shows as "<class>, Level 3".
			return this.addClass.ToString() + ", Level " + this.level;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.AddClass"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="VeldaRia.ORKFramework.AddClass"/>.</returns>
		public override string ToString()
		{
			return this.addClass.ToString();
		}
		#endregion

		#region Functions
		/// <summary>
		/// Use the specified combatant.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		public virtual void Use(Combatant combatant)
		{
			// Does nothing when no combatant is given or no class asset is selected.
			if (combatant != null && this.addClass.StoredAsset != null)
			{
				// Only grants access to the class at the given level. It isn't equipped on a class
				// slot or made the combatant's class.
				combatant.Class.AddClassAccess(
					this.addClass.StoredAsset.Settings,
					this.level,
					this.showNotification,
					this.showConsole);
			}
		}

		/// <summary>
		/// Determines whether the class is added to the given combatant.
		/// </summary>
		/// <returns><c>true</c> if this instance is added to the specified combatant; otherwise, <c>false</c>.</returns>
		/// <param name="combatant">The combatant.</param>
		public virtual bool IsAdded(Combatant combatant)
		{
			// False when no class is selected. The level isn't compared, so the class counts as
			// added at any level.
			return this.addClass.StoredAsset != null && combatant.Class.HasClass(this.addClass.StoredAsset.Settings);
		}
		#endregion
	}
}
