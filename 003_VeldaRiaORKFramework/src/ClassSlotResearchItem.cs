using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Class slot research item.
	/// </summary>
	[EditorSettingInfo(name: "Class Slot", description: "Adds a class slot to the user.")]
	public class ClassSlotResearchItem : BaseResearchItem
	{
		#region Variables
		[EditorFoldout("Class Slot Settings", "Define the class slot that will be added.", "")]
		[EditorEndFoldout]
		public InitialClassSlot classSlot = new InitialClassSlot();
		
		[EditorFoldout("Override Content", "Optionally override the name, " +
			"description or icon of the researched class slot.", "", initialState = false)]
		[EditorEndFoldout]
		public OverrideLanguageContent overrideContent = new OverrideLanguageContent();
		#endregion

		#region Properties
		/// <summary>
		/// Gets the class slot setting of the class slot.
		/// </summary>
		/// <value>The class slot setting.</value>
		public ClassSlotSetting ClassSlot
		{
			get
			{
				// Null when no class slot asset is selected, so callers must check before reading
				// the slot settings.
				return (this.classSlot.classSlot.StoredAsset != null ? this.classSlot.classSlot.StoredAsset.Settings : null);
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
				// Returns -1 rather than throwing when no class slot asset is selected.
				return (this.classSlot.classSlot.StoredAsset != null ? this.classSlot.classSlot.StoredAsset.Settings.ID : -1);
			}
		}
		#endregion
		
		#region Implemented Methods
		/// <summary>
		/// To string.
		/// </summary>
		public override string ToString()
		{
			return this.classSlot.GetFoldoutInfo();
		}
		
		/// <summary>
		/// Inits the finished check.
		/// </summary>
		public override bool InitialFinishedCheck(ResearchItem researchItem, Combatant combatant)
		{
			// A combatant who already has the slot counts as finished from the start, so the entry
			// cannot be researched again.
			return this.classSlot.IsAdded(combatant);
		}
		
		/// <summary>
		/// Should the research be done only once?
		/// </summary>
		/// <value><c>true</c> if research once; otherwise, <c>false</c>.</value>
		public override bool ResearchOnce
		{
			get
			{
				// A slot can only be added once, so repeated research of this entry is not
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
			// The slot is added before the schematic runs, so the schematic already sees it on the
			// combatant.
			this.classSlot.Use(combatant);
			if (schematicAsset != null)
			{
				Schematic.Play(schematicAsset, this, null, combatant, combatant, true);
			}
		}
		
		/// <summary>
		/// Gets the name of the content.
		/// </summary>
		/// <returns>The name.</returns>
		public override string GetName()
		{
			string result = this.classSlot.classSlot.StoredAsset != null ?
				this.classSlot.classSlot.StoredAsset.Settings.GetName() : "";
			// Falls back to an empty string with no slot asset; the override may still supply a
			// name from that empty base.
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
			string result = this.classSlot.classSlot.StoredAsset != null ?
				this.classSlot.classSlot.StoredAsset.Settings.GetShortName() : "";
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
			string result = this.classSlot.classSlot.StoredAsset != null ?
				this.classSlot.classSlot.StoredAsset.Settings.GetDescription() : "";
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
			string result = this.classSlot.classSlot.StoredAsset != null ?
				this.classSlot.classSlot.StoredAsset.Settings.GetIconTextCode() : "";
			// With an own icon, the override replaces the slot icon outright, even when its text
			// code is empty.
			if (this.overrideContent.ownIcon == true)
			{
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
			Texture result = this.classSlot.classSlot.StoredAsset != null ?
				this.classSlot.classSlot.StoredAsset.Settings.GetIconTexture() : null;
			if (this.overrideContent.ownIcon == true)
			{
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
			Sprite result = this.classSlot.classSlot.StoredAsset != null ?
				this.classSlot.classSlot.StoredAsset.Settings.GetIconSprite() : null;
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
			// When any override custom content exists, the slot's custom content is only passed
			// along as the fallback source; otherwise the slot is asked directly.
			if (this.overrideContent.customContent.Length > 0)
			{
				return this.overrideContent.GetCustomContent(contentKey, this.classSlot.classSlot.StoredAsset != null ?
					this.classSlot.classSlot.StoredAsset.Settings.customContent : null);
			}
			return this.classSlot.classSlot.StoredAsset != null ?
				this.classSlot.classSlot.StoredAsset.Settings.GetCustomContent(contentKey) : "";
		}
		#endregion
	}
}
