/*
 * Decides when an enemy combatant starts a battle on its own against the player group, and sets
 * that battle up. Check passes when range or move detection succeeds, testing either the target
 * alone or each spawned member of the target's group, and a detected combatant must also pass
 * CheckRequirements. StartBattle reuses the nearest 'Battle' component within arenaRange, or
 * creates a new one, and then starts it.
 */
namespace VeldaRia.ORKFramework
{
	using System;
	using VeldaRia.Makinom;
	using VeldaRia.ORKFramework.Components;
	
	/// <summary>
	/// Auto start battle settings.
	/// </summary>
	[Serializable]
	public class AutoStartBattleSettings : BaseData
	{
		[EditorHelp("Only Leader", "" +
			"Only check the leader of the player group.\n" +
			"If disabled, checks spawned members of the player group " +
			"(only 1 has to be in range/detected and match the requirements).", ""
		)]
		public bool onlyLeader = true;
		[EditorHelp("Use Nearest Battle", "" +
			"Use the nearest 'Battle' component in the scene.\n" +
			"If disabled or none found, a new battle will be created.", ""
		)]		
		public bool useNearestArena = false;
		[EditorHelp("Nearest Range", "" +
			"The range in which to check for available 'Battle' components.\n" +
			"Range is in world units from the combatant.", ""
		), EditorIndent, EditorCondition("useNearestArena", true), EditorEndCondition]
		public float arenaRange = 20.0f;
		[EditorHelp("Set Rotation", "" +
			"Set the rotation of created 'Battle' components using " +
			"the initiating combatant's rotation (usually the player)."
		), EditorSeparator]
		public bool setRotation = false;
		[EditorHelp("Auto Start Battles", "" +
			"Automatically start battles when the player comes within a " +
			"defined range of this combatant.\n" +
			"Only used when the player and this combatant are enemies and " +
			"there is currently no battle running.", ""
		), EditorFoldout("Start on Range", "The battle starts when the player is within a defined range to the enemy.", "")]
		public bool useRange = false;
		/// <summary>
		/// Only read by Check when useRange is true, so it may stay unset otherwise.
		/// </summary>
		[EditorSeparator, EditorTitleLabel("Battle Start Range"), EditorEndFoldout,
		EditorCondition("useRange", true), EditorEndCondition, EditorAutoInit]
		public RangeValue range;
		[EditorHelp("Use Move Detection", "" +
			"Automatically start battles when the player is detected (sight, movement) " +
			"by this combatant.\n" +
			"Only used when the player and this combatant are enemies and " +
			"there is currently no battle running.", ""
		), EditorFoldout("Start on Move Detection", 
			"The battle starts when the player's move is detected by the enemy (sight, movement).\n" +
			"Checks range and angles and can additionally use a raycast to determine " +
			"if objects are between enemy and player.", ""
		)]
		public bool useMoveDetection = false;
		[EditorEndFoldout, EditorCondition("useMoveDetection", true), EditorEndCondition, EditorAutoInit]
		public BattleStartMoveDetection moveDetection;
		[EditorHelp("Check On", "" +
			"Select if conditions will be checked:\n" +
			"- None: No conditions will be used.\n" +
			"- User: The user will be checked (i.e. this combatant).\n" +
			"- Target: The target will be checked (i.e. the player).\n" +
			"The battle will only start if the check is valid.", ""
		), EditorFoldout("Start Requirements", 
			"The battle only starts when defined requirements are valid.", ""
		), EditorCondition("useRange", true), EditorCondition("useMoveDetection", true)]
		public RequirementTargetType checkConditionOn = RequirementTargetType.None;
		[EditorSeparator, EditorEndFoldout, 
		 EditorCondition("checkConditionOn", RequirementTargetType.None), EditorElseCondition, EditorEndCondition(2),
		 EditorAutoInit]
		public GeneralConditionSetting<GameObjectSelection> conditions;

