/*
 * Holds the schematic assets the battle system plays at set points in an action's life: when the
 * action is added to or removed from the schedule, when casting starts, is canceled or finishes,
 * and when performing starts, is stopped or finishes. The class has only fields, and every slot
 * starts as a fresh AssetSource instead of null, so code reading a slot always gets an object even
 * when no asset was picked. Per the editor text, each schematic gets the action's user as machine
 * object and its targets as starting object. Each one also shares local variables and selected
 * data with the schematics animating the same action.
 */
using System;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework.Schematics;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Additional settings used on every battle system.
	/// </summary>
	public class BattleSystemActionSchematicsSettings : BaseData
	{
		#region Fields

		/// <summary>
		/// Pairs with the removed slot below; together they bracket an action's stay in the
		/// schedule, and this one fires once a combatant has picked the action.
		/// </summary>
		[EditorHelp("Action Added Schematic", "Select the schematic asset that'll be used when an action is added to the battle system.\nActions are added to the system after a combatant selects them.\nThe action's user is available as 'Machine Object', the action's targets as 'Starting Object' of the schematic.\nThe action itself is the action of the schematic (like when a schematic animates an action).\nIf it's an ability/item action, the ability/item will be available as local selected data via the data key 'action'.\nThe schematic will share local variables and local selected data with the action (i.e. using the same as the schematics animating the action).", "")]
		public AssetSource<MakinomSchematicAsset> addedSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		/// <summary>
		/// This is not a general end-of-action hook. An action that is cast or performed leaves
		/// through the casting and performing slots instead, so this slot only covers drops such as
		/// the user dying or a schematic removing the action.
		/// </summary>
		[EditorHelp("Action Removed Schematic", "Select the schematic asset that'll be used when an action is removed from the battle system.\nThis is only used when the action is removed from the action schedule without casting or performing it (e.g. user died or action canceled/removed via schematics).\nThe action's user is available as 'Machine Object', the action's targets as 'Starting Object' of the schematic.\nThe action itself is the action of the schematic (like when a schematic animates an action).\nIf it's an ability/item action, the ability/item will be available as local selected data via the data key 'action'.\nThe schematic will share local variables and local selected data with the action (i.e. using the same as the schematics animating the action).", "")]
		public AssetSource<MakinomSchematicAsset> removedSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		/// <summary>
		/// First of the three casting slots; EditorSeparator starts a new group in the editor. Only
		/// actions with a cast time reach any of the casting slots.
		/// </summary>
		[EditorHelp("Start Casting Schematic", "Select the schematic asset that'll be used when an action starts casting (only used by actions using cast time).\nThe action's user is available as 'Machine Object', the action's targets as 'Starting Object' of the schematic.\nThe action itself is the action of the schematic (like when a schematic animates an action).\nIf it's an ability/item action, the ability/item will be available as local selected data via the data key 'action'.\nThe schematic will share local variables and local selected data with the action (i.e. using the same as the schematics animating the action).", "")]
		[EditorSeparator]
		public AssetSource<MakinomSchematicAsset> startCastingSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		/// <summary>
		/// Covers a casting that was broken off, as opposed to the finish casting slot below, which
		/// covers a casting that ran its full time.
		/// </summary>
		[EditorHelp("Cancel Casting Schematic", "Select the schematic asset that'll be used when casting an action was canceled (only used by actions using cast time).\nThe action's user is available as 'Machine Object', the action's targets as 'Starting Object' of the schematic.\nThe action itself is the action of the schematic (like when a schematic animates an action).\nIf it's an ability/item action, the ability/item will be available as local selected data via the data key 'action'.\nThe schematic will share local variables and local selected data with the action (i.e. using the same as the schematics animating the action).", "")]
		public AssetSource<MakinomSchematicAsset> cancelCastingSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		/// <summary>
		/// Marks the end of a completed cast time. Like the other casting slots, it is skipped by
		/// actions without a cast time.
		/// </summary>
		[EditorHelp("Finish Casting Schematic", "Select the schematic asset that'll be used when an action finishes casting (only used by actions using cast time).\nThe action's user is available as 'Machine Object', the action's targets as 'Starting Object' of the schematic.\nThe action itself is the action of the schematic (like when a schematic animates an action).\nIf it's an ability/item action, the ability/item will be available as local selected data via the data key 'action'.\nThe schematic will share local variables and local selected data with the action (i.e. using the same as the schematics animating the action).", "")]
		public AssetSource<MakinomSchematicAsset> finishCastingSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		/// <summary>
		/// First of the three performing slots, again grouped in the editor by a separator.
		/// </summary>
		[EditorHelp("Start Performing Schematic", "Select the schematic asset that'll be used when an action starts performing.\nThe action's user is available as 'Machine Object', the action's targets as 'Starting Object' of the schematic.\nThe action itself is the action of the schematic (like when a schematic animates an action).\nIf it's an ability/item action, the ability/item will be available as local selected data via the data key 'action'.\nThe schematic will share local variables and local selected data with the action (i.e. using the same as the schematics animating the action).", "")]
		[EditorSeparator]
		public AssetSource<MakinomSchematicAsset> startPerformingSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		/// <summary>
		/// A stopped action also runs the finish performing slot, per its editor text. Work already
		/// done by the finish schematic therefore should not be repeated here.
		/// </summary>
		[EditorHelp("Stop Performing Schematic", "Select the schematic asset that'll be used when a performing action was stopped (e.g. by a schematic).\nThe action's user is available as 'Machine Object', the action's targets as 'Starting Object' of the schematic.\nThe action itself is the action of the schematic (like when a schematic animates an action).\nIf it's an ability/item action, the ability/item will be available as local selected data via the data key 'action'.\nThe schematic will share local variables and local selected data with the action (i.e. using the same as the schematics animating the action).", "")]
		public AssetSource<MakinomSchematicAsset> stopPerformingSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		/// <summary>
		/// Runs at the end of every performance, stopped or not. That makes it the slot for cleanup
		/// that must happen whenever performing ends.
		/// </summary>
		[EditorHelp("Finish Performing Schematic", "Select the schematic asset that'll be used when an action finishes performing (also used when the action was stopped).\nThe action's user is available as 'Machine Object', the action's targets as 'Starting Object' of the schematic.\nThe action itself is the action of the schematic (like when a schematic animates an action).\nIf it's an ability/item action, the ability/item will be available as local selected data via the data key 'action'.\nThe schematic will share local variables and local selected data with the action (i.e. using the same as the schematics animating the action).", "")]
		public AssetSource<MakinomSchematicAsset> finishPerformingSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		#endregion
	}
}
