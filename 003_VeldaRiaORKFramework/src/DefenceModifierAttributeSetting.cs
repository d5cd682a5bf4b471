using System;

using UnityEngine;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[Serializable()]
	/// <summary>
	/// Represents an attribute of a defence modifier setting.
	/// </summary>
	public class DefenceModifierAttributeSetting : BaseLanguageData, ITypeContent, IFoldoutInfo
	{
		[EditorHelp("Start Value", "The start value of this attribute.\nCan be overridden by classes and combatants.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Value Settings")]
		/// <summary>
		/// The start value.
		/// </summary>
		public float startValue = 100.0f;
		
		/// <summary>
		/// When set, the attribute's own flying texts replace the modifier-wide ones.
		/// </summary>
		[EditorHelp("Own Flying Text", "Override the defence modifier's immunity flying text.", "")]
		[EditorFoldout("Immunity Flying Text", "The flying text is displayed when a combatant is immunte to damage due to this attribute being 0 (attacker's attribute value).", "")]
		/// <summary>
		/// True = own immunity flying text.
		/// </summary>
		public bool ownImmunityFlyingText = false;

		[EditorSeparator()]
		[EditorEndFoldout()]
		[EditorArray("Add Flying Text", "Add flying text settings.",
		             "", "Remove", "Remove this flying text settings.", "", isCopy = true, isMove = true, foldout = true,
		             foldoutText=new string[]{"Flying Text", "Define the flying texts that will be displayed and for which group they're used.", ""})]
		[EditorCondition("ownImmunityFlyingText", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		/// <summary>
		/// The immunity flying text.
		/// </summary>
		public AlliedStateSettings<FlyingTextContent>[] immunityFlyingText;


		[EditorHelp("Own Bonus Display", "This defence modifier attribute overrides the default 'Bonus Display' for defence modifiers defined in 'UI > Text Display Settings'.")]
		[EditorFoldout("Defence Modifier Bonus Display", "Define how defence modifier bonuses will be displayed when using the '<defencemodifier>' text code in the bonus text.", "")]
		/// <summary>
		/// True = own bonus display.
		/// </summary>
		public bool ownBonusDisplay = false;
		
		[EditorEndFoldout()]
		[EditorCondition("ownBonusDisplay", true)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		/// <summary>
		/// The bonus display.
		/// </summary>
		public ModifierBonusTexts bonusDisplay;

		/// <summary>
		/// The base modifier.
		/// </summary>
		private DefenceModifierSetting baseModifier = null;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DefenceModifierAttributeSetting"/> class.
		/// </summary>
		public DefenceModifierAttributeSetting()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DefenceModifierAttributeSetting"/> class.
		/// </summary>
		/// <param name="name">The setting's name.</param>
		public DefenceModifierAttributeSetting(string name) : base(name)
		{
		}
		#endregion
		#region Gets

		/// <summary>
		/// Gets the foldout info.
		/// </summary>
		/// <returns>The foldout info.</returns>
		public virtual string GetFoldoutInfo()
		{
			return this.GetName();
		}

		/// <summary>
		/// Sets the base modifier.
		/// </summary>
		/// <param name="modifier">Modifier.</param>
		public void SetBaseModifier(DefenceModifierSetting modifier)
		{
			// Set by the owning setting's SetSubIDs; null until then.
			this.baseModifier = modifier;
		}
		#endregion

		#region ITypeContent implementation
		/// <summary>
		/// Gets the content object of the type.
		/// </summary>
		/// <returns>The type content.</returns>
		public IContent GetTypeContent()
		{
			// Returns the owning defence modifier, or null before SetSubIDs has run.
			return this.baseModifier;
		}
		#endregion
	}
}
