namespace VeldaRia.ORKFramework
{
	using System;
	using VeldaRia.Makinom;
    
	/// <summary>
	/// Action combo settings.
	/// </summary>
	[Serializable]
	public class ActionComboSettings : BaseIndexData
	{
		[EditorHelp("Name", "The name of the action combo.", ""), 
		EditorFoldout("Base Settings", "Base settings of this action combo.", ""),
		EditorWidth(true)]
		public string name = "";
		/// <summary>
		/// Defaults to Always, so the combo time keeps running for the whole turn unless changed.
		/// </summary>
		[EditorHelp("Decrease Time", "" +
			"Select when the available time of combo actions will decrease:\n" +
			"- Always: Always during a combatant's turn.\n" +
			"- While Choosing: While the combatant is selecting an action.\n" +
			"- While In Action: While the combatant is performing an action.", ""),
		EditorEndFoldout]
		public ActionTimeDecreaseType decreaseTime = ActionTimeDecreaseType.Always;
		/// <summary>
		/// noRemoveCount keeps at least one stage, so stage 0, the reset target on a mismatch or
		/// timeout, always exists.
		/// </summary>
		[EditorArray("Add Stage", "Adds an action combo stage.", "",
			"Remove", "Removes this stage.", "",
			isMove = true, isCopy = true, noRemoveCount = 1, foldout = true, 
			foldoutText = new string[]{"Stage", "" +
				"Define the actions that can trigger this stage " +
				"and optional actions that replace them.\n" +
				"The stage is reset to stage 0 (first stage) when the action " +
				"doesn't match one of the required actions or the available time runs out.",
				""
			}
		)]
		public ActionComboStageSettings[] action = new ActionComboStageSettings[]{
			new ActionComboStageSettings()
		};
		
		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ActionComboSettings"/> class.
		/// </summary>
		public ActionComboSettings()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ActionComboSettings"/> class.
		/// </summary>
		/// <param name="name">Name.</param>
		public ActionComboSettings(string name)
			: base(name)
		{
			// The base class and this field both receive the name; EditorName reads and writes
			// this field.
			this.name = name;
		}

		/// <summary>
		/// Gets or sets the name of the <see cref="VeldaRia.ORKFramework.ActionComboSettings"/> in the editor.
		/// </summary>
		/// <value>The name of the editor.</value>
		public override string EditorName {
			// EditorName and name are the same value, so renaming in the editor renames the combo.
			get {
                return name;
			}
			set {
                name = value;
			}
		}
	}
}
