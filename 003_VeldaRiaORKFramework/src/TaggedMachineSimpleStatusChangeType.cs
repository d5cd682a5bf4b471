using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework
{
	/// -HTML- <summary>
	/// <para>Starts a 'Tagged Machine' component on the combatant's game object.</para>
	/// </summary>
	[EditorSettingInfo("Tagged Machine", "Starts a 'Tagged Machine' component on the combatant's game object.")]
	public class TaggedMachineSimpleStatusChangeType : BaseSimpleStatusChangeType
	{//InternalDoc: Base Type BaseStatusChangeType #######################################################################
		//-------------------------------------------initializing---------------------------------------------------------
		//variables/constructor


		//Inspector Variables
		//---------------------------Change Status------------------
		//***EditorHelpVideo: Status Change#Tagged_Machines
		/// -HTML- <summary>
		/// <para>Select the scope of tagged machines that will be used:</para>
		/// <para>- Single: A single tagged machine attached to the game object.</para>
		/// <para>- In Children: A single tagged machine attached to the game object or any child object.</para>
		/// <para>- In Parent: A single tagged machine attached to the game object or any parent object.</para>
		/// <para>- From Root: A single tagged machine attached to the game object's root or any child object (from the root).</para>
		/// <para>- All: All tagged machines attached to the game object.</para>
		/// <para>- All In Children: All tagged machines attached to the game object and child objects.</para>
		/// <para>- All In Parent: All tagged machines attached to the game object and parent objects.</para>
		/// <para>- All From Root: All tagged machines attached to the game object's root and child objects (from the root).</para>
		/// </summary>
		[EditorHelp("Scope", "Select the scope of tagged machines that will be used:\n- Single: A single tagged machine attached to the game object.\n- In Children: A single tagged machine attached to the game object or any child object.\n- In Parent: A single tagged machine attached to the game object or any parent object.\n- From Root: A single tagged machine attached to the game object's root or any child object (from the root).\n- All: All tagged machines attached to the game object.\n- All In Children: All tagged machines attached to the game object and child objects.\n- All In Parent: All tagged machines attached to the game object and parent objects.\n- All From Root: All tagged machines attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.All;


		/// -HTML- <summary>
		/// <para>Either all or only one of the tags must match.</para>
		/// </summary>
		[EditorHelp("Needed", "Either all or only one of the tags must match.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Tag Settings")]
		public Needed needed = Needed.One;
		//***EditorHelpVideo: Status Change#Tagged_Machines
		/// -HTML- <summary>
		/// <para>Define the tag that will be used to start 'Tagged Machine' components.</para>
		/// <para>If the tags of the machine match this tag (and its conditions are valid), it will be started.</para>
		/// </summary>
		[EditorHelp("Tag", "Define the tag that will be used to start 'Tagged Machine' components.\nIf the tags of the machine match this tag (and its conditions are valid), it will be started.", "")]
		[EditorArray("Add Tag", "Adds a tag that will be used to start 'Tagged Machine' components.", "", "Remove", "Removes this tag.", "", isHorizontal = true)]
		[EditorWidth(500)]
		public string[] tag = new string[0];


		//--------------------------------Conditions----------------
		//***EditorHelpVideo: Status Change-Simple#Conditions
		/// -HTML- <summary>
		/// <para>Define the conditions that must be valid to use this status change on the battle menu's user.</para>
		/// <para>The user of the battle menu will be checked.</para>
		/// </summary>
		[EditorFoldout("Conditions", "Define the conditions that must be valid to use this status change on the battle menu's user.\nThe user of the battle menu will be checked.", "")]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();
		//---------------------------------------------------------------------------------------------------------------
		//tagged machine constructor
		public TaggedMachineSimpleStatusChangeType()
		{
		}
		//---------------------------------------------------------------------------------------------------------------
		//use
		public override void Use(Combatant combatant)
		{
			// The machines are searched from the combatant's game object, so a combatant without a
			// spawned game object is skipped before the conditions are checked.
			if(combatant.GameObject != null  &&  this.conditions.Check(combatant))
			{
				// The combatant's game object is passed both as the search root and as the
				// starting object; with an empty tag array the matching depends on the 'Needed'
				// setting inside StartTag.
				TaggedMachineComponent.StartTag(
					combatant.GameObject,
					this.scope,
					combatant.GameObject,
					this.tag,
					this.needed,
					null,
					null);
			}
		}
	}
	//InternalDoc: Base type (see BaseSimpleStatusChangeType for further information) ############################
}
