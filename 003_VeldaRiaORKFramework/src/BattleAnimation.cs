using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.Schematics;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// A battle animation: the schematic played when an action is performed (moving to the
	/// target, playing animations, calculating the action).
	/// </summary>
	public class BattleAnimation : BaseData
	{
		[EditorHelp("Schematic", "The schematic played by the action's user.\nThe schematic calculates the action (e.g. with a 'Calculate Action' node).", "")]
		public AssetSource<MakinomSchematicAsset> schematicAsset = new AssetSource<MakinomSchematicAsset>();

		[EditorHelp("Chance (%)", "The chance the battle animation is used.", "")]
		[EditorLimit(0, 100)]
		public float chance = 100;

		[EditorHelp("Auto Damage Dealers", "Select how the user's damage dealers are activated while the battle animation is played:\n" +
			"- None: They aren't activated automatically.\n" +
			"- Set Action: They only get the action.\n" +
			"- Activate: They get the action and are activated.", "")]
		public DamageDealerAutoActivationType autoDamageDealers = DamageDealerAutoActivationType.None;

		/// <summary>
		/// Creates a new battle animation.
		/// </summary>
		public BattleAnimation()
		{
		}

		/// <summary>
		/// Adds the schematic of the battle animation to a list, if it's used (chance).
		/// </summary>
		/// <param name="combatant">The user.</param>
		/// <param name="list">The list.</param>
		public virtual void GetSchematic(Combatant combatant, ref List<KeyValuePair<BattleAnimation, Schematic>> list)
		{
			MakinomSchematicAsset asset = this.schematicAsset.StoredAsset;
			if (asset != null && (this.chance >= 100 || Maki.GameSettings.CheckRandom(this.chance)))
			{
				list.Add(new KeyValuePair<BattleAnimation, Schematic>(this, new BattleActionSchematic(asset)));
			}
		}
	}
}
