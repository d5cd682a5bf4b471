/*
 * Holds one editor-configured damage type: a name and four optional animation types for being
 * damaged, critically damaged, blocking and evading. Each animation type is shown in the editor
 * only while its use flag is set, through the EditorCondition attributes. The name field backs
 * EditorName, so the editor reads and renames this entry through it.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Animations;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A damage type defines the animations a target plays when it's damaged, critically
	/// damaged, blocks or evades an action.
	/// </summary>
	public class DamageType : BaseIndexData
	{
		[EditorHelp("Name", "The name of this damage type.", "")]
		[EditorFoldout("Base Settings", "Set the name of this damage type.", "")]
		[EditorWidth(true)]
		[EditorEndFoldout]
		public string name = "";

		/// <summary>
		/// The Animation Settings foldout opened here has no EditorEndFoldout of its own; the
		/// EditorEndCondition(2) on the evade animation field closes one more block than the other
		/// animation fields do.
		/// </summary>
		[EditorHelp("Use Damage Animation", "The target plays an animation when it's damaged.", "")]
		[EditorFoldout("Animation Settings", "Define the animations played by the target.", "")]
		public bool useDamage = false;

		/// <summary>
		/// The selection is created at declaration, so the field is not null even while useDamage
		/// is false.
		/// </summary>
		[EditorHelp("Damage Animation", "The animation type played when damaged.", "")]
		[EditorCondition("useDamage", true)]
		[EditorEndCondition]
		public AssetSelection<AnimationTypeAsset> damageAnimationType = new AssetSelection<AnimationTypeAsset>();

		[EditorHelp("Use Critical Damage Animation", "The target plays an animation when it's critically damaged.", "")]
		public bool useCriticalDamage = false;

		[EditorHelp("Critical Damage Animation", "The animation type played when critically damaged.", "")]
		[EditorCondition("useCriticalDamage", true)]
		[EditorEndCondition]
		public AssetSelection<AnimationTypeAsset> criticalDamageAnimationType = new AssetSelection<AnimationTypeAsset>();

		[EditorHelp("Use Block Animation", "The target plays an animation when it blocks an action.", "")]
		public bool useBlock = false;

		[EditorHelp("Block Animation", "The animation type played when blocking.", "")]
		[EditorCondition("useBlock", true)]
		[EditorEndCondition]
		public AssetSelection<AnimationTypeAsset> blockAnimationType = new AssetSelection<AnimationTypeAsset>();

		[EditorHelp("Use Evade Animation", "The target plays an animation when an action misses it.", "")]
		public bool useEvade = false;

		/// <summary>
		/// The count of 2 ends the useEvade condition and one more open editor block, the foldout
		/// started above.
		/// </summary>
		[EditorHelp("Evade Animation", "The animation type played when evading.", "")]
		[EditorCondition("useEvade", true)]
		[EditorEndCondition(2)]
		public AssetSelection<AnimationTypeAsset> evadeAnimationType = new AssetSelection<AnimationTypeAsset>();

		/// <summary>
		/// Creates an instance of 'DamageType'.
		/// </summary>
		public DamageType()
		{
		}

		/// <summary>
		/// Creates an instance of 'DamageType'.
		/// </summary>
		/// <param name="name">The name.</param>
		public DamageType(string name) : base(name)
		{
			// The name is passed to the base constructor and also stored here, because EditorName
			// reads and writes this field.
			this.name = name;
		}

		/// <summary>
		/// Gets or sets the name of the editor.
		/// </summary>
		public override string EditorName
		{
			get { return this.name; }
			set { this.name = value; }
		}
	}
}
