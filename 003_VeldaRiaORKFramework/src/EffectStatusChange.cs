using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Containes the definitions of a status change.
	/// </summary>
	public class EffectStatusChange
		: BaseData, IFoldoutInfo
	{
		#region Fields

		/// <summary>
		/// Full type name of the settings class; EditorAutoSetup rebuilds the settings object
		/// whenever this name and the instance disagree.
		/// </summary>
		[EditorHelp("Change Type", "Select the type of this status change:", "")]
		[EditorInfo(settingBaseType=typeof(BaseEffectStatusChangeType), settingAutoSetup="settings")]
		public string type = typeof(StatusValueEffectStatusChangeType).ToString();

		[EditorHelp("Is Enemy", "Select if the target is an enemy of the user:\n- Yes: The target is an enemy.\n- No: The target is an ally.\n- Ignore: Ignores the faction standings.")]
		[EditorSeparator]
		public Consider isEnemy = Consider.Ignore;

		/// <summary>
		/// Switches only the call used for chance, conditions and the change itself; the "Use On"
		/// triggers still follow the effect's target.
		/// </summary>
		[EditorHelp("Switch User/Target", "Switch the user and target, letting the target change the user's status.\nThe switch is used by the status change, chance check and conditions, not by the 'Use On' settings (e.g. use still depends on the target's turns).\nPlease note that not all change types support switching user and target - in this case it's only used for chance check and conditions.")]
		public bool switchUserTarget = false;

		/// <summary>
		/// Shown only when the settings type has "Use On" timing; block types return false and hide
		/// it.
		/// </summary>
		[EditorCondition("settings.HasUseOn", true)]
		[EditorEndCondition]
		[EditorFoldout("Use On Settings", "Define when the status change will be used.")]
		[EditorEndFoldout]
		public EffectChangeUseOn useOnSettings = new EffectChangeUseOn();
		
		/// <summary>
		/// Holds the type-specific settings; must stay consistent with type, which EditorAutoSetup
		/// and the upgrade methods keep in step.
		/// </summary>
		public BaseEffectStatusChangeType settings = new StatusValueEffectStatusChangeType();
		
		/// <summary>
		/// With no duration checks added, CanUse passes regardless of this setting.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one applied duration check must be valid.", "")]
		[EditorFoldout("Applied Duration Check", "Check the effect's applied duration to allow using the status change.\nE.g. only use the status change after the effect has been applied for 3 turns or before it has been applied for 5 seconds.", initialState=false)]
		public Needed neededDuration = Needed.All;
		
		[EditorArray("Add Applied Duration Check", "Add a check for the duration the effect has been applied.", "", "Remove", "Remove this applied duration check.", "", isCopy=true, isMove=true, foldout=true, foldoutText=new string[]{"Applied Duration Check", "Define the applied duration check that must be valid.\nE.g. the effect has to be applied for more than 3 turns or not longer than 5 seconds.", ""})]
		[EditorEndFoldout]
		public EffectAppliedDurationCheck [] appliedDurationCheck = new EffectAppliedDurationCheck[0];
		
		#endregion

		#region Public

		#region GetFoldoutInfo()
		/// <summary>
		/// Gets the type info of a status change.
		/// </summary>
		/// <returns>The info.</returns>
		public virtual string GetFoldoutInfo()
		{
			return this.settings.ToString();
		}
		#endregion

		#region EditorAutoSetup(string fieldName)
		/// <summary>
		/// Editors the auto setup.
		/// </summary>
		/// <param name="fieldName">Field name.</param>
		public override void EditorAutoSetup(string fieldName)
		{
			if("settings" == fieldName)
			{
				// Rebuild only when the type differs, so unchanged settings keep their instance.
				if(!this.settings.IsType(this.type))
				{
					// The current data is saved first so fields shared by both types survive the
					// switch to the new type.
					DataObject settings = this.settings.GetData();// backup
					object instance = ReflectionTypeHandler.Instance.CreateInstance(this.type, typeof(BaseEffectStatusChangeType));
					if(instance is BaseEffectStatusChangeType)
					{
						this.settings = (BaseEffectStatusChangeType)instance;
						this.settings.SetData(settings);// restore
					}
					else
					{
						// If the name can't be turned into a settings type, falls back to the
						// status value type and writes its name back, so type and settings match
						// again.
						this.settings = new StatusValueEffectStatusChangeType();
						this.settings.SetData(settings);
						this.type = this.settings.GetType().ToString();
					}
				}
			}
		}
		#endregion
		
		#region CreateInstance(StatusEffect effect)
		/// <summary>
		/// Creates a status change instance.
		/// </summary>
		/// <returns>The instance.</returns>
		/// <param name="effect">The status effect.</param>
		public virtual BaseEffectStatusChangeType.Instance CreateInstance(StatusEffect effect)
		{
			return this.settings.CreateInstance(effect, this);
		}
		#endregion
		
		#region IsAppliedToOthers
		/// <summary>
		/// Gets a value indicating whether this status change needs to be applied to other than once on status effects that only apply to one.
		/// </summary>
		/// <value><c>true</c> if is applied to others; otherwise, <c>false</c>.</value>
		public virtual bool IsAppliedToOthers
		{
			get
			{
				// Only meaningful when user and target are switched and the settings type supports
				// applying to others.
				return this.switchUserTarget && this.settings.CanApplyToOthers;
			}
		}
		#endregion
		
		#region Use On
		/// <summary>
		/// Checks if the status change is used on apply.
		/// </summary>
		/// <returns><c>true</c>, if on apply, <c>false</c> otherwise.</returns>
		/// <param name="isReapply">Is reapply.</param>
		public virtual bool OnApply(bool isReapply)
		{
			// Every trigger first requires HasUseOn, so block types are never triggered by any
			// event.
			return this.settings.HasUseOn && EffectStatusValueSetOn.Apply == this.useOnSettings.useOn
				&& (isReapply ? this.useOnSettings.onReApply : this.useOnSettings.onApply);
		}
		
		/// <summary>
		/// Checks if the status change is used on remove.
		/// </summary>
		/// <returns><c>true</c>, if on remove, <c>false</c> otherwise.</returns>
		/// <param name="removeOrigin">Remove origin.</param>
		public virtual bool OnRemove(EffectRemoveOrigin removeOrigin)
		{
			return this.settings.HasUseOn && EffectStatusValueSetOn.Remove == this.useOnSettings.useOn
				&& this.useOnSettings.CheckRemoveOrigin(removeOrigin);
		}
		
		/// <summary>
		/// Checks if the status change is used on turn start.
		/// </summary>
		/// <returns><c>true</c>, if on turn start, <c>false</c> otherwise.</returns>
		public virtual bool OnTurnStart()
		{
			return this.settings.HasUseOn && EffectStatusValueSetOn.TurnStart == this.useOnSettings.useOn;
		}
		
		/// <summary>
		/// Checks if the status change is used on turn end.
		/// </summary>
		/// <returns><c>true</c>, if on turn end, <c>false</c> otherwise.</returns>
		public virtual bool OnTurnEnd()
		{
			return this.settings.HasUseOn && EffectStatusValueSetOn.TurnEnd == this.useOnSettings.useOn;
		}

		/// <summary>
		/// Checks if the status change is used on battle turn start.
		/// </summary>
		/// <returns><c>true</c>, if on battle turn start, <c>false</c> otherwise.</returns>
		public virtual bool OnBattleTurnStart()
		{
			return this.settings.HasUseOn && EffectStatusValueSetOn.BattleTurnStart == this.useOnSettings.useOn;
		}

		/// <summary>
		/// Checks if the status change is used on battle turn end.
		/// </summary>
		/// <returns><c>true</c>, if on battle turn end, <c>false</c> otherwise.</returns>
		public virtual bool OnBattleTurnEnd()
		{
			return this.settings.HasUseOn && EffectStatusValueSetOn.BattleTurnEnd == this.useOnSettings.useOn;
		}

		/// <summary>
		/// Checks if the status change is used on a specific time.
		/// </summary>
		/// <returns><c>true</c>, if on time was checked, <c>false</c> otherwise.</returns>
		public virtual bool OnTime()
		{
			return this.settings.HasUseOn && EffectStatusValueSetOn.Time == this.useOnSettings.useOn;
		}

		/// <summary>
		/// Checks if the status change is used on combatant action start.
		/// </summary>
		/// <returns><c>true</c> if if the action passed checks, <c>false</c> otherwise.</returns>
		/// <param name="action">Action.</param>
		/// <param name="isUser">If the effect's target is the action user.</param>
		/// <param name="effect">Status effect.</param>
		public virtual bool OnActionStart(BaseAction action, bool isUser, StatusEffect effect)
		{
			return this.settings.HasUseOn && EffectStatusValueSetOn.ActionStart == this.useOnSettings.useOn
				&& this.CheckAction(action, isUser, effect);
		}
		
		/// <summary>
		/// Checks if the status change is used on combatant action end.
		/// </summary>
		/// <returns><c>true</c> if the action passed checks, <c>false</c> otherwise.</returns>
		/// <param name="action">Action.</param>
		/// <param name="isUser">If the effect's target is the action user.</param>
		/// <param name="effect">Status effect.</param>
		public virtual bool OnActionEnd(BaseAction action, bool isUser, StatusEffect effect)
		{
			return this.settings.HasUseOn && EffectStatusValueSetOn.ActionEnd == this.useOnSettings.useOn
				&& this.CheckAction(action, isUser, effect);
		}

		/// <summary>
		/// Checks the action if the requirements are met.
		/// </summary>
		/// <returns><c>true</c> if the action is valid, <c>false</c> otherwise.</returns>
		/// <param name="action">Action to check.</param>
		/// <param name="isUser">If the effect's target is the action user.</param>
		/// <param name="effect">Status effect.</param>
		protected virtual bool CheckAction(BaseAction action, bool isUser, StatusEffect effect)
		{
			// If the effect's target is the action user, only isActionUser counts; otherwise it
			// must be an action target and pass the user, ally or enemy filter. The action checks
			// apply in both cases.
			return ((isUser ?
				this.useOnSettings.isActionUser :
				(this.useOnSettings.isActionTarget &&
				 (this.useOnSettings.actionTargetOnlyUser ?
				  effect.User == action.User :
				  (effect.Target.IsEnemy(action.User) ? this.useOnSettings.actionTargetEnemies : this.useOnSettings.actionTargetAllies)))) && 
				this.useOnSettings.actionCheck.CheckAction(action));
		}

		/// <summary>
		/// Checks if the status change is used on phase start.
		/// </summary>
		/// <returns><c>true</c> if used. <c>false</c> otherwise.</returns>
		/// <param name="effect">Status effect.</param>
		public virtual bool OnPhaseStart(StatusEffect effect)
		{
			return this.settings.HasUseOn && EffectStatusValueSetOn.PhaseStart == this.useOnSettings.useOn
				&& this.useOnSettings.CheckPhase(effect);
		}

		/// <summary>
		/// Checks if the status change is used on phase end.
		/// </summary>
		/// <returns><c>true</c> if used. <c>false</c> otherwise.</returns>
		/// <param name="effect">Status effect.</param>
		public virtual bool OnPhaseEnd(StatusEffect effect)
		{
			return this.settings.HasUseOn && EffectStatusValueSetOn.PhaseEnd == this.useOnSettings.useOn
				&& this.useOnSettings.CheckPhase(effect);
		}

		/// <summary>
		/// Checks if the status change is used on custom key.
		/// </summary>
		/// <returns><c>true</c>, if on custom, <c>false</c> otherwise.</returns>
		/// <param name="key">Key.</param>
		public virtual bool OnCustom(string key)
		{
			return this.settings.HasUseOn && EffectStatusValueSetOn.Custom == this.useOnSettings.useOn
				&& this.useOnSettings.customKey == key;
		}

		/// <summary>
		/// Checks if the status change is done when the status value of the combatant is changed.
		/// </summary>
		/// <returns><c>true</c>, if the status value change was used as condition, <c>false</c> otherwise.</returns>
		/// <param name="status">Status.</param>
		/// <param name="change">Amount changed.</param>
		/// <param name="effect">Status effect.</param>
		public virtual bool OnStatusValueChange(StatusValueSetting status, int change, StatusEffect effect)
		{
			// Uses the switched call when switchUserTarget is set, so the value check sees the
			// same user and target as the change itself.
			return this.settings.HasUseOn && EffectStatusValueSetOn.StatusValueChange == this.useOnSettings.useOn
				&& this.useOnSettings.statusValueChange.Check(status, change, this.switchUserTarget ? effect.CallSwitched : effect.Call);
		}

		/// <summary>
		/// Checks if the status change is used when the combatant is target on action.
		/// </summary>
		/// <returns><c>true</c>, if on selected as target, <c>false</c> otherwise.</returns>
		/// <param name="action">Action.</param>
		/// <param name="effect">Status effect.</param>
		public virtual bool OnSelectedAsTarget(BaseAction action, StatusEffect effect)
		{
			// Unlike the action triggers, here the action checks run before the user, ally or
			// enemy filter.
			return this.settings.HasUseOn && EffectStatusValueSetOn.SelectedAsTarget == this.useOnSettings.useOn
				&& this.useOnSettings.actionCheck.CheckAction(action) && 
				(this.useOnSettings.selectedAsTargetOnlyUser ?
				 effect.User == action.User :
				 (effect.Target.IsEnemy(action.User) ? this.useOnSettings.selectedAsTargetEnemies : this.useOnSettings.selectedAsTargetAllies));
		}

		/// <summary>
		/// Checks if the status change is used on death.
		/// </summary>
		/// <returns><c>true</c>, if on death, <c>false</c> otherwise.</returns>
		public virtual bool OnDeath()
		{
			return this.settings.HasUseOn && EffectStatusValueSetOn.Death == this.useOnSettings.useOn;
		}
		#endregion
		
		#region CanChangeTime(Combatant target)
		/// <summary>
		/// Checks if the combatant's time with the field or battle settings.
		/// </summary>
		/// <returns><c>true</c>, if the time setting is met, <c>false</c> otherwise.</returns>
		/// <param name="target">Target.</param>
		public virtual bool CanChangeTime(Combatant target)
		{
			// The battle or field flag is chosen by the target's current battle state.
			return target.Battle.InBattle ? 
				this.useOnSettings.timeInBattle : 
				this.useOnSettings.timeInField;
		}
		#endregion
		
		#region GetTime(DataCall call)
		/// <summary>
		/// Returns the time if the status change can be used on time, -1 otherwise.
		/// </summary>
		/// <returns>The time.</returns>
		/// <param name="call">Data call.</param>
		public virtual float GetTime(DataCall call)
		{
			// -1 marks "not timed"; callers must treat a negative result as no time use.
			if(this.OnTime())
			{
				return this.useOnSettings.useEvery.GetValue(call);
			}
			return -1f;
		}
		#endregion
		
		#region CanUse(StatusEffect effect)
		/// <summary>
		/// Checks the faction of the target for use.
		/// </summary>
		/// <returns><c>true</c>, if the status change can be used, <c>false</c> otherwise.</returns>
		/// <param name="effect">Status Effect.</param>
		public virtual bool CanUse(StatusEffect effect)
		{
			// The faction check runs first; duration checks use the switched call when switching
			// is set.
			return this.CheckFaction(effect) &&
				EffectAppliedDurationCheck.Check(effect, this.switchUserTarget ? effect.CallSwitched : effect.Call, this.appliedDurationCheck, this.neededDuration);
		}
		
		/// <summary>
		/// Checks the faction of the target.
		/// </summary>
		/// <returns><c>true</c>, if faction passed, <c>false</c> otherwise.</returns>
		/// <param name="effect">Effect.</param>
		public virtual bool CheckFaction(StatusEffect effect)
		{
			// With Ignore the faction standing isn't evaluated.
			if(Consider.Ignore == this.isEnemy)
			{
				return true;
			}
			// Example: isEnemy Yes passes only when the target counts the user as an enemy; No
			// passes only for allies.
			return effect.Target.IsEnemy(effect.User) == (this.isEnemy == Consider.Yes);
		}
		#endregion

		#region UpgradeData(DataObject data)
		/// <summary>
		/// Perform upgrading data to the current ORK Framework version.
		/// </summary>
		/// <returns>The data.</returns>
		/// <param name="data">Data.</param>
		public static EffectStatusChange UpgradeData(DataObject data)
		{
			EffectStatusChange change = new EffectStatusChange();
			// Which legacy key is present picks the conversion branch; a record without any of the
			// three keys gives a default status value change.
			if(data.Contains<int>("setOn"))
			{
				change.SetData(data);
				// The same record also fills the use-on settings, since the legacy format kept
				// them in one flat set.
				change.useOnSettings.SetData(data);
				// block
				ChangeBlock changeBlock = ChangeBlock.None;
				data.Get("changeBlock", ref changeBlock);
				// A legacy block setting takes precedence over absorb, which in turn takes
				// precedence over a plain value change.
				if(ChangeBlock.None != changeBlock)
				{
					change.settings = new BlockStatusValueEffectStatusChangeType();
				}
				else
				{
					bool absorb = false;
					data.Get("absorb", ref absorb);
					if(absorb)
					{
						change.settings = new AbsorbStatusValueEffectStatusChangeType();
					}
					else
					{
						change.settings = new StatusValueEffectStatusChangeType();
						// Only the plain value branch copies the legacy trigger explicitly, and
						// only the Time trigger rebuilds its interval from the legacy setEvery
						// data.
						data.Get("setOn", ref change.useOnSettings.useOn);
						if(EffectStatusValueSetOn.Time == change.useOnSettings.useOn)
						{
							change.useOnSettings.useEvery = new FloatValue<GameObjectSelection>();
							change.useOnSettings.useEvery.SetData(data.GetFile("setEvery"));
						}
					}
				}
				// The chosen settings read the same record; type is then updated so
				// EditorAutoSetup won't replace them.
				change.settings.SetData(data);
				change.type = change.settings.GetType().ToString();
			}
			else if(data.Contains<int>("useOn"))
			{
				change.SetData(data);
				// A record with useOn but without setOn is turned into schematic settings.
				change.settings = new SchematicEffectStatusChangeType();
				change.settings.SetData(data);
				change.type = change.settings.GetType().ToString();
			}
			else if(data.Contains<int>("effectCast"))
			{
				StatusEffectEffectStatusChangeType settings = new StatusEffectEffectStatusChangeType();
				settings.SetData(data);
				// The effect selection is loaded from the same flat record.
				settings.effect.SetData(data);
				change.settings = settings;
				change.type = change.settings.GetType().ToString();
				// Legacy effect casts ran at removal, so the trigger is set to Remove.
				change.useOnSettings.useOn = EffectStatusValueSetOn.Remove;
			}
			return change;
		}

		/// <summary>
		/// Upgrades the end action data.
		/// </summary>
		/// <returns>The end action data.</returns>
		/// <param name="data">Data.</param>
		public static EffectStatusChange UpgradeEndActionData(DataObject data)
		{
			// Converts legacy end-action fields into a next-action change that runs when the
			// effect is removed.
			NextActionEffectStatusChangeType settings = new NextActionEffectStatusChangeType();
			data.Get<NextBattleActionChange>("endActionChange", ref settings.actionChange);
			settings.action.SetData(data.GetFile("endAction"));
			data.Get("endActionBlockBattleCamera", ref settings.blockBattleCamera);

			EffectStatusChange change = new EffectStatusChange();
			change.settings = settings;
			change.type = change.settings.GetType().ToString();
			change.useOnSettings.useOn = EffectStatusValueSetOn.Remove;
			return change;
		}
		#endregion
		
		#endregion
	}
}
