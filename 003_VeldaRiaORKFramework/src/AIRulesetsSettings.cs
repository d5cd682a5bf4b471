using VeldaRia.Makinom;
using VeldaRia.ORKFramework.AI;

namespace VeldaRia.ORKFramework
{
	/// <summary>
	/// Settings class for AI rulesets, with the contents of the AI ruleset slots.
	/// </summary>
	public class AIRulesetsSettings : GenericAssetListSettings<AIRulesetAsset, AIRuleset>
	{
		[EditorFoldout("Empty Slot Content", "The content shown for an empty AI ruleset slot.", "")]
		[EditorEndFoldout]
		public LanguageContentInformation emptyContent = new LanguageContentInformation("Empty");

		[EditorFoldout("Default Slot Content", "The content of AI ruleset slots without own content.", "")]
		[EditorEndFoldout]
		public LanguageContentInformation defaultSlotContent = new LanguageContentInformation("Slot");

		[EditorArray("Add Slot Content", "Adds the content of a AI ruleset slot.", "",
			"Remove", "Removes this slot content.", "")]
		public LanguageContentInformation[] slotContent = new LanguageContentInformation[0];

		[EditorFoldout("Slot Index Format", "The format of slot indices (<slotindex>).", "")]
		[EditorEndFoldout]
		public AdvancedNumberFormat slotIndexFormat = new AdvancedNumberFormat();

		[EditorHelp("Slot Index Offset", "The value added to a slot index when it is displayed.", "")]
		public int slotIndexOffset = 1;

		public override string Filename
		{
			get { return "AI Rulesets"; }
		}

		public AIRulesetsSettings(MakinomProjectAsset project)
		{
			this.LoadProject(project);
			this.CreateGUIDLookup();
		}

		/// <summary>
		/// Gets the content of a AI ruleset slot.
		/// </summary>
		/// <returns>The slot's own content, or the default slot content.</returns>
		/// <param name="slotIndex">The slot index.</param>
		public LanguageContentInformation GetSlotContent(int slotIndex)
		{
			return slotIndex >= 0 && slotIndex < this.slotContent.Length ?
				this.slotContent[slotIndex] : this.defaultSlotContent;
		}

		/// <summary>
		/// Gets the displayed index of a AI ruleset slot.
		/// </summary>
		/// <returns>The formatted slot index.</returns>
		/// <param name="slotIndex">The slot index.</param>
		public string GetFormattedSlotIndex(int slotIndex)
		{
			return this.slotIndexFormat.FormatInt(slotIndex + this.slotIndexOffset);
		}
	}
}
