/*
 * Reads a combatant's level in one chosen class asset and returns it as a float. The result is
 * zero when either the class or the combatant is missing.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[EditorSettingInfo("Class Level (Defined)", "The class level of a combatant (defined class).",
		listName = "Combatant/Class Level (Defined)")]
	public class FloatValue_CombatantClassLevelDefinedType<T>: FloatValue_BaseType<T> where T: IObjectSelection, new()
	{
		/// <summary>
		/// Select the class, that will be used.
		/// </summary>
		[EditorHelp("Class", "Select the class that will be used.")]
		public AssetSelection<ClassAsset> usedClass =
			new AssetSelection<ClassAsset>();
		/// <summary>
		/// The used combatant.
		/// </summary>
		public T usedObject = new T();

		public override float GetValue(IDataCall call)
		{
			// The stored class is checked before the combatant is looked up, so nothing is read
			// when no class is set. Both missing cases return 0.
			if(this.usedClass.StoredAsset != null)
			{
				Combatant combatant = usedObject.GetCombatant(call);
				return combatant != null
					? combatant.Class.GetLevel(this.usedClass.StoredAsset.Settings) : 0;
			}
			return 0;
		}

		public override string ToString()
		{
			return "Class Level("+this.usedObject.ToString()+", "+this.usedClass.ToString()+")";
		}
	}
}