		/// <summary>
		/// Initializes a new instance of the <see cref="AutoStartBattleSettings"/> class.
		/// </summary>
		public AutoStartBattleSettings()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AutoStartBattleSettings"/> class.
		/// </summary>
		/// <param name="useRange">If set to <c>true</c> use range.</param>
		public AutoStartBattleSettings(bool useRange)
		{
			this.useRange = useRange;
			if (this.useRange == true) {
				// Only the range is prepared here. With false, range is left as the field
				// initializer leaves it, and Check never reads it because useRange guards it.
				this.range = new VeldaRia.Makinom.RangeValue(2.0f);
			}
		}

		/// <summary>
		/// Check the specified user and target.
		/// Returns true when the conditions are valid and a battle can start.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		public bool Check(Combatant user, Combatant target)
		{
			if (this.onlyLeader == true) {
				// Short-circuit order: range is tested first, move detection only when range fails
				// or is off, and requirements only after one of them passed. With both options off
				// the result is false.
				return ((this.useRange == true && 
				         this.range.InRange(user.GameObject, target.GameObject) == true) 
				        || (this.useMoveDetection == true 
				            && this.moveDetection.Check(user, target) == true))
					&& this.CheckRequirements(user, target);
			} else {
				// Iterates the target's group, not the user's, so with onlyLeader off any player
				// member can trigger the battle.
				var members = target.Group.GetGroup();
				for (int g = 0; g < members.Count; ++g) {
					// Null members and members without a GameObject are skipped before any range
					// or detection call uses them.
					if (members[g] != null 
					    && members[g].GameObject != null
					    && ((this.useRange == true 
					            && this.range.InRange(user.GameObject, members[g].GameObject) == true) 
					        || (this.useMoveDetection == true 
					            && this.moveDetection.Check(user, members[g]) == true))
					    && this.CheckRequirements(user, members[g])) {
						// The first matching member ends the loop; later members are not checked.
						return true;
					}
				}
				// Reached when the group is empty or no member matched.
				return false;
			}
		}

		/// <summary>
		/// Starts a battle of the user's battle group against the player's group, as the 'Start Battle' node does:
		/// in the nearest 'Battle' component in range (when used), or in a new one.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		public void StartBattle(Combatant user, Combatant target)
		{
			BattleComponent battle = null;
			if (this.useNearestArena == true && user.GameObject != null) {
				// The nearest component is found without any distance limit, so the range is
				// enforced afterwards.
				battle = ComponentHelper.GetNearest<BattleComponent>(user.GameObject.transform.position);
				// Example: arenaRange 20 and the nearest battle 25 units away, so it is dropped
				// and a new battle is created below.
				if (battle != null && 
				    UnityEngine.Vector3.Distance(user.GameObject.transform.position, battle.transform.position) > this.arenaRange) {
					battle = null;
				}
			}
			if (battle == null) {
				battle = BattleComponent.CreateBattle(user.Group.GetBattle());
				// Rotation is applied only to newly created battles; a reused component keeps its
				// own rotation. The target's rotation is used, not the user's.
				if (this.setRotation == true && target.GameObject != null) {
					battle.transform.rotation = target.GameObject.transform.rotation;
				}
			} else {
				// An existing battle takes the user's group battle in through JoinOnStart rather
				// than being created with it.
				battle.JoinOnStart(user.Group.GetBattle());
			}
			battle.StartInteraction(null);
		}

		/// <summary>
		/// Checks if the general requirements are valid.
		/// </summary>
		/// <returns><c>true</c>, if requirements was checked, <c>false</c> otherwise.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		public bool CheckRequirements(Combatant user, Combatant target)
		{
			if (this.checkConditionOn == RequirementTargetType.None) {
				// With None, conditions is never read.
				return true;
			} else if (RequirementTargetType.User == this.checkConditionOn) {
				return this.conditions.Check(user.Call);
			} else if (RequirementTargetType.Target == this.checkConditionOn) {
				return this.conditions.Check(target.Call);
			}
			// Reached only for values other than None, User and Target, which pass as valid.
			return true;
		}
	}
}
