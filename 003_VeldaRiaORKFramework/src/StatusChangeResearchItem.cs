using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status change research item.
	/// Performs the given status changes on the user.
	/// </summary>
	[EditorSettingInfo("Status Change", "Performs defined status changes on the user.")]
	public class StatusChangeResearchItem : BaseResearchItem
	{
		[EditorFoldout("Content Information", "Define the name, description and icon of this research item.")]
		public LanguageData<ContentInformation> languageContent = new LanguageData<ContentInformation>();
		
		[EditorFoldout("Custom Content", "Custom content information can be displayed via text codes.")]
		[EditorArray("Add Custom Content", "Adds a custom content information.", "",
			"Remove", "Removes this custom content", "", isCopy = true, isMove = true,
			foldout = true, foldoutText = new string[] {
				"Custom Content",
				"Custom content can be displayed via text codes using the content key.", ""})]
		[EditorEndFoldout(2)]
		public CustomContentInformation[] customContent = new CustomContentInformation[0];
		
		public SimpleStatusChange statusChange = new SimpleStatusChange();
		
		/// <summary>
		/// To string.
		/// </summary>
		public override string ToString()
		{
			string name = this.GetName();
			// Falls back to a fixed label when the current language has an empty name.
			return name != ""? name : "Status Change";
		}
		
		/// <summary>
		/// Occurs when a research has finished.
		/// </summary>
		public override void ResearchFinished(ResearchItem researchItem,
			Combatant combatant, MakinomSchematicAsset schematicAsset)
		{
			// Status changes are applied before the schematic starts, so the schematic sees the
			// changed values.
			this.statusChange.Use(combatant);
			
			if(schematicAsset != null)
			{
				// play schematic
				Schematic.Play(schematicAsset, this, null, combatant, combatant, true);
			}
		}
		
		/// <summary>
		/// Gets the name of this object.
		/// </summary>
		public override string GetName()
		{
			return (string) this.languageContent.Current.name;
		}
		
		/// <summary>
		/// Gets the short name of this object.
		/// </summary>
		public override string GetShortName()
		{
			return this.languageContent.Current.ShortName;
		}
		
		/// <summary>
		/// Gets the description for this object.
		/// </summary>
		public override string GetDescription()
		{
			return (string) this.languageContent.Current.description;
		}
		
		/// <summary>
		/// Gets the icon sprite of this object.
		/// </summary>
		public override Sprite GetIconSprite()
		{
			// All content getters read the current language entry, so results change with the
			// active language.
			return this.languageContent.Current.icon.image.sprite;
		}
		
		/// <summary>
		/// Gets the icon texture of this object.
		/// </summary>
		public override Texture GetIconTexture()
		{
			return this.languageContent.Current.icon.image.texture;
		}
		
		/// <summary>
		/// Gets the icon texture code of this object.
		/// </summary>
		public override string GetIconTextCode()
		{
			return this.languageContent.Current.icon.textCode;
		}
		
		/// <summary>
		/// Gets the custom content of this item.
		/// </summary>
		/// <param name="contentKey">Content key.</param>
		public override string GetCustomContent(string contentKey)
		{
			// First matching key wins; an unknown key gives an empty string.
			for(int i = 0; i < this.customContent.Length; i++)
			{
				if(this.customContent[i].contentKey == contentKey)
				{
					return (string) this.customContent[i].content.Current;
				}
			}
			return "";
		}
	}
}
