/*
 * Lists the project's animation type assets under the fixed name "Animation Types" and adds one
 * selectable animation type that is played when a combatant is revived.
 */
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.Animations;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for animation types.
	/// </summary>
	public class AnimationTypesSettings : GenericAssetListSettings<AnimationTypeAsset, AnimationType>
	{
		[EditorHelp("Revive Animation", "Select the animation type played when a combatant is revived.", "")]
		public AssetSelection<AnimationTypeAsset> revive = new AssetSelection<AnimationTypeAsset>();

		public override string Filename
		{
			get { return "Animation Types"; }
		}

		/// <summary>
		/// Loads the given project first, then builds the GUID lookup.
		/// </summary>
		public AnimationTypesSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}
	}
}
