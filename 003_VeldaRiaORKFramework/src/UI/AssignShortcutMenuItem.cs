using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework.UI
{
	/// <summary>
	/// Assign shortcut menu item.
	/// </summary>
	public class AssignShortcutMenuItem : BaseData
	{
		[EditorHelp("Use Key", "Use an input key to assign to the defined shortcut slot.\nThe key is used while the assign shortcut menu is opened.", "")]
		/// <summary>
		/// Determines if this menu item is called by a key.
		/// </summary>
		public bool useKey = false;
		[EditorFoldout("Call Key", "Select the input key to assign this shortcut slot.", "")]
		[EditorEndFoldout]
		[EditorCondition("useKey", true)]
		[EditorEndCondition]
		/// <summary>
		/// Define the key to use this menu item.
		/// </summary>
		public AudioInputSelection key = new AudioInputSelection();

		[EditorSeparator]
		/// <summary>
		/// The shortcut slot.
		/// </summary>
		public ShortcutSlot slot = new ShortcutSlot();

		[EditorHelp("Use Assigned Button", "Use a different button content for already assigned slots.\nAllows adding content information using text codes.")]
		[EditorSeparator]
		/// <summary>
		/// Uses an assigned button.
		/// </summary>
		public bool useAssignedButton = false;

		[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n" +
			"<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
		[EditorFoldout("Assigned Button Content", "Define the content of the button.")]
		[EditorEndFoldout]
		[EditorCondition("useAssignedButton", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		/// <summary>
		/// The assigned button.
		/// </summary>
		public ORKButtonContentLayout assignedButton;

		[EditorFoldout("Button Content", "Define the content of the button.")]
		[EditorEndFoldout]
		/// <summary>
		/// The menu button.
		/// </summary>
		public ContentInputCustom button = new ContentInputCustom();

		/// <summary>
		/// Checks if this menu item is called.
		/// </summary>
		public bool CheckKey(IUIBox origin, int inputID)
		{
			// An item without useKey never reacts to keys, whatever key is set.
			return this.useKey && key.GetButton(origin, inputID);
		}

		/// <summary>
		/// Accepted the specified shortcut.
		/// </summary>
		/// <returns><c>true</c>, if available shortcut was accepted, <c>false</c> otherwise.</returns>
		/// <param name="shortcut">Shortcut.</param>
		/// <param name="remove2nd">If the shortcut should be removed from its current slot by reassigning it.</param>
		/// <param name="parent">Parent.</param>
		public bool Use(IShortcut shortcut, bool remove2nd, Parts.BaseMenuPart parent)
		{
			if (parent.Screen.Combatant != null)
			{
				// Choosing the same shortcut again on the same slot clears the slot and rearranges
				// the rest instead of assigning it twice.
				if (remove2nd && slot.IsShortcut(parent.Screen.Combatant, shortcut))
				{
					slot.SetShortcut(parent.Screen.Combatant, null);
					slot.AutoArrange(parent.Screen.Combatant);
				}
				else
				{
					slot.SetShortcut(parent.Screen.Combatant, shortcut);
				}
			}
			// Always false; the caller does not read the result.
			return false;
		}

		/// <summary>
		/// Gets the content.
		/// </summary>
		/// <returns>The content.</returns>
		/// <param name="combatant">Combatant.</param>
		public virtual UIButtonInputContent GetContent(Combatant combatant)
		{
			if (this.useAssignedButton)
			{
				Combatant combatant2;
				// combatant2 is the combatant the shown shortcut belongs to, which is used for the
				// assigned content instead of the given combatant.
				IShortcut shortcut = this.slot.GetShortcutForVisual(combatant, out combatant2);
				// An empty slot falls back to the plain button even with useAssignedButton on.
				if (shortcut != null) { return this.assignedButton.GetContent(shortcut, combatant2); }
			}
			return button.GetContent();
		}
	}
}
