using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The extension for schematics.
	/// </summary>
	public static class SchematicExtensions
	{
		/// <summary>
		/// Returns true if the schematic comes from a battle action.
		/// </summary>
		/// <param name="schematic">The schematic object.</param>
		/// <returns>True if the schematic is from a battle action, false otherwise.</returns>
		public static bool IsBattleAction(this Schematic schematic)
		{
			// Sources can be nested schematics, so the check walks up the chain until it finds a
			// battle action or a non-schematic source.
			return schematic.Source is BaseAction || (schematic.Source is Schematic && ((Schematic)schematic.Source).IsBattleAction());
		}

		/// <summary>
		/// Returns the battle action that created this schematic object.
		/// </summary>
		/// <param name="schematic">The schematic object.</param>
		/// <returns>The battle action if there is one, null otherwise.</returns>
		public static BaseAction GetBattleAction(this Schematic schematic)
		{
			// Recurses through parent schematics; the nearest battle action in the chain is
			// returned.
			if (schematic.Source is BaseAction)
			{
				return (BaseAction)schematic.Source;
			}
			else if (schematic.Source is Schematic)
			{
				return ((Schematic)schematic.Source).GetBattleAction();
			}
			// The chain ended at a source that is neither a battle action nor a schematic.
			return null;
		}

		/// <summary>
		/// Returns the battle menu that created this schematic object.
		/// </summary>
		/// <param name="schematic">The schematic object.</param>
		/// <returns>The battle menu, if there is one; null otherwise.</returns>
		public static UI.ActiveBattleMenu GetBattleMenu(this Schematic schematic)
		{
			// Walks parent schematics the same way, returning the nearest battle menu in the
			// chain.
			if (schematic.Source is UI.ActiveBattleMenu)
			{
				return (UI.ActiveBattleMenu)schematic.Source;
			}
			else if (schematic.Source is Schematic)
			{
				return ((Schematic)schematic.Source).GetBattleMenu();
			}
			// No battle menu anywhere up the source chain.
			return null;
		}
	}
}
