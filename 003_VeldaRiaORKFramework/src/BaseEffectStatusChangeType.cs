namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;

	/// <summary>
	/// Used as base class for effect status change types.
	/// </summary>
	public abstract class BaseEffectStatusChangeType : BaseTypeData
	{
		/// <summary>
		/// Per-effect runtime state for a change type. Only useAfter is saved and loaded here.
		/// </summary>
		public abstract class Instance : ISaveData
		{
			protected StatusEffect effect;
			protected EffectStatusChange settings;
			/// <summary>
			/// Starts at 0 and is the only value in the saved data; everything else is rebuilt from
			/// settings.
			/// </summary>
			protected float useAfter = 0f;

			public abstract BaseEffectStatusChangeType TypeSettings
			{
				get;
			}

			public abstract bool CanUse();

			public virtual StatusEffect Effect
			{
				get
				{
					return this.effect;
				}
			}

			public virtual EffectStatusChange Settings
			{
				get
				{
					return this.settings;
				}
			}

			public virtual float UseAfter
			{
				get
				{
					return this.useAfter;
				}
				set
				{
					this.useAfter = value;
				}
			}

			public virtual void UseChange()
			{}

			public virtual void ResetChange(bool isUser, bool isCombined)
			{}

			public virtual void PreviewResetChange(StatusPreview preview, bool isUser, bool isCombined)
			{}

			public virtual DataObject SaveGame()
			{
				DataObject data = new DataObject();
				data.Set("useAfter", this.useAfter);
				return data;
			}

			public virtual void LoadGame(DataObject data)
			{
				// Null data leaves useAfter unchanged, so a missing entry keeps the current value.
				if (data != null)
				{
					data.Get("useAfter", ref this.useAfter);
				}
			}
		}

		/// <summary>
		/// Typed instance that exposes the concrete settings to subclasses without casting.
		/// </summary>
		public class Instance<T> : Instance where T : BaseEffectStatusChangeType
		{
			protected T typeSettings;

			public Instance(StatusEffect effect, EffectStatusChange settings, T typeSettings)
			{
				this.effect = effect;
				this.settings = settings;
				this.typeSettings = typeSettings;
			}

			public override BaseEffectStatusChangeType TypeSettings
			{
				get
				{
					return this.typeSettings;
				}
			}

			/// <summary>
			/// The per-change settings are checked first. The type check, which may roll a chance,
			/// runs only when they pass.
			/// </summary>
			public override bool CanUse()
			{
				return this.settings.CanUse(this.effect) && 
				this.typeSettings.CanUse(this);
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="VeldaRia.ORKFramework.BaseEffectStatusChangeType"/> has use on.
		/// </summary>
		/// <value><c>true</c> if has use on; otherwise, <c>false</c>.</value>
		public virtual bool HasUseOn
		{
			// True by default; absorb types return false because they do not act through a use
			// step.
			get
			{
				return true;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance can apply to others.
		/// </summary>
		/// <value><c>true</c> if can apply to others; otherwise, <c>false</c>.</value>
		public virtual bool CanApplyToOthers
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Checks if status value change can be used.
		/// </summary>
		/// <returns><c>true</c> if the status value changes can be used, <c>false</c> otherwise.</returns>
		/// <param name="statusValue">Status value.</param>
		/// <param name="change">Change.</param>
		public virtual bool CanChangeStatusValue(StatusValueSetting statusValue, int change)
		{
			return true;
		}

		/// <summary>
		/// Checks if an effect change can be used.
		/// </summary>
		/// <returns><c>true</c> if the effect changes can be used, <c>false</c> otherwise.</returns>
		/// <param name="effect">Effect.</param>
		/// <param name="isAdd">If set to <c>true</c> is add.</param>
		public virtual bool CanChangeStatusEffect(StatusEffectSetting effect, bool isAdd)
		{
			return true;
		}
		
		/// <summary>
		/// Gets the effect absorb based on the status value ID and change.
		/// </summary>
		/// <returns>The effect absorb.</returns>
		/// <param name="statusValue">Status value.</param>
		/// <param name="change">Change.</param>
		public virtual AbsorbStatusValue GetEffectAbsorb(StatusValueSetting statusValue, int change)
		{
			// The default effect does not absorb anything; only absorb types return settings.
			return null;
		}

		/// <summary>
		/// Gets if the passed on change type can be added.
		/// </summary>
		/// <returns><c>true</c> of the change type can be added, <c>false</c> otherwise.</returns>
		/// <param name="instance">Effect change type instance.</param>
		public virtual bool CanUse(Instance instance)
		{
			return true;
		}

		/// <summary>
		/// Creates the change type instance (tracks values, like chances, if set).
		/// </summary>
		/// <returns>The instance.</returns>
		/// <param name="effect">Effect.</param>
		/// <param name="settings">Settings.</param>
		public virtual Instance CreateInstance(StatusEffect effect, EffectStatusChange settings)
		{
			// The fallback instance has no behavior beyond the gating done by CanUse and saving
			// useAfter.
			return new Instance<BaseEffectStatusChangeType>(effect, settings, this);
		}
	}

	/// <summary>
	/// Used as base class for effect status change types, which can be checked on conditions.
	/// </summary>
	public abstract class BaseConditionEffectStatusChangeType : BaseEffectStatusChangeType
	{
		/// <summary>
		/// Gets if the passed on change type can be added.
		/// </summary>
		/// <returns><c>true</c> if the change type can be added, <c>false</c> otherwise.</returns>
		/// <param name="instance">Effect change type instance.</param>
		public override bool CanUse(Instance instance)
		{
			// The chance is rolled before the conditions, so a failed roll skips the condition
			// check entirely. The roll consumes randomness even when the conditions would fail.
			return this.CheckChance(instance) && CheckConditions(instance);
		}

		/// <summary>
		/// Checks the chance.
		/// </summary>
		/// <returns><c>true</c>, if chance was checked, <c>false</c> otherwise.</returns>
		/// <param name="instance">Instance.</param>
		public virtual bool CheckChance(Instance instance)
		{
			// When the chance is enabled, the value is read with the same user/target orientation
			// as the effect's switch setting.
			return !this.useChance || Maki.GameSettings.CheckRandom(
				this.chance.GetValue(instance.Settings.switchUserTarget ? instance.Effect.CallSwitched : instance.Effect.Call)
			);
		}

		/// <summary>
		/// Check the conditions.
		/// </summary>
		/// <returns><c>true</c>, if conditions were checked, <c>false</c> otherwise.</returns>
		/// <param name="instance">Instance.</param>
		public virtual bool CheckConditions(Instance instance)
		{
			//default, checks the conditions
			if (this.checkConditionOn == RequirementTargetType.None)
			{
				//no conditions
				return true;
			}
			else if (RequirementTargetType.User == this.checkConditionOn)
			{
				//user as user
				return this.conditions.Check(instance.Settings.switchUserTarget ? instance.Effect.CallSwitched : instance.Effect.Call);
			}
			else if (RequirementTargetType.Target == this.checkConditionOn)
			{
				//target as user
				return this.conditions.Check(instance.Settings.switchUserTarget ? instance.Effect.Call : instance.Effect.CallSwitched);
			}
			// Reached only for a check-on value other than None, User or Target; such a value
			// counts as passing.
			return true;
		}

		//probability

		/// <summary>
		/// The chance that will be used.
		/// </summary>
		[EditorHelp("Chance (%)", "The chance that will be used.")]
		[EditorEndFoldout]
		[EditorCondition("useChance", true)]
		   [EditorEndCondition]
		   [EditorAutoInit]
		public FloatValue<GameObjectSelection> chance = null;

		/// <summary>
		/// Use a chance to determine if the change will be used.
		/// </summary>
		[EditorHelp("Use Chance", "A chance is used to determine if the status change is used.", "")]
		[EditorFoldout("Chance", "Optionally use a chance check to determine if the status change is used.\n" +
		               "The change will be used if a random float number between two values (default 0 and 100, you can change this in the game settings) is less or equal to this value.", initialState = false)]
		public bool useChance = false;
		
		//conditions
		
		/// <summary>
		/// Checks the conditions on during the use of the change.
		/// </summary>
		[EditorHelp("Check On", "Select if conditions will be checked:\n" +
		            "- None: No conditions will be used.\n" +
		            "- User: The user will be checked (using the user as 'User' and the target as 'Target').\n" +
		            "- Target: The target will be checked (using the target as 'User' and the user as 'Target').\n" +
		            "The status change will only happen if the conditions are valid.", "")]
		[EditorFoldout("Conditions", "Optionally check for valid conditions to determine if this status change will be used.\n" +
		           "E.g. use combatant status or variable conditions on the user or target.", initialState = false)]
		public RequirementTargetType checkConditionOn = RequirementTargetType.None;
		
		/// <summary>
		/// Conditions.
		/// </summary>
		[EditorEndFoldout]
		[EditorSeparator]
		[EditorLabel("The 'Local' origin for variables and selected data will refer to the source of the status change, e.g. the local variables/selected data of the schematic animating the action.\n" +
		             "The user and target are available as 'User' and 'Target' origins.")]
		[EditorCondition("checkConditionOn", RequirementTargetType.None)]
		   [EditorElseCondition]
		   [EditorEndCondition]
		   [EditorAutoInit]
		public GeneralConditionSetting<GameObjectSelection> conditions = null;
	}
}
