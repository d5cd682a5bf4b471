using System.Collections.Generic;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Upgrade shortcut.
	/// </summary>
	public abstract class UpgradeShortcut
	{
		/// <summary>
		/// Non-generic base so callers can get the original shortcut without knowing the type
		/// argument.
		/// </summary>
		public abstract IShortcut Original { get; }
	}
	/// <summary>
	/// Upgrade shortcut. Allows level upgrading via shortcuts.
	/// </summary>
	public class UpgradeShortcut<T> : UpgradeShortcut, IShortcut, ILevelUpgrade, IStatusBonus, IVariableSource where T:IShortcut,ILevelUpgrade,IStatusBonus,IVariableSource
	{
		protected T shortcut;
		protected T originalShortcut;
		protected LevelUpgradeSettings upgradeSettings;
		protected List<CostCombined> combinedCosts = new List<CostCombined>();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.UpgradeShortcut"/> class.
		/// </summary>
		/// <param name="shortcut">Upgraded shortcut.</param>
		/// <param name="originalShortcut">Original shortcut.</param>
		/// <param name="combinedCosts">Combined costs.</param>
		public UpgradeShortcut(T shortcut, T originalShortcut, List<CostCombined> combinedCosts)
		{
			this.shortcut = shortcut;
			this.originalShortcut = originalShortcut;
			// Each cost is copied, so the passed list and its entries can change later without
			// touching this instance.
			for(int i=0; i< combinedCosts.Count; i++)
			{
				this.combinedCosts.Add(combinedCosts[i].GetCopy());
			}
		}

		/// <summary>
		/// Gets the a copy with the specified quantity.
		/// </summary>
		/// <returns>A copy.</returns>
		/// <param name="quantity"></param>
		public IShortcut GetCopy(int quantity)
		{
			// Only the upgraded shortcut gets the new quantity; the original and the costs are
			// carried over, the costs copied again.
			return new UpgradeShortcut<T>((T)this.shortcut.GetCopy(quantity), this.originalShortcut, this.combinedCosts);
		}

		/// <summary>
		/// Determines whether this upgrade shortcut is the same as the given shortcut.
		/// </summary>
		/// <returns>The equal.</returns>
		/// <param name="shortcut">Other shortcut to check.</param>
		public virtual bool IsEqual(IShortcut shortcut)
		{
			// Never equal, not even to itself, so equality lookups never match an upgrade
			// shortcut.
			return false;
		}

		/// <summary>
		/// Gets the upgraded shortcut.
		/// </summary>
		/// <value>The shortcut.</value>
		public virtual T Shortcut
		{
			get
			{
				return this.shortcut;
			}
		}

		/// <summary>
		/// Gets the original shortcut.
		/// </summary>
		/// <value>The shortcut.</value>
		public override IShortcut Original
		{
			get
			{
				return this.originalShortcut;
			}
		}

		/// <summary>
		/// Gets or sets the quantity.
		/// </summary>
		/// <value>The quantity.</value>
		public virtual int Quantity
		{
			get
			{
				return this.shortcut.Quantity;
			}
			set
			{
				this.shortcut.Quantity = value;
			}
		}

		public virtual string QuantityFormatted
		{
			get
			{
				return this.shortcut.QuantityFormatted;
			}
		}

		public virtual string FormatQuantity(int quantity)
		{
			return this.shortcut.FormatQuantity(quantity);
		}

		/// <summary>
		/// Gets the shortcut as a drag object.
		/// </summary>
		/// <returns>The drag object.</returns>
		/// <param name="user">User.</param>
		public virtual DragShortcutWrapper GetDrag(Combatant user)
		{
			return new DragShortcutWrapper(this, user);
		}

		/// <summary>
		/// Determines whether this instance is useable in the specified use environment.
		/// </summary>
		/// <param name="useIn">Use environment.</param>
		public virtual bool IsUseable(UseableIn useIn)
		{
			return this.shortcut.IsUseable(useIn);
		}

		/// <summary>
		/// Determines whether this instance can be used in the current environment by the specified combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="checkTime">If set to <c>true</c> check the time restrictions.</param>
		/// <param name="checkUseCosts">If set to <c>true</c> check the use costs.</param>
		public virtual bool CanUse(Combatant combatant, bool checkTime, bool checkUseCosts)
		{
			return this.shortcut.CanUse(combatant, checkTime, checkUseCosts);
		}

		/// <summary>
		/// Determines whether this instance can be dropped.
		/// </summary>
		public virtual bool IsDropable()
		{
			return this.shortcut.IsDropable();
		}

		/// <summary>
		/// Use the specified shortcut with the user and the targets.
		/// </summary>
		/// <param name="user">User combatant.</param>
		/// <param name="targets">Combatant targets.</param>
		/// <param name="useAction">Use action.</param>
		public virtual bool Use(Combatant user, List<Combatant> targets, bool useAction)
		{
			return this.shortcut.Use(user, targets, useAction);
		}

		/// <summary>
		/// Gets the possible targets by the user combatant.
		/// </summary>
		/// <param name="user">User combatant.</param>
		/// <param name="available">Available targets.</param>
		public virtual List<Combatant> GetPossibleTargets(Combatant user, List<Combatant> available)
		{
			return this.shortcut.GetPossibleTargets(user, available);
		}

		/// <summary>
		/// Determines whether the user can target target the specified target.
		/// Does not have to include the environment check, this is done separately.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		public virtual bool CanTarget(Combatant user, Combatant target)
		{
			return this.shortcut.CanTarget(user, target);
		}
		
		public bool HasVariables
		{
			get
			{
				return this.shortcut.HasVariables;
			}
		}
		
		public VariableHandler Variables
		{
			get
			{
				return this.shortcut.Variables;
			}
		}

		/// <summary>
		/// Has this shortcut a level upgrade.
		/// </summary>
		/// <returns><c>true</c>, if level upgrade was found, <c>false</c> otherwise.</returns>
		public virtual bool HasLevelUpgrade()
		{
			return true;
		}

		/// <summary>
		/// Can the shortcut performs a level upgrade.
		/// </summary>
		/// <returns>The level.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool CanUpgradeLevel(Combatant combatant)
		{
			// All costs must be met; one failing cost stops the check. An empty list always allows
			// the upgrade.
			for(int i=0; i<this.combinedCosts.Count; i++)
			{
				if(!this.combinedCosts[i].CheckCosts(combatant))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Performs the level upgrade.
		/// </summary>
		/// <returns><c>true</c>, if the upgrade watn successful, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="checkCosts">Check costs.</param>
		/// <param name="consumeCosts">Consume costs.</param>
		public virtual bool UpgradeLevel(Combatant combatant, bool checkCosts, bool consumeCosts)
		{
			return false; 
		}

		/// <summary>
		/// Gets the level up costs for a combatant break down to several cost types.
		/// </summary>
		/// <returns>The level up costs.</returns>
		/// <param name="combatant">Combatant.</param>
		/// <param name="list">A list to add the level upgrade cost to.</param>
		public virtual void GetHUDCost(Combatant combatant, List<HUDBaseCostWrapper> list)
		{
			for(int i=0; i<this.combinedCosts.Count; i++)
			{
				this.combinedCosts[i].GetHUDCost(combatant, list);
			}
		}

		/// <summary>
		/// Consumes the upgrade costs.
		/// </summary>
		/// <returns><c>true</c>, if the costs could be consumed, <c>false</c> otherwise.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual bool ConsumeUpgradeCosts(Combatant combatant)
		{
			// Costs are checked as a whole before any are consumed, so none are taken when one is
			// short.
			if(this.CanUpgradeLevel(combatant))
			{
				for(int i=0; i<this.combinedCosts.Count; i++)
				{
					this.combinedCosts[i].Consume(combatant);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the ID.
		/// </summary>
		public virtual int ID
		{
			get
			{
				return this.shortcut.ID;
			}
		}

		/// <summary>
		/// Gets the name by the current language.
		/// </summary>
		/// <returns>The name.</returns>
		public virtual string GetName()
		{
			return this.shortcut.GetName();
		}

		/// <summary>
		/// Gets the name by the current language.
		/// </summary>
		/// <returns>The name.</returns>
		public virtual string GetShortName()
		{
			return this.shortcut.GetShortName();
		}

		/// <summary>
		/// Gets the description by the current language.
		/// </summary>
		/// <returns>The description.</returns>
		public virtual string GetDescription()
		{
			return this.shortcut.GetDescription();
		}

        /// <summary>
        /// Gets the icon sprite.
        /// </summary>
        /// <returns>The icon sprite.</returns>
        public virtual Sprite GetIconSprite()
        {
			return this.shortcut.GetIconSprite();
		}

		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public virtual Texture GetIconTexture()
		{
			return this.shortcut.GetIconTexture();
		}

		/// <summary>
		/// Gets the icon text code.
		/// </summary>
		/// <returns>The icon text code.</returns>
		public virtual string GetIconTextCode()
		{
			return this.shortcut.GetIconTextCode();
		}

		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		public virtual string GetCustomContent(string contentKey)
		{
			return this.shortcut.GetCustomContent(contentKey);
		}
		
		/// <summary>
		/// Gets the portrait.
		/// </summary>
		/// <returns>The portrait.</returns>
        public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType)
        {
			return this.shortcut.GetPortrait(portraitType);
		}

		/// <summary>
		/// Gets the status preview.
		/// </summary>
		/// <returns>The status preview.</returns>
		public virtual StatusPreview GetPreview(Combatant combatant, PreviewSelection selectedPreview)
		{
			return this.shortcut.GetPreview(combatant, selectedPreview);
		}

		/// <summary>
		/// Gets the status change bonus.
		/// </summary>
		public virtual StatusPreviewInformation GetStatusBonus()
		{
			// Filled from the upgraded shortcut, then compared against the original's bonus.
			StatusPreviewInformation information = new StatusPreviewInformation(null);
			this.GetStatusBonus(ref information);
			return information;
		}

		/// <summary>
		/// Gets the status change bonus.
		/// </summary>
		/// <param name="info">Information.</param>
		public virtual void GetStatusBonus(ref StatusPreviewInformation info)
		{
			this.shortcut.GetStatusBonus(ref info);
			// Compare values come from the original so the preview shows the change from the
			// current level.
			StatusPreviewInformation bonus = this.originalShortcut.GetStatusBonus();
			if (bonus != null)
			{
				// Loops over the upgraded info's status values and reads the original's at the
				// same position, so both arrays need matching length and order.
				for (int i = 0; i < info.statusValue.Length; i++)
				{
					info.statusValue[i].compareValue = bonus.statusValue[i].value;
					info.statusValue[i].comparePercentAdd = bonus.statusValue[i].percentAdd;
					info.statusValue[i].comparePercentMultiply = bonus.statusValue[i].percentMultiply;
				}
			}
		}

		/// <summary>
		/// Saves this shortcut slot.
		/// </summary>
		/// <returns>The game.</returns>
		public virtual DataObject SaveGame()
		{
			return new DataObject();
		}

		/// <summary>
		/// Loads the skill slot.
		/// </summary>
		/// <param name="data">Data.</param>
		public virtual void LoadGame(DataObject data)
		{
		}
	}
}
