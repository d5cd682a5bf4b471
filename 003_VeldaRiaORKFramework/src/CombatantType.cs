using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// An asset managing a single combatant type.
	/// </summary>
	public class CombatantTypeAsset : MakinomGenericAsset<CombatantType>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CombatantTypeAsset"/> class.
		/// </summary>
		public CombatantTypeAsset()
		{
		}
		
		/// <summary>
		/// Gets the data name.
		/// </summary>
		/// <value>The data name.</value>
		public override string DataName
		{
			get { return "Combatant Type"; }
		}
	}
	
	/// <summary>
	/// The combatant type class used to categorize combatants. This way properties can be changed by type.
	/// </summary>
	[TextCode(
		typeof(CombatantTypeAsset), "Combatant Type",
		"<combatanttype.",
		new string[] {
			"<combatanttype.name=",
			"<combatanttype.shortname=",
			"<combatanttype.description=",
			"<combatanttype.icon=",
			"<combatanttype.custom guid=\"",
		},
		new string[] {
			"Name",
			"Short Name",
			"Description",
			"Icon",
			"Custom Content",
		})]
	[EditorLanguageExport("CombatantType")]
	public class CombatantType : BaseSubTypeData<CombatantTypeAsset, CombatantType>
	{
		/// <summary>
		/// Stores the item type this combatant type belongs to.
		/// </summary>
		[EditorHelp("Item Type", "Select the primary item type of this combatant type.\nThe item type is used when listing combatants in shops.\nThis is the item type the combatants will belong to.\nAdd secondary item types to list the combatants under multiple item types in shops or other type checks.", "")]
		[EditorFoldout("Combatant Type Settings", "Additional settings for this combatant type.", "")]
		public AssetSelection<ItemTypeAsset> itemType = new AssetSelection<ItemTypeAsset>();

		/// <summary>
		/// Gets the selected primary item type.
		/// </summary>
		public ItemType ItemType
		{
			// Null when no primary item type asset is selected, so callers must check before using
			// it.
			get { return this.itemType.StoredAsset != null ? this.itemType.StoredAsset.Settings : null; }
		}
		
		/// <summary>
		/// Stores additional item types this combatant type belongs to.
		/// </summary>
		[EditorHelp("Item Type", "Select the item type that'll be used as a secondary item type.\nSecondary item types are used to list combatants under multiple item types in shops or other type checks.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Secondary Item Type", "Adds a secondary item type.\nSecondary item types are used to list combatants under multiple item types in shops or other type checks.", "",
			"Remove", "Removes the secondary item type.", "",
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[] {
			"Secondary Item Type", "Select the item type that will be used as a secondary item type.\nSecondary item types are used to list combatants under multiple item types in shops or other type checks.", "" })]
		public AssetSelection<ItemTypeAsset>[] secondaryItemType = new AssetSelection<ItemTypeAsset>[0];
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CombatantType"/> class.
		/// </summary>
		public CombatantType()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CombatantType"/> class.
		/// </summary>
		/// <param name="name">Name of the combatant type.</param>
		public CombatantType(string name) : base(name)
		{
		}

		/// <summary>
		/// Determines whether the specified item type is the same as the current item type of this type.
		/// </summary>
		/// <param name="type">The item type to check.</param>
		/// <param name="checkParent">true to check if any parent item type is the same as the given item type.</param>
		public virtual bool IsItemType(ItemType type, bool checkParent)
		{
			ItemType itemType = this.ItemType;
			// A primary match returns at once and the secondary types are not checked. checkParent
			// is passed unchanged to every check.
			if (itemType != null && itemType.IsType(type, checkParent))
			{
				return true;
			}
			else
			{
				for (int i = 0; i < this.secondaryItemType.Length; i++)
				{
					// Empty entries in the secondary list are skipped, not treated as a mismatch.
					if (this.secondaryItemType[i].StoredAsset != null &&
						this.secondaryItemType[i].StoredAsset.Settings.IsType(type, checkParent))
					{
						return true;
					}
				}

				// Also reached when no primary type is set and the secondary list is empty.
				return false;
			}
		}

		/// <summary>
		/// Adds the primary and secondary item types to a list.
		/// </summary>
		/// <param name="addToList">The list the item types are added to.</param>
		public virtual void GetItemType(List<ItemType> addToList)
		{
			ItemType itemType = this.ItemType;
			// The Contains checks keep the list free of duplicates, even when one list collects
			// types from several combatant types. The primary type is added before the secondary
			// types.
			if (itemType != null && addToList.Contains(itemType) == false)
			{
				addToList.Add(itemType);
			}

			for (int i = 0; i < this.secondaryItemType.Length; i++)
			{
				if (this.secondaryItemType[i].StoredAsset != null &&
				    addToList.Contains(this.secondaryItemType[i].StoredAsset.Settings) == false)
				{
					addToList.Add(this.secondaryItemType[i].StoredAsset.Settings);
				}
			}
		}
		
		/// <summary>
		/// Determines whether this instance has sub types.
		/// </summary>
		public override bool HasSubTypes()
		{
			// Only direct children count: a type whose ParentType is this one. Every registered
			// combatant type is scanned, so the cost grows with the number of types.
			for (int i = 0; i < ORK.CombatantTypes.Count; i++)
			{
				CombatantType type = ORK.CombatantTypes.Get(i).ParentType;
				if (type == this)
				{
					return true;
				}
			}
			
			return false;
		}
	}
}
