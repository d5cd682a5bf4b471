/*
 * Describes an AI type entry whose editor fields turn on per-type overrides for shortcut UI,
 * notifications and console texts. Each override pairs a bool flag with settings that the editor
 * shows only while that flag is true. HasSubTypes looks through the whole ORK.AITypes list for any
 * entry whose ParentType is this instance. AITypeAsset wraps an AIType as a project asset with a
 * fixed data name.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using VeldaRia.ORKFramework.UI;

namespace VeldaRia.ORKFramework.AI
{
	/// <summary>
	/// An AI type: separates AI behaviours and AI rulesets (e.g. in menus and inventories).
	/// </summary>
	[EditorLanguageExport("AIType")]
	public class AIType : BaseSubTypeData<AITypeAsset, AIType>
	{
		/// <summary>
		/// The foldout opened here is closed on rulesetShortcutUI, so both shortcut UI overrides
		/// sit in one "UI Settings" group.
		/// </summary>
		[EditorHelp("Own Behaviour Shortcut UI", "Use a different shortcut UI setup for AI behaviours of this AI type.")]
		[EditorFoldout("UI Settings", "Define UI related settings for AI behaviours and AI rulesets of this AI type.", "")]
		public bool behaviourOwnShortcutUI = false;

		/// <summary>
		/// This field has no initializer, unlike the flags. It is marked EditorAutoInit and is
		/// shown only while behaviourOwnShortcutUI is true.
		/// </summary>
		[EditorCondition("behaviourOwnShortcutUI", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public UIShortcutSettings behaviourShortcutUI;

		[EditorHelp("Own Ruleset Shortcut UI", "Use a different shortcut UI setup for AI rulesets of this AI type.")]
		public bool rulesetOwnShortcutUI = false;

		/// <summary>
		/// One attribute stack closes the UI Settings foldout and also opens and closes the
		/// rulesetOwnShortcutUI condition for this field.
		/// </summary>
		[EditorEndFoldout]
		[EditorCondition("rulesetOwnShortcutUI", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public UIShortcutSettings rulesetShortcutUI;

		[EditorHelp("Own Behaviour Notifications", "Use own notifications when AI behaviours of this AI type are added or removed.", "")]
		public bool behaviourOwnNotifications = false;

		/// <summary>
		/// The condition opened here stays open until behaviourRemovedNotification, so the added
		/// and removed notifications are both governed by one flag.
		/// </summary>
		[EditorCondition("behaviourOwnNotifications", true)]
		[EditorAutoInit]
		public AINotification behaviourAddedNotification;

		[EditorEndCondition]
		[EditorAutoInit]
		public AINotification behaviourRemovedNotification;

		[EditorHelp("Own Behaviour Add Text", "Use an own console text when AI behaviours of this AI type are added.", "")]
		public bool behaviourOwnConsoleAdd = false;

		[EditorCondition("behaviourOwnConsoleAdd", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextAI behaviourConsoleAdd;

		[EditorHelp("Own Behaviour Remove Text", "Use an own console text when AI behaviours of this AI type are removed.", "")]
		public bool behaviourOwnConsoleRemove = false;

		[EditorCondition("behaviourOwnConsoleRemove", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextAI behaviourConsoleRemove;

		[EditorHelp("Own Ruleset Notifications", "Use own notifications when AI rulesets of this AI type are added or removed.", "")]
		public bool rulesetOwnNotifications = false;

		/// <summary>
		/// Rulesets use the same pairing: this condition covers both the added and the removed
		/// notification.
		/// </summary>
		[EditorCondition("rulesetOwnNotifications", true)]
		[EditorAutoInit]
		public AINotification rulesetAddedNotification;

		[EditorEndCondition]
		[EditorAutoInit]
		public AINotification rulesetRemovedNotification;

		[EditorHelp("Own Ruleset Add Text", "Use an own console text when AI rulesets of this AI type are added.", "")]
		public bool rulesetOwnConsoleAdd = false;

		[EditorCondition("rulesetOwnConsoleAdd", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextAI rulesetConsoleAdd;

		[EditorHelp("Own Ruleset Remove Text", "Use an own console text when AI rulesets of this AI type are removed.", "")]
		public bool rulesetOwnConsoleRemove = false;

		[EditorCondition("rulesetOwnConsoleRemove", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ConsoleTextAI rulesetConsoleRemove;

		/// <summary>
		/// Creates a new AI type.
		/// </summary>
		public AIType()
		{
		}

		/// <summary>
		/// Creates a new AI type.
		/// </summary>
		/// <param name="name">The name.</param>
		public AIType(string name) : base(name)
		{
		}

		/// <summary>
		/// True when any AI type names this one as its parent.
		/// </summary>
		/// <returns><c>true</c> if it has sub types.</returns>
		public override bool HasSubTypes()
		{
			// Each registered AI type is checked by index, so the cost grows with the number of AI
			// types. The comparison is by reference to this instance.
			for (int i = 0; i < ORK.AITypes.Count; i++)
			{
				if (ORK.AITypes.Get(i).ParentType == this)
				{
					// Stops at the first match found.
					return true;
				}
			}
			// Also returned when ORK.AITypes is empty.
			return false;
		}
	}

	/// <summary>
	/// Asset wrapper that stores an AI type.
	/// </summary>
	public class AITypeAsset : MakinomGenericAsset<AIType>
	{
		public override string DataName
		{
			get
			{
				// The same label is returned for every AITypeAsset, whatever AI type it stores.
				return "AI Type";
			}
		}
	}
}
