using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Limit ability.
	/// </summary>
	public class LimitAbility : BaseData
	{
		/// <summary>
		/// The ability type.
		/// </summary>
		[EditorTitleLabel("Ability Types")]
		[EditorHelp("Ability Type", "Select the ability type.", "")]
		[EditorArray("Add Ability Type", "Adds an ability type.", "", 
			"Remove", "Removes the ability type.", "",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[]{ "Ability Type", "Select the ability type that will be used.", "" })]
		public AssetSelection<AbilityTypeAsset>[] abilityType = new AssetSelection<AbilityTypeAsset>[0];

		/// <summary>
		/// Listed abilities match exactly; listed types match an ability of that type, including
		/// sub-types through the type checks below.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Abilities")]
		[EditorHelp("Ability", "Select the ability.", "")]
		[EditorArray("Add Ability", "Adds an ability.", "", 
			"Remove", "Removes the ability.", "",
			isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[]{ "Ability", "Select the ability that will be used.", "" })]
		public AssetSelection<AbilityAsset>[] ability = new AssetSelection<AbilityAsset>[0];

		/// <summary>
		/// Initializes a new instance of the <see cref="LimitAbility"/> class.
		/// </summary>
		public LimitAbility()
		{
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="LimitAbility"/> has any abilities and types.
		/// </summary>
		public bool HasAny
		{
			get
			{
				// An empty limit has no entries; callers decide what an empty limit means, nothing
				// here treats it as allow-all.
				return this.abilityType.Length > 0 || this.ability.Length > 0;
			}
		}

		/// <summary>
		/// Determines whether the limit ability contains the specified ability shortcut.
		/// </summary>
		/// <returns><c>true</c> if this instance contains the specified ability; otherwise, <c>false</c>.</returns>
		/// <param name="ability">Ability Shortcut.</param>
		public bool Contains(AbilityShortcut ability)
		{
			// check abilities
			if(this.Contains(ability.Setting))
			{
				// A direct ability match wins before any type is checked.
				return true;
			}
			// check ability types
			if(this.abilityType.Length > 0)
			{
				for(int i = 0; i < this.abilityType.Length; i++)
				{
					// Unset type selections with no stored asset are skipped rather than matched.
					if(this.abilityType[i].StoredAsset != null
						&& ability.Setting.IsType(this.abilityType[i].StoredAsset.Settings, true))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Determines whether the limit ability contains the specified ability.
		/// </summary>
		/// <returns><c>true</c> if this instance contains the specified ability; otherwise, <c>false</c>.</returns>
		/// <param name="ability">Ability.</param>
		public bool Contains(Ability ability)
		{
			for(int i = 0; i < this.ability.Length; i++)
			{
				if(this.ability[i].Is(ability))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Determines whether the limit ability contains the specified ability type.
		/// </summary>
		/// <returns><c>true</c> if this instance contains the specified type; otherwise, <c>false</c>.</returns>
		/// <param name="type">Type.</param>
		public bool ContainsType(AbilityType type)
		{
			// A null type never matches.
			if(type != null && this.abilityType.Length > 0)
			{
				// The type path lets a listed parent type match any type below it.
				List<AbilityType> list = type.GetTypePath();
				for(int i = 0; i < this.abilityType.Length; i++)
				{
					for(int j = 0; j < list.Count; j++)
					{
						if(this.abilityType[i].Is(list[j]))
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
