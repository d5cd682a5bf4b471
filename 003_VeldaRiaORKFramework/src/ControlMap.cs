using System;
using System.Collections.Generic;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Control map asset class.
	/// </summary>
	public class ControlMapAsset : MakinomGenericAsset<ControlMap>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ControlMapAsset"/> class.
		/// </summary>
		public ControlMapAsset()
		{
		}

		/// <summary>
		/// Gets the name of the data.
		/// </summary>
		/// <value>The name of the data.</value>
		public override string DataName
		{
			get
			{
				return "Control Map";
			}
		}
	}

	/// <summary>
	/// A key of a control map: pressing it uses an ability of the combatant.
	/// </summary>
	public class ControlMapKey : BaseData
	{
		/// <summary>
		/// The input key.
		/// </summary>
		public AudioInputSelection key = new AudioInputSelection();

		/// <summary>
		/// The ability used by the key.
		/// </summary>
		[EditorHelp("Ability", "Select the ability that is used when the key is pressed.\n" +
			"The combatant must have learned the ability.", "")]
		public AssetSelection<AbilityAsset> ability = new AssetSelection<AbilityAsset>();

		/// <summary>
		/// Use the ability as an action (with use costs and cooldown).
		/// </summary>
		[EditorHelp("Use Action", "The ability is used as an action (with use costs and cooldown).", "")]
		public bool useAction = true;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ControlMapKey()
		{
		}
	}

	/// <summary>
	/// A control map lets the player's combatants use abilities with input keys (e.g. given by their class).
	/// </summary>
	public class ControlMap : BaseIndexData
	{
		/// <summary>
		/// The name of the control map.
		/// </summary>
		[EditorHelp("Name", "The name of the control map.", "")]
		public string name = "";

		/// <summary>
		/// The keys of the control map.
		/// </summary>
		[EditorArray("Add Key", "Adds a key to the control map.", "",
			"Remove", "Removes this key.", "", isCopy = true, isMove = true)]
		public ControlMapKey[] key = new ControlMapKey[0];

		/// <summary>
		/// The control map is blocked.
		/// </summary>
		protected bool blocked = false;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ControlMap() : base()
		{
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="name">The name.</param>
		public ControlMap(string name) : base(name)
		{
			this.name = name;
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public override string EditorName
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		/// <summary>
		/// Gets or sets if the control map is blocked.
		/// </summary>
		public virtual bool Blocked
		{
			get
			{
				return this.blocked;
			}
			set
			{
				this.blocked = value;
			}
		}

		/// <summary>
		/// Checks the keys of the control map for a combatant and uses the ability of the first pressed key
		/// (on the possible targets in the combatant's battle group).
		/// </summary>
		/// <param name="owner">The combatant.</param>
		/// <returns><c>true</c> if an ability was used.</returns>
		public virtual bool Tick(Combatant owner)
		{
			if (!this.blocked && !ORK.Control.ControlMapsBlocked)
			{
				for (int i = 0; i < this.key.Length; i++)
				{
					if (this.key[i].ability.StoredAsset != null &&
						this.key[i].key.GetButton(owner.InputID))
					{
						AbilityShortcut ability = owner.Abilities.GetLearned(this.key[i].ability.StoredAsset.Settings);
						if (ability != null && ability.CanUse(owner, true, true))
						{
							List<Combatant> targets = ability.GetPossibleTargets(owner, owner.Group.GetBattle());
							return ORK.Access.Action.UseShortcut(ability, owner, targets, this.key[i].useAction);
						}
					}
				}
			}
			return false;
		}
	}
}
