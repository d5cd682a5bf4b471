using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Bestiary modifier information.
	/// </summary>
	public class BestiaryModifier : ISaveData
	{
		/// <summary>
		/// The attribute states.
		/// </summary>
		public bool[] attribute;
		
		/// <summary>
		/// Creates a new instance of the BestiaryModifier class.
		/// </summary>
		/// <param name="size">Number of attributes.</param>
		public BestiaryModifier(int size)
		{
			// The array holds one known flag per attribute, all starting as unknown.
			this.attribute = new bool[size];
		}
		
		/// <summary>
		/// Returns if all attributes are set.
		/// </summary>
		/// <returns><c>true</c>, if complete, <c>false</c> otherwise.</returns>
		public bool IsComplete()
		{
			// An empty array counts as complete.
			for (int i = 0; i < this.attribute.Length; i ++)
			{
				if (this.attribute[i] == false)
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Sets all entries.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="changed">True if the value changed, false otherwise.</param>
		public void SetAll(bool value, ref bool changed)
		{
			for (int i = 0; i < this.attribute.Length; i ++)
			{
				// Flags that are already set are never changed. changed is set for each flag that
				// was unset, whatever the value passed.
				if (this.attribute[i] == false)
				{
					this.attribute[i] = value;
					changed = true;
				}
			}
		}
		
		/// <summary>
		/// Saves the game.
		/// </summary>
		public DataObject SaveGame()
		{
			DataObject data = new DataObject();
			data.Set("attribute", this.attribute);
			return data;
		}
		
		/// <summary>
		/// Loads the game.
		/// </summary>
		/// <param name="data">Data.</param>
		public void LoadGame(DataObject data)
		{
			if (data != null)
			{
				// The saved array replaces the current one, so its length comes from the save
				// data, not from the size given to the constructor.
				data.Get("attribute", out this.attribute);
			}
		}
	}
}
