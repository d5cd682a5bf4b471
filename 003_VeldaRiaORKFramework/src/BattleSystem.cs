/*
 * Holds one battle system's configuration: its name, its battle system type and that type's
 * settings object, control blocking, start and end schematics, battle options, AI and move AI
 * settings, leave arena, grid and bonus settings. The `type` string names a BaseBattleSystem
 * class, and EditorAutoSetup("settings") keeps the `settings` object in step with it by building a
 * new instance through reflection and loading the old instance's data into it. The battle option
 * flags are read through virtual properties, which subclasses can override without changing the
 * stored values. SetStatusValueType prunes the bonus lists when a status value stops being
 * Consumable, and SetDecisionTime writes an AI decision time onto a combatant.
 */
using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	public class BattleSystem : BaseIndexData
	{
		[EditorHelp("Name", "The name of the battle system.", "")]
		[EditorFoldout("Base Settings", "Set the name and base settings of the battle system.", "")]
		[EditorWidth(true)]
		public string						name						= "";

		[EditorHelp("Battle System Type", "Select the battle system that will be used:", "")]
		[EditorInfo(settingBaseType = typeof(BaseBattleSystem), settingAutoSetup = "settings")]
		[EditorSeparator]
		public string						type						= typeof(TurnBasedBattleSystem).ToString();

		[EditorHelp("Battle Menu", "Select the battle menu that will be used by this battle system.\nClasses and combatants can override the battle menu.", "")]
		[EditorIndent]
		[EditorCondition("ownBattleMenu", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public AssetSelection<BattleMenuAsset>	battleMenu;

		[EditorHelp("Own Battle Menu", "Override the default battle menu defined in the battle settings.")]
		[EditorSeparator]
		public bool							ownBattleMenu				= false;

		[EditorEndFoldout(2)]
		[EditorCondition("ownGainsCollection", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public BattleGainsCollection		gainsCollection;

		[EditorHelp("Own Gains Collection", "Override the default battle gains collection defined in the battle end settings.")]
		[EditorFoldout("Battle Gains Collection", "Optionally override the default battle gains collected defined in the battle end settings.\n"
		+ "Select if battle gains (loot, experience) are collected immediately after an enemy has been defeated or at the end of the battle.\n"
		+ "When collecting immediately, items and currency can also be dropped into the game world.", "")]
		public bool							ownGainsCollection			= false;

		[EditorHelp("Block Player Control", "Select when the player control will be blocked:\n"
		+ "- None: The control won't be blocked.\n"
		+ "- Battle: During the whole battle (i.e. from before the start schematic till after the end schematic).\n"
		+ "- All Actions: While performing an action (all combatants).\n"
		+ "- Player Actions: While performing an action of the player combatant.", "")]
		[EditorFoldout("Control Block Settings", "Define if and when the player and camera control will be blocked during battle.", "")]
		[EditorTitleLabel("Player Control Block")]
		public BattleControlBlock			playerControl				= BattleControlBlock.None;

		[EditorHelp("Allow In Turn", "Select if the player control will be available during the player controlled combatant's turn:\n"
		+ "- None: Blocked during the turn.\n"
		+ "- Always: Allowed during the turn.\n"
		+ "- While Choosing: Allowed while choosing.\n"
		+ "- While In Action: Allowed while in action.", "")]
		[EditorCondition("playerControl", BattleControlBlock.Battle)]
		[EditorEndCondition]
		[EditorDefaultValue(AllowTurnControl.None)]
		public AllowTurnControl				playerControlAllowTurn		= AllowTurnControl.None;

		[EditorHelp("Block in Battle Menu", "Block the player control while displaying a battle menu.", "")]
		public bool							playerBattleMenu			= false;

		[EditorHelp("Transfer Player Control", "Transfer the player control to non-AI controlled player group members during their turn.", "")]
		public bool							transferPlayerControl		= false;

		[EditorHelp("Block Camera Control", "Select when the camera control will be blocked:\n"
		+ "- None: The control won't be blocked.\n"
		+ "- Battle: During the whole battle (i.e. from before the start schematic till after the end schematic).\n"
		+ "- All Actions: While performing an action (all combatants).\n"
		+ "- Player Actions: While performing an action of the player combatant.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Camera Control Block")]
		public BattleControlBlock			cameraControl				= BattleControlBlock.None;

		[EditorHelp("Allow In Turn", "Select if the camera control will be available during the player controlled combatant's turn:\n"
		+ "- None: Blocked during the turn.\n"
		+ "- Always: Allowed during the turn.\n"
		+ "- While Choosing: Allowed while choosing.\n"
		+ "- While In Action: Allowed while in action.", "")]
		[EditorCondition("cameraControl", BattleControlBlock.Battle)]
		[EditorEndCondition]
		[EditorDefaultValue(AllowTurnControl.None)]
		public AllowTurnControl				cameraControlAllowTurn		= AllowTurnControl.None;

		[EditorHelp("Block in Battle Menu", "Block the camera control while displaying a battle menu.", "")]
		[EditorEndFoldout]
		public bool							cameraBattleMenu			= false;
		
		[EditorHelp("Start Schematic", "Select the schematic asset used to start battles.\nIf none is selected, the battle will start right away and place all combatants at their battle spots.\nThis setting can be overridden by the battle setup in scenes.", "")]
		[EditorFoldout("Battle Start/End Schematics", "Define the default battle start and battle end schematics.\nThe default schematics can be overridden in 'Battle' components.")]
		public AssetSource<MakinomSchematicAsset>		startSchematicAsset		= new AssetSource<MakinomSchematicAsset>();

		[EditorHelp("Victory Schematic", "Select the schematic asset used to end battles when the player group won.\nIf none is selected, the battle will end right away and collect all battle gains (without displaying them).\nThis setting can be overridden by the battle setup in scenes.", "")]
		public AssetSource<MakinomSchematicAsset>		victorySchematicAsset	= new AssetSource<MakinomSchematicAsset>();

		[EditorHelp("Escape Schematic", "Select the schematic asset used to end battles when the player group escaped.\nIf none is selected, the battle will end right away and collect all battle gains (without displaying them).\nThis setting can be overridden by the battle setup in scenes.", "")]
		public AssetSource<MakinomSchematicAsset>		escapeSchematicAsset	= new AssetSource<MakinomSchematicAsset>();

		[EditorHelp("Defeat Schematic", "Select the schematic asset used to end battles when the player group has been defeated.\nIf none is selected, the battle will end right away and collect all battle gains (without displaying them), no game over will be called.\nThis setting can be overridden by the battle setup in scenes.", "")]
		public AssetSource<MakinomSchematicAsset>		defeatSchematicAsset	= new AssetSource<MakinomSchematicAsset>();
		
		[EditorHelp("Leave Arena Schematic", "Select the schematic asset used to end battles when the player has left the battle arena.\nIf none is selected, the battle will end right away and collect all battle gains (without displaying them).\nThis setting can be overridden by the battle setup in scenes.", "")]
		[EditorEndFoldout]
		public AssetSource<MakinomSchematicAsset>		leaveArenaSchematicAsset	= new AssetSource<MakinomSchematicAsset>();

		[EditorFoldout("System Action Schematics", "Optionally start schematics when actions are handled by the battle system.\n"
		+ "The action's user is available as 'Machine Object', the action's targets as 'Starting Object' of the schematic.\n"
		+ "The action itself is the action of the schematic (like when a schematic animates an action).\n"
		+ "If it's an ability/item action, the ability/item will be available as local selected data via the data key 'action'.\n"
		+ "The schematic will share local variables and local selected data with the action (i.e. using the same as the schematics animating the action).")]
		[EditorEndFoldout(2)]
		public BattleSystemActionSchematicsSettings		systemActionSchematics	= new BattleSystemActionSchematicsSettings();


		/// <summary>
		/// The per-type settings object, whose class must match the `type` string. It is replaced
		/// by EditorAutoSetup, and by the three-argument constructor through that method, whenever
		/// the two disagree, so assign `type` and then call EditorAutoSetup rather than replacing
		/// this object on its own.
		/// </summary>
		public BaseBattleSystem				settings					= new TurnBasedBattleSystem();


		[EditorHelp("Can Counter", "Combatants can counter attack.\nIf disabled, combatants can't counter attack.", "")]
		[EditorFoldout("Battle System Settings", "Define general battle system related settings.", "", "Battle Options", "Define basic battle options, e.g. if countering is allowed.", "")]
		public bool							canCounter					= true;

		[EditorHelp("Defeat on Player Death", "The player is defeated if the player combatant is dead.\nIf disabled, the whole player battle group has to be dead.", "")]
		public bool							defeatPlayerDead			= false;

		[EditorHelp("Death Immediately", "A combatant's death action will be performed immediately when dying.\nIf disabled, the death action will be performed after the current action ends.", "")]
		public bool							deathImmediately			= false;

		[EditorHelp("End Immediately", "The battle will end immediately, stopping the actions that are still performing.\nIf disabled, the battle will wait for all active actions to end.", "")]
		public bool							endImmediately				= false;
		
		[EditorHelp("Defend First", "The defend command will perform before other actions.\nDoesn't take already performing actions into account.", "")]
		public bool							defendFirst					= false;

		[EditorHelp("Escape First", "The escape command will perform before other actions.\nDoesn't take already performing actions into account.", "")]
		public bool							escapeFirst					= false;

		[EditorHelp("Change Member First", "The change member command will perform before other actions.\nDoesn't take already performing actions into account.", "")]
		[EditorEndFoldout]
		public bool							changeMemberFirst			= false;

		
		
		[EditorFoldout("AI Settings", "Define AI related settings for this battle system.", "", "AI Decision Time Settings", "The time in seconds an AI controlled combatant needs to decide an action.\nA random value between the defined minimum and maximum decision times will be used.", "")]
		[EditorEndFoldout]
		public AIDecisionTime	aiDecisionTime		= new AIDecisionTime();

		
		[EditorHelp("Allow Move AI", "Combatants will use their move AI while fighting.\nIf disabled, move AI's won't work while a battle is running.", "")]
		[EditorFoldout("Move AI Settings", "Set if combatants can use their move AI while in a battle ofthis system type.", "")]
		public bool					allowMoveAI			= false;

		[EditorHelp("Block In Battle", "The move AI of combatants that are participating in battle will be blocked.\nIf disabled, the move AI of all combatants can be used.", "")]
		[EditorCondition("allowMoveAI", true)]
		public bool					blockInBattleMoveAI	= false;

		[EditorHelp("Allow In Turn", "The move AI can be used by combatants performing their turn.", "")]
		[EditorCondition("blockInBattleMoveAI", true)]
		[EditorEndCondition]
		public bool					allowInTurnMoveAI	= false;

		[EditorHelp("Use Move AI Range", "The move AI range is used to determine if a combatant can use the move AI.\nIf disabled, the distance to the player doesn't prevent using the move AI.", "")]
		[EditorFoldout("Move AI Range", "The distance (in world units) a combatant can have to the player to use the move AI.\n"
		+ "This will be used while not in battle - each battle system type can define it's own move AI settings.", "")]
		public bool					useMoveAIRange		= true;

		[EditorCondition("useMoveAIRange", true)]
		[EditorEndCondition(2)]
		[EditorEndFoldout(3)]
		public RangeValue			moveAIRange			= new RangeValue(50);

		
		[EditorHelp("Use Leave Arena (Player)", "Ends the battle if the player leaves the battle arena.", "")]
		[EditorFoldout("Leave Arena Settings", "The battle can optionally end if the player leaves the battle arena.\n"
		+ "If used, the player has to move outside a defined range of the battle arena (i.e. the game object with the 'Battle' component attached) to trigger the 'Leave Arena' battle end.\n"
		+ "Leaving the area will count as escaping in statistics.\n"
		+ "Not used in 'Real Time Battle Area' battles.", "")]
		[EditorTitleLabel("Player")]
		public bool					useLeaveArena		= false;

		[EditorCondition("useLeaveArena", true)]
		[EditorEndCondition]
		public RangeValue			leaveArenaRange		= new RangeValue(20);

		[EditorHelp("Use Leave Arena (Non-Player)", "Non-player group combatants will leave the battle (same as escaping) when leaving the battle arena.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Non-Player Groups")]
		public bool					useLeaveArenaNonPlayer			= false;

		[EditorHelp("Destroy Combatant", "Destroy the combatant's prefab when leaving the arena.", "")]
		[EditorCondition("useLeaveArenaNonPlayer", true)]
		public bool					leaveArenaDestroyNonPlayer		= false;
		
		[EditorHelp("Distance To Player", "Uses the distance to the player instead of distance to the battle arena.", "")]
		public bool					leaveArenaDistanceToPlayer		= false;

		[EditorEndCondition]
		[EditorEndFoldout]
		public RangeValue			leaveArenaRangeNonPlayer		= new RangeValue(20);

		
		[EditorHelp("Player Auto Grid Move", "Select if player controlled combatants can will be forced into the grid move command selection:\n"
		+ "- None: No forced selection.\n"
		+ "- First Action: First action of a turn.\n"
		+ "- Always: Whenever the combatant's action selection comes up.", "")]
		[EditorFoldout("Grid Settings", "Settings for grid battles when using this battle system.", "")]
		public AutoGridMoveType		playerAutoGridMove		= AutoGridMoveType.None;

		[EditorHelp("Can Cancel", "The auto grid move can be canceled.", "")]
		[EditorIndent]
		[EditorCondition("playerAutoGridMove", AutoGridMoveType.None)]
		[EditorElseCondition]
		[EditorEndCondition]
		public bool					canCancelAutoGridMove	= true;

		[EditorHelp("Turn End Orientation", "Combatants can select their orientation on the grid at the end of their turn (i.e. after performing their actions).", "")]
		[EditorEndFoldout]
		public bool					gridTurnEndOrientation	= false;
		
		
		[EditorFoldout("Bonus Settings", "'Consumable' type status values can be changed every turn or at start and end of the battle.\n"
		+ "Additionally dead combatants can be revived at the end of the battle.", "")]
		[EditorEndFoldout]
		public BattleBonuses		bonuses				= new BattleBonuses();
		
		
		
		
		
		/// <summary>
		/// Keeps every field default, so `type` and `settings` both start as the turn based system
		/// and already match.
		/// </summary>
		public BattleSystem()
		{
			
		}

		
		
		
		
		/// <summary>
		/// Stores the name both in the base data and in the local name field, which is the value
		/// EditorName reads.
		/// </summary>
		public BattleSystem(string name) : base(name)
		{
			this.name		= name;
		}
		
		
		
		
		
		/// <summary>
		/// The type argument must not be null, because its ToString() is called. With blockControls
		/// true, player and camera control are blocked for the whole battle and while a battle menu
		/// is shown; with false, they keep their defaults of no blocking.
		/// </summary>
		public BattleSystem(string name, Type type, bool blockControls) : base(name)
		{
			this.name		= name;
			this.type		= type.ToString();
			
			if(blockControls == true)
			{
				this.playerControl		= BattleControlBlock.Battle;
				this.playerBattleMenu	= true;
				
				this.cameraControl		= BattleControlBlock.Battle;
				this.cameraBattleMenu	= true;
			}
			
			// This has to run after `type` is assigned. Without it, `settings` would stay the
			// default turn based instance while `type` names another class.
			this.EditorAutoSetup("settings");
		}
		
		
		
		
		/// <summary>
		/// The editor's display name reads and writes this class's name field directly.
		/// </summary>
		public override string EditorName
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name	= value;
			}
		}

		
		
		
		
		/// <summary>
		/// Only the "settings" field name is handled; any other name returns without effect. When
		/// `settings` already matches `type`, nothing changes. Otherwise the current data is
		/// captured, an instance of `type` is created as a BaseBattleSystem, and the captured data
		/// is loaded into it. For example, if `type` names a subclass while `settings` is still the
		/// turn based instance, the subclass is created and receives the turn based instance's
		/// data.
		/// </summary>
		public override void EditorAutoSetup (string fieldName)
		{
			if("settings" == fieldName)
			{
				if(this.settings.IsType(this.type) == false)
				{
					// The old object's data is read before `settings` is overwritten, so both
					// branches below can pass it to the replacement.
					DataObject	store	= this.settings.GetData();

					object		obj		= ReflectionTypeHandler.Instance.CreateInstance(this.type, typeof(BaseBattleSystem));
					// This check is false both when creation returns null and when it returns an
					// object that isn't a BaseBattleSystem.
					if(obj is BaseBattleSystem)
					{
						this.settings	= (BaseBattleSystem)obj;
						this.settings.SetData(store);
					}
					else
					{
						// If `type` can't be turned into a BaseBattleSystem, the code falls back
						// to the turn based system, which still receives the captured data.
						this.settings	= new TurnBasedBattleSystem();
						this.settings.SetData(store);
						
						// Rewrites `type` to the fallback's name, so the string and the object
						// name the same class again.
						this.type		= this.settings.GetType().ToString();
					}
				}
			}
		}
		
		
		
		
		
		/// <summary>
		/// Any change to a type other than Consumable removes the status value from all four bonus
		/// lists. A change to Consumable leaves the lists as they are.
		/// </summary>
		public virtual void SetStatusValueType(StatusValueSetting statusValue, StatusValueType type)
		{
			if(StatusValueType.Consumable != type)
			{
				// battle status settings
				this.SetBonusType(statusValue, type, ref this.bonuses.startSetter);
				this.SetBonusType(statusValue, type, ref this.bonuses.turnSetter);
				this.SetBonusType(statusValue, type, ref this.bonuses.endSetter);
				this.SetBonusType(statusValue, type, ref this.bonuses.reviveSetter);
			}
		}
				
		
		
		
		
		/// <summary>
		/// Removes every entry in the array whose status is the given status value. The array is
		/// passed by ref, so whatever array RemoveAt leaves in the reference becomes the bonuses
		/// field itself. The `type` parameter isn't read here.
		/// </summary>
		protected virtual void SetBonusType(StatusValueSetting statusValue, StatusValueType type, ref StatusValueChange[] bonus)
		{
			for(int i = 0; i < bonus.Length; i++)
			{
				if(bonus[i].status.Is(statusValue))
                {
					ArrayHelper.RemoveAt(ref bonus, i);
					// After a removal, the next element moves down to index i, and stepping back
					// makes sure it is checked too. For example, removing A from [A, A, B]: at i=0
					// the first A is removed, giving [A, B], and i goes back to 0. The second A is
					// then removed, giving [B], and B at i=0 is kept. Without the step back, the
					// second A would be skipped.
					i--;
				}
			}
		}
			
		
		
		
		
		/// <summary>
		/// Reports the stored canCounter flag. A subclass override can change the answer without
		/// touching the setting.
		/// </summary>
		public virtual bool CanCounter
		{
			get
			{
				return this.canCounter;
			}
		}
		
		
		
		
		
		public virtual bool DeathImmediately
		{
			get
			{
				return this.deathImmediately;
			}
		}

		
		
		
		
		public virtual bool EndImmediately
		{
			get
			{
				return this.endImmediately;
			}
		}

		
		
		
		
		/// <summary>
		/// Backed by the defeatPlayerDead field. The property name differs from the field name.
		/// </summary>
		public virtual bool DefeatOnPlayerDeath
		{
			get
			{
				return this.defeatPlayerDead;
			}
		}
		
		
		
		
		public virtual bool DefendFirst
		{
			get
			{
				return this.defendFirst;
			}
		}
		
		
		
		
		public virtual bool EscapeFirst
		{
			get
			{
				return this.escapeFirst;
			}
		}
		
		
		
		
		public virtual bool ChangeMemberFirst
		{
			get
			{
				return this.changeMemberFirst;
			}
		}
		
		
		
		
		
		/// <summary>
		/// A null combatant is ignored. The combatant's own AI decision time is used when its AI
		/// settings set ownAIDecisionTime; otherwise this battle system's aiDecisionTime is used.
		/// Either way, GetTime receives the combatant, and its result is stored in
		/// combatant.AI.DecisionTime.
		/// </summary>
		public virtual void SetDecisionTime(Combatant combatant)
		{
			if(combatant != null)
			{
				if(combatant.Setting.AI.ownAIDecisionTime == true)
				{
					combatant.AI.DecisionTime	= combatant.Setting.AI.aiDecisionTime.GetTime(combatant);
				}
				else
				{
					combatant.AI.DecisionTime	= this.aiDecisionTime.GetTime(combatant);
				}
			}
		}
	}
}
