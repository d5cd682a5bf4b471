using UnityEngine;

using VeldaRia.Makinom;
using VeldaRia.Makinom.Schematics;
using VeldaRia.ORKFramework;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Status effect research item.
	/// Changes a status effect on the user.
	/// </summary>
	[EditorSettingInfo("Status Effect", "Changes a status effect on the user.")]
	public class StatusEffectResearchItem : BaseResearchItem
	{
		[EditorFoldout("Status Effect Settings", "Define the status effect change that will be used.", "")]
		[EditorEndFoldout()]
		public StatusEffectChange effect = new StatusEffectChange();
		
		[EditorFoldout("Override Content", "Optionally override the name, description or icon of the researched status effect.", "", initialState = false)]
		[EditorEndFoldout()]
		public OverrideLanguageContent overrideContent = new OverrideLanguageContent();
		
		/// <summary>
		/// To string.
		/// </summary>
		public override string ToString()
		{
			return this.effect.ToString();
		}
		
		// returns the base settings of this item
		// returns null if invalid
		public virtual BaseLanguageData GetSettings()
		{
			// Either the effect type or a single effect is selected; a missing asset gives null,
			// which callers treat as no settings.
			if(this.effect.useType)
			{
				if(this.effect.type.StoredAsset != null)
				{
					return this.effect.type.StoredAsset.Settings;
				}
			}
			else if(this.effect.effect.StoredAsset != null)
			{
				return this.effect.effect.StoredAsset.Settings;
			}
			return null;
		}
		
		/// <summary>
		/// Occurs when a research has finished.
		/// </summary>
		public override void ResearchFinished(ResearchItem researchItem,
			Combatant combatant, MakinomSchematicAsset schematicAsset)
		{
			// The combatant changes its own status effect, acting as both user and target.
			this.effect.ChangeEffect(combatant, combatant, false, this, null, null);
			
			if(schematicAsset != null)
			{
				// play schematic
				Schematic.Play(schematicAsset, this, null, combatant, combatant, true);
			}
		}
		
		/// <summary>
		/// Gets the unique id of this object.
		/// </summary>
		public override int ID
		{
			get
			{
				BaseLanguageData settings = this.GetSettings();
				// -1 stands for no status effect or type being selected.
				return settings != null? settings.ID : -1;
			}
		}
		
		/// <summary>
		/// Gets the name of this object.
		/// </summary>
		public override string GetName()
		{
			BaseLanguageData settings = this.GetSettings();
			string name = settings != null? settings.GetName() : "";
			
			// Overrides only apply when their flag is set; otherwise the researched effect's text
			// is used, or an empty string without settings.
			if(this.overrideContent.ownName)
			{
				name = this.overrideContent.GetName(name);
			}
			return name;
		}
		
		/// <summary>
		/// Gets the short name of this object.
		/// </summary>
		public override string GetShortName(Combatant owner)
		{
			BaseLanguageData settings = this.GetSettings();
			string name = settings != null? settings.GetShortName() : "";
			
			if(this.overrideContent.ownShortName)
			{
				name = this.overrideContent.GetShortName(name);
			}
			return name;
		}
		
		/// <summary>
		/// Gets the short name of this object.
		/// </summary>
		public override string GetShortName()
		{
			BaseLanguageData settings = this.GetSettings();
			string name = settings != null? settings.GetShortName() : "";
			
			if(this.overrideContent.ownShortName)
			{
				name = this.overrideContent.GetShortName(name);
			}
			return name;
		}
		
		/// <summary>
		/// Gets the description for this object.
		/// </summary>
		public override string GetDescription(Combatant owner)
		{
			BaseLanguageData settings = this.GetSettings();
			string desc = settings != null? settings.GetDescription() : "";
			
			if(this.overrideContent.ownDescription)
			{
				desc = this.overrideContent.GetDescription(desc);
			}
			return desc;
		}
		
		/// <summary>
		/// Gets the description for this object.
		/// </summary>
		public override string GetDescription()
		{
			BaseLanguageData settings = this.GetSettings();
			string desc = settings != null? settings.GetDescription() : "";
			
			if(this.overrideContent.ownDescription)
			{
				desc = this.overrideContent.GetDescription(desc);
			}
			return desc;
		}
		
		/// <summary>
		/// Gets the icon texture code of this object.
		/// </summary>
		public override string GetIconTextCode()
		{
			BaseLanguageData settings = this.GetSettings();
			string icon = settings != null? settings.GetIconTextCode() : "";
			
			if(this.overrideContent.ownIcon)
			{
				// The override icon replaces the base icon wholesale, even when the override entry
				// is empty.
				icon = this.overrideContent.icon.Current.textCode;
			}
			return icon;
		}
		
		/// <summary>
		/// Gets the icon texture of this object.
		/// </summary>
		public override Texture GetIconTexture()
		{
			BaseLanguageData settings = this.GetSettings();
			Texture tex = settings != null? settings.GetIconTexture() : null;
			
			if(this.overrideContent.ownIcon)
			{
				tex = this.overrideContent.icon.Current.image.texture;
			}
			return tex;
		}
		
		/// <summary>
		/// Gets the icon sprite of this object.
		/// </summary>
		public override Sprite GetIconSprite()
		{
			BaseLanguageData settings = this.GetSettings();
			Sprite icon = settings != null? settings.GetIconSprite() : null;
			
			if(this.overrideContent.ownIcon)
			{
				icon = this.overrideContent.icon.Current.image.sprite;
			}
			return icon;
		}
		
		/// <summary>
		/// Gets the custom content of this item.
		/// </summary>
		public override string GetCustomContent(string contentKey)
		{
			BaseLanguageData settings = this.GetSettings();
			// Any override custom content takes priority; the base content is passed along so the
			// override can fall back to it.
			if(this.overrideContent.customContent.Length > 0)
			{
				return this.overrideContent.GetCustomContent(contentKey,
					settings != null? settings.customContent : null);
			}
			return settings != null? settings.GetCustomContent(contentKey) : "";
		}
		
		/// <summary>
		/// Gets the type content of this object.
		/// </summary>
		public override IContent GetTypeContent()
		{
			// Only a single effect has type content; selecting by type always returns null.
			if(!this.effect.useType && this.effect.effect.StoredAsset != null)
			{
				return this.effect.effect.StoredAsset.Settings.GetTypeContent();
			}
			return null;
		}
		
		/// <summary>
		/// Gets the preview object for this setting.
		/// </summary>
		/// <param name="setting">Settings of this item.</param>
		/// <param name="combatant">Combatant.</param>
		/// <param name="selectedPreview">Currently selected preview information.</param>
		public override StatusPreview GetPreview(ResearchItemSetting setting, Combatant combatant, PreviewSelection selectedPreview)
		{
			StatusPreview preview = null;
			// A preview is only built when the selected preview belongs to this combatant;
			// otherwise null is returned.
			if(selectedPreview.User == combatant)
			{
				preview = new StatusPreview(combatant, selectedPreview);
				
				// Order matters: effect changes, then costs, then current values are gathered
				// before the combined values are checked.
				this.effect.GetChangeInfo(preview.statusChanges, combatant, combatant, null);
				
				// add costs
				setting.GetCostPreview(combatant, preview);
				
				// add status values
				combatant.Status.PreviewCombinedStatusValues(preview);
				
				// check status values
				preview.statusChanges.CheckStatusValues();
			}
			
			return preview;
		}
	}
}
