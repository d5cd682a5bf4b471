using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Collecting the battle gains: the loot and experience are given to the player's group,
	/// optionally shown in the loot dialogues of the battle end settings.
	/// </summary>
	/// <typeparam name="T">The object selection type of the call.</typeparam>
	public class CollectBattleGainsSettings<T> : BaseData where T : IObjectSelection, new()
	{
		[EditorHelp("Collect Loot", "The loot (items, equipment, currency, ...) is collected.", "")]
		public bool collectLoot = true;

		[EditorHelp("Collect Experience", "The experience and status value rewards are collected.", "")]
		public bool collectExp = true;

		[EditorHelp("Display Gains", "The gains are displayed in the loot dialogues.", "")]
		public bool display = true;

		[EditorHelp("Auto Close (s)", "The time after which the dialogues close on their own, 0 waits for the player.", "")]
		[EditorCondition("display", true)]
		public FloatValue<T> autoClose = new FloatValue<T>();

		[EditorHelp("Auto Close Controlable", "The player can close the dialogues before the time ran out.", "")]
		[EditorEndCondition]
		public bool autoCloseControlable = true;

		[EditorHelp("Use Item Box", "The loot is stored in an item box instead of the group's inventory.", "")]
		public bool useItemBox = false;

		[EditorHelp("Add Stacked", "The loot is added to the item box using the inventory stack types.", "")]
		[EditorCondition("useItemBox", true)]
		public bool itemBoxAddType = true;

		[EditorHelp("Item Box ID", "The ID of the item box.", "")]
		[EditorEndCondition]
		public StringValue<T> itemBoxID = new StringValue<T>();

		/// <summary>
		/// Creates new collect settings.
		/// </summary>
		public CollectBattleGainsSettings()
		{
		}

		/// <summary>
		/// Collects the battle gains through the loot dialogues that are used for the battle's
		/// outcome; without such a dialogue the gains are collected without display.
		/// </summary>
		/// <param name="call">The call.</param>
		/// <param name="notify">Called when the gains were collected (and the dialogues closed).</param>
		/// <param name="immediateCollection">The gains are collected while the battle runs.</param>
		public virtual void CollectGains(IDataCall call, Notify notify, bool immediateCollection)
		{
			float close = this.display ? this.autoClose.GetValue(call) : 0;
			string boxID = this.useItemBox ? this.itemBoxID.GetValue(call) : "";
			bool collected = false;
			LootDialogueSettings[] dialogues = ORK.BattleEnd.lootDialogue;
			for (int i = 0; i < dialogues.Length; i++)
			{
				if (dialogues[i].CheckOutcome(immediateCollection))
				{
					// Only the first dialogue collects; the others only display.
					dialogues[i].settings.CollectGains(!collected && this.collectLoot, !collected && this.collectExp,
						this.display, close, this.autoCloseControlable, this.useItemBox, this.itemBoxAddType, boxID,
						collected ? null : notify);
					collected = true;
				}
			}
			if (!collected)
			{
				new SimpleLootDialogueSettings().CollectGains(this.collectLoot, this.collectExp, false,
					0, false, this.useItemBox, this.itemBoxAddType, boxID, notify);
			}
		}
	}
}
