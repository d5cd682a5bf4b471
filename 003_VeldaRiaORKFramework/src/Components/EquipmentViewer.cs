using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Components
{
	/// <summary>
	/// Displays the prefab of the equipment equipped in an equipment slot of a combatant
	/// (e.g. a weapon at a hand), updated when the combatant's equipment changes.
	/// </summary>
	public class EquipmentViewer : MonoBehaviour
	{
		/// <summary>
		/// The equipment slot displayed by the viewer.
		/// </summary>
		[EditorHelp("Equipment Slot", "Select the equipment slot whose equipment is displayed.", "")]
		public AssetSelection<EquipmentSlotAsset> equipmentSlot = new AssetSelection<EquipmentSlotAsset>();

		/// <summary>
		/// Use conditions to display the equipment.
		/// </summary>
		[EditorHelp("Use Conditions", "The equipment is only displayed when the conditions are valid.\n" +
			"The combatant is the 'User'.", "")]
		public bool useConditions = false;

		/// <summary>
		/// The conditions to display the equipment.
		/// </summary>
		[EditorCondition("useConditions", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public GeneralConditionSetting<GameObjectSelection> conditions;


		// runtime
		/// <summary>
		/// The combatant whose equipment is displayed.
		/// </summary>
		protected Combatant combatant;

		/// <summary>
		/// The spawned equipment prefab.
		/// </summary>
		protected GameObject instance;

		/// <summary>
		/// The viewer is part of a prefab view portrait.
		/// </summary>
		protected bool isPrefabViewPortrait = false;

		/// <summary>
		/// The root of the combatant's object the viewer belongs to (or <c>null</c>).
		/// </summary>
		protected Transform root;

		/// <summary>
		/// Ignore the viewer's conditions.
		/// </summary>
		protected bool ignoreConditions = false;

		/// <summary>
		/// Gets or sets if the viewer is part of a prefab view portrait (its prefabs use the viewer's layer).
		/// </summary>
		public virtual bool IsPrefabViewPortrait
		{
			get
			{
				return this.isPrefabViewPortrait;
			}
			set
			{
				this.isPrefabViewPortrait = value;
			}
		}

		/// <summary>
		/// Gets or sets the root of the combatant's object the viewer belongs to.
		/// </summary>
		public virtual Transform Root
		{
			get
			{
				return this.root;
			}
			set
			{
				this.root = value;
			}
		}

		/// <summary>
		/// Gets or sets if the viewer's conditions are ignored.
		/// </summary>
		public virtual bool IgnoreConditions
		{
			get
			{
				return this.ignoreConditions;
			}
			set
			{
				this.ignoreConditions = value;
			}
		}

		/// <summary>
		/// Gets or sets the combatant whose equipment is displayed.
		/// </summary>
		public virtual Combatant Combatant
		{
			get
			{
				return this.combatant;
			}
			set
			{
				if (this.combatant != value)
				{
					if (this.combatant != null)
					{
						this.combatant.Events.EquipmentChanged -= this.EquipmentChanged;
					}
					this.combatant = value;
					if (this.combatant != null)
					{
						this.combatant.Events.EquipmentChanged += this.EquipmentChanged;
					}
				}
				this.UpdateViewer();
			}
		}

		/// <summary>
		/// Finds the combatant of the viewer's object (or its root).
		/// </summary>
		public virtual void FindCombatant()
		{
			this.Combatant = ORKComponentHelper.GetCombatant(
				this.root != null ? this.root.gameObject : this.gameObject);
		}

		/// <summary>
		/// Called when the combatant's equipment changed.
		/// </summary>
		/// <param name="combatant">The combatant.</param>
		protected virtual void EquipmentChanged(Combatant combatant)
		{
			this.UpdateViewer();
		}

		/// <summary>
		/// Displays the prefab of the equipped equipment (or nothing).
		/// </summary>
		public virtual void UpdateViewer()
		{
			if (this.instance != null)
			{
				UnityEngine.Object.Destroy(this.instance);
				this.instance = null;
			}
			GameObject prefab = this.GetPrefab();
			if (prefab != null)
			{
				this.instance = UnityEngine.Object.Instantiate(prefab, this.transform);
				this.instance.transform.localPosition = Vector3.zero;
				this.instance.transform.localRotation = Quaternion.identity;
				if (this.isPrefabViewPortrait)
				{
					this.instance.layer = this.gameObject.layer;
				}
			}
		}

		/// <summary>
		/// Gets the prefab of the equipment in the slot, if it's displayed.
		/// </summary>
		/// <returns>The prefab, or <c>null</c>.</returns>
		protected virtual GameObject GetPrefab()
		{
			if (this.combatant != null && this.equipmentSlot.StoredAsset != null &&
				(this.ignoreConditions || !this.useConditions || this.conditions.Check(this.combatant.Call)))
			{
				EquipmentSlotSetting slotSetting = this.equipmentSlot.StoredAsset.Settings;
				EquipmentSlot slot = this.combatant.Equipment.GetSlot(slotSetting);
				if (slot != null && slot.Equipped && !this.IsBlocked(slotSetting))
				{
					EquipmentPrefabSettings prefabSettings = slot.Equipment.GetPrefabSettings();
					return prefabSettings != null ? prefabSettings.GetPrefab(slot.Equipment) : null;
				}
			}
			return null;
		}

		/// <summary>
		/// Checks if the slot's viewers are blocked by equipment in other slots.
		/// </summary>
		/// <param name="slotSetting">The equipment slot.</param>
		/// <returns><c>true</c> if blocked.</returns>
		protected virtual bool IsBlocked(EquipmentSlotSetting slotSetting)
		{
			List<EquipmentSlotSetting> blocked = new List<EquipmentSlotSetting>();
			EquipmentSlot[] slots = this.combatant.Equipment.Slots;
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i].GetBlockedViewers(ref blocked);
			}
			return blocked.Contains(slotSetting);
		}

		/// <summary>
		/// Stops listening to the combatant's equipment changes.
		/// </summary>
		protected virtual void OnDestroy()
		{
			if (this.combatant != null)
			{
				this.combatant.Events.EquipmentChanged -= this.EquipmentChanged;
			}
		}
	}
}
