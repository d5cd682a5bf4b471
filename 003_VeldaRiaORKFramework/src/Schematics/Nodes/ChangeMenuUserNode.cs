/*
 * Changes the user of open menu screens, shops or both to a combatant taken from the object
 * selection, then continues.
 */
namespace VeldaRia.ORKFramework.Schematics.Nodes
{
	using VeldaRia.Makinom;
	using VeldaRia.Makinom.Schematics;
	using VeldaRia.Makinom.Schematics.Nodes;

	[EditorHelp("Change Menu User", "Changes the current user (combatant) of all open menu screens or shops.", ""), NodeInfo("UI/Menu", "UI/Shop")]
	public class ChangeMenuUserNode : BaseSchematicNode
	{
		[EditorHelp("Change Menu", "Changes the user of an open menu screen.", "")]
		public bool					changeMenuUser = true;
		[EditorHelp("Change Shop", "Changes the user of an open shop screen.", "")]
		public bool					changeShopUser = true;
		[EditorSeparator]
		[EditorTitleLabel("User (Combatant)")]
		public SchematicObjectSelection	userObject = new SchematicObjectSelection();
		// constructors /////
		public ChangeMenuUserNode()
		{
		}
		public override void Execute(Schematic schematic)
		{
			// Only a single combatant is taken from the selection; when none is found nothing is
			// changed, but the node still continues.
			Combatant	c = userObject.GetCombatant(schematic);
			if (c != null)
			{
				ORK.Menu.ChangeUser(c, this.changeMenuUser, this.changeShopUser);
			}
			schematic.NodeFinished(next);
		}
		/// <summary>
		/// Editor label showing the user object selection.
		/// </summary>
		public override string	GetNodeDetails()
		{
			return (this.userObject.ToString());
		}
	}
}
