/*
 * Starts tagged machine components on a target combatant's game object as one kind of status
 * change, passing the user's game object as the starting object. Use first requires the target to
 * have a game object, then runs CheckConditions, and only then calls
 * TaggedMachineComponent.StartTag with the configured scope, tag list and needed mode. The
 * check-on setting decides whose view the conditions use: User builds the data call with user and
 * target in that order, Target swaps them so the target is checked as 'User'. Local variables
 * reach both the conditions and the started machine, while selected data only reaches the
 * conditions.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Components;

	/// <summary>
	/// Tagged machine status change types.
	/// </summary>
	[EditorSettingInfo("Tagged Machine", "Starts a 'Tagged Machine' component on the combatant's game object.\nThe user is the 'Starting Object' of the tagged machine's schematic.")]
	public class TaggedMachineStatusChangeType : BaseStatusChangeType
	{
		/// <summary>
		/// The label is fixed and does not reflect the selected tags or scope.
		/// </summary>
		public override string ToString()
		{
			return "Tagged Machine";
		}

		/// <summary>
		/// Use on combatant.
		/// </summary>
		/// <param name="parentChange">Parent change.</param>
		/// <param name="target">Target.</param>
		/// <param name="flyingTextTargetObject">Flying text target object.</param>
		/// <param name="damageFactor">Damage factor.</param>
		/// <param name="damageMultiplier">Damage multiplier.</param>
		/// <param name="changeSource">Change source.</param>
		/// <param name="results">Results.</param>
		/// <param name="isCritical">If critical hit.</param>
		/// <param name="damageType">Damage type.</param>
		public override void Use(StatusChange parentChange, Combatant user, Combatant target, UnityEngine.GameObject flyingTextTargetObject, float damageFactor, float damageMultiplier, object changeSource, ActionResults results, bool isCritical, DamageType damageType, VariableHandler localVariables, SelectedDataHandler selectedData)
		{
			// The game object test runs first, so conditions are not evaluated at all for a target
			// without a game object. When check-on is None, CheckConditions returns before
			// touching the conditions field, so that field is only read for User or Target.
			if (target.GameObject != null && CheckConditions(user, target, localVariables, selectedData))
			{
				// Scope defaults to All and needed to One. With the tags "Fire" and "Ice",
				// Needed.One accepts a machine that matches either tag, as the field's help
				// describes, while Needed.All requires both to match.
				TaggedMachineComponent.StartTag(target.GameObject, scope, user.GameObject, tag, needed, localVariables, null);
			}
		}

		/// <summary>
		/// Check the conditions.
		/// </summary>
		/// <returns><c>true</c>, if conditions were checked, <c>false</c> otherwise.</returns>
		/// <param name="user">User.</param>
		/// <param name="target">Target.</param>
		/// <param name="localVariables">Local variables.</param>
		/// <param name="selectedData">Selected data.</param>
		public virtual bool CheckConditions(Combatant user, Combatant target, VariableHandler localVariables, SelectedDataHandler selectedData)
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
				return this.conditions.Check(new DataCall(user, target, localVariables, selectedData));
			}
			else if (RequirementTargetType.Target == this.checkConditionOn)
			{
				//target as user
				return this.conditions.Check(new DataCall(target, user, localVariables, selectedData));
			}
			// A check-on value other than None, User or Target falls through to here and lets the
			// change run with no condition check.
			return true;
		}

		/// <summary>
		/// Scope of components.
		/// </summary>
		[EditorHelp("Scope", "Select the scope of tagged machines that will be used:\n" +
		            "- Single: A single tagged machine attached to the game object.\n" +
		            "- In Children: A single tagged machine attached to the game object or any child object.\n" +
		            "- In Parent: A single tagged machine attached to the game object or any parent object.\n" +
		            "- From Root: A single tagged machine attached to the game object's root or any child object (from the root).\n" +
		            "- All: All tagged machines attached to the game object.\n" +
		            "- All In Children: All tagged machines attached to the game object and child objects.\n" +
		            "- All In Parent: All tagged machines attached to the game object and parent objects.\n" +
		            "- All From Root: All tagged machines attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.All;

		/// <summary>
		/// Needed tags.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one of the tags must match.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Tag Settings")]
		public Needed needed = Needed.One;

		/// <summary>
		/// Tagged Machine tag.
		/// </summary>
		[EditorHelp("Tag", "Define the tag that will be used to start 'Tagged Machine' components.\n" +
		            "If the tags of the machine match this tag (and its conditions are valid), it will be started.", "")]
		[EditorArray("Add Tag", "Adds a tag that will be used to start 'Tagged Machine' components.",
		             "", "Remove", "Removes this tag.", "", isHorizontal = true)]
		[EditorWidth(500)]
		public string[] tag = new string[0];

		//conditions

		/// <summary>
		/// Checks the conditions on during the use of the change.
		/// </summary>
		[EditorHelp("Check On", "Select if conditions will be checked:\n" +
		            "- None: No conditions will be used.\n" +
		            "- User: The user will be checked (using the user as 'User' and the target as 'Target').\n" +
		            "- Target: The target will be checked (using the target as 'User' and the user as 'Target').\n" +
		            "The status value change will only happen if the conditions are valid.", "")]
		[EditorFoldout("Conditions", "Optionally check for valid conditions to determine if this value change will be used.\n" +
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
		public GeneralConditionSetting<GameObjectSelection> conditions;
	}
}
