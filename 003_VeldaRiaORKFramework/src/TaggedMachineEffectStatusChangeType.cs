using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.ORKFramework
{
	/// <edit-settinginfo>
	/// <title>Tagged Machine</title>
	/// <description>Starts a 'Tagged Machine' component on the combatant's game object.
	/// The user is the 'Starting Object' of the tagged machine's schematic.</description>
	/// </edit-settinginfo>
	[EditorSettingInfo("Tagged Machine", "Starts a 'Tagged Machine' component on the combatant's game object.\nThe user is the 'Starting Object' of the tagged machine's schematic.")]
	public class TaggedMachineEffectStatusChangeType : BaseConditionEffectStatusChangeType
	{
		#region --- SUB ---

		/// <summary>
		/// Instance.
		/// </summary>
		public class TaggedMachineInstance : Instance<TaggedMachineEffectStatusChangeType>
		{
			/// <summary>
			/// Create.
			/// </summary>
			public TaggedMachineInstance(
				StatusEffect effect, EffectStatusChange settings,
				TaggedMachineEffectStatusChangeType typeSettings) :
				base(effect, settings, typeSettings)
			{
				
			}
			
			/// <summary>
			/// Use change.
			/// </summary>
			public override void UseChange()
			{
				// Machines are only started in play mode, never while editing.
				if (Application.isPlaying)
				{
					// With the roles switched, the effect's user is the tagged object and its
					// target is the starting object.
					if (this.settings.switchUserTarget)
					{
						this.StartMachine(this.effect.Target, this.effect.User);
					}
					else
					{
						this.StartMachine(this.effect.User, this.effect.Target);
					}
				}
			}
			
			/// <summary>
			/// Start machine.
			/// </summary>
			protected virtual void StartMachine(Combatant user, Combatant target)
			{
				// A combatant with no game object is skipped, because tagged machines live on
				// components of that object.
				if (null != target.GameObject)
				{
					// The effect's variables are passed on so the started machine can use them.
					// Scope, tag and needed decide which machines start.
					TaggedMachineComponent.StartTag(
						taggedObject		: target.GameObject,
						scope				: this.typeSettings.scope,
						startingObject		: user.GameObject,
						tag					: this.typeSettings.tag,
						needed				: this.typeSettings.needed,
						variables			: this.effect.Variables
					);
				}
			}
		}

		#endregion --- SUB ---

		/// <edit-help>
		/// <title>Scope</title>
		/// <description>Select the scope of tagged machines that will be used:
		/// - Single: A single tagged machine attached to the game object.
		/// - In Children: A single tagged machine attached to the game object or any child object.
		/// - In Parent: A single tagged machine attached to the game object or any parent object.
		/// - From Root: A single tagged machine attached to the game object's root or
		/// any child object (from the root).
		/// - All: All tagged machines attached to the game object.
		/// - All In Children: All tagged machines attached to the game object and child objects.
		/// - All In Parent: All tagged machines attached to the game object and parent objects.
		/// - All From Root: All tagged machines attached to the game object's root and
		/// child objects (from the root).</description>
		/// </edit-help>
		/// <edit-foldout>
		/// <foldout>Tagged Machine</foldout>
		/// <description>Define the component scope and tags that'll be used.</description>
		/// </edit-foldout>
		[EditorHelp("Scope", "Select the scope of tagged machines that will be used:\n- Single: A single tagged machine attached to the game object.\n- In Children: A single tagged machine attached to the game object or any child object.\n- In Parent: A single tagged machine attached to the game object or any parent object.\n- From Root: A single tagged machine attached to the game object's root or any child object (from the root).\n- All: All tagged machines attached to the game object.\n- All In Children: All tagged machines attached to the game object and child objects.\n- All In Parent: All tagged machines attached to the game object and parent objects.\n- All From Root: All tagged machines attached to the game object's root and child objects (from the root).", "")]
		[EditorFoldout("Tagged Machine", "Define the component scope and tags that'll be used.")]
		public ComponentScope scope = ComponentScope.AllInChildren;
		
		/// <edit-help>
		/// <title>Needed</title>
		/// <description>Either all or only one of the tags must match.</description>
		/// </edit-help>
		/// <edit-titlelabel>Tag Settings</edit-titlelabel>
		[EditorHelp("Needed", "Either all or only one of the tags must match.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Tag Settings")]
		public Needed needed = Needed.One;
		
		/// <edit-help>
		/// <title>Tag</title>
		/// <description>Define the tag that will be used to start 'Tagged Machine' components.
		/// If the tags of the machine match this tag
		/// (and its conditions are valid), it will be started.</description>
		/// </edit-help>
		/// <edit-array>
		/// <button-label>Add Tag</button-label>
		/// <button-help>Adds a tag that will be used to start 'Tagged Machine' components.</button-help>
		/// <remove-label>Remove</remove-label>
		/// <remove-help>Removes this tag.</remove-help>
		/// </edit-array>
		/// <edit-width>500</edit-width>
		/// <edit-endfoldout />
		[EditorHelp("Tag", "Define the tag that will be used to start 'Tagged Machine' components.\nIf the tags of the machine match this tag (and its conditions are valid), it will be started.", "")]
		[EditorArray("Add Tag", "Adds a tag that will be used to start 'Tagged Machine' components.", "", "Remove", "Removes this tag.", "", isHorizontal = true)]
		[EditorWidth(500)]
		[EditorEndFoldout]
		public string[] tag = new string[0];

		/// <summary>
		/// Create.
		/// </summary>
		public TaggedMachineEffectStatusChangeType()
		{
		}
		
		/// <summary>
		/// To string.
		/// </summary>
		public override string ToString()
		{
			return "Tagged Machine";
		}

		/// <summary>
		/// Create instance.
		/// </summary>
		public override BaseEffectStatusChangeType.Instance CreateInstance(
			StatusEffect effect, EffectStatusChange settings)
		{
			return new TaggedMachineInstance(effect, settings, this);
		}
	}
}
