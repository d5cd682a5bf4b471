using UnityEngine;
using VeldaRia.ORKFramework;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Asset for factions.
	/// </summary>
	public class FactionAsset : MakinomGenericAsset<FactionSetting>
	{
		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		/// <value>The name of the data.</value>
		public override string DataName
		{
			get
			{
				return "Faction";
			}
		}
	}
}


namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Faction sympathy setting.
	/// </summary>
	public class FactionSympathy : BaseData
	{
		#region public members
		/// <summary>
		/// The 1st faction.
		/// </summary>
		[EditorHelp("Faction 1", "Select the 1st faction.")]
		public AssetSelection<FactionAsset> faction = new AssetSelection<FactionAsset>();
		/// <summary>
		/// The 2nd faction.
		/// </summary>
		[EditorHelp("Faction 2", "Select the 2nd faction.")]
		public AssetSelection<FactionAsset> faction2 = new AssetSelection<FactionAsset>();
		/// <summary>
		/// The sympathy.
		/// </summary>
		[EditorHelp("Sympathy", "The sympathy between faction 1 and faction 2.")]
		public float sympathy = 0.0f;
		#endregion
		
		#region public constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.FactionSympathy"/> class.
		/// </summary>
		public FactionSympathy()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.FactionSympathy"/> class.
		/// </summary>
		/// <param name="faction">The first faction.</param>
		/// <param name="faction2">The second faction</param>
		/// <param name="sympathy">The sympathy.</param>
		public FactionSympathy(FactionAsset faction, FactionAsset faction2, float sympathy)
		{
			// The constructor sets the editor-side asset of each selection, while SetSympathy
			// reads StoredAsset.
			this.faction.Source.EditorAsset = faction;
			this.faction2.Source.EditorAsset = faction2;
			this.sympathy = sympathy;
		}
		#endregion
		
		#region public methods
		/// <summary>
		/// Sets the sympathy of the two factions.
		/// </summary>
		public void SetSympathy()
		{
			// Both factions must resolve to a stored asset; if either one is missing, the call
			// changes nothing and gives no error.
			if (this.faction.StoredAsset != null && this.faction2.StoredAsset != null)
			{
				// SimpleOperator.Set overwrites the sympathy instead of adding to it, so calling
				// this repeatedly gives the same result. Faction 1 is passed first and faction 2
				// second.
				ORK.Game.Faction.ChangeSympathy(this.faction.StoredAsset.Settings, this.faction2.StoredAsset.Settings, this.sympathy, SimpleOperator.Set);
			}
		}
		#endregion
	}
}
