/*
 * Presents a status value, optionally paired with a status value leaf, as a display-only shortcut
 * for menus and upgrade screens. Name, short name, description, icons and custom content come from
 * the leaf's override content when a leaf is set, falling back to the status value's own setting.
 * Quantity stays at 0, every use, target and drop check answers false, and nothing is saved or
 * loaded. The display type picks a special description when upgrade costs or conditions fail, and
 * GetPreview adds the leaf's change and costs to a status preview.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// An StatusValueLeaf shortcut.
	/// </summary>
	public class StatusValueLeafShortcut : IShortcut, IPreviewable, IPortraitContent, ITypeContent,
		IContentCombatantInfo, ILevelUpCostText
	{
		/// <summary>
		/// The setting of this shortcut.
		/// </summary>
		private StatusValueLeaf setting;
		/// <summary>
		/// The status value.
		/// </summary>
		private StatusValue value;
		/// <summary>
		/// The display type of the upgrade.
		/// </summary>
		private UpgradeDisplayType displayType;

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.StatusValueLeafShortcut"/> class.
		/// </summary>
		public StatusValueLeafShortcut()
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.StatusValueLeafShortcut"/> class.
		/// </summary>
		/// <param name="setting">Setting.</param>
		/// <param name="value">Status value.</param>
		/// <param name="displayType">Display type.</param>
		public StatusValueLeafShortcut(StatusValueLeaf setting, StatusValue value, UpgradeDisplayType displayType)
		{
			// The leaf may be null, but ID, the name getters and GetInfo read value without a null
			// check, so value must be set.
			this.setting = setting;
			this.value = value;
			this.displayType = displayType;
		}

		/// <summary>
		/// Gets the status value leaf.
		/// </summary>
		/// <value>The status value leaf.</value>
		public StatusValueLeaf Setting { get { return this.setting; } }
		/// <summary>
		/// Gets the status value.
		/// </summary>
		/// <value>The status value.</value>
		public StatusValue StatusValue { get { return this.value; } }
		
		/// <inheritdoc/>
		public IShortcut GetCopy(int quantity)
		{
			// The quantity argument is ignored because Quantity is fixed at 0; the copy shares the
			// same leaf and status value references.
			return new StatusValueLeafShortcut(this.setting, this.value, this.displayType);
		}
		
		/// <inheritdoc/>
		public bool IsEqual(IShortcut shortcut)
		{
			if (shortcut is StatusValueLeafShortcut)
			{
				StatusValueLeafShortcut s = shortcut as StatusValueLeafShortcut;
				// Only the leaf and status value references are compared; two shortcuts that
				// differ just in display type count as equal.
				return s.setting == this.setting && s.value == this.value;
			}
			return false;
		}
		
		/// <inheritdoc/>
		public int ID {
			get {
				// The ID is the status value setting's ID, not anything from the leaf.
				return this.value.Setting.ID;
			}
		}
		
		/// <inheritdoc/>
		public int Quantity
		{
			get
			{
				// Always 0 and the setter discards writes, so stacking or subtracting quantities
				// has no effect on this shortcut.
				return 0;
			}
			set
			{
			}
		}
		
		/// <inheritdoc/>
		public string QuantityFormatted {
			get
			{
				// Since Quantity is 0, this always formats 0 with the item quantity format.
				return this.FormatQuantity(this.Quantity);
			}
		}
		
		/// <inheritdoc/>
		public string FormatQuantity(int quantity)
		{
			return ORK.TextDisplaySettings.numberFormatting.itemQuantityFormat.FormatInt(quantity);
		}
		
		/// <inheritdoc/>
		public string GetName()
		{
			if (this.setting != null)
			{
				// The status value's name is passed in as the fallback the override content can
				// return.
				return this.setting.overrideContent.GetName(this.value.Setting.GetName());
			}
			return this.value.Setting.GetName();
		}
		
		/// <inheritdoc/>
		public string GetShortName()
		{
			if (this.setting != null)
			{
				return this.setting.overrideContent.GetShortName(this.value.Setting.GetShortName());
			}
			return this.value.Setting.GetShortName();
		}
		
		/// <inheritdoc/>
		public string GetDescription()
		{
			if (this.setting != null)
			{
				// For example, with CostsFail but no own cost description set, the branch falls
				// through to the override description, not the conditions one.
				if (UpgradeDisplayType.CostsFail == this.displayType && this.setting.ownCostDescription)
				{
					return (string)this.setting.costDescription.Current;
				}
				else if (UpgradeDisplayType.ConditionsFail == this.displayType && this.setting.ownConditionsDescription)
				{
					return (string)this.setting.conditionsDescription.Current;
				}
				else
				{
					return this.setting.overrideContent.GetDescription(this.value.Setting.GetDescription());
				}
			}
			return this.value.Setting.GetDescription();
		}
		
		/// <inheritdoc/>
		public string GetIconTextCode()
		{
			// Icons are only replaced when the override content has ownIcon set; otherwise the
			// status value's icon is used.
			if (this.setting != null && this.setting.overrideContent.ownIcon)
			{
				return this.setting.overrideContent.icon.Current.textCode;
			}
			return this.value.Setting.GetIconTextCode();
		}
		
		/// <inheritdoc/>
		public Texture GetIconTexture()
		{
			if (this.setting != null && this.setting.overrideContent.ownIcon)
			{
				return this.setting.overrideContent.icon.Current.image.texture;
			}
			return this.value.Setting.GetIconTexture();
		}
		
		/// <inheritdoc/>
		public virtual Sprite GetIconSprite()
		{
			if (this.setting != null && this.setting.overrideContent.ownIcon)
			{
				return this.setting.overrideContent.icon.Current.image.sprite;
			}
			return this.value.Setting.GetIconSprite();
		}
		
		/// <inheritdoc/>
		public virtual string GetCustomContent(string contentKey)
		{
			// The override only applies when the leaf has at least one custom content entry, and
			// the status value's entries are passed along for keys it lacks.
			if (this.setting != null && this.setting.overrideContent.customContent.Length > 0)
			{
				return this.setting.overrideContent.GetCustomContent(contentKey,
				    this.value.Setting.customContent);
			}
			return this.value.Setting.GetCustomContent(contentKey);
		}
		
		/// <inheritdoc/>
		public IContent GetTypeContent()
		{
			return this.value.Setting.GetTypeContent();
		}
		
		/// <inheritdoc/>
		public string GetInfo(Combatant combatant)
		{
			// The combatant is not used; the status value's current value is formatted by its own
			// setting.
			return this.value.Setting.FormatValue(this.value.GetValue());
		}
		
		/// <inheritdoc/>
		public DragShortcutWrapper GetDrag(Combatant user)
		{
			return new DragShortcutWrapper(this, user);
		}
		
		/// <inheritdoc/>
		public string GetLevelUpCostString(Combatant combatant)
		{
			// Without a leaf there is no cost text, so an empty string is returned.
			return this.setting != null ? setting.GetCostString(combatant) : "";
		}
		
		/// <inheritdoc/>
		public bool IsUseable(UseableIn useIn)
		{
			return false;
		}
		
		/// <inheritdoc/>
		public bool CanUse(Combatant c, bool checkTime, bool checkUseCosts)
		{
			return false;
		}
		
		/// <inheritdoc/>
		public bool IsDropable()
		{
			return false;
		}
		
		/// <inheritdoc/>
		public bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			return false;
		}
		
		/// <inheritdoc/>
		public List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			return new List<Combatant>();
		}
		
		/// <inheritdoc/>
		public bool CanTarget(Combatant user, Combatant target)
		{
			return false;
		}
		
		/// <inheritdoc/>
		public IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return null;
		}
		
		/// <inheritdoc/>
		public StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			StatusPreview status = null;
			if (this.setting != null && selectedPreview.User == combatant)
			{
				status = new StatusPreview(combatant, selectedPreview);
				// The change is cast to int, truncating fractions: a change of 2.7 adds 2 to both
				// the minimum and maximum preview of this status value.
				int value = (int)this.setting.change.GetValue(combatant.Call);
				status.statusChanges.statusValueMin[this.value.Setting.ID] += value;
				status.statusChanges.statusValueMax[this.value.Setting.ID] += value;
				// preview costs
				this.setting.GetCostPreview(combatant, status);
				
				// get the preview values
				combatant.Status.PreviewCombinedStatusValues(status);
				// Runs after the cost preview and combined status values so the final checks see
				// every change.
				status.statusChanges.CheckStatusValues();
			}
			else if (selectedPreview.User == combatant && selectedPreview.UserValues != null)
			{
				status = new StatusPreview(combatant, selectedPreview);
				// get the preview values
				combatant.Status.PreviewCombinedStatusValues(status);
				status.statusChanges.CheckStatusValues();
			}
			// Null when the combatant is not the preview's user, or when there is no leaf and no
			// user values.
			return status;
		}
		
		/// <inheritdoc/>
		public DataObject SaveGame()
		{
			// Nothing is stored and LoadGame reads nothing, so an instance built that way keeps
			// null leaf and status value.
			return new DataObject();
		}
		
		/// <inheritdoc/>
		public void LoadGame(DataObject data)
		{
		}
	}
}
