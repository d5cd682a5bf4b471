using System.Collections.Generic;

using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A status effect.
	/// </summary>
	public class
	StatusEffect : IGUID, IContent, ITypeContent, ISaveData, ITimestamp, IStatusBonus,
		IAddRandomStatusBonus, ICustomSettings
	{
		#region self or game instance
		/// <summary>
		/// The setting.
		/// </summary>
		protected StatusEffectSetting
		setting;
		#endregion
		
		#region base values
		/// <summary>
		/// The guid.
		/// </summary>
		protected string
		guid	=	"";
		/// <summary>
		/// Is effect automatically added?
		/// </summary>
		protected bool
		isAutoEffect	=	false;
		/// <summary>
		/// Display only?
		/// </summary>
		protected bool
		displayOnly	=	false;
		
		/// <summary>
		/// The timestamp.
		/// </summary>
		protected float
		timestamp	=	0f;	
		/// <summary>
		/// The stack count.
		/// </summary>
		protected int
		stackCount	=	1;
		
		/// <summary>
		/// End after.
		/// </summary>
		protected float
		endAfter	=	0f;
		/// <summary>
		/// End after max.
		/// </summary>
		protected float
		endAfterMax	=	0f;
		
		/// <summary>
		/// The applied turns.
		/// </summary>
		protected int
		appliedTurns		=	0;
		/// <summary>
		/// The applied battle turns.
		/// </summary>
		protected int
		appliedBattleTurns	=	0;
		/// <summary>
		/// The applied actions.
		/// </summary>
		protected int
		appliedActions		=	0;
		/// <summary>
		/// The applied time.
		/// </summary>
		protected float
		appliedTime		=	0f;
		/// <summary>
		/// The applied phases.
		/// </summary>
		protected int
		appliedPhases		=	0;
		/// <summary>
		/// The applied custom.
		/// </summary>
		protected int
		appliedCustom		=	0;
		
		/// <summary>
		/// The custom settings.
		/// </summary>
		protected Dictionary<string, ICustomSettingsInstance>
		customSettings;
		
		/// <summary>
		/// The status change.
		/// </summary>
		protected BaseEffectStatusChangeType.Instance[]
		statusChange;
		#endregion
		
		#region temporary values
		/// <summary>
		/// The user.
		/// </summary>
		protected Combatant
		user;
		/// <summary>
		/// The target.
		/// </summary>
		protected Combatant
		target;
		
		/// <summary>
		/// The source.
		/// </summary>
		protected object
		source;
		
		/// <summary>
		/// The local variables.
		/// </summary>
		protected VariableHandler
		localVariables;
		/// <summary>
		/// The local selected data.
		/// </summary>
		protected SelectedDataHandler
		localSelectedData;
		
		/// <summary>
		/// The data call.
		/// </summary>
		protected DataCall
		call,
		/// <summary>
		/// The switched data call.
		/// </summary>
		callSwitched;
		
		/// <summary>
		/// The status bonus.
		/// </summary>
		protected StatusBonusInstance
		statusBonus;
		
		/// <summary>
		/// The spawned prefabs.
		/// </summary>
		protected GameObject[]
		spawnedPrefabs;
		#endregion
		
		#region initialize
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.StatusEffect"/> class.
		/// </summary>
		/// <param name="effect">Effect.</param>
		public
		StatusEffect(StatusEffectSetting effect)
		{
			this.setting	=	effect;
			
			// Without status authority this instance only mirrors the effect and never runs its
			// status changes.
			this.displayOnly	=	!ORK.Access.Combatant.HasStatusAuthority;
			
			Initialize();
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.StatusEffect"/> class.
		/// </summary>
		/// <param name="data">Data.</param>
		/// <param name="owner">Owner.</param>
		public
		StatusEffect(DataObject data, Combatant owner)
		{
			this.user		=	owner;
			this.target		=	owner;
			
			this.displayOnly	=	!ORK.Access.Combatant.HasStatusAuthority;
			
			// LoadGame resolves the setting from the saved GUID. If the setting is not found, the
			// setting stays null, and the following calls are skipped.
			LoadGame(data);
			
			if(this.setting == null)
			{
				return;
			}
			
			// add to system
			AddAppliedToOthers();
			
			// The user and target must be set before this call, because the snapshot branch reads
			// this.user.SaveGame().
			InitializeCallsLoad();
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.StatusEffect"/> class.
		/// </summary>
		/// <param name="effect">Effect.</param>
		/// <param name="owner">Owner.</param>
		/// <param name="guid">GUID.</param>
		/// <param name="displayOnly">If set to <c>true</c> display only.</param>
		/// <param name="endAfter">End after.</param>
		/// <param name="timestamp">Timestamp.</param>
		public
		StatusEffect(StatusEffectSetting effect, Combatant owner, string guid,
			bool displayOnly, float endAfter, float timestamp)
		{
			this.setting		=	effect;
			
			this.user		=	owner;
			this.target		=	owner;
			
			this.guid		=	guid;
			
			this.displayOnly	=	displayOnly;
			
			this.endAfter		=	endAfter;
			// The maximum starts equal to the given remaining duration.
			this.endAfterMax	=	this.endAfter;
			
			this.timestamp		=	timestamp;
			
			// Initialize must run after displayOnly is set, since it sizes the status change array
			// from that flag.
			Initialize();
			
			// add to system
			AddAppliedToOthers();
			
			InitializeCallsLoad();
		}
		/// <summary>
		/// Initializes the calls load.
		/// </summary>
		protected void 
		InitializeCallsLoad()
		{
			this.localVariables		=	new VariableHandler();
			this.localSelectedData		=	new SelectedDataHandler();
			
			// default calls
			this.call		=	new DataCall(this.user, this.target,
										this.localVariables,
										this.localSelectedData);
			this.callSwitched	=	new DataCall(this.target, this.user,
										this.localVariables,
										this.localSelectedData);
			
			// A snapshot copies the user's current state into a new Combatant in a new group of
			// the same faction. Later changes to the real user do not affect calculations made
			// through call.User and callSwitched.Target.
			if(this.setting.userSnapshot)
			{
				// user as snapshot
				Combatant user	=	new Combatant(this.user.SaveGame(), false,
										new Group(this.user.Faction));
				
				// Only the user side is replaced. callSwitched keeps the real target as its user.
				this.call.User			=	user;
				this.callSwitched.Target	=	user;
			}
		}
		/// <summary>
		/// Initializes the calls.
		/// </summary>
		/// <param name="castLocalVariables">Cast local variables.</param>
		/// <param name="castSelectedData">Cast selected data.</param>
		protected void
		InitializeCalls(VariableHandler castLocalVariables,
			SelectedDataHandler castSelectedData)
		{
			// local variables
			if(this.setting.localVariables == EffectLocalDataType.Cast)
			{
				// Cast shares the caller's handlers, so changes made by the effect are visible to
				// the caller and can be null.
				this.localVariables	=	castLocalVariables;
			}
			else if(EffectLocalDataType.CopyCast == this.setting.localVariables)
			{
				// CopyCast gives the effect its own copy, but leaves the handler null when nothing
				// was cast.
				this.localVariables	=	castLocalVariables != null ?
										new VariableHandler(castLocalVariables)
										: null;
			}
			else if(EffectLocalDataType.CopyCastNew ==
				this.setting.localVariables)
			{
				// CopyCastNew always produces a handler: it copies the cast one, or creates an
				// empty one.
				this.localVariables	=	castLocalVariables != null ?
										new VariableHandler(castLocalVariables)
										: new VariableHandler();
			}
			else if(EffectLocalDataType.New ==
				this.setting.localVariables)
			{
				this.localVariables	=	new VariableHandler();
			}
			
			// local selected data
			if(this.setting.localVariables == EffectLocalDataType.Cast)
			{
				this.localSelectedData	=	castSelectedData;
			}
			else if(EffectLocalDataType.CopyCast ==
				this.setting.localVariables)
			{
				this.localSelectedData	=	castSelectedData != null ?
											new SelectedDataHandler(castSelectedData)
											: null;
			}
			else if(EffectLocalDataType.CopyCastNew ==
				this.setting.localVariables)
			{
				this.localSelectedData	=	castSelectedData != null ?
											new SelectedDataHandler(castSelectedData)
											: new SelectedDataHandler();
			}
			else if(EffectLocalDataType.New ==
				this.setting.localVariables)
			{
				this.localSelectedData	=	new SelectedDataHandler();
			}
			
			// The calls are rebuilt after the handlers change, so that they reference the chosen
			// handlers. Any other mode keeps the previous handlers.
			this.call		=	new DataCall(this.user, this.target,
										this.localVariables,
										this.localSelectedData);
			this.callSwitched	=	new DataCall(this.target, this.user,
										this.localVariables,
										this.localSelectedData);
			
			if(this.setting.userSnapshot)
			{
				// user as snapshot
				Combatant user	=	new Combatant(this.user.SaveGame(), false,
										new Group(this.user.Faction));
				
				this.call.User			=	user;
				this.callSwitched.Target	=	user;
			}
		}
		/// <summary>
		/// Initialize this instance.
		/// </summary>
		protected void
		Initialize()
		{
			if(this.setting != null)
			{
				// A display-only effect gets a zero-length status change array. Every loop over
				// statusChange then does nothing, and CanChangeStatusValue and
				// CanChangeStatusEffect return true.
				this.statusChange	=	new BaseEffectStatusChangeType.Instance[this.displayOnly ? 0 :
											this.setting.statusChange.Length];
				
				for(int i = 0; i < this.statusChange.Length; ++i)
				{
					this.statusChange[i]	=	this.setting.statusChange[i].CreateInstance(this);
				}
				
				// Custom settings instances are created even for display-only effects, because
				// they do not depend on statusChange.
				this.customSettings		=	this.Setting.customSettings.CreateInstances(this);
			}
		}
		#endregion
		
		#region properties
		/// <summary>
		/// Gets the setting.
		/// </summary>
		/// <value>
		/// The setting.
		/// </value>
		public StatusEffectSetting
		Setting
		{
			get
			{
				return this.setting;
			}
		}
		/// <summary>
		/// Gets the GUID.
		/// </summary>
		/// <value>
		/// The GUID.
		/// </value>
		public string
		GUID
		{
			get
			{
				return this.guid;
			}
			set
			{
				this.guid	=	value;
			}
		}
		/// <summary>
		/// Gets or sets the timestamp.
		/// </summary>
		/// <value>
		/// The timestamp.
		/// </value>
		public float
		Timestamp
		{
			get
			{
				return this.timestamp;
			}
			set
			{
				this.timestamp	=	value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether this instance is auto effect.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is auto effect; otherwise, <c>false</c>.
		/// </value>
		public bool
		IsAutoEffect
		{
			get
			{
				return this.isAutoEffect;
			}
			set
			{
				this.isAutoEffect	=	value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether this instance is display only.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is display only; otherwise, <c>false</c>.
		/// </value>
		public bool
		DisplayOnly
		{
			get
			{
				return this.displayOnly;
			}
			set
			{
				this.displayOnly	=	value;
			}
		}
		
		/// <summary>
		/// Gets or sets the applied turns.
		/// </summary>
		/// <value>
		/// The applied turns.
		/// </value>
		public int
		AppliedTurns
		{
			get
			{
				return this.appliedTurns;
			}
			set
			{
				this.appliedTurns	=	value;
			}
		}
		/// <summary>
		/// Gets or sets the applied battle turns.
		/// </summary>
		/// <value>
		/// The applied battle turns.
		/// </value>
		public int
		AppliedBattleTurns
		{
			get
			{
				return this.appliedBattleTurns;
			}
			set
			{
				this.appliedBattleTurns	=	value;
			}
		}
		/// <summary>
		/// Gets or sets the applied actions.
		/// </summary>
		/// <value>
		/// The applied actions.
		/// </value>
		public int
		AppliedActions
		{
			get
			{
				return this.appliedActions;
			}
			set
			{
				this.appliedActions	=	value;
			}
		}
		/// <summary>
		/// Gets or sets the applied time.
		/// </summary>
		/// <value>
		/// The applied time.
		/// </value>
		public float
		AppliedTime
		{
			get
			{
				return this.appliedTime;
			}
			set
			{
				this.appliedTime	=	value;
			}
		}
		/// <summary>
		/// Gets or sets the applied phases.
		/// </summary>
		/// <value>
		/// The applied phases.
		/// </value>
		public int
		AppliedPhases
		{
			get
			{
				return this.appliedPhases;
			}
			set
			{
				this.appliedPhases	=	value;
			}
		}
		/// <summary>
		/// Gets or sets the applied custom.
		/// </summary>
		/// <value>
		/// The applied custom.
		/// </value>
		public int
		AppliedCustom
		{
			get
			{
				return this.appliedCustom;
			}
			set
			{
				this.appliedCustom	=	value;
			}
		}
		
		/// <summary>
		/// Gets or sets the stack count.
		/// </summary>
		/// <value>
		/// The stack count.
		/// </value>
		public int StackCount
		{
			get
			{
				return this.stackCount;
			}
			set
			{
				this.stackCount	=	value;
			}
		}
		
		/// <summary>
		/// Check if status value will be allowed to change.
		/// </summary>
		/// <param name="statusValue">Status value.</param>
		/// <param name="change">Change.</param>
		public bool
		CanChangeStatusValue(StatusValueSetting statusValue, int change)
		{
			// Any usable status change that forbids the change vetoes it. With no status changes
			// this returns true.
			for(int i = 0; i < this.statusChange.Length; ++i)
			{
				if(this.statusChange[i].CanUse() &&
					!this.statusChange[i].TypeSettings.CanChangeStatusValue(
						statusValue, change))
				{
					return false;
				}
			}
			
			return true;
		}
		/// <summary>
		/// Check if status effect will be allowed to use.
		/// </summary>
		/// <param name="effect">Effect.</param>
		/// <param name="isAdd">If set to <c>true</c> is add.</param>
		public bool
		CanChangeStatusEffect(StatusEffectSetting effect, bool isAdd)
		{
			for(int i = 0; i < this.statusChange.Length; ++i)
			{
				if(this.statusChange[i].CanUse() &&
					!this.statusChange[i].TypeSettings.CanChangeStatusEffect(
						effect, isAdd))
				{
					return false;
				}
			}
			
			return true;
		}
		/// <summary>
		/// Gets the effect absorb.
		/// </summary>
		/// <returns>The effect absorb.</returns>
		/// <param name="statusValue">Status value.</param>
		/// <param name="change">Change.</param>
		public AbsorbStatusValue
		GetEffectAbsorb(StatusValueSetting statusValue, int change)
		{
			// The first usable status change that returns an absorb result wins, in array order.
			// Null means none of them absorbs.
			AbsorbStatusValue absorb;
			for(int i = 0; i < this.statusChange.Length; ++i)
			{
				if(this.statusChange[i].CanUse())
				{
					absorb	=	this.statusChange[i].TypeSettings.GetEffectAbsorb(
									statusValue, change);
					if(absorb != null)
					{
						return absorb;
					}
				}
			}
			
			return null;
		}
		#endregion

		#region prefabs
		/// <summary>
		/// Adds the prefabs.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public void
		AddPrefabs(Combatant combatant)
		{
			// Prefabs already spawned are destroyed first, so calling this twice never leaves
			// orphaned objects.
			if(this.spawnedPrefabs != null)
			{
				DestroyPrefabs();
			}
			
			this.spawnedPrefabs	=	new GameObject[this.setting.prefab.Length];
			for(int i = 0; i < this.spawnedPrefabs.Length; ++i)
			{
				this.spawnedPrefabs[i]	=	this.setting.prefab[i].Create(combatant);
			}
		}
		/// <summary>
		/// Destroys the prefabs.
		/// </summary>
		public void
		DestroyPrefabs()
		{
			if(this.spawnedPrefabs != null)
			{
				for(int i = 0; i < this.spawnedPrefabs.Length; ++i)
				{
					// The spawned array is indexed in parallel with setting.prefab. The setting's
					// prefab list must not change between spawning and destroying.
					this.setting.prefab[i].Destroy(this.spawnedPrefabs[i]);
				}
			}
			
			this.spawnedPrefabs	=	null;
		}
		#endregion
		
		#region user or source
		/// <summary>
		/// Gets or sets the user.
		/// </summary>
		/// <value>
		/// The user.
		/// </value>
		public Combatant
		User
		{
			get
			{
				return this.user;
			}
			set
			{
				// When the user changes, the effect is moved from the old user's applied-to-others
				// list to the new user's. This happens only if some status change applies to
				// others. Setting the same user does nothing.
				if(this.user != value)
				{
					bool remove		=	false;
					for(int i = 0; i < this.setting.statusChange.Length; ++i)
					{
						if(this.setting.statusChange[i].IsAppliedToOthers)
						{
							remove	=	true;
							break;
						}
					}
					
					// If the old user is null, there is nothing to remove. If the new user is
					// null, the effect stays unregistered.
					if(this.user != null && remove)
					{
						this.user.Status.Effects.RemoveAppliedToOthers(this);
					}
					
					this.user	=	value;
					if(this.user != null && remove)
					{
						this.user.Status.Effects.AddAppliedToOthers(this);
					}
				}
			}
		}
		/// <summary>
		/// Adds to applied to others.
		/// </summary>
		public void
		AddAppliedToOthers()
		{
			if(this.user != null)
			{
				for(int i = 0; i < this.setting.statusChange.Length; ++i)
				{
					if(this.setting.statusChange[i].IsAppliedToOthers)
					{
						this.user.Status.Effects.AddAppliedToOthers(this);
						break;
					}
				}
			}
		}
		/// <summary>
		/// Removes from applied to others.
		/// </summary>
		public void
		RemoveAppliedToOthers()
		{
			if(this.user != null)
			{
				for(int i = 0; i < this.setting.statusChange.Length; ++i)
				{
					if(this.setting.statusChange[i].IsAppliedToOthers)
					{
						this.user.Status.Effects.RemoveAppliedToOthers(this);
						break;
					}
				}
			}
		}
		/// <summary>
		/// Gets the target.
		/// </summary>
		/// <value>
		/// The target.
		/// </value>
		public Combatant
		Target
		{
			get
			{
				return this.target;
			}
		}
		
		/// <summary>
		/// Gets the call.
		/// </summary>
		/// <value>
		/// The call.
		/// </value>
		public DataCall
		Call
		{
			get
			{
				return this.call;
			}
		}
		/// <summary>
		/// Gets the switch called.
		/// </summary>
		/// <value>
		/// The switch called.
		/// </value>
		public DataCall
		CallSwitched
		{
			get
			{
				return this.callSwitched;
			}
		}
		
		/// <summary>
		/// Gets the variables.
		/// </summary>
		/// <value>
		/// The variables.
		/// </value>
		public VariableHandler
		Variables
		{
			get
			{
				return this.localVariables;
			}
		}
		/// <summary>
		/// Gets the selected data.
		/// </summary>
		/// <value>
		/// The selected data.
		/// </value>
		public SelectedDataHandler
		SelectedData
		{
			get
			{
				return this.localSelectedData;
			}
		}
		
		/// <summary>
		/// Gets the source.
		/// </summary>
		/// <value>
		/// The source.
		/// </value>
		public object
		Source
		{
			get
			{
				return this.source;
			}
		}
		#endregion
		
		#region duration
		/// <summary>
		/// The end after.
		/// </summary>
		public float
		Duration
		{
			get
			{
				return this.endAfter;
			}
			set
			{
				this.endAfter		=	value;
				// This marks the target's effect time UI as changed. It requires a target.
				this.target.UI.MarkChangeEffectTime();
			}
		}
		/// <summary>
		/// Gets the duration max.
		/// </summary>
		/// <value>The duration max.</value>
		public float
		DurationMax
		{
			get
			{
				return this.endAfterMax;
			}
			set
			{
				this.endAfterMax	=	value;
			}
		}
		#endregion

		#region apply/remove effect
		/// <summary>
		/// Reapplies the effect.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="cast">Cast.</param>
		/// <param name="castLocalVariables">Cast local variables.</param>
		/// <param name="castSelectedData">Cast selected data.</param>
		public bool
		ReApply(Combatant user, IStatusEffectCast cast,
			VariableHandler castLocalVariables,
			SelectedDataHandler castSelectedData)
		{
			// A hit check that the cast owns takes priority. Otherwise the setting's hit chance is
			// rolled, or the check always succeeds if the hit chance is off. A data call is built
			// only if the chance value needs one.
			if((cast != null && cast.OwnHitChance) ? cast.CheckHit(user, this.target) :
				(!this.setting.useHitChance ||
				Maki.GameSettings.CheckRandom(this.setting.hitChance.GetValue(
					this.setting.hitChance.NeedsCall ? new DataCall(user,
					this.target, castLocalVariables, castSelectedData) : null))))
			{
				// The User setter keeps the applied-to-others registration in step with the new
				// user.
				this.User	=	user;
				
				InitializeCalls(castLocalVariables, castSelectedData);
				
				if(!this.displayOnly)
				{
					bool	statusBoundCheck	=	false;
					
					for(int i = 0; i < this.statusChange.Length; ++i)
					{
						// OnApply(true) selects the changes marked to run on reapplication.
						if(this.statusChange[i].Settings.OnApply(true))
						{
							if(this.statusChange[i].CanUse())
							{
								this.statusChange[i].UseChange();
								statusBoundCheck	=	true;
							}
						}
					}
					
					// Status bounds are checked once after all changes, not after each one.
					if(statusBoundCheck)
					{
						this.target.Status.CheckStatusBounds();
					}
				}
				
				// Auto effects and effects that never end have no duration to refresh.
				if(this.setting.endAfter != EndAfterType.None && !this.isAutoEffect)
				{
					if(this.setting.effectRecast == EffectRecast.Add)
					{
						// extend by time
						this.endAfter	+=	(cast != null && cast.OwnDuration) ?
												cast.GetDuration(this.call) :
												this.setting.endAfterDuration.GetValue(this.call);
						
						// set new max
						if(this.endAfter > this.endAfterMax)
						{
							this.endAfterMax	=	this.endAfter;
						}
					}
					else if(EffectRecast.Reset == this.setting.effectRecast)
					{
						// update effect
						this.endAfter		=	(cast != null && cast.OwnDuration) ?
													cast.GetDuration(this.call) :
													this.setting.endAfterDuration.GetValue(this.call);
						
						this.endAfterMax	=	(cast != null && cast.OtherMaxDuration) ?
													cast.GetMaxDuration(this.call) :
													this.endAfter;
						
						if(this.endAfter > this.endAfterMax)
						{
							this.endAfterMax	=	this.endAfter;
						}
						
						if(this.setting.endAfter == EndAfterType.TurnEnd ||
							this.setting.endAfter == EndAfterType.ActionEnd ||
							this.setting.endAfter == EndAfterType.BattleTurnEnd)
						{
							// When an effect ending on turn, action or battle turn end is cast on
							// oneself, the current turn would otherwise count immediately. One is
							// added, so a duration of 2 lasts two full turns.
							if(this.setting.endUserExtraTurn && this.user == this.target)
							{
								// increase by one
								this.endAfter++;
							}
						}
					}

					this.target.UI.MarkChangeEffectTime();
				}
			
				// Reapplication always shows the add text as a recast, including for auto or
				// never-ending effects.
				ShowAddText(this.target, true, true, true);
				
				return true;
			}
			else
			{
				ShowMissText(this.target, true, true);
				
				return false;
			}
		}
		/// <summary>
		/// Applies the effect.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="cast">Cast.</param>
		/// <param name="isAutoEffect">If set to <c>true</c> is auto effect.</param>
		/// <param name="force">If set to <c>true</c> force.</param>
		/// <param name="source">Source.</param>
		/// <param name="castLocalVariables">Cast local variables.</param>
		/// <param name="castSelectedData">Cast selected data.</param>
		public bool
		ApplyEffect(Combatant user, Combatant target, IStatusEffectCast cast,
			bool isAutoEffect, bool force, object source,
			VariableHandler castLocalVariables,
			SelectedDataHandler castSelectedData)
		{
			// The User setter is used so that the applied-to-others registration follows.
			this.User			=	user;
			this.target			=	target;
			this.source			=	source;
			
			this.isAutoEffect	=	isAutoEffect;
			
			// local variables
			this.localVariables		=	castLocalVariables;
			this.localSelectedData	=	castSelectedData;
			
			// default calls
			this.call		=	new DataCall(this.user, this.target,
										this.localVariables,
										this.localSelectedData);
			// callSwitched takes the cast handlers directly rather than this.localVariables. The
			// two are the same object at this point.
			this.callSwitched	=	new DataCall(this.target, this.user,
										castLocalVariables,
										castSelectedData);
			
			// force skips the immunity and auto-remove checks, but not the hit chance.
			bool	canApply	=	force || (target.Status.Effects.CanApplyEffect(
										this.setting) && !this.setting.AutoRemove(target));
			
			// When a cast is given, its own hit chance replaces the setting's hit chance. If the
			// cast has no own hit chance, the setting's chance is rolled, as it is when there is
			// no cast.
			if(canApply && (
				(cast == null) ? (!this.setting.useHitChance ||
					Maki.GameSettings.CheckRandom(this.setting.hitChance.GetValue(
					this.setting.hitChance.NeedsCall ? new DataCall(this.user,
					this.target, castLocalVariables, castSelectedData) : null)))
				:
				(
					(cast.OwnHitChance && cast.CheckHit(user,
						target))
					||
					(!cast.OwnHitChance &&
						(!this.setting.useHitChance ||
						Maki.GameSettings.CheckRandom(this.setting.hitChance.GetValue(
						this.setting.hitChance.NeedsCall ? new DataCall(this.user,
						this.target, castLocalVariables, castSelectedData) : null))))
				))
			)
			{
				// initalize calls
				InitializeCalls(castLocalVariables, castSelectedData);

				if(!this.displayOnly)
				{
					bool	statusBoundCheck	=	false;

					// The random bonus is rolled once when the effect is applied. An empty result
					// is discarded, so statusBonus stays null rather than holding an empty
					// instance.
					if(this.setting.randomBonus.Has)
					{
						this.statusBonus	=	new StatusBonusInstance();
						
						// get bonus
						this.setting.randomBonus.GetBonus(this.statusBonus);
						
						if(!this.statusBonus.HasAny())
						{
							this.statusBonus	=	null;
						}
					}
					
					for(int i = 0; i < this.statusChange.Length; ++i)
					{
						// OnApply(false) selects the changes marked for the first application.
						// Timed changes without an initial use get their first countdown here
						// instead.
						if(this.statusChange[i].Settings.OnApply(false))
						{
							if(this.statusChange[i].CanUse())
							{
								this.statusChange[i].UseChange();
								statusBoundCheck	=	true;
							}
						}
						else if(this.statusChange[i].Settings.OnTime() &&
							!this.statusChange[i].Settings.useOnSettings.timeInitialUse)
						{
							// Timed changes whose setting allows an initial use keep the UseAfter
							// value they already hold, which TimeCheck counts down.
							this.statusChange[i].UseAfter	=	this.statusChange[i].Settings.GetTime(this.call);
						}
					}
					
					if(statusBoundCheck)
					{
						this.target.Status.CheckStatusBounds();
					}
				}
				
				if(this.setting.endAfter != EndAfterType.None && !this.isAutoEffect)
				{
					// endAfter is computed through this.call after InitializeCalls, so the
					// duration value sees the final local variables and the snapshot user.
					this.endAfter	=	(cast != null && cast.OwnDuration) ?
											cast.GetDuration(this.call) :
											this.setting.endAfterDuration.GetValue(this.call);
					
					this.endAfterMax	=	(cast != null && cast.OtherMaxDuration) ?
												cast.GetMaxDuration(this.call) :
												this.endAfter;
					
					if(this.endAfter > this.endAfterMax)
					{
						this.endAfterMax	=	this.endAfter;
					}
					
					if(this.setting.endAfter == EndAfterType.TurnEnd ||
						this.setting.endAfter == EndAfterType.ActionEnd ||
						this.setting.endAfter == EndAfterType.BattleTurnEnd)
					{
						if(this.setting.endUserExtraTurn && this.user == this.target)
						{
							// increase by one
							this.endAfter++;
						}
					}
				}
				
				// The add text is not shown here, unlike in ReApply.
				return true;
			}
			else
			{
				// canApply separates the two failures: a roll that misses shows the miss text, and
				// a blocked application shows the immune text.
				if(canApply)
				{
					ShowMissText(target, true, true);
				}
				else
				{
					ShowImmuneText(target, true, true);
				}
				
				return false;
			}
		}
		/// <summary>
		/// Removes the effect.
		/// </summary>
		/// <param name="force">If set to <c>true</c> force.</param>
		/// <param name="showFlyingText">If set to <c>true</c> show flying text.</param>
		/// <param name="showConsole">If set to <c>true</c> show console.</param>
		/// <param name="removeOrigin">Remove origin.</param>
		public void
		RemoveEffect(bool force, bool showFlyingText, bool showConsole,
			EffectRemoveOrigin removeOrigin)
		{
			// An effect without a source can always be removed. The same holds when forced, when
			// removal is allowed, or when auto-removal applies. Otherwise the call does nothing.
			if(force || this.source == null ||
				this.target.Status.Effects.CanRemoveEffect(this.setting) ||
				this.setting.AutoRemove(this.target))
			{
				if(!this.displayOnly)
				{
					bool	statusBoundCheck	=	false;
					
					for(int i = 0; i < this.statusChange.Length; ++i)
					{
						// Remove-time changes are filtered by the removal origin, so
						// duration-based removal and other removals can trigger different changes.
						if(this.statusChange[i].Settings.OnRemove(removeOrigin) &&
							this.statusChange[i].CanUse())
						{
							this.statusChange[i].UseChange();
							statusBoundCheck	=	true;
						}
					}
					
					if(statusBoundCheck)
					{
						this.target.Status.CheckStatusBounds();
					}
				}
				
				
				// Clearing User after removal unregisters the effect from the user's
				// applied-to-others list.
				this.target.Status.Effects.Remove(this, showFlyingText, showConsole);
				this.User	=	null;
			}
		}
		
		/// <summary>
		/// Resets the change.
		/// </summary>
		/// <param name="isUser">Is user.</param>
		/// <param name="isCombined">If set to <c>true</c> is combined.</param>
		public void
		ResetChange(bool isUser, bool isCombined)
		{
			if(!this.displayOnly)
			{
				for(int i = 0; i < this.statusChange.Length; ++i)
				{
					this.statusChange[i].ResetChange(isUser, isCombined);
				}
			}
		}
		/// <summary>
		/// Previews the reset change.
		/// </summary>
		/// <param name="preview">Preview.</param>
		/// <param name="isUser">Is user.</param>
		/// <param name="isCombined">If set to <c>true</c> is combined.</param>
		public void
		PreviewResetChange(StatusPreview preview, bool isUser, bool isCombined)
		{
			if(!this.displayOnly)
			{
				for(int i = 0; i < this.statusChange.Length; ++i)
				{
					this.statusChange[i].PreviewResetChange(preview, isUser, isCombined);
				}
			}
		}
		#endregion

		#region functions
		#region getter
		/// <summary>
		/// Gets the stacked count.
		/// </summary>
		/// <returns>The stacked count.</returns>
		public int
		GetStackedCount()
		{
			// The count comes from the target's effect list for this setting, not from this
			// instance. It is zero when no target is set.
			if(this.target != null)
			{
				return this.target.Status.Effects.GetStackedCount(this.setting);
			}
			
			return 0;
		}
		/// <summary>
		/// Remaining time HUD text.
		/// </summary>
		/// <returns>The time text.</returns>
		/// <param name="decimals">-1 to use ORK time format, 0 for non-time format.</param>
		/// <param name="noTimeText">No time text.</param>
		public string
		RemainingTimeHUD(int decimals, string noTimeText)
		{
			if(!this.isAutoEffect)
			{
				if(EndAfterType.Time == this.setting.endAfter)
				{
					// decimals -1 uses the effect's own time format if it has one, otherwise the
					// global format. A value of 1 or 2 sets the fixed decimal places, and any
					// other value gives whole numbers. Negative remaining time shows as 0.
					if(decimals == -1)
					{
						return this.setting.ownTimeFormat ?
							this.setting.timeFormat.Format(this.endAfter) :
							ORK.TextDisplaySettings.timeFormatting.Format(this.endAfter);
					}
					else if(decimals == 1)
					{
						return ((this.endAfter > 0) ? this.endAfter : 0).ToString("0.0");
					}
					else if(decimals == 2)
					{
						return ((this.endAfter > 0) ? this.endAfter : 0).ToString("0.00");
					}
					else
					{
						return ((this.endAfter > 0) ? this.endAfter : 0).ToString("0");
					}
				}
				else if(EndAfterType.TurnStart == this.setting.endAfter ||
					EndAfterType.TurnEnd == this.setting.endAfter ||
					EndAfterType.ActionStart == this.setting.endAfter ||
					EndAfterType.ActionEnd == this.setting.endAfter ||
					EndAfterType.BattleTurnStart == this.setting.endAfter ||
					EndAfterType.BattleTurnEnd == this.setting.endAfter ||
					EndAfterType.PhaseStart == this.setting.endAfter ||
					EndAfterType.PhaseEnd == this.setting.endAfter ||
					EndAfterType.Custom == this.setting.endAfter ||
					EndAfterType.StatusValueChange == this.setting.endAfter ||
					EndAfterType.SelectedAsTarget == this.setting.endAfter)
				{
					// Count-based endings show whole counts. Auto effects and effects that never
					// end show noTimeText.
					return ((this.endAfter > 0) ? this.endAfter : 0).ToString("0");
				}
			}
			
			return noTimeText;
		}
		/// <summary>
		/// Remaining time max HUD text.
		/// </summary>
		/// <returns>The max time text.</returns>
		/// <param name="decimals">-1 to use ORK time format, 0 for non-time format.</param>
		/// <param name="noTimeText">No time text.</param>
		public string
		RemainingTimeMaxHUD(int decimals, string noTimeText)
		{
			if(!this.isAutoEffect)
			{
				if(EndAfterType.Time == this.setting.endAfter)
				{
					if(decimals == -1)
					{
						return this.setting.ownTimeFormat ?
							this.setting.timeFormat.Format(this.endAfterMax) :
							ORK.TextDisplaySettings.timeFormatting.Format(this.endAfterMax);
					}
					else if(decimals == 1)
					{
						return ((this.endAfterMax > 0) ? this.endAfterMax : 0).ToString("0.0");
					}
					else if(decimals == 2)
					{
						return ((this.endAfterMax > 0) ? this.endAfterMax : 0).ToString("0.00");
					}
					else
					{
						return ((this.endAfterMax > 0) ? this.endAfterMax : 0).ToString("0");
					}
				}
				else if(EndAfterType.TurnStart == this.setting.endAfter ||
					EndAfterType.TurnEnd == this.setting.endAfter ||
					EndAfterType.ActionStart == this.setting.endAfter ||
					EndAfterType.ActionEnd == this.setting.endAfter ||
					EndAfterType.BattleTurnStart == this.setting.endAfter ||
					EndAfterType.BattleTurnEnd == this.setting.endAfter ||
					EndAfterType.PhaseStart == this.setting.endAfter ||
					EndAfterType.PhaseEnd == this.setting.endAfter ||
					EndAfterType.Custom == this.setting.endAfter ||
					EndAfterType.StatusValueChange == this.setting.endAfter ||
					EndAfterType.SelectedAsTarget == this.setting.endAfter)
				{
					return ((this.endAfterMax > 0) ? this.endAfterMax : 0).ToString("0");
				}
			}
			
			return noTimeText;
		}
		#endregion
		
		#region changer
		#region time
		/// <summary>
		/// Changes the time.
		/// </summary>
		/// <returns><c>true</c>, if duration was finished, <c>false</c> otherwise.</returns>
		/// <param name="value">Value.</param>
		/// <param name="floatOperator">Operator.</param>
		public bool
		ChangeDuration(float value, FloatOperator floatOperator)
		{
			// only timed effects
			if(this.setting.endAfter != EndAfterType.None && !this.isAutoEffect)
			{
				// change time
				floatOperator.Use(ref this.endAfter, value);
				
				this.target.UI.MarkChangeEffectTime();
				
				if(this.endAfter <= 0)
				{
					return true;
				}
			}
			
			return false;
		}
		#endregion
		#endregion
		#endregion
		
		#region checker
		/// <summary>
		/// Ends the effect after its duration.
		/// </summary>
		public void
		DurationEnd()
		{
			// For stackable effects that are a single instance or that end their stack on
			// duration, one stack is removed through the effect list. Every other case removes
			// this instance.
			if(this.setting.stackable != EffectStacking.None &&
				(EffectStacking.SingleInstance == this.setting.stackable ||
					this.setting.endStackOnDuration))
			{
				// remove one stacked
				this.target.Status.Effects.Remove(this.setting, false, false, 1, null,
					EffectRemoveOrigin.Duration);
			}
			else
			{
				// remove single instance
				RemoveEffect(false, true, true, EffectRemoveOrigin.Duration);
			}
		}
		/// <summary>
		/// Turns the check.
		/// </summary>
		/// <param name="turnStart">If set to <c>true</c> turn start.</param>
		/// <param name="checkStatusBounds">Check status bounds.</param>
		public bool
		TurnCheck(bool turnStart, ref bool checkStatusBounds)
		{
			if(turnStart)
			{
				// Applied turns are counted only at turn start, so a start and end pair counts
				// once.
				this.appliedTurns++;
			}
			
			// check on use status change
			if(!this.displayOnly)
			{
				for(int i = 0; i < this.statusChange.Length; ++i)
				{
					if((turnStart ? this.statusChange[i].Settings.OnTurnStart() :
						this.statusChange[i].Settings.OnTurnEnd()) &&
						this.statusChange[i].CanUse())
					{
						this.statusChange[i].UseChange();
						checkStatusBounds	=	true;
					}
				}
			}

			// set remaining duration / end effect after
			if(!this.isAutoEffect && (turnStart ? this.setting.endAfter == EndAfterType.TurnStart :
				this.setting.endAfter == EndAfterType.TurnEnd))
			{
				// endAfter never goes below zero by decrementing. An effect already at zero ends
				// as soon as the end chance passes.
				if(this.endAfter > 0)
				{
					this.endAfter--;
					
					this.target.UI.MarkChangeEffectTime();
				}
				
				// When an end chance is used and the roll fails, the effect stays at zero and is
				// rolled again on each later matching event.
				if(this.endAfter <= 0 &&
					(!this.setting.useEndChance ||
					Maki.GameSettings.CheckRandom(
					this.setting.endChance.GetValue(this.call))))
				{
					return true;
				}
			}
			
			return false;
		}
		/// <summary>
		/// Battles turn check.
		/// </summary>
		/// <returns><c>true</c>, if turn check was battled, <c>false</c> otherwise.</returns>
		/// <param name="turnStart">If set to <c>true</c> turn start.</param>
		/// <param name="checkStatusBounds">Check status bounds.</param>
		public bool
		BattleTurnCheck(bool turnStart, ref bool checkStatusBounds)
		{
			if(turnStart)
			{
				this.appliedBattleTurns++;
			}
			
			// check on use status change
			if(!this.displayOnly)
			{
				for(int i = 0; i < this.statusChange.Length; ++i)
				{
					if((turnStart ? this.statusChange[i].Settings.OnBattleTurnStart() :
						this.statusChange[i].Settings.OnBattleTurnEnd()) &&
						this.statusChange[i].CanUse())
					{
						this.statusChange[i].UseChange();
						checkStatusBounds	=	true;
					}
				}
			}

			// set remaining duration / end effect after
			if(!this.isAutoEffect && (turnStart ? this.setting.endAfter == EndAfterType.BattleTurnStart :
				this.setting.endAfter == EndAfterType.BattleTurnEnd))
			{
				if(this.endAfter > 0)
				{
					this.endAfter--;
					
					this.target.UI.MarkChangeEffectTime();
				}
				
				if(this.endAfter <= 0 &&
					(!this.setting.useEndChance ||
						Maki.GameSettings.CheckRandom(
						this.setting.endChance.GetValue(this.call))))
				{
					return true;
				}
			}
			
			return false;
		}
		/// <summary>
		/// Time check.
		/// </summary>
		/// <param name="t">T.</param>
		/// <param name="checkStatusBounds">Check status bounds.</param>
		public bool
		TimeCheck(float t, ref bool checkStatusBounds)
		{
			// No time is counted while the game is paused, neither the applied time, the timed
			// changes nor the duration.
			if(!Maki.Game.Paused)
			{
				// increase total time
				this.appliedTime	+=	t;
				
				// status changes
				if(!this.displayOnly)
				{
					#region status changes with time
					for(int i = 0; i < this.statusChange.Length; ++i)
					{
						#region with time
						// with time
						if(this.statusChange[i].UseAfter >= 0 &&
							this.statusChange[i].Settings.OnTime() &&
							this.statusChange[i].Settings.CanChangeTime(this.target))
						{
							// time decrease
							this.statusChange[i].UseAfter	-=	t;
							
							// use if less or equal null
							if(this.statusChange[i].UseAfter <= 0)
							{
								if(this.statusChange[i].CanUse())
								{
									// use
									this.statusChange[i].UseChange();
									checkStatusBounds	=	true;
									
									// only once
									if(!this.statusChange[i].Settings.useOnSettings.timeOnlyOnce)
									{
										// reapply time
										this.statusChange[i].UseAfter	=	this.statusChange[i].Settings.GetTime(this.call);
									}
								}
								else
								{
									// reapply time
									this.statusChange[i].UseAfter	=	this.statusChange[i].Settings.GetTime(this.call);
								}
							}
						}
						#endregion
					}
					#endregion
				}

				// set remaining duration / end effect after
				if(!this.isAutoEffect && EndAfterType.Time == this.setting.endAfter)
				{
					// Time elapses only in the configured context, battle or field. The end check
					// below still runs in the other context, so an effect already at zero ends
					// there too.
					if(this.endAfter > 0 &&
						((this.setting.endAfterTimeInBattle && this.target.Battle.InBattle) ||
						(this.setting.endAfterTimeInField && !this.target.Battle.InBattle)))
					{
						this.endAfter	-=	t;
						
						this.target.UI.MarkChangeEffectTime();
					}

					if(this.endAfter <= 0)
					{
						return true;
					}
				}
			}
			
			return false;
		}
		/// <summary>
		/// Actions the check.
		/// </summary>
		/// <param name="action">Action.</param>
		/// <param name="actionStart">If set to <c>true</c> action start.</param>
		/// <param name="isUser">If set to <c>true</c> is user.</param>
		/// <param name="checkStatusBounds">Check status bounds.</param>
		public bool
		ActionCheck(BaseAction action, bool actionStart, bool isUser,
			ref bool checkStatusBounds)
		{
			// Only actions where this combatant is the user count toward appliedActions.
			if(actionStart && isUser)
			{
				this.appliedActions++;
			}
			
			// check on use status change
			if(!this.displayOnly)
			{
				for(int i = 0; i < this.statusChange.Length; ++i)
				{
					if((actionStart ? this.statusChange[i].Settings.OnActionStart(action, isUser, this) :
						this.statusChange[i].Settings.OnActionEnd(action, isUser, this)) &&
						this.statusChange[i].CanUse())
					{
						this.statusChange[i].UseChange();
						checkStatusBounds	=	true;
					}
				}
			}

			// set remaining duration / end effect after
			if(!this.isAutoEffect && (actionStart ? this.setting.endAfter == EndAfterType.ActionStart :
				this.setting.endAfter == EndAfterType.ActionEnd) &&
				(isUser ? this.setting.endIsActionUser : this.setting.endIsActionTarget &&
				(this.setting.endActionTargetOnlyUser ? this.user == action.User :
					(this.target.IsEnemy(action.User) ? this.setting.endActionTargetEnemies :
						this.setting.endActionTargetAllies))) &&
					this.setting.endAfterActionCheck.CheckAction(action))
			{
				if(this.endAfter > 0)
				{
					this.endAfter--;
					
					this.target.UI.MarkChangeEffectTime();
				}
				
				if(this.endAfter <= 0 &&
					(!this.setting.useEndChance ||
						Maki.GameSettings.CheckRandom(
							this.setting.endChance.GetValue(this.call))))
				{
					return true;
				}
			}
			
			return false;
		}
		/// <summary>
		/// Phases the check.
		/// </summary>
		/// <param name="phaseStart">If set to <c>true</c> phase start.</param>
		/// <param name="checkStatusBounds">Check status bounds.</param>
		public bool
		PhaseCheck(bool phaseStart, ref bool checkStatusBounds)
		{
			if(phaseStart)
			{
				this.appliedPhases++;
			}
			
			// check on use status change
			if(!this.displayOnly)
			{
				for(int i = 0; i < this.statusChange.Length; ++i)
				{
					if((phaseStart ? this.statusChange[i].Settings.OnPhaseStart(this) :
						this.statusChange[i].Settings.OnPhaseEnd(this)) &&
						this.statusChange[i].CanUse())
					{
						this.statusChange[i].UseChange();
						checkStatusBounds	=	true;
					}
				}
			}

			// set remaining duration / end effect after
			if(!this.isAutoEffect && ORK.Battle.IsPhase() && (phaseStart ?
				this.setting.endAfter == EndAfterType.PhaseStart :
				this.setting.endAfter == EndAfterType.PhaseEnd) &&
				(this.setting.endAnyPhase ||
				(this.setting.endUserPhase && ((PhaseBattleSystem)ORK.Battle.System.settings).IsCurrentFaction(this.user.Faction)) ||
				(this.setting.endTargetPhase && ((PhaseBattleSystem)ORK.Battle.System.settings).IsCurrentFaction(this.target.Faction)))
			)
			{
				if(this.endAfter > 0)
				{
					this.endAfter--;
					
					this.target.UI.MarkChangeEffectTime();
				}
				
				if(this.endAfter <= 0 &&
					(!this.setting.useEndChance ||
						Maki.GameSettings.CheckRandom(
						this.setting.endChance.GetValue(this.call))))
				{
					return true;
				}
			}
			
			return false;
		}
		/// <summary>
		/// Customs the check.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="checkStatusBounds">Check status bounds.</param>
		public bool
		CustomCheck(string key, ref bool checkStatusBounds)
		{
			// Every custom call counts, whatever the key, but only a matching endCustomKey
			// shortens the duration.
			this.appliedCustom++;
			
			// check on use status change
			if(!this.displayOnly)
			{
				for(int i = 0; i < this.statusChange.Length; ++i)
				{
					if(this.statusChange[i].Settings.OnCustom(key) &&
						this.statusChange[i].CanUse())
					{
						this.statusChange[i].UseChange();
						checkStatusBounds	=	true;
					}
				}
			}

			// set remaining duration / end effect after
			if(!this.isAutoEffect && EndAfterType.Custom == this.setting.endAfter &&
				this.setting.endCustomKey == key)
			{
				if(this.endAfter > 0)
				{
					this.endAfter--;
					
					this.target.UI.MarkChangeEffectTime();
				}
				
				if(this.endAfter <= 0 &&
					(!this.setting.useEndChance ||
						Maki.GameSettings.CheckRandom(
						this.setting.endChance.GetValue(this.call))))
				{
					return true;
				}
			}
			
			return false;
		}
		/// <summary>
		/// Statuses the value change check.
		/// </summary>
		/// <param name="status">Status.</param>
		/// <param name="change">Change.</param>
		/// <param name="checkStatusBounds">Check status bounds.</param>
		public bool
		StatusValueChangeCheck(StatusValueSetting status, int change,
			ref bool checkStatusBounds)
		{
			// check on use status change
			if(!this.displayOnly)
			{
				for(int i = 0; i < this.statusChange.Length; ++i)
				{
					if(this.statusChange[i].Settings.OnStatusValueChange(status, change, this) &&
						this.statusChange[i].CanUse())
					{
						this.statusChange[i].UseChange();
						checkStatusBounds		=	true;
					}
				}
			}

			// set remaining duration / end effect after
			if(!this.isAutoEffect && EndAfterType.StatusValueChange ==
				this.setting.endAfter && this.setting.endStatusValueChange.Check(status, change, this.call))
			{
				if(this.endAfter > 0)
				{
					this.endAfter--;
					
					this.target.UI.MarkChangeEffectTime();
				}
				
				if(this.endAfter <= 0 &&
					(!this.setting.useEndChance ||
					Maki.GameSettings.CheckRandom(
						this.setting.endChance.GetValue(this.call))))
				{
					return true;
				}
			}
			
			return false;
		}
		/// <summary>
		/// Selecteds as target check.
		/// </summary>
		/// <returns><c>true</c>, if as target check was selected, <c>false</c> otherwise.</returns>
		/// <param name="action">Action.</param>
		/// <param name="checkStatusBounds">Check status bounds.</param>
		public bool
		SelectedAsTargetCheck(BaseAction action, ref bool checkStatusBounds)
		{
			// check on use status change
			if(!this.displayOnly)
			{
				for(int i = 0; i < this.statusChange.Length; ++i)
				{
					if(this.statusChange[i].Settings.OnSelectedAsTarget(action, this) &&
						this.statusChange[i].CanUse())
					{
						this.statusChange[i].UseChange();
						checkStatusBounds		=	true;
					}
				}
			}

			// set remaining duration / end effect after
			if(!this.isAutoEffect && this.setting.endAfter == EndAfterType.SelectedAsTarget &&
				this.setting.endAfterActionCheck.CheckAction(action) &&
				(this.setting.endSelectedAsTargetOnlyUser ? this.user == action.User :
					(this.target.IsEnemy(action.User) ? this.setting.endSelectedAsTargetEnemies :
						this.setting.endSelectedAsTargetAllies)))
			{
				if(this.endAfter > 0)
				{
					this.endAfter--;
					
					this.target.UI.MarkChangeEffectTime();
				}
				
				if(this.endAfter <= 0 &&
					(!this.setting.useEndChance ||
						Maki.GameSettings.CheckRandom(
						this.setting.endChance.GetValue(this.call))))
				{
					return true;
				}
			}
			
			return false;
		}
		/// <summary>
		/// Deaths the check.
		/// </summary>
		/// <param name="checkStatusBounds">Check status bounds.</param>
		public bool
		DeathCheck(ref bool checkStatusBounds)
		{
			// check on use status change
			if(!this.displayOnly)
			{
				for(int i = 0; i < this.statusChange.Length; ++i)
				{
					if(this.statusChange[i].Settings.OnDeath() &&
						this.statusChange[i].CanUse())
					{
						this.statusChange[i].UseChange();
						checkStatusBounds	=	true;
					}
				}
			}
			
			// set remaining duration / end effect after
			if(!this.isAutoEffect && EndAfterType.Death == this.setting.endAfter)
			{
				if(this.endAfter > 0)
				{
					this.endAfter--;
					
					this.target.UI.MarkChangeEffectTime();
				}
				
				if(this.endAfter <= 0 &&
					(!this.setting.useEndChance ||
					Maki.GameSettings.CheckRandom(
						this.setting.endChance.GetValue(this.call))))
				{
					return true;
				}
			}
			
			return false;
		}
		#endregion
		
		#region IContent
		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>The name.</returns>
		public string
		GetName()
		{
			return this.setting.GetName();
		}
		/// <summary>
		/// Gets the short name.
		/// </summary>
		/// <returns>The short name.</returns>
		public string
		GetShortName()
		{
			return this.setting.GetShortName();
		}
		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <returns>The description.</returns>
		public string
		GetDescription()
		{
			return this.setting.GetDescription();
		}
		
		/// <summary>
		/// Gets the icon text code.
		/// </summary>
		/// <returns>The icon text code.</returns>
		public string
		GetIconTextCode()
		{
			return this.setting.GetIconTextCode();
		}
		/// <summary>
		/// Gets the icon texture.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public Texture
		GetIconTexture()
		{
			return this.setting.GetIconTexture();
		}
		/// <summary>
		/// Gets the icon sprite.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		public virtual Sprite
		GetIconSprite()
		{
			return this.setting.GetIconSprite();
		}
		/// <summary>
		/// Gets the custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public virtual string
		GetCustomContent(string contentKey)
		{
			return this.setting.GetCustomContent(contentKey);
		}
		#endregion
		
		#region IIndexData
		/// <summary>
		/// Gets the ID.
		/// </summary>
		/// <value>
		/// The ID.
		/// </value>
		public int
		ID
		{
			get
			{
				return this.setting.ID;
			}
		}
		#endregion

		#region ITypeContent
		/// <summary>
		/// Gets the type data.
		/// </summary>
		/// <value>
		/// The type data.
		/// </value>
		public IContent
		GetTypeContent()
		{
			return this.setting.GetTypeContent();
		}
		#endregion
		
		#region status bonus
		/// <summary>
		/// Gets the status bonus.
		/// </summary>
		/// <returns>The status bonus.</returns>
		public virtual StatusPreviewInformation
		GetStatusBonus()
		{
			StatusPreviewInformation	preview	=	new StatusPreviewInformation(null);

			GetStatusBonus(ref preview);
			
			return preview;
		}
		/// <summary>
		/// Gets the status bonus.
		/// </summary>
		/// <param name="info">Info.</param>
		public virtual void
		GetStatusBonus(ref StatusPreviewInformation info)
		{
			// The random bonus is added before the setting's fixed bonus into the same preview.
			if(this.statusBonus != null)
			{
				this.statusBonus.GetBonus(info);
			}
			
			this.setting.GetStatusBonus(ref info);
		}
		/// <summary>
		/// Adds the random status bonus.
		/// </summary>
		/// <param name="settings">Settings.</param>
		public virtual void
		AddRandomStatusBonus(RandomStatusBonusSettings settings)
		{
			if(settings.Has)
			{
				// Repeated calls add to the existing random bonus instead of replacing it.
				if(this.statusBonus == null)
				{
					this.statusBonus	=	new StatusBonusInstance();
				}
			
				settings.GetBonus(this.statusBonus);
				
				if(!this.statusBonus.HasAny())
				{
					this.statusBonus	=	null;
				}
			}
		}
		/// <summary>
		/// Removes all status bonuses.
		/// </summary>
		public virtual void
		RemoveAllStatusBonuses()
		{
			if(this.statusBonus != null)
			{
				this.statusBonus	=	null;
			}
		}
		#endregion
		
		#region combat text
		/// <summary>
		/// Shows the added text.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="showFlyingText">If set to <c>true</c> show flying text.</param>
		/// <param name="showConsole">If set to <c>true</c> show console.</param>
		/// <param name="isRecast">If set to <c>true</c> is recast.</param>
		public void
		ShowAddText(Combatant combatant, bool showFlyingText, bool showConsole,
			bool isRecast)
		{
			if(!this.setting.hidden)
			{
				if(showFlyingText && !combatant.Setting.blockNotificationsStatusEffect)
				{
					int		group	=	combatant.GetGroup();
					
					AlliedStateSettings<StatusEffectFlyingTextSettings>[]	flyingText	=	
						ORK.BattleTexts.statusEffectFlyingText;
					if(this.setting.ownFlyingText)
					{
						flyingText	=	this.setting.flyingText;
					}
					else if(this.setting.TypeData != null && this.setting.TypeData.ownFlyingText)
					{
						flyingText	=	this.setting.TypeData.flyingText;
					}
					
					if(flyingText != null)
					{
						for(int i = 0; i < flyingText.Length; ++i)
						{
							// The first flying text entry that matches the combatant is shown. The
							// lookup order is the effect's own texts, then its type's texts, then
							// the global texts.
							if(flyingText[i].CheckCombatant(group))
							{
								flyingText[i].settings.ShowAdd(GetName(), combatant, this, isRecast);
								
								break;
							}
						}
					}
				}
				
				if(showConsole && ORK.ConsoleSettings.displayStatus)
				{
					// The console text is chosen the same way: the effect's own text, then the
					// type's text, then the global default.
					if(this.setting.ownConsoleApply)
					{
						this.setting.consoleApply.Print(combatant, this);
					}
					else if(this.setting.TypeData != null && this.setting.TypeData.ownConsoleApply)
					{
						this.setting.TypeData.consoleApply.Print(combatant, this);

					}
					else
					{
						ORK.ConsoleSettings.statusApplyEffect.Print(combatant, this);
					}
				}
			}
		}
		/// <summary>
		/// Shows the remove text.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="showFlyingText">If set to <c>true</c> show flying text.</param>
		/// <param name="showConsole">If set to <c>true</c> show console.</param>
		public void
		ShowRemoveText(Combatant combatant, bool showFlyingText, bool showConsole)
		{
			if(!this.setting.hidden)
			{
				if(showFlyingText && !combatant.Setting.blockNotificationsStatusEffect)
				{
					int		group	=	combatant.GetGroup();
					
					AlliedStateSettings<StatusEffectFlyingTextSettings>[]	flyingText	=
						ORK.BattleTexts.statusEffectFlyingText;
					if(this.setting.ownFlyingText)
					{
						flyingText	=	this.setting.flyingText;
					}
					else if(this.setting.TypeData != null && this.setting.TypeData.ownFlyingText)
					{
						flyingText	=	this.setting.TypeData.flyingText;
					}
					
					if(flyingText != null)
					{
						for(int i = 0; i < flyingText.Length; ++i)
						{
							if(flyingText[i].CheckCombatant(group))
							{
								flyingText[i].settings.ShowRemove(GetName(), combatant, this);
								
								break;
							}
						}
					}
				}
				
				if(showConsole && ORK.ConsoleSettings.displayStatus)
				{
					if(this.setting.ownConsoleRemove)
					{
						this.setting.consoleRemove.Print(combatant, this);
					}
					else if(this.setting.TypeData != null && this.setting.TypeData.ownConsoleRemove)
					{
						this.setting.TypeData.consoleRemove.Print(combatant, this);
					}
					else
					{
						ORK.ConsoleSettings.statusRemoveEffect.Print(combatant, this);
					}
				}
			}
		}
		/// <summary>
		/// Shows the miss text.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="showFlyingText">If set to <c>true</c> show flying text.</param>
		/// <param name="showConsole">If set to <c>true</c> show console.</param>
		public void
		ShowMissText(Combatant combatant, bool showFlyingText, bool showConsole)
		{
			if(!this.setting.hidden)
			{
				if(showFlyingText && !combatant.Setting.blockNotificationsStatusEffect)
				{
					int		group	=	combatant.GetGroup();
					
					AlliedStateSettings<StatusEffectFlyingTextSettings>[]	flyingText	=
						ORK.BattleTexts.statusEffectFlyingText;
					if(this.setting.ownFlyingText)
					{
						flyingText	=	this.setting.flyingText;
					}
					else if(this.setting.TypeData != null && this.setting.TypeData.ownFlyingText)
					{
						flyingText	=	this.setting.TypeData.flyingText;
					}
					
					if(flyingText != null)
					{
						for(int i = 0; i < flyingText.Length; ++i)
						{
							if(flyingText[i].CheckCombatant(group))
							{
								flyingText[i].settings.ShowMiss(GetName(), combatant, this);
								
								break;
							}
						}
					}
				}
				
				if(showConsole && ORK.ConsoleSettings.displayStatus)
				{
					if(this.setting.ownConsoleMiss)
					{
						this.setting.consoleMiss.Print(combatant, this);
					}
					else if(this.setting.TypeData != null && this.setting.TypeData.ownConsoleMiss)
					{
						this.setting.TypeData.consoleMiss.Print(combatant, this);
					}
					else
					{
						ORK.ConsoleSettings.statusMissEffect.Print(combatant, this);
					}
				}
			}
		}
		/// <summary>
		/// Shows the immune text.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		/// <param name="showFlyingText">If set to <c>true</c> show flying text.</param>
		/// <param name="showConsole">If set to <c>true</c> show console.</param>
		public void
		ShowImmuneText(Combatant combatant, bool showFlyingText, bool showConsole)
		{
			if(!this.setting.hidden)
			{
				if(showFlyingText && !combatant.Setting.blockNotificationsStatusEffect)
				{
					int		group	=	combatant.GetGroup();
					
					AlliedStateSettings<StatusEffectFlyingTextSettings>[]	flyingText	=
						ORK.BattleTexts.statusEffectFlyingText;
					if(this.setting.ownFlyingText)
					{
						flyingText	=	this.setting.flyingText;
					}
					else if(this.setting.TypeData != null && this.setting.TypeData.ownFlyingText)
					{
						flyingText	=	this.setting.TypeData.flyingText;
					}
					
					if(flyingText != null)
					{
						for(int i = 0; i < flyingText.Length; ++i)
						{
							if(flyingText[i].CheckCombatant(group))
							{
								flyingText[i].settings.ShowImmune(GetName(), combatant, this);
								
								break;
							}
						}
					}
				}
				
				if(showConsole && ORK.ConsoleSettings.displayStatus)
				{
					if(this.setting.ownConsoleImmune)
					{
						this.setting.consoleImmune.Print(combatant, this);
					}
					else if(this.setting.TypeData != null && this.setting.TypeData.ownConsoleImmune)
					{
						this.setting.TypeData.consoleImmune.Print(combatant, this);
					}
					else
					{
						ORK.ConsoleSettings.statusImmuneEffect.Print(combatant, this);
					}
				}
			}
		}
		#endregion
		
		#region ICustomSettings
		/// <summary>
		/// Uses the custom settings.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="info">Info.</param>
		/// <param name="variables">Variables.</param>
		/// <param name="selectedData">Selected data.</param>
		public virtual void
		UseCustomSettings(string key, object user, object target, string info,
			VariableHandler variables, SelectedDataHandler selectedData)
		{
			CustomSettings.Use(this, key, user, target, info, variables, selectedData,
				this.customSettings);
		}
		/// <summary>
		/// Gets the custom settings instance.
		/// </summary>
		/// <returns>The custom settings instance.</returns>
		/// <param name="key">Key.</param>
		public virtual ICustomSettingsInstance
		GetCustomSettingsInstance(string key)
		{
			return CustomSettings.GetInstance(key, this.customSettings);
		}
		#endregion

		#region ISaveData
		/// <summary>
		/// Saves the game.
		/// </summary>
		/// <returns>The data object.</returns>
		public DataObject
		SaveGame()
		{
			DataObject data		=	new DataObject();
			
			// realGUID identifies the setting, and LoadGame resolves the setting from it. guid
			// identifies this instance.
			data.Set("realGUID", this.setting.GUID);
			data.Set("guid", this.guid);
			
			data.Set("isAutoEffect", this.isAutoEffect);
			data.Set("displayOnly", this.displayOnly);
			
			data.Set("endAfter", this.endAfter);
			data.Set("endAfterMax", this.endAfterMax);
			
			data.Set("timestamp", this.timestamp);
			
			data.Set("stackCount", this.stackCount);
			
			// appliedActions is not saved, so it restarts at zero after loading.
			data.Set("appliedTurns", this.appliedTurns);
			data.Set("appliedBattleTurns", this.appliedBattleTurns);
			data.Set("appliedTime", this.appliedTime);
			data.Set("appliedPhases", this.appliedPhases);
			data.Set("appliedCustom", this.appliedCustom);
			
			if(this.statusBonus != null)
			{
				data.Set("statusBonus", this.statusBonus.SaveGame());
			}
			
			// A display-only effect has an empty statusChange array, so nothing is written under
			// "statusChange" for it.
			if(this.statusChange.Length > 0)
			{
				DataObject[]	statusChangeData	=	new DataObject[this.statusChange.Length];
				
				for(int i = 0; i < this.statusChange.Length; ++i)
				{
					statusChangeData[i]	=	this.statusChange[i].SaveGame();
				}
				
				data.Set("statusChange", statusChangeData);
			}
			
			Setting.customSettings.SaveGame(data, this.customSettings);
			
			return data;
		}
		/// <summary>
		/// Loads the game.
		/// </summary>
		/// <param name="data">The data object.</param>
		public void
		LoadGame(DataObject data)
		{
			if(data != null)
			{
				string	realGUID	=	"";
				data.Get("realGUID", ref realGUID);
				
				// If the GUID is unknown, the setting is null and nothing else is loaded.
				this.setting		=	ORK.StatusEffects.Get(realGUID);
				
				if(this.setting != null)
				{
					data.Get("guid", ref this.guid);
					
					data.Get("isAutoEffect", ref this.isAutoEffect);
					data.Get("displayOnly", ref this.displayOnly);
					
					// initialize here because of display only
					Initialize();
	
					data.Get("endAfter", ref this.endAfter);
					data.Get("endAfterMax", ref this.endAfterMax);
					
					data.Get("timestamp", ref this.timestamp);
					
					data.Get("stackCount", ref this.stackCount);
					
					data.Get("appliedTurns", ref this.appliedTurns);
					data.Get("appliedBattleTurns", ref this.appliedBattleTurns);
					data.Get("appliedTime", ref this.appliedTime);
					data.Get("appliedPhases", ref this.appliedPhases);
					data.Get("appliedCustom", ref this.appliedCustom);
					
					DataObject	statusBonusData	=	data.GetFile("statusBonus");
					if(statusBonusData != null)
					{
						this.statusBonus	=	new StatusBonusInstance();
						this.statusBonus.LoadGame(statusBonusData);
					}
					
					// Status change data is read from the "statusValueChange" key first and from
					// "statusChange" only if that key is absent. SaveGame writes only
					// "statusChange".
					DataObject[]	statusChangeData	=	data.GetFileArray("statusValueChange");
					if(statusChangeData != null)
					{
						for(int i = 0; i < statusChangeData.Length; ++i)
						{
							// Saved entries beyond the current setting's status change count are
							// skipped, so a setting with fewer status changes than the save still
							// loads. Missing entries keep their fresh instance state.
							if(i < this.statusChange.Length)
							{
								this.statusChange[i].LoadGame(statusChangeData[i]);
							}
						}
					}
					else
					{
						statusChangeData	=	data.GetFileArray("statusChange");
						
						if(statusChangeData != null)
						{
							for(int i = 0; i < statusChangeData.Length; ++i)
							{
								if(i < this.statusChange.Length)
								{
									this.statusChange[i].LoadGame(statusChangeData[i]);
								}
							}
						}
					}
					
					// Prefabs respawn only if a target is already set. The owner constructor sets
					// it, and the setting constructor does not.
					if(this.target != null)
					{
						AddPrefabs(this.target);
					}

					// Custom settings are loaded last and replace the instances that Initialize
					// created.
					this.customSettings		=	this.Setting.customSettings.LoadGame(this, data);
				}
			}
		}
		#endregion
	}
}
