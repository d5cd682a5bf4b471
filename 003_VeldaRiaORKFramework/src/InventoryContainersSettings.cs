using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for inventory containers.
	/// </summary>
	public class InventoryContainersSettings : GenericAssetListSettings<InventoryContainerAsset, InventoryContainerSetting>
	{
		[EditorHelp("Use Containers", "Select which inventories use inventory containers:\n" +
			"- Disable: No inventory uses containers.\n" +
			"- Enable: All inventories use containers.\n" +
			"- Player Only: Only inventories of the player group use containers.", "")]
		public SlotInventoryType type = SlotInventoryType.Disable;

		[EditorFoldout("Slot Index Format", "The format of container slot indices (<slotindex>).", "")]
		[EditorEndFoldout]
		public AdvancedNumberFormat slotIndexFormat = new AdvancedNumberFormat();

		[EditorHelp("Slot Index Offset", "The value added to a slot index when it is displayed.", "")]
		public int slotIndexOffset = 1;

		[EditorFoldout("Container Notifications", "Notifications of inventory containers.", "")]
		[EditorEndFoldout]
		public InventoryContainerNotifications notifications = new InventoryContainerNotifications();

		public override string Filename
		{
			get { return "Inventory Containers"; }
		}

		public InventoryContainersSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}

		/// <summary>
		/// Gets the displayed index of a container slot.
		/// </summary>
		/// <returns>The formatted slot index.</returns>
		/// <param name="slotIndex">The slot index.</param>
		public string FormatSlotIndex(int slotIndex)
		{
			return this.slotIndexFormat.FormatInt(slotIndex + this.slotIndexOffset);
		}
	}

	/// <summary>
	/// Which inventories use slot based inventory containers.
	/// </summary>
	public enum SlotInventoryType
	{
		/// No inventory uses containers.
		Disable,
		/// All inventories use containers.
		Enable,
		/// Only inventories of the player group use containers.
		PlayerOnly
	}
}
