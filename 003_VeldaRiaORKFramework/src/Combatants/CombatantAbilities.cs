using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework.Combatants
{
	/// <summary>
	/// Combatant abilities: the abilities a combatant learned, its class, equipment, temporary and group
	/// abilities, its base and counter attacks, and their bonuses and effects.
	/// </summary>
	public class CombatantAbilities
	{
		/// <summary>
		/// The owner.
		/// </summary>
		protected Combatant owner;

		/// <summary>
		/// The learned abilities.
		/// </summary>
		protected List<AbilityShortcut> learned = new List<AbilityShortcut>();

		/// <summary>
		/// The abilities of the classes.
		/// </summary>
		protected List<AbilityShortcut> classAbilities = new List<AbilityShortcut>();

		/// <summary>
		/// The abilities of the equipment, by equipment.
		/// </summary>
		protected Dictionary<EquipShortcut, List<AbilityShortcut>> equipmentAbilities = new Dictionary<EquipShortcut, List<AbilityShortcut>>();

		/// <summary>
		/// The temporary abilities and when they are removed.
		/// </summary>
		protected List<RemoveTemporaryAbility> temporary = new List<RemoveTemporaryAbility>();

		/// <summary>
		/// The abilities shown as preview (e.g. of a class that would be equipped).
		/// </summary>
		protected List<AbilityShortcut> preview = new List<AbilityShortcut>();

		/// <summary>
		/// The base attacks.
		/// </summary>
		protected List<AbilityShortcut> baseAttacks = new List<AbilityShortcut>();

		/// <summary>
		/// The counter attack.
		/// </summary>
		protected AbilityShortcut counterAttack;

		/// <summary>
		/// The index of the current base attack.
		/// </summary>
		protected int attackIndex = 0;

		/// <summary>
		/// The remaining time until the base attacks start from the first again.
		/// </summary>
		protected float attackTimeout = 0;

		/// <summary>
		/// The last used ability.
		/// </summary>
		protected AbilityShortcut lastAbility;

		/// <summary>
		/// The abilities changed and are checked in the next tick.
		/// </summary>
		protected bool changed = false;

		/// <summary>
		/// Creates the ability handler of the combatant.
		/// </summary>
		/// <param name="owner">The combatant.</param>
		public CombatantAbilities(Combatant owner)
		{
			this.owner = owner;
		}

		#region Changes
		/// <summary>
		/// Marks the abilities as changed: the status is recalculated and the events are fired in the next tick.
		/// </summary>
		protected virtual void MarkChanged()
		{
			this.changed = true;
		}

		/// <summary>
		/// Fires the ability changes marked since the last tick.
		/// </summary>
		public virtual void CheckAbilityChanges()
		{
			if (this.changed)
			{
				this.changed = false;
				this.DataChanged = true;
				this.owner.Status.MarkResetStatus();
				this.owner.Events.FireAbilitiesChanged();
			}
		}

		/// <summary>
		/// Gets or sets if the abilities changed since the last data check (e.g. of a menu).
		/// </summary>
		public virtual bool DataChanged
		{
			get;
			set;
		}

		/// <summary>
		/// True if the abilities changed since the last data check; the change is reset.
		/// </summary>
		public virtual bool CheckDataChanged()
		{
			if (this.DataChanged)
			{
				this.DataChanged = false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Called when the group's abilities changed.
		/// </summary>
		/// <param name="group">The group.</param>
		public virtual void GroupAbilitiesChanged(Group group)
		{
			this.MarkChanged();
		}
		#endregion

		#region Learn and forget
		/// <summary>
		/// Learns an ability (a higher level replaces a learned lower level).
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <param name="showNotification">True, if a notification is shown.</param>
		/// <param name="showConsole">True, if a console text is shown.</param>
		/// <returns>True, if it was learned.</returns>
		public virtual bool Learn(AbilityShortcut ability, bool showNotification, bool showConsole)
		{
			if (ability == null)
			{
				return false;
			}
			AbilityShortcut known = this.GetLearned(ability.Setting);
			if (known != null)
			{
				if (known.Level >= ability.Level)
				{
					return false;
				}
				known.UnregisterStatusChanges(this.owner);
				this.learned.Remove(known);
			}
			ability.State = AbilityState.Learned;
			ability.Owner = this.owner;
			this.learned.Add(ability);
			ability.RegisterStatusChanges(this.owner);
			ability.SetStartEffects(this.owner);
			this.owner.Events.FireAbilityAdded(ability);
			this.ShowLearnNotifications(ability, showNotification, showConsole);
			this.owner.Shortcuts.AutoAdd(this.owner, ability);
			this.MarkChanged();
			return true;
		}

		/// <summary>
		/// Forgets a learned ability.
		/// </summary>
		/// <param name="setting">The ability.</param>
		/// <param name="showNotification">True, if a notification is shown.</param>
		/// <param name="showConsole">True, if a console text is shown.</param>
		/// <returns>True, if it was forgotten.</returns>
		public virtual bool Forget(Ability setting, bool showNotification, bool showConsole)
		{
			AbilityShortcut known = this.GetLearned(setting);
			if (known != null)
			{
				known.UnregisterStatusChanges(this.owner);
				this.learned.Remove(known);
				this.owner.Events.FireAbilityRemoved(known);
				this.ShowForgetNotifications(known, showNotification, showConsole);
				this.MarkChanged();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Adds an ability (learned, without notifications).
		/// </summary>
		/// <param name="ability">The ability.</param>
		public virtual void Add(AbilityShortcut ability)
		{
			this.Learn(ability, false, false);
		}

		/// <summary>
		/// Removes a learned ability (without notifications).
		/// </summary>
		/// <param name="ability">The ability.</param>
		public virtual void Remove(AbilityShortcut ability)
		{
			if (ability != null)
			{
				this.Forget(ability.Setting, false, false);
			}
		}

		/// <summary>
		/// Shows the notification and console text of a learned ability (player controlled combatants).
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <param name="showNotification">True, if a notification is shown.</param>
		/// <param name="showConsole">True, if a console text is shown.</param>
		public virtual void ShowLearnNotifications(AbilityShortcut ability, bool showNotification, bool showConsole)
		{
			if (ability == null || ability.IsHidden)
			{
				return;
			}
			if (showNotification)
			{
				AbilityNotificationSettings notifications = this.GetNotifications(ability.Setting);
				if (notifications != null)
				{
					notifications.abilityLearned.Show(this.owner, ability);
				}
			}
			if (showConsole && ORK.ConsoleSettings.displayLearning)
			{
				ConsoleTextLearning text = ability.Setting.ownConsoleLearning ? ability.Setting.consoleLearning :
					(ability.Setting.TypeData != null && ability.Setting.TypeData.ownConsoleLearning ? ability.Setting.TypeData.consoleLearning : null);
				if (text != null)
				{
					text.PrintLearnRange(this.owner, ability);
				}
			}
		}

		/// <summary>
		/// Shows the notification and console text of a forgotten ability (player controlled combatants).
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <param name="showNotification">True, if a notification is shown.</param>
		/// <param name="showConsole">True, if a console text is shown.</param>
		public virtual void ShowForgetNotifications(AbilityShortcut ability, bool showNotification, bool showConsole)
		{
			if (ability == null || ability.IsHidden)
			{
				return;
			}
			if (showNotification)
			{
				AbilityNotificationSettings notifications = this.GetNotifications(ability.Setting);
				if (notifications != null)
				{
					notifications.abilityForgotten.Show(this.owner, ability);
				}
			}
			if (showConsole && ORK.ConsoleSettings.displayForgetting)
			{
				ConsoleTextLearning text = ability.Setting.ownConsoleForgetting ? ability.Setting.consoleForgetting :
					(ability.Setting.TypeData != null && ability.Setting.TypeData.ownConsoleForgetting ? ability.Setting.TypeData.consoleForgetting : null);
				if (text != null)
				{
					text.PrintForgetRange(this.owner, ability);
				}
			}
		}

		/// <summary>
		/// Gets the notifications of an ability (its own or its type's), null if none.
		/// </summary>
		protected virtual AbilityNotificationSettings GetNotifications(Ability setting)
		{
			if (setting.ownNotifications)
			{
				return setting.notifications;
			}
			else if (setting.TypeData != null && setting.TypeData.ownNotifications)
			{
				return setting.TypeData.notifications;
			}
			return null;
		}

		/// <summary>
		/// Learns the abilities of the combatant's single class up to its class level.
		/// </summary>
		public virtual void UpdateSingleClassAbilities()
		{
			ClassShortcut current = this.owner.Class.Current;
			if (current != null)
			{
				current.Settings.abilityDevelopment.Init(current);
			}
			this.MarkChanged();
		}
		#endregion

		#region Class, equipment, temporary and preview abilities
		/// <summary>
		/// Adds a class ability.
		/// </summary>
		/// <param name="ability">The ability.</param>
		public virtual void AddClassAbility(AbilityShortcut ability)
		{
			if (ability != null && !this.classAbilities.Contains(ability))
			{
				ability.Owner = this.owner;
				this.classAbilities.Add(ability);
				this.owner.Events.FireAbilityAdded(ability);
				this.MarkChanged();
			}
		}

		/// <summary>
		/// Removes a class ability.
		/// </summary>
		/// <param name="ability">The ability.</param>
		public virtual void RemoveClassAbility(AbilityShortcut ability)
		{
			if (this.classAbilities.Remove(ability))
			{
				this.owner.Events.FireAbilityRemoved(ability);
				this.MarkChanged();
			}
		}

		/// <summary>
		/// Adds an ability of an equipment.
		/// </summary>
		/// <param name="equip">The equipment.</param>
		/// <param name="equipmentAbility">The equipment's ability setting.</param>
		/// <param name="index">The index of the ability setting.</param>
		public virtual void AddEquipmentAbility(EquipShortcut equip, EquipmentAbility equipmentAbility, int index)
		{
			AbilityShortcut ability = equipmentAbility.ability.CreateShortcut(AbilityState.Equipment);
			if (ability != null)
			{
				List<AbilityShortcut> list = null;
				if (!this.equipmentAbilities.TryGetValue(equip, out list))
				{
					list = new List<AbilityShortcut>();
					this.equipmentAbilities.Add(equip, list);
				}
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].Setting == ability.Setting)
					{
						return;
					}
				}
				ability.Owner = this.owner;
				list.Add(ability);
				this.owner.Events.FireAbilityAdded(ability);
				this.MarkChanged();
			}
		}

		/// <summary>
		/// Removes an ability of an equipment.
		/// </summary>
		/// <param name="equip">The equipment.</param>
		/// <param name="equipmentAbility">The equipment's ability setting.</param>
		public virtual void RemoveEquipmentAbility(EquipShortcut equip, EquipmentAbility equipmentAbility)
		{
			List<AbilityShortcut> list = null;
			if (equipmentAbility.ability.ability.StoredAsset != null &&
				this.equipmentAbilities.TryGetValue(equip, out list))
			{
				for (int i = list.Count - 1; i >= 0; i--)
				{
					if (list[i].Setting == equipmentAbility.ability.ability.StoredAsset.Settings)
					{
						this.owner.Events.FireAbilityRemoved(list[i]);
						list.RemoveAt(i);
						this.MarkChanged();
					}
				}
			}
		}

		/// <summary>
		/// Removes the abilities of equipment that is no longer equipped, and updates the attacks.
		/// </summary>
		public virtual void ResetEquipmentAbilities()
		{
			List<EquipShortcut> removed = new List<EquipShortcut>();
			foreach (KeyValuePair<EquipShortcut, List<AbilityShortcut>> pair in this.equipmentAbilities)
			{
				if (!this.owner.Equipment.IsEquipped(pair.Key))
				{
					removed.Add(pair.Key);
				}
			}
			for (int i = 0; i < removed.Count; i++)
			{
				this.equipmentAbilities.Remove(removed[i]);
			}
			this.InitAttacks();
			this.MarkChanged();
		}

		/// <summary>
		/// Adds a temporary ability.
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <param name="remove">When the ability is removed, null to keep it until removed.</param>
		public virtual void AddTemporaryAbility(AbilityShortcut ability, RemoveTemporaryAbility remove)
		{
			if (ability != null)
			{
				ability.State = AbilityState.Temporary;
				ability.Owner = this.owner;
				this.RemoveTemporaryAbility(ability.Setting);
				this.temporary.Add(remove != null ? remove : new RemoveTemporaryAbility(ability, -1, TemporaryAbilityRemoveType.None, false));
				this.owner.Events.FireAbilityAdded(ability);
				this.MarkChanged();
			}
		}

		/// <summary>
		/// Removes a temporary ability.
		/// </summary>
		/// <param name="setting">The ability.</param>
		public virtual void RemoveTemporaryAbility(Ability setting)
		{
			for (int i = this.temporary.Count - 1; i >= 0; i--)
			{
				if (this.temporary[i].ability.Setting == setting)
				{
					this.owner.Events.FireAbilityRemoved(this.temporary[i].ability);
					this.temporary.RemoveAt(i);
					this.MarkChanged();
				}
			}
		}

		/// <summary>
		/// Removes all temporary abilities.
		/// </summary>
		public virtual void ClearTemporaryAbilities()
		{
			for (int i = this.temporary.Count - 1; i >= 0; i--)
			{
				this.RemoveTemporaryAbility(this.temporary[i].ability.Setting);
			}
		}

		/// <summary>
		/// Adds an ability shown as preview.
		/// </summary>
		/// <param name="ability">The ability.</param>
		public virtual void AddPreview(AbilityShortcut ability)
		{
			if (ability != null && !this.preview.Contains(ability))
			{
				this.preview.Add(ability);
				this.owner.Events.FireStatusPreviewChanged();
			}
		}

		/// <summary>
		/// Removes an ability shown as preview.
		/// </summary>
		/// <param name="ability">The ability.</param>
		public virtual void RemovePreview(AbilityShortcut ability)
		{
			if (this.preview.Remove(ability))
			{
				this.owner.Events.FireStatusPreviewChanged();
			}
		}
		#endregion

		#region Get and check
		/// <summary>
		/// Gets all abilities of the combatant (learned, group, class, equipment, temporary).
		/// </summary>
		protected virtual List<AbilityShortcut> GetAll()
		{
			List<AbilityShortcut> list = new List<AbilityShortcut>(this.learned);
			if (this.owner.Group != null)
			{
				List<AbilityShortcut> group = this.owner.Group.Abilities.GetAll();
				for (int i = 0; i < group.Count; i++)
				{
					if (!list.Contains(group[i]))
					{
						list.Add(group[i]);
					}
				}
			}
			list.AddRange(this.classAbilities);
			foreach (KeyValuePair<EquipShortcut, List<AbilityShortcut>> pair in this.equipmentAbilities)
			{
				list.AddRange(pair.Value);
			}
			for (int i = 0; i < this.temporary.Count; i++)
			{
				list.Add(this.temporary[i].ability);
			}
			return list;
		}

		/// <summary>
		/// Gets the learned ability, null if not learned.
		/// </summary>
		/// <param name="setting">The ability.</param>
		public virtual AbilityShortcut GetLearned(Ability setting)
		{
			for (int i = 0; i < this.learned.Count; i++)
			{
				if (this.learned[i].Setting == setting)
				{
					return this.learned[i];
				}
			}
			return null;
		}

		/// <summary>
		/// True if the ability is learned with at least the level.
		/// </summary>
		/// <param name="setting">The ability.</param>
		/// <param name="level">The level.</param>
		public virtual bool HasLearned(Ability setting, int level)
		{
			AbilityShortcut known = this.GetLearned(setting);
			return known != null && known.Level >= level;
		}

		/// <summary>
		/// True if the combatant has the ability (from any source).
		/// </summary>
		/// <param name="setting">The ability.</param>
		public virtual bool Has(Ability setting)
		{
			return this.Get(setting, 1, false) != null;
		}

		/// <summary>
		/// True if the combatant has the ability with at least the level.
		/// </summary>
		/// <param name="setting">The ability.</param>
		/// <param name="level">The level.</param>
		/// <param name="checkAttacks">True, if the base and counter attacks count.</param>
		public virtual bool Has(Ability setting, int level, bool checkAttacks)
		{
			return this.Get(setting, level, checkAttacks) != null;
		}

		/// <summary>
		/// True if the combatant has the ability.
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <param name="checkAttacks">True, if the base and counter attacks count.</param>
		public virtual bool Has(AbilityShortcut ability, bool checkAttacks)
		{
			return ability != null && this.Get(ability, checkAttacks) != null;
		}

		/// <summary>
		/// Gets the combatant's ability of the setting (any level), null if none.
		/// </summary>
		/// <param name="setting">The ability.</param>
		/// <param name="checkAttacks">True, if the base and counter attacks are checked.</param>
		public virtual AbilityShortcut Get(Ability setting, bool checkAttacks)
		{
			return this.Get(setting, 1, checkAttacks);
		}

		/// <summary>
		/// Gets the combatant's ability of the setting with at least the level, null if none.
		/// </summary>
		/// <param name="setting">The ability.</param>
		/// <param name="level">The level.</param>
		/// <param name="checkAttacks">True, if the base and counter attacks are checked.</param>
		public virtual AbilityShortcut Get(Ability setting, int level, bool checkAttacks)
		{
			List<AbilityShortcut> list = this.GetAll();
			if (checkAttacks)
			{
				list.AddRange(this.baseAttacks);
				if (this.counterAttack != null)
				{
					list.Add(this.counterAttack);
				}
			}
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Setting == setting && list[i].Level >= level)
				{
					return list[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the combatant's ability matching the ability (its setting and level).
		/// </summary>
		/// <param name="ability">The ability.</param>
		/// <param name="checkAttacks">True, if the base and counter attacks are checked.</param>
		public virtual AbilityShortcut Get(AbilityShortcut ability, bool checkAttacks)
		{
			return this.Get(ability.Setting, 1, checkAttacks);
		}

		/// <summary>
		/// Gets the combatant's ability with the GUID, null if none.
		/// </summary>
		/// <param name="guid">The GUID.</param>
		public virtual AbilityShortcut Get(string guid)
		{
			List<AbilityShortcut> list = this.GetAll();
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].GUID == guid)
				{
					return list[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the combatant's ability of the setting if it can be used now, else null.
		/// </summary>
		/// <param name="setting">The ability.</param>
		public virtual AbilityShortcut GetUseable(Ability setting)
		{
			AbilityShortcut ability = this.Get(setting, 1, true);
			return ability != null && ability.CanUse(this.owner, true, true) ? ability : null;
		}

		/// <summary>
		/// Gets the abilities useable in the area (active abilities).
		/// </summary>
		/// <param name="useIn">Where the abilities are used.</param>
		public virtual List<AbilityShortcut> GetAbilities(UseableIn useIn)
		{
			List<AbilityShortcut> list = this.GetAll();
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (!list[i].IsUseable(useIn) || !this.IsAvailable(list[i]))
				{
					list.RemoveAt(i);
				}
			}
			return list;
		}

		/// <summary>
		/// Gets the active abilities useable in the area (and toggleable passive abilities if added).
		/// </summary>
		/// <param name="useIn">Where the abilities are used.</param>
		/// <param name="addTemporary">Adds temporary abilities (or only them).</param>
		/// <param name="addPassiveToggleable">Adds passive abilities that can be toggled.</param>
		/// <param name="ignoreAvailability">Adds abilities that can't be used now.</param>
		public virtual List<AbilityShortcut> GetAbilities(UseableIn useIn, IncludeCheckType addTemporary,
			bool addPassiveToggleable, bool ignoreAvailability)
		{
			List<AbilityShortcut> list = this.GetAll();
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (!this.IsListed(list[i], useIn, addTemporary, addPassiveToggleable, ignoreAvailability))
				{
					list.RemoveAt(i);
				}
			}
			return list;
		}

		/// <summary>
		/// True if an ability is listed for the area (hidden abilities included, e.g. a battle menu
		/// leaves them out of its list but counts them for its ability types).
		/// </summary>
		protected virtual bool IsListed(AbilityShortcut ability, UseableIn useIn, IncludeCheckType addTemporary,
			bool addPassiveToggleable, bool ignoreAvailability)
		{
			return (IncludeCheckType.Yes == addTemporary ||
					(IncludeCheckType.Only == addTemporary) == ability.IsTemporary) &&
				(ability.IsPassive ? addPassiveToggleable && ability.IsPassiveToggleable : ability.IsUseable(useIn)) &&
				(ignoreAvailability || ability.CanUse(this.owner, false, false)) &&
				this.IsAvailable(ability);
		}

		/// <summary>
		/// True if the ability is available by the combatant's ability availability (e.g. only from shortcut slots).
		/// </summary>
		/// <param name="ability">The ability.</param>
		protected virtual bool IsAvailable(AbilityShortcut ability)
		{
			return !this.owner.Setting.abilityAvailability.IsAvailabilityLimited(this.owner) ||
				this.owner.Setting.abilityAvailability.IsAvailable(this.owner, ability);
		}

		/// <summary>
		/// Gets the abilities listed for the area of an ability type (all types for null).
		/// </summary>
		/// <param name="type">The ability type, null for all.</param>
		/// <param name="useIn">Where the abilities are used.</param>
		/// <param name="addTemporary">Adds temporary abilities.</param>
		/// <param name="addPassiveToggleable">Adds passive abilities that can be toggled.</param>
		/// <param name="ignoreAvailability">Adds abilities that can't be used now.</param>
		/// <param name="useSubTypes">Adds the abilities of the type's sub types.</param>
		public virtual List<AbilityShortcut> GetByType(AbilityType type, UseableIn useIn, bool addTemporary,
			bool addPassiveToggleable, bool ignoreAvailability, bool useSubTypes)
		{
			List<AbilityShortcut> list = this.GetAbilities(useIn, addTemporary ? IncludeCheckType.Yes : IncludeCheckType.No,
				addPassiveToggleable, ignoreAvailability);
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (type != null && !list[i].Setting.IsType(type, useSubTypes))
				{
					list.RemoveAt(i);
				}
			}
			return list;
		}

		/// <summary>
		/// True if the combatant has abilities listed for the area of an ability type or its sub types (any type for null).
		/// </summary>
		/// <param name="type">The ability type, null for all.</param>
		/// <param name="useIn">Where the abilities are used.</param>
		/// <param name="addTemporary">Adds temporary abilities.</param>
		/// <param name="addPassiveToggleable">Adds passive abilities that can be toggled.</param>
		/// <param name="ignoreAvailability">Adds abilities that can't be used now.</param>
		public virtual bool HasType(AbilityType type, UseableIn useIn, bool addTemporary,
			bool addPassiveToggleable, bool ignoreAvailability)
		{
			return this.GetByType(type, useIn, addTemporary, addPassiveToggleable, ignoreAvailability, true).Count > 0;
		}

		/// <summary>
		/// True if the combatant has abilities listed for the area of an ability type or its sub types (any type for null)
		/// that pass a check (e.g. useable on a target).
		/// </summary>
		/// <param name="type">The ability type, null for all.</param>
		/// <param name="useIn">Where the abilities are used.</param>
		/// <param name="addTemporary">Adds temporary abilities.</param>
		/// <param name="addPassiveToggleable">Adds passive abilities that can be toggled.</param>
		/// <param name="ignoreAvailability">Adds abilities that can't be used now.</param>
		/// <param name="check">The check.</param>
		public virtual bool HasType(AbilityType type, UseableIn useIn, bool addTemporary,
			bool addPassiveToggleable, bool ignoreAvailability, CheckCombatantAbilityShortcut check)
		{
			List<AbilityShortcut> list = this.GetByType(type, useIn, addTemporary, addPassiveToggleable, ignoreAvailability, true);
			for (int i = 0; i < list.Count; i++)
			{
				if (check == null || check(this.owner, list[i]))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the ability types below a parent type (root types for null) that have abilities listed for the area
		/// (in the type or its sub types).
		/// </summary>
		/// <param name="useIn">Where the abilities are used.</param>
		/// <param name="addTemporary">Adds temporary abilities.</param>
		/// <param name="addPassiveToggleable">Adds passive abilities that can be toggled.</param>
		/// <param name="parentType">The parent type, null for the root types.</param>
		/// <param name="showEmptyTypes">Adds the types of abilities that can't be used now.</param>
		/// <param name="ignoreAvailability">Adds abilities that can't be used now.</param>
		public virtual List<AbilityType> GetTypes(UseableIn useIn, bool addTemporary, bool addPassiveToggleable,
			AbilityType parentType, bool showEmptyTypes, bool ignoreAvailability)
		{
			List<AbilityType> types = new List<AbilityType>();
			List<AbilityShortcut> found = this.GetAbilities(useIn, addTemporary ? IncludeCheckType.Yes : IncludeCheckType.No,
				addPassiveToggleable, ignoreAvailability || showEmptyTypes);
			for (int i = 0; i < ORK.AbilityTypes.Count; i++)
			{
				AbilityType type = ORK.AbilityTypes.Get(i);
				if (type != null && type.ParentType == parentType)
				{
					for (int j = 0; j < found.Count; j++)
					{
						if (found[j].Setting.IsType(type, true))
						{
							types.Add(type);
							break;
						}
					}
				}
			}
			return types;
		}

		/// <summary>
		/// Gets the abilities of the listed kinds.
		/// </summary>
		protected virtual List<AbilityShortcut> GetList(bool addAttacks, bool addCounter, bool addClass,
			bool addActive, bool addPassive, IncludeCheckType addTemporary, bool ignoreAvailability)
		{
			List<AbilityShortcut> list = new List<AbilityShortcut>();
			if (addAttacks)
			{
				list.AddRange(this.baseAttacks);
			}
			if (addCounter && this.counterAttack != null)
			{
				list.Add(this.counterAttack);
			}
			List<AbilityShortcut> all = this.GetAll();
			for (int i = 0; i < all.Count; i++)
			{
				AbilityShortcut ability = all[i];
				if ((addClass || AbilityState.Class != ability.State) &&
					(IncludeCheckType.Yes == addTemporary ||
						(IncludeCheckType.Only == addTemporary) == ability.IsTemporary) &&
					(ability.IsPassive ? addPassive : addActive) &&
					(ignoreAvailability || ability.Setting.IsUseable(UseableIn.None) || ability.CanUse(this.owner, false, false)) &&
					!ability.IsHidden && this.IsAvailable(ability))
				{
					list.Add(ability);
				}
			}
			return list;
		}

		/// <summary>
		/// Adds the abilities of the ability type (all for null) and the listed kinds to the list.
		/// </summary>
		public virtual void GetByType(bool mergeSubTypes, AbilityType type, bool addAttacks, bool addCounter, bool addClass,
			bool addActive, bool addPassive, IncludeCheckType addTemporary, bool ignoreAvailability, ref List<AbilityShortcut> list)
		{
			List<AbilityShortcut> found = this.GetList(addAttacks, addCounter, addClass, addActive, addPassive, addTemporary, ignoreAvailability);
			for (int i = 0; i < found.Count; i++)
			{
				if ((type == null || found[i].Setting.IsType(type, mergeSubTypes)) && !list.Contains(found[i]))
				{
					list.Add(found[i]);
				}
			}
		}

		/// <summary>
		/// Adds the abilities of the ability type (all for null) and the listed kinds to a shortcut list (e.g. of a menu).
		/// </summary>
		public virtual void GetByType(bool mergeSubTypes, AbilityType type, bool addAttacks, bool addCounter, bool addClass,
			bool addActive, bool addPassive, IncludeCheckType addTemporary, bool ignoreAvailability, ref List<IShortcut> list)
		{
			List<AbilityShortcut> found = new List<AbilityShortcut>();
			this.GetByType(mergeSubTypes, type, addAttacks, addCounter, addClass, addActive, addPassive,
				addTemporary, ignoreAvailability, ref found);
			for (int i = 0; i < found.Count; i++)
			{
				if (!list.Contains(found[i]))
				{
					list.Add(found[i]);
				}
			}
		}

		/// <summary>
		/// Gets the ability types (root types) of the listed abilities.
		/// </summary>
		public virtual List<AbilityType> GetTypes(bool showEmptyTypes, bool addAttacks, bool addCounter, bool addClass,
			bool addActive, bool addPassive, IncludeCheckType addTemporary, bool ignoreAvailability)
		{
			return this.GetTypes(null, showEmptyTypes, addAttacks, addCounter, addClass, addActive, addPassive, addTemporary, ignoreAvailability);
		}

		/// <summary>
		/// Gets the ability types below the parent type (root types for null) of the listed abilities.
		/// </summary>
		public virtual List<AbilityType> GetTypes(AbilityType parentType, bool showEmptyTypes, bool addAttacks, bool addCounter,
			bool addClass, bool addActive, bool addPassive, IncludeCheckType addTemporary, bool ignoreAvailability)
		{
			List<AbilityType> types = new List<AbilityType>();
			List<AbilityShortcut> found = this.GetList(addAttacks, addCounter, addClass, addActive, addPassive, addTemporary, ignoreAvailability);
			for (int i = 0; i < ORK.AbilityTypes.Count; i++)
			{
				AbilityType type = ORK.AbilityTypes.Get(i);
				if (type != null && type.ParentType == parentType)
				{
					bool has = showEmptyTypes;
					for (int j = 0; !has && j < found.Count; j++)
					{
						has = found[j].Setting.IsType(type, true);
					}
					if (has)
					{
						types.Add(type);
					}
				}
			}
			return types;
		}

		/// <summary>
		/// True if the combatant has listed abilities of the type.
		/// </summary>
		public virtual bool HasType(bool checkParent, AbilityType type, bool addAttacks, bool addCounter, bool addClass,
			bool addActive, bool addPassive, IncludeCheckType addTemporary, bool ignoreAvailability, bool checkNewContent)
		{
			List<AbilityShortcut> found = this.GetList(addAttacks, addCounter, addClass, addActive, addPassive, addTemporary, ignoreAvailability);
			for (int i = 0; i < found.Count; i++)
			{
				if (found[i].Setting.IsType(type, checkParent) && (!checkNewContent || found[i].IsNewContent))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// True if the combatant has new listed abilities of one of the types.
		/// </summary>
		public virtual bool HasNewTypes(bool checkParent, List<AbilityType> types, bool addAttacks, bool addCounter, bool addClass,
			bool addActive, bool addPassive, IncludeCheckType addTemporary, bool ignoreAvailability)
		{
			for (int i = 0; i < types.Count; i++)
			{
				if (this.HasType(checkParent, types[i], addAttacks, addCounter, addClass, addActive, addPassive,
					addTemporary, ignoreAvailability, true))
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Attacks
		/// <summary>
		/// Sets the base and counter attacks: the equipment's if an equipment overrides them, else the combatant's.
		/// </summary>
		public virtual void InitAttacks()
		{
			this.baseAttacks.Clear();
			this.counterAttack = null;
			EquipmentSlot[] slots = this.owner.Equipment != null ? this.owner.Equipment.Slots : new EquipmentSlot[0];
			for (int i = 0; i < slots.Length && this.baseAttacks.Count == 0; i++)
			{
				if (slots[i].Equipped)
				{
					slots[i].Equipment.GetBaseAttacks(ref this.baseAttacks);
				}
			}
			for (int i = 0; i < slots.Length && this.counterAttack == null; i++)
			{
				if (slots[i].Equipped)
				{
					this.counterAttack = slots[i].Equipment.GetCounterAttack();
				}
			}
			if (this.baseAttacks.Count == 0)
			{
				for (int i = 0; i < this.owner.Setting.baseAttack.Length; i++)
				{
					AbilityShortcut attack = this.owner.Setting.baseAttack[i].CreateShortcut(AbilityState.BaseAttack);
					if (attack != null)
					{
						this.baseAttacks.Add(attack);
					}
				}
			}
			if (this.counterAttack == null && this.owner.Setting.counterAttack != null &&
				this.owner.Setting.counterAttack.ability.StoredAsset != null)
			{
				this.counterAttack = this.owner.Setting.counterAttack.CreateShortcut(AbilityState.CounterAttack);
			}
			for (int i = 0; i < this.baseAttacks.Count; i++)
			{
				this.baseAttacks[i].Owner = this.owner;
			}
			if (this.counterAttack != null)
			{
				this.counterAttack.Owner = this.owner;
			}
			if (this.attackIndex >= this.baseAttacks.Count)
			{
				this.attackIndex = 0;
			}
			this.owner.Events.FireAttackChanged();
			this.owner.Events.FireCounterAttackChanged();
		}

		/// <summary>
		/// Gets the base attack at the index, null if none.
		/// </summary>
		/// <param name="index">The index.</param>
		public virtual AbilityShortcut GetBaseAttack(int index)
		{
			return index >= 0 && index < this.baseAttacks.Count ? this.baseAttacks[index] : null;
		}

		/// <summary>
		/// Gets the base attack used next, null if none.
		/// </summary>
		public virtual AbilityShortcut GetCurrentBaseAttack()
		{
			return this.GetBaseAttack(this.attackIndex);
		}

		/// <summary>
		/// Gets the counter attack, null if none.
		/// </summary>
		public virtual AbilityShortcut GetCounterAttack()
		{
			return this.counterAttack;
		}

		/// <summary>
		/// Gets or sets the last used ability; using the current base attack moves on to the next base attack.
		/// </summary>
		public virtual AbilityShortcut LastAbility
		{
			get { return this.lastAbility; }
			set
			{
				this.lastAbility = value;
				if (value != null && value.IsBaseAttack && this.baseAttacks.Count > 0)
				{
					this.attackIndex = (this.attackIndex + 1) % this.baseAttacks.Count;
					this.attackTimeout = this.owner.Setting.baseAttackTimeout;
					this.owner.Events.FireAttackChanged();
				}
			}
		}

		/// <summary>
		/// Counts down the base attack timeout; the base attacks start from the first again when it ends.
		/// </summary>
		/// <param name="time">The battle time since the last tick.</param>
		public virtual void TickBaseAttackTimeout(float time)
		{
			if (this.attackTimeout > 0)
			{
				this.attackTimeout -= time;
				if (this.attackTimeout <= 0 && this.attackIndex != 0)
				{
					this.attackIndex = 0;
					this.owner.Events.FireAttackChanged();
				}
			}
		}

		/// <summary>
		/// The combatant counters the user's attack by chance (its counter chance bonus).
		/// </summary>
		/// <param name="user">The attacking combatant.</param>
		/// <returns>True, if the combatant counters.</returns>
		public virtual bool UseCounter(Combatant user)
		{
			return this.counterAttack != null && !this.owner.Status.IsDead &&
				!this.owner.Status.Effects.BlockAttack &&
				Maki.GameSettings.CheckRandom(this.owner.Status.GetCounterBonus()) &&
				this.counterAttack.CanUse(this.owner, false, true);
		}
		#endregion

		#region Use counts
		/// <summary>
		/// Resets the use counts of the abilities.
		/// </summary>
		/// <param name="resetType">When the use counts are reset.</param>
		public virtual void ResetUseCounts(UseCountResetType resetType)
		{
			List<AbilityShortcut> list = this.GetAll();
			for (int i = 0; i < list.Count; i++)
			{
				list[i].ResetUseCount(this.owner, resetType);
			}
		}

		/// <summary>
		/// Changes the use counts of the abilities.
		/// </summary>
		/// <param name="change">The change.</param>
		/// <param name="floatOperator">The operator.</param>
		public virtual void ChangeUseCounts(int change, FloatOperator floatOperator)
		{
			List<AbilityShortcut> list = this.GetAll();
			for (int i = 0; i < list.Count; i++)
			{
				list[i].ChangeUseCount(change, floatOperator);
			}
		}
		#endregion

		#region Bonuses and effects
		/// <summary>
		/// Adds the bonuses of the available passive abilities.
		/// </summary>
		/// <param name="info">The bonus information.</param>
		public virtual void GetStatusBonus(ref StatusPreviewInformation info)
		{
			List<AbilityShortcut> list = this.GetAll();
			for (int i = 0; i < list.Count; i++)
			{
				if (this.IsAvailable(list[i]))
				{
					list[i].GetStatusBonus(ref info);
				}
			}
		}

		/// <summary>
		/// Sets the start effects of the available abilities.
		/// </summary>
		public virtual void SetStartEffects()
		{
			List<AbilityShortcut> list = this.GetAll();
			for (int i = 0; i < list.Count; i++)
			{
				if (this.IsAvailable(list[i]))
				{
					list[i].SetStartEffects(this.owner);
				}
			}
		}

		/// <summary>
		/// True if no available ability prevents the effect.
		/// </summary>
		/// <param name="effect">The status effect.</param>
		public virtual bool CanApplyEffect(StatusEffectSetting effect)
		{
			List<AbilityShortcut> list = this.GetAll();
			for (int i = 0; i < list.Count; i++)
			{
				if (this.IsAvailable(list[i]) && !list[i].CanApplyEffect(this.owner, effect))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// True if no available ability prevents removing the effect.
		/// </summary>
		/// <param name="effect">The status effect.</param>
		public virtual bool CanRemoveEffect(StatusEffectSetting effect)
		{
			List<AbilityShortcut> list = this.GetAll();
			for (int i = 0; i < list.Count; i++)
			{
				if (this.IsAvailable(list[i]) && !list[i].CanRemoveEffect(this.owner, effect))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Uses the attack effects of the available abilities on the target.
		/// </summary>
		public virtual void UseAttackEffects(Combatant target, bool isBlocked, bool isCritical)
		{
			List<AbilityShortcut> list = this.GetAll();
			for (int i = 0; i < list.Count; i++)
			{
				if (this.IsAvailable(list[i]))
				{
					list[i].UseAttackEffects(this.owner, target, isBlocked, isCritical);
				}
			}
		}

		/// <summary>
		/// Uses the defence effects of the available abilities on the attacker.
		/// </summary>
		public virtual void UseDefenceEffects(Combatant target, bool isBlocked, bool isCritical)
		{
			List<AbilityShortcut> list = this.GetAll();
			for (int i = 0; i < list.Count; i++)
			{
				if (this.IsAvailable(list[i]))
				{
					list[i].UseDefenceEffects(this.owner, target, isBlocked, isCritical);
				}
			}
		}

		/// <summary>
		/// Lets the available abilities replace an effect.
		/// </summary>
		/// <param name="effect">The status effect, replaced by the replacement.</param>
		/// <returns>True, if it was replaced.</returns>
		public virtual bool CheckEffectReplacement(ref StatusEffectSetting effect)
		{
			List<AbilityShortcut> list = this.GetAll();
			for (int i = 0; i < list.Count; i++)
			{
				if (this.IsAvailable(list[i]) && list[i].CheckEffectReplacement(this.owner, ref effect))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True if an available ability blocks attack changes.
		/// </summary>
		public virtual bool IsAttackChangesBlocked()
		{
			List<AbilityShortcut> list = this.GetAll();
			for (int i = 0; i < list.Count; i++)
			{
				if (this.IsAvailable(list[i]) && list[i].IsAttackChangesBlocked(this.owner))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True if an available ability blocks the ability's changes.
		/// </summary>
		/// <param name="ability">The ability.</param>
		public virtual bool IsAbilityChangesBlocked(AbilityShortcut ability)
		{
			List<AbilityShortcut> list = this.GetAll();
			for (int i = 0; i < list.Count; i++)
			{
				if (this.IsAvailable(list[i]) && list[i].IsAbilityChangesBlocked(this.owner, ability))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True if an available ability blocks the item's changes.
		/// </summary>
		/// <param name="item">The item.</param>
		public virtual bool IsItemChangesBlocked(ItemShortcut item)
		{
			List<AbilityShortcut> list = this.GetAll();
			for (int i = 0; i < list.Count; i++)
			{
				if (this.IsAvailable(list[i]) && list[i].IsItemChangesBlocked(this.owner, item))
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Save game
		/// <summary>
		/// Saves the learned abilities (with their levels).
		/// </summary>
		/// <returns>The abilities' data.</returns>
		public virtual DataObject SaveGame()
		{
			DataObject[] learned = new DataObject[this.learned.Count];
			for (int i = 0; i < learned.Length; i++)
			{
				learned[i] = this.learned[i].SaveGame();
			}
			DataObject data = new DataObject();
			data.Set("learned", learned);
			return data;
		}

		/// <summary>
		/// Loads the learned abilities (without notifications, shortcut slots or start effects).
		/// </summary>
		/// <param name="data">The abilities' data.</param>
		public virtual void LoadGame(DataObject data)
		{
			DataObject[] learned = data.GetFileArray("learned");
			if (learned != null)
			{
				for (int i = 0; i < learned.Length; i++)
				{
					AbilityShortcut ability = new AbilityShortcut();
					ability.LoadGame(learned[i]);
					if (ability.Setting != null)
					{
						ability.Owner = this.owner;
						this.learned.Add(ability);
						ability.RegisterStatusChanges(this.owner);
					}
				}
				this.MarkChanged();
			}
		}
		#endregion
	}
}
