/*
 * Two status effect change types that act on a combatant while an effect runs: one changes its
 * action bar value, the other plays an animation type. Each type's CreateInstance wraps the shared
 * settings in a new Instance bound to one StatusEffect and one EffectStatusChange, and that
 * instance's UseChange applies the change. The switchUserTarget flag on the EffectStatusChange
 * decides whether the effect's User or Target is affected. Chance and condition checks come from
 * the base condition type and are reached through the instance's CanUse, not through UseChange
 * itself.
 */
namespace VeldaRia.ORKFramework
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;

	/// <summary>
	/// Action bar effect status change types.
	/// </summary>
	[EditorSettingInfo("Action Bar", "Changes the action bar.\n" +
		"In 'Turn Based Battles' and 'Phase Battles', this will change the actions per turn of the combatant.\n" +
		"In 'Active Time Battles', this will change the timebar of the combatant.")]
	public class ActionBarEffectStatusChangeType : BaseConditionEffectStatusChangeType
	{
		/// <summary>
		/// Keeps the effect, its change entry and this type's settings together, so UseChange can
		/// read the operator, value and rounding without further arguments.
		/// </summary>
		public class ActionBarInstance : Instance<ActionBarEffectStatusChangeType>
		{
			public ActionBarInstance(StatusEffect effect, EffectStatusChange settings, ActionBarEffectStatusChangeType typeSettings)
				:base(effect, settings, typeSettings)
			{}

			//change the action bar
			public override void UseChange()
			{
				Combatant combatant = this.settings.switchUserTarget ? this.effect.User : this.effect.Target;
				// The action bar property is copied into a local because the operator writes
				// through a ref parameter, which C# does not allow on a property.
				float action = combatant.Battle.ActionBar;
				// The same switch flag also picks CallSwitched over Call, so the value's data call
				// follows the same user/target swap as the choice of combatant; the default
				// operator is a SetFloatOperator.
				typeSettings.op.Use(ref action,
				                    typeSettings.value.GetValue(this.settings.switchUserTarget ? this.effect.CallSwitched : this.effect.Call));
				// Rounding is applied to the operator's result, not to the value on its own, and
				// only then is it written back to the combatant.
				combatant.Battle.ActionBar = ValueHelper.GetRounded(action, this.typeSettings.rounding);
			}
		}

		public override string ToString()
		{
			return "Action Bar";
		}

		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <returns>The instance.</returns>
		/// <param name="effect">Effect.</param>
		/// <param name="settings">Settings.</param>
		public override Instance CreateInstance(StatusEffect effect, EffectStatusChange settings)
		{
			// A new instance per call keeps per-effect state, such as the saved useAfter time,
			// apart from other effects that share these settings.
			return new ActionBarInstance(effect, settings, this);
		}

		/// <summary>
		/// Operator selection for the action bar.
		/// </summary>
		[EditorFoldout("Action Bar", "Define the action bar changes.")]
		public FloatOperator op = new FloatOperator(new SetFloatOperator());

		/// <summary>
		/// The value that will be used.
		/// </summary>
		[EditorHelp("Value", "Define the value that will be used.")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

		/// <summary>
		/// Rounding of the result.
		/// </summary>
		[EditorHelp("Result Rounding", "Rounds the result of the action bar change.\n" +
		            "- Default: Uses the default rounding defined in 'Game > Game Settings'.\n" +
		            "- None: No rounding.\n" +
		            "- Ceil: The value will be rounded up (e.g. 14.2 will become 15).\n" +
		            "- Floor: The value will be rounded down (e.g. 14.8 will become 14).\n" +
		            "- Round: The value will be rounded to the nearest integer (e.g. 14.2 will become 14, 14.8 will become 15).", "")]
		[EditorEndFoldout]
		public Rounding rounding = Rounding.Default;
	}

	//animation type

	/// <summary>
	/// Animation effect status change types.
	/// </summary>
	[EditorSettingInfo("Animation", "Plays an animation type on the combatant.")]
	public class AnimationEffectStatusChangeType : BaseConditionEffectStatusChangeType
	{
		public class AnimationInstance : Instance<AnimationEffectStatusChangeType>
		{
			public AnimationInstance(StatusEffect effect, EffectStatusChange settings, AnimationEffectStatusChangeType typeSettings)
				:base(effect, settings, typeSettings)
			{}

			//play the animation
			public override void UseChange()
			{
				// If no animation type is selected, the change does nothing.
				if (this.typeSettings.animationType.StoredAsset != null)
				{
					// Unlike the action bar change, no value or data call is evaluated here; the
					// flag only picks which combatant plays the animation.
					if (this.settings.switchUserTarget)
					{
						this.effect.User.Animations.Play(this.typeSettings.animationType.StoredAsset);
					}
					else
					{
						this.effect.Target.Animations.Play(this.typeSettings.animationType.StoredAsset);
					}
				}
			}
		}

		public override string ToString()
		{
			return "Animation " + this.animationType.ToString();
		}

		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <returns>The instance.</returns>
		/// <param name="effect">Effect.</param>
		/// <param name="settings">Settings.</param>
		public override Instance CreateInstance(StatusEffect effect, EffectStatusChange settings)
		{
			return new AnimationInstance(effect, settings, this);
		}

		/// <summary>
		/// Animation type that will be played.
		/// </summary>
		[EditorHelp("Animation Type", "Select the animation type that will be played on the combatant.", "")]
		[EditorFoldout("Animation", "Define the animation that will be played.")]
		[EditorEndFoldout]
		public AssetSelection<Animations.AnimationTypeAsset> animationType = new AssetSelection<Animations.AnimationTypeAsset>();
	}
}
