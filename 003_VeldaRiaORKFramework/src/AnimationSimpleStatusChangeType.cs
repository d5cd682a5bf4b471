/*
 * Plays a selected animation type on a combatant when a simple status change runs. The general
 * combatant conditions gate it, and the editor attributes show both settings in the inspector.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Animations;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Animation simple status change type.
	/// </summary>
	[EditorSettingInfoAttribute("Animation", "Plays an animation type on the combatant.")]
	public class AnimationSimpleStatusChangeType : BaseSimpleStatusChangeType
	{
		[EditorHelpAttribute("Animation Type", "Select the animation type that will be played on the combatant.")]
		public AssetSelection<AnimationTypeAsset> animationType = new AssetSelection<AnimationTypeAsset>();
		
		[EditorFoldoutAttribute("Conditions",
			"Define the conditions that must be valid to use this status change on the battle menu's user.\nThe user of the battle menu will be checked.")]
		[EditorEndFoldout]
		public CombatantGeneralConditionSettings conditions = new CombatantGeneralConditionSettings();
		
		//constructor
		public AnimationSimpleStatusChangeType()
		{}
		
		//------------------------------------------------------------------------------------------------------------------------------
		// public
		//------------------------------------------------------------------------------------------------------------------------------
		
		/// <summary>
		/// Use the specified combatant.
		/// </summary>
		/// <param name="combatant">Combatant.</param>
		public override void Use(Combatant combatant)
		{
			// Both checks must pass. If no animation type is stored, nothing is checked or played.
			// The conditions are checked against the same combatant that will be animated.
			if(this.animationType.StoredAsset != null && this.conditions.Check(combatant))
			{
				// Passes the stored animation asset to the combatant's animation handler, which
				// takes over playback from here.
				combatant.Animations.Play(this.animationType.StoredAsset);
			}
		}
	}
}
