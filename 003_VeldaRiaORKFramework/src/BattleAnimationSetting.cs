using System;
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Battle animation setting.
	/// Contains battle animations.
	/// </summary>
	/// <seealso cref="VeldaRia.Makinom.BaseData"/>
	[Serializable]
	public class BattleAnimationSetting : BaseData
	{
		/// <summary>
		/// The battle animations.
		/// </summary>
		[EditorArray("Add Battle Animation", "Adds a schematic to this action.\nAll schematics (passing the chance/requirement check) will be performed one by one.", "", "Remove", "Removes this schematic from the list.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new[] {"Battle Animation", "Define the schematic, chance and battle systems the schematic will be performed in.", ""})]
		public BattleAnimation[] animation = new BattleAnimation[] {};
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.BattleAnimationSetting"/> class.
		/// </summary>
		public BattleAnimationSetting() : base()
		{
		}

		/// <summary>
		/// Gets if animations are used at all.
		/// </summary>
		public virtual bool Animate
		{
			get
			{
				// True whenever the array has any entry, even if none of them would yield a
				// schematic for a combatant.
				return this.animation.Length > 0;
			}
		}
		
		/// <summary>
		/// Gets the battle animation.
		/// </summary>
		public virtual void GetBattleAnimation(Combatant combatant, ref List<KeyValuePair<BattleAnimation, Schematic>> list)
		{
			// The same list goes to every entry in array order. It is never cleared here, so
			// entries the caller already put in it stay.
			for(int i=0; i<this.animation.Length; ++i)
			{
				this.animation[i].GetSchematic(combatant, ref list);
			}
		}
	}
}
