using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Crafting list menu item.
	/// </summary>
	public class CraftingListMenuItem : BaseData, IFoldoutInfo
	{
		[EditorHelp("Button Type", "Select the type of the button:")]
		[EditorInfo(settingBaseType = typeof(BaseCraftingListItem), settingAutoSetup = "settings")]
		/// <summary>
		/// The type.
		/// </summary>
		public string type = typeof(BackCraftingListItem).ToString();
		/// <summary>
		/// The settings.
		/// </summary>
		public BaseCraftingListItem settings = new BackCraftingListItem();

		[EditorHelp("Use Key", "Use an input key to call the action of this button (e.g. creating a new item).", "")]
		[EditorSeparator]
		/// <summary>
		/// Uses a key.
		/// </summary>
		public bool useKey = false;
		[EditorFoldout("Call Key", "Select the input key to use this sub menu item.", "")]
		[EditorEndFoldout]
		[EditorCondition("useKey", true)]
		[EditorEndCondition]
		/// <summary>
		/// The call key.
		/// </summary>
		public AudioInputSelection key = new AudioInputSelection();

		/// <summary>
		/// Gets the foldout info.
		/// </summary>
		/// <returns>The foldout info.</returns>
		public virtual string GetFoldoutInfo()
		{
			return this.settings.ToString();
		}
		/// <summary>
		/// Editors the auto setup.
		/// </summary>
		/// <param name="fieldName">Field name.</param>
		public override void EditorAutoSetup(string fieldName)
		{
			// Only the settings field is rebuilt when the selected type changes.
			if ("settings" == fieldName)
			{
				// if current type is not active anymore
				if (!settings.IsType(type))
				{
					// The old data is kept so matching values carry over into the new type.
					DataObject data = settings.GetData();

					object nsettings = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseCraftingListItem));
					if (nsettings is BaseCraftingListItem)
					{
						settings = (BaseCraftingListItem)nsettings;
						settings.SetData(data);
					}
					else
					{
						// If the type cannot be created, falls back to the back item and resets
						// type to match, so the two never disagree.
						settings = new BackCraftingListItem();
						settings.SetData(data);
						type = settings.GetType().ToString();
					}
				}
			}
		}
	}
}
