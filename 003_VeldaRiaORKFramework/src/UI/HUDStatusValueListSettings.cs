/*
 * Chooses which status values a HUD list shows, from either a combatant's live values or the
 * preview values in StatusPreviewInformation. Both overloads apply the same listValues mode: by
 * status type, by status value type, a defined list, or all. Hidden values are dropped except in
 * Defined mode, where the listed values are taken as given. The preview overload also applies
 * onlyWithBonus; the combatant overload ignores it. Both overloads keep the source's order, which
 * in Defined mode is the order of the definedStatus array.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	public class HUDStatusValueListSettings : BaseData
	{
		[EditorHelp("Status Type", "Select the status type that will be listed.")]
		[EditorCondition("listValues", StatusValueListType.StatusType)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public AssetSelection<StatusTypeAsset> listStatusType;
		
		[EditorHelp("Status Value", "Select the status value that will be displayed in this element.\nYou can also display hidden status values.")]
		[EditorArray("Add Status Value", "Adds a status value that will be displayed.",
			"", "Remove", "Removes this status value.", "",
			isCopy = true, isMove = true, noRemoveCount = 1, foldout = true,
			foldoutText = new string[]{"Status Value", "Select the status value that will be used.", ""})]
		[EditorCondition("listValues", StatusValueListType.Defined)]
		[EditorEndCondition()]
		[EditorAutoInit(1)]
		public AssetSelection<StatusValueAsset>[] definedStatus;
		
		[EditorHelp("List Status Values", "Select which status values will be displayed:\n- Status Value Type: Display only status values of a defined status value type ('Consumable', 'Normal' or 'Experience').\n- Status Type: Display only status values of a defined status type.\n- Defined: Display manually defined status values.\n- All: Display all status values.")]
		[EditorLabel("Can list status values from combatants and content with status bonuses (e.g. equipment, passive abilities or classes).")]
		public StatusValueListType listValues = StatusValueListType.StatusValueType;
		
		[EditorHelp("Show Status Bonus", "Show the status value changes of a content with status bonus instead of a combatant's status values.\nE.g. use this option to list status value bonuses of equipment, passive abilities or classes.")]
		[EditorSeparator()]
		public bool showStatusBonus = false;
		
		[EditorHelp("Total Combatant Bonus", "Display the total combatant bonus of a combatant (if a combatant is displayed).\nI.e. all status bonuses coming from the combatant's settings, equipment, etc. will be combined.\nIf disabled (or no combatant is displayed), only shows the bonus from the combatant's settings (or the displayed content's bonus).")]
		[EditorIndent()]
		[EditorCondition("showStatusBonus", true)]
		public bool bonusTotalCombatant = false;
		
		[EditorHelp("Only With Bonus", "Only list the status values that have a status bonus.")]
		[EditorIndent()]
		[EditorEndCondition()]
		public bool onlyWithBonus = false;

		[EditorHelp("Status Value Type", "Select the status value type that will be listed.")]
		[EditorSeparator()]
		[EditorCondition("listValues", StatusValueListType.StatusValueType)]
		[EditorEndCondition()]
		public StatusValueType listType = StatusValueType.Consumable;

		[EditorHelp("Own Status Value UI", "Don't use the status value's UI setup, using the defined prefab instead.")]
		[EditorSeparator()]
		public bool ownStatusValueUI = false;
		
		[EditorHelp("UI Key", "Define the key that identifies the used status value UI setup.\nThe UI setup with a matching key will be used (or the default setup without a key if no matching key is found).")]
		[EditorWidth(true)]
		[EditorCondition("ownStatusValueUI", false)]
		[EditorEndCondition()]
		public string uiKey = "";
		
		public HUDStatusValueListSettings()
		{
		}

		public virtual List<StatusValue> GetStatusValues(Combatant combatant)
		{
			List<StatusValue> list = new List<StatusValue>();

			if (StatusValueListType.StatusType == this.listValues)
			{
				// The loop runs to ORK.StatusValues.Count and reads combatant.Status by position.
				// This requires the combatant to hold one status value for each registered status
				// value.
				for (int n = 0; n < ORK.StatusValues.Count; n++)
				{
					StatusValue status = combatant.Status[n];
					if (!status.Setting.hidden && status.Setting.statusType.Is(this.listStatusType))
					{
						list.Add(status);
					}
				}
			}
			else if (this.listValues == StatusValueListType.StatusValueType)
			{
				for (int n = 0; n < ORK.StatusValues.Count; n++)
				{
					StatusValue status = combatant.Status[n];
					if (!status.Setting.hidden && status.Setting.type == this.listType)
					{
						list.Add(status);
					}
				}
			}
			else if (StatusValueListType.Defined == this.listValues)
			{
				for (int n = 0; n < this.definedStatus.Length; n++)
				{
					if (this.definedStatus[n].StoredAsset != null)
					{
						// Defined mode looks values up by their setting and does not check hidden,
						// so hidden status values can be listed here.
						list.Add(combatant.Status.Get(this.definedStatus[n].StoredAsset.Settings));
					}
				}
			}
			else if (StatusValueListType.All == this.listValues)
			{
				for (int n = 0; n < ORK.StatusValues.Count; n++)
				{
					StatusValue status = combatant.Status[n];
					if (!status.Setting.hidden)
					{
						list.Add(status);
					}
				}
			}

			return list;
		}

		public virtual List<PreviewStatusValue> GetStatusValues(StatusPreviewInformation info)
		{
			List<PreviewStatusValue> list = new List<PreviewStatusValue>();
			
			if (StatusValueListType.StatusType == this.listValues)
			{
				for (int n = 0; n < info.statusValue.Length; n++)
				{
					// A value passes if it is visible, matches the status type, and has a bonus
					// whenever onlyWithBonus is set.
					if (!info.statusValue[n].setting.hidden && info.statusValue[n].setting.statusType.Is(this.listStatusType)
						&& (!this.onlyWithBonus || info.statusValue[n].HasBonus()))
					{
						list.Add(info.statusValue[n]);
					}
				}
			}
			else if (this.listValues == StatusValueListType.StatusValueType)
			{
				for (int n = 0; n < info.statusValue.Length; n++)
				{
					if (!info.statusValue[n].setting.hidden && info.statusValue[n].setting.type == this.listType
						&& (!this.onlyWithBonus || info.statusValue[n].HasBonus()))
					{
						list.Add(info.statusValue[n]);
					}
				}
			}
			else if (StatusValueListType.Defined == this.listValues)
			{
				for (int n = 0; n < this.definedStatus.Length; n++)
				{
					// Defined mode indexes info.statusValue by the setting's ID, so the preview
					// array must be laid out by ID. For example, a value with ID 3 is read from
					// info.statusValue[3].
					if (this.definedStatus[n].StoredAsset != null && (!this.onlyWithBonus || info.statusValue[this.definedStatus[n].StoredAsset.Settings.ID].HasBonus()))
					{
						list.Add(info.statusValue[this.definedStatus[n].StoredAsset.Settings.ID]);
					}
				}
			}
			else if (StatusValueListType.All == this.listValues)
			{
				for (int n = 0; n < info.statusValue.Length; n++)
				{
					// With onlyWithBonus off, every visible preview value is listed.
					if (!info.statusValue[n].setting.hidden && (!this.onlyWithBonus || info.statusValue[n].HasBonus()))
					{
						list.Add(info.statusValue[n]);
					}
				}
			}
			
			return list;
		}
	}
}
