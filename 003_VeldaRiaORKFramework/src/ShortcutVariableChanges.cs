using System;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// The variable settings of a shortcut's content (e.g. an item or ability level):
	/// changes when the shortcut is created or updated, saving and text usage of its variables.
	/// </summary>
	public class ShortcutVariableChanges : BaseData
	{
		/// <summary>
		/// Use the variables in the description.
		/// </summary>
		[EditorHelp("Use In Description", "Variable text codes in the description are replaced by the shortcut's variables.", "")]
		public bool useVariableDescription = false;

		/// <summary>
		/// Use the variables in custom content.
		/// </summary>
		[EditorHelp("Use In Custom Content", "Variable text codes in custom content are replaced by the shortcut's variables.", "")]
		public bool useVariableCustomContent = false;

		/// <summary>
		/// Save the variables with the shortcut.
		/// </summary>
		[EditorHelp("Save Variables", "The shortcut's variables are saved with the shortcut.", "")]
		[EditorSeparator]
		public bool variableSave = true;

		/// <summary>
		/// Use the saved variables when loading.
		/// </summary>
		[EditorHelp("Use When Loading", "The saved variables are used when loading the shortcut.\n" +
			"If disabled, the variables are initialized anew.", "")]
		[EditorCondition("variableSave", true)]
		[EditorEndCondition]
		public bool variableUseWhenLoading = true;

		/// <summary>
		/// The variable changes used when the shortcut's variables are initialized.
		/// </summary>
		[EditorFoldout("Init Variable Changes", "Changes the shortcut's variables when they are initialized.", "")]
		[EditorEndFoldout]
		public VariableSetter<GameObjectSelection> variableChanges = new VariableSetter<GameObjectSelection>();

		/// <summary>
		/// Use variable changes when the shortcut is updated.
		/// </summary>
		[EditorHelp("Use Update Changes", "Change the shortcut's variables each time the shortcut is updated.", "")]
		public bool useUpdateChanges = false;

		/// <summary>
		/// The variable changes used when the shortcut is updated.
		/// </summary>
		[EditorFoldout("Update Variable Changes", "Changes the shortcut's variables each time it is updated.", "")]
		[EditorEndFoldout]
		[EditorCondition("useUpdateChanges", true)]
		[EditorEndCondition]
		public VariableSetter<GameObjectSelection> updateVariableChanges = new VariableSetter<GameObjectSelection>();

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ShortcutVariableChanges()
		{
		}

		/// <summary>
		/// Gets if update variable changes are used and have changes.
		/// </summary>
		public virtual bool HasUpdateChanges
		{
			get
			{
				return this.useUpdateChanges && this.updateVariableChanges.HasChanges;
			}
		}
	}
}
