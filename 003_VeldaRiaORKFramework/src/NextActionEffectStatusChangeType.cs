namespace VeldaRia.ORKFramework
{
	using System;
	using VeldaRia.Makinom;
	using VeldaRia.ORKFramework.AI;
	
	/// <summary>
	/// Next action status effect change.
	/// </summary>
	[EditorSettingInfo("Next Action", "Perform a battle action (e.g. attack or ability).")]
	public class NextActionEffectStatusChangeType : BaseConditionEffectStatusChangeType
	{
		#region SubClasses
		
		/// <summary>
		/// Next action target.
		/// </summary>
		public enum UsedTarget
		{
			/// <summary>
			/// Target calculated automatically.
			/// </summary>
			Auto,
			/// <summary>
			/// On the user.
			/// </summary>
			User,
			/// <summary>
			/// On the target.
			/// </summary>
			Target
		}
		
		/// <summary>
		/// Battle AI.
		/// </summary>
		public enum UseBattleAI
		{
			/// <summary>
			/// No battle AI is used.
			/// </summary>
			No,
			/// <summary>
			/// The combatant's battle AI is used.
			/// </summary>
			Combatant,
			/// <summary>
			/// A defined battle AI is used.
			/// </summary>
			Defined
		}
		
		#endregion
		
		#region Variables
		
		/// <summary>
		/// Next action change.
		/// </summary>
		[EditorHelp("Next Action Change", "Select how the end action will be added to the combatant's next action list:\n- Add: The action will be added at the end of the list (i.e. it will be used after the previously added actions where used).\n- Set: The combatant will remove all current actions on the list before adding the action (i.e. it will be used next, previously added actions will be gone).\n- First: The action will be added at the start of the list (i.e. it will be used next).", "")]
		[EditorFoldout("Next Action", "Define the next action that'll be used.\nThe action will be performed the next time the combatant is able to choose an action (i.e. when it's the combatant's turn).\nDepending on the current battle system type, it can take a while before the action is performed.")]
		public NextBattleActionChange actionChange = NextBattleActionChange.Add;
		
		/// <summary>
		/// If the action is added only if the combatant's next action list is empty.
		/// </summary>
		[EditorHelp("Only If No Action", "Only sets the next action if the combatant currently doesn't have a next action set.")]
		public bool onlyIfNoAction = false;
		
		/// <summary>
		/// If the battle camera is blocked.
		/// </summary>
		[EditorHelp("Block Battle Camera", "Block battle camera changes for this action.\nThe battle camera settings can be found in 'Battle System > Battle Settings'.", "")]
		public bool blockBattleCamera = false;
		
		/// <summary>
		/// The used target.
		/// </summary>
		[EditorHelp("Used Target", "Select which target will be used for the action:\n- Auto: Target is selected automatically (based on the action's target settings, combatant's AI settings, etc.).\n- User: On the user of the effect (switched user/target: on target).\n- Target: On the target of the effect (switched user/target: on user).")]
		public UsedTarget usedTarget = UsedTarget.Auto;
		
		/// <summary>
		/// If a battle AI is used.
		/// </summary>
		[EditorHelp("Use Battle AI", "Select if a battle AI is used to find the action:\n- No: Use a defined action.\n- Combatant: Use the combatant's battle AI.\n- Defined: Use a defined battle AI.")]
		[EditorSeparator]
		public UseBattleAI useBattleAI = UseBattleAI.No;
		
		/// <summary>
		/// The battle AI asset.
		/// </summary>
		[EditorHelp("Battle AI", "Select the battle AI that will be used.", "")]
		[EditorCondition("useBattleAI", UseBattleAI.Defined)]
		[EditorEndCondition]
		public AssetSelection<BattleAIAsset> battleAI = new AssetSelection<BattleAIAsset>();
		
		/// <summary>
		/// Action selection.
		/// </summary>
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorCondition("useBattleAI", UseBattleAI.No)]
		[EditorEndCondition]
		public ActionSelection action = new ActionSelection();
		
		#endregion
		
		#region Functions
		
		/// <summary>
		/// Get the name of the change type.
		/// </summary>
		/// <returns>Name of the change type.</returns>
		public override string ToString()
		{
			return this.action.ToString();
		}
		
		/// <summary>
		/// Create an instance of the change type.
		/// </summary>
		/// <returns>The instance of the change.</returns>
		/// <param name="effect">Status effect.</param>
		/// <param name="settings">Effect status change settings.</param>
		public override Instance CreateInstance(StatusEffect effect, EffectStatusChange settings)
		{
			return new NextActionInstance(effect, settings, this);
		}
		
		#endregion
		
		#region Classes
		
		/// <summary>
		/// Instance.
		/// </summary>
		public class NextActionInstance : Instance<NextActionEffectStatusChangeType>
		{
			#region Constructors
			
			/// <summary>
			/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.NextActionEffectStatusChangeType.NextActionInstance"/> class.
			/// </summary>
			/// <param name="effect">Status effect.</param>
			/// <param name="settings">Effect status change settings.</param>
			/// <param name="typeSettings">Type settings.</param>
			public NextActionInstance(StatusEffect effect, EffectStatusChange settings, NextActionEffectStatusChangeType typeSettings) : base(effect, settings, typeSettings)
			{
			}

			#endregion
			
			#region Functions
			
			/// <summary>
			/// Use the change.
			/// </summary>
			public override void UseChange()
			{
				var target = this.settings.switchUserTarget ? this.effect.User : this.effect.Target;
				// With "Only If No Action" set, nothing is queued while the combatant already has
				// next actions waiting.
				if (!this.typeSettings.onlyIfNoAction || target.Actions.NextActionCount == 0)
				{
					BaseAction action = null;
					if (this.typeSettings.useBattleAI == UseBattleAI.No)
					{
						// A defined action is taken from the action selection for the affected
						// combatant, passing the camera block setting along.
						action = this.typeSettings.action.GetAction(target, false, true, true, this.typeSettings.blockBattleCamera);
					}
					else if (UseBattleAI.Combatant == this.typeSettings.useBattleAI)
					{
						// The combatant's own battle AI decides the action from the friends and
						// enemies within battle range of the affected combatant.
						var friends = new System.Collections.Generic.List<Combatant>();
						var enemies = new System.Collections.Generic.List<Combatant>();
						ORK.Game.Combatants.Get(ref friends, ref enemies, target, true, Battle.BattleRange);
								
						action = target.AI.GetBattleAIOutcome(friends, enemies, false, true);
					}
					else if (UseBattleAI.Defined == this.typeSettings.useBattleAI)
					{
						// With a defined battle AI but no asset selected, no action is produced
						// and the change does nothing.
						if (this.typeSettings.battleAI.StoredAsset != null)
						{
							var friends = new System.Collections.Generic.List<Combatant>();
							var enemies = new System.Collections.Generic.List<Combatant>();
							ORK.Game.Combatants.Get(ref friends, ref enemies, target, true, Battle.BattleRange);
							action = this.typeSettings.battleAI.StoredAsset.Settings.GetAction(new BattleAICall(false, target, friends, enemies, false, true));
						}
					}
					// Every branch can leave the action null, in which case nothing is added to
					// the queue.
					if (action != null)
					{
						// The camera block is set again here because the AI branches do not
						// receive it when the action is created.
						action.blockBattleCamera = this.typeSettings.blockBattleCamera;
						// Auto keeps whatever target the action or AI chose; User and Target
						// override it, with switched user/target swapping the two combatants.
						if (UsedTarget.User == this.typeSettings.usedTarget)
						{
							action.SetTarget(this.settings.switchUserTarget ? this.effect.Target : this.effect.User);
						}
						else if (UsedTarget.Target == this.typeSettings.usedTarget)
						{
							action.SetTarget(this.settings.switchUserTarget ? this.effect.User : this.effect.Target);
						}
						// The action goes into the affected combatant's queue using Add, Set or
						// First, and runs only when that combatant next gets to choose an action.
						target.Actions.AddNextAction(action, this.typeSettings.actionChange);
					}
				}
			}
			
			#endregion
		}
		
		#endregion
	}
}
