using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.ORKFramework
{
#pragma warning disable 0162 // unreachable code detected
	/// <summary>
	/// This research item doesn't research anything (e.g. used for research requirements only
	/// or to define a starting schematic).
	/// </summary>
	[EditorSettingInfo("None",
		"Nothing will be researched (e.g. can be used for requirements or starting schematics).")]
	public class NoneResearchItem : BaseResearchItem
	{
		/// <summary>
		/// The language based content.
		/// </summary>
		[EditorFoldout("Content Information", "Define the name, description and icon of this research item.")]
		public LanguageData<ContentInformation> languageContent = new LanguageData<ContentInformation>();
		
		/// <summary>
		/// Custom content.
		/// </summary>
		[EditorFoldout("Custom Content", "Custom content information can be displayed via text codes.")]
		[EditorArray("Add Custom Content", "Adds a custom content information.", "",
			"Remove", "Removes this custom content", "",
			isCopy = true, isMove = true, foldout = true,
			foldoutText = new string[] { "Custom Content", "Custom content can be displayed via text codes using the content key.", "" })]
		[EditorEndFoldout(2)]
		public CustomContentInformation[] customContent = new CustomContentInformation[0];

		/// <summary>
		/// Initializes a new instance of the <see cref="NoneResearchItem"/> class.
		/// </summary>
		public NoneResearchItem() { }
		
		/// <summary>
		/// Returns the display text.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			string name = this.GetName();
			// An empty name falls back to "None" so the entry stays recognizable in lists.
			return (name != "") ? name : "None";
		}

		/// <summary>
		/// Researching this item is finished.
		/// </summary>
		/// <param name="researchItem">The research item object.</param>
		/// <param name="combatant">The combatant.</param>
		/// <param name="schematicAsset">The schematic.</param>
		public override void ResearchFinished(ResearchItem researchItem, Combatant combatant, MakinomSchematicAsset schematicAsset)
		{
			if (schematicAsset != null)
			{
				// Nothing is learned here, so the schematic only gets this item and the combatant
				// as user and target, with no shortcut data.
				Schematic.Play(schematicAsset, this, null, combatant, combatant, true);
			}
		}
		
		/// <summary>
		/// Gets the researched name (runtime).
		/// </summary>
		/// <returns>The name.</returns>
		public override string GetName()
		{
			// All content is read from the current language's entry.
			return this.languageContent.Current.name;
		}
		
		/// <summary>
		/// Gets the researched short name (runtime).
		/// </summary>
		/// <returns>The name.</returns>
		public override string GetShortName()
		{
			return this.languageContent.Current.ShortName;
		}
		
		/// <summary>
		/// Gets the researched description (runtime).
		/// </summary>
		/// <returns>The description.</returns>
		public override string GetDescription()
		{
			return this.languageContent.Current.description;
		}
		
		/// <summary>
		/// Gets the researched icon's sprite (runtime).
		/// </summary>
		/// <returns>The icon's sprite;</returns>
		public override Sprite GetIconSprite()
		{
			return this.languageContent.Current.icon.image.sprite;
		}
		
		/// <summary>
		/// Gets the researched icon's texture (runtime).
		/// </summary>
		/// <returns>The icon's texture;</returns>
		public override Texture GetIconTexture()
		{
			return this.languageContent.Current.icon.image.texture;
		}

		/// <summary>
		/// Gets the researched icon text code (runtime).
		/// </summary>
		/// <returns>The icon's text code.</returns>
		public override string GetIconTextCode()
		{
			return this.languageContent.Current.icon.textCode;
		}
		
		/// <summary>
		/// Gets the content by its key (runtime).
		/// </summary>
		/// <param name="contentKey">The content key.</param>
		/// <returns>The content.</returns>
		public override string GetCustomContent(string contentKey)
		{
			// The first entry with a matching key wins, so later duplicates are ignored.
			for (int i = 0; i < this.customContent.Length; i++)
			{
				if (this.customContent[i].contentKey == contentKey)
				{
					return this.customContent[i].content.Current;
				}
			}
			// An unknown key yields an empty string rather than null.
			return "";
		}
	}
#pragma warning restore 0162
}
