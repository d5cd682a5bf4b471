/*
 * Groups the project-wide defaults for crafting recipes: layout, schematics, audio for success,
 * critical and failure, notifications and an optional prefab. Each setting is shown in the editor
 * in its own foldout.
 */
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Crafting settings: the defaults of crafting recipes.
	/// </summary>
	public class CraftingSettings : BaseData
	{
		/// <summary>
		/// Each foldout opens and closes on the same field, so no foldout is nested inside another.
		/// </summary>
		[EditorFoldout("Crafting Layout", "The default layout of crafting recipes.", "")]
		[EditorEndFoldout]
		public CraftingRecipeLayout craftingLayout = new CraftingRecipeLayout();

		[EditorFoldout("Crafting Schematics", "The default schematics used when crafting.", "")]
		[EditorEndFoldout]
		public CraftingSchematics craftingSchematics = new CraftingSchematics();

		[EditorFoldout("Crafting Audio", "The audio played when crafting succeeds, is critical or fails.", "")]
		[EditorEndFoldout]
		public CraftingAudioSettings audioSettings = new CraftingAudioSettings();

		/// <summary>
		/// The editor shows prefabSettings only while this flag is true.
		/// </summary>
		[EditorHelp("Own Prefab", "Crafting recipes use a default prefab.", "")]
		[EditorSeparator]
		public bool ownPrefab = false;

		/// <summary>
		/// EditorEndCondition closes the ownPrefab condition on this field, so the notifications
		/// foldout below is shown whatever the flag's value.
		/// </summary>
		[EditorCondition("ownPrefab", true)]
		[EditorEndCondition]
		[EditorFoldout("Prefab Settings", "The default prefab of crafting recipes.", "")]
		[EditorEndFoldout]
		public ItemPrefabSettings prefabSettings = new ItemPrefabSettings();

		[EditorFoldout("Crafting Notifications", "Notifications shown for crafting.", "")]
		[EditorEndFoldout]
		public CraftingNotificationSettings notifications = new CraftingNotificationSettings();

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.CraftingSettings"/> class.
		/// </summary>
		public CraftingSettings()
		{

		}
	}
}
