/*
 * Holds one combo entry: an ability selection, a flag for limiting its availability, and a
 * duration in seconds that only applies while that flag is set.
 */
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class AbilityCombo : BaseData, IFoldoutInfo
	{
		[EditorHelp("Ability", "The ability will be available after the selected ability has been used.", "")]
		public AssetSelection<AbilityAsset> ability = new AssetSelection<AbilityAsset>();
		[EditorHelp("Limit Time", "The ability will only be available for a set amount of time.", "")]
		public bool limitTime = false;
		[EditorHelp("Time (s)", "The time in seconds the ability will be available.", "")]
		[EditorCondition("limitTime", true)]
		[EditorEndCondition]
		public float time = 0f;

		/// <summary>
		/// The foldout label is the ability selection's own string form.
		/// </summary>
		public virtual string GetFoldoutInfo()
		{
			return ability.ToString();
		}
	}
}
