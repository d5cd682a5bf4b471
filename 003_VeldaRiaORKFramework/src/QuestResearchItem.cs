/*
 * Defines a research item that adds a selected quest to the player's quest list when its research
 * finishes, and can also play a schematic. It counts as finished from the start when the player
 * already has the quest, and it reports ResearchOnce and HideResearchTimesLimit as true. Name,
 * short name, description, icon and custom content come from the quest's settings, and each can be
 * replaced through overrideContent. When no quest asset is stored, the getters fall back to empty
 * strings, null or -1 instead of touching the settings.
 */
using VeldaRia.Makinom;
using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{
	[VeldaRia.Makinom.EditorSettingInfo("Quest", "Adds a quest to the player's quest list.")]
	public class QuestResearchItem : BaseResearchItem
	{
		[VeldaRia.Makinom.EditorHelp("Quest", "Select the quest that will be added", "")]
		[VeldaRia.Makinom.EditorFoldout("Quest Settings", "Define the quest that will be added.", "")]
		public Makinom.AssetSelection<QuestAsset> quest = new Makinom.AssetSelection<QuestAsset>();
		
		[VeldaRia.Makinom.EditorHelp("Ignore Requirements", "The quest's requirements will be ignored.", "")]
		public bool ignoreRequirements = false;
		
		[VeldaRia.Makinom.EditorHelp("Show Notification", "Show the quest's add notification.", "")]
		public bool showNotification = true;
		
		[VeldaRia.Makinom.EditorHelp("Show Console", "Show the quest's add text in the console.", "")]
		[VeldaRia.Makinom.EditorEndFoldout]
		public bool showConsole = true;
		
		/// <summary>
		/// Each part applies only when its own flag (ownName, ownShortName, ownDescription,
		/// ownIcon) is set; custom content applies when the override has any entries.
		/// </summary>
		[VeldaRia.Makinom.EditorFoldout("Override Content", "Optionally override the name, description or icon of the researched quest.", "", initialState = false)]
		[VeldaRia.Makinom.EditorEndFoldout]
		public OverrideLanguageContent overrideContent = new OverrideLanguageContent();
	
		public QuestResearchItem()
		{}
		
		public override string ToString()
		{
			// Falls back to the fixed label "Quest" when no quest is selected.
			return this.quest.StoredAsset != null ? this.quest.ToString() : "Quest";
		}
		
		public override bool InitialFinishedCheck(ResearchItem researchItem, Combatant combatant)
		{
			// Marks the item finished up front if the player already has the quest; with no quest
			// selected it is never finished this way.
			return this.quest.StoredAsset != null ? ORK.Game.Quests.HasQuest(this.quest.StoredAsset.Settings) : false;
		}
		
		public override bool ResearchOnce
		{
			get {
				return true;
			}
		}
		
		public override bool HideResearchTimesLimit
		{
			get {
				return true;
			}
		}
		
		public override void ResearchFinished(ResearchItem researchItem, Combatant combatant, VeldaRia.Makinom.MakinomSchematicAsset schematicAsset)
		{
			if (this.quest.StoredAsset != null) {
				// The three flags are passed straight through and control requirement checks, the
				// add notification and the console text.
				ORK.Game.Quests.AddQuest(this.quest.StoredAsset.Settings, this.ignoreRequirements, this.showNotification, this.showConsole);
			}
			// The schematic plays whether or not a quest was added, and receives this item and the
			// researching combatant.
			if (schematicAsset != null) {
				Makinom.Schematics.Schematic.Play(schematicAsset, this, null, combatant, combatant, true);
			}
		}
		
		public QuestSetting Quest {
			get {
				return this.quest.StoredAsset != null ? this.quest.StoredAsset.Settings : null;
			}
		}
		
		public override int ID {
			get {
				// -1 when no quest is selected.
				return this.quest.StoredAsset != null ? this.quest.StoredAsset.Settings.ID : -1;
			}
		}
		
		public override string GetName()
		{
			string text = this.quest.StoredAsset != null ? this.quest.StoredAsset.Settings.GetName() : "";
			// The quest's own name, or an empty string without a quest, is handed to the override
			// call.
			if (this.overrideContent.ownName) {
				text = this.overrideContent.GetName(text);
			}
			return text;
		}
		
		public override string GetShortName()
		{
			string text = this.quest.StoredAsset != null ? this.quest.StoredAsset.Settings.GetShortName() : "";
			if (this.overrideContent.ownShortName) {
				text = this.overrideContent.GetShortName(text);
			}
			return text;
		}
		
		public override string GetDescription()
		{
			string text = this.quest.StoredAsset != null ? this.quest.StoredAsset.Settings.GetDescription() : "";
			if (this.overrideContent.ownDescription) {
				text = this.overrideContent.GetDescription(text);
			}
			return text;
		}
		
		public override string GetIconTextCode()
		{
			string text = this.quest.StoredAsset != null ? this.quest.StoredAsset.Settings.GetIconTextCode() : "";
			// Unlike the text getters, the icon override replaces the value outright with the
			// override icon's text code and does not receive the quest's value; the texture and
			// sprite getters below work the same way.
			if (this.overrideContent.ownIcon) {
				text = this.overrideContent.icon.Current.textCode;
			}
			return text;
		}
		
		public override Texture GetIconTexture()
		{
			Texture texture = this.quest.StoredAsset != null ? this.quest.StoredAsset.Settings.GetIconTexture() : null;
			if (this.overrideContent.ownIcon) {
				texture = this.overrideContent.icon.Current.image.texture;
			}
			return texture;
		}
		
		public override Sprite GetIconSprite()
		{
			Sprite sprite = this.quest.StoredAsset != null ? this.quest.StoredAsset.Settings.GetIconSprite() : null;
			if (this.overrideContent.ownIcon) {
				sprite = this.overrideContent.icon.Current.image.sprite;
			}
			return sprite;
		}
		
		public override string GetCustomContent(string contentKey)
		{
			// As soon as the override has any custom content entries, it handles every key and
			// gets the quest's custom content, or null, as a base; otherwise the quest answers
			// directly.
			if (this.overrideContent.customContent.Length > 0) {
				return this.overrideContent.GetCustomContent(contentKey, this.quest.StoredAsset != null ? this.quest.StoredAsset.Settings.customContent : null);
			}
			return this.quest.StoredAsset != null ? this.quest.StoredAsset.Settings.GetCustomContent(contentKey) : "";
		}
		
		public override Makinom.IContent GetTypeContent()
		{
			// Not overridable: the type content comes only from the quest and is null without one,
			// and GetPortrait works the same way.
			return this.quest.StoredAsset != null ? this.quest.StoredAsset.Settings.GetTypeContent() : null;
		}
		
		public override Makinom.IPortrait GetPortrait(Makinom.PortraitTypeAsset portraitType)
		{		
			return this.quest.StoredAsset != null ? this.quest.StoredAsset.Settings.GetPortrait(portraitType) : null;
		}
	}
}
