using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Class research item.
	/// </summary>
	[EditorSettingInfo(name: "Class", description: "Adds a class to the user.")]
	public class ClassResearchItem : BaseResearchItem
	{
		#region Variables
		[EditorFoldout("Class Settings", "Define the class that will be added.", "")]
		[EditorEndFoldout]
		public AddClass addClass = new AddClass();
		
		[EditorFoldout("Override Content", "Optionally override the name, " +
			"description or icon of the researched class.", "", initialState = false)]
		[EditorEndFoldout]
		public OverrideLanguageContent overrideContent = new OverrideLanguageContent();
		#endregion

		#region Properties
		/// <summary>
		/// Gets the class setting of the class.
		/// </summary>
		/// <value>The class setting.</value>
		public Class Class
		{
			get
			{
				// Null when no class asset is selected, so callers must check before reading the
				// class settings.
				return (this.addClass.addClass.StoredAsset != null ? this.addClass.addClass.StoredAsset.Settings : null);
			}
		}
		
		/// <summary>
		/// Gets the id of indexable, -1 if null.
		/// </summary>
		/// <value>The identifier.</value>
		public override int ID
		{
			get
			{
				// Returns -1 rather than throwing when no class asset is selected, matching the
				// documented "-1 if null" contract.
				return (this.addClass.addClass.StoredAsset != null ? this.addClass.addClass.StoredAsset.Settings.ID : -1);
			}
		}
		#endregion
		
		#region Implemented Methods
		/// <summary>
		/// To string.
		/// </summary>
		public override string ToString()
		{
			return this.addClass.GetFoldoutInfo();
		}
		
		/// <summary>
		/// Inits the finished check.
		/// </summary>
		public override bool InitialFinishedCheck(ResearchItem researchItem, Combatant combatant)
		{
			// A combatant who already has the class counts as finished from the start, so the
			// entry cannot be researched again.
			return this.addClass.IsAdded(combatant);
		}
		
		/// <summary>
		/// Should the research be done only once?
		/// </summary>
		/// <value><c>true</c> if research once; otherwise, <c>false</c>.</value>
		public override bool ResearchOnce
		{
			get
			{
				// A class can only be added once, so repeated research of this entry is not
				// offered.
				return true;
			}
		}
		
		/// <summary>
		/// Should the number of times this has been researched be hidden in the research limit?
		/// </summary>
		/// <value><c>true</c> if research once; otherwise, <c>false</c>.</value>
		public override bool HideResearchTimesLimit
		{
			get
			{
				return true;
			}
		}
		
		/// <summary>
		/// Call when the research has been finished.
		/// </summary>
		/// <param name="researchItem">The research item.</param>
		/// <param name="combatant">The combatant.</param>
		public override void ResearchFinished(ResearchItem researchItem, Combatant combatant, MakinomSchematicAsset schematicAsset)
		{
			// The class is added before the schematic runs, so the schematic already sees the
			// combatant with the new class.
			this.addClass.Use(combatant);
			if (schematicAsset != null)
			{
				// The combatant is passed as both user and target of the schematic.
				Schematic.Play(schematicAsset, this, null, combatant, combatant, true);
			}
		}
		
		/// <summary>
		/// Gets the name of the content.
		/// </summary>
		/// <returns>The name.</returns>
		public override string GetName()
		{
			// Falls back to an empty string with no class asset; the override may still supply a
			// name from that empty base.
			string result = this.addClass.addClass.StoredAsset != null ?
				this.addClass.addClass.StoredAsset.Settings.GetName() : "";
			if (this.overrideContent.ownName == true)
			{
				result = this.overrideContent.GetName(result);
			}
			return result;
		}
		
		/// <summary>
		/// Gets the short name of the content.
		/// </summary>
		/// <returns>The short name.</returns>
		public override string GetShortName()
		{
			string result = this.addClass.addClass.StoredAsset != null ?
				this.addClass.addClass.StoredAsset.Settings.GetShortName() : "";
			if (this.overrideContent.ownShortName == true)
			{
				result = this.overrideContent.GetShortName(result);
			}
			return result;
		}
		
		/// <summary>
		/// Gets the description of the content.
		/// </summary>
		/// <returns>The description.</returns>
		public override string GetDescription()
		{
			string result = this.addClass.addClass.StoredAsset != null ?
				this.addClass.addClass.StoredAsset.Settings.GetDescription() : "";
			if (this.overrideContent.ownDescription == true)
			{
				result = this.overrideContent.GetDescription(result);
			}
			return result;
		}
		
		/// <summary>
		/// Gets the text code of an icon.
		/// </summary>
		/// <returns>The icon text code.</returns>
		public override string GetIconTextCode()
		{
			string result = this.addClass.addClass.StoredAsset != null ?
				this.addClass.addClass.StoredAsset.Settings.GetIconTextCode() : "";
			if (this.overrideContent.ownIcon == true)
			{
				// With an own icon, the override replaces the class icon outright, even when the
				// override's text code is empty.
				result = this.overrideContent.icon.Current.textCode;
			}
			return result;
		}
		
		/// <summary>
		/// Gets the icon texture of an icon, null if unsupported.
		/// </summary>
		/// <returns>The icon texture.</returns>
		public override Texture GetIconTexture()
		{
			Texture result = this.addClass.addClass.StoredAsset != null ?
				this.addClass.addClass.StoredAsset.Settings.GetIconTexture() : null;
			if (this.overrideContent.ownIcon == true)
			{
				// With an own icon, the override texture wins even if it is null, hiding the class
				// texture.
				result = this.overrideContent.icon.Current.image.texture;
			}
			return result;
		}
		
		/// <summary>
		/// Gets the icon sprite of an icon, null if unsupported.
		/// </summary>
		/// <returns>The icon sprite.</returns>
		public override Sprite GetIconSprite()
		{
			Sprite result = this.addClass.addClass.StoredAsset != null ?
				this.addClass.addClass.StoredAsset.Settings.GetIconSprite() : null;
			if (this.overrideContent.ownIcon == true)
			{
				result = this.overrideContent.icon.Current.image.sprite;
			}
			return result;
		}

		/// <summary>
		/// Gets a custom content.
		/// </summary>
		/// <returns>The custom content.</returns>
		/// <param name="contentKey">Content key.</param>
		public override string GetCustomContent(string contentKey)
		{
			// When any override custom content exists, the class's custom content is only passed
			// along as the fallback source; otherwise the class is asked directly.
			if (this.overrideContent.customContent.Length > 0)
			{
				return this.overrideContent.GetCustomContent(contentKey, this.addClass.addClass.StoredAsset != null ?
					this.addClass.addClass.StoredAsset.Settings.customContent : null);
			}
			return this.addClass.addClass.StoredAsset != null ?
				this.addClass.addClass.StoredAsset.Settings.GetCustomContent(contentKey) : "";
		}
		#endregion
		
		#region Content Checks
		/// <summary>
		/// Gets the portrait of this data.
		/// Can return null if this data is not depending on a portrait.
		/// </summary>
		/// <returns>The portrait, null if there is no portrait.</returns>
		/// <param name="portraitType">The portrait type.</param>
		public override IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return this.addClass.addClass.StoredAsset != null ?
				this.addClass.addClass.StoredAsset.Settings.GetPortrait(portraitType) : null;
		}
		
		/// <summary>
		/// Gets the shortcut from the user, null if not added.
		/// </summary>
		/// <param name="combatant">The user.</param>
		public override IShortcut GetShortcutFromUser(Combatant combatant)
		{
			// Looks up the added class on the combatant; yields null when no class asset is
			// selected, without touching the combatant.
			return this.addClass.addClass.StoredAsset != null ?
				combatant.Class.GetClass(this.addClass.addClass.StoredAsset.Settings) : null;
		}
		#endregion
	}
}
